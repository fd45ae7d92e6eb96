namespace Test_WatchDog
{
    partial class WatchDog_Main
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cb_Priority = new System.Windows.Forms.ComboBox();
            this.lbl_Priority = new System.Windows.Forms.Label();
            this.b_test = new System.Windows.Forms.Button();
            this.cb_EnRefresh = new System.Windows.Forms.CheckBox();
            this.cb_DfltAction = new System.Windows.Forms.ComboBox();
            this.lbl_DfltAction = new System.Windows.Forms.Label();
            this.nud_RefPeriod = new System.Windows.Forms.NumericUpDown();
            this.nud_WDPeriod = new System.Windows.Forms.NumericUpDown();
            this.lbl_RefPeriod = new System.Windows.Forms.Label();
            this.lbl_WDPeriod = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cb_Priority
            // 
            this.cb_Priority.Items.Add("Highest");
            this.cb_Priority.Items.Add("Above normal");
            this.cb_Priority.Items.Add("Normal");
            this.cb_Priority.Items.Add("Below normal");
            this.cb_Priority.Items.Add("Lowest");
            this.cb_Priority.Location = new System.Drawing.Point(99, 38);
            this.cb_Priority.Name = "cb_Priority";
            this.cb_Priority.Size = new System.Drawing.Size(127, 23);
            this.cb_Priority.TabIndex = 24;
            // 
            // lbl_Priority
            // 
            this.lbl_Priority.Location = new System.Drawing.Point(5, 41);
            this.lbl_Priority.Name = "lbl_Priority";
            this.lbl_Priority.Size = new System.Drawing.Size(102, 20);
            this.lbl_Priority.Text = "Thread Priority";
            // 
            // b_test
            // 
            this.b_test.Location = new System.Drawing.Point(56, 157);
            this.b_test.Name = "b_test";
            this.b_test.Size = new System.Drawing.Size(116, 23);
            this.b_test.TabIndex = 23;
            this.b_test.Text = "&Test WatchDog";
            this.b_test.Click += new System.EventHandler(this.b_test_Click);
            // 
            // cb_EnRefresh
            // 
            this.cb_EnRefresh.Checked = true;
            this.cb_EnRefresh.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_EnRefresh.Location = new System.Drawing.Point(28, 130);
            this.cb_EnRefresh.Name = "cb_EnRefresh";
            this.cb_EnRefresh.Size = new System.Drawing.Size(198, 21);
            this.cb_EnRefresh.TabIndex = 22;
            this.cb_EnRefresh.Text = "&Enable WatchDog Refresh";
            this.cb_EnRefresh.CheckStateChanged += new System.EventHandler(this.cb_EnRefresh_CheckStateChanged);
            // 
            // cb_DfltAction
            // 
            this.cb_DfltAction.Items.Add("No default action");
            this.cb_DfltAction.Items.Add("Kill Process");
            this.cb_DfltAction.Items.Add("Device reset ");
            this.cb_DfltAction.Location = new System.Drawing.Point(99, 9);
            this.cb_DfltAction.Name = "cb_DfltAction";
            this.cb_DfltAction.Size = new System.Drawing.Size(127, 23);
            this.cb_DfltAction.TabIndex = 21;
            // 
            // lbl_DfltAction
            // 
            this.lbl_DfltAction.Location = new System.Drawing.Point(13, 13);
            this.lbl_DfltAction.Name = "lbl_DfltAction";
            this.lbl_DfltAction.Size = new System.Drawing.Size(94, 19);
            this.lbl_DfltAction.Text = "Default Action";
            // 
            // nud_RefPeriod
            // 
            this.nud_RefPeriod.Location = new System.Drawing.Point(164, 103);
            this.nud_RefPeriod.Maximum = new decimal(new int[] {
            50000,
            0,
            0,
            0});
            this.nud_RefPeriod.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nud_RefPeriod.Name = "nud_RefPeriod";
            this.nud_RefPeriod.Size = new System.Drawing.Size(61, 24);
            this.nud_RefPeriod.TabIndex = 20;
            this.nud_RefPeriod.Value = new decimal(new int[] {
            250,
            0,
            0,
            0});
            // 
            // nud_WDPeriod
            // 
            this.nud_WDPeriod.Location = new System.Drawing.Point(164, 70);
            this.nud_WDPeriod.Maximum = new decimal(new int[] {
            30000,
            0,
            0,
            0});
            this.nud_WDPeriod.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nud_WDPeriod.Name = "nud_WDPeriod";
            this.nud_WDPeriod.Size = new System.Drawing.Size(62, 24);
            this.nud_WDPeriod.TabIndex = 19;
            this.nud_WDPeriod.Value = new decimal(new int[] {
            500,
            0,
            0,
            0});
            // 
            // lbl_RefPeriod
            // 
            this.lbl_RefPeriod.Location = new System.Drawing.Point(13, 108);
            this.lbl_RefPeriod.Name = "lbl_RefPeriod";
            this.lbl_RefPeriod.Size = new System.Drawing.Size(198, 19);
            this.lbl_RefPeriod.Text = "Refresh Period (ms)";
            // 
            // lbl_WDPeriod
            // 
            this.lbl_WDPeriod.Location = new System.Drawing.Point(13, 75);
            this.lbl_WDPeriod.Name = "lbl_WDPeriod";
            this.lbl_WDPeriod.Size = new System.Drawing.Size(198, 19);
            this.lbl_WDPeriod.Text = "WatchDog Period (ms)";
            // 
            // WatchDog_Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(237, 193);
            this.Controls.Add(this.cb_Priority);
            this.Controls.Add(this.lbl_Priority);
            this.Controls.Add(this.b_test);
            this.Controls.Add(this.cb_EnRefresh);
            this.Controls.Add(this.cb_DfltAction);
            this.Controls.Add(this.lbl_DfltAction);
            this.Controls.Add(this.nud_RefPeriod);
            this.Controls.Add(this.nud_WDPeriod);
            this.Controls.Add(this.lbl_RefPeriod);
            this.Controls.Add(this.lbl_WDPeriod);
            this.MaximizeBox = false;
            this.Name = "WatchDog_Main";
            this.Text = "Test WatchDog";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.WatchDog_Main_Closing);
            this.Load += new System.EventHandler(this.WatchDog_Main_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ComboBox cb_Priority;
        private System.Windows.Forms.Label lbl_Priority;
        private System.Windows.Forms.Button b_test;
        private System.Windows.Forms.CheckBox cb_EnRefresh;
        private System.Windows.Forms.ComboBox cb_DfltAction;
        private System.Windows.Forms.Label lbl_DfltAction;
        private System.Windows.Forms.NumericUpDown nud_RefPeriod;
        private System.Windows.Forms.NumericUpDown nud_WDPeriod;
        private System.Windows.Forms.Label lbl_RefPeriod;
        private System.Windows.Forms.Label lbl_WDPeriod;
    }
}
