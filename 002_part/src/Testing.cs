/*
 * Editor-side test hooks: each public method carries a ContextMenu attribute, so it appears in
 * this component's Inspector context menu and runs on demand. value1, value2 and itemId are set in
 * the Inspector and feed the data, item and event calls, while filePath is the fixed target for
 * the raw write and read tests. The read tests look for a header made of an int32 equal to 5, two
 * more int32s, and a length-prefixed string that is passed to MD5Code.Decode. Read treats any
 * other first int32 as plain text.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;

public class Testing : MonoBehaviour {

	/// <summary>
	/// This path is shared by Write, Read and Read3, so Write must run first. Otherwise Read
	/// returns early, and Read3, which has no try block, throws.
	/// </summary>
	string filePath = "d:/test.txt";
    public string data = "";
    public ItemID itemId;

    public int value1;
    public int value2;
	
    [ContextMenu("设置GameData数据-value1-value2")]
    public void SetGameData()
    {
        // value1 is cast to G_DataType and used as that enum's underlying number, and value2 is
        // the value stored.
        GameDataManager.setVal((G_DataType)value1,value2);
    }

    [ContextMenu("显示GameData数据")]
    public void GetGameData()
    {
        Debug.Log("value is : " + GameDataManager.getVali((G_DataType)value1));
    }

    [ContextMenu("显示Item数量")]
    public void ShowItemData()
    { 
       Item item = ItemManager.instance.GetItem(itemId);
       Debug.Log("" + itemId + "__" + item.Count + "__" + item.Level);
    }

    [ContextMenu("添加Item")]
    public void AddItem()
    {
        // value2 is the amount here; TestPickUpPet also passes value2, as the argument to
        // PickUpPetEvent.
        ItemManager.instance.AddItem(itemId,value2);
    }

    [ContextMenu("拾取宠物(itemid)")]
    public void TestPickUpPet()
    { 
        PickUpPetEvent evt = new PickUpPetEvent(value2);
        // The name string must match the name a listener registered under for this dispatch to
        // reach it.
        GameEventDispatcher.dispatcherEvent("PickUpPetEvent", evt);
    }

    [ContextMenu("生成默认价格配置文件")]
    public void CreateDefaultPayConfig()
    {
        // The constructor writes the template tmp_pay_config, as the role templates below are written.
        PayConfigManager manager = new PayConfigManager();
    }

    [ContextMenu("生成默认人物配置文件")]
    public void CreateDefaultRoleAttrConfig()
    { 
        // Three default-constructed entries give a template in which every field keeps its
        // initializer value, such as roleId 0 and empty strings. levelInfoIds stays null because
        // it has no initializer.
        List<RoleAttr> list = new List<RoleAttr>();
        list.Add(new RoleAttr());
        list.Add(new RoleAttr());
        list.Add(new RoleAttr());
        FileUtil.writeConfigToFile("tmp_role_attrs", list, false);
    }

    [ContextMenu("生成默认人物等级配置文件")]
    public void CreateDefaultRoleLevelAttrsConfig()
    {
        // Same template approach for level data; each entry keeps id -1 and zero rates.
        List<RoleLevelAttr> list = new List<RoleLevelAttr>();
        list.Add(new RoleLevelAttr());
        list.Add(new RoleLevelAttr());
        list.Add(new RoleLevelAttr());
        FileUtil.writeConfigToFile("tmp_role_level_attrs", list, false);
    }

    [ContextMenu("写")]
    public void Write()
    {
        string text = "这是一个测试文本"; 
        // The text is written as UTF-8 with no header. Its first four bytes do not form the int32
        // 5, so Read falls back to reading the file as text.
        byte[] buffer = System.Text.Encoding.UTF8.GetBytes(text);
        FileUtil.writeToFile(buffer, filePath);

    }

    [ContextMenu("写2")]
    public void Write2()
    {
        // Writes the current DataController.lotteryItems under t_ttt with the flag set to true,
        // unlike the template writers above.
        List<LotteryItem> list = DataController.lotteryItems;

        FileUtil.writeConfigToFile("t_ttt", list,true);
    }

    [ContextMenu("读")]
    public void Read()
    {
        if (!File.Exists(filePath))
        {
            return;
        }

        FileStream fs = null;
        StreamReader sr = null;
        BinaryReader reader = null;
        try
        {
            FileInfo fileInfo = new FileInfo(filePath);
            fs = new FileStream(filePath, FileMode.Open);
            reader = new BinaryReader(fs);

            bool bIsEncrypted = false;
            string result = "";
            try
            {
                // A file shorter than four bytes makes ReadInt32 throw; the catch below logs it,
                // and the text fallback still runs.
                int key = reader.ReadInt32();
                if (key == 5)
                {
                    // This is set before the remaining reads. If any of those reads or the decode
                    // throws, the text fallback is skipped and result keeps whatever was assigned
                    // last.
                    bIsEncrypted = true;

                    // These two int32s are read to move the reader to the string; their values are
                    // not used here.
                    int b = reader.ReadInt32();
                    int b2 = reader.ReadInt32();
                    // ReadString expects the length-prefixed form that BinaryWriter.Write(string)
                    // produces.
                    result = reader.ReadString();
                    result = MD5Code.Decode(result);
                }
            }
            catch (System.Exception ex)
            {
                Debug.LogError(filePath + "_____DecryptFile Error : " + ex.Message);
            }
            finally
            {
                // Both are closed here, before the text pass opens the same path with a new
                // FileStream.
                if (reader != null)
                {
                    reader.Close();
                }

                if (fs != null)
                {
                    fs.Close();
                }
            }

            if (!bIsEncrypted)
            {
                // Opens the file again from its start and reads all of it as text.
                fs = new FileStream(filePath, FileMode.Open);
                sr = new StreamReader(fs);
                result = sr.ReadToEnd();
            }

            Debug.Log("result:" + result);
        }
        catch (System.Exception ex)
        {
            Debug.LogError(filePath + "_____Read Error : " + ex.Message);
        }
        finally
        {
            if (sr != null)
            {
                sr.Close();
            }
            if (reader != null)
            {
                reader.Close();
            }
            if (fs != null)
            {
                fs.Close();
            }
        }
        Debug.Log("empty");         
    }

    [ContextMenu("读3")]
    public void Read3()
    {
        FileInfo fileInfo = new FileInfo(filePath);
        FileStream fs = new FileStream(filePath, FileMode.Open);
        BinaryReader reader = new BinaryReader(fs);

        // Prints the same header fields Read expects; on a plain-text file these are just its
        // first bytes read as numbers.
        Debug.Log("read 32:" + reader.ReadInt32());
        Debug.Log("read 32:" + reader.ReadInt32());
        Debug.Log("read 32:" + reader.ReadInt32());
        Debug.Log("read string:" + reader.ReadString());

        byte b = 0;
        // Reads to the end of the stream, then closes the reader and the file.
        while (fs.Position < fs.Length && (b = reader.ReadByte()) >= 0)
        {
            Debug.Log("b == "+ b);
        }
        reader.Close();
        fs.Close();
    }

    [ContextMenu("读2")]
    public void Read2()
    { 
        // Reads a file under persistentDataPath rather than filePath, copying the whole file into
        // a MemoryStream and parsing it from there.
        FileStream fs = File.Open(Application.persistentDataPath + "/XML/roleAttrs.xml", FileMode.Open);
        
        byte[] inputBytes = new byte[fs.Length];
        fs.Read(inputBytes, 0, inputBytes.Length);
        MemoryStream memStream = new MemoryStream();
        memStream.Write(inputBytes, 0, inputBytes.Length);
        memStream.Seek(0, SeekOrigin.Begin);
        BinaryReader reader = new BinaryReader(memStream);

        try
        {
            string result = "";
            int key = reader.ReadInt32();
            // If the first int32 is not 5, result stays empty, and that empty content is what goes
            // to OpenSerializedInfoByContent.
            if (key == 5)
            {
                int b = reader.ReadInt32();
                int b2 = reader.ReadInt32();
                result = reader.ReadString();
                result = MD5Code.Decode(result);
            }

            List<RoleAttr> list = new List<RoleAttr>();
            // list is passed by ref, so the parser may replace it; Count is read only after the
            // call returns.
            bool parsed = LTool.OpenSerializedInfoByContent(result, ref list);

            Debug.Log("result : " + parsed + "__" + list.Count);

            int count = list.Count;
            for (int i = 0; i < count; ++i)
            {
                RoleAttr item = list[i];
                Debug.Log("name : " + item.attr4);
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError("_____DecryptFile Error : " + ex.Message);
        }
        finally
        {
            if (reader != null)
            {
                reader.Close();
            }

            if (fs != null)
            {
                fs.Close();
            }
        }
    }
}
