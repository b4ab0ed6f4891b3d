/*
 * The DataTransfer job's settings as stored in its extend element: an OriginDb child that holds
 * the connection string as an XML attribute.
 */
using System;
using System.Xml.Serialization;
using ZALVETIA.WinService;

namespace ZALVETIA.Task.DataTransfer
{
    /// <summary>
    /// The DataTransfer job's settings.
    /// </summary>
    [Serializable]
    [XmlRoot("extend")]
    public class ExtendInfo : TaskExtendBase
    {
        public DbInfo OriginDb { get; set; }
    }

    [Serializable]
    public class DbInfo
    {
        [XmlAttribute]
        public string ConnectionString { get; set; }
    }
}
