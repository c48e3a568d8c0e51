/// <summary>
/// A 32-bit hash of a byte array (Fnv1A).
/// </summary>
public interface IHash
{
	uint Compute(byte[] data);
}
