/*
 * Keeps a local copy of the game data database in the persistent data folder and brings it up to
 * date. BeginUpdateData compares the version in the persisted manifest with the version built into
 * the app. When the persisted one is older or absent, it copies the packaged database and manifest
 * out of streaming assets and LZMA-decompresses the database into a .sqlite file. It then starts
 * GetServerVersion, which downloads the server manifest over the persisted one. If that manifest
 * reports a newer version, it starts DownloadDBFile to fetch and unpack the new database.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SevenZip.Compression.LZMA;
using UnityEngine;

/// <summary>
/// Shared names and numbers for the update code; Version is the data version bundled with the build
/// and also the fallback when the server request fails.
/// </summary>
public class UpdateConfig {
    public static readonly string VersionFile = "manifest.json";
    public static readonly string DBFile = "Archery_config";
    public static readonly string PackageName = "com.soltalia.shooting.archery.free";
	public static int Version = 100;
	public static string ServerHost = "203.0.113.15";
}

public class DataUpdater : BaseAllSceneSingleton<DataUpdater> {
	/// <summary>
	/// Starts at the bundled version and takes the server manifest's value once it arrives;
	/// serverVersionLoaded turns true when the request ends, whether it succeeded or failed.
	/// </summary>
	private int serverVersion;
	private bool serverVersionLoaded = false;

    // Use this for initialization
    void Start () {
		serverVersion = UpdateConfig.Version;
    }
	
	// Update is called once per frame
	void Update () {
		
	}

	public void BeginUpdateData(){
		string sourceVersionFilePath = Path.Combine(Application.streamingAssetsPath, UpdateConfig.VersionFile);
		string persistentVersionFilePath = Path.Combine(Application.persistentDataPath, UpdateConfig.VersionFile);
		string sourceDBFilePath = Path.Combine(Application.streamingAssetsPath, UpdateConfig.DBFile + ".db");
		string persistentDBFilePath = Path.Combine(Application.persistentDataPath, UpdateConfig.DBFile + ".db");

        // A missing manifest counts as version 0, so a first launch always unpacks the bundled
        // database; the manifest is copied last, so if an earlier step throws, the next launch
        // tries again.
        if (GetLocalVersion() < GetClientVersion()) {
            //更新数据库
            CopyFile(sourceDBFilePath, persistentDBFilePath);
            //解压数据库
            DecompressFileLZMA(persistentDBFilePath, Path.Combine(Application.persistentDataPath, UpdateConfig.DBFile + ".sqlite"));
            //更新版本文件
            CopyFile(sourceVersionFilePath, persistentVersionFilePath);
        }

		StartCoroutine(GetServerVersion());
	}

	// 获取主包中StreamingAssetsPath指定的文件(考虑平台不同), 拷贝指定的位置
	public void CopyFile(string sourcePath, string targetPath) {

		// form WWW
		if (sourcePath.Contains("://")) {
			// Paths with a scheme can't be read through File, so they are fetched with WWW; the
			// empty loop blocks this call until the download ends, and on error nothing is
			// written.
			WWW www = new WWW(sourcePath);
			while (!www.isDone) {
				
			}

			if (string.IsNullOrEmpty(www.error)) {
				File.WriteAllBytes(targetPath, www.bytes);
			}

		// from Resources/normal path
		} else {
			// A missing source leaves the target as it was; an existing target is overwritten.
			if (File.Exists(sourcePath)) {
				File.Copy(sourcePath, targetPath, true);
			}
		}
	}

	/// <summary>
	/// 获取本地版本文件(persistentDataPath)
	/// </summary>
	/// <returns>The local version.</returns>
	public int GetLocalVersion() {
		string persistentVersionFilePath = Path.Combine(Application.persistentDataPath, UpdateConfig.VersionFile);

		// 先从persistentPath读版本文件
		if (!File.Exists(persistentVersionFilePath)) {
			return 0;
		}

        return GetVersionFromFile(persistentVersionFilePath);
	}

	/// <summary>
	/// 获取客户端版本
	/// </summary>
	/// <returns>The client version.</returns>
	public int GetClientVersion() {
        return UpdateConfig.Version;
	}

	/// <summary>
	/// 从版本文件中读取版本号
	/// </summary>
	/// <returns>The version from file.</returns>
	/// <param name="s">Version file path.</param>
	public int GetVersionFromFile(string s){
        using (StreamReader r = File.OpenText(s))
        {
            string jsonString = r.ReadToEnd();
            MyJson.IJsonNode node = MyJson.Parse(jsonString);
            // Reads the integer under the top-level dataversion key of the JSON manifest.
            int databaseVersion = node.GetDictItem("dataversion").AsInt();
            return databaseVersion;
        }
	}

	// 先获取服务器端版本文件
	public IEnumerator GetServerVersion(){
		string targetPath = Path.Combine(Application.persistentDataPath, UpdateConfig.VersionFile);

		// Read before the request, because the response overwrites the same manifest file that
		// GetLocalVersion reads.
		int localVersion = GetLocalVersion();
		WWW www = new WWW(GetUrl());
		yield return www;
		while (!www.isDone) {
			yield return new WaitForSeconds(0.02f);
		}

		if (string.IsNullOrEmpty(www.error)) {
			File.WriteAllBytes(targetPath, www.bytes);
			
			// 读取版本号
			serverVersion = GetVersionFromFile(targetPath);

			// 若版本号需要更新, 则更新各类数据
			if (serverVersion > localVersion) {
				StartCoroutine(DownloadDBFile());
			}
		} else {
			// On a failed request the bundled version is used and the local manifest is left
			// untouched.
			serverVersion = UpdateConfig.Version;
		}

		serverVersionLoaded = true;
	}

	public IEnumerator DownloadDBFile() {
		// Same query as the manifest request plus file=db; the body is stored as the .db file and
		// then unpacked into the .sqlite file.
		WWW www = new WWW(GetUrl() + "&file=db");

		yield return www;
		while (!www.isDone) {
			yield return new WaitForSeconds(0.02f);
		}

		if (string.IsNullOrEmpty(www.error)) {
			string targetPath = Path.Combine(Application.persistentDataPath, UpdateConfig.DBFile + ".db");
			File.WriteAllBytes(targetPath, www.bytes);
            DecompressFileLZMA(targetPath, Path.Combine(Application.persistentDataPath, UpdateConfig.DBFile + ".sqlite"));
        }
	}

	// 每个渠道使用不同的URL(除了版本号)
	private string GetUrl() {
		// The query carries the package name, the platform channel, a fixed version code of 100
		// and the data version currently persisted.
		return string.Format("http://" + UpdateConfig.ServerHost + "/request.php?name=archeryclub&packagename={0}&chanal={1}&versioncode={2}&dataversion={3}", 
			UpdateConfig.PackageName, GetChanal(), 100, GetLocalVersion());
	}

	// 获取渠道号(构造URL使用的)
	private string GetChanal() {
		if (Application.platform == RuntimePlatform.Android) {
			return "Google";
		} else {
			return "ios";
		}
	}
    // LZMA解压缩
    private static void DecompressFileLZMA(string inFile, string outFile)
    {
        SevenZip.Compression.LZMA.Decoder coder = new SevenZip.Compression.LZMA.Decoder();
        using FileStream input = new FileStream(inFile, FileMode.Open);
        using FileStream output = new FileStream(outFile, FileMode.Create);

        // Read the decoder properties
        byte[] properties = new byte[5];
        // Expected layout: 5 bytes of decoder properties, then the uncompressed length as a 64-bit
        // integer in machine byte order, then the compressed data.
        input.Read(properties, 0, 5);

        // Read in the decompress file size.
        byte[] fileLengthBytes = new byte[8];
        input.Read(fileLengthBytes, 0, 8);
        long fileLength = BitConverter.ToInt64(fileLengthBytes, 0);

        coder.SetDecoderProperties(properties);
        // Decoding continues from the current stream position, just past the 13-byte header, and
        // writes fileLength bytes.
        coder.Code(input, output, input.Length, fileLength, null);
        output.Flush();
        output.Close();
        input.Close();
    }
}
