/*
 * Round-trips UserData objects through XML text kept in CeshiData.xml under Application.dataPath.
 * init sets the folder, then writes sample values only if the file does not exist yet; Save
 * replaces the file with new first-user values, and Load reads up to ten documents back into
 * myData. SerializeObject writes through an unindented XmlTextWriter, so each document lands on
 * one line, which the line-by-line Load depends on. DeserializeObject reverses this from the UTF-8
 * bytes of such a line.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using System.Text;

public class CeshiData{//例中主要的数据
	public string Ceshi1;
	public string Ceshi2;
	public float Ceshi3;
	public int Ceshi4;
}
//存储到XML文件中的类
public class UserData {
	
	public CeshiData _iUser1 = new CeshiData ();
	public CeshiData _iUser2 = new CeshiData ();
	
	private void _UserData(){
	}
}

public class TestXML
{
	private string _FileName="CeshiData.xml";
	private string _FileLocation;
	private string _data;
	/// <summary>
	/// Ten slots, matching the cap of the Load loop.
	/// </summary>
	private UserData[] myData=new UserData[10];
	private UserData tempData=new UserData();
	private int i=0;
	private string c1;
	private string c2;
	private float c3;
	private int c4;
	
	private GUISkin GUISkin1;
	private int ShowData=0;

	public void init()
	{
		_FileLocation=Application.dataPath;
		FirstSave ();
	}

	private void FirstSave()
	{
		tempData._iUser1.Ceshi1 = "测试1";
		tempData._iUser1.Ceshi2 = "测试2";
		tempData._iUser1.Ceshi3 = 34;
		tempData._iUser1.Ceshi4 = 56;

		tempData._iUser2.Ceshi1 = "测试3";
		tempData._iUser2.Ceshi2 = "测试4";
		tempData._iUser2.Ceshi3 = 34;
		tempData._iUser2.Ceshi4 = 56;		
		
		FileInfo fileInfo=new FileInfo(_FileLocation + "/" + _FileName);
		StreamWriter sw; 
		// An existing file keeps its content, so the sample values are written only on the first
		// run.
		if (!fileInfo.Exists) {
			sw = fileInfo.CreateText (); 
			_data =SerializeObject (tempData);
			sw.WriteLine (_data);
			sw.Close ();	
		}
	}
	private void Save(string sc1,string sc2,float sc3,int sc4)
	{		
		// Only the first user changes; _iUser2 keeps whatever tempData already held, such as the
		// sample values from FirstSave.
		tempData._iUser1.Ceshi1 =sc1;
		tempData._iUser1.Ceshi2 =sc2;
		tempData._iUser1.Ceshi3 =sc3;
		tempData._iUser1.Ceshi4 =sc4;		


		StreamWriter sw; 
		FileInfo fileInfo=new FileInfo(_FileLocation + "/" + _FileName);
		// Deleting first leaves exactly one document in the file; FileInfo.Delete does nothing
		// when the file is absent.
		fileInfo.Delete();
		sw = fileInfo.CreateText(); 
		
		_data =SerializeObject(tempData);
		
		sw.WriteLine(_data);
		sw.Close();		
	}
	/// <summary>
	/// Reads up to ten lines, to the end of the file, and deserializes each one. A partial XML line
	/// makes the Deserialize call throw; the file is closed either way.
	/// </summary>
	private void Load(){	
		using (StreamReader sr=File.OpenText(_FileLocation + "/" + _FileName))
		{
		for(i=0;i<10 && !sr.EndOfStream;i++)
		{			
			
			string line=sr.ReadLine();
			_data=line;
			
			myData[i]=(UserData)DeserializeObject(_data);			
		}		
		sr.Close();		
		}
	}
	
	
	
	
	private string UTF8ByteArrayToString(byte[] characters)
	{
		UTF8Encoding encoding=new UTF8Encoding();
		string constructedString=encoding.GetString (characters);
		return (constructedString);
	}
	
	private byte[] StringToUTF8ByteArray(string pXmlString)
	{
		UTF8Encoding encoding=new UTF8Encoding();
		byte[] byteArray = encoding.GetBytes(pXmlString);
		return byteArray;
		
	}
	/// Serialize an object into an XML string
	private string SerializeObject(object pObject)
	{	    
		
		string XmlizedString = null;
		MemoryStream memoryStream = new MemoryStream();
		
		System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(typeof(UserData));
		System.Xml.XmlTextWriter xmlTextWriter = new System.Xml.XmlTextWriter(memoryStream, Encoding.UTF8);
		xs.Serialize(xmlTextWriter, pObject);
		// This is the same stream passed to the writer above, and its bytes are the UTF-8 encoded
		// document.
		memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
		XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
		
		return XmlizedString;
	}
	
	private object DeserializeObject(string pXmlizedString)
	{
		
		System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(typeof(UserData));
		MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));		
		System.Xml.XmlTextWriter xmlTextWriter = new System.Xml.XmlTextWriter(memoryStream, Encoding.UTF8);
		System.Xml.XmlReaderSettings readerSettings = new System.Xml.XmlReaderSettings();
		// With no resolver, external references in the text are not fetched while reading.
		readerSettings.XmlResolver = null;
		return xs.Deserialize(System.Xml.XmlReader.Create(memoryStream, readerSettings));
	}
}
