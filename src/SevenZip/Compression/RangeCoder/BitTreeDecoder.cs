using System.Text;
namespace SevenZip.Compression.RangeCoder
{
	/// <summary>
	/// Binary tree of adaptive bit models used to decode a fixed-width value of NumBitLevels bits.
	/// </summary>
	internal struct BitTreeDecoder
	{
		private BitDecoder[] Models;
		private int NumBitLevels;
		public BitTreeDecoder(int numBitLevels)
		{
			this.NumBitLevels = numBitLevels;
			// Node index starts at 1 and doubles per level, so 2^n slots cover an n-level tree;
			// slot 0 is never used.
			this.Models = new BitDecoder[1 << numBitLevels];
		}
		public void Init()
		{
			for (uint num = 1u; num < 1 << this.NumBitLevels; num += 1u)
			{
				this.Models[num].Init();
			}
		}
		public uint Decode(Decoder rangeDecoder)
		{
			uint num = 1u;
			for (int num2 = this.NumBitLevels; num2 > 0; num2--)
			{
				// Walks from root to leaf. For 3 levels with bits 1,0,1, num goes 1→3→6→13.
				num = (num << 1) + this.Models[num].Decode(rangeDecoder);
			}
			// Strips the leading 1 left from the root: 13 - 8 = 5.
			return num - (1u << this.NumBitLevels);
		}
		public uint ReverseDecode(Decoder rangeDecoder)
		{
			uint num = 1u;
			uint num2 = 0u;
			for (int num3 = 0; num3 < this.NumBitLevels; num3++)
			{
				uint num4 = this.Models[num].Decode(rangeDecoder);
				num <<= 1;
				num += num4;
				// The first decoded bit is the least significant bit of the result.
				num2 |= num4 << num3;
			}
			return num2;
		}
		public static uint ReverseDecode(BitDecoder[] Models, uint startIndex, Decoder rangeDecoder, int NumBitLevels)
		{
			uint num = 1u;
			uint num2 = 0u;
			for (int num3 = 0; num3 < NumBitLevels; num3++)
			{
				uint num4 = Models[startIndex + num].Decode(rangeDecoder);
				num <<= 1;
				num += num4;
				num2 |= num4 << num3;
			}
			return num2;
		}
	}
}
