/*
 * File helpers: reading a text file into one string, overwriting a text file, and handing GIF
 * conversion to an Android helper.
 */
using System;
using System.IO;
using UnityEngine;

public class FileTool
{
    public static void GifConvertPNG(string filePath)
    {
        AndroidUtil.GifConvertPng(filePath);
    }

    /// <summary>
    /// Joins all lines with their line breaks removed. A missing file returns null, and the finally
    /// block closes the reader before the stream on every exit.
    /// </summary>
    public static string ReadTXTFile(string filePath)
    {
        FileStream fs = null;
        StreamReader sr = null;

        try
        {
            if (File.Exists(filePath))
            {
                fs = new FileStream(filePath, FileMode.Open);
                sr = new StreamReader(fs);
                string txt = string.Empty;
                string line = string.Empty;
                while (true)
                {
                    line = sr.ReadLine();
                    if (line == null)
                    {
                        break;
                    }
                    else
                    {
                        txt += line;
                    }
                }
                return txt;
            }
            return null;

        }
        finally
        {
            if (sr != null)
            {
                sr.Close();
            }
            if (fs != null)
            {
                fs.Close();
            }
        }
    }

    public static void WriteTXTFile(string filePath, string content)
    {
        // StreamWriter(path) replaces any existing content rather than appending to it.
        StreamWriter sw = new StreamWriter(@filePath);
        sw.Write(content);
        sw.Close();
    }

}
