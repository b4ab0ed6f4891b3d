/*
 * Describes one named resource, its type and value as XML attributes, with its own parameter list.
 */
using System;
using System.Xml.Serialization;

namespace ZALVETIA.WinService
{
    [Serializable]
    public class ResourceInfo
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("type")]
        public ResourceType Type { get; set; }

        [XmlAttribute("value")]
        public string Value{ get; set; }

        /// <summary>
        /// Each parameter is written as an "add" element inside the Params element.
        /// </summary>
        [System.Xml.Serialization. XmlArrayItem(ElementName="add")]

        public ResParamCollection Params { get; set; }
    }
}
