namespace SevenZip
{
	/// <summary>
	/// Told how far a coder has got: bytes read so far and bytes written so far.
	/// </summary>
	public interface ICodeProgress
	{
		void SetProgress(long inSize, long outSize);
	}
}
