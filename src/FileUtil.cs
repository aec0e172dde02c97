/*
 * Writes one string to a named file and reads it back, both through pathForDocumentsFile, which
 * picks a platform-specific folder; text written with writeStringToFile is read back only up to
 * its first line break.
 */
using UnityEngine;
using System;
using System.IO;

public class FileUtil : ScriptableObject
{
    public static void writeStringToFile(string str, string filename)
    {
        string path = pathForDocumentsFile(filename);

        // FileMode.Create replaces any existing file, and WriteLine adds a line terminator after
        // str.
        FileStream file = new FileStream(path, FileMode.Create, FileAccess.Write);
        StreamWriter sw = new StreamWriter(file);

        sw.WriteLine(str);

        sw.Close();
        file.Close();
    }

    public static string readStringFromFile(string filename)
    {
		string path = pathForDocumentsFile(filename);
		
		// A missing file yields an empty string, while an existing empty file yields null from
		// ReadLine.
		if (File.Exists(path))
		{
			FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read);
			StreamReader sr = new StreamReader(file);
			
			string returnStr = null;
				returnStr = sr.ReadLine();	

            sr.Close();
            file.Close();
	
            return returnStr;
	    }

        return string.Empty;
        
    }

    public static string pathForDocumentsFile(string filename)
    {
        // On iOS the last five characters of dataPath and then its last path segment are removed
        // before Documents is appended; on Android and elsewhere the last segment of
        // persistentDataPath or dataPath is dropped, so the file sits in their parent folder.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            path = path.Substring(0, path.LastIndexOf('/'));
            return System.IO.Path.Combine(System.IO.Path.Combine(path, "Documents"), filename);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            string path = Application.persistentDataPath;
            path = path.Substring(0, path.LastIndexOf('/'));
            return System.IO.Path.Combine(path, filename);
        }

        else
        {
            string path = Application.dataPath;
            path = path.Substring(0, path.LastIndexOf('/'));
            return System.IO.Path.Combine(path, filename);
        }
    }
}
