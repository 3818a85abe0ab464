using System.IO;
using System.Xml.Serialization;
using UnityEngine;

// Configs as XmlSerializer XML: <persistentDataPath>/XML/<name>.xml when present, else the text
// asset Resources/<name>. With encoded set, files are written through MD5Code and read back through
// it (which passes plain text as it is).
public class FileUtil
{
    private static string ConfigPath(string name)
    {
        return Path.Combine(Application.persistentDataPath, "XML", name + ".xml");
    }

    // False, with target unchanged, when there is no such config or it does not parse.
    public static bool loadConfig<T>(string name, ref T target, CallBack_Void_B callBack = null, bool encoded = true)
    {
        string text = null;
        if (File.Exists(ConfigPath(name)))
        {
            text = File.ReadAllText(ConfigPath(name));
        }
        else
        {
            TextAsset asset = Resources.Load(name, typeof(TextAsset)) as TextAsset;
            if (asset != null) text = asset.text;
        }
        bool result = text != null && Parse(encoded ? MD5Code.Decode(text) : text, ref target);
        if (callBack != null) callBack(result);
        return result;
    }

    internal static bool Parse<T>(string text, ref T target)
    {
        if (string.IsNullOrEmpty(text)) return false;
        try
        {
            target = (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(text));
            return true;
        }
        catch (System.Exception e)
        {
            Debug.LogError("config does not parse: " + e.Message);
            return false;
        }
    }

    public static void writeConfigToFile<T>(string name, T config, bool encoded = true)
    {
        StringWriter writer = new StringWriter();
        new XmlSerializer(typeof(T)).Serialize(writer, config);
        string text = writer.ToString();
        writeToFile(System.Text.Encoding.UTF8.GetBytes(encoded ? MD5Code.Encode(text) : text), ConfigPath(name));
    }

    public static void writeToFile(byte[] buffer, string path)
    {
        string dir = Path.GetDirectoryName(path);
        if (dir != "") Directory.CreateDirectory(dir);
        File.WriteAllBytes(path, buffer);
    }
}
