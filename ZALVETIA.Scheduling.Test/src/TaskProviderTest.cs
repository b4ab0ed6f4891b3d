/*
 * Checks a one-shot Timer: a period of Timeout.Infinite makes the callback fire once, after 1000
 * ms.
 */
using System;
using NUnit.Framework;

using System.Threading;

namespace ZALVETIA.Scheduling.Test
{
    [TestFixture]
    public class TaskProviderTest
    {
        private void TimerCallback(Object state)
        {
            Console.WriteLine("I am woking.");
        }

        [Test]
        public void TimerTest()
        {
            Timer timer = new Timer(TimerCallback, null, 1000, System.Threading.Timeout.Infinite);

            // Sleeping 2000 ms keeps the test alive past the 1000 ms due time, so the callback
            // runs before the method returns.
            Thread.Sleep(2000);
        }
    }
}
