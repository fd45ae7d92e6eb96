/*
 * Reads light and temperature from a wall router module, following the sensor class without
 * humidity or battery. The constructors subscribe XBeeWallRouterIOSample to IOSample; Start sets
 * the destination address, configures AD1 and AD2 as analog inputs and stages the sample rate, and
 * Stop stages a rate of 0, both then calling ApplyChanges and Write. Readings keep their
 * construction values and a null TimeStamp until a first sample arrives.
 */
using System;
using Fentetor.ZigBee;

namespace Fentetor.ZigBee
{
	public class XBeeWallRouter : XBeeDevice
	{
		private XBeeDeviceManager XWRXBeeDeviceManager;
		/// <summary>
		/// 60000 unless the three-argument constructor supplies another rate; unlike the sensor, no
		/// sleep time is set from it.
		/// </summary>
		private ushort XWRIOSampleRate = 60000;
		private ChannelSourceDevice XWRLight = new ChannelSourceDevice();
		private ChannelSourceDevice XWRTemperature = new ChannelSourceDevice();

		// Methods
		public XBeeWallRouter(XBeeDeviceManager DeviceManager, ulong IEEEAddress) : base(DeviceManager, IEEEAddress)
		{
			this.XWRLight.Name = "Light";
			this.XWRLight.Unit = "Brightness";
			this.XWRLight.Value = 0.0F;
			this.XWRLight.TimeStamp = null;

			this.XWRTemperature.Name = "Temperature";
			this.XWRTemperature.Unit = "ºC";
			this.XWRTemperature.Value = 0.0F;
			this.XWRTemperature.TimeStamp = null;

			this.XWRXBeeDeviceManager = DeviceManager;
			this.IOSample += new IOSampleEventHandler(this.XBeeWallRouterIOSample);
		}

		public XBeeWallRouter(XBeeDeviceManager DeviceManager, ulong IEEEAddress, ushort SampleRate) : base(DeviceManager, IEEEAddress)
		{
			this.XWRLight.Name = "Light";
			this.XWRLight.Unit = "Brightness";
			this.XWRLight.Value = 0.0F;
			this.XWRLight.TimeStamp = null;

			this.XWRTemperature.Name = "Temperature";
			this.XWRTemperature.Unit = "ºC";
			this.XWRTemperature.Value = 0.0F;
			this.XWRTemperature.TimeStamp = null;

			this.XWRXBeeDeviceManager = DeviceManager;
			this.XWRIOSampleRate = SampleRate;
			this.IOSample += new IOSampleEventHandler(this.XBeeWallRouterIOSample);
		}

		// Properties
		public ChannelSourceDevice Light
		{
			get
			{
				return this.XWRLight;
			}
		}

		public ChannelSourceDevice Temperature
		{
			get
			{
				return this.XWRTemperature;
			}
		}

		// Handlers
		private void XBeeWallRouterIOSample(XBeeDevice sender, ReceiveOptionsEnum Options, byte Samples, ushort? DigitalMask, byte? AnalogMask, ushort? DigitalSamples, ushort[] AnalogSamples)
		{
			DateTime TimeStamp;

			TimeStamp = DateTime.Now;

			// Convert AnalogSamples
			this.XWRLight.Value = AnalogSamples[0];
			this.XWRLight.TimeStamp = TimeStamp;
			// Same conversion as the sensor: raw 600 gives (600 − 500) / 10 − 4 = 6.0 ºC; light is
			// stored raw, and AnalogSamples must hold at least two entries.
			this.XWRTemperature.Value = (float)(((AnalogSamples[1] - 500.0) / 10.0) - 4.0);
			this.XWRTemperature.TimeStamp = TimeStamp;
		}

		// Methods
		public bool Start()
		{
			try
			{
				ulong SerialNumber;

				SerialNumber = this.XWRXBeeDeviceManager.SerialNumber();
				this.DestinationAddress(SerialNumber);

				// Configure inputs
				this.AD1DIO1Configuration(AD1DIO1Enum.Analog_Input); // Light
				this.AD2DIO2Configuration(AD2DIO2Enum.Analog_Input); // Temperature

				// Configure Sampling
				this.IOSampleRate(this.XWRIOSampleRate);

				this.ApplyChanges();
				this.Write();
				
				return true;
			}
			catch (NotSupportedException ex)
			{
				// Only NotSupportedException escapes, rethrown with its message; every other
				// failure returns false.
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
