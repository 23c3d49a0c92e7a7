// Stands in for the A5000 unit: starts the stand-in from the command line.
using System;
using System.Net;
using System.Threading;

namespace UnitStandIn
{
    public static class Program
    {
        /// <summary>Usage: UnitStandIn.exe [listening address, default 127.0.0.1]</summary>
        public static int Main(string[] args)
        {
            IPAddress address = IPAddress.Loopback;
            if (args.Length > 0 && !IPAddress.TryParse(args[0], out address))
            {
                Console.Error.WriteLine("usage: UnitStandIn.exe [listening address]");
                return 1;
            }

            var unit = new Unit();
            unit.Start(address);
            Console.WriteLine("Unit stand-in listening on {0} (edit {1}, status {2}, firmware {3}, FTP {4}, UDP search {5})",
                address, Unit.EDIT_PORT, Unit.STATUS_PORT, Unit.FIRMWARE_PORT, Unit.FTP_PORT, Unit.SEARCH_PORT);

            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            unit.Stop();
            return 0;
        }
    }
}
