/*
 * Sets up a watchdog test from the form: the Test button checks the two periods, locks the
 * settings and starts a background thread that creates and starts a WatchDog, then calls Refresh
 * every refresh period while refreshing is enabled. The checkbox flips bRefresh and closing the
 * form sets bClosed, which the thread polls to leave its loop and stop the watchdog. Settings are
 * copied into fields before the thread starts, so the thread never reads the controls.
 */
using System;
using System.Windows.Forms;
using Fentetor.Drivers;
using System.Threading;
namespace Test_WatchDog
{
    public partial class WatchDog_Main : System.Windows.Forms.Form
    {
        private bool bRefresh = true;
        private bool bClosed = false;
        private WatchDog hWatchDog;
        private UInt32 PeriodWD;
        private UInt32 PeriodRf;
        private UInt32 DfltAction;
        public WatchDog_Main()
        {
            InitializeComponent();
        }
        private void WatchDog_Main_Load(object sender, EventArgs e )
        {
            cb_DfltAction.SelectedIndex= 0;
            cb_Priority.SelectedIndex = 2;
        }
        private void b_test_Click(object sender, EventArgs e)
        {
            // The refresh period must not exceed the watchdog period.
            if( (nud_WDPeriod.Value - nud_RefPeriod.Value) < 0)
            {
                MessageBox.Show("Refresh Period can't be bigger than WatchDog Period", "Test WatchDog");
                return;
            }
            // At least 200 ms of slack is required: the defaults give 500 - 250 = 250 and pass,
            // while 500 and 350 give 150 and are rejected.
            if( (nud_WDPeriod.Value - nud_RefPeriod.Value) < 200)
            {
                MessageBox.Show("Test result can be unexpected.\nTime margin to small(<200ms) ", "Test WatchDog");
                return;
            }
            // Locking the inputs and the button keeps a second test thread from being started.
            nud_RefPeriod.Enabled = false;
            nud_WDPeriod.Enabled = false;
            cb_DfltAction.Enabled = false;
            cb_Priority.Enabled = false;
            b_test.Enabled = false;
            Thread Eng_thread = new Thread(new ThreadStart(WatchDog_Refresh_Thread));
            // Indexes follow the order of the priority list items, Highest first.
            switch(cb_Priority.SelectedIndex)
            {
                case 0:
                    Eng_thread.Priority = ThreadPriority.Highest;
                    break;
                case 1:
                    Eng_thread.Priority = ThreadPriority.AboveNormal;
                    break;
                case 2:
                    Eng_thread.Priority = ThreadPriority.Normal;
                    break;
                case 3:
                    Eng_thread.Priority = ThreadPriority.BelowNormal;
                    break;
                case 4:
                    Eng_thread.Priority = ThreadPriority.Lowest;
                    break;
            }
            PeriodWD = (UInt32)nud_WDPeriod.Value;
            PeriodRf = (UInt32)nud_RefPeriod.Value;
            DfltAction = (UInt32)cb_DfltAction.SelectedIndex;
            // OK, let's start....
            Eng_thread.Start();
        }
        public void WatchDog_Refresh_Thread()
        {
            // Creating WatchDog object
            hWatchDog = new WatchDog(PeriodWD ,DfltAction);
            // WatchDog start
            if(!hWatchDog.Start())
                MessageBox.Show("StartWatchDogTimer Failed", "Test WatchDog");
            // Periodic refresh
            while(!bClosed)
            {
                if(bRefresh)
                    hWatchDog.Refresh();
                // The gap between refreshes is the sleep plus the time Refresh takes, which the
                // 200 ms margin allows for.
                Thread.Sleep((int)PeriodRf);
            }
            hWatchDog.Stop();
 
        }

        private void cb_EnRefresh_CheckStateChanged(object sender, EventArgs e)
        {
            // Toggling instead of reading Checked works because bRefresh and the checkbox both
            // start true.
            bRefresh = !bRefresh; 
        }

        private void WatchDog_Main_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The refresh loop sees this after its current sleep and stops the watchdog.
            bClosed = true;
        }
    }
}
