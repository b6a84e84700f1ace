/*
 * Starts one GameObject per type named on the command line, runs a first frame, then runs commands
 * read line by line from standard input.
 */
using System;
using UnityEngine;

namespace Play
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0) { Console.WriteLine("usage: play TypeName [TypeName...] < commands"); return 2; }
            foreach (var name in args) Host.Start(name);
            Host.Frames(1);
            string line;
            // Input ends at end of file, a "quit" line, or when the application quits.
            while (!Application.isQuitting && (line = Console.In.ReadLine()) != null)
            {
                if (line.Trim() == "quit") break;
                Host.Command(line);
            }
            return 0;
        }
    }
}
