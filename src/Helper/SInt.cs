/*
 * Holds an int only in bit-scrambled form. set swaps every adjacent pair of bits and inverts the
 * bits that land in even positions, and get reverses this exactly. add decodes, sums and
 * re-encodes, and the static encode and decode apply the same transforms to raw ints.
 */
using UnityEngine;

namespace Helper
{
    public class SInt
    {
        int encoded;

        public SInt()
        {
            setZero();
        }
        public void setZero()
        {
            set(0);
        }

        public void set(int value)
        {
            // For example, 1 encodes to 0x55555557: its bit 0 moves to bit 1, and the inverted
            // zeros shifted down from above fill every even bit.
            encoded = (((~((int)(((uint)value) >> 1))) & (0x55555555)) | (value << 1 & unchecked((int)(0xAAAAAAAA))));
        }

        public int get()
        {
            return ((int)(((uint)encoded) >> 1) & (0x55555555) | (~(encoded << 1) & unchecked((int)(0xAAAAAAAA))));
        }

        public void add (int value)
        {
            set(get() + value);
        }
        
        public int getEncoded()
        {
            return encoded;
        }

        public static int encode(int value)
        {
            return (((~((int)(((uint)value) >> 1))) & (0x55555555)) | (value << 1 & unchecked((int)(0xAAAAAAAA))));
        }
        public static int decode(int encoded)
        {
            return ((int)(((uint)encoded) >> 1) & (0x55555555) | (~(encoded << 1) & unchecked((int)(0xAAAAAAAA))));
        }


    }
}
