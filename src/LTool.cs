using System.Collections.Generic;

public class LTool
{
    // Parses config XML text (FileUtil's form) into the list; false when it does not parse.
    public static bool OpenSerializedInfoByContent<T>(string content, ref List<T> list)
    {
        return FileUtil.Parse(content, ref list);
    }
}
