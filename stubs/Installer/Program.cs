// Stand-in for the real installer that the Updater downloads and launches: it only says that it ran, and from where.
using System;

namespace Installer
{
    class Program
    {
        static void Main()
        {
            Console.WriteLine("Installer stand-in running from " + typeof(Program).Assembly.Location);
        }
    }
}
