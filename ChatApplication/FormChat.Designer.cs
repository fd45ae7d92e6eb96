namespace ChatApplication {
	partial class FormChat {
		private System.Windows.Forms.Label LabelCOMPort;
		private System.Windows.Forms.Button ButtonOpenPort;
		private System.Windows.Forms.ComboBox ComboBoxCOMPort;
		private System.Windows.Forms.TextBox TextBoxLog;
		#region Windows Form Designer generated code

		private System.Windows.Forms.TextBox TextBoxSend;
		private System.Windows.Forms.Button ButtonSend;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		private void InitializeComponent() {
			this.TextBoxSend = new System.Windows.Forms.TextBox();
			this.ButtonSend = new System.Windows.Forms.Button();
			this.LabelCOMPort = new System.Windows.Forms.Label();
			this.ButtonOpenPort = new System.Windows.Forms.Button();
			this.ComboBoxCOMPort = new System.Windows.Forms.ComboBox();
			this.TextBoxLog = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// TextBoxSend
			// 
			this.TextBoxSend.Enabled = false;
			this.TextBoxSend.Location = new System.Drawing.Point(18, 382);
			this.TextBoxSend.Name = "TextBoxSend";
			this.TextBoxSend.Size = new System.Drawing.Size(456, 23);
			this.TextBoxSend.TabIndex = 0;
			// 
			// ButtonSend
			// 
			this.ButtonSend.Enabled = false;
			this.ButtonSend.Location = new System.Drawing.Point(498, 382);
			this.ButtonSend.Name = "ButtonSend";
			this.ButtonSend.Size = new System.Drawing.Size(117, 23);
			this.ButtonSend.TabIndex = 1;
			this.ButtonSend.Text = "Send";
			this.ButtonSend.Click += new System.EventHandler(this.ButtonSend_Click);
			// 
			// LabelCOMPort
			// 
			this.LabelCOMPort.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
			this.LabelCOMPort.Location = new System.Drawing.Point(18, 16);
			this.LabelCOMPort.Name = "LabelCOMPort";
			this.LabelCOMPort.Size = new System.Drawing.Size(91, 20);
			this.LabelCOMPort.Text = "COM Port:";
			// 
			// ButtonOpenPort
			// 
			this.ButtonOpenPort.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
			this.ButtonOpenPort.Location = new System.Drawing.Point(498, 10);
			this.ButtonOpenPort.Name = "ButtonOpenPort";
			this.ButtonOpenPort.Size = new System.Drawing.Size(117, 26);
			this.ButtonOpenPort.TabIndex = 6;
			this.ButtonOpenPort.Text = "Open Port";
			this.ButtonOpenPort.Click += new System.EventHandler(this.ButtonOpenPort_Click);
			// 
			// ComboBoxCOMPort
			// 
			this.ComboBoxCOMPort.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
			this.ComboBoxCOMPort.Location = new System.Drawing.Point(115, 10);
			this.ComboBoxCOMPort.Name = "ComboBoxCOMPort";
			this.ComboBoxCOMPort.Size = new System.Drawing.Size(135, 26);
			this.ComboBoxCOMPort.TabIndex = 5;
			// 
			// TextBoxLog
			// 
			this.TextBoxLog.Enabled = false;
			this.TextBoxLog.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
			this.TextBoxLog.ForeColor = System.Drawing.SystemColors.MenuText;
			this.TextBoxLog.Location = new System.Drawing.Point(18, 51);
			this.TextBoxLog.Multiline = true;
			this.TextBoxLog.Name = "TextBoxLog";
			this.TextBoxLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.TextBoxLog.Size = new System.Drawing.Size(596, 315);
			this.TextBoxLog.TabIndex = 10;

			// 
			// FormChat
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(632, 419);
			this.Controls.Add(this.TextBoxLog);
			this.Controls.Add(this.ButtonOpenPort);
			this.Controls.Add(this.ComboBoxCOMPort);
			this.Controls.Add(this.LabelCOMPort);
			this.Controls.Add(this.ButtonSend);
			this.Controls.Add(this.TextBoxSend);
			this.Name = "FormChat";
			this.Text = "Chat Application";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
