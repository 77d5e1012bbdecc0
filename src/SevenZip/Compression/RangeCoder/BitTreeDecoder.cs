/*
 * Decodes fixed-width symbols from a range decoder. It walks a binary tree that has one adaptive
 * bit model per node, reading bits either most-significant first (Decode) or least-significant
 * first (ReverseDecode). Init must run before decoding so that every used model starts in its
 * initial state.
 */
using System.Text;
namespace SevenZip.Compression.RangeCoder
{
	internal struct BitTreeDecoder
	{
		private BitDecoder[] Models;
		private int NumBitLevels;
		public BitTreeDecoder(int numBitLevels)
		{
			NumBitLevels = numBitLevels;
			// Nodes are numbered from 1, so node m has children 2m and 2m+1. Index 0 is never
			// used.
			Models = new BitDecoder[1 << numBitLevels];
		}
		public void Init()
		{
			for (uint i = 1; i < 1 << NumBitLevels; i++)
			{
				Models[i].Init();
			}
		}
		public uint Decode(Decoder rangeDecoder)
		{
			uint m = 1;
			for (int bitIndex = NumBitLevels; bitIndex > 0; bitIndex--)
			{
				// Walks from root to leaf. For 3 levels with bits 1,0,1, m goes 1→3→6→13.
				m = (m << 1) + Models[m].Decode(rangeDecoder);
			}
			// Subtracting 2^levels removes the leading marker bit: with 3 levels, 13 - 8 gives 5,
			// which is binary 101.
			return m - (1u << NumBitLevels);
		}
		public uint ReverseDecode(Decoder rangeDecoder)
		{
			uint m = 1;
			uint symbol = 0;
			for (int bitIndex = 0; bitIndex < NumBitLevels; bitIndex++)
			{
				uint bit = Models[m].Decode(rangeDecoder);
				m <<= 1;
				m += bit;
				// The i-th bit decoded becomes bit i of the symbol, so bits 1,1,0 give 3.
				symbol |= bit << bitIndex;
			}
			return symbol;
		}
		/// <summary>
		/// Static form that reads models from a shared array starting at startIndex, so several
		/// trees can share one array.
		/// </summary>
		public static uint ReverseDecode(BitDecoder[] Models, uint startIndex, Decoder rangeDecoder, int NumBitLevels)
		{
			uint m = 1;
			uint symbol = 0;
			for (int bitIndex = 0; bitIndex < NumBitLevels; bitIndex++)
			{
				uint bit = Models[startIndex + m].Decode(rangeDecoder);
				m <<= 1;
				m += bit;
				symbol |= bit << bitIndex;
			}
			return symbol;
		}
	}
}
