// Stand-in for the game server: the command line, `--port 9933 [--db FILE] [--seed N]`.
using System;
using System.Threading;

namespace FishServer
{
    static class Program
    {
        static int Main(string[] args)
        {
            int port = 9933, seed = Environment.TickCount;
            string db = null;
            for (int i = 0; i < args.Length; i++)
            {
                string v = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--port": port = int.Parse(v); i++; break;
                    case "--db": db = v; i++; break;
                    case "--seed": seed = int.Parse(v); i++; break;
                    default:
                        Console.Error.WriteLine("usage: Server --port 9933 [--db FILE] [--seed N]");
                        return 2;
                }
            }
            var server = new GameServer(port, db, seed);
            server.Start();
            var quit = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => quit.Set();
            quit.Wait();
            server.Stop();
            return 0;
        }
    }
}
