using System;

namespace Fentetor.Imported
{
    /// <summary>
    /// Device types of the I/O control codes.
    /// </summary>
    public enum DeviceType : uint
    {
        FILE_DEVICE_CONTROLLER = 0x04,
        Network = 0x12,
        PhysicalNetcard = 0x17
    }

    /// <summary>
    /// Transfer methods of the I/O control codes; both spellings the callers use name one value.
    /// </summary>
    public enum MethodType : uint
    {
        METHOD_BUFFERED = 0,
        Buffered = METHOD_BUFFERED,
        OutDirect = 2
    }

    /// <summary>
    /// Access rights of the I/O control codes; both spellings the callers use name one value.
    /// </summary>
    public enum AccessType : uint
    {
        FILE_ANY_ACCESS = 0,
        Any = FILE_ANY_ACCESS
    }

    public static class WINIOCTL_H
    {
        /// <summary>
        /// Packs an I/O control code: device type in bits 16-31, access in 14-15, function in 2-13
        /// and transfer method in 0-1.
        /// </summary>
        public static UInt32 CTL_CODE(DeviceType DeviceType, int Function, MethodType Method, AccessType Access)
        {
            return ((uint)DeviceType << 16) | ((uint)Access << 14) | ((uint)Function << 2) | (uint)Method;
        }
    }
}
