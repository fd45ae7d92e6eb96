/*
 * Declares an abstract I2C driver whose subclasses read and write byte buffers, returning a
 * success flag.
 */
using System;



namespace Fentetor.Drivers
{

	
	
	public abstract class I2C
	{

		public abstract bool Read(ref byte[] Buffer, int count);

		public abstract bool Write(ref byte[] Buffer, int count);
	}
}
