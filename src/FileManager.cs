/*
 * Static helpers that read and write UTF-8 text files and convert objects to and from XML strings
 * with XmlSerializer.
 */
using System.IO;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

public class FileManager
{
    public static string LoadTextFile(string path)
    {
        // A missing file logs an error and yields null, while an existing empty file yields an
        // empty string.
        if (!File.Exists(path))
        {
            Debug.LogError("File doeas not exist: " + path);
            return null;
        }

        var content = string.Empty;

        using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read))
        {
            using (var sr = new StreamReader(fs, Encoding.UTF8))
            {
                content = sr.ReadToEnd();
            }
        }

        return content;
    }

    public static void SaveTextFile(string path, string content)
    {
        // StreamWriter creates the file or replaces its previous content.
        using (System.IO.TextWriter writer = new System.IO.StreamWriter(path))
        {
            writer.Write(content);
        }
    }

    public static string SerializeToString(object obj)
    {
        // Uses the runtime type of obj, so the XML root matches that type, and a null obj throws
        // here.
        var xmlserializer = new XmlSerializer(obj.GetType());
        using (var writer = new StringWriter())
        {
            xmlserializer.Serialize(writer, obj);
            return writer.ToString();
        }
    }

    public static T GetDeserializedData<T>(string data) where T : class
    {
        T       ret;
        // The data must be XML written for T, for example by SerializeToString on a T; otherwise
        // Deserialize throws.
        var     xmlserializer = new XmlSerializer(typeof(T));
        using (TextReader reader = new StringReader(data))
        {
            ret = (T)xmlserializer.Deserialize(reader);
        }

        return ret;
    }
}
