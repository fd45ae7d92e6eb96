using System;

namespace Fentetor.Drivers
{

    
    
    
    /// <summary>
    /// Start, Refresh and Stop drive a kernel watchdog timer made through WatchDogFunc.
    /// </summary>
    public class WatchDog
    {
        /// <summary>
        /// The watchdog action when the set time expires
        /// </summary>
        public  enum WatchDogAction : uint
        {
            /// <summary>
            /// No automatic action take place.
            /// </summary>
            NoDefaultAction = 0x00,
            
            /// <summary>
            /// The kernel kills the process associated to the watchdog.
            /// </summary>
            KillProcess = 0x01,

            /// <summary>
            /// The system (device) with the device kernel.
            /// </summary>
            ResetDevice = 0x02,

        }

        /// <summary>
        /// Minus one is used as the "no handle" marker for the watchdog handle below.
        /// </summary>
        private const int INVALID_HANDLE_VALUE = -1;
        private const int RESERVED = 0;
        private const int TIME_TO_WAIT = 0;
        private const int HAL_REBOOT_PARAM = 0;
        private const int FLAGS = 0;
        /// <summary>
        /// The handle begins as minus one on 32-bit and 64-bit processes alike.
        /// </summary>
        private IntPtr hWD = new IntPtr(INVALID_HANDLE_VALUE);
        private readonly Fentetor.Imported.WatchDogFunc wdf = new Fentetor.Imported.WatchDogFunc();

        /// <summary>
        /// Creates the watchdog timer with its period (ms) and <see cref="WatchDogAction"/>.
        /// </summary>
        public WatchDog(uint Period, uint DfltAction)
        {
            hWD = wdf.CreateWatchDogTimer("", Period, TIME_TO_WAIT, DfltAction, HAL_REBOOT_PARAM);
        }



        /// <summary>
        /// Starts the watchdog- the <see cref="WatchDogAction"/> will take place when the set time expires after the watchdog's start
        /// or refresh operation.
        /// </summary>
        /// <returns>True on success, False otherwise</returns>
       
        public bool Start() { return wdf.StartWatchDogTimer(hWD); }

        /// <summary>
        /// Refreshes the watchdog.The watchdog default action will take place when the set time expires
        /// </summary>
        /// <returns>True on success, False otherwise</returns>
        public bool Refresh() { return wdf.RefreshWatchDogTimer(hWD); }

        /// <summary>
        /// Stops the watchdog automatic action
        /// </summary>
        /// <returns>True on Success, False otherwise</returns>
        public bool Stop() { return wdf.StopWatchDogTimer(hWD); }
    }
}
