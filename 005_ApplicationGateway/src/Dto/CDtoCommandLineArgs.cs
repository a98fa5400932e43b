/*
 * A data contract that carries command-line arguments as string key-value pairs, for both the
 * data-contract and XML serializers.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Dto
{
    [DataContract]
    public class CDtoCommandLineArgs : IDtoCommandLineArgs
    {
        /// <summary>
        /// Starts with an empty dictionary, so the property is non-null until it is reassigned.
        /// </summary>
        public CDtoCommandLineArgs()
        {
            CommandLineArgs = new SerializableDictionary<string, string>();
        }

        [DataMember]
        [XmlElement(ElementName = "CommandLineArgs")]
        public SerializableDictionary<string, string> CommandLineArgs { get; set; }
    }
}
