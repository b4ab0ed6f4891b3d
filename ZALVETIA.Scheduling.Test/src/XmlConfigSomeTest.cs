/*
 * Builds, saves and reads back the job execution configuration. One test adds a job to a new
 * ExecutionConfig and saves it. Others deserialize the file at ExecutionConfig.FilePath, either
 * through the Serializer helper or directly with XmlSerializer, and print a job name or the job
 * count. One more prints the time of day from SystemTime.
 */
using System;
using NUnit.Framework;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Security.Permissions;

namespace ZALVETIA.Scheduling.Test
{   

    [TestFixture]
    public class XmlConfigSomeTest
    {
        [Test]
        public void CreateNewConfig()
        {
        }

        [Test]
        public void CreateNewExecutionConfigTest()
        { 

            ZALVETIA.WinService.ExecutionConfig config = new WinService.ExecutionConfig();
            WinService.JobInfo info = new WinService.JobInfo()
            {
                Id = "45",Name = "test",Execution = new WinService.ExecutionInfo()
            };
            // The job gets id "45", the name "test" and an empty ExecutionInfo.
            config.Jobs.Add(info);

            foreach(var a in config.Jobs)
            {
                // Prints info.Name once for every entry in Jobs, not the name of the current
                // entry.
                Console.WriteLine(info.Name);
            }

            config.Save();


        }

        [Test]
        public void ReadConfigTest()
        {
            WinService.ExecutionConfig config = ZALVETIA.Util.Text.Serializer.XmlDeserializerFormFile<WinService.ExecutionConfig>(
                WinService.ExecutionConfig.FilePath);
        
            // Jobs[0] throws if the file holds no jobs.
            Console.WriteLine(config.Jobs[0].Name);

        }


        [Test]
        public void InitConfigAndLoadConfigInfor_Test( )
        {
        }


        [Test]
        public void WriteConfigExceptionInterval_Test()
        {
            // Four passes with 5 second pauses, about 20 seconds in all.
            for (int i = 0; i < 4; i++)
            {
                InitConfigAndLoadConfigInfor_Test();
                System.Threading.Thread.Sleep(5000);
            }
        }



        [Test]
        public void DeXml_Test()
        {

            string contents = "";
            string path = WinService.ExecutionConfig.FilePath;

            using (XmlReader reader = XmlReader.Create(path))
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(WinService.ExecutionConfig));

                // as gives null if the root is not an ExecutionConfig, and the Count line then
                // throws.
                WinService.ExecutionConfig configs = xmlSerializer.Deserialize(reader) as WinService.ExecutionConfig;

                reader.Close();

                Console.WriteLine(configs.Jobs.Count);
            }
        }


        [Test]
        public void Temp_Test()
        {
            Console.WriteLine(
            WinService.SystemTime.Now().TimeOfDay
                );
        }

    }
}
