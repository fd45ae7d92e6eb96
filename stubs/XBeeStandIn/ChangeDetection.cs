// Stand-in for XBee radio hardware, not the real thing: IC, digital change detection (a sample at once when a watched input changes).
using System.Threading;

namespace XBeeStandIn
{
    public partial class Node
    {
        /* Every 20 ms: the levels of the digital inputs (pin register 3); a change on a pin whose IC bit is set sends Sample(). */
        void ChangeLoop()
        {
            int last = -1;
            while (sampling)
            {
                Thread.Sleep(20);
                int ic = (int)Frames.Get(Values["IC"], 0, 2), levels = 0;
                foreach (int pin in Pins)
                    if (Value(PinRegister(pin)) == 3 && Input("dio" + pin, 0) != 0)
                        levels |= 1 << pin;
                byte[] sample = ((levels ^ last) & ic) != 0 && last >= 0 ? Sample() : null;
                last = levels;
                if (sample != null)
                    SendSample(sample);
            }
        }
    }
}
