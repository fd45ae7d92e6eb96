/*
 * Wraps the system watchdog timer calls so managed code can create a timer and then start, refresh
 * and stop it through the handle that creation returns. Start, refresh and stop each check that
 * handle for zero before forwarding it, with a zero flags argument, to the private import class,
 * and they return the system's success flag. The create call must therefore come first, because
 * its handle is what the other three methods take.
 */
using System;
using System.Runtime.InteropServices;

namespace Fentetor.Imported
{
    public class WatchDogFunc
    {
        #region Methods

        /// <summary>
        /// Passes zero as the trailing flags argument; the caller gets the raw handle and owns it.
        /// </summary>
        public IntPtr CreateWatchDogTimer(string lpFileName, uint dwPeriod, uint dwWait, uint dwDfltAction, uint dwParam)
        {
            return ImportedFunctions.CreateWatchDogTimer(lpFileName, dwPeriod, dwWait, dwDfltAction, dwParam, 0);
        }
        public unsafe Boolean StartWatchDogTimer(IntPtr h)
        {
            // A zero handle is treated as a failed create, and this returns false without calling
            // the system.
            if (h != IntPtr.Zero)
                return ImportedFunctions.StartWatchDogTimer(h, 0);
            else
                return false;
        }
        /// <summary>
        /// Uses the same zero-handle guard as start. Otherwise the system result is returned
        /// unchanged.
        /// </summary>
        public unsafe Boolean RefreshWatchDogTimer(IntPtr h)
        {
            if (h != IntPtr.Zero)
                return ImportedFunctions.RefreshWatchDogTimer(h, 0);
            else
                return false;
        }
        /// <summary>
        /// Nothing here closes the handle after stopping, so it remains the caller's to manage.
        /// </summary>
        public unsafe Boolean StopWatchDogTimer(IntPtr h)
        {
            if (h != IntPtr.Zero)
                return ImportedFunctions.StopWatchDogTimer(h, 0);
            else
                return false;
        }
        #endregion

        /// <summary>
        /// Binds to coredll.dll entry points of the same names. Each takes a trailing flags value
        /// that the public wrappers always fill with zero.
        /// </summary>
        private static class ImportedFunctions
        {

            [DllImport("coredll.dll", EntryPoint = "CreateWatchDogTimer")]
            public static extern IntPtr CreateWatchDogTimer(string lpFileName, uint dwPeriod, uint dwWait, uint dwDfltAction, uint dwParam, uint dwFlags);
            
            [DllImport("coredll.dll", EntryPoint = "StartWatchDogTimer")]
            public static extern Boolean StartWatchDogTimer(IntPtr h, uint dwFlags);
            
            [DllImport("coredll.dll", EntryPoint = "RefreshWatchDogTimer")]
            public static extern Boolean RefreshWatchDogTimer(IntPtr h, uint dwFlags);

            [DllImport("coredll.dll", EntryPoint = "StopWatchDogTimer")]
            public static extern Boolean StopWatchDogTimer(IntPtr h, uint dwFlags);
        }

    }
}
