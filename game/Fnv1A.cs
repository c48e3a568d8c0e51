/// <summary>
/// 32-bit FNV-1a style hash: each byte is XORed in, then the hash is multiplied.
/// </summary>
public sealed class Fnv1A : IHash
{
    #region public methods

    public uint Compute(byte[] data)
    {
        if (data == null)
        {
            UnityEngine.Debug.LogError("Fnv1A Hash Data is null");
        }
        
        const uint SEED = 2980346227;
        uint hash = SEED;
        // Bytes widen to uint, so XOR affects only the low 8 bits; empty input returns SEED.
        foreach (uint dataItem in data)
        {
            hash = hash ^ dataItem;
            // This multiplies hash by 16777619, wrapping modulo 2^32.
            hash += (hash << 1) + (hash << 4) + (hash << 7) + (hash << 8) + (hash << 24);
        }
        return hash;
    }
    
    #endregion

}
