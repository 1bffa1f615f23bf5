/*
 * Static helpers read and write text files by two routes: disk paths built from the working
 * directory plus "/Assets/…", and Unity's Resources lookups by asset name with no extension. The
 * save methods write ".txt" files under Assets/Resources, which the Resources-based loaders and
 * checks can then find by name. No state is shared between calls.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class TXTLoader : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    // STATIC METHODS
    public static string[] LoadTXT(string subpath, string file)
    {
        string[] files;
        string path = string.Empty;

        // ASI CARGA EN EL INSPECTOR DE UNITY
        path = System.IO.Directory.GetCurrentDirectory();


        if (string.IsNullOrEmpty(subpath))
        {
            // With an empty subpath and file "map", this gives "<cwd>/Assets/map.txt"; with
            // subpath "Levels" it gives "<cwd>/Assets/Levels/map.txt".
            path += "/Assets/"+ file +".txt";
        }
        else
        {
            path += "/Assets/" + subpath + "/" + file + ".txt";
        }

        // Looks for the named file in its folder: its path, or none when it is missing.
        files = System.IO.Directory.GetFiles(Path.GetDirectoryName(path), Path.GetFileName(path));

        return files;
    }

    public static string[] LoadTXT(string subpath)
    {
        string[] files;
        string path = string.Empty;

        // ASI CARGA EN EL INSPECTOR DE UNITY
        path = System.IO.Directory.GetCurrentDirectory();


        if (string.IsNullOrEmpty(subpath))
        {
            path += "/Assets/";
        }
        else
        {
            path += "/Assets/" + subpath;
        }

        // ASI SERIA PARA CARGAR TODOS LOS ARCHIVOS DESDE UNA DIRECCION
        files = System.IO.Directory.GetFiles(path);

        return files;
    }

    public static string LoadTxt(string fileName)
    {
        // A missing asset, or one that is not a TextAsset, gives null here, so callers receive an
        // empty string instead.
        TextAsset txt = Resources.Load(fileName) as TextAsset;

        if (txt == null)
            return string.Empty;

        return txt.text;
    }

    public static string LoadAudioTXT(string fileName)
    {
        TextAsset txt = Resources.Load("Audio/"+ fileName) as TextAsset;

        if (txt == null)
            return string.Empty;

        return txt.text;
    }

    public static string LoadRelativeTxt(string fileName, string subPath)
    {
        TextAsset txt = new TextAsset();
        
        // Scans every asset under Resources/MapLevels and returns the text of the first one whose
        // name matches; null when none does.
        Object[] txts = Resources.LoadAll("MapLevels");

        if (txts == null)
            return null;

        foreach(Object t in txts)
        {
            if(t.name.ToString() == fileName)
            {
                txt = t as TextAsset;
                return txt.text;
            }
        }

        return null;
    } 

    /// <summary>
    /// LEVEL EDITOR
    /// </summary>
    public static void saveTxt(string fileName, string toSave)
    {
        string path = System.IO.Directory.GetCurrentDirectory();
        path += "/Assets/Resources/" + fileName + ".txt";
        
        // CreateText replaces any existing file of that name, and the folder must already exist;
        // WriteLine adds a trailing line break.
        using(StreamWriter file = File.CreateText(path))
        {
            file.WriteLine(toSave);
        }
    } // Con esto podemos guardar la campaign

    public static void SaveLog(string filename, string path, string log)
    {
        string path2 = System.IO.Directory.GetCurrentDirectory();

        path2 += "/Assets/" + path + "/" + filename + ".txt";

        using(StreamWriter file = File.CreateText(path2))
            file.WriteLine(log);
    }


    public static void saveRelativeTxt(string subpath, string fileName, string toSave)
    {
        string path = System.IO.Directory.GetCurrentDirectory();

        if(subpath == null)
        {
            path += "/Assets/Resources/" + fileName + ".txt";
        }
        else
        {
            // No separator is inserted, so subpath must end with "/": "Levels/" plus "a" gives
            // "Assets/Resources/Levels/a.txt".
            path += "/Assets/Resources/" + subpath + fileName + ".txt";
        }

        using(StreamWriter file = File.CreateText(path))
        {
            file.WriteLine(toSave);
        }
    }

    public static bool Exists(string toFind)
    {
        TextAsset txt = Resources.Load(toFind) as TextAsset;

        if(txt != null)
        {
            return true;
        }

        return false;
    }

    public static bool ExistsLevelMap(string toFind)
    {
        // Matches by asset name only, using the same scan as LoadRelativeTxt.
        Object[] levelMaps = Resources.LoadAll("MapLevels");

        if(levelMaps == null)
            return false;

        foreach(Object txt in levelMaps)
        {
            if(txt.name.ToString() == toFind)
            {
                return true;
            }
        }

        return false;
    }
}
