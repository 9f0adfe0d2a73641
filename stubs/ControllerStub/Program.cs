// Starts the motion controller stand-in (see README): ControllerStub.exe PORT
using System;
using System.Threading;

namespace ControllerStub
{
    static class Program
    {
        static void Main(string[] args)
        {
            int port = new Controller().Start(args.Length > 0 ? int.Parse(args[0]) : 0);
            Console.WriteLine("Controller stand-in listening on 127.0.0.1:" + port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
