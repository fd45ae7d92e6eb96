namespace Fentetor.Drivers
{
	/// <summary>
	/// Each instance stands for one pin; direction, level and interrupt mode are read and written
	/// through it.
	/// </summary>
	public abstract class GPIO
	{

		
		
		
		
		
	
		/// <summary>
		/// The uint backing keeps each value equal to its numeric code.
		/// </summary>
		public enum DirectionValue : uint
		{
			Input = 0,
			Output = 1,
			Undefined = 2
		}

		/// <summary>
		/// GPIO output commutation
		/// </summary>
		public enum IoValue : uint
		{
			Low = 0,
			High = 1
		}

		/// <summary>
		/// Interrupt settings for GPIO input pins
		/// </summary>
		public enum IrqValue : uint
		{
			LowLevel = 0,
			HighLevel = 1,
			RisingEdge = 2,
			FallingEdge = 3
		}

		public abstract DirectionValue Direction { get; set; }

		public abstract IrqValue IrqMode { get; set; }

		public abstract bool Block { get; set; }

		public abstract IoValue Value  { get; set; }

		public abstract int Wait();

		/// <summary>
		/// Checks the pin against the given level up to tries times, with sleep between attempts.
		/// </summary>
		public abstract bool Poll(IoValue value, uint tries, int sleep);

	}

    

}
