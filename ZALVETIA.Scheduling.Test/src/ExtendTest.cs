/*
 * Serializes a default ExtendInfo to XML text through the Serializer helper and writes the result
 * to the console.
 */
using System;
using NUnit.Framework;
using ZALVETIA.Task.DataTransfer;
using ZALVETIA.Util.Text;

namespace ZALVETIA.Scheduling.Test
{
    [TestFixture]
    public class ExtendTest
    {
        [Test]
        public void TempTest()
        {
            string c = Serializer.XmlSerializerToText(new ExtendInfo());

            Console.Write(c);
        }
    }



}
