// Stand-in for XBee radio hardware, not the real thing: RF data a node's firmware answers itself instead of passing on.
namespace XBeeStandIn
{
    public partial class Network
    {
        /* True when the addressed node's firmware took the packet:
           - loopback: data to cluster 0x12 on endpoint E8 goes back to the sender, on cluster 0x11 (the cluster the
             library's loopback test waits for);
           - firmware update: data to cluster 0x71FE (direct) or 0x71FF (through a relay) is passed on to the addressed
             node's DH/DL destination; when its bootloader is in charge, its answer reaches the sender's host as 0xA0. */
        bool Serve(Node to, RfPacket p)
        {
            if (p.Cluster == 0x0012 && p.DestinationEndpoint == 0xE8 && to != p.Source)
            {
                p.Source.ReceiveData(new RfPacket
                {
                    Source = to, SourceEndpoint = p.DestinationEndpoint, DestinationEndpoint = p.SourceEndpoint,
                    Cluster = 0x0011, Profile = p.Profile, Options = 0x01, Data = p.Data
                });
                return true;
            }
            if (p.Cluster != 0x71FE && p.Cluster != 0x71FF)
                return false;
            Node target = Find(to.Destination, 0xFFFE);
            Bootloader boot = target == null ? null : target.Boot;
            LocalModule updater = p.Source as LocalModule;
            if (boot != null && updater != null)
            {
                byte[] answer = boot.OnAir(p.Data);
                updater.SendUpdateStatus(to, target, answer[0], answer[1]);
            }
            return true;
        }
    }
}
