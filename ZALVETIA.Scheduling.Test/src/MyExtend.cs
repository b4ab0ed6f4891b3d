/*
 * A sample settings class, with a name and an age, stored under the extend root element.
 */
using System;
using System.Xml.Serialization;
using ZALVETIA.WinService;

namespace ZALVETIA.Scheduling.Test
{
    [Serializable]
    [XmlRoot("extend")]
    public class MyExtend : TaskExtendBase
    {
        public string Name { get; set; }

        public int Age { get; set; }
    }
}
