// Stand-in for the game's servers (ads backend, leaderboard server, Facebook's picture host): command line entry.
using System;
using System.Threading;

namespace Backend
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 8090;
            string distribution = "HeyZapManager|1";
            string parameters = "ads|1";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--distribution": distribution = args[i + 1]; break;
                    case "--parameters": parameters = args[i + 1]; break;
                    default: throw new ArgumentException("unknown option " + args[i]);
                }
            }
            Server.Start(port, distribution, parameters);
            Console.WriteLine("Backend: listening on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
