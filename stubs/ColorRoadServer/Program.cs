// Stand-in for ColorRoad's game server: starts it on 127.0.0.1 at the port given, with the version code given (1 by default).
using System;
using System.Threading;

namespace ColorRoadServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0) { Console.WriteLine("usage: ColorRoadServer PORT [VERSION]"); return 2; }
            int version = args.Length > 1 ? int.Parse(args[1]) : 1;
            using (var server = new GameServer(int.Parse(args[0]), version))
            {
                Console.WriteLine("ColorRoad game server on 127.0.0.1:{0}, version {1}", server.Port, version);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
