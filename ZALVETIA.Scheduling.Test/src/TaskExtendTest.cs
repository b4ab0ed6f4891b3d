/*
 * Fills a MyExtend with a name and an age, has it build its configuration XML through
 * CreateConfigXml, and prints that text for inspection.
 */
using System;
using NUnit.Framework;
using ZALVETIA.Task.DataTransfer;

namespace ZALVETIA.Scheduling.Test
{
    [TestFixture]
    public class TaskExtendTest
    {
        [Test]
        public void XmlTestTest()
        {
            MyExtend extend = new MyExtend()
            {
                Name = "Test",
                Age = 45,
            };

            string extendStr = extend.CreateConfigXml();
            System.Console.WriteLine(extendStr);
        }
    }
}
