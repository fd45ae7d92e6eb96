/*
 * Drives one pin, numbered 0 to 7, of an 8-bit GPIO expander reached through I2CiMX51 on port I2C2
 * at address 0x20. Each register access first writes a one-byte register index and then reads or
 * writes that register. Every change is a read-modify-write of the whole register byte, with only
 * this pin's mask bit altered. Each constructor calls ConfigIO, which sets the pin mask and the
 * I2C address that every later property and Poll depend on. Interrupts, blocking and Wait are not
 * supported and throw.
 */
using System;
using System.Threading;

namespace Fentetor.Drivers
{
    /// <summary>
    /// Class for accessing GPIO pins connected to IO Expansor
    /// </summary>
    public class GPIO_IOEXPANSORiMX51 : GPIO
    {
        private const byte CFG_I2C_GPIO_EXP_ADDR = 0x20;
        /// <summary>
        /// Register indexes sent as the first byte of a transfer: input levels, output latches,
        /// polarity inversion, and direction configuration.
        /// </summary>
        private const byte I2C_READ_INPUT = 0x00;
        private const byte I2C_RW_OUTPUT = 0x01;
        private const byte I2C_RW_POL_INVERT = 0x02;
        private const byte I2C_RW_CONFIG = 0x03;
        private const uint CFG_I2C_GPIO_EXP_ADDR_LEN = 1;

        /// <summary>
        /// Single-bit mask for this pin, set once by ConfigIO and applied to every register byte.
        /// </summary>
        private byte IO_PinMask;

        /// <summary>
        /// Holds the last value passed to the Direction setter; the Direction getter ignores it and
        /// reads the chip instead.
        /// </summary>
        private uint direction;
        /// <summary>
        /// Each pin object creates its own I2CiMX51 instance on port I2C2.
        /// </summary>
        private I2CiMX51 I2CFunctions = new I2CiMX51(Fentetor.Drivers.I2CiMX51.I2CPort.I2C2);

        /// <summary>
        /// With no direction or level given, the pin is configured as an output driven Low.
        /// </summary>
        public GPIO_IOEXPANSORiMX51(uint PinNumber)
        {
            ConfigIO(PinNumber, (uint)DirectionValue.Output, (uint)IoValue.Low);
        }

        /// <summary>
        /// The Low level is applied only when the direction is Output.
        /// </summary>
        public GPIO_IOEXPANSORiMX51(uint PinNumber, DirectionValue PinDirection)
        {
             this.ConfigIO(PinNumber, (uint)PinDirection, (uint)IoValue.Low);
        }

        public GPIO_IOEXPANSORiMX51(uint PinNumber, DirectionValue PinDirection, IoValue PinValue)
        {
            this.ConfigIO(PinNumber, (uint)PinDirection, (uint)PinValue);
        }

        private void ConfigIO(uint PinNumber, uint PinDirection, uint PinValue)
        {
            byte[] buffer = new byte[2];

            // The range check limits the pin to one bit of the 8-bit registers.
            if ((PinNumber > 7) || (PinNumber < 0))
            {   
               throw new ArgumentException();
        }
            // The pin number becomes a bit position, for example pin 5 gives 1 << 5 = 0x20.
            this.IO_PinMask = (byte)(1 << (byte)PinNumber);

            // The address is set here, before the first transfer, because every later member
            // relies on it.
            I2CFunctions.Addr = CFG_I2C_GPIO_EXP_ADDR;


            // Selecting the config register with a one-byte write lets the following read place
            // its current value in buffer[0].
            buffer[0] = I2C_RW_CONFIG;
            I2CFunctions.Write(ref buffer, 1);
            I2CFunctions.Read(ref buffer, 1);

            if (PinDirection == (uint)DirectionValue.Input)
            {
                buffer[0] |= this.IO_PinMask;
                // A two-byte write sends [register, value], so the updated value moves to
                // buffer[1] before buffer[0] is overwritten with the register index.
                buffer[1] = buffer[0];
                buffer[0] = I2C_RW_CONFIG;
                if(!I2CFunctions.Write(ref buffer, 2))
                {
                    throw(new Exception("[GPIO_I2CiMX51]Write failed"));
                }
                
            }
            else if (PinDirection == (uint)DirectionValue.Output)
            {
                buffer[0] &= (byte)~IO_PinMask;
                buffer[1] = buffer[0];
                buffer[0] = I2C_RW_CONFIG;
                if (!I2CFunctions.Write(ref buffer, 2))
                {
                    throw(new Exception("[GPIO_I2CiMX51]Write failed"));
                }

                buffer[1] = buffer[0];
                // Only one byte is sent here, which selects the output register so that the next
                // read returns its current latched levels.
                buffer[0] = I2C_RW_OUTPUT;
                if (!I2CFunctions.Write(ref buffer, 1))
                {
                    throw(new Exception("[GPIO_I2CiMX51]Write failed"));
                }

                if (!I2CFunctions.Read(ref buffer, 1))
                {
                    throw(new Exception("[GPIO_I2CiMX51]Read failed"));
                }
                // Only this pin's output bit changes, for example pin 2 set High on a latch byte
                // of 0x00 gives 0x04.
                if (PinValue == (uint)IoValue.Low)
                {
                    buffer[0] &= (byte)~IO_PinMask;
                }
                else if (PinValue == (uint)IoValue.High)
                {
                    buffer[0] |= this.IO_PinMask;
                }
                else
                {
                    // An unknown level throws at this point, after the direction change has
                    // already been written to the chip.
                    throw (new ArgumentException());
                }
                buffer[1] = buffer[0];
                buffer[0] = I2C_RW_OUTPUT;
                if (!I2CFunctions.Write(ref buffer, 2))
                {
                    throw(new Exception("[GPIO_I2CiMX51]Write failed"));
                }
            }
            else
            {
                // An unknown direction throws after the config read but before anything is
                // written.
                throw(new ArgumentException());
            }
        }       

        /// <summary>
        /// A set bit in the config register means input, matching how ConfigIO and the setter write
        /// it.
        /// </summary>
        public override DirectionValue Direction
        {
            get
            {
                byte[] buffer = new byte[1];

                buffer[0] = I2C_RW_CONFIG;
                if (!I2CFunctions.Write(ref buffer, 1))
                {
                    throw (new Exception("[GPIO_I2CiMX51]Read failed"));
                }

                if (!I2CFunctions.Read(ref buffer, 1))
                {
                    throw (new Exception("[GPIO_I2CiMX51]Read failed"));
                }
                if ((buffer[0] & IO_PinMask) == IO_PinMask)
                {
                    return DirectionValue.Input;
                }
                else
                {
                    return DirectionValue.Output;
                }
            }

            set
            {
                byte[] buffer = new byte[2];
                // The direction is stored and then checked below, so an unknown value throws
                // before the config register is written back.
                this.direction = (uint)value;

                buffer[0] = I2C_RW_CONFIG;
                if (!I2CFunctions.Write(ref buffer, 1))
                {
                    throw(new Exception("[GPIO_I2CiMX51]Read failed"));
                }
                I2CFunctions.Read(ref buffer, 1);

                if (direction == (uint)DirectionValue.Input)
                {
                    buffer[0] |= this.IO_PinMask;
                }
                else if (direction == (uint)DirectionValue.Output)
                {
                    buffer[0] &= (byte)~IO_PinMask;
                }
                else
                {
                    throw (new ArgumentException());
                }
                buffer[1] = buffer[0];
                buffer[0] = I2C_RW_CONFIG;
                if (!I2CFunctions.Write(ref buffer, 2))
                {
                    throw(new Exception("[GPIO_I2CiMX51]Write failed"));
                }
            }
        }

        /// <summary>
        /// Interrupt mode is not available for expander pins, and both accessors always throw.
        /// </summary>
        public override IrqValue IrqMode
        {
            get
            {
                throw(new Exception("[GPIO_I2CiMX51]Irq not supported"));
            }

            set
            {
                throw(new Exception("[GPIO_I2CiMX51]Irq not supported"));
            }

        }
        /// <summary>
        /// Blocking mode is likewise unsupported, and both accessors always throw.
        /// </summary>
        public override bool Block
        {
            get
            {
                throw (new Exception("[GPIO_I2CiMX51]Block not supported"));
            }

            set
            {
                throw (new Exception("[GPIO_I2CiMX51]Block not supported"));
            }

        }

        /// <summary>
        /// Reads the input register and reports High when this pin's bit is set.
        /// </summary>
        public override IoValue Value
        {
            get
            {
                byte[] buffer = new byte[1];

                buffer[0] = I2C_READ_INPUT;
                if (!I2CFunctions.Write(ref buffer, 1))
                {
                    throw(new Exception("[GPIO_I2CiMX51]Write failed"));
                }

                if (!I2CFunctions.Read(ref buffer, 1))
                {
                    throw(new Exception("[GPIO_I2CiMX51]Read failed"));
                }
                if ((buffer[0] & IO_PinMask) == IO_PinMask)
                {
                    return IoValue.High;
                }
                else
                {
                    return IoValue.Low;
                }
            }

            set
            {
                byte[] buffer = new byte[2];

                // The new output byte is built from the output register, so the other seven bits
                // keep their latched levels.
                buffer[0] = I2C_RW_OUTPUT;
                if (!I2CFunctions.Write(ref buffer, 1))
                {
                    throw(new Exception("[GPIO_I2CiMX51]Write failed"));
                }

                I2CFunctions.Read(ref buffer, 1);

                // Only the output register is written, so on a pin configured as input this
                // changes the latched byte but not the direction.
                if (value == IoValue.Low)
                {
                    buffer[0] &= (byte)~IO_PinMask;
                }
                else if (value == IoValue.High)
                {
                    buffer[0] |= this.IO_PinMask;
                }
                else
                {
                    throw (new ArgumentException());
                }

                buffer[1] = buffer[0];
                buffer[0] = I2C_RW_OUTPUT;
                if (!I2CFunctions.Write(ref buffer, 2))
                {
                    throw(new Exception("[GPIO_I2CiMX51]Write failed"));
                }
            }

        }
        /// <summary>
        /// Polarity inversion for this pin lives in register 2: true sets the bit and false clears
        /// it, with the other bits preserved.
        /// </summary>
        public bool Invert
        {
            set
            {
                byte[] buffer = new byte[2];

                buffer[0] = I2C_RW_POL_INVERT;
                if (!I2CFunctions.Write(ref buffer, 1))
                {
                    throw(new Exception("[GPIO_I2CiMX51]Read failed"));
                }
                I2CFunctions.Read(ref buffer, 1);

                if (value == true)
                {
                    buffer[0] |= this.IO_PinMask;
                }
                else
                {
                    buffer[0] &= (byte)~IO_PinMask;
                }
                buffer[1] = buffer[0];
                buffer[0] = I2C_RW_POL_INVERT;
                if (!I2CFunctions.Write(ref buffer, 2))
                {
                    throw(new Exception("[GPIO_I2CiMX51]Write failed"));
                }
            }
            get
            {
                byte[] buffer = new byte[1];

                buffer[0] = I2C_RW_POL_INVERT;
                if (!I2CFunctions.Write(ref buffer, 1))
                {
                    throw(new Exception("[GPIO_I2CiMX51]Write failed"));
                }
                if (!I2CFunctions.Read(ref buffer, 1))
                {
                    throw(new Exception("[GPIO_I2CiMX51]Read failed"));
                }
                // The getter returns true exactly when this pin's bit is set in the polarity
                // register.
                if ((buffer[0] & IO_PinMask) == IO_PinMask)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// There is no interrupt to wait on, so Wait always throws.
        /// </summary>
        public override int Wait()
        {
            throw (new Exception("[GPIO_I2CiMX51]Wait method not supported"));
        }

        /// <summary>
        /// Reads the input register up to tries times and returns true at the first read that
        /// matches value. Zero tries returns false without touching the bus. A sleep follows every
        /// miss, including the last, so tries 3 with sleep 10 can take about 30 ms before returning
        /// false.
        /// </summary>
        public override bool Poll(IoValue value, uint tries, int sleep)
        {
            byte[] buffer = new byte[1];

            for (int count = 0; count < tries; count++)
            {
                // The register index is reloaded on each pass because the previous Read overwrote
                // buffer[0] with input data.
                buffer[0] = I2C_READ_INPUT;
                if(!I2CFunctions.Write(ref buffer, 1))
                {
                   throw(new Exception("[GPIO_I2CiMX51]Write failed"));
                }

                if(!I2CFunctions.Read(ref buffer, 1))
                {
                   throw(new Exception("[GPIO_I2CiMX51]Read failed"));
                }

                // A value other than High or Low matches neither branch, so the loop runs out and
                // returns false.
                if ((buffer[0] & IO_PinMask) == IO_PinMask)
                {
                    if (value == IoValue.High)
                    {
                        return true;
                    }
                }
                else if (value == IoValue.Low)
                {
                    return true;
                }                    

                Thread.Sleep(sleep);
            }
            return false;
        }
    }
}
