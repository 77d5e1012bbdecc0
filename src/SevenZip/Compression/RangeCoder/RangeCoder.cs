using System.IO;
namespace SevenZip.Compression.RangeCoder
{
	/// <summary>
	/// Range decoder of the LZMA format: a 32-bit range and code, refilled a byte at a time.
	/// </summary>
	internal class Decoder
	{
		private const uint kTopValue = 1u << 24;
		public uint Range;
		public uint Code;
		public long BytesRead;
		private Stream stream;

		public void Init(Stream s)
		{
			stream = s;
			BytesRead = 0;
			// The first byte of the stream is always 0; the next four are the code, big-endian.
			if (ReadByte() != 0)
			{
				throw new DataErrorException();
			}
			Code = 0;
			Range = 0xFFFFFFFFu;
			for (int i = 0; i < 4; i++)
			{
				Code = (Code << 8) | ReadByte();
			}
			if (Code == Range)
			{
				throw new DataErrorException();
			}
		}

		private uint ReadByte()
		{
			int b = stream.ReadByte();
			if (b < 0)
			{
				// The input ended before the data did.
				throw new DataErrorException();
			}
			BytesRead++;
			return (uint)b;
		}

		public void Normalize()
		{
			if (Range < kTopValue)
			{
				Range <<= 8;
				Code = (Code << 8) | ReadByte();
			}
		}

		/// <summary>
		/// Bits taken with an even chance each, most significant first.
		/// </summary>
		public uint DecodeDirectBits(int numTotalBits)
		{
			uint result = 0;
			for (int i = 0; i < numTotalBits; i++)
			{
				Range >>= 1;
				uint bit = 0;
				if (Code >= Range)
				{
					Code -= Range;
					bit = 1;
				}
				result = (result << 1) | bit;
				Normalize();
			}
			return result;
		}
	}

	/// <summary>
	/// One adaptive bit: Prob is the chance of a 0 in 1/2048 units, moved by 1/32 of the gap after each bit.
	/// </summary>
	internal struct BitDecoder
	{
		public const int kNumBitModelTotalBits = 11;
		public const uint kBitModelTotal = 1u << kNumBitModelTotalBits;
		private const int kNumMoveBits = 5;
		private uint Prob;

		public void Init()
		{
			Prob = kBitModelTotal >> 1;
		}

		public uint Decode(Decoder rangeDecoder)
		{
			uint bound = (rangeDecoder.Range >> kNumBitModelTotalBits) * Prob;
			uint bit;
			if (rangeDecoder.Code < bound)
			{
				rangeDecoder.Range = bound;
				Prob += (kBitModelTotal - Prob) >> kNumMoveBits;
				bit = 0;
			}
			else
			{
				rangeDecoder.Range -= bound;
				rangeDecoder.Code -= bound;
				Prob -= Prob >> kNumMoveBits;
				bit = 1;
			}
			rangeDecoder.Normalize();
			return bit;
		}
	}
}
