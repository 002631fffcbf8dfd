/*
 * Reads, writes and deletes UTF-8 text files under Application.persistentDataPath, logging any
 * exception instead of throwing it.
 */
using UnityEngine;
using System.IO;
using System.Text;

public class FileManager
{
    /// <summary>
    /// File.Create replaces any existing file, so each call writes the whole content; returns false
    /// only when an exception was caught.
    /// </summary>
    public static bool WriteFile(string FileName, string Text)
    {
        try
        {
            using (FileStream fs = File.Create(Application.persistentDataPath + "//" + FileName))
            {
                using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8))
                {
                    sw.Write(Text);
                    sw.Flush();
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns an empty string both for a missing file and for a read error, so callers cannot tell
    /// either apart from an empty file.
    /// </summary>
    public static string ReadFile(string FileName)
    {
        string path = Application.persistentDataPath + "//" + FileName;
        if (!File.Exists(path))
        {
            return string.Empty;
        }

        string ReadStr = string.Empty;
        try
        {
            using (FileStream fs = File.Open(path, FileMode.Open, FileAccess.Read))
            {
                using (StreamReader sr = new StreamReader(fs, Encoding.UTF8))
                {
                    ReadStr = sr.ReadToEnd();
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
            return string.Empty;
        }

        return ReadStr;
    }

    /// <summary>
    /// A missing file is ignored, and a failed delete is only logged.
    /// </summary>
    public static void DeleteFile(string FileName)
    {
        string path = Application.persistentDataPath + "/" + FileName;
        if (!File.Exists(path))
        {
            return;
        }

        try
        {
            File.Delete(path);
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.ToString());
        }
    }
}
