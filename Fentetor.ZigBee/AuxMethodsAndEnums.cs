/*
 * Converts unsigned 16-, 32- and 64-bit integers to and from byte arrays and fixed-width uppercase
 * hex strings, and declares byte, ushort and int enumerations for frame types, status codes,
 * serial settings and pin configurations. The array conversions in AuxMethods all read one static
 * byte-order setting. A value set through ByteOrderMode on any instance therefore changes every
 * later conversion on every instance. Under the same setting, each ToByte method and its matching
 * ByteTo method undo each other, while the ToByteString methods always write the most significant
 * byte first. Several enums mirror one another, either as device-side codes paired with real
 * values or as aliases for System.IO.Ports values.
 */
using System;
using System.IO.Ports;
using System.Text;
using System.Threading;

namespace Fentetor.ZigBee
{
    /// <summary>
    /// Holds no per-instance data: every instance reads and writes the static InternalByteOrder, so
    /// conversions made in one place follow whatever order another place last set.
    /// </summary>
    public class AuxMethods
    {
        /// <summary>
        /// Big_Endian puts the most significant byte at index 0 of an array; Little_Endian puts the
        /// least significant byte there.
        /// </summary>
        public enum ByteOrder { Big_Endian, Little_Endian } 

        // Internal use variables
        static ByteOrder InternalByteOrder = ByteOrder.Big_Endian;

        // Properties
        public ByteOrder ByteOrderMode
        {
            // Enum.IsDefined rejects a cast integer such as (ByteOrder)2, so the static field only
            // ever holds one of the two members; when the exception is thrown, the previous order
            // stays in effect.
            set
            {
                if (Enum.IsDefined(typeof(ByteOrder), value))
                    InternalByteOrder = value;
                else
                    throw new ArgumentOutOfRangeException("ByteOrderMode", "ByteOrderMode value was out of legal range.");
            }

            // Reads the shared static field, so the result reflects the last set made through any
            // instance, or Big_Endian if no set has been made.
            get { return InternalByteOrder; }
        }

        // Methods

        // 64-bit (ulong) -> byte[]
        public byte[] UlongToByte(ulong UlongData)
        {
            byte[] ReturnByteArray = new byte[8];

            if (InternalByteOrder == ByteOrder.Big_Endian)
            {
                for (int i = 0; i < 8; i++)
                {
                    // Byte i takes bits 63-8i down to 56-8i, because the cast keeps only the low
                    // eight bits after the shift; 0x0102030405060708 yields {0x01,0x02,...,0x08}.
                    ReturnByteArray[i] = (byte)(UlongData >> (56 - (i * 8)));
                }

            }
            else
            {
                for (int i = 0; i < 8; i++)
                {
                    // Index 0 holds the lowest byte here, so 0x0102030405060708 yields
                    // {0x08,0x07,...,0x01}.
                    ReturnByteArray[i] = (byte)(UlongData >> (i * 8));
                }
            }

            return (ReturnByteArray);
        }

        // 64-bit (ulong) -> string representation of byte[]
        public string UlongToByteString(ulong UlongData)
        {
            // 0x0000000040413FF5 -> "0000000040413FF5"
            StringBuilder ReturnString = new StringBuilder(16);
            for (int i = 0; i < 8; i++)
            {
                // Ignores ByteOrderMode and always emits the high byte first.
                // Convert.ToString(byte, 16) gives lowercase digits with no leading zero, so 0x0F
                // becomes "f", PadLeft makes it "0f", and the ToUpper on return gives "0F". Each
                // byte therefore adds exactly two characters, sixteen in all.
                ReturnString.Append(Convert.ToString((byte)(UlongData >> (56 - (i * 8))), 16).PadLeft(2, '0'));
            }
            return (ReturnString.ToString().ToUpper());
        }

        // byte[] -> 64-bit (ulong)
        public ulong ByteToUlong(byte[] ByteArray)
        {
            // Check if ByteArray is greater than 8 bytes
            if (ByteArray.Length > 8)
                throw new ArgumentOutOfRangeException("ByteArray", "ByteArray exceeds 8 bytes.");

            // Add padding if ByteArray is less than 8 bytes
            if (ByteArray.Length < 8)
            {
                // A shorter array is right-aligned (big-endian) or left-aligned (little-endian) into
                // eight zero bytes. An empty array gives 0,
                // and a null array throws on the Length check above.
                byte[] PaddedByteArray = new byte[8];
                // For example, big-endian {0x12,0x34} becomes {0,0,0,0,0,0,0x12,0x34} and converts
                // to 0x1234; little-endian it becomes {0x12,0x34,0,0,0,0,0,0}, 0x3412.
                Array.Copy(ByteArray, 0, PaddedByteArray, InternalByteOrder == ByteOrder.Big_Endian ? 8 - ByteArray.Length : 0, ByteArray.Length);
                ByteArray = PaddedByteArray;
            }

            // Builds the top and bottom 32 bits separately with int arithmetic. Shifting a byte of
            // 0x80 or more left by 24 makes the int negative. In the high half, the resulting sign
            // extension is pushed out by << 32. The low half is cast to uint first, so it cannot
            // sign-extend into the high 32 bits when OR-ed. Big-endian
            // {0,0,0,0,0x40,0x41,0x3F,0xF5} gives 0x0000000040413FF5. In little-endian order,
            // bytes 4 to 7 form the high half instead and byte 0 is least significant.
            if (InternalByteOrder == ByteOrder.Big_Endian)
                return (((ulong)((ByteArray[3]) | (ByteArray[2] << 8) | (ByteArray[1] << 16) | (ByteArray[0] << 24)) << 32) | (uint)((ByteArray[7]) | (ByteArray[6] << 8) | (ByteArray[5] << 16) | (ByteArray[4] << 24)));
            else
                return (((ulong)((ByteArray[4]) | (ByteArray[5] << 8) | (ByteArray[6] << 16) | (ByteArray[7] << 24)) << 32) | (uint)((ByteArray[0]) | (ByteArray[1] << 8) | (ByteArray[2] << 16) | (ByteArray[3] << 24)));
        }

        // 32-bit (uint) -> byte[]   
        public byte[] UintToByte(uint UintData)
        {
            byte[] ReturnByteArray = new byte[4];

            if (InternalByteOrder == ByteOrder.Big_Endian)
            {
                for (int i = 0; i < 4; i++)
                {
                    // Shifts of 24, 16, 8 and 0 put the most significant byte first: 0x40413FF5
                    // gives {0x40,0x41,0x3F,0xF5}.
                    ReturnByteArray[i] = (byte)(UintData >> (24 - (i * 8)));
                }

            }
            else
            {
                for (int i = 0; i < 4; i++)
                {
                    // Shifts of 0, 8, 16 and 24 give {0xF5,0x3F,0x41,0x40} for the same value.
                    ReturnByteArray[i] = (byte)(UintData >> (i * 8));
                }
            }

            return (ReturnByteArray);
        }

        // 32-bit (uint) -> string representation of byte[]
        public string UintToByteString(uint UintData)
        {
            // 0x40413FF5 -> "40413FF5"
            StringBuilder ReturnString = new StringBuilder(8);
            for (int i = 0; i < 4; i++)
            {
                // Same two-digit padding as the 64-bit version, always high byte first, so
                // 0x0000000A gives "0000000A" rather than "A".
                ReturnString.Append(Convert.ToString((byte)(UintData >> (24 - (i * 8))), 16).PadLeft(2, '0'));
            }
            return (ReturnString.ToString().ToUpper());
        }

        // byte[] -> 32-bit (uint)
        public uint ByteToUint(byte[] ByteArray)
        {		
			// Check if ByteArray is greater than 4 bytes
            if(ByteArray.Length > 4)
                throw new ArgumentOutOfRangeException("ByteArray", "ByteArray exceeds 4 bytes.");

			// Add padding if ByteArray is less than 4 bytes
            if (ByteArray.Length < 4)
            {
                // A shorter array is right-aligned (big-endian) or left-aligned (little-endian) into
                // four zero bytes, so {0x3F,0xF5} gives 0x00003FF5 or 0x0000F53F. An empty array gives 0.
                byte[] PaddedByteArray = new byte[4];
                Array.Copy(ByteArray, 0, PaddedByteArray, InternalByteOrder == ByteOrder.Big_Endian ? 4 - ByteArray.Length : 0, ByteArray.Length);
                ByteArray = PaddedByteArray;
            }

            // The uint cast is applied after each int shift. A first byte of 0x80 or more makes
            // ByteArray[0] << 24 negative, and in the default unchecked context the cast keeps the
            // same 32 bits, so big-endian {0xFF,0,0,0} gives 0xFF000000.
            if (InternalByteOrder == ByteOrder.Big_Endian)
                return ((uint)(ByteArray[3]) | (uint)(ByteArray[2] << 8) | (uint)(ByteArray[1] << 16) | (uint)(ByteArray[0] << 24));
            else
                return ((uint)(ByteArray[0]) | (uint)(ByteArray[1] << 8) | (uint)(ByteArray[2] << 16) | (uint)(ByteArray[3] << 24));
        }

        // 16-bit (ushort) -> byte[]
        public byte[] UshortToByte(ushort UshortData)
        {
            byte[] ReturnByteArray = new byte[2];

            if (InternalByteOrder == ByteOrder.Big_Endian)
            {
                for (int i = 0; i < 2; i++)
                {
                    // Shifts of 8 then 0 give {0x3F,0x1F} for 0x3F1F; the loop in the
                    // little-endian branch gives {0x1F,0x3F}.
                    ReturnByteArray[i] = (byte)(UshortData >> (8 - (i * 8)));
                }

            }
            else
            {
                for (int i = 0; i < 2; i++)
                {
                    ReturnByteArray[i] = (byte)(UshortData >> (i * 8));
                }

            }

            return (ReturnByteArray);
        }

        // 16-bit (ushort) -> string representation of byte[]
        public string UshortToByteString(ushort UshortData)
        {
            // 0x3F1F -> "3F1F"
            StringBuilder ReturnString = new StringBuilder(4);
            for (int i = 0; i < 2; i++)
            {
                // Same two-digit padding as the wider string methods, always high byte first
                // regardless of ByteOrderMode.
                ReturnString.Append(Convert.ToString((byte)(UshortData >> (8 - (i * 8))), 16).PadLeft(2, '0'));
            }
            return (ReturnString.ToString().ToUpper());
        }

        // byte[] -> 16-bit (ushort)
        public ushort ByteToUshort(byte[] ByteArray)
        {

            // Check if ByteArray is greater than 2 bytes
            if (ByteArray.Length > 2)
                throw new ArgumentOutOfRangeException("ByteArray", "ByteArray exceeds 2 bytes.");

            // Add padding if ByteArray is less than 2 bytes
            if (ByteArray.Length < 2)
            {
                // A one-byte array is right-aligned (big-endian) or left-aligned (little-endian), so
                // {0x1F} gives 0x001F either way. An empty array gives 0.
                byte[] PaddedByteArray = new byte[2];
                Array.Copy(ByteArray, 0, PaddedByteArray, InternalByteOrder == ByteOrder.Big_Endian ? 2 - ByteArray.Length : 0, ByteArray.Length);
                ByteArray = PaddedByteArray;
            }

            // The two bytes are combined as an int and cast to ushort, so {0x3F,0x1F} gives 0x3F1F
            // big-endian and 0x1F3F little-endian.
            if (InternalByteOrder == ByteOrder.Big_Endian)
                return ((ushort)((ByteArray[1]) | (ByteArray[0] << 8)));
            else
                return ((ushort)((ByteArray[0]) | (ByteArray[1] << 8)));
        }
    }// end of AuxMethods

    /// <summary>
    /// The byte underlying type lets each member cast straight to the single byte value it names.
    /// </summary>
    public enum Escape_Characters : byte
    {
        XOn = 0x11,
        XOff = 0x13,
        Escape = 0x7D,
        FrameDelimiter = 0x7E
    }



    // AT Response Enums

    public enum XBee_BaudRate : byte
    {
        /// <summary>
        /// These are device-side index codes, not rates: _9600 is 0x03. They follow the same order
        /// as BaudRateEnum, whose members hold the rate itself, so converting between the two has
        /// to go by name or position, not by casting the value.
        /// </summary>
        _1200    = 0x00,
        _2400    = 0x01,
        _4800    = 0x02,
        _9600    = 0x03,
        _19200   = 0x04,
        _38400   = 0x05,
        _57600   = 0x06,
        _115200  = 0x07
    };
 
    /// <summary>
    /// Numbers differ from ParityEnum for the same name: Even is 0x01 here, but
    /// System.IO.Ports.Parity has Odd as 1 and Even as 2, so a direct numeric cast between the two
    /// enums swaps Even and Odd; None and Mark agree.
    /// </summary>
    public enum XBee_Parity : byte
    {
        None  = 0x00,
        Even  = 0x01,
        Odd   = 0x02,
        Mark  = 0x03
    };

    // General Enums

    public enum Firmware : ushort
    {
        /// <summary>
        /// Each value sets only the high byte, leaving the low byte zero.
        /// </summary>
        ZNet  = 0x1000,
        ZB    = 0x2000
    };

    public enum ModuleType : ushort
    {
        /// <summary>
        /// Codes run without gaps from Unspecified at 0x0000 to 0x0007.
        /// </summary>
        Unspecified   = 0x0000,
        XBee_802154   = 0x0001,
        XBee_ZNet25   = 0x0002,
        XBee_ZB       = 0x0003,
        XBee_FentetorMesh900  = 0x0004,
        XBee_FentetorMesh24  = 0x0005,
        XBee_868  = 0x0006,
        XBee_DP900 = 0x0007
    }

    public enum ProductType : ushort
    {
        /// <summary>
        /// Unspecified is 0x0000 and the named products run without gaps from 0x0001 to 0x0016.
        /// </summary>
        Unspecified           = 0x0000,
        ConnectPort_X8        = 0x0001,
        ConnectPort_X4        = 0x0002,
        ConnectPort_X2        = 0x0003,
        Commissioning_Tool    = 0x0004,
        XBee_RS232_Adapter    = 0x0005,
        XBee_RS485_Adapter    = 0x0006,
        XBee_Sensor_Adapter   = 0x0007,
        XBee_Wall_Router      = 0x0008,
        XBee_RS232_PH         = 0x0009,
        XBee_DIO_Adapter      = 0x000A,
        XBee_AIO_Adapter      = 0x000B,
        XStick                = 0x000C,
        XBee_Sensor_LTH       = 0x000D,
        XBee_Sensor_LT        = 0x000E,
        XBee_rpm_SmartPlug    = 0x000F,
        XBee_USB_Dongle       = 0x0010,
        XBee_Large_Display    = 0x0011,
        XBee_Small_Display    = 0x0012,
        ConnectPort_HCG       = 0x0013,
        Embedded_Gateway      = 0x0014,
        ConnectPort_X3        = 0x0015,
        NET_OS_Device         = 0x0016
    }

    public enum Node_Type : byte
    {
        Coordinator = 0x00,
        Router      = 0x01,
        End_Device  = 0x02
    }

    /// <summary>
    /// Address_And_Route_Discovery (0x03) equals Address_Discovery (0x01) OR-ed with
    /// Route_Discovery (0x02).
    /// </summary>
    public enum Discovery : byte
    {
        No_Discovery_Overhead         = 0x00,
        Address_Discovery             = 0x01,
        Route_Discovery               = 0x02,
        Address_And_Route_Discovery   = 0x03
    }

    /// <summary>
    /// Only Success is zero; every other member is a nonzero failure code. Casting a byte not
    /// listed here gives an unnamed enum value rather than an exception.
    /// </summary>
    public enum Delivery : byte
    {
        Success                       = 0x00,
        CCA_Failure                   = 0x02,
        Invalid_Destination_Endpoint  = 0x15,
        Network_ACK_Failure           = 0x21,
        Not_Joined_To_Network         = 0x22,
        Self_Addressed                = 0x23,
        Address_Not_Found             = 0x24,
        Route_Not_Found               = 0x25,
        Data_Too_Large                = 0x74
    }

    /// <summary>
    /// Every request frame sits below 0x80 and every received or response frame at 0x88 and above.
    /// The AT pairs differ only in that top bit: AT_Cmd_Req 0x08 and AT_Cmd_Rsp 0x88,
    /// Remote_AT_Cmd_Req 0x17 and Remote_AT_Cmd_Rsp 0x97.
    /// </summary>
    public enum Frame_Type : byte
    {
        AT_Cmd_Req          = 0x08,
        AT_Cmd_Queue_Req    = 0x09,
        Tx_Req              = 0x10,
        Explicit_Tx_Req     = 0x11,
        Remote_AT_Cmd_Req   = 0x17,
        Source_Route        = 0x21,
        AT_Cmd_Rsp          = 0x88,
        Modem_Status        = 0x8A,
        Tx_Status           = 0x8B,
        Rx_Packet           = 0x90,
        Explicit_Rx_Packet  = 0x91,
        IO_Sample         = 0x92,
        Sensor_Sample       = 0x94,
        Node_Ident          = 0x95,
        Remote_AT_Cmd_Rsp   = 0x97,
        Firmware_Update_Status   = 0xA0,
        Route_Record        = 0xA1
    }

    /// <summary>
    /// Each response equals its request with bit 0x8000 set, as with Bind_Req 0x0021 and Bind_Rsp
    /// 0x8021. Device_Annce has no response member, and User_Desc_Set pairs with User_Desc_Conf at
    /// 0x8014.
    /// </summary>
    public enum ZDP_Type : ushort
    {
        // Requests
        NWK_Addr_Req                        = 0x0000,
        IEEE_Addr_Req                       = 0x0001,
        Node_Desc_Req                       = 0x0002,
        Power_Desc_Req                      = 0x0003,
        Simple_Desc_Req                     = 0x0004,
        Active_EP_Req                       = 0x0005,
        Match_Desc_Req                      = 0x0006,
        Complex_Desc_Req                    = 0x0010,
        User_Desc_Req                       = 0x0011,
        Discovery_Cache_Req                 = 0x0012,
        Device_Annce                        = 0x0013,
        User_Desc_Set                       = 0x0014,
        System_Server_Discovery_Req         = 0x0015,
        Discovery_store_Req                 = 0x0016,
        Node_Desc_Store_Req                 = 0x0017,
        Power_Desc_Store_Req                = 0x0018,
        Active_EP_Store_Req                 = 0x0019,
        Simple_Desc_Store_Req               = 0x001a,
        Remove_Node_Cache_Req               = 0x001b,
        Find_Node_Cache_Req                 = 0x001c,
        Extended_Simple_Desc_Req            = 0x001d,
        Extended_Active_EP_Req              = 0x001e,
        End_Device_Bind_Req                 = 0x0020,
        Bind_Req                            = 0x0021,
        Unbind_Req                          = 0x0022,
        Bind_Register_Req                   = 0x0023,
        Replace_Device_Req                  = 0x0024,
        Store_Bkup_Bind_Entry_Req           = 0x0025,
        Remove_Bkup_Bind_Entry_Req          = 0x0026,
        Backup_Bind_Table_Req               = 0x0027,
        Recover_Bind_Table_Req              = 0x0028,
        Backup_Source_Bind_Req              = 0x0029,
        Recover_Source_Bind_Req             = 0x002a,
        Mgmt_NWK_Disc_Req                   = 0x0030,
        Mgmt_Lqi_Req                        = 0x0031,
        Mgmt_Rtg_Req                        = 0x0032,
        Mgmt_Bind_Req                       = 0x0033,
        Mgmt_Leave_Req                      = 0x0034,
        Mgmt_Direct_Join_Req                = 0x0035,
        Mgmt_Permit_Joining_Req             = 0x0036,
        Mgmt_Cache_Req                      = 0x0037,
        Mgmt_NWK_Update_Req                 = 0x0038,

        // Responses
        NWK_Addr_Rsp                        = 0x8000,
        IEEE_Addr_Rsp                       = 0x8001,
        Node_Desc_Rsp                       = 0x8002,
        Power_Desc_Rsp                      = 0x8003,
        Simple_Desc_Rsp                     = 0x8004,
        Active_EP_Rsp                       = 0x8005,
        Match_Desc_Rsp                      = 0x8006,
        Complex_Desc_Rsp                    = 0x8010,
        User_Desc_Rsp                       = 0x8011,
        Discovery_Cache_Rsp                 = 0x8012,
        User_Desc_Conf                      = 0x8014,
        System_Server_Discovery_Rsp         = 0x8015,
        Discovery_store_Rsp                 = 0x8016,
        Node_Desc_Store_Rsp                 = 0x8017,
        Power_Desc_Store_Rsp                = 0x8018,
        Active_EP_Store_Rsp                 = 0x8019,
        Simple_Desc_Store_Rsp               = 0x801A,
        Remove_Node_Cache_Rsp               = 0x801B,
        Find_Node_Cache_Rsp                 = 0x801C,
        Extended_Simple_Desc_Rsp            = 0x801D,
        Extended_Active_EP_Rsp              = 0x801E,
        End_Device_Bind_Rsp                 = 0x8020,
        Bind_Rsp                            = 0x8021,
        Unbind_Rsp                          = 0x8022,
        Bind_Register_Rsp                   = 0x8023,
        Replace_Device_Rsp                  = 0x8024,
        Store_Bkup_Bind_Entry_Rsp           = 0x8025,
        Remove_Bkup_Bind_Entry_Rsp          = 0x8026,
        Backup_Bind_Table_Rsp               = 0x8027,
        Recover_Bind_Table_Rsp              = 0x8028,
        Backup_Source_Bind_Rsp              = 0x8029,
        Recover_Source_Bind_Rsp             = 0x802A,
        Mgmt_NWK_Disc_Rsp                   = 0x8030,
        Mgmt_Lqi_Rsp                        = 0x8031,
        Mgmt_Rtg_Rsp                        = 0x8032,
        Mgmt_Bind_Rsp                       = 0x8033,
        Mgmt_Leave_Rsp                      = 0x8034,
        Mgmt_Direct_Join_Rsp                = 0x8035,
        Mgmt_Permit_Joining_Rsp             = 0x8036,
        Mgmt_Cache_Rsp                      = 0x8037,
        Mgmt_NWK_Update_Rsp                 = 0x8038
    }

    /// <summary>
    /// Success is 0x00 and every error code is 0x80 or higher; 0x87 has no member, so
    /// Enum.IsDefined returns false for it.
    /// </summary>
    public enum ZDP_Status : byte
    {
        Success                 = 0x00,
        Inv_Req_Type            = 0x80,
        Device_Not_Found        = 0x81,
        Invalid_EP              = 0x82,
        Not_Active              = 0x83,
        Not_Supported           = 0x84,
        Timeout                 = 0x85,
        No_Match                = 0x86,
        No_Entry                = 0x88,
        No_Descriptor           = 0x89,
        Insufficient_Space      = 0x8a,
        Not_Permitted           = 0x8b,
        Table_Full              = 0x8c,
        Not_Authorized          = 0x8d
    }

    public enum Status_Rsp : byte
    {
        /// <summary>
        /// Ok is zero; each nonzero member reports a failure.
        /// </summary>
        Ok                 = 0x00,
        Error              = 0x01,
        Invalid_Command    = 0x02,
        Invalid_Parameter  = 0x03
    }


    /// <summary>
    /// Members are not in numeric order: the 0x21 to 0x2B codes are listed between 0xAF and 0xFF,
    /// so the listing order says nothing about the values.
    /// </summary>
    public enum Association_Indications : byte
    {
        Successful_completion = 0x00,
        Attempted_to_join_a_device_that_did_not_respond = 0xAB,
        Network_security_key_received_unsecured = 0xAC,
        Network_security_key_not_received = 0xAD,
        Joining_device_does_not_have_the_right_preconfigured_link_key = 0xAF,
        Scan_found_no_PANs = 0x21,
        Scan_found_no_valid_PANs_based_on_current_Scan_Channels_and_Extended_PAN_ID_settings = 0x22,
        Node_Join_Time_expired = 0x23,
        Node_Joining_attempt_failed = 0x27,
        Coordinator_Start_attempt_failed = 0x2a,
        Scanning_for_a_Parent = 0xff,
        Checking_for_an_existing_coordinator = 0x2b
    }

    public enum Modem_Status : byte
    {
        /// <summary>
        /// Codes run without gaps from 0x00 to 0x06.
        /// </summary>
        Hardware_Reset                  = 0x00,
        Watchdog_Reset                  = 0x01,
        Associated                      = 0x02,
        Disassociated                   = 0x03,
        Synchronization_Lost            = 0x04,
        Coordinator_Realignment         = 0x05,
        Coordinator_Started             = 0x06,
    }

    public enum Nwk_Rst_Options : byte
    {
        Node                            = 0x00,
        All_Nodes                       = 0x01
    }

    /// <summary>
    /// Unlike most enums here, this one has int as its underlying type.
    /// </summary>
    public enum Frame_Id_Mode : int
    {
        Autoincrement = 0x00,
        Random = 0x01,
        Constant = 0x02
    }

    /// <summary>
    /// The two values are distinct single bits, so both can be set at once as 0x03. Without a Flags
    /// attribute, ToString of 0x03 gives "3" rather than both names. A value of 0 has no member.
    /// </summary>
    public enum Rx_Options : byte
    {
        Packet_Acknowledged = 0x01,
        Broadcast_Packet = 0x02,
    }

    public enum Hardware : ushort
    {
        /// <summary>
        /// Each value sets only the high byte, leaving the low byte zero.
        /// </summary>
        XBee = 0x1900,
        XBee_PRO = 0x1A00,
    }

    public enum API_Mode : byte
    {
        /// <summary>
        /// Values match OperationModeEnum.API (1) and API_With_Escaped (2), so a numeric cast
        /// between the two enums keeps the meaning; Transparent at 0 has no counterpart here.
        /// </summary>
        Enabled = 0x01,
        Enabled_With_Escaped = 0x02
    }

    public enum Bootloader_Type : byte
    {
        Acknowledged = 0x06,
        No_Acknowledged = 0x15,
        No_Mac_Acknowledged = 0x40,
        Query = 0x51,
        Query_Rsp = 0x52,
    }

    public enum BaudRateEnum : int
    {
        /// <summary>
        /// Each value is the rate itself in bits per second, so (int)BaudRateEnum._9600 is 9600 and
        /// can be assigned wherever a numeric rate is expected, such as SerialPort.BaudRate.
        /// </summary>
        _1200 = 1200,
        _2400 = 2400,
        _4800 = 4800,
        _9600 = 9600, 
        _19200 = 19200, 
        _38400 = 38400, 
        _57600 = 57600,
        _115200 = 115200
    }

    public enum HandshakeEnum : int
    {
        /// <summary>
        /// Values are taken from System.IO.Ports.Handshake, so (Handshake)(int)value yields the
        /// matching framework member; only the names differ.
        /// </summary>
        None = (int)System.IO.Ports.Handshake.None,
        Request_To_Send = (int)System.IO.Ports.Handshake.RequestToSend,
        Request_To_Send_XOn_XOff = (int)System.IO.Ports.Handshake.RequestToSendXOnXOff,
        XOn_XOff = (int)System.IO.Ports.Handshake.XOnXOff
    }

    public enum ParityEnum : int
    {
        /// <summary>
        /// Values are taken from System.IO.Ports.Parity, so a cast back gives the framework member;
        /// Space has no member here.
        /// </summary>
        None = (int)System.IO.Ports.Parity.None,
        Even = (int)System.IO.Ports.Parity.Even,
        Odd = (int)System.IO.Ports.Parity.Odd,
        Mark = (int)System.IO.Ports.Parity.Mark
    }

    public enum OperationModeEnum : byte
    {
        /// <summary>
        /// Transparent is 0 and the two API modes reuse the API_Mode numbers.
        /// </summary>
        Transparent = 0x00,
        API = 0x01,
        API_With_Escaped = 0x02
    }

    public enum Scan_Times : byte
    {
        /// <summary>
        /// Each step doubles the time: code n is 15.36 ms times 2 to the power n, so 0x03 gives
        /// 15.36 × 8 = 122.88 ms. The underscore inside a name stands where the decimal point would
        /// be.
        /// </summary>
        _15_36ms   = 0x00,
        _30_72ms   = 0x01,
        _61_44ms   = 0x02,
        _122_88ms  = 0x03,
        _245_76ms  = 0x04,
        _491_52ms  = 0x05, 
        _983_04ms  = 0x06, 
        _1966_08ms = 0x07
    }

    public enum Sleep_Mode : byte
    {
        /// <summary>
        /// Codes 0x02 and 0x03 have no member; Cyclic_Sleep_Pin_Wake (0x05) is Cyclic_Sleep (0x04)
        /// with the 0x01 bit of Pin_Sleep also set.
        /// </summary>
        Disabled                 = 0x00,
        Pin_Sleep                = 0x01,
        Cyclic_Sleep             = 0x04,
        Cyclic_Sleep_Pin_Wake    = 0x05
    }

    public enum DIO4 : byte
    {
        /// <summary>
        /// The pin enums share one code set: 0x00 is Disabled or Unmonitored, 0x03 digital input,
        /// and 0x04 and 0x05 output low and high. 0x01 is a pin-specific function and 0x02 analog
        /// input, each present only where declared.
        /// </summary>
        Disabled = 0x00,
        Digital_Input = 0x03,
        Digital_Output_Low = 0x04,
        Digital_Output_High = 0x05,
    }

    public enum DIO5 : byte
    {
        Disabled = 0x00,
        /// <summary>
        /// Associated_LED takes the pin-specific 0x01 slot.
        /// </summary>
        Associated_LED = 0x01,
        Digital_Input = 0x03,
        Digital_Output_Low = 0x04,
        Digital_Output_High = 0x05,
    }

    public enum DIO6 : byte
    {
        Disabled = 0x00,
        /// <summary>
        /// RTS_Flow_Control takes the 0x01 slot on this pin.
        /// </summary>
        RTS_Flow_Control = 0x01,
        Digital_Input = 0x03,
        Digital_Output_Low = 0x04,
        Digital_Output_High = 0x05,
    }

    public enum DIO7 : byte
    {
        Disabled = 0x00,
        /// <summary>
        /// This is the only pin enum going past 0x05, with RS485_Low and RS485_High at 0x06 and
        /// 0x07.
        /// </summary>
        CTS_Flow_Control = 0x01,
        Digital_Input = 0x03,
        Digital_Output_Low = 0x04,
        Digital_Output_High = 0x05,
        RS485_Low = 0x06, 
        RS485_High = 0x07 

    }

    public enum DIO8 : byte
    {
        /// <summary>
        /// Only the shared codes, with no 0x01 or 0x02 member.
        /// </summary>
        Disabled = 0x00,
        Digital_Input = 0x03,
        Digital_Output_Low = 0x04,
        Digital_Output_High = 0x05,
    }

    public enum DIO11 : byte
    {
        /// <summary>
        /// Code 0x00 is named Unmonitored here and in DIO12, where the other pin enums call it
        /// Disabled; the number is the same.
        /// </summary>
        Unmonitored = 0x00,
        Digital_Input = 0x03,
        Digital_Output_Low = 0x04,
        Digital_Output_High = 0x05,
    }

    public enum DIO12 : byte
    {
        Unmonitored = 0x00,
        Digital_Input = 0x03,
        Digital_Output_Low = 0x04,
        Digital_Output_High = 0x05,
    }

    public enum DIO13 : byte
    {
        /// <summary>
        /// Only the shared codes, with no 0x01 or 0x02 member.
        /// </summary>
        Disabled = 0x00,
        Digital_Input = 0x03,
        Digital_Output_Low = 0x04,
        Digital_Output_High = 0x05,
    }

    public enum AD0DIO0 : byte
    {
        Disabled = 0x00,
        /// <summary>
        /// This is the only pin enum that names every code from 0x00 to 0x05.
        /// </summary>
        Commissioning_Button = 0x01,
        Analog_Input = 0x02,
        Digital_Input = 0x03,
        Digital_Output_Low = 0x04,
        Digital_Output_High = 0x05,
    }

    public enum AD1DIO1 : byte
    {
        Disabled = 0x00,
        /// <summary>
        /// Analog pins AD1 to AD3 have Analog_Input at 0x02 but no 0x01 member.
        /// </summary>
        Analog_Input = 0x02,
        Digital_Input = 0x03,
        Digital_Output_Low = 0x04,
        Digital_Output_High = 0x05,
    }

    public enum AD2DIO2 : byte
    {
        Disabled = 0x00,
        Analog_Input = 0x02,
        Digital_Input = 0x03,
        Digital_Output_Low = 0x04,
        Digital_Output_High = 0x05,
    }

    public enum AD3DIO3 : byte
    {
        Disabled = 0x00,
        Analog_Input = 0x02,
        Digital_Input = 0x03,
        Digital_Output_Low = 0x04,
        Digital_Output_High = 0x05,
    }

    public enum PWM0 : byte
    {
        Disabled = 0x00,
        /// <summary>
        /// RSSI_PWM takes the 0x01 slot on this pin.
        /// </summary>
        RSSI_PWM = 0x01,
        Digital_Input = 0x03,
        Digital_Output_Low = 0x04,
        Digital_Output_High = 0x05,
    }

    public enum Sensor_Type : byte
    {
        /// <summary>
        /// No member is zero, so default(Sensor_Type) is an unnamed value; Water_Present at 0x60
        /// stands apart from the two low codes.
        /// </summary>
        AD = 0x01,
        Temperature = 0x02,
        Water_Present = 0x60
    }

    public enum Source_Event : byte
    {
        /// <summary>
        /// Codes run from 0x01 to 0x03 with no zero member, so default(Source_Event) has no name.
        /// </summary>
        Push_Button_Event = 0x01,
        Joining_Event = 0x02,
        Power_Cycle_Event = 0x03
    }

}
