/// <summary>
/// Adler-style 16-bit checksum: s1 sums bytes, s2 sums running s1 values, both modulo 251.
/// </summary>
public sealed class Adler : IChecksum16
{
    #region public methods

    public ushort Compute(byte[] data)
    {
        if(data == null)
        {
            UnityEngine.Debug.LogError("Adler: IChecksum16 Data is null");
        }
        
        const uint ADLER_MOD = 251;
        const uint ADLER_MAX_N = 4850;
        uint s1 = 5;
        uint s2 = 88; 
        int n = data.Length;
        int dataIndex = 0;
        while (n > 0) 
        {
            // Reduction happens once per block of up to 4850 bytes.
            int N = (n < ADLER_MAX_N) ? n : (int)ADLER_MAX_N;
            n -= N;
            do 
            {
                s1 += data[dataIndex++];
                s2 += s1;
            } while (--N > 0);
            s1 %= ADLER_MOD;
            s2 %= ADLER_MOD;
        }
        // Both sums stay below 251, so each fits a byte; empty input yields 88*256+5 = 22533.
        return (ushort)((s2 << 8) | s1);
    }

    #endregion

}
