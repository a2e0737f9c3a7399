/*
 * Holds an item's grid position, level and grid size, read from the attributes of an XML node.
 * Parse runs the base Parse first and then fills the five private fields. Those fields are exposed
 * only through read-only properties.
 */
using System;
using System.Xml;
using UnityEngine;
using Object=System.Object;

// ---------------------------------------------------------
public class ItemInfo: XmlInfo
{
    private int _x;
    private int _y;
    private int _level;
    private int _rows;
    private int _cols;

    public ItemInfo()
    {}
    public ItemInfo(string assetName): base(assetName)
    {}
    public ItemInfo(XmlDocument xml): base (xml)
    {}

    public int x { get { return _x; } }
    public int y { get { return _y; } }
    public int level { get { return _level; } }
    public int rows { get { return _rows; } }
    public int cols { get { return _cols; } }

    public override void Parse (XmlNode xml)
    {
        base.Parse (xml);

        // GetNamedItem returns null when the attribute is absent, so ParseInt receives null in
        // that case.
        this._x = ParseInt(xml.Attributes.GetNamedItem("x"));
        this._y = ParseInt(xml.Attributes.GetNamedItem("y"));
        this._level = ParseInt(xml.Attributes.GetNamedItem("level"));
        this._rows = ParseInt(xml.Attributes.GetNamedItem("rows"));
        this._cols = ParseInt(xml.Attributes.GetNamedItem("cols"));

    }
}
