// Stands in for the recorder device: starts the stand-in recorder and keeps it running until the
// process is killed.
using System;
using System.Threading;

namespace Recorder
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var server = RecorderServer.Start(RecorderSettings.Parse(args));
            Console.WriteLine("Recorder listening on http://" + server.IPAddress + ":" + server.Port + " (discovery: UDP " + server.BroadcastAddress + ":" + QuasaNor.Api.Helpers.BroadcastUdpPort + ", TCP " + server.IPAddress + ":" + QuasaNor.Api.Helpers.DirectBroadcastTcpPort + ")");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
