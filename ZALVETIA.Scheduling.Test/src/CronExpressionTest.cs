/*
 * NUnit fixture that builds a cron expression and prints its next fire times after the current UTC
 * instant and after a date a century back, then the current local time and the expression's
 * summary, for reading rather than asserting.
 */
using System;
using NUnit.Framework;
using ZALVETIA.WinService;

namespace ZALVETIA.Scheduling.Test
{
    [TestFixture]
    public class CronExpressionTest
    {
        [Test]
        public void TempTest()
        {
        }

        [Test]
        public void CreateInstaceTest()
        {

            ZALVETIA.WinService.CronExpression cronExpression = new WinService.CronExpression("0 10 0 ? * *");

            DateTime? validdate = cronExpression.GetNextValidTimeAfter(DateTime.Now.ToUniversalTime());
            DateTime? validdate2 = cronExpression.GetNextValidTimeAfter(DateTime.Now.AddYears(-100));


            // Value throws InvalidOperationException if either lookup found no next time.
            Console.WriteLine(validdate.Value.ToLocalTime());
            Console.WriteLine(validdate2.Value);
            Console.WriteLine(DateTime.Now.ToLocalTime());
            Console.WriteLine("-------------------");

            Console.WriteLine(cronExpression.GetExpressionSummary());
        }
    }   
}
