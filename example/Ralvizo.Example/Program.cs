// The start: does the host's part for the first scene and no more. It starts the server stand-in
// on the data folder (argument; default: the example's data next to the program) unless
// RALVIZO_HOST_MAP points at a running one, loads TopScene and runs frames until the home page is
// shown (exit code 0) or a popup stops the boot (1).
using System;
using System.IO;
using Ralvizo.GameServer;
using UnityEngine;

namespace Ralvizo.Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("[host] " + BootHost.EnsureJapanTimeZone());
            Console.WriteLine("[host] device data: " + Application.dataRoot);
            GameServerStandIn server = null;
            var data = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "data"));
            ServerData.Prepare(data);
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("RALVIZO_HOST_MAP")))
            {
                server = new GameServerStandIn(data).Start();
                StandInHost.HostMap = server.HostMapFor();
                Console.WriteLine("[host] server stand-in on 127.0.0.1:" + server.Port + ", data " + server.DataDir);
            }
            else
            {
                Console.WriteLine("[host] server: RALVIZO_HOST_MAP=" + Environment.GetEnvironmentVariable("RALVIZO_HOST_MAP"));
            }
            int code;
            using (server)
            {
                var host = new BootHost();
                host.Install();
                var end = host.Run();
                var logged = host.Exceptions > 0 ? ", " + host.Exceptions + " exceptions logged" : "";
                Console.WriteLine(end == BootEnd.HomeReached
                    ? "[host] the home page was reached (" + host.Frames + " frames" + logged + ")"
                    : "[host] the boot stopped: " + end + (host.Shown != null ? " (" + host.Shown.Replace("\n", " ") + ")" : "") + logged);
                code = end == BootEnd.HomeReached ? 0 : 1;
            }
            // As the player does when it quits, the process ends with the threads the game started
            // (the Fluentd logger's worker is a foreground thread that nothing here quits).
            Environment.Exit(code);
            return code;
        }
    }
}
