/*
 * Wraps three event and wait functions imported from coredll.dll behind instance methods.
 * CreateEvent yields the handle that ResetEvent and WaitForSingleObject take. The first two
 * wrappers return IntPtr.Zero or false on an empty name or zero handle, without calling native
 * code.
 */
using System;
using System.Runtime.InteropServices;

namespace Fentetor.Imported
{
    public class EventHandling
    {
        public const UInt32 INFINITE = 0xFFFFFFFF; // Zeitintervall in ms

        public unsafe IntPtr CreateEvent(Boolean ManualReset, Boolean InitialState, String Name)
        {
            // Only the exact empty string is turned away; a null name is not equal to "" and so
            // goes on to the native call.
            if (Name != "")
                return ImportedFunctions.CreateEvent(System.IntPtr.Zero, ManualReset, InitialState, Name);
            else
                return IntPtr.Zero;
        }
        public unsafe Boolean ResetEvent(IntPtr Handle)
        {
            if (Handle != IntPtr.Zero)
                return ImportedFunctions.ResetEvent(Handle);
            else
                return false;
        }
        /// <summary>
        /// Unlike ResetEvent, the handle is passed through unchecked and the native result is
        /// returned as is.
        /// </summary>
        public UInt32 WaitForSingleObject(IntPtr Handle, UInt32 Miliseconds)
        {
            return ImportedFunctions.WaitForSingleObject(Handle, Miliseconds);
        }


        private static class ImportedFunctions
        {
            /// <summary>
            /// The wrapper always passes IntPtr.Zero as the first argument, so callers never supply
            /// event attributes.
            /// </summary>
            [DllImport("coredll.dll", EntryPoint = "CreateEvent")]
            public static extern IntPtr CreateEvent(IntPtr lpEventAttributes, Boolean bManualReset, Boolean bInitialState, String lpName);

            [DllImport("coredll.dll", EntryPoint = "ResetEvent")]
            public static extern Boolean ResetEvent(IntPtr hHandle);

            [DllImport("coredll.dll", EntryPoint = "WaitForSingleObject")]
            public static extern UInt32 WaitForSingleObject(IntPtr hHandle, UInt32 dwMilliseconds);
        }
    }
}
