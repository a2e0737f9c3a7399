/*
 * The levels of a document: the <level> elements of its <levels name="levels"> element (or of
 * the root, for a document that holds only its levels), in document order.
 */
using System.Collections.Generic;
using System.Xml;

public class LevelsInfo: XmlInfo
{
    public List<LevelInfo> levels = new List<LevelInfo>();

    public LevelsInfo(string assetName): base(assetName)
    {}
    public LevelsInfo(XmlDocument xml): base(xml)
    {}

    public override void Parse(XmlNode xml)
    {
        base.Parse(xml);

        XmlNode list = xml.SelectSingleNode("descendant-or-self::levels[@name='levels']") ?? xml;
        levels.Clear();
        foreach (XmlNode node in list.SelectNodes("level"))
        {
            LevelInfo level = new LevelInfo();
            level.Parse(node);
            levels.Add(level);
        }
    }
}
