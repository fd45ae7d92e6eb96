/*
 * Wraps one general purpose pin behind the GPIO base class by exchanging a fixed 28-byte message
 * with a device driver. Each instance keeps its own cached message in gpioM. All instances share
 * one static DriverIO handle, which the first configuring call opens. Constructors and most
 * property setters edit a copy of the message, send it with a RELEASE control code and then a
 * CONFIG control code, and store the copy only after both succeed; the Value setter uses WriteFile
 * instead. Getters fill a buffer from the cache, read through the handle, decode the reply and
 * cache it, and pad options live as one-hot bit groups in the message's flags word.
 */
using System;
using Fentetor.Common;
using Fentetor.Imported;

namespace Fentetor.Drivers
{
    /// <summary>
    /// Digital General Purpose Input Output
    /// </summary>
    public class GPIOiMX51 : GPIO
    {
        /// <summary>
        /// Ports where GPIO can be configured
        /// </summary>
        public enum Port : uint
        {
            /// <summary>
            /// Cast to uint and sent unchanged as the port word of the message, so ports are
            /// numbered from zero.
            /// </summary>
            Port1 = 0,
            Port2 = 1,
            Port3 = 2,
            Port4 = 3,
        }

        /// <summary>
        /// IRQ modes
        /// </summary>
        public enum IrqValue : uint
        {
            /// <summary>
            /// These numbers are never sent as they are; ConfigIrq and the IrqModeIXM51 setter turn
            /// each one into interrupt flag bits, as laid out at FLAG_INTR_LEVEL.
            /// </summary>
            LowLevel = 0,
            HighLevel = 1,
            RisingEdge = 2,
            FallingEdge = 3,
            Both = 4,
        }

        /// <summary>
        /// Pull up/down resistor configurations
        /// </summary>
        public enum PullUpDownValue : uint
        {
            /// <summary>
            /// Each member is mapped to one pull flag bit by ConfigIO, ConfigIrq and the PullUpDown
            /// setter; the enum numbers themselves never reach the driver.
            /// </summary>
            None = 0,
            Down_100K = 1,
            Up_100K = 2,
            Up_22K = 3,
            Up_47K = 4,
            Keeper = 5,
        }

        /// <summary>
        /// Drive Strength of pad
        /// </summary>
        public enum DriveStrengthValue : uint
        {
            /// <summary>
            /// Mapped by the DriveStrength setter to one of the four FLAG_DRIVE_* bits rather than
            /// sent as a number.
            /// </summary>
            Normal = 0,
            Medium = 1,
            High = 2,
            Maximum = 3,
        }

        /// <summary>
        /// Enable/disable hysteresis buffer in input mode
        /// </summary>
        public enum HysteresisValue : uint
        {
            /// <summary>
            /// Encoded as one of two flag bits, bit 17 or bit 18, not as this number.
            /// </summary>
            Disable = 0,
            Enable = 1,
        }

        /// <summary>
        /// Configures pad for input mode
        /// </summary>
        public enum InModeValue : uint
        {
            /// <summary>
            /// Encoded as bit 19 for CMOS or bit 20 for DDR.
            /// </summary>
            CMOS = 0,
            DDR = 1,
        }

        /// <summary>
        /// Outptut voltage level selection
        /// </summary>
        public enum OutVoltageValue : uint
        {
            /// <summary>
            /// Encoded as bit 21 for Low or bit 22 for High.
            /// </summary>
            Low = 0,
            High = 1,
        }

        /// <summary>
        /// Open Drain configuration
        /// </summary>
        public enum OpenDrainValue : uint
        {
            /// <summary>
            /// Encoded as bit 13 for Disable or bit 14 for Enable.
            /// </summary>
            Disable = 0,
            Enable = 1,
        }

        /// <summary>
        /// Slew Rate
        /// </summary>
        public enum SlewRateValue : uint
        {
            /// <summary>
            /// Encoded as bit 15 for Slow or bit 16 for Fast.
            /// </summary>
            Slow = 0,
            Fast = 1,
        }

        /// <summary>
        /// Wake Up feature
        /// </summary>
        public enum WakeUpValue : uint
        {
            Disabled = 0,
            Enabled = 1,
        }

        /// <summary>
        /// Interrupt encoding in ulFlags: the level bit selects level triggering, the inversion bit
        /// selects low level or falling edge, and bit 4 alone selects both edges. Worked values:
        /// RisingEdge 0x0, HighLevel 0x1, FallingEdge 0x2, LowLevel 0x3, Both 0x10.
        /// </summary>
        private const uint FLAG_INTR_LEVEL = (1 << 0);
        private const uint FLAG_INTR_INVER = (1 << 1);
        private const uint FLAG_INTR_BOTH = (1 << 4);

        /// <summary>
        /// Pull options take bits 2, 3 and 5 to 8; bit 4 between them belongs to the interrupt
        /// group. Every pull setter leaves exactly one of these six bits set.
        /// </summary>
        private const uint FLAG_PULL_UP = (1 << 2);
        private const uint FLAG_PULL_DOWN = (1 << 3);
        private const uint FLAG_PULL_KEEPER = (1 << 5);
        private const uint FLAG_PULL_NONE = (1 << 6);
        private const uint FLAG_PULL_UP_47K = (1 << 7);
        private const uint FLAG_PULL_UP_22K = (1 << 8);

        /// <summary>
        /// The six pull bits add up to 0x1EC, so this mask is 0xFFFFFE13; ANDing with it clears the
        /// pull group and keeps every other flag. Example: flags 0x43 (LowLevel plus None) changed
        /// to Up_22K become 0x43 &amp; 0xFFFFFE13 = 0x03, then 0x03 | 0x100 = 0x103.
        /// </summary>
        private const uint MASK_PULLUPDOWN = ~(FLAG_PULL_UP | FLAG_PULL_DOWN | FLAG_PULL_UP_47K | FLAG_PULL_UP_22K | FLAG_PULL_KEEPER | FLAG_PULL_NONE);

        /// <summary>
        /// Drive strength uses bits 9 to 12, one bit per level.
        /// </summary>
        private const uint FLAG_DRIVE_NORMAL = (1 << 9);
        private const uint FLAG_DRIVE_MEDIUM = (1 << 10);
        private const uint FLAG_DRIVE_HIGH = (1 << 11);
        private const uint FLAG_DRIVE_MAX = (1 << 12);

        /// <summary>
        /// The drive bits add up to 0x1E00, so this mask is 0xFFFFE1FF.
        /// </summary>
        private const uint MASK_DRIVESTRENGTH = ~(FLAG_DRIVE_NORMAL | FLAG_DRIVE_MEDIUM | FLAG_DRIVE_HIGH | FLAG_DRIVE_MAX);

        /// <summary>
        /// The remaining options each use a pair of bits, one per choice. A pair with neither bit
        /// set can therefore occur, and each getter below decides how such a pair reads.
        /// </summary>
        private const uint FLAG_OPENDRAIN_DISABLE = (1 << 13);
        private const uint FLAG_OPENDRAIN_ENABLE = (1 << 14);

        /// <summary>
        /// Clears bits 13 and 14 (0x6000).
        /// </summary>
        private const uint MASK_OPENDRAIN = ~(FLAG_OPENDRAIN_DISABLE | FLAG_OPENDRAIN_ENABLE);

        private const uint FLAG_SLEW_RATE_SLOW = (1 << 15);
        private const uint FLAG_SLEW_RATE_FAST = (1 << 16);

        /// <summary>
        /// Clears bits 15 and 16 (0x18000).
        /// </summary>
        private const uint MASK_SLEW_RATE = ~(FLAG_SLEW_RATE_SLOW | FLAG_SLEW_RATE_FAST);

        private const uint FLAG_HYSTERESIS_DISABLE = (1 << 17);
        private const uint FLAG_HYSTERESIS_ENABLE = (1 << 18);

        /// <summary>
        /// Clears bits 17 and 18 (0x60000).
        /// </summary>
        private const uint MASK_HYSTERESIS = ~(FLAG_HYSTERESIS_DISABLE | FLAG_HYSTERESIS_ENABLE);

        private const uint FLAG_INMODE_CMOS = (1 << 19);
        private const uint FLAG_INMODE_DDR = (1 << 20);

        /// <summary>
        /// Clears bits 19 and 20 (0x180000).
        /// </summary>
        private const uint MASK_INMODE = ~(FLAG_INMODE_CMOS | FLAG_INMODE_DDR);

        private const uint FLAG_OUTVOLT_LOW = (1 << 21);
        private const uint FLAG_OUTVOLT_HIGH = (1 << 22);

        /// <summary>
        /// Clears bits 21 and 22 (0x600000).
        /// </summary>
        private const uint MASK_OUTVOLT = ~(FLAG_OUTVOLT_LOW | FLAG_OUTVOLT_HIGH);

        #region struct GPIOMessageMx51

        /// <summary>
        /// In-memory form of the 28-byte driver message. ConvertGpioMtoBuffer and
        /// ConvertBuffertoGpioM place the fields in this order at offsets 0, 4, 8, 12, 16, 20 and
        /// 24, with Block carried as a 32-bit word holding 0 or 1.
        /// </summary>
        private struct GPIOMessageMx51
        {
            public uint uiPin;      // number of the pin to be configured
            public uint uiPort;     // port where the pin is located
            public uint mode;       // operation mode
            public bool Block;      // status of blocking option
            /// <summary>
            /// Holds the interrupt, pull and pad bit groups defined above; every setter changes
            /// only one group, using that group's mask or its explicit bit list.
            /// </summary>
            public uint ulFlags;    // flags
            public uint unValue;    // GPIO value
            //extra data for IRQ mode
            public uint uiIrqTimeout;
        };

        #endregion

        //asociated with GPIOMessageMx51 struct
        private const uint GPIO_UNCONFIG = 0;
        /// <summary>
        /// ConfigIO writes GPIO_INPUT or GPIO_OUTPUT and ConfigIrq writes GPIO_IRQ; the Direction
        /// getter maps any mode word other than the first two to Undefined.
        /// </summary>
        private const uint GPIO_INPUT = 1;
        private const uint GPIO_OUTPUT = 2;
        private const uint GPIO_IRQ = 3;
        private const uint GPIO_OTHER = 4;
        private const uint GPIO_USED = 5;
        private const uint GPIO_NOT_EXIST = 6;

        /// <summary>
        /// Cached copy of this pin's message. It is all zeros until a constructor's configuration
        /// succeeds, and it is then replaced after each successful send or read, so later calls
        /// start from the last known state.
        /// </summary>
        private GPIOMessageMx51 gpioM;
        /// <summary>
        /// Static, so every instance shares one handle. ConfigIO and ConfigIrq open it only while
        /// its handle reads -1, and later instances reuse it.
        /// </summary>
        private static DriverIO hGPIO = new DriverIO();
        /// <summary>
        /// Last value passed to the Direction setter, recorded before that value is validated.
        /// </summary>
        private uint direction;
        /// <summary>
        /// Holds the number last passed to either interrupt setter, although the two setters take
        /// different enum types; it is recorded before validation.
        /// </summary>
        private uint irqmode;
        /// <summary>
        /// Last value passed to the PullUpDown setter, recorded before validation.
        /// </summary>
        private uint pullupdown;

        /// <summary>
        /// Each control code is rebuilt by CTL_CODE on every access. All four codes use the
        /// controller device type, buffered transfer and any access, and they differ only in the
        /// function number.
        /// </summary>
        private static uint IOCTL_GPIO_CONFIG
        {
            get { return WINIOCTL_H.CTL_CODE(DeviceType.FILE_DEVICE_CONTROLLER, 2050, MethodType.METHOD_BUFFERED, AccessType.FILE_ANY_ACCESS); }
        }
        private static uint IOCTL_GPIO_WAIT_FOR_IRQ
        {
            // Sent only by Wait.
            get { return WINIOCTL_H.CTL_CODE(DeviceType.FILE_DEVICE_CONTROLLER, 2051, MethodType.METHOD_BUFFERED, AccessType.FILE_ANY_ACCESS); }
        }
        private static uint IOCTL_GPIO_RELEASE
        {
            // Sent before every CONFIG, and on its own by Release.
            get { return WINIOCTL_H.CTL_CODE(DeviceType.FILE_DEVICE_CONTROLLER, 2052, MethodType.METHOD_BUFFERED, AccessType.FILE_ANY_ACCESS); }
        }
        private static uint IOCTL_GPIO_BLOCK
        {
            get { return WINIOCTL_H.CTL_CODE(DeviceType.FILE_DEVICE_CONTROLLER, 2053, MethodType.METHOD_BUFFERED, AccessType.FILE_ANY_ACCESS); }
        }

        /// <summary>
        /// Constructor for pins configured as output with high/low default value
        /// </summary>
        /// <param name="PortNumber">Port where the pin is located</param>
        /// <param name="PinNumber">Pin number to control</param>
        public GPIOiMX51(Port PortNumber, uint PinNumber)
        {
            // Defaults are output direction, value 0 and no pull resistor. ConfigIO accepts the 0
            // only if it equals IoValue.Low or IoValue.High.
            ConfigIO((uint)PortNumber, PinNumber, (uint)DirectionValue.Output, 0, (uint)PullUpDownValue.None);
        }

        /// <summary>
        /// Constructor for pins configured as input/output with high/low default value
        /// </summary>
        /// <param name="PortNumber">Port where the pin is located</param>
        /// <param name="PinNumber">Pin number to control</param>
        /// <param name="PinDirection">Input or output mode</param>
        public GPIOiMX51(Port PortNumber, uint PinNumber, DirectionValue PinDirection)
        {
            // Same value and pull defaults as above, but the caller chooses the direction.
            ConfigIO((uint)PortNumber, PinNumber, (uint)PinDirection, 0, (uint)PullUpDownValue.None);
        }

        /// <summary>
        /// Constructor for pins configured as input/output with specific default value
        /// </summary>
        /// <param name="PortNumber">Port where the pin is located</param>
        /// <param name="PinNumber">Pin number to control</param>
        /// <param name="PinDirection">Input or output mode</param>
        /// <param name="PinValue">Default low or high level pin values</param>
        public GPIOiMX51(Port PortNumber, uint PinNumber, DirectionValue PinDirection, IoValue PinValue)
        {
            // The only constructor without a pull option that also sets the starting level.
            ConfigIO((uint)PortNumber, PinNumber, (uint)PinDirection, (uint)PinValue, (uint)PullUpDownValue.None);
        }

        /// <summary>
        /// Constructor for pins configured as input with just irq mode selection
        /// </summary>
        /// <param name="PortNumber">Port where the pin is located</param>
        /// <param name="PinNumber">Pin number to control</param>
        /// <param name="IrqMode">The interrupt events that this pin monitors</param>
        public GPIOiMX51(Port PortNumber, uint PinNumber, IrqValue IrqMode)
        {
            // Interrupt pins go through ConfigIrq, which fixes the mode at GPIO_IRQ and the value
            // word at 0.
            ConfigIrq((uint)PortNumber, PinNumber, (uint)IrqMode,(uint)PullUpDownValue.None);
        }
        /// <summary>
        /// Constructor for pins configured as output with high/low default value
        /// </summary>
        /// <param name="PortNumber">Port where the pin is located</param>
        /// <param name="PinNumber">Pin number to control</param>
        /// <param name="PullUpDown">Pull up/down resistor activation and configuration</param>
        public GPIOiMX51(Port PortNumber, uint PinNumber, PullUpDownValue PullUpDown)
        {
            // Takes a pull option but still configures the pin as an output with value 0.
            ConfigIO((uint)PortNumber, PinNumber, (uint)DirectionValue.Output, 0, (uint)PullUpDown);
        }

        /// <summary>
        /// Constructor for pins configured as input/output with high/low default value
        /// </summary>
        /// <param name="PortNumber">Port where the pin is located</param>
        /// <param name="PinNumber">Pin number to control</param>
        /// <param name="PinDirection">Input or output mode</param>
        /// <param name="PullUpDown">Pull up/down resistor activation and configuration</param>
        public GPIOiMX51(Port PortNumber, uint PinNumber, DirectionValue PinDirection, PullUpDownValue PullUpDown)
        {
            // Direction and pull are chosen by the caller; the value is fixed at 0.
            ConfigIO((uint)PortNumber, PinNumber, (uint)PinDirection, 0, (uint)PullUpDown);
        }

        /// <summary>
        /// Constructor for pins configured as input/output with specific default value
        /// </summary>
        /// <param name="PortNumber">Port where the pin is located</param>
        /// <param name="PinNumber">Pin number to control</param>
        /// <param name="PinDirection">Input or output mode</param>
        /// <param name="PinValue">Default low or high level pin values</param>
        /// <param name="PullUpDown">Pull up/down resistor activation and configuration</param>
        public GPIOiMX51(Port PortNumber, uint PinNumber, DirectionValue PinDirection, IoValue PinValue, PullUpDownValue PullUpDown)
        {
            // Every input or output setting is explicit here, so ConfigIO gets the caller's values
            // unchanged.
            ConfigIO((uint)PortNumber, PinNumber, (uint)PinDirection, (uint)PinValue, (uint)PullUpDown);
        }

        /// <summary>
        /// Constructor for pins configured as input with just irq mode selection
        /// </summary>
        /// <param name="PortNumber">Port where the pin is located</param>
        /// <param name="PinNumber">Pin number to control</param>
        /// <param name="IrqMode">The interrupt events that this pin monitors</param>
        /// <param name="PullUpDown">Pull up/down resistor activation and configuration</param>
        public GPIOiMX51(Port PortNumber, uint PinNumber, IrqValue IrqMode, PullUpDownValue PullUpDown)
        {
            // Interrupt configuration with a chosen pull resistor; the pull bit is ORed next to
            // the interrupt bits.
            ConfigIrq((uint)PortNumber, PinNumber, (uint)IrqMode, (uint)PullUpDown);
        }

        /// <summary>
        /// Builds a full input or output message from scratch and sends it. Validation runs in the
        /// order value, direction, pull, and an invalid argument throws ArgumentException before
        /// any control code is sent, though the shared handle may already be open by then. Flags
        /// are reset to 0, so only the pull bit survives and interrupt or pad bits from an earlier
        /// configuration are dropped. Example: Port2, pin 5, output, Up_100K gives uiPort 1, uiPin
        /// 5, mode 2 and ulFlags 0x4.
        /// </summary>
        private void ConfigIO(uint PortNumber, uint PinNumber, uint PinDirection, uint PinValue, uint PullUpDown)
        {
            // Because the message is a struct, this is a copy, and the cache stays untouched until
            // the final assignment. Fields not set below, such as uiIrqTimeout, carry over from
            // the cache, which is still all zeros during a constructor.
            GPIOMessageMx51 pGpio = this.gpioM;

            // Open file to configure
            if (hGPIO.FileHandle == (IntPtr)(-1) && !hGPIO.CreateFile("PIO1:", GenericAccessRights.ReadWrite, 0, CreationDisposition.OpenExisting, 0))
            {
                // Raised when the handle was not yet open and CreateFile on the device name
                // reported failure; nothing has been sent to the driver at this point.
                throw new Exception("[GPIO]CreateFile failed");
            }

            // Translate params
            pGpio.uiPin = PinNumber;
            pGpio.uiPort = PortNumber;
            // Only IoValue.Low or IoValue.High is accepted, and the accepted value is stored as
            // given.
            if (PinValue == (uint)IoValue.Low || PinValue == (uint)IoValue.High)
            {
                pGpio.unValue = PinValue;
            }
            else
            {
                throw new ArgumentException();
            }
            // Input and Output are translated into the driver's GPIO_INPUT and GPIO_OUTPUT mode
            // codes, which use different values.
            if (PinDirection == (uint)DirectionValue.Input)
            {
                pGpio.mode = GPIO_INPUT;
            }
            else if (PinDirection == (uint)DirectionValue.Output)
            {
                pGpio.mode = GPIO_OUTPUT;
            }
            else
            {
                throw new ArgumentException();
            }
            // A fresh configuration always starts non-blocking with every flag cleared.
            pGpio.Block = false;
            pGpio.ulFlags = 0;
            // ulFlags was just zeroed, so the mask step changes nothing here; it keeps the same
            // form as the PullUpDown setter.
            if (PullUpDown == (uint)PullUpDownValue.Down_100K)
            {
                pGpio.ulFlags = (pGpio.ulFlags & (MASK_PULLUPDOWN)) | FLAG_PULL_DOWN;
            }
            else if (PullUpDown == (uint)PullUpDownValue.Keeper)
            {
                pGpio.ulFlags = (pGpio.ulFlags & (MASK_PULLUPDOWN)) | FLAG_PULL_KEEPER;
            }
            else if (PullUpDown == (uint)PullUpDownValue.None)
            {
                pGpio.ulFlags = (pGpio.ulFlags & (MASK_PULLUPDOWN)) | FLAG_PULL_NONE;
            }
            else if (PullUpDown == (uint)PullUpDownValue.Up_100K)
            {
                pGpio.ulFlags = (pGpio.ulFlags & (MASK_PULLUPDOWN)) | FLAG_PULL_UP;
            }
            else if (PullUpDown == (uint)PullUpDownValue.Up_22K)
            {
                pGpio.ulFlags = (pGpio.ulFlags & (MASK_PULLUPDOWN)) | FLAG_PULL_UP_22K;
            }
            else if (PullUpDown == (uint)PullUpDownValue.Up_47K)
            {
                pGpio.ulFlags = (pGpio.ulFlags & (MASK_PULLUPDOWN)) | FLAG_PULL_UP_47K;
            }
            else
            {
                throw new ArgumentException();
            }

            // Use IOCTL to send configuration
            byte[] buffer = ConvertGpioMtoBuffer(pGpio);
            // RELEASE is sent first with the same message, then CONFIG. A -1 result from either
            // call throws and leaves gpioM as it was, because the cache is updated only after both
            // succeed.
            if (hGPIO.DeviceIOControl_BytesRead(IOCTL_GPIO_RELEASE, ref buffer, buffer.Length, ref buffer, 0) == -1)
            {
                throw new Exception("[GPIO]DeviceIOControl IOCTL_GPIO_RELEASE failed");
            }
            // The same array is passed as both input and output, so CONFIG receives whatever bytes
            // the RELEASE call left in buffer.
            if (hGPIO.DeviceIOControl_BytesRead(IOCTL_GPIO_CONFIG, ref buffer, buffer.Length, ref buffer, 0) == -1)
            {
                throw new Exception("[GPIO]DeviceIOControl IOCTL_GPIO_CONFIG failed");
            }
            // Stored only after both control codes succeed.
            this.gpioM = pGpio;
        }

        /// <summary>
        /// Builds an interrupt message from scratch: mode GPIO_IRQ, value 0, non-blocking, then one
        /// interrupt encoding and one pull bit ORed into cleared flags. Example: LowLevel with None
        /// gives 0x3 | 0x40 = 0x43, and Both with Down_100K gives 0x10 | 0x8 = 0x18. An invalid
        /// mode or pull option throws ArgumentException before any control code is sent.
        /// </summary>
        private void ConfigIrq(uint PortNumber, uint PinNumber, uint IrqMode, uint PullUpDown)
        {
            // A struct copy of the cache, so a thrown exception leaves gpioM unchanged;
            // uiIrqTimeout carries over from it.
            GPIOMessageMx51 pGpio = this.gpioM;

            // Open file to configure
            if (hGPIO.FileHandle == (IntPtr)(-1) && !hGPIO.CreateFile("PIO1:", GenericAccessRights.ReadWrite, 0, CreationDisposition.OpenExisting, 0))
            {
                throw new Exception("[GPIO]CreateFile failed");
            }

            // Translate params
            pGpio.uiPin = PinNumber;
            pGpio.uiPort = PortNumber;
            pGpio.Block = false;
            // Cleared before the interrupt branch below, so each branch only has to OR its bits
            // in.
            pGpio.ulFlags = 0;
            // The value word is fixed at 0 for interrupt pins.
            pGpio.unValue = 0;
            pGpio.mode = GPIO_IRQ;
            // Each IrqValue is encoded with the three interrupt bits, starting from flags that are
            // zero.
            if (IrqMode == (uint)IrqValue.FallingEdge)
            {
                // Inversion without level gives 0x2.
                pGpio.ulFlags = pGpio.ulFlags | FLAG_INTR_INVER;
            }
            else if (IrqMode == (uint)IrqValue.RisingEdge)
            {
                // With flags already 0 this leaves them at 0; rising edge is the encoding that has
                // no interrupt bit set.
                pGpio.ulFlags = pGpio.ulFlags & ~(FLAG_INTR_LEVEL | FLAG_INTR_INVER);
            }
            else if (IrqMode == (uint)IrqValue.LowLevel)
            {
                // Level and inversion together give 0x3.
                pGpio.ulFlags = pGpio.ulFlags | (FLAG_INTR_INVER | FLAG_INTR_LEVEL);
            }
            else if (IrqMode == (uint)IrqValue.HighLevel)
            {
                // Level alone gives 0x1.
                pGpio.ulFlags = pGpio.ulFlags | FLAG_INTR_LEVEL;
            }
            else if (IrqMode == (uint)IrqValue.Both)
            {
                // Only bit 4 is added; bits 0 and 1 stay 0 because flags start cleared.
                pGpio.ulFlags = pGpio.ulFlags | FLAG_INTR_BOTH;
            }
            else
            {
                throw new ArgumentException();
            }
            // Pull bits share ulFlags with the interrupt bits, and MASK_PULLUPDOWN keeps bits 0, 1
            // and 4, so the encoding just chosen survives.
            if (PullUpDown == (uint)PullUpDownValue.Down_100K)
            {
                pGpio.ulFlags = (pGpio.ulFlags & (MASK_PULLUPDOWN)) | FLAG_PULL_DOWN;
            }
            else if (PullUpDown == (uint)PullUpDownValue.Keeper)
            {
                pGpio.ulFlags = (pGpio.ulFlags & (MASK_PULLUPDOWN)) | FLAG_PULL_KEEPER;
            }
            else if (PullUpDown == (uint)PullUpDownValue.None)
            {
                pGpio.ulFlags = (pGpio.ulFlags & (MASK_PULLUPDOWN)) | FLAG_PULL_NONE;
            }
            else if (PullUpDown == (uint)PullUpDownValue.Up_100K)
            {
                pGpio.ulFlags = (pGpio.ulFlags & (MASK_PULLUPDOWN)) | FLAG_PULL_UP;
            }
            else if (PullUpDown == (uint)PullUpDownValue.Up_22K)
            {
                pGpio.ulFlags = (pGpio.ulFlags & (MASK_PULLUPDOWN)) | FLAG_PULL_UP_22K;
            }
            else if (PullUpDown == (uint)PullUpDownValue.Up_47K)
            {
                pGpio.ulFlags = (pGpio.ulFlags & (MASK_PULLUPDOWN)) | FLAG_PULL_UP_47K;
            }
            else
            {
                throw new ArgumentException();
            }

            // Use IOCTL to send configuration
            byte[] buffer = ConvertGpioMtoBuffer(pGpio);
            // Same RELEASE then CONFIG sequence as ConfigIO, with the same rule that the cache
            // changes only when both calls succeed.
            if (hGPIO.DeviceIOControl_BytesRead(IOCTL_GPIO_RELEASE, ref buffer, buffer.Length, ref buffer, 0) == -1)
            {
                throw new Exception("[GPIO]DeviceIOControl IOCTL_GPIO_RELEASE failed");
            }
            if (hGPIO.DeviceIOControl_BytesRead(IOCTL_GPIO_CONFIG, ref buffer, buffer.Length, ref buffer, 0) == -1)
            {
                throw new Exception("[GPIO]DeviceIOControl IOCTL_GPIO_CONFIG failed");
            }
            this.gpioM = pGpio;
        }

        /// <summary>
        /// Serializes each of the seven 32-bit fields with FentetorMath.UintToBuff and places it at
        /// its offset in a StructBuilder, then copies the whole builder out. ConvertBuffertoGpioM
        /// reads the same offsets with the same flag argument, so a message survives the round trip
        /// unchanged.
        /// </summary>
        private byte[] ConvertGpioMtoBuffer(GPIOMessageMx51 gpioM)
        {
            // Seven fields of four bytes each: 7 × 4 = 28.
            StructBuilder stru = new StructBuilder(28); // struct size=28 byte
            byte[] pinBytes = new byte[4];
            byte[] portBytes = new byte[4];
            byte[] modeBytes = new byte[4];
            byte[] blockBytes = new byte[4];
            byte[] flagsBytes = new byte[4];
            byte[] valueBytes = new byte[4];
            byte[] timeoutBytes = new byte[4];

            // Each field goes through its own four-byte scratch array before it is copied into the
            // builder at that field's byte offset.
            FentetorMath.UintToBuff(pinBytes, 0, gpioM.uiPin, true);
            stru.Set(0, pinBytes, 4);
            FentetorMath.UintToBuff(portBytes, 0, gpioM.uiPort, true);
            stru.Set(4, portBytes, 4);
            FentetorMath.UintToBuff(modeBytes, 0, gpioM.mode, true);
            stru.Set(8, modeBytes, 4);
            // Block is widened to a word: false becomes 0 and true becomes 1.
            if (gpioM.Block == false)
            {
                FentetorMath.UintToBuff(blockBytes, 0, 0, true);
            }
            else
            {
                FentetorMath.UintToBuff(blockBytes, 0, 1, true);
            }
            stru.Set(12, blockBytes, 4);
            FentetorMath.UintToBuff(flagsBytes, 0, gpioM.ulFlags, true);
            stru.Set(16, flagsBytes, 4);
            FentetorMath.UintToBuff(valueBytes, 0, gpioM.unValue, true);
            stru.Set(20, valueBytes, 4);
            // The timeout word is copied through as cached; only a driver reply decoded by
            // ConvertBuffertoGpioM assigns it.
            FentetorMath.UintToBuff(timeoutBytes, 0, gpioM.uiIrqTimeout, true);
            stru.Set(24, timeoutBytes, 4);

            // Sized from the builder rather than from a literal, so the returned array matches the
            // size the builder was created with.
            byte[] buf = new byte[stru.GetSize()];
            stru.Get(0, ref buf);

            return buf;
        }

        /// <summary>
        /// Decodes a driver buffer back into a message by reading seven words at the offsets
        /// ConvertGpioMtoBuffer writes them to.
        /// </summary>
        private GPIOMessageMx51 ConvertBuffertoGpioM(byte[] buffer)
        {
            GPIOMessageMx51 stru;
            // Offsets mirror ConvertGpioMtoBuffer: pin 0, port 4, mode 8, block 12, flags 16,
            // value 20, timeout 24.
            stru.uiPin = FentetorMath.BuffToUint(buffer, 0, true);
            stru.uiPort = FentetorMath.BuffToUint(buffer, 4, true);
            stru.mode = FentetorMath.BuffToUint(buffer, 8, true);
            uint blockWord = FentetorMath.BuffToUint(buffer, 12, true);
            // Only a word of exactly 1 reads as true; 0 and any other value read as false.
            if (blockWord == 1)
            {
                stru.Block = true;
            }
            else
            {
                stru.Block = false;
            }
            stru.ulFlags = FentetorMath.BuffToUint(buffer, 16, true);
            stru.unValue = FentetorMath.BuffToUint(buffer, 20, true);
            stru.uiIrqTimeout = FentetorMath.BuffToUint(buffer, 24, true);

            return stru;
        }

        #region Public Properties

        /// <summary>
        /// Direction of a GPIO pin
        /// </summary>
        public override DirectionValue Direction
        {
            // Refreshes the cache from the driver before answering, so the result reflects what
            // ReadFile left in the buffer, not the last setter call. A mode word of GPIO_IRQ, or
            // anything other than input and output, reads as Undefined.
            get
            {
                // The buffer starts as the cached message, so it holds this pin's port and pin
                // numbers when it goes into ReadFile.
                GPIOMessageMx51 pGpio = gpioM;

                // Read configuration from the driver
                byte[] buffer = ConvertGpioMtoBuffer(pGpio);
                // A -1 result throws before the cache is touched.
                if (hGPIO.ReadFile(buffer, buffer.Length) == -1)
                {
                    throw new Exception("[GPIO]ReadFile failed");
                }
                pGpio = ConvertBuffertoGpioM(buffer);
                // Replaces the cache with the decoded reply, so every getter also refreshes the
                // state that later setters start from.
                this.gpioM = pGpio;

                if (pGpio.mode == GPIO_INPUT)
                {
                    return DirectionValue.Input;
                }
                else if (pGpio.mode == GPIO_OUTPUT)
                {
                    return DirectionValue.Output;
                }
                return DirectionValue.Undefined;
            }

            // Changes only the mode word; flags, value and the rest of the cached message are sent
            // as they are. Input maps to GPIO_INPUT (1) and Output to GPIO_OUTPUT (2), and any
            // other value throws ArgumentException after direction has been recorded.
            set
            {
                GPIOMessageMx51 pGpio = gpioM;
                direction = (uint)(value);

                // Translate params
                if (direction == (uint)DirectionValue.Input)
                {
                    pGpio.mode = GPIO_INPUT;
                }
                else if (direction == (uint)DirectionValue.Output)
                {
                    pGpio.mode = GPIO_OUTPUT;
                }
                else
                {
                    throw new ArgumentException();
                }

                // Use IOCTL to send configuration
                byte[] buffer = ConvertGpioMtoBuffer(pGpio);
                if (hGPIO.DeviceIOControl_BytesRead(IOCTL_GPIO_RELEASE, ref buffer, buffer.Length, ref buffer, 0) == -1)
                {
                    throw new Exception("[GPIO]DeviceIOControl IOCTL_GPIO_RELEASE failed");
                }
                if (hGPIO.DeviceIOControl_BytesRead(IOCTL_GPIO_CONFIG, ref buffer, ref buffer) == -1)
                {
                    throw new Exception("[GPIO]DeviceIOControl IOCTL_GPIO_CONFIG failed");
                }
                // Cached only after both control codes succeed.
                this.gpioM = pGpio;
            }
        }

        /// <summary>
        /// Configuration of interrupt mode of a GPIO pin
        /// </summary>
        public IrqValue IrqModeIXM51
        {
            // Decodes the refreshed flags in priority order. The both-edges bit wins first; next,
            // the level bit with inversion picks LowLevel or HighLevel; then inversion alone gives
            // FallingEdge; and no bit at all reads as RisingEdge. Example: flags 0x43 read as
            // LowLevel, while 0x12 reads as Both because bit 4 is checked first.
            get
            {
                GPIOMessageMx51 pGpio = gpioM;

                // Read configuration from the driver
                byte[] buffer = ConvertGpioMtoBuffer(pGpio);
                if (hGPIO.ReadFile(buffer, buffer.Length) == -1)
                {
                    throw new Exception("[GPIO]ReadFile failed");
                }
                pGpio = this.ConvertBuffertoGpioM(buffer);
                this.gpioM = pGpio;

                // Translate params
                if (FLAG_INTR_BOTH == (pGpio.ulFlags & (FLAG_INTR_BOTH)))
                {
                    return IrqValue.Both;
                }
                else if (FLAG_INTR_LEVEL == (pGpio.ulFlags & (FLAG_INTR_LEVEL)))
                {
                    // Under level triggering, inversion selects low and its absence selects high.
                    if (FLAG_INTR_INVER == (pGpio.ulFlags & (FLAG_INTR_INVER)))
                    {
                        return IrqValue.LowLevel;
                    }
                    else
                    {
                        return IrqValue.HighLevel;
                    }
                }
                else if (FLAG_INTR_INVER == (pGpio.ulFlags & (FLAG_INTR_INVER)))
                {
                    return IrqValue.FallingEdge;
                }
                else
                {
                    return IrqValue.RisingEdge;
                }
            }

            // Clears all three interrupt bits and sets the chosen encoding, leaving pull and pad
            // bits alone. Example: from 0x43, HighLevel gives (0x43 & ~0x13) | 0x1 = 0x40 | 0x1 =
            // 0x41. The mode word is not changed, so it is sent as the cache holds it.
            set
            {
                GPIOMessageMx51 pGpio = gpioM;
                // The shared irqmode field records the number before it is validated.
                irqmode = (uint)value;

                // Translate params
                if (irqmode == (uint)IrqValue.FallingEdge)
                {
                    pGpio.ulFlags = (pGpio.ulFlags & (~(FLAG_INTR_LEVEL | FLAG_INTR_INVER | FLAG_INTR_BOTH))) | FLAG_INTR_INVER;
                }
                else if (irqmode == (uint)IrqValue.RisingEdge)
                {
                    pGpio.ulFlags = (pGpio.ulFlags & (~(FLAG_INTR_LEVEL | FLAG_INTR_INVER | FLAG_INTR_BOTH)));
                }
                else if (irqmode == (uint)IrqValue.LowLevel)
                {
                    pGpio.ulFlags = (pGpio.ulFlags & (~(FLAG_INTR_LEVEL | FLAG_INTR_INVER | FLAG_INTR_BOTH))) | (FLAG_INTR_INVER | FLAG_INTR_LEVEL);
                }
                else if (irqmode == (uint)IrqValue.HighLevel)
                {
                    pGpio.ulFlags = (pGpio.ulFlags & (~(FLAG_INTR_LEVEL | FLAG_INTR_INVER | FLAG_INTR_BOTH))) | FLAG_INTR_LEVEL;
                }
                else if (irqmode == (uint)IrqValue.Both)
                {
                    // Both uses its own bit with level and inversion cleared, so 0x10 is the only
                    // bit left in this group.
                    pGpio.ulFlags = (pGpio.ulFlags & (~(FLAG_INTR_LEVEL | FLAG_INTR_INVER | FLAG_INTR_BOTH))) | FLAG_INTR_BOTH;
                }
                else
                {
                    throw new ArgumentException();
                }

                // Use IOCTL to send configuration
                byte[] buffer = ConvertGpioMtoBuffer(pGpio);
                if (hGPIO.DeviceIOControl_BytesRead(IOCTL_GPIO_RELEASE, ref buffer, buffer.Length, ref buffer, 0) == -1)
                {
                    throw new Exception("[GPIO]DeviceIOControl IOCTL_GPIO_RELEASE failed");
                }
                if (hGPIO.DeviceIOControl_BytesRead(IOCTL_GPIO_CONFIG, ref buffer, buffer.Length, ref buffer, 0) == -1)
                {
                    throw new Exception("[GPIO]DeviceIOControl IOCTL_GPIO_CONFIG failed");
                }
                this.gpioM = pGpio;
            }
        }
        /// <summary>
        /// Configuration of interrupt mode of a GPIO pin
        /// </summary>
        public override GPIO.IrqValue IrqMode
        {
            // Works on the base class's IrqValue type. It checks the level bit first, then
            // inversion, and ends at RisingEdge when neither is set; bit 4 is not examined by this
            // getter.
            get
            {
                GPIOMessageMx51 pGpio = gpioM;

                // Read configuration from the driver
                byte[] buffer = ConvertGpioMtoBuffer(pGpio);
                if (hGPIO.ReadFile(buffer, buffer.Length) == -1)
                {
                    throw new Exception("[GPIO]ReadFile failed");
                }
                pGpio = this.ConvertBuffertoGpioM(buffer);
                this.gpioM = pGpio;

                // Translate params
                if (FLAG_INTR_LEVEL == (pGpio.ulFlags & (FLAG_INTR_LEVEL)))
                {
                    if (FLAG_INTR_INVER == (pGpio.ulFlags & (FLAG_INTR_INVER)))
                    {
                        return GPIO.IrqValue.LowLevel;
                    }
                    else
                    {
                        return GPIO.IrqValue.HighLevel;
                    }
                }
                else if (FLAG_INTR_INVER == (pGpio.ulFlags & (FLAG_INTR_INVER)))
                {
                    return GPIO.IrqValue.FallingEdge;
                }
                else
                {
                    return GPIO.IrqValue.RisingEdge;
                }
            }

            // Accepts the four base-class modes, and any other value throws ArgumentException.
            // Each branch clears bits 0, 1 and 4 before setting its encoding, then the message
            // goes through RELEASE and CONFIG.
            set
            {
                GPIOMessageMx51 pGpio = gpioM;
                irqmode = (uint)value;

                // Translate params
                if (irqmode == (uint)GPIO.IrqValue.FallingEdge)
                {
                    // All three interrupt bits are cleared, so FLAG_INTR_BOTH set through
                    // IrqModeIXM51 does not remain in the flags.
                    pGpio.ulFlags = (pGpio.ulFlags & (~(FLAG_INTR_LEVEL | FLAG_INTR_INVER | FLAG_INTR_BOTH))) | FLAG_INTR_INVER;
                }
                else if (irqmode == (uint)GPIO.IrqValue.RisingEdge)
                {
                    pGpio.ulFlags = (pGpio.ulFlags & (~(FLAG_INTR_LEVEL | FLAG_INTR_INVER | FLAG_INTR_BOTH)));
                }
                else if (irqmode == (uint)GPIO.IrqValue.LowLevel)
                {
                    pGpio.ulFlags = (pGpio.ulFlags & (~(FLAG_INTR_LEVEL | FLAG_INTR_INVER | FLAG_INTR_BOTH))) | (FLAG_INTR_INVER | FLAG_INTR_LEVEL);
                }
                else if (irqmode == (uint)GPIO.IrqValue.HighLevel)
                {
                    pGpio.ulFlags = (pGpio.ulFlags & (~(FLAG_INTR_LEVEL | FLAG_INTR_INVER | FLAG_INTR_BOTH))) | FLAG_INTR_LEVEL;
                }
                else
                {
                    throw new ArgumentException();
                }

                // Use IOCTL to send configuration
                byte[] buffer = ConvertGpioMtoBuffer(pGpio);
                if (hGPIO.DeviceIOControl_BytesRead(IOCTL_GPIO_RELEASE, ref buffer, buffer.Length, ref buffer, 0) == -1)
                {
                    throw new Exception("[GPIO]DeviceIOControl IOCTL_GPIO_RELEASE failed");
                }
                if (hGPIO.DeviceIOControl_BytesRead(IOCTL_GPIO_CONFIG, ref buffer, buffer.Length, ref buffer, 0) == -1)
                {
                    throw new Exception("[GPIO]DeviceIOControl IOCTL_GPIO_CONFIG failed");
                }
                this.gpioM = pGpio;
            }
        }

        /// <summary>
        /// Configuration of pull up/down resistor of a GPIO pin to pull it to high or low level
        /// </summary>
        public PullUpDownValue PullUpDown
        {
            // Tests the six pull bits in a fixed order (down, keeper, none, up 100K, up 22K, up
            // 47K) and returns the first one set; flags with no pull bit also read as None.
            // Example: 0x104 has both bit 2 and bit 8 set and reads as Up_100K, because bit 2 is
            // tested before bit 8.
            get
            {
                GPIOMessageMx51 pGpio = gpioM;

                // Read configuration from the driver
                byte[] buffer = ConvertGpioMtoBuffer(pGpio);
                if (hGPIO.ReadFile(buffer, buffer.Length) == -1)
                {
                    throw new Exception("[GPIO]ReadFile failed");
                }
                pGpio = this.ConvertBuffertoGpioM(buffer);
                this.gpioM = pGpio;

                //translate params
                if (FLAG_PULL_DOWN == (pGpio.ulFlags & (FLAG_PULL_DOWN)))
                {
                    return PullUpDownValue.Down_100K;
                }
                else if (FLAG_PULL_KEEPER == (pGpio.ulFlags & (FLAG_PULL_KEEPER)))
                {
                    return PullUpDownValue.Keeper;
                }
                else if (FLAG_PULL_NONE == (pGpio.ulFlags & (FLAG_PULL_NONE)))
                {
                    return PullUpDownValue.None;
                }
                else if (FLAG_PULL_UP == (pGpio.ulFlags & (FLAG_PULL_UP)))
                {
                    return PullUpDownValue.Up_100K;
                }
                else if (FLAG_PULL_UP_22K == (pGpio.ulFlags & (FLAG_PULL_UP_22K)))
                {
                    return PullUpDownValue.Up_22K;
                }
                else if (FLAG_PULL_UP_47K == (pGpio.ulFlags & (FLAG_PULL_UP_47K)))
                {
                    return PullUpDownValue.Up_47K;
                }
                return PullUpDownValue.None;
            }

            // Replaces the pull group with exactly one bit and keeps interrupt and pad bits; an
            // invalid value throws after pullupdown has been recorded. Example: flags 0x41 set to
            // Down_100K become (0x41 & 0xFFFFFE13) | 0x8 = 0x01 | 0x8 = 0x09.
            set
            {
                GPIOMessageMx51 pGpio = gpioM;
                pullupdown = (uint)value;

                //translate params
                if (pullupdown == (uint)PullUpDownValue.Down_100K)
                {
                    pGpio.ulFlags = (pGpio.ulFlags & (MASK_PULLUPDOWN)) | FLAG_PULL_DOWN;
                }
                else if (pullupdown == (uint)PullUpDownValue.Keeper)
                {
                    pGpio.ulFlags = (pGpio.ulFlags & (MASK_PULLUPDOWN)) | FLAG_PULL_KEEPER;
                }
                else if (pullupdown == (uint)PullUpDownValue.None)
                {
                    pGpio.ulFlags = (pGpio.ulFlags & (MASK_PULLUPDOWN)) | FLAG_PULL_NONE;
                }
                else if (pullupdown == (uint)PullUpDownValue.Up_100K)
                {
                    pGpio.ulFlags = (pGpio.ulFlags & (MASK_PULLUPDOWN)) | FLAG_PULL_UP;
                }
                else if (pullupdown == (uint)PullUpDownValue.Up_22K)
                {
                    pGpio.ulFlags = (pGpio.ulFlags & (MASK_PULLUPDOWN)) | FLAG_PULL_UP_22K;
                }
                else if (pullupdown == (uint)PullUpDownValue.Up_47K)
                {
                    pGpio.ulFlags = (pGpio.ulFlags & (MASK_PULLUPDOWN)) | FLAG_PULL_UP_47K;
                }
                else
                {
                    throw new ArgumentException();
                }

                // Use IOCTL to send configuration
                byte[] buffer = ConvertGpioMtoBuffer(pGpio);
                if (hGPIO.DeviceIOControl_BytesRead(IOCTL_GPIO_RELEASE, ref buffer, buffer.Length, ref buffer, 0) == -1)
                {
                    throw new Exception("[GPIO]DeviceIOControl IOCTL_GPIO_RELEASE failed");
                }
                if (hGPIO.DeviceIOControl_BytesRead(IOCTL_GPIO_CONFIG, ref buffer, buffer.Length, ref buffer, 0) == -1)
                {
                    throw new Exception("[GPIO]DeviceIOControl IOCTL_GPIO_CONFIG failed");
                }
                this.gpioM = pGpio;
            }
        }

        /// <summary>
        /// Drive strength configuration
        /// </summary>
        public DriveStrengthValue DriveStrength
        {
            // Checks High, then Maximum, then Medium. The Normal bit and an empty group both fall
            // through to Normal.
            get
            {
                GPIOMessageMx51 pGpio = gpioM;

                // Read configuration from the driver
                byte[] buffer = ConvertGpioMtoBuffer(pGpio);
                if (hGPIO.ReadFile(buffer, buffer.Length) == -1)
                {
                    throw new Exception("[GPIO]ReadFile failed");
                }
                pGpio = this.ConvertBuffertoGpioM(buffer);
                this.gpioM = pGpio;

                //translate params
                if (FLAG_DRIVE_HIGH == (pGpio.ulFlags & (FLAG_DRIVE_HIGH)))
                {
                    return DriveStrengthValue.High;
                }
                else if (FLAG_DRIVE_MAX == (pGpio.ulFlags & (FLAG_DRIVE_MAX)))
                {
                    return DriveStrengthValue.Maximum;
                }
                else if (FLAG_DRIVE_MEDIUM == (pGpio.ulFlags & (FLAG_DRIVE_MEDIUM)))
                {
                    return DriveStrengthValue.Medium;
                }
                return DriveStrengthValue.Normal;
            }

            // Clears bits 9 to 12 and sets one of them; any other value throws ArgumentException.
            // Example: Medium on flags 0x41 gives 0x41 | 0x400 = 0x441, since 0x41 holds no drive
            // bits.
            set
            {
                GPIOMessageMx51 pGpio = gpioM;

                //translate params
                if (value == DriveStrengthValue.High)
                {
                    pGpio.ulFlags = (pGpio.ulFlags & (MASK_DRIVESTRENGTH)) | FLAG_DRIVE_HIGH;
                }
                else if (value == DriveStrengthValue.Maximum)
                {
                    pGpio.ulFlags = (pGpio.ulFlags & (MASK_DRIVESTRENGTH)) | FLAG_DRIVE_MAX;
                }
                else if (value == DriveStrengthValue.Medium)
                {
                    pGpio.ulFlags = (pGpio.ulFlags & (MASK_DRIVESTRENGTH)) | FLAG_DRIVE_MEDIUM;
                }
                else if (value == DriveStrengthValue.Normal)
                {
                    pGpio.ulFlags = (pGpio.ulFlags & (MASK_DRIVESTRENGTH)) | FLAG_DRIVE_NORMAL;
                }
                else
                {
                    throw new ArgumentException();
                }

                // Use IOCTL to send configuration
                byte[] buffer = ConvertGpioMtoBuffer(pGpio);
                if (hGPIO.DeviceIOControl_BytesRead(IOCTL_GPIO_RELEASE, ref buffer, buffer.Length, ref buffer, 0) == -1)
                {
                    throw new Exception("[GPIO]DeviceIOControl IOCTL_GPIO_RELEASE failed");
                }
                if (hGPIO.DeviceIOControl_BytesRead(IOCTL_GPIO_CONFIG, ref buffer, buffer.Length, ref buffer, 0) == -1)
                {
                    throw new Exception("[GPIO]DeviceIOControl IOCTL_GPIO_CONFIG failed");
                }
                this.gpioM = pGpio;
            }
        }

        /// <summary>
        /// Hysteresis buffer in input mode
        /// </summary>
        public HysteresisValue Hysteresis
        {
            // Only the disable bit is tested, so the enable bit and an empty pair both read as
            // Enable.
            get
            {
                GPIOMessageMx51 pGpio = gpioM;

                // Read configuration from the driver
                byte[] buffer = ConvertGpioMtoBuffer(pGpio);
                if (hGPIO.ReadFile(buffer, buffer.Length) == -1)
                {
                    throw new Exception("[GPIO]ReadFile failed");
                }
                pGpio = this.ConvertBuffertoGpioM(buffer);
                this.gpioM = pGpio;

                //translate params
                if (FLAG_HYSTERESIS_DISABLE == (pGpio.ulFlags & (FLAG_HYSTERESIS_DISABLE)))
                {
                    return HysteresisValue.Disable;
                }
                return HysteresisValue.Enable;
            }

            // Sets bit 17 for Disable or bit 18 for Enable after clearing both, so this setter
            // never leaves both bits set; any other value throws ArgumentException.
            set
            {
                GPIOMessageMx51 pGpio = gpioM;

                //translate params
                if (value == HysteresisValue.Disable)
                {
                    pGpio.ulFlags = (pGpio.ulFlags & (MASK_HYSTERESIS)) | FLAG_HYSTERESIS_DISABLE;
                }
                else if (value == HysteresisValue.Enable)
                {
                    pGpio.ulFlags = (pGpio.ulFlags & (MASK_HYSTERESIS)) | FLAG_HYSTERESIS_ENABLE;
                }
                else
                {
                    throw new ArgumentException();
                }

                // Use IOCTL to send configuration
                byte[] buffer = ConvertGpioMtoBuffer(pGpio);
                if (hGPIO.DeviceIOControl_BytesRead(IOCTL_GPIO_RELEASE, ref buffer, buffer.Length, ref buffer, 0) == -1)
                {
                    throw new Exception("[GPIO]DeviceIOControl IOCTL_GPIO_RELEASE failed");
                }
                if (hGPIO.DeviceIOControl_BytesRead(IOCTL_GPIO_CONFIG, ref buffer, buffer.Length, ref buffer, 0) == -1)
                {
                    throw new Exception("[GPIO]DeviceIOControl IOCTL_GPIO_CONFIG failed");
                }
                this.gpioM = pGpio;
            }
        }

        /// <summary>
        /// Pad drive mode configuration
        /// </summary>
        public OpenDrainValue OpenDrain
        {
            // Bit 13 set reads as Disable; the enable bit and an empty pair both read as Enable.
            get
            {
                GPIOMessageMx51 pGpio = gpioM;

                // Read configuration from the driver
                byte[] buffer = ConvertGpioMtoBuffer(pGpio);
                if (hGPIO.ReadFile(buffer, buffer.Length) == -1)
                {
                    throw new Exception("[GPIO]ReadFile failed");
                }
                pGpio = this.ConvertBuffertoGpioM(buffer);
                this.gpioM = pGpio;

                //translate params
                if (FLAG_OPENDRAIN_DISABLE == (pGpio.ulFlags & (FLAG_OPENDRAIN_DISABLE)))
                {
                    return OpenDrainValue.Disable;
                }
                return OpenDrainValue.Enable;
            }

            // Bit 13 for Disable and bit 14 for Enable, each set after MASK_OPENDRAIN clears the
            // pair.
            set
            {
                GPIOMessageMx51 pGpio = gpioM;

                //translate params
                if (value == OpenDrainValue.Disable)
                {
                    pGpio.ulFlags = (pGpio.ulFlags & (MASK_OPENDRAIN)) | FLAG_OPENDRAIN_DISABLE;
                }
                else if (value == OpenDrainValue.Enable)
                {
                    pGpio.ulFlags = (pGpio.ulFlags & (MASK_OPENDRAIN)) | FLAG_OPENDRAIN_ENABLE;
                }
                else
                {
                    throw new ArgumentException();
                }

                // Use IOCTL to send configuration
                byte[] buffer = ConvertGpioMtoBuffer(pGpio);
                if (hGPIO.DeviceIOControl_BytesRead(IOCTL_GPIO_RELEASE, ref buffer, buffer.Length, ref buffer, 0) == -1)
                {
                    throw new Exception("[GPIO]DeviceIOControl IOCTL_GPIO_RELEASE failed");
                }
                if (hGPIO.DeviceIOControl_BytesRead(IOCTL_GPIO_CONFIG, ref buffer, buffer.Length, ref buffer, 0) == -1)
                {
                    throw new Exception("[GPIO]DeviceIOControl IOCTL_GPIO_CONFIG failed");
                }
                this.gpioM = pGpio;
            }
        }
        /// <summary>
        /// Configuration of rising and falling edges speed
        /// </summary>
        public SlewRateValue SlewRate
        {
            // Bit 16 set reads as Fast; bit 15 or an empty pair reads as Slow.
            get
            {
                GPIOMessageMx51 pGpio = gpioM;

                // Read configuration from the driver
                byte[] buffer = ConvertGpioMtoBuffer(pGpio);
                if (hGPIO.ReadFile(buffer, buffer.Length) == -1)
                {
                    throw new Exception("[GPIO]ReadFile failed");
                }
                pGpio = this.ConvertBuffertoGpioM(buffer);
                this.gpioM = pGpio;

                //translate params
                if (FLAG_SLEW_RATE_FAST == (pGpio.ulFlags & (FLAG_SLEW_RATE_FAST)))
                {
                    return SlewRateValue.Fast;
                }
                return SlewRateValue.Slow;
            }

            // Fast sets 0x10000 and Slow sets 0x8000 after MASK_SLEW_RATE clears both bits; other
            // values throw.
            set
            {
                GPIOMessageMx51 pGpio = gpioM;

                //translate params
                if (value == SlewRateValue.Fast)
                {
                    pGpio.ulFlags = (pGpio.ulFlags & (MASK_SLEW_RATE)) | FLAG_SLEW_RATE_FAST;
                }
                else if (value == SlewRateValue.Slow)
                {
                    pGpio.ulFlags = (pGpio.ulFlags & (MASK_SLEW_RATE)) | FLAG_SLEW_RATE_SLOW;
                }
                else
                {
                    throw new ArgumentException();
                }

                // Use IOCTL to send configuration
                byte[] buffer = ConvertGpioMtoBuffer(pGpio);
                if (hGPIO.DeviceIOControl_BytesRead(IOCTL_GPIO_RELEASE, ref buffer, buffer.Length, ref buffer, 0) == -1)
                {
                    throw new Exception("[GPIO]DeviceIOControl IOCTL_GPIO_RELEASE failed");
                }
                if (hGPIO.DeviceIOControl_BytesRead(IOCTL_GPIO_CONFIG, ref buffer, buffer.Length, ref buffer, 0) == -1)
                {
                    throw new Exception("[GPIO]DeviceIOControl IOCTL_GPIO_CONFIG failed");
                }
                this.gpioM = pGpio;
            }
        }

        /// <summary>
        /// Output voltage level selection
        /// </summary>
        public OutVoltageValue OutVoltage
        {
            // Bit 22 set reads as High; anything else, including an empty pair, reads as Low.
            get
            {
                GPIOMessageMx51 pGpio = gpioM;

                // Read configuration from the driver
                byte[] buffer = ConvertGpioMtoBuffer(pGpio);
                if (hGPIO.ReadFile(buffer, buffer.Length) == -1)
                {
                    throw new Exception("[GPIO]ReadFile failed");
                }
                pGpio = this.ConvertBuffertoGpioM(buffer);
                this.gpioM = pGpio;

                //translate params
                if (FLAG_OUTVOLT_HIGH == (pGpio.ulFlags & (FLAG_OUTVOLT_HIGH)))
                {
                    return OutVoltageValue.High;
                }
                return OutVoltageValue.Low;
            }

            // High sets 0x400000 and Low sets 0x200000 after the pair is cleared; other values
            // throw.
            set
            {
                GPIOMessageMx51 pGpio = gpioM;

                //translate params
                if (value == OutVoltageValue.High)
                {
                    pGpio.ulFlags = (pGpio.ulFlags & (MASK_OUTVOLT)) | FLAG_OUTVOLT_HIGH;
                }
                else if (value == OutVoltageValue.Low)
                {
                    pGpio.ulFlags = (pGpio.ulFlags & (MASK_OUTVOLT)) | FLAG_OUTVOLT_LOW;
                }
                else
                {
                    throw new ArgumentException();
                }

                // Use IOCTL to send configuration
                byte[] buffer = ConvertGpioMtoBuffer(pGpio);
                if (hGPIO.DeviceIOControl_BytesRead(IOCTL_GPIO_RELEASE, ref buffer, buffer.Length, ref buffer, 0) == -1)
                {
                    throw new Exception("[GPIO]DeviceIOControl IOCTL_GPIO_RELEASE failed");
                }
                if (hGPIO.DeviceIOControl_BytesRead(IOCTL_GPIO_CONFIG, ref buffer, buffer.Length, ref buffer, 0) == -1)
                {
                    throw new Exception("[GPIO]DeviceIOControl IOCTL_GPIO_CONFIG failed");
                }
                this.gpioM = pGpio;
            }
        }

        /// <summary>
        /// Input pad mode configuration
        /// </summary>
        public InModeValue InMode
        {
            // Here the first member is the one tested: bit 19 set reads as CMOS, otherwise DDR, so
            // an empty pair reads as DDR.
            get
            {
                GPIOMessageMx51 pGpio = gpioM;

                // Read configuration from the driver
                byte[] buffer = ConvertGpioMtoBuffer(pGpio);
                if (hGPIO.ReadFile(buffer, buffer.Length) == -1)
                {
                    throw new Exception("[GPIO]ReadFile failed");
                }
                pGpio = this.ConvertBuffertoGpioM(buffer);
                this.gpioM = pGpio;

                //translate params
                if (FLAG_INMODE_CMOS == (pGpio.ulFlags & (FLAG_INMODE_CMOS)))
                {
                    return InModeValue.CMOS;
                }
                return InModeValue.DDR;
            }

            // CMOS sets 0x80000 and DDR sets 0x100000 after MASK_INMODE clears the pair; other
            // values throw.
            set
            {
                GPIOMessageMx51 pGpio = gpioM;

                //translate params
                if (value == InModeValue.CMOS)
                {
                    pGpio.ulFlags = (pGpio.ulFlags & (MASK_INMODE)) | FLAG_INMODE_CMOS;
                }
                else if (value == InModeValue.DDR)
                {
                    pGpio.ulFlags = (pGpio.ulFlags & (MASK_INMODE)) | FLAG_INMODE_DDR;
                }
                else
                {
                    throw new ArgumentException();
                }

                // Use IOCTL to send configuration
                byte[] buffer = ConvertGpioMtoBuffer(pGpio);
                if (hGPIO.DeviceIOControl_BytesRead(IOCTL_GPIO_RELEASE, ref buffer, buffer.Length, ref buffer, 0) == -1)
                {
                    throw new Exception("[GPIO]DeviceIOControl IOCTL_GPIO_RELEASE failed");
                }
                if (hGPIO.DeviceIOControl_BytesRead(IOCTL_GPIO_CONFIG, ref buffer, buffer.Length, ref buffer, 0) == -1)
                {
                    throw new Exception("[GPIO]DeviceIOControl IOCTL_GPIO_CONFIG failed");
                }
                this.gpioM = pGpio;
            }
        }

        /// <summary>
        /// Blocking operation
        /// </summary>
        public override bool Block
        {
            // Reads back the block word; after decoding, only a word of exactly 1 counts as
            // blocking.
            get
            {
                GPIOMessageMx51 pGpio = gpioM;

                // Read configuration from the driver
                byte[] buffer = ConvertGpioMtoBuffer(pGpio);
                if (hGPIO.ReadFile(buffer, buffer.Length) == -1)
                {
                    throw new Exception("[GPIO]ReadFile failed");
                }
                pGpio = this.ConvertBuffertoGpioM(buffer);
                this.gpioM = pGpio;

                //translate params
                if (pGpio.Block == false)
                {
                    return false;
                }
                return true;
            }

            // Sets the Block field and resends the whole message through RELEASE and CONFIG, with
            // flags and mode unchanged. A bool has only two values, so this setter never throws
            // ArgumentException.
            set
            {
                GPIOMessageMx51 pGpio = gpioM;

                //translate params
                if (value == true)
                {
                    pGpio.Block = true;
                }
                else if (value == false)
                {
                    pGpio.Block = false;
                }

                // Use IOCTL to send configuration
                byte[] buffer = ConvertGpioMtoBuffer(pGpio);
                if (hGPIO.DeviceIOControl_BytesRead(IOCTL_GPIO_RELEASE, ref buffer, buffer.Length, ref buffer, 0) == -1)
                {
                    throw new Exception("[GPIO]DeviceIOControl IOCTL_GPIO_RELEASE failed");
                }
                if (hGPIO.DeviceIOControl_BytesRead(IOCTL_GPIO_CONFIG, ref buffer, buffer.Length, ref buffer, 0) == -1)
                {
                    throw new Exception("[GPIO]DeviceIOControl IOCTL_GPIO_CONFIG failed");
                }
                // The new blocking state is cached only after both control codes succeed.
                this.gpioM = pGpio;
            }
        }
        /// <summary>
        /// Value of a GPIO pin
        /// </summary>
        public override IoValue Value
        {
            // Refreshes the cache and compares the value word with IoValue.High; any other word
            // reads as Low.
            get
            {
                GPIOMessageMx51 pGpio = gpioM;

                // Read value from the driver
                byte[] buffer = ConvertGpioMtoBuffer(pGpio);
                if (hGPIO.ReadFile(buffer, buffer.Length) == -1)
                {
                    throw new Exception("[GPIO]ReadFile failed");
                }
                pGpio = this.ConvertBuffertoGpioM(buffer);
                this.gpioM = pGpio;

                if (pGpio.unValue == (uint)IoValue.High)
                {
                    return IoValue.High;
                }
                return IoValue.Low;
            }
            // Writes the level with WriteFile instead of the control codes, so no RELEASE is sent
            // and the configuration words go along unchanged. High is stored as 1 and Low as 0,
            // and any other value throws ArgumentException.
            set
            {
                GPIOMessageMx51 pGpio = gpioM;

                if (value == IoValue.High)
                {
                    pGpio.unValue = 1;
                }
                else if (value == IoValue.Low)
                {
                    pGpio.unValue = 0;
                }
                else
                {
                    throw new ArgumentException();
                }

                // Write value to the driver
                byte[] buffer = ConvertGpioMtoBuffer(pGpio);
                // On failure the cache keeps the old value, because it is updated only after the
                // write returns something other than -1.
                if (hGPIO.WriteFile(buffer, buffer.Length) == -1)
                {
                    throw new Exception("[GPIO]WriteFile failed");
                }
                this.gpioM = pGpio;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Wait() Blocking operation
        /// </summary>
        /// <returns>The number of bytes actually transferred between the driver and the calling process</returns>
        public override int Wait()
        {
            // Sends the cached message with the wait-for-interrupt code and returns the call's
            // result as it is, so a -1 reaches the caller rather than becoming an exception.
            GPIOMessageMx51 pGpio = gpioM;
            byte[] buffer = ConvertGpioMtoBuffer(pGpio);

            return hGPIO.DeviceIOControl_BytesRead(IOCTL_GPIO_WAIT_FOR_IRQ, ref buffer, ref buffer);
        }

        /// <summary>
        /// Polling operation
        /// </summary>
        /// <param name="value">The value expected</param>
        /// <param name="tries">Number of iterations</param>
        /// <param name="sleep">Time to wait between iterations</param>
        /// <returns>true if the value match before the iterations, false if not;</returns>
        public override bool Poll(IoValue value, uint tries, int sleep)
        {
            // Reads the pin up to tries times, refreshing the cache on each read, and returns true
            // on the first read whose value word equals the requested level. Every mismatch
            // sleeps, including the last, so tries 3 with sleep 10 costs three reads and 30 ms
            // before false. A tries of 0 returns false without touching the driver.
            GPIOMessageMx51 pGpio = gpioM;

            // int compared with uint widens both to long, so a large tries value cannot make the
            // comparison wrap.
            for (int i = 0; i < tries; i++)
            {
                // Read value from the driver
                byte[] buffer = ConvertGpioMtoBuffer(pGpio);
                if (hGPIO.ReadFile(buffer) == -1)
                {
                    throw new Exception("[GPIO]ReadFile failed");
                }
                pGpio = this.ConvertBuffertoGpioM(buffer);
                this.gpioM = pGpio;

                // Compares the raw word with the enum's number, whereas the Value getter maps
                // every word other than High to Low.
                if (pGpio.unValue == (uint)value)
                {
                    return true;
                }
                // Thread.Sleep takes milliseconds.
                System.Threading.Thread.Sleep(sleep);
            }

            return false;
        }
    
        /// <summary>
        /// Releases the GPIO configuration and releases any resources allocated to it
        /// </summary>
        /// <returns></returns>
        public bool Release()
        {
            // Sends only RELEASE for the cached message and leaves gpioM unchanged. It returns
            // true on success and throws on a -1 result, so false is never returned.
            GPIOMessageMx51 pGpio = gpioM;

            // Use IOCTL to send configuration
            byte[] buffer = ConvertGpioMtoBuffer(pGpio);
            if (hGPIO.DeviceIOControl_BytesRead(IOCTL_GPIO_RELEASE, ref buffer, buffer.Length, ref buffer, 0) == -1)
            {
                throw new Exception("[GPIO]DeviceIOControl IOCTL_GPIO_RELEASE failed");
            }
            return true;
        }
        #endregion
    }
}
