using System.IO;
using System.Xml.Serialization;
using UnityEngine;

// Configs as XmlSerializer XML: <persistentDataPath>/XML/<name>.xml when present, else the text
// asset Resources/<name>. With encoded set, a file is written as Testing.Read reads an encoded one: the
// int 5, two ints, then the MD5Code text as a length-prefixed string; any other file reads as plain text.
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
            text = ReadFile(ConfigPath(name));
        }
        else
        {
            TextAsset asset = Resources.Load(name, typeof(TextAsset)) as TextAsset;
            if (asset != null) text = asset.text;
        }
        bool result = text != null && Parse(text, ref target);
        if (callBack != null) callBack(result);
        return result;
    }

    static string ReadFile(string path)
    {
        byte[] bytes = File.ReadAllBytes(path);
        if (bytes.Length < 12 || System.BitConverter.ToInt32(bytes, 0) != 5) return File.ReadAllText(path);
        return MD5Code.Decode(new BinaryReader(new MemoryStream(bytes, 12, bytes.Length - 12)).ReadString());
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
        MemoryStream stream = new MemoryStream();
        BinaryWriter bw = new BinaryWriter(stream);
        if (encoded) { bw.Write(5); bw.Write(0); bw.Write(0); bw.Write(MD5Code.Encode(writer.ToString())); }
        else bw.Write(System.Text.Encoding.UTF8.GetBytes(writer.ToString()));
        writeToFile(stream.ToArray(), ConfigPath(name));
    }

    public static void writeToFile(byte[] buffer, string path)
    {
        string dir = Path.GetDirectoryName(path);
        if (dir != "") Directory.CreateDirectory(dir);
        File.WriteAllBytes(path, buffer);
    }
}
