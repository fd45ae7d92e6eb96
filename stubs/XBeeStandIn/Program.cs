// Stand-in for XBee radio hardware, not the real thing: command-line entry of the emulated ZigBee network.
using System;
using System.Threading;

namespace XBeeStandIn
{
    public static class Program
    {
        public const string Usage =
@"usage: mono XBeeStandIn.exe --module PATH [REG=HEX | NI=TEXT | key=value | --flag]... [--module PATH ...]
  Each --KIND starts a node (kinds: module = a local radio on a pseudo-terminal linked at PATH;
  display = an LCD display node, settings firmware=HEX4 switches=HEX2 screen=PATH.png;
  router, sensor (end device: light AD1, temperature AD2, humidity AD3, battery DIO11), wallrouter = remote-only nodes).
  adN=RAW (0-1023), dioN=0|1, supply=MV are a node's inputs, e.g. --sensor NI=SENSOR ad1=512 ad2=750 ad3=1000 dio11=1.
  REG=HEX sets that node's AT register (e.g. NT=20 AO=01), NI=TEXT its node identifier;
  other key=value pairs and --flags that are not kinds belong to the node before them.
  The first node is the coordinator, the others routers (a sensor is an end device). Ctrl-C stops.";

        public static int Main(string[] args)
        {
            Network network;
            try
            {
                network = Network.Start(args);
            }
            catch (ArgumentException e)
            {
                Console.Error.WriteLine(e.Message);
                Console.Error.WriteLine(Usage);
                return 2;
            }
            foreach (Node node in network.Nodes)
                Console.WriteLine(node.Describe());
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            network.Stop();
            return 0;
        }
    }
}
