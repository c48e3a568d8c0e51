/// <summary>
/// A 16-bit checksum of a byte array (Adler).
/// </summary>
public interface IChecksum16
{
	ushort Compute(byte[] data);
}
