/*
 * Entry point: hands one Task4WinService instance to ServiceBase.Run, which runs it as a Windows
 * service.
 */
using System.ServiceProcess;

namespace ZALVETIA.WinService
{
    internal static class Program
    {
        private static void Main()
        {
            ServiceBase.Run(new Task4WinService());
        }
    }
}
