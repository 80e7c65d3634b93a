// Stand-in for the game's HTTP server, run on its own:
//   dotnet run --project stubs/GameServer -- <dataDir> [port]
using System;
using System.IO;
using System.Threading;

namespace Ralvizo.GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: GameServer <dataDir> [port]");
                return 2;
            }
            using (var server = new GameServerStandIn(Path.GetFullPath(args[0])).Start(args.Length > 1 ? int.Parse(args[1]) : 0))
            {
                Console.WriteLine("[server] data {0}, listening on 127.0.0.1:{1}", server.DataDir, server.Port);
                Console.WriteLine("RALVIZO_HOST_MAP={0}", server.HostMapFor());
                Console.WriteLine("[server] Enter or Ctrl+C stops it");
                var stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                new Thread(() => { if (Console.ReadLine() != null) stop.Set(); }) { IsBackground = true }.Start();
                stop.Wait();
            }
            return 0;
        }
    }
}
