/*
 * Task provider whose Test method prints the origin database connection string from the task's
 * typed extension data.
 */
using System;
using ZALVETIA.WinService;

namespace ZALVETIA.Task.DataTransfer
{
    public class Task : TaskProvider
    {
        public Task()
            : base()
        {
        }

        public void Test()
        {
            var extend = base.Task.GetExtend<ExtendInfo>();
            // Write adds no trailing newline, and a null extend or OriginDb throws
            // NullReferenceException here.
            Console.Write(extend.OriginDb.ConnectionString);
        }
    }
}
