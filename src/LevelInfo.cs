/*
 * One <level> as MahjongLevelBuilder writes it: its id, tile count, board width and height, and
 * the <block>s of its <items>, each a block of rows x cols tiles on one layer.
 */
using System.Collections.Generic;
using System.Xml;

public class LevelInfo: XmlInfo
{
    public int id { get; private set; }
    public int count { get; private set; }
    public int width { get; private set; }
    public int height { get; private set; }
    public List<ItemInfo> items = new List<ItemInfo>();

    public override void Parse(XmlNode xml)
    {
        base.Parse(xml);

        id = ParseInt(xml.Attributes.GetNamedItem("id"));
        count = ParseInt(xml.Attributes.GetNamedItem("count"));
        width = ParseInt(xml.Attributes.GetNamedItem("width"));
        height = ParseInt(xml.Attributes.GetNamedItem("height"));
        items.Clear();
        foreach (XmlNode block in xml.SelectNodes("items/block"))
        {
            ItemInfo item = new ItemInfo();
            item.Parse(block);
            items.Add(item);
        }
    }
}
