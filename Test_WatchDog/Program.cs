using System;
using System.Windows.Forms;

namespace Test_WatchDog
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            // Runs the form's message loop on this thread until the form closes.
            Application.Run(new WatchDog_Main());
        }
    }
}
