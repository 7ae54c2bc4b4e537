using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Reads the XML data files: splits a file into the elements of one record type (the element
/// named after the type), turns an element or a whole text into an object of the type (its public
/// fields, by element name), or into the list of its child values in order (NrXmlMap).
/// </summary>
public static class NrXmlSerializer
{
	private static Dictionary<Type, XmlSerializer> s_Serializers = new Dictionary<Type, XmlSerializer>();

	/// <summary>Every element named after the type, whole ("&lt;T&gt;...&lt;/T&gt;" or "&lt;T/&gt;"), in file order.</summary>
	public static string[] Split(string strData, Type type)
	{
		string name = Regex.Escape(type.Name);
		MatchCollection matches = Regex.Matches(strData ?? string.Empty,
			"<" + name + "(\\s[^>]*)?(/>|>.*?</" + name + "\\s*>)", RegexOptions.Singleline);

		string[] parts = new string[matches.Count];
		for (int i = 0; i < matches.Count; i++)
			parts[i] = matches[i].Value;
		return parts;
	}

	public static object DeserializeObject(string strElement, Type type)
	{
		return DeserializeObjectFromTextReader(strElement, type);
	}

	public static object DeserializeObjectFromTextReader(string strContents, Type type)
	{
		using (StringReader reader = new StringReader(strContents))
		{
			return _GetSerializer(type).Deserialize(reader);
		}
	}

	/// <summary>The values of the child elements of the root element (rootName) of the text, in order.</summary>
	public static NrXmlMap ParseXml(string strXml, string rootName)
	{
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(strXml);

		XmlElement root = doc.DocumentElement;
		if (root == null || root.Name != rootName)
			throw new XmlException(string.Format("NrXmlSerializer.ParseXml: the root is not <{0}>", rootName));

		NrXmlMap map = new NrXmlMap();
		foreach (XmlNode node in root.ChildNodes)
		{
			if (node.NodeType == XmlNodeType.Element)
				map.Add(node.InnerText);
		}
		return map;
	}

	private static XmlSerializer _GetSerializer(Type type)
	{
		XmlSerializer serializer;
		if (!s_Serializers.TryGetValue(type, out serializer))
		{
			serializer = new XmlSerializer(type);
			s_Serializers.Add(type, serializer);
		}
		return serializer;
	}
}
