// Stand-in of the CAD host (CXML_XMLHelper and CYNENOR_ComposeGroup): attribute helpers, and a
// group of objects that moves as one. Not the host's own code; see README.
using System.Collections.Generic;
using System.Xml;
using ScenseBase;

namespace CXML_XMLHelper
{
    public static class XMLHelper
    {
        /// <summary>
        /// The element's attributes whose names start with prefix.
        /// </summary>
        public static Dictionary<string, string> New_GetOtherData(XmlElement el, string prefix)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            foreach (XmlAttribute attr in el.Attributes)
            {
                if (attr.Name.StartsWith(prefix))
                {
                    data[attr.Name] = attr.Value;
                }
            }
            return data;
        }

        public static void New_GetOtherDatas(Dictionary<string, Dictionary<string, string>> all, string key, Dictionary<string, string> data)
        {
            all[key] = data;
        }

        /// <summary>
        /// Writes the pairs stored under key back as attributes.
        /// </summary>
        public static void New_SetOtherData(XmlElement el, string key, Dictionary<string, Dictionary<string, string>> all)
        {
            Dictionary<string, string> data;
            if (all.TryGetValue(key, out data))
            {
                foreach (KeyValuePair<string, string> pair in data)
                {
                    el.SetAttribute(pair.Key, pair.Value);
                }
            }
        }

        // Each New_GetXmlAttract takes the attribute when it is present and readable, else leaves
        // the value.
        public static void New_GetXmlAttract(XmlElement el, string name, ref long value)
        {
            long v;
            if (el.HasAttribute(name) && long.TryParse(el.GetAttribute(name), out v))
            {
                value = v;
            }
        }

        public static void New_GetXmlAttract(XmlElement el, string name, ref float value)
        {
            float v;
            if (el.HasAttribute(name) && float.TryParse(el.GetAttribute(name), out v))
            {
                value = v;
            }
        }

        public static void New_GetXmlAttract(XmlElement el, string name, ref string value)
        {
            if (el.HasAttribute(name))
            {
                value = el.GetAttribute(name);
            }
        }

        /// <summary>
        /// Takes value from the item "key=value".
        /// </summary>
        public static void Get_SplicString(string[] items, string key, char sep, ref string value)
        {
            foreach (string item in items)
            {
                string[] parts = item.Split(new char[] { sep }, 2);
                if (parts.Length == 2 && parts[0].Trim() == key)
                {
                    value = parts[1];
                    return;
                }
            }
        }
    }
}

namespace CYNENOR_ComposeGroup
{
    public class ComposeGroup : DrawObject
    {
        public PointH m_position = new PointH();

        public ComposeGroup(Scene sc, string name)
            : base(sc, name)
        {
        }

        public void ReSetPosition(float x, float y)
        {
            m_position = new PointH(m_position.X + x, m_position.Y + y);
        }
    }
}
