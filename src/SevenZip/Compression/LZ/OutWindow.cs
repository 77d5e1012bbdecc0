using System.IO;
namespace SevenZip.Compression.LZ
{
	/// <summary>
	/// The dictionary: a ring buffer of the last decoded bytes, written on to the output stream as it fills.
	/// </summary>
	internal class OutWindow
	{
		private byte[] buffer;
		private uint windowSize;
		private uint pos;
		private uint streamPos;
		private Stream stream;

		public void Create(uint size)
		{
			if (buffer == null || windowSize != size)
			{
				buffer = new byte[size];
			}
			windowSize = size;
		}

		public void Init(Stream s)
		{
			stream = s;
			pos = 0;
			streamPos = 0;
		}

		public void Flush()
		{
			stream.Write(buffer, (int)streamPos, (int)(pos - streamPos));
			if (pos >= windowSize)
			{
				pos = 0;
			}
			streamPos = pos;
		}

		public void PutByte(byte b)
		{
			buffer[pos++] = b;
			if (pos >= windowSize)
			{
				Flush();
			}
		}

		/// <summary>
		/// The byte distance + 1 back from the end: 0 is the last byte written.
		/// </summary>
		public byte GetByte(uint distance)
		{
			long i = (long)pos - distance - 1;
			if (i < 0)
			{
				i += windowSize;
			}
			return buffer[i];
		}

		public void CopyBlock(uint distance, uint len)
		{
			for (; len > 0; len--)
			{
				PutByte(GetByte(distance));
			}
		}
	}
}
