// Stand-in for the remote A-Qua web service (stubs/AQuaServer); not the real service.
// Console start: AQuaServer.exe [port] [data folder]; it runs until Enter is pressed, or with
// stdin redirected until the process is stopped.
using System;
using System.Threading;

namespace AQuaServer
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            int port = args.Length > 0 ? Convert.ToInt32(args[0]) : 0;
            string data = args.Length > 1 ? args[1] : null;
            using (StandInServer server = StandInServer.Start(port, data))
            {
                Console.WriteLine("A-Qua stand-in server (not the real service)");
                Console.WriteLine("  ServicePrimaryUrl: " + server.ServiceUrl);
                Console.WriteLine("  working folder:    " + server.WorkFolder);
                if (Console.IsInputRedirected)
                {
                    Console.WriteLine("Stop the process to end it.");
                    Thread.Sleep(Timeout.Infinite);
                }
                else
                {
                    Console.WriteLine("Press Enter to stop.");
                    Console.ReadLine();
                }
            }
            return 0;
        }
    }
}
