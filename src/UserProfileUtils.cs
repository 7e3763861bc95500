/*
 * Stores objects in PlayerPrefs as XML strings under a key. Save serializes the object and writes
 * it to disk at once; Load reads the key back, or returns a new T when the key is absent.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class UserProfileUtils
{
	public static void Save<T>(T data, string key) where T : class
	{
		PlayerPrefs.SetString(key, SerializeObject<T>(data));
		PlayerPrefs.Save();
	}
	
	public static T Load<T>(string key) where T : class, new()
	{
		T data = null;

		if (PlayerPrefs.HasKey(key))
		{
			data = Deserialize<T>(PlayerPrefs.GetString(key));
		}
		else
		{
			data = new T();
		}
		
		return data;
	}
	
	private static string SerializeObject<T>(T toSerialize)
	{
		// Serializes by the object's runtime type, so a null object throws here.
		XmlSerializer xmlSerializer = new XmlSerializer(toSerialize.GetType());
		using(StringWriter textWriter = new StringWriter())
		{
			xmlSerializer.Serialize(textWriter, toSerialize);
			return textWriter.ToString();
		}
	}
	
	private static T Deserialize<T>(string toDeserialize)
	{
		XmlSerializer xs = new XmlSerializer(typeof(T));
		// DTDs are rejected and no resolver is set, so input holding a DTD throws; any parse error
		// propagates out of Load.
		XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
		using(StringReader textReader = new StringReader(toDeserialize))
		using(XmlReader xmlReader = XmlReader.Create(textReader, settings))
		{
			return (T)xs.Deserialize(xmlReader);
		}
	}
}
