using System.Collections.Generic;
using System.Reflection;
using System.Xml;

namespace SyreFen
{
    /// <summary>
    /// A region the application can be set to: its ISO 3166-1 numeric code and its names per
    /// language, from the embedded Regions.xml.
    /// </summary>
    public class EvvovikRegion
    {
        /// <summary>
        /// All regions, in the order of Regions.xml.
        /// </summary>
        public static readonly List<EvvovikRegion> List = ReadRegions();

        readonly Dictionary<string, string> names = new Dictionary<string, string>();

        /// <summary>
        /// Three digits, such as "276".
        /// </summary>
        public string NumericCode { get; private set; }

        /// <summary>
        /// The name in the given language ("de-DE"), or the en-US name when the data has none.
        /// </summary>
        public string LocalizedName(string languagecode)
        {
            string name;
            if (!string.IsNullOrEmpty(languagecode) && names.TryGetValue(languagecode, out name))
            {
                return name;
            }
            return names["en-US"];
        }

        static List<EvvovikRegion> ReadRegions()
        {
            List<EvvovikRegion> regions = new List<EvvovikRegion>();
            XmlDocument regionsDoc = new XmlDocument();
            regionsDoc.XmlResolver = null;
            regionsDoc.Load(Assembly.GetExecutingAssembly().GetManifestResourceStream("SyreFen.Regions.xml"));
            foreach (XmlElement regionNode in regionsDoc.SelectNodes("Regions/Region"))
            {
                EvvovikRegion region = new EvvovikRegion();
                region.NumericCode = regionNode.GetAttribute("Code");
                foreach (XmlAttribute attribute in regionNode.Attributes)
                {
                    if (attribute.Name != "Code")
                    {
                        region.names[attribute.Name] = attribute.Value;
                    }
                }
                regions.Add(region);
            }
            return regions;
        }
    }
}
