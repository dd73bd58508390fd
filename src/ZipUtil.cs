/*
 * GZip byte compression and decompression, plus zipping and unzipping of directory trees with
 * SharpZipLib.
 */
using System;
using System.Linq;
using System.IO;
using UnityEngine;

using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Zip;

public class ZipUtil
{
    /// <summary>
    /// 压缩数据
    /// </summary>
    public static byte[] Compress(byte[] data)
    {
        MemoryStream ms = new MemoryStream();
        GZipOutputStream gzip = new GZipOutputStream(ms);
        gzip.Write(data, 0, data.Length);
        // Closing the gzip stream writes its trailer into ms before ToArray reads the buffer.
        gzip.Close();
        return ms.ToArray();
    }

    /// <summary>
    /// 解压数据
    /// </summary>
    public static byte[] Decompress(byte[] data)
    {
        GZipInputStream gzip = new GZipInputStream(new MemoryStream(data));
        MemoryStream ms = new MemoryStream();
        int size = 0;
        byte[] buffer = new byte[1024];
        // Reads 1024-byte blocks until the stream returns 0.
        while ((size = gzip.Read(buffer, 0, buffer.Length)) != 0)
        {
            ms.Write(buffer, 0, size);
        }
        return ms.ToArray();
    }
    public static void UnZipFile(string zipFilePath, string dirDirectory)
    {
        // A missing archive is logged and ignored rather than thrown.
        if (!File.Exists(zipFilePath))
        {
            Debugger.LogError(zipFilePath + " is not exists");
            return;
        }

        using (ZipInputStream zipIn = new ZipInputStream(File.OpenRead(zipFilePath)))
        {
            try
            {
                ZipEntry entry = null;

                while ((entry = zipIn.GetNextEntry()) != null)
                {
                    // Rebuilds each target path under dirDirectory from the entry's directory and
                    // file name, and skips entries that would land outside it.
                    string directoryName = dirDirectory + "/" + Path.GetDirectoryName(entry.Name);
                    string fileName = directoryName + "/" + Path.GetFileName(entry.Name);

                    if (!IsInsideDirectory(dirDirectory, fileName))
                    {
                        continue;
                    }

                    Debugger.Log(entry.Name);
                    Debugger.Log(directoryName);
                    Debugger.Log(fileName);

                    if (Path.GetDirectoryName(entry.Name).Length > 0)
                    {
                        Directory.CreateDirectory(directoryName);
                    }

                    // Entries whose names end in a separator have no file name; only their
                    // directory is created.
                    if (string.Empty != Path.GetFileName(entry.Name))
                    {
                        using (FileStream fileWriter = File.Create(fileName))
                        {
                            int size = 2048;
                            byte[] data = new byte[2048];

                            while (true)
                            {
                                size = zipIn.Read(data, 0, data.Length);

                                if (size > 0)
                                {
                                    fileWriter.Write(data, 0, size);
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Logs and rethrows, so the caller still sees the failure.
                Debugger.LogError(e.Message + " " + e.StackTrace);
                throw;
            }
        }
    }

    private static bool IsInsideDirectory(string baseDirectory, string path)
    {
        string root = Path.GetFullPath(baseDirectory + "/");
        return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
    }

    public static void ZipFile(string fileDirectory, string zipFilePath, int zipLevel)
    {
        // Failures are logged but not rethrown, so callers get no error signal.
        if (!Directory.Exists(fileDirectory))
        {
            Debugger.LogError(fileDirectory + " is not exists");
            return;
        }

        try
        {
            string[] filenames = Directory.GetFiles(fileDirectory);

            using (ZipOutputStream zipStream = new ZipOutputStream(File.Create(zipFilePath)))
            {
                zipStream.SetLevel(zipLevel);
                ZipFile(fileDirectory, zipStream);
                zipStream.Finish();
                zipStream.Close();
            }
        }
        catch (Exception e)
        {
            Debugger.LogError(e.Message + " " + e.StackTrace);
        }
    }

    // Entries are named by their path inside the zipped directory (prefix: the subdirectories above them).
    private static void ZipFile(string fileDirectory, ZipOutputStream s, string prefix = "")
    {
        string[] filenames = Directory.GetFiles(fileDirectory);

        // Each file is copied in 100 KB blocks. The do-while also writes the final zero-length
        // read, which adds nothing.
        byte[] buffer = new byte[100 * 1024];
        foreach (string file in filenames)
        {
            Debugger.Log(file);

            ZipEntry entry = new ZipEntry(prefix + Path.GetFileName(file));
            entry.DateTime = DateTime.Now;
            s.PutNextEntry(entry);

            using (FileStream fs = File.OpenRead(file))
            {
                int sourceBytes;

                do
                {
                    sourceBytes = fs.Read(buffer, 0, buffer.Length);
                    s.Write(buffer, 0, sourceBytes);
                } while (sourceBytes > 0);
            }
        }

        string[] directorys = Directory.GetDirectories(fileDirectory);
        foreach (string directory in directorys)
        {
            Debugger.Log(directory);

            // Writes an explicit directory entry, then recurses with the extended prefix. For
            // example, sub/a.txt is stored as "sub/a.txt".
            ZipEntry entry = new ZipEntry(prefix + Path.GetFileName(directory) + "/");
            s.PutNextEntry(entry);
            ZipFile(directory, s, prefix + Path.GetFileName(directory) + "/");
        }
    }
}
