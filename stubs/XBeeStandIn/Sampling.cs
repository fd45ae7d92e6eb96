// Stand-in for XBee radio hardware, not the real thing: a node's I/O inputs, its IO samples (IS, 0x92) and supply voltage (%V).
using System;
using System.Collections.Generic;
using System.Threading;

namespace XBeeStandIn
{
    public partial class Node
    {
        private volatile bool sampling;

        /* An input given on the command line: adN=RAW (AD0-AD3, ADC count 0-1023), dioN=0|1 (digital input level),
           supply=MV (supply voltage, default 3300). Tests may change Inputs while the network runs. */
        public int Input(string name, int otherwise)
        {
            string v;
            lock (Inputs)
                return Inputs.TryGetValue(name, out v) ? int.Parse(v) : otherwise;
        }

        /* The ADC count of ADn (adN=RAW), held to the converter's 0-1023. */
        public int AnalogInput(int pin) { return Math.Min(1023, Math.Max(0, Input("ad" + pin, 0))); }

        public readonly Dictionary<string, string> Inputs = new Dictionary<string, string>();

        /* The pin register of DIOn: D0-D7, P0-P2 for DIO10-12. */
        static string PinRegister(int pin) { return pin < 8 ? "D" + pin : "P" + (pin - 10); }
        static readonly int[] Pins = { 0, 1, 2, 3, 4, 5, 6, 7, 10, 11, 12 };

        /* IS data: [samples=1, digital mask(2), analog mask, digital levels(2) when the mask is not 0, analog counts(2 each)].
           Digital channels are pins set to 3 (input), 4 or 5 (output low/high); analog ones AD0-AD3 set to 2. Null: none. */
        public byte[] Sample()
        {
            int dmask = 0, dlevels = 0, amask = 0;
            List<byte> analog = new List<byte>();
            foreach (int pin in Pins)
            {
                byte mode = Value(PinRegister(pin));
                if (mode >= 3 && mode <= 5)
                {
                    dmask |= 1 << pin;
                    if (mode == 5 || (mode == 3 && Input("dio" + pin, 0) != 0))
                        dlevels |= 1 << pin;
                }
                else if (pin < 4 && mode == 2)
                {
                    amask |= 1 << pin;
                    int count = AnalogInput(pin);
                    analog.Add((byte)(count >> 8));
                    analog.Add((byte)count);
                }
            }
            if (dmask == 0 && amask == 0)
                return null;
            List<byte> s = new List<byte> { 1, (byte)(dmask >> 8), (byte)dmask, (byte)amask };
            if (dmask != 0)
                s.AddRange(new[] { (byte)(dlevels >> 8), (byte)dlevels });
            s.AddRange(analog);
            return s.ToArray();
        }

        /* IS and %V are read from the inputs; any other command goes to the register table. */
        AtResult Measure(string cmd)
        {
            if (cmd == "%V")
            {
                int raw = Input("supply", 3300) * 1023 / 1200;
                return new AtResult(new[] { (byte)(raw >> 8), (byte)raw });
            }
            byte[] sample = Sample();
            return sample == null ? new AtResult(AtResult.Error) : new AtResult(sample);
        }

        /* While IR is not 0, sends an IO sample every IR ms to the DH/DL destination. */
        void SampleLoop()
        {
            while (sampling)
            {
                int ir = (int)Frames.Get(Values["IR"], 0, 2);
                Thread.Sleep(ir == 0 ? 50 : ir);
                if (ir == 0 || Frames.Get(Values["IR"], 0, 2) == 0)
                    continue;
                byte[] sample = Sample();
                if (sample != null)
                    SendSample(sample);
            }
        }

        /* To the node DH/DL names; a node whose DH/DL names itself gives its own samples to its host. */
        void SendSample(byte[] sample)
        {
            Node to = Network.Find(Destination, 0xFFFE);
            if (to != null)
                to.ReceiveSample(this, sample);
        }

        protected void StartSampling()
        {
            sampling = true;
            new Thread(SampleLoop) { IsBackground = true, Name = "IR " + Identifier }.Start();
            new Thread(ChangeLoop) { IsBackground = true, Name = "IC " + Identifier }.Start();
        }

        protected void StopSampling() { sampling = false; }

        /* An IO sample from another node. A plain node has no host, so it drops it. */
        public virtual void ReceiveSample(Node from, byte[] sample)
        {
        }
    }
}
