/*
 * Decodes a raw LZMA stream into outStream. SetDecoderProperties must run first, because it fixes
 * lc, lp, pb and the dictionary size and allocates literalProbs. Each Code call then resets every
 * probability, the output window and the range decoder, and decodes packets until outSize bytes
 * are written or the end marker appears. A state value (0..11) and posState pick the isMatch and
 * isRep bits. Literals go through DecodeLiteral, new matches through lenDecoder and
 * DecodeDistance, and repeats through repLenDecoder and the rep0..rep3 history. All decoders read
 * the one shared rangeDecoder in call order, so the order of Decode calls is part of the format.
 */
using System.IO;
using SevenZip.Compression.RangeCoder;
namespace SevenZip.Compression.LZMA
{
	/// <summary>
	/// LZMA decoder. SetDecoderProperties takes the 5 property bytes (lc/lp/pb and the dictionary size),
	/// Code decodes until outSize bytes are written, or until the end marker when outSize is -1.
	/// </summary>
	public class Decoder
	{
		private const int kNumStates = 12;
		private const int kNumPosStatesMax = 16;
		private const int kEndPosModelIndex = 14;
		/// <summary>
		/// With kEndPosModelIndex 14 this is 1 &lt;&lt; 7 = 128, and posDecoders gets 128 - 14 =
		/// 114 entries.
		/// </summary>
		private const int kNumFullDistances = 1 << (kEndPosModelIndex >> 1);

		/// <summary>
		/// Match lengths: 2..9 in low, 10..17 in mid, 18..273 in high.
		/// </summary>
		private class LenDecoder
		{
			private BitDecoder choice = new BitDecoder();
			private BitDecoder choice2 = new BitDecoder();
			private BitTreeDecoder[] low = new BitTreeDecoder[kNumPosStatesMax];
			private BitTreeDecoder[] mid = new BitTreeDecoder[kNumPosStatesMax];
			private BitTreeDecoder high = new BitTreeDecoder(8);

			public void Init()
			{
				choice.Init();
				choice2.Init();
				for (int i = 0; i < kNumPosStatesMax; i++)
				{
					low[i] = new BitTreeDecoder(3);
					mid[i] = new BitTreeDecoder(3);
					low[i].Init();
					mid[i].Init();
				}
				high.Init();
			}

			public uint Decode(RangeCoder.Decoder rc, uint posState)
			{
				if (choice.Decode(rc) == 0)
				{
					return low[posState].Decode(rc);
				}
				if (choice2.Decode(rc) == 0)
				{
					return 8 + mid[posState].Decode(rc);
				}
				// high is shared by every posState, and the result spans 0..271, which Code raises
				// by 2.
				return 16 + high.Decode(rc);
			}
		}

		private readonly LZ.OutWindow outWindow = new LZ.OutWindow();
		private readonly RangeCoder.Decoder rangeDecoder = new RangeCoder.Decoder();

		/// <summary>
		/// Indexed (state &lt;&lt; 4) + posState; state is below 12 and posState below 16 (pb is at
		/// most 4), so the index stays under 192.
		/// </summary>
		private readonly BitDecoder[] isMatch = new BitDecoder[kNumStates << 4];
		private readonly BitDecoder[] isRep = new BitDecoder[kNumStates];
		private readonly BitDecoder[] isRepG0 = new BitDecoder[kNumStates];
		private readonly BitDecoder[] isRepG1 = new BitDecoder[kNumStates];
		private readonly BitDecoder[] isRepG2 = new BitDecoder[kNumStates];
		private readonly BitDecoder[] isRep0Long = new BitDecoder[kNumStates << 4];
		private readonly BitTreeDecoder[] posSlotDecoder = new BitTreeDecoder[4];
		private readonly BitDecoder[] posDecoders = new BitDecoder[kNumFullDistances - kEndPosModelIndex];
		private BitTreeDecoder posAlignDecoder = new BitTreeDecoder(4);
		private readonly LenDecoder lenDecoder = new LenDecoder();
		private readonly LenDecoder repLenDecoder = new LenDecoder();
		private BitDecoder[] literalProbs;

		private int lc, lp, pb;
		private uint dictionarySize;

		public void SetDecoderProperties(byte[] properties)
		{
			// A first byte below 225 = 9 * 5 * 5 guarantees lc < 9, lp < 5 and pb < 5 after the
			// split below.
			if (properties == null || properties.Length < 5 || properties[0] >= 9 * 5 * 5)
			{
				throw new InvalidParamException();
			}
			int d = properties[0];
			// Example: byte 93 gives lc = 93 % 9 = 3, then d = 10, lp = 10 % 5 = 0 and pb = 10 / 5
			// = 2.
			lc = d % 9;
			d /= 9;
			lp = d % 5;
			pb = d / 5;
			dictionarySize = 0;
			for (int i = 0; i < 4; i++)
			{
				// Bytes 1..4 are read little-endian.
				dictionarySize |= (uint)properties[1 + i] << (8 * i);
			}
			if (dictionarySize < 4096)
			{
				dictionarySize = 4096;
			}
			// One 0x300-entry block for each of the 2^(lc+lp) literal contexts, so lc 3 and lp 0
			// give 8 blocks of 6144 entries in all; Code's Init reads this array, so properties
			// must be set before Code.
			literalProbs = new BitDecoder[0x300 << (lc + lp)];
		}

		private static void InitAll(BitDecoder[] probs)
		{
			for (int i = 0; i < probs.Length; i++)
			{
				probs[i].Init();
			}
		}

		/// <summary>
		/// Runs at the start of every Code, so each call decodes an independent stream; the slot
		/// trees are rebuilt with 6 bits, giving slots 0..63.
		/// </summary>
		private void Init(Stream inStream, Stream outStream)
		{
			InitAll(isMatch);
			InitAll(isRep);
			InitAll(isRepG0);
			InitAll(isRepG1);
			InitAll(isRepG2);
			InitAll(isRep0Long);
			InitAll(posDecoders);
			InitAll(literalProbs);
			for (int i = 0; i < 4; i++)
			{
				posSlotDecoder[i] = new BitTreeDecoder(6);
				posSlotDecoder[i].Init();
			}
			posAlignDecoder.Init();
			lenDecoder.Init();
			repLenDecoder.Init();
			outWindow.Create(dictionarySize);
			outWindow.Init(outStream);
			rangeDecoder.Init(inStream);
		}

		private byte DecodeLiteral(long totalPos, uint state, uint rep0)
		{
			// The first byte has no history, so its context uses 0 as the previous byte.
			uint prevByte = totalPos > 0 ? outWindow.GetByte(0) : 0u;
			// The context is the low lp bits of the position over the top lc bits of the previous
			// byte; with lc 3, lp 0 and a previous byte of 200, 200 >> 5 = 6 gives offset 6 *
			// 0x300.
			int offset = 0x300 * (int)((((uint)totalPos & ((1u << lp) - 1)) << lc) + (prevByte >> (8 - lc)));
			// symbol starts at 1 and gains one bit per step, so after 8 bits it lies in
			// 0x100..0x1FF; the cast to byte then drops the leading 1.
			uint symbol = 1;
			if (state >= 7)
			{
				// After a match the byte at the match distance steers the first bits until they differ.
				uint matchByte = outWindow.GetByte(rep0);
				while (symbol < 0x100)
				{
					uint matchBit = (matchByte >> 7) & 1;
					matchByte <<= 1;
					// A predicted 0 uses entries at offset + 0x100 and a predicted 1 those at
					// offset + 0x200, above the plain ones, so no index passes offset + 0x2FF.
					uint bit = literalProbs[offset + ((1 + matchBit) << 8) + symbol].Decode(rangeDecoder);
					symbol = (symbol << 1) | bit;
					if (bit != matchBit)
					{
						break;
					}
				}
			}
			while (symbol < 0x100)
			{
				symbol = (symbol << 1) | literalProbs[offset + symbol].Decode(rangeDecoder);
			}
			return (byte)symbol;
		}

		private uint DecodeDistance(uint len)
		{
			// len is still 2 below the real length, so lengths 2, 3 and 4 get their own slot tree
			// and all longer ones share the fourth.
			uint lenState = len < 3 ? len : 3;
			uint posSlot = posSlotDecoder[lenState].Decode(rangeDecoder);
			if (posSlot < 4)
			{
				return posSlot;
			}
			int numDirectBits = (int)(posSlot >> 1) - 1;
			// Example slot 9: numDirectBits 3 and base (2 | 1) << 3 = 24, and the low bits make
			// 24..31.
			uint dist = (2 | (posSlot & 1)) << numDirectBits;
			if (posSlot < kEndPosModelIndex)
			{
				// For slots 4..13 the low bits come from posDecoders starting at dist - posSlot -
				// 1, which is 24 - 9 - 1 = 14 for slot 9.
				return dist + BitTreeDecoder.ReverseDecode(posDecoders, dist - posSlot - 1, rangeDecoder, numDirectBits);
			}
			// From slot 14 on, the middle bits come direct and the low 4 from posAlignDecoder;
			// slot 63 has base 3 << 30, and with all bits set it yields 0xFFFFFFFF, which Code
			// treats as the end marker.
			dist += rangeDecoder.DecodeDirectBits(numDirectBits - 4) << 4;
			return dist + posAlignDecoder.ReverseDecode(rangeDecoder);
		}

		public void Code(Stream inStream, Stream outStream, long inSize, long outSize, ICodeProgress progress)
		{
			Init(inStream, outStream);
			uint state = 0, rep0 = 0, rep1 = 0, rep2 = 0, rep3 = 0;
			uint pbMask = (1u << pb) - 1;
			long totalPos = 0;
			// A negative outSize means the size is unknown, so only the end marker ends the loop.
			while (outSize < 0 || totalPos < outSize)
			{
				uint posState = (uint)totalPos & pbMask;
				if (isMatch[(state << 4) + posState].Decode(rangeDecoder) == 0)
				{
					outWindow.PutByte(DecodeLiteral(totalPos, state, rep0));
					totalPos++;
					// 0..3 go to 0, 4..9 drop by 3, and 10 and 11 drop by 6; for example, 7
					// becomes 4 and 11 becomes 5.
					state = state < 4 ? 0 : (state < 10 ? state - 3 : state - 6);
					continue;
				}
				uint len;
				if (isRep[state].Decode(rangeDecoder) == 1)
				{
					// A rep reuses an earlier distance, and none can exist before the first byte.
					if (totalPos == 0)
					{
						throw new DataErrorException();
					}
					if (isRepG0[state].Decode(rangeDecoder) == 0)
					{
						if (isRep0Long[(state << 4) + posState].Decode(rangeDecoder) == 0)
						{
							// Short rep: one byte from distance rep0.
							state = state < 7 ? 9u : 11u;
							outWindow.PutByte(outWindow.GetByte(rep0));
							totalPos++;
							continue;
						}
					}
					else
					{
						// The chosen entry moves to rep0 and the newer ones shift down; picking
						// rep2 turns rep0, rep1, rep2, rep3 into rep2, rep0, rep1, rep3.
						uint dist;
						if (isRepG1[state].Decode(rangeDecoder) == 0)
						{
							dist = rep1;
						}
						else
						{
							if (isRepG2[state].Decode(rangeDecoder) == 0)
							{
								dist = rep2;
							}
							else
							{
								dist = rep3;
								rep3 = rep2;
							}
							rep2 = rep1;
						}
						rep1 = rep0;
						rep0 = dist;
					}
					len = repLenDecoder.Decode(rangeDecoder, posState);
					state = state < 7 ? 8u : 11u;
				}
				else
				{
					// A new match pushes the history down and drops rep3, then its decoded
					// distance becomes rep0.
					rep3 = rep2;
					rep2 = rep1;
					rep1 = rep0;
					len = lenDecoder.Decode(rangeDecoder, posState);
					state = state < 7 ? 7u : 10u;
					rep0 = DecodeDistance(len);
					if (rep0 == 0xFFFFFFFFu)
					{
						// The end marker.
						break;
					}
					// The distance must be below both the bytes written so far and the dictionary
					// size.
					if (rep0 >= totalPos || rep0 >= dictionarySize)
					{
						throw new DataErrorException();
					}
				}
				len += 2;
				// A match may not run past the declared size; the single-byte paths need no check
				// because the loop condition already leaves room.
				if (outSize >= 0 && len > outSize - totalPos)
				{
					throw new DataErrorException();
				}
				outWindow.CopyBlock(rep0, len);
				totalPos += len;
			}
			// Reached both on the end marker and when outSize bytes are done; an exception skips
			// it.
			outWindow.Flush();
			if (progress != null)
			{
				progress.SetProgress(rangeDecoder.BytesRead, totalPos);
			}
		}
	}
}
