// Stand-in for the back-end services (see StandInServer.cs), run on its own:
//   dotnet run --project stubs/EvvezoServer [-- --packages DIR] [--uploads DIR] [--prefix http://127.0.0.1:18080/]
// Package files are served from DIR (default <temp>/EvvezoServer/packages), uploads kept in <temp>/EvvezoServer/uploads.
using System;
using System.IO;
using System.Threading;

namespace EvvezoServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string packages = Path.Combine(Path.GetTempPath(), "EvvezoServer", "packages");
            string uploads = Path.Combine(Path.GetTempPath(), "EvvezoServer", "uploads");
            string prefix = StandInServer.DefaultPrefix;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--packages": packages = args[i + 1]; break;
                    case "--uploads": uploads = args[i + 1]; break;
                    case "--prefix": prefix = args[i + 1]; break;
                    default:
                        Console.Error.WriteLine("Usage: EvvezoServer [--packages DIR] [--uploads DIR] [--prefix URL]");
                        return 2;
                }
            }

            var stopped = new ManualResetEventSlim();
            using (var server = new StandInServer(packages, uploads, prefix))
            {
                server.Start();
                Console.WriteLine("Evvezo stand-in server listening on " + server.Prefix);
                Console.WriteLine("  packages: " + server.PackagesFolder);
                Console.WriteLine("  uploads:  " + server.UploadsFolder);
                Console.WriteLine("  queue an action: curl -X POST --data-binary @payload.json '" + server.BaseUrl
                    + "/admin/devices/<deviceId>/actions?service=com.evvezo.UpdateContent'");
                Console.WriteLine("Ctrl+C stops it.");
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stopped.Set(); };
                AppDomain.CurrentDomain.ProcessExit += (sender, e) => stopped.Set();
                stopped.Wait();
            }
            return 0;
        }
    }
}
