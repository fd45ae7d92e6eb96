// Stand-in for XBee radio hardware, not the real thing: the command-line description of one node.
using System;
using System.Collections.Generic;

namespace XBeeStandIn
{
    /* One node of the command line: "--KIND arg... REG=HEX key=value... --flag...". */
    public class NodeSpec
    {
        public string Kind;
        public readonly List<string> Args = new List<string>();                  // positional words (a module's path, a router's NI...)
        public readonly Dictionary<string, string> Settings = new Dictionary<string, string>();   // key=value as given (registers too)
        public readonly HashSet<string> Flags = new HashSet<string>();           // --words that are no kind, e.g. "transparent"

        public static List<NodeSpec> Parse(string[] args, ICollection<string> kinds)
        {
            List<NodeSpec> specs = new List<NodeSpec>();
            foreach (string a in args)
            {
                if (a.StartsWith("--") && kinds.Contains(a.Substring(2)))
                    specs.Add(new NodeSpec { Kind = a.Substring(2) });
                else if (specs.Count == 0)
                    throw new ArgumentException("'" + a + "' comes before any node.");
                else if (a.StartsWith("--"))
                    specs[specs.Count - 1].Flags.Add(a.Substring(2));
                else if (a.IndexOf('=') > 0)
                    specs[specs.Count - 1].Settings[a.Substring(0, a.IndexOf('='))] = a.Substring(a.IndexOf('=') + 1);
                else
                    specs[specs.Count - 1].Args.Add(a);
            }
            if (specs.Count == 0)
                throw new ArgumentException("No node given.");
            return specs;
        }
    }

    /* Marks a Node subclass as the node made for "--Name" (and, when Flag is set, only when that flag is given too). */
    [AttributeUsage(AttributeTargets.Class)]
    public class KindAttribute : Attribute
    {
        public readonly string Name;
        public string Flag;
        public KindAttribute(string name) { Name = name; }
    }
}
