/*
 * Builds the control codes for NDISUIO device requests by handing a function number to
 * WINIOCTL_H.CTL_CODE with the network device type. Every code here uses the buffered method and
 * any access, so only the function number tells them apart. Each property recomputes its code on
 * every read rather than caching it.
 */
using System;
using System.Linq;

namespace Fentetor.Imported
{
    public static class IOCTL_NDISUIO
    {
        /// <summary>
        /// All the properties below go through this helper, so a change to its device type moves
        /// every NDISUIO code at once.
        /// </summary>
        public static UInt32 NDISUIO_CTL_CODE(int Function, MethodType Method, AccessType Access) { return WINIOCTL_H.CTL_CODE(DeviceType.Network, Function, Method, Access); }

        /// <summary>
        /// Keep the function numbers unique, since two properties sharing one would produce the
        /// same control code.
        /// </summary>
        public static UInt32 IOCTL_NDISUIO_OPEN_DEVICE { get { return NDISUIO_CTL_CODE(0x200, MethodType.Buffered, AccessType.Any); } }
        public static UInt32 IOCTL_NDISUIO_QUERY_OID_VALUE { get { return NDISUIO_CTL_CODE(0x201, MethodType.Buffered, AccessType.Any); } }
        /// <summary>
        /// Listed out of numeric order: SET_OID_VALUE is 0x205, while 0x202 through 0x204 follow
        /// it.
        /// </summary>
        public static UInt32 IOCTL_NDISUIO_SET_OID_VALUE { get { return NDISUIO_CTL_CODE(0x205, MethodType.Buffered, AccessType.Any); } }
        public static UInt32 IOCTL_NDISUIO_SET_ETHER_TYPE { get { return NDISUIO_CTL_CODE(0x202, MethodType.Buffered, AccessType.Any); } }
        public static UInt32 IOCTL_NDISUIO_QUERY_BINDING { get { return NDISUIO_CTL_CODE(0x203, MethodType.Buffered, AccessType.Any); } }
        public static UInt32 IOCTL_NDISUIO_BIND_WAIT { get { return NDISUIO_CTL_CODE(0x204, MethodType.Buffered, AccessType.Any); } }
        public static UInt32 IOCTL_NDISUIO_OPEN_WRITE_DEVICE { get { return NDISUIO_CTL_CODE(0x206, MethodType.Buffered, AccessType.Any); } }
        public static UInt32 IOCTL_NDISUIO_REQUEST_NOTIFICATION { get { return NDISUIO_CTL_CODE(0x207, MethodType.Buffered, AccessType.Any); } }
        public static UInt32 IOCTL_NDISUIO_CANCEL_NOTIFICATION { get { return NDISUIO_CTL_CODE(0x208, MethodType.Buffered, AccessType.Any); } }
        public static UInt32 IOCTL_NDISUIO_NIC_STATISTICS { get { return NDISUIO_CTL_CODE(0x209, MethodType.Buffered, AccessType.Any); } }
        /// <summary>
        /// The name lacks the NDISUIO prefix, but the code is built the same way, from function
        /// 0x20A.
        /// </summary>
        public static UInt32 IOCTL_CANCEL_READ { get { return NDISUIO_CTL_CODE(0x20A, MethodType.Buffered, AccessType.Any); } }
        /// <summary>
        /// Jumps from 0x20A to 0x20C; no property here uses 0x20B.
        /// </summary>
        public static UInt32 IOCTL_NDISUIO_OPEN_DEVICE_EX { get { return NDISUIO_CTL_CODE(0x20C, MethodType.Buffered, AccessType.Any); } }

    }
}
