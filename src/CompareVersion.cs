/*
 * Checks for and installs game updates at startup. It reads a bundled line of the form
 * "resource,program" and a resource version saved in PlayerPrefs, fetches a JSON version manifest
 * from the server and compares the three. If the program version differs, it offers to open the
 * app download page. If only the resource version differs, it downloads one or more resource zips
 * into persistentDataPath and unpacks them. Update animates a progress slider and, once every step
 * has succeeded, saves the server resource version as current. InitVersion must run before the
 * comparison, because CompareWithVersion parses the static version strings it fills in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using MiniJSON;
using UnityEngine;


public class CompareVersion : MonoBehaviour
{
    /// <summary>
    /// Shows every prompt and error message produced by the check and the download.
    /// </summary>
    public Dialog dialog;
    /// <summary>
    /// Filled from the manifest "url" key. With more than one pending version, its second-to-last
    /// dot-separated part is replaced with each version number in turn.
    /// </summary>
    static string downloadUrl;
    /// <summary>
    /// The server, local and current values are compared only as plain strings, except for the
    /// number after the first '.', which sets versionCount. Local values come from the bundled
    /// file, and currentResourceVersion comes from PlayerPrefs.
    /// </summary>
    public static string serverResourceVersion;
    public static string localResourceVersion;
    public static string currentResourceVersion;
    public static string serverProgramVersion;
    public static string localProgramVersion;
    public static string currentProgramVersion;
    /// <summary>
    /// Number of resource versions between the current one and the server's, for example
    /// "resource-version:1.5" minus "resource-version:1.0" gives 5.
    /// </summary>
    static int versionCount;
    /// <summary>
    /// Per-version download sizes from the manifest "resource_version_size" array.
    /// DownLoadServerResource sums from the end, so the last entries belong to the newest versions.
    /// </summary>
    static List<int> versionSize;
    public UISlider downloadSilder;
    public Load load;
    /// <summary>
    /// Set to true once the manifest has been parsed, so other code can poll it. It stays false if
    /// the request fails.
    /// </summary>
    public static bool compareFinish = false;
    public UILabel downloadTxt;

    /// <summary>
    /// Set when every pending version has been downloaded. Update consumes it once when it reports
    /// success.
    /// </summary>
    private bool curVersionFinish = false;
    /// <summary>
    /// Expected total size. Any nonzero value starts the progress bar in Update.
    /// </summary>
    private int curVersionSize;

    /// <summary>
    /// Starts true and is cleared on any download or unpack failure, which stops Update from ever
    /// reporting success.
    /// </summary>
    private bool isDownloadFinish = true;

    static string gameUrl = "http://downloads.example/game/starzuma.apk";
    public static string serverVersionUrl = "http://downloads.example/game/version.txt";

    void Start()
    {
        // Shows the loading view; the comparison coroutine closes it only after the manifest has
        // been parsed successfully.
        load.Open(0);
        inited = true;
        CommandExecutor.LoadServerSetting();
        StartCoroutine(CompareWithVersion(serverVersionUrl));
    }

    void Update()
    {
        // The bar advances a fixed step every frame, not per byte received. For example, with
        // curVersionSize 2000 it adds 0.05 per frame and reaches 1 after 20 frames.
        if (curVersionSize != 0)
        {
            downloadSilder.value += 100/(float)curVersionSize;
            downloadTxt.text = downloadSilder.value.ToString("P0");
        }
        // Success needs three things: no failure, all versions processed, and a full bar. Clearing
        // curVersionFinish makes this run once, and saving the version makes the next InitVersion
        // treat it as current.
        if (isDownloadFinish && curVersionFinish && downloadSilder.value == 1) 
        {
            Debugger.Log("SSSSSSSSSS");
            curVersionFinish = false;
            dialog.Open("游戏更新成功",null);
            PlayerPrefs.SetString("ResourceVersion", serverResourceVersion);
			currentResourceVersion = serverResourceVersion;
			Debug.Log (currentResourceVersion);
            downloadSilder.gameObject.SetActive(false);

        }
    }

    /// <summary>
    /// Same manifest fetch and parse as CompareWithVersion, but it stops after parsing, with no
    /// comparison and no prompt.
    /// </summary>
    public IEnumerator InitServerVersion(string serverVersionUrl)
    {
		Debugger.Log("Initstar>>1");
        load.Open(0);
		Debugger.Log("Initstar>>2");
        inited = true;
		Debugger.Log("Initstar>>3");
        InitVersion();
		Debugger.Log("Init star>>4");
        WWW wwwServerVersion = null;
		Debugger.Log("Initstar>>5");
        try
        {
            wwwServerVersion = new WWW(serverVersionUrl);
        }
        catch (Exception e)
        {
            wwwServerVersion = null;
        }
        // Yielding the WWW suspends the coroutine until the request has completed.
        yield return wwwServerVersion;
        // On a request error it only logs and stops, leaving compareFinish false and the loading
        // view open.
        if (wwwServerVersion.error != null)
        {
            Debug.Log(wwwServerVersion.error);
            wwwServerVersion.Dispose();
            yield break;
        }
        if (wwwServerVersion.isDone)
        {
            // The manifest must be a JSON object. Unknown keys are ignored, and
            // "resource_version_size" must be an array of numbers.
            Dictionary<string, object> dicJson = Json.Deserialize(wwwServerVersion.text) as Dictionary<string ,object>;
            foreach (var item in dicJson)
            {
                switch (item.Key)
                {
                    case "program_version":
                        serverProgramVersion = item.Value.ToString();
                        break;
                    case "resource_version":
                        serverResourceVersion = item.Value.ToString();
                        break;
                    case "url":
                        downloadUrl = item.Value.ToString();
                        break;
                    case "resource_version_size":
                        List<object> resourceSizes = (List<object>)item.Value;
                        versionSize = new List<int>();
                        foreach (var size in resourceSizes)
                        {
                            versionSize.Add(Convert.ToInt32(size));
                        }
                        break;
                    default: break;
                }
            }
            compareFinish = true;
            load.Close();
        }
    }

    IEnumerator CompareWithVersion(string serverVersionUrl)
    {

        // Fills the local and current versions first; the parsing below depends on them.
        InitVersion();
        WWW wwwServerVersion = null;
        try
        {
            wwwServerVersion = new WWW(serverVersionUrl);
        }
        catch (Exception e)
        {
            wwwServerVersion = null;
        }
        yield return wwwServerVersion;
        if (wwwServerVersion.error != null)
        {
          
            Debug.Log(wwwServerVersion.error);
          
            wwwServerVersion.Dispose();
            yield break;
        }
        if (wwwServerVersion.isDone)
        {
            Dictionary<string, object> dicJson = Json.Deserialize(wwwServerVersion.text) as Dictionary<string ,object>;
            foreach (var item in dicJson)
            {
                switch (item.Key)
                {
                    case "program_version":
                        serverProgramVersion = item.Value.ToString();
                        break;
                    case "resource_version":
                        serverResourceVersion = item.Value.ToString();
                        break;
                    case "url":
                        downloadUrl = item.Value.ToString();
                        break;
                    case "resource_version_size":
                        List<object> resourceSizes = (List<object>)item.Value;
                        versionSize = new List<int>();
                        foreach (var size in resourceSizes)
                        {
                            versionSize.Add(Convert.ToInt32(size));
                        }
                        break;
                    default: break;
                }
            }
            compareFinish = true;
            load.Close();

        }
        Debug.Log(currentResourceVersion + "!!!");
        // Takes the text after the first '.', so "resource-version:1.5" yields 5. A server 1.5
        // against a current 1.3 gives a versionCount of 2.
        int serverVersion = Convert.ToInt32(serverResourceVersion.Substring(serverResourceVersion.IndexOf('.') + 1, serverResourceVersion.Length - serverResourceVersion.IndexOf('.') - 1));
        int currentVersion = Convert.ToInt32(currentResourceVersion.Substring(currentResourceVersion.IndexOf('.') + 1, currentResourceVersion.Length - currentResourceVersion.IndexOf('.') - 1));
        versionCount = (serverVersion - currentVersion);
        // A program update takes precedence over a resource update. Choosing cancel does nothing,
        // and the resource check is skipped.
        if (localProgramVersion != serverProgramVersion && currentProgramVersion != serverProgramVersion)
        {

            dialog.Open("检测到游戏更新,是否进行更新?",
            () => Application.OpenURL(gameUrl),
            () => { });

        }
        else if ((localResourceVersion != serverResourceVersion && currentResourceVersion != serverResourceVersion))
        {
            Debug.Log(currentResourceVersion + "!!!" + serverResourceVersion);
            dialog.Open("检测到资源更新,是否进行更新?", () =>
            {
                downloadSilder.gameObject.SetActive(true);
                StartCoroutine(DownLoadServerResource(downloadUrl, versionCount));
            });
        }

    }

    //Version
    public static string GetLoaclVersion()
    {
        // Reads the first line of the bundled data/version text asset. InitVersion expects it to
        // contain at least two comma-separated fields.
        TextAsset txtAsset = Resources.Load("data/version",typeof(TextAsset)) as TextAsset;
        MemoryStream stream = new MemoryStream(txtAsset.bytes);
        StreamReader reader = null;
        try
        {
            reader = new StreamReader(stream);
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }
        return reader.ReadLine();
    }

    static bool inited = false;
    static void InitVersion()
    {
        //檢測更新文件 
        string[] localVersions = null;

        localVersions = GetLoaclVersion().Split(',');

        // The bundled program version fills both localProgramVersion and currentProgramVersion, so
        // the two are always equal after this call.
        localResourceVersion = localVersions[0];
        localProgramVersion = localVersions[1];
        currentProgramVersion = localVersions[1];

        // With nothing saved, the default "resource-version:1.0" makes the current version number
        // 0 in the comparison.
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("ResourceVersion")))
        {
            currentResourceVersion = "resource-version:1.0";
        }
        else
        {
            currentResourceVersion = PlayerPrefs.GetString("ResourceVersion");

        }

		Debug.Log(localResourceVersion + "........................................");
    }
		

	/// <summary>
	/// Chooses a path by versionCount. Above 1, each intermediate zip is fetched in order. At 0 or
	/// 1, downloadUrl is fetched as is. A negative count only shows an error.
	/// </summary>
	IEnumerator DownLoadServerResource(string serverResourceUrl,int versionCount)
	{
		for (int i = 0; i < versionCount; i++)
		{
			// Sums the last versionCount sizes; for example, sizes [100,200,300] with a count of 2
			// give 500. versionSize must hold at least versionCount entries.
			curVersionSize += versionSize[versionSize.Count -(1+i)];
		}
		Debug.Log(curVersionSize);
		if (versionCount > 1)
		{

			for (int i = 1; i < versionCount + 1; i++)
			{

				if (isDownloadFinish)
				{
					string url = string.Empty;
					// Builds the URL for step i. If the current version ends in ".3" and the URL
					// is "a/b.0.zip", then i=2 gives "a/b.5.zip".
					string[] currentNun = currentResourceVersion.Split('.');
					string[] currentUrl = serverResourceUrl.Split('.');
					for (int j = 0; j < currentUrl.Length; j++)
					{
						currentUrl[currentUrl.Length - 2] = (Convert.ToInt32(currentNun[currentNun.Length - 1]) + i).ToString();

						url += currentUrl[j] + (j != currentUrl.Length - 1 ? "." : string.Empty);
					}


					//download resource zip
					WWW w = null;
					try
					{
						w = new WWW(url);
					}
					catch (Exception e)
					{
						w = null;
					}
					yield return w;
					if (w.error != null)
					{
						dialog.Open(w.error,null);
						w.Dispose();
						isDownloadFinish = false;
						yield break;
					}
					if (w.isDone)
					{
						string[] version = url.Split('/');
						// The file is named after the last '/' segment of the URL and is unpacked
						// into persistentDataPath.
						File.WriteAllBytes(Application.persistentDataPath + "/" + version[version.Length - 1], w.bytes);
						if (!UnPackFiles(Application.persistentDataPath + "/", Application.persistentDataPath + "/" + version[version.Length - 1]))
						{
							dialog.Open("资源文件解压失败,请重新下载游戏",null);
							isDownloadFinish = false;
							break;
						}
					}
				}

			}
			// Set even after an unpack failure breaks the loop; isDownloadFinish, now false, still
			// blocks the success path in Update.
			curVersionFinish = true;
		}
		else if (versionCount < 0)
		{
			dialog.Open("游戏发生未知错误!",null);
		}
		else
		{
			WWW wwwServerResource = null;
			try
			{
				wwwServerResource = new WWW(serverResourceUrl);
			}
			catch (Exception e)
			{
				wwwServerResource = null;
			}

			yield return wwwServerResource;

			if (wwwServerResource.error != null)
			{
				dialog.Open("更新失败,请重新进入游戏,下载地址出错",null);
				wwwServerResource.Dispose();
				yield break;
			}
			// Replaces the summed estimate with the size of the response, which changes the
			// per-frame progress step.
			curVersionSize = wwwServerResource.size;

			if (wwwServerResource.isDone)
			{
				// Names the zip after the text following ':' in the server version, so
				// "resource-version:1.5" becomes "version1.5.zip".
				string[] versionParts = serverResourceVersion.Split(':');
				File.WriteAllBytes(Application.persistentDataPath + "/version" + versionParts[1] + ".zip", wwwServerResource.bytes);

                if (!UnPackFiles(Application.persistentDataPath + "/", Application.persistentDataPath + "/version" + versionParts[1] + ".zip"))
				{
					isDownloadFinish = false;
					dialog.Open("资源文件解压失败,请重新下载游戏",null);
				}
				else
                    curVersionFinish = true;

			}
		}
	}

    //解压
    public bool UnPackFiles(string path, string filePath)
    {
        // Always extracts into persistentDataPath. The path argument is only created if it is
        // missing. Exceptions propagate to the caller, so a normal finish returns true.
        try
        {
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);
            path = Path.GetDirectoryName(path);
            ICSharpCode.SharpZipLib.Zip.ZipInputStream zis = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(File.OpenRead(filePath));
            ICSharpCode.SharpZipLib.Zip.ZipEntry entry;
            while ((entry = zis.GetNextEntry()) != null)
            {
                if (String.IsNullOrEmpty(entry.Name)) continue;
                String filePathChild = Application.persistentDataPath + "/" + entry.Name;
                // Skips entries whose resolved path falls outside persistentDataPath, such as
                // names containing "../".
                if (!IsInsideDirectory(Application.persistentDataPath, filePathChild)) continue;
                if (entry.IsDirectory)
                {
                    Directory.CreateDirectory(filePathChild);
                }
                else if (entry.CompressedSize > 0)
                {
                    FileStream fs = File.Create(filePathChild);
                    int length = 2048;
                    byte[] data = new byte[length];
                    while (true)
                    {
                        // Copies the entry in 2048-byte chunks until Read returns 0.
                        length = zis.Read(data, 0, data.Length);
                        if (length > 0)
                        {
                            fs.Write(data, 0, length);
                        }
                        else
                        {
                            break;
                        }
                    }
                    fs.Close();
                }
            }
            zis.Close();


            return true;
        }
        catch (Exception e)
        {
            throw;
        }
    }

    private static bool IsInsideDirectory(string baseDirectory, string path)
    {
        // Appending "/" before resolving makes root end in a separator, so a sibling folder such
        // as "dataX" does not match the prefix "data". The comparison is ordinal.
        string root = Path.GetFullPath(baseDirectory + "/");
        return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
    }
}
