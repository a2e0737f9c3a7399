/*
 * Base of the classes read from XML: built from a Resources text asset or from an XmlDocument,
 * either way parsing the document's root element with the virtual Parse. ParseInt reads an
 * attribute node as an int, giving 0 when the attribute is missing.
 */
using System.Globalization;
using System.Xml;
using UnityEngine;

public class XmlInfo
{
    public XmlInfo()
    {}

    public XmlInfo(string assetName)
    {
        XmlDocument xml = new XmlDocument();
        xml.LoadXml(Resources.Load<TextAsset>(assetName).text);
        Parse(xml.DocumentElement);
    }

    public XmlInfo(XmlDocument xml)
    {
        Parse(xml.DocumentElement);
    }

    public virtual void Parse(XmlNode xml)
    {}

    protected int ParseInt(XmlNode attribute)
    {
        return attribute == null ? 0 : int.Parse(attribute.Value, CultureInfo.InvariantCulture);
    }
}
