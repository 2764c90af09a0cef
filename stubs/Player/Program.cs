// Stand-in for the Unity player on the phone (not available here): the start program. It launches
// the game, then reads commands one a line from the console (or a piped file) until quit or the
// end of the input, printing the screen after each.
using System;
using UnityEngine;

namespace Startup
{
    internal static class Program
    {
        static int Main()
        {
            bool menu = Host.Boot();
            if (!menu) Console.WriteLine("(the main menu did not show within the boot's time limit)");
            Console.Write(Host.Screen());
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line == "quit") break;
                if (line.Length == 0) continue;
                Console.WriteLine("> " + line);
                Console.Write(Host.Run(line));
            }
            return 0;
        }
    }
}
