/*
 * Converts objects to and from XML with XmlSerializer, going through UTF-8 byte arrays between
 * strings and streams. LoadAsset works on a string already in memory, Load on a file's full text,
 * and Save writes a file; the type passed in must be the object's serializable type.
 */
using UnityEngine;

using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;

public class xml : MonoBehaviour {

    public object LoadAsset(string data,System.Type obj)
    {
        // An empty string returns null instead of being deserialized.
        if (data != string.Empty)
        {
            return DeserializeObject(data,obj);
        }
        return null;
    }

    public object Load(string path,System.Type obj) {
        
        // File.OpenText throws if the file is missing; the whole text is read before parsing.
        StreamReader stream = File.OpenText(path);
        string data = stream.ReadToEnd();
        
        stream.Close();
        if (data != string.Empty)
        {
            return DeserializeObject(data, obj);
        } 
        return null;
    }

    public void Save(string path, object data,System.Type obj)
    {
        string xmlData = SerializeObject(data,obj);
        StreamWriter writer;
        FileInfo info = new FileInfo(path);

        
        // Both branches call CreateText, which creates a missing file or truncates an existing
        // one, so Save always overwrites.
        if (!info.Exists)
        {
            

            writer = info.CreateText();
        }//创建词条文件
        else
        {
            

            writer = info.CreateText();

        }//打开，覆盖

             writer.Write(xmlData);//写词条文本
              writer.Close();//释放资源
    }

    string SerializeObject(object tobject, System.Type obj)
    {
        string xmlizedString = null;
        MemoryStream memoryStream = new MemoryStream();
        XmlSerializer xs = new XmlSerializer(obj);
        XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
        xs.Serialize(xmlTextWriter, tobject);
        memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
        xmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
        return xmlizedString;
    }

    object DeserializeObject(string pXmlizedString, System.Type obj)
    {
        XmlSerializer xs = new XmlSerializer(obj);
        MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
        XmlReaderSettings settings = new XmlReaderSettings();
        // With no resolver, external resources that the document references are not fetched.
        settings.XmlResolver = null;
        XmlReader reader = XmlReader.Create(memoryStream, settings);
       
        return xs.Deserialize(reader);
    }

    private string UTF8ByteArrayToString(byte[] characters)
    {

        UTF8Encoding encoding = new UTF8Encoding();
        string constructedString = encoding.GetString(characters);
        return (constructedString);
    }

    private byte[] StringToUTF8ByteArray(string XmlString)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        byte[] byteArray = encoding.GetBytes(XmlString);
        return byteArray;
    }
}
