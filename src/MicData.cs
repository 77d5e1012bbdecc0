/// <summary>
/// Mic data.
/// </summary>
public struct MicData{



	public string  path;
	public bool loop;

	/// <summary>
	/// Loop defaults to true when no second argument is given.
	/// </summary>
	public MicData(string filename,bool isLoop=true){
		path=filename;
		loop=isLoop;
	}


}
