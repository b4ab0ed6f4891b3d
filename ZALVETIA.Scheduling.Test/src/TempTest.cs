/*
 * Scratch fixtures around the Windows service host and the framework: start and stop the task
 * service, date arithmetic, flag casts, log4net, reading the exe configuration and enumerating
 * installed services. Most tests only print values, and Program lets the service run from a
 * console.
 */
using System;
using NUnit.Framework;
using System.Threading;
using log4net;
using System.Configuration;
using System.Xml;
using System.Security.Permissions;
using System.Xml.Serialization;
using System.ServiceProcess;
using System.Data.SqlTypes;
using ZALVETIA.Util.Text;

namespace ZALVETIA.Scheduling.Test
{
    [TestFixture]
    public class Task4WinServiceTest
    {
        [Test]
        public void StarTest()
        {
            WinService.Task4WinService task = new WinService.Task4WinService();
            // Lets the service run for 40 seconds before stopping it, so scheduled work has time
            // to fire during the test.
            task.Start();
            Thread.Sleep(40000);
            task.Stop();
        }   
    }

    class Program
    {
        static void Main(string[] args)
        {
            WinService.Task4WinService task = new WinService.Task4WinService();
            // Console host: the service keeps running until Enter is pressed.
            task.Start();
            Console.ReadLine();
        }
    }

    [TestFixture]
    public class DataTransferTest
    {
        [Test]
        public void TempTest()
        {          
            // Midnight today plus 30 minutes, so today at 00:30.
            DateTime date = DateTime.Now.Date.Add(new System.TimeSpan(0, 30, 0));

            Console.WriteLine(date);
        }
    }

    [TestFixture]
    public class Temp
    {
        [Test]
        public void TempTest()
        {
            DateTime date = DateTime.Now.Date.Add(new System.TimeSpan(0, 30, 0));

            Console.WriteLine(date);
        }

        [Test]
        public void Temp2()
        {
            // 2010 is not a leap year, so 5 March minus 14 days is 19 February 2010.
            DateTime dt = new DateTime(2010,3,5).AddDays(-14);
            Console.WriteLine(dt);
        }


        [Test]
        public void Temp3()
        {
            // 10 February plus 14 days is 24 February 2010.
            DateTime dt = new DateTime(2010, 2, 10).AddDays(14);
            Console.WriteLine(dt);
        }

        [Test]
        public void FlasgTeset()
        {
            // Casting 6 needs no named member with that value; the check below is true only if
            // every bit of Error is set in 6.
            ZALVETIA.WinService.ResultType rt = (ZALVETIA.WinService.ResultType)6;

            Console.WriteLine(rt);


            Console.WriteLine((int)rt);

            Console.WriteLine((rt & ZALVETIA.WinService.ResultType.Error) == ZALVETIA.WinService.ResultType.Error);

        }

        [Test]
        public void Temp5()
        {

            Console.WriteLine(DateTime.Now.TimeOfDay);

           
        }
        [Test]
        public void LogTemp()
        {
           // Whether these lines appear depends on the level and appenders configured for the
           // "BizLog" logger.
           ILog log = LogManager.GetLogger( "BizLog");

           log.DebugFormat("test");

           log.InfoFormat("testascf");

           


        }

        [Test]
        public void ConfigFileTest()
        {
            // With ConfigurationUserLevel.None this opens the configuration of the running
            // executable, here the test host.
            System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

           string configFile = config.FilePath;

           Console.WriteLine(configFile);

           // Tells whether the config path begins with a backslash, as a UNC path does.
           bool b = configFile.StartsWith(@"\");

           Console.WriteLine(b);
        }


        [Test]
        public void ConfigAppTest()
        {
            System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

            XmlDocument doc = new XmlDocument();
            doc.Load(config.FilePath);

            // XPath picks the first add element under appSettings whose key is service_Name; if
            // there is none, node is null and the next line throws.
            XmlNode node = doc.SelectSingleNode(string.Format(@"//appSettings/add[@key=""{0}""]", "service_Name"));

            Console.WriteLine(node.Attributes["value"].InnerText);
        }


        [Test]
        public void TestTimer()
        {
            // 4584 ms carries into seconds: 1 h 15 min 20 s plus 4.584 s prints as
            // 01:15:24.5840000.
            TimeSpan time = new TimeSpan(0, 1, 15, 20, 4584);

            Console.WriteLine(string.Format("{0}",time));
            Console.WriteLine(-1);
        }

        [Test]
        public void TestSinleton()
        {
            int id = AppDomain.CurrentDomain.Id;

            Console.Write(id);

            // Holds the domain open for 50 seconds after printing its id.
            Thread.Sleep(50000);



        }

        [Test]
        public void TempDayAdd()
        {
            string begindate = "2010-05-01 10:00:00";
            // If the extension reads this as 1 May 2010 10:00, adding 110 days gives 19 August
            // 2010 10:00.
            DateTime dt = begindate.DateTime();

            DateTime dt2 = dt.AddDays(110);

            Console.Write(dt2);
        }

        [Test]
        [Platform("Win")]
        public void GetAllServiceTest()
        {
            ServiceController[] services =  ServiceController.GetServices();
            foreach (ServiceController sc in services)
            {
                Console.WriteLine(sc.DisplayName);
            }
        }

        [Test]
        [Platform("Win")]
        public void GetDebugTest()
        {
            // GetService returns null when no service matches, so reading Status then throws.
            ServiceController sc =  GetService();
            Console.Write(sc.Status);
        }

        /// <summary>
        /// Linear scan of installed services that returns the first whose display name matches
        /// exactly, or null.
        /// </summary>
        public ServiceController GetService()
        {
            ServiceController[] services = ServiceController.GetServices();
            foreach (ServiceController sc in services)
            {
                if (sc.DisplayName == "DemoService显示名字")
                {
                    return sc;
                }

            }
            return null;
        }
    }
}
