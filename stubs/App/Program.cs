// Stand-in for the point-of-sale launcher app.exe, which is not part of this source: it prints the arguments it was started with.
using System;

namespace App
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("app.exe started with: " + string.Join(" ", args));
        }
    }
}
