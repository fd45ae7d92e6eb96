/*
 * Turns I/O samples from a sensor module into named light, temperature, humidity and low-battery
 * readings, and configures the module's inputs and sampling. Each constructor subscribes
 * XBeeSensorIOSample to the inherited IOSample event, so readings change only when that event
 * fires. Start sets the destination address, input pins and sample rate; HumidityPresent and Start
 * share XSHumidityPresent, which decides both whether AD3 is configured and whether the handler
 * converts a third analog value. Every configuration method stages its settings, then calls
 * ApplyChanges and Write in that order.
 */
using System;
using Fentetor.ZigBee;

namespace Fentetor.ZigBee
{
	public class XBeeSensor : XBeeDevice
	{
		private XBeeDeviceManager XSXBeeDeviceManager;
		/// <summary>
		/// False until Start reads the device type identifier or HumidityPresent sets it; until
		/// then the handler skips humidity.
		/// </summary>
		private bool XSHumidityPresent;
		/// <summary>
		/// 60000 unless the three-argument constructor gives another rate; Start passes it to both
		/// TimeSleep and IOSampleRate.
		/// </summary>
		private ushort XSIOSampleRate = 60000;
		private ChannelSourceDevice XSLight = new ChannelSourceDevice();
		private ChannelSourceDevice XSTemperature = new ChannelSourceDevice();
		private ChannelSourceDevice XSHumidity = new ChannelSourceDevice();
		private BatterySourceDevice XSBattery = new BatterySourceDevice();
		
		// Methods
		public XBeeSensor(XBeeDeviceManager DeviceManager, ulong IEEEAddress) : base(DeviceManager, IEEEAddress)
		{
			this.XSLight.Name = "Light";
			this.XSLight.Unit = "Brightness";
			this.XSLight.Value = 0.0F;
			this.XSLight.TimeStamp = null;

			this.XSTemperature.Name = "Temperature";
			this.XSTemperature.Unit = "ºC";
			this.XSTemperature.Value = 0.0F;
			this.XSTemperature.TimeStamp = null;

			this.XSHumidity.Name = "Humidity";
			this.XSHumidity.Unit = "%";
			this.XSHumidity.Value = 0.0F;
			this.XSHumidity.TimeStamp = null;

			this.XSBattery.Name = "Low Battery";
			this.XSBattery.Value = false;
			this.XSBattery.TimeStamp = null;

			this.XSXBeeDeviceManager = DeviceManager;
			this.IOSample += new IOSampleEventHandler(this.XBeeSensorIOSample);
		}
		
		public XBeeSensor(XBeeDeviceManager DeviceManager, ulong IEEEAddress, ushort SampleRate) : base(DeviceManager, IEEEAddress)
		{
			this.XSLight.Name = "Light";
			this.XSLight.Unit = "Brightness";
			this.XSLight.Value = 0.0F;
			this.XSLight.TimeStamp = null;

			this.XSTemperature.Name = "Temperature";
			this.XSTemperature.Unit = "ºC";
			this.XSTemperature.Value = 0.0F;
			this.XSTemperature.TimeStamp = null;

			this.XSHumidity.Name = "Humidity";
			this.XSHumidity.Unit = "%";
			this.XSHumidity.Value = 0.0F;
			this.XSHumidity.TimeStamp = null;

			this.XSBattery.Name = "Low Battery";
			this.XSBattery.Value = false;
			this.XSBattery.TimeStamp = null;

			this.XSXBeeDeviceManager = DeviceManager;
			this.XSIOSampleRate = SampleRate;
			this.IOSample += new IOSampleEventHandler(this.XBeeSensorIOSample);
		}

		// Properties
		public ChannelSourceDevice Light
		{
			// Returns a copy of the struct, so changing the result leaves the stored reading
			// untouched; read the property again after each sample.
			get
			{
				return this.XSLight;
			}
		}

		public ChannelSourceDevice Temperature
		{
			get
			{
				return this.XSTemperature;
			}
		}

		public ChannelSourceDevice Humidity
		{
			get
			{
				return this.XSHumidity;
			}
		}

		public BatterySourceDevice LowBattery
		{
			get
			{
				return this.XSBattery;
			}
		}

		// Handlers
		private void XBeeSensorIOSample(XBeeDevice sender, ReceiveOptionsEnum Options, byte Samples, ushort? DigitalMask, byte? AnalogMask, ushort? DigitalSamples, ushort[] AnalogSamples)
		{
			DateTime TimeStamp;

			// One timestamp is taken so every reading from the same sample carries the same time.
			TimeStamp = DateTime.Now;
			
			// Convert AnalogSamples
			this.XSLight.Value = AnalogSamples[0];
			this.XSLight.TimeStamp = TimeStamp;
			// Temperature is (raw − 500) / 10 − 4, e.g. raw 750 gives 250 / 10 − 4 = 21.0 ºC; the
			// array must hold at least two entries, three with humidity.
			this.XSTemperature.Value = (float) (((AnalogSamples[1] - 500.0 ) / 10.0) - 4.0 );
			this.XSTemperature.TimeStamp = TimeStamp;
			if (this.XSHumidityPresent == true)
			{
				// Raw 1000 gives 1000 × 108.2 / 33.2 / 5000 ≈ 0.6518, minus 0.16 is 0.4918,
				// divided by 0.0062 ≈ 79.3 %.
				this.XSHumidity.Value = (float) ((((AnalogSamples[2] * 108.2 / 33.2 / 5000) - 0.16) / 0.0062));
				this.XSHumidity.TimeStamp = TimeStamp;
			}

			// Convert DigitalSamples
			if ((DigitalSamples & 2048) > 0)
			{
				// Bit 11 (2048) is the DIO11 battery input set in Start: set means not low, clear
				// means low; a null DigitalSamples makes the test false and so reports low
				// battery.
				this.XSBattery.Value = false;
			}
			else
			{
				this.XSBattery.Value = true;
			}
			this.XSBattery.TimeStamp = TimeStamp;
		}

		// Methods
		public bool HumidityPresent(bool Present)
		{
			try
			{
				uint DTI;

				// The low four bits of the identifier mark humidity, 0x0D present and 0x0E absent;
				// e.g. 0x0003000E becomes 0x0003000D when Present is true.
				DTI = this.DeviceTypeIdentifier();
				
				if (Present == true)
				{
					DTI = (DTI & 0xFFFFFFF0) | 0x0D; // Humidity present
					this.DeviceTypeIdentifier(DTI);
					this.AD3DIO3Configuration(AD3DIO3Enum.Analog_Input);
				}
				else
				{
					DTI = (DTI & 0xFFFFFFF0) | 0x0E; // Humidity not present
					this.DeviceTypeIdentifier(DTI);
					this.AD3DIO3Configuration(AD3DIO3Enum.Disabled);
				}
				
				// Set only after both settings were staged without throwing, so a failure leaves
				// the flag as it was.
				this.XSHumidityPresent = Present;
				this.ApplyChanges();
				this.Write();
				
				return true;
			}
			catch (NotSupportedException ex)
			{
				// NotSupportedException escapes as a new exception with the same message; any
				// other exception makes the method return false.
				throw new NotSupportedException(ex.Message);
			}
			catch 
			{
				return false;
			}
		}

		public bool Start()
		{
			try
			{
				ulong SerialNumber;
				uint DeviceType;

				// The manager's serial number is set as the destination address before any pin is
				// configured.
				SerialNumber = this.XSXBeeDeviceManager.SerialNumber();
				this.DestinationAddress(SerialNumber);
				
				DeviceType = this.DeviceTypeIdentifier();
				if ((DeviceType & 0x0F) == 0x0D) // 0x0D = Humidity present
				{
					this.XSHumidityPresent = true;
				}
				else
				{
					this.XSHumidityPresent = false;
				}

				// Configure inputs
				this.AD1DIO1Configuration(AD1DIO1Enum.Analog_Input); // Light
				this.AD2DIO2Configuration(AD2DIO2Enum.Analog_Input); // Temperature
				if (this.XSHumidityPresent == true)
				{
					this.AD3DIO3Configuration(AD3DIO3Enum.Analog_Input); // Humidity
				}					
				this.DIO11Configuration(DIO11Enum.Digital_Input_Monitored); // Battery

				// Configure Sampling
				this.IODigitalChangeDetection(2048);
				this.TimeSleep(this.XSIOSampleRate);
				this.IOSampleRate(this.XSIOSampleRate);

				this.ApplyChanges();
				this.Write();
				
				return true;
			}
			catch (NotSupportedException ex)
			{
				throw new NotSupportedException(ex.Message);
			}
			catch 
			{
				return false;
			}
		}

		public bool Stop()
		{
			try
			{
				// Only the sample rate is reset, to 0; the pin configuration from Start is left
				// unchanged.
				this.IOSampleRate(0);

				this.ApplyChanges();
				this.Write();
				
				return true;
			}
			catch (NotSupportedException ex)
			{
				throw new NotSupportedException(ex.Message);
			}
			catch 
			{
				return false;
			}
		}
	}
}
