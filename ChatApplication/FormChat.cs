/*
 * Runs a chat window that sends typed text through an XBee device manager and shows received
 * packets in a log. The constructor fills the port list and picks a default. Opening a port
 * replaces the manager built at field initialization with one bound to the chosen port, subscribes
 * PacketReceived, sets the destination, then unlocks the send controls. Closing the form closes
 * the serial port of whichever manager the field then holds.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.IO.Ports;

using Fentetor.ZigBee;

namespace ChatApplication {
	public partial class FormChat : Form {
		//Internal classes
		XBeeDeviceManager MyXBeeDeviceManager = new XBeeDeviceManager("COM1", XBeeSerialPort.BaudRateEnum._9600);
		Encoding InternalEncoding = Encoding.ASCII;

		//Events
		public void PacketReceived(XBeeDeviceManager sender, byte[] ReceivedData) {
			// Received bytes are decoded as ASCII and appended with a "<- " prefix.
			TextBoxLog.Text += "<- " + InternalEncoding.GetString(ReceivedData, 0, ReceivedData.Length) + "\r\n";
		}

		private void ButtonSend_Click(object sender, EventArgs e) {
			if (TextBoxSend.Text != "") {
				MyXBeeDeviceManager.Transmit(TextBoxSend.Text);
			}
			// The line is logged with "-> " even when empty, though nothing is transmitted then.
			TextBoxLog.Text += "-> " + TextBoxSend.Text + "\r\n";
			TextBoxSend.Text = "";
			TextBoxSend.Focus();
		}

		//Constructors - Private/Public
		public FormChat() {
			InitializeComponent();
			// The delegate reads the field when it runs, so it closes the manager created in
			// ButtonOpenPort_Click, not the initial one.
			FormClosed += delegate { MyXBeeDeviceManager.CloseSerialPort(); };
			
			//Search for COM Ports
			foreach (string Port in SerialPort.GetPortNames()) {
				ComboBoxCOMPort.Items.Add(Port);
			}

			//Select initial COM Port
			if (ComboBoxCOMPort.Items.Contains("COM1")) {
				// Prefers COM1 when present, otherwise the first detected port; with none the box
				// stays empty.
				ComboBoxCOMPort.Text = "COM1";
			} else if (ComboBoxCOMPort.Items.Count > 0) {
				ComboBoxCOMPort.SelectedIndex = 0;
			} else {
				MessageBox.Show("There are no COM Ports detected on this computer.", "No COM Ports Installed", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}

		private void ButtonOpenPort_Click(object sender, EventArgs e) {
			//Open the connection
			MyXBeeDeviceManager = new XBeeDeviceManager(ComboBoxCOMPort.Text, XBeeSerialPort.BaudRateEnum._9600);
			MyXBeeDeviceManager.OpenSerialPort();

			//Add events
			MyXBeeDeviceManager.ReceivePacket += new XBeeDeviceManager.ReceivePacketEventHandler(PacketReceived);

			//Dest
			MyXBeeDeviceManager.DestinationAddress(MyXBeeDeviceManager.Network[1].IEEEAddress);

			//Visible Items
			ButtonOpenPort.Enabled = false;
			ComboBoxCOMPort.Enabled = false;
			LabelCOMPort.Enabled = false;

			// Log and send controls, disabled in the designer, become usable only once a port is
			// open.
			TextBoxLog.Enabled = true;
			TextBoxSend.Enabled = true;
			ButtonSend.Enabled = true;
		}
	}
}
