/*
 * Models the XML job file and loads and saves it. ExecutionConfig holds the jobs; each JobInfo
 * names its task type and its cron or daily schedule under execution, and keeps its extend element
 * as raw XML. A task's settings class, derived from TaskExtendBase, writes that element with
 * CreateConfigXml, and GetExtend reads it back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using ZALVETIA.Util.Text;

namespace ZALVETIA.WinService
{
    /// <summary>
    /// The job file, Tasks.Execution.xml in the program's folder.
    /// </summary>
    [Serializable]
    [XmlRoot("ExecutionConfig")]
    public class ExecutionConfig
    {
        /// <summary>
        /// Placed in the program's base directory, so the service, each TaskProvider and the tests
        /// all use the same file.
        /// </summary>
        public static readonly string FilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tasks.Execution.xml");

        [XmlArray("jobs")]
        [XmlArrayItem("job")]
        public List<JobInfo> Jobs { get; set; } = new List<JobInfo>();

        public static ExecutionConfig Load()
        {
            return Serializer.XmlDeserializerFormFile<ExecutionConfig>(FilePath);
        }

        public void Save()
        {
            // Replaces the whole file with this object's XML, written without a declaration or
            // namespaces.
            File.WriteAllText(FilePath, Serializer.XmlSerializerToText(this));
        }
    }

    [Serializable]
    public class JobInfo
    {
        [XmlAttribute("id")]
        public string Id { get; set; }

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlElement("execution")]
        public ExecutionInfo Execution { get; set; }

        /// <summary>
        /// The task's settings, read by GetExtend.
        /// </summary>
        [XmlAnyElement("extend")]
        public XmlElement Extend { get; set; }

        public T GetExtend<T>()
        {
            // Reads the stored element as T; T's XmlRoot must be "extend", the element name kept
            // here, or the XmlSerializer rejects the root.
            return (T)new XmlSerializer(typeof(T)).Deserialize(new XmlNodeReader(Extend));
        }
    }

    [Serializable]
    public class ExecutionInfo
    {
        /// <summary>
        /// Assembly-qualified, e.g. "Sun.Sanguinity.ScoreExchangeTask, Sun.Sanguinity".
        /// </summary>
        [XmlAttribute("type")]
        public string TypeName { get; set; }

        [XmlAttribute("cron")]
        public string Cron { get; set; }

        [XmlElement("daily")]
        public DailyWorkInfo Daily { get; set; }
    }

    /// <summary>
    /// The base of each task's settings class, which carries [XmlRoot("extend")].
    /// </summary>
    [Serializable]
    public abstract class TaskExtendBase
    {
        public string CreateConfigXml()
        {
            // Serializes the runtime type, so the derived class's members and its extend root are
            // the ones written.
            return Serializer.XmlSerializerToText(this);
        }
    }
}
