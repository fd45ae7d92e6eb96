/*
 * Measures wall-clock time from DateTime.Now between Start and Stop. Elapsed gives the running
 * time while started and the value frozen by Stop afterward; before any Start it is zero.
 */
using System;
namespace Fentetor.Common
{
    public class StopWatch
    {
        public void Start()
        {
            this.start = DateTime.Now;
            this.bRunning = true;
        }

        public TimeSpan Stop()
        {
            this.elapsed = DateTime.Now - this.start;
            this.bRunning = false;
            return this.elapsed;
        }

        public TimeSpan Elapsed()
        {
            if (this.bRunning)
            {
                return new TimeSpan(DateTime.Now.Ticks - this.start.Ticks);
            }
            return this.elapsed;
        }

        public bool isRunning()
        {
            return this.bRunning;
        }

        private DateTime start;
        private TimeSpan elapsed;
        private bool bRunning;
    }
}
