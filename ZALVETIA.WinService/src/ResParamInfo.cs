/*
 * Key/value parameter pair, written as the XML attributes "key" and "value".
 */
using System;
using System.Xml.Serialization;

namespace ZALVETIA.WinService
{
    [Serializable]
    public struct ResParamInfo
    {
        [XmlAttribute("key")] 
        public string Key { get; set; }

        [XmlAttribute("value")]
        public string Value { get; set; }
    }
}
