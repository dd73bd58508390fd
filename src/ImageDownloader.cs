using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Linq;
/// <summary>
/// Class providing basic functionality to asynchronously
/// download an image (at a URL) and cache it locally for
/// future retrieval.
///
/// DownloadImage does the heavy lifting, and assumes its
/// being called asynchronously.
///
/// LoadImage checks in the local cache directory for a file
/// of the given name.  If found, it loads that image and shoves
/// it into the provided NGUI UITexture variable.  Otherwise, it
/// fires off a DownloadImage.
/// </summary> 
public class ImageDownloader : MonoBehaviour
{
    /// <summary>
    /// Each value is the decimal text of a file's first two bytes joined together, which
    /// CheckGifFile parses back into this enum.
    /// </summary>
    public enum FileExtension
    {
        JPG = 255216,
        GIF = 7173,
        PNG = 13780,
        SWF = 6787,
        RAR = 8297,
        ZIP = 8075,
        _7Z = 55122,
        /// <summary>
        /// Used only as the fallback when the leading bytes match no other member.
        /// </summary>
        VALIDFILE = 9999999
    }

    private static readonly object locker = new object();
    private static ImageDownloader instance;
    /// <summary>
    /// All cached images live flat in this directory, keyed by the caller's file name.
    /// </summary>
    private static string path = "" + Application.persistentDataPath
        + "/ImageCache/";
    /// <summary>
    /// Created lazily on first access. The double check under the lock builds the GameObject only
    /// once.
    /// </summary>
    public static ImageDownloader INSTANCE {
        get {
            if (instance == null) {
                lock (locker) {
                    if (instance == null) {
                        instance = CreateSingleton();
                    }
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// Makes sure the cache directory exists before any read or write. The host GameObject is
    /// created here and never destroyed by this class.
    /// </summary>
    private static ImageDownloader CreateSingleton() {
        if (!Directory.Exists(path)) {
            Directory.CreateDirectory(path);
        }
        GameObject singleton = new GameObject();
        singleton.name = "ImageDownload";
        return singleton.AddComponent<ImageDownloader>();
    }

    /// <summary>
    /// A file already in the cache is never downloaded again, so the file name must change for new
    /// content at the same URL.
    /// </summary>
    public void LoadImage(string url, string fileName, UITexture texture)
    {
       if (!File.Exists(path + fileName)) {
            //file doesnt exist.
            StartCoroutine(DownloadImage(url, fileName, texture));
        }
        else {
            //File already exists, so load the image from the file.
            StartCoroutine(LoadLocalImage(fileName, texture));
        }
    }

    /// <summary>
    /// On success, either converts a GIF to PNG on disk and reloads it, or caches the decoded
    /// texture re-encoded as PNG. On failure it only logs, and the texture is left unchanged.
    /// </summary>
    private IEnumerator DownloadImage(string url, string fileName, UITexture texture) {
        //download image from the url
        WWW www = new WWW(url);
        yield return www;

        if (www.error == null) {
            Texture2D image = www.texture;

            if (CheckGifFile(www.bytes))
            {
                AndroidUtil.GifConvertPng(www.bytes, ImageDownloader.path + fileName);
                StartCoroutine(LoadLocalImage(fileName, texture));
            }
            else
            {
                // Always stored as PNG, whatever the downloaded format, so later loads from the
                // cache read PNG data.
                byte[] pngData = image.EncodeToPNG();


                File.WriteAllBytes(path + fileName, pngData);

                //this instance of texture is only valid when you load a .png or jpeg wise. 
                texture.mainTexture = image;
            }
        }
        else {
            Debugger.Log("DownloadImage has exception: " + www.error);
        }
    }

    /// <summary>
    /// Reads the cached file through WWW with a file URL, so loading stays asynchronous like a
    /// download.
    /// </summary>
    private IEnumerator LoadLocalImage(string fileName, UITexture texture)
    {
        string filePath = "file:///" + path + fileName;
        WWW www = new WWW(filePath);
        yield return www;

        if (www.error == null) {
            texture.mainTexture = www.texture;
        }
        else {
            Debugger.Log("LoadLocalImage has exception: " + www.error);
        }
    }

    /// <summary>
    /// Throws if the array holds fewer than two bytes. For example, bytes 71 and 73 give "7173",
    /// which parses to GIF.
    /// </summary>
    public static bool CheckGifFile(byte[] bt)
    {
        string fileclass = string.Empty;

        fileclass = bt[0].ToString() + bt[1].ToString();
        try
        {
            FileExtension file;
            try
            {
                // Enum.Parse also accepts any numeric text, so an unlisted number yields an
                // unnamed value rather than an exception. Either way the result is not GIF.
                file = (FileExtension)Enum.Parse(typeof(FileExtension), fileclass);
                Debug.Log(file);
            }
            catch
            {
                file = FileExtension.VALIDFILE;
            }

            if (file == FileExtension.GIF)
            {
                return true;
            }
            else {
                return false;
            }
        }
        catch (Exception)
        {
            throw;
        }
    }
}
