using System;
using System.Text;

// The encoding of saved text: a mark, then the UTF-8 bytes reversed in Base64. Decode gives text
// without the mark back as it is, so plain text reads too.
public class MD5Code
{
    private const string Mark = "~E~";

    public static string Encode(string text)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        Array.Reverse(bytes);
        return Mark + Convert.ToBase64String(bytes);
    }

    public static string Decode(string text)
    {
        if (text == null || !text.StartsWith(Mark)) return text;
        byte[] bytes = Convert.FromBase64String(text.Substring(Mark.Length));
        Array.Reverse(bytes);
        return Encoding.UTF8.GetString(bytes);
    }
}
