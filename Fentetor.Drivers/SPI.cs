namespace Fentetor.Drivers
{
	/// <summary>
	/// Interface for the Serial Peripheral Interface (SPI).
	/// </summary>
	
	public abstract class SPI
	{

		/// <summary>
		/// Mode0 through Mode3 map to the codes 0 to 3 given here.
		/// </summary>
		public enum SPIMode : uint
		{
			Mode0 = 0x00,
			Mode1 = 0x01,
			Mode2 = 0x02,
			Mode3 = 0x03
		}

		
		
		/// <summary>
		/// Port numbers start at one, so no port has the value zero.
		/// </summary>
		public enum SPIPort : uint
		{
			Port1 = 0x01,
			Port2 = 0x02,
			Port3 = 0x03,
			Port4 = 0x04,
		}


		/// <summary>
		/// gets or sets the mode on the port
		/// </summary>
		public abstract SPIMode Mode{ get; set; }

		/// <summary>
		/// gets or sets the current BitRate on the port
		/// </summary>
		public abstract uint BitRate { get; set; }

        /// <summary>
        /// Both buffers are passed by reference; NumBytes sets how many bytes are exchanged.
        /// </summary>
        public abstract int Transfer(ref byte[] InBuffer, ref byte[] OutBuffer, int NumBytes);
		
	}


	

}
