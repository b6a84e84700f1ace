/*
 * A fixed number of bits packed into ints.
 */
namespace Gravity.DataBinding
{
    /// <summary>
    /// Packs 32 bits per int.
    /// </summary>
    public class BitArraySlim
    {
        private readonly int[] bits;
        private readonly int length;

        public BitArraySlim(int length)
        {
            this.length = length;
            // Rounds up to whole ints: length 33 gives (33+31)/32 = 2 ints, length 0 gives none.
            bits = new int[(length + 31) / 32];
        }

        public int Length { get { return length; } }

        public bool this[int index]
        {
            // index >> 5 picks the int and index & 31 the bit within it. Index 37 reads int 1, bit
            // 5. Bit 31 is the sign bit, which the != 0 test still handles.
            get { return (bits[index >> 5] & (1 << (index & 31))) != 0; }
            set
            {
                if (value) { bits[index >> 5] |= 1 << (index & 31); }
                else { bits[index >> 5] &= ~(1 << (index & 31)); }
            }
        }

        public void SetAll(bool value)
        {
            for (int i = 0; i < bits.Length; i++)
            {
                // -1 has every bit set, so SetAll(true) also sets the spare bits above Length in
                // the last int.
                bits[i] = value ? -1 : 0;
            }
        }
    }
}
