/*
 * Builds NDIS control codes for the physical netcard device type with any access, all using the
 * OutDirect method. Function numbers count upward from WINCE_IOCTL_START. The fields are static
 * and not readonly, and are computed once at type initialization, in declaration order.
 */
using System;
using System.Linq;

namespace Fentetor.Imported
{
    public static class NTDDNDIS
    {
        /// <summary>
        /// The request number is cast to int because CTL_CODE takes the function as int.
        /// </summary>
        public static UInt32 _NDIS_CONTROL_CODE(UInt32 request, MethodType method) { return (WINIOCTL_H.CTL_CODE(DeviceType.PhysicalNetcard, (int)request, method, AccessType.Any)); }


        /// <summary>
        /// Must stay first: static initializers run in textual order, so the codes below would read
        /// 0 if this were declared after them.
        /// </summary>
        public static UInt32 WINCE_IOCTL_START = (8);
        /// <summary>
        /// POWER_RESUME uses function 8; each following code adds one, ending with
        /// UNLOAD_RETAIL_LOGGER at 8 + 12 = 20. Changing WINCE_IOCTL_START at run time does not
        /// recompute these.
        /// </summary>
        public static UInt32 POWER_RESUME = _NDIS_CONTROL_CODE(WINCE_IOCTL_START, MethodType.OutDirect);
        public static UInt32 REGISTER_ADAPTER = _NDIS_CONTROL_CODE(WINCE_IOCTL_START + 1, MethodType.OutDirect);
        public static UInt32 DEREGISTER_ADAPTER = _NDIS_CONTROL_CODE(WINCE_IOCTL_START + 2, MethodType.OutDirect);
        public static UInt32 REBIND_ADAPTER = _NDIS_CONTROL_CODE(WINCE_IOCTL_START + 3, MethodType.OutDirect);
        public static UInt32 BIND_ADAPTER = _NDIS_CONTROL_CODE(WINCE_IOCTL_START + 4, MethodType.OutDirect);
        public static UInt32 UNBIND_ADAPTER = _NDIS_CONTROL_CODE(WINCE_IOCTL_START + 5, MethodType.OutDirect);
        public static UInt32 GET_ADAPTER_NAMES = _NDIS_CONTROL_CODE(WINCE_IOCTL_START + 6, MethodType.OutDirect);
        public static UInt32 GET_PROTOCOL_NAMES = _NDIS_CONTROL_CODE(WINCE_IOCTL_START + 7, MethodType.OutDirect);
        public static UInt32 ADAPTER_BINDINGS = _NDIS_CONTROL_CODE(WINCE_IOCTL_START + 8, MethodType.OutDirect);
        public static UInt32 LOAD_MINIPORT = _NDIS_CONTROL_CODE(WINCE_IOCTL_START + 9, MethodType.OutDirect);
        public static UInt32 GET_VERSION = _NDIS_CONTROL_CODE(WINCE_IOCTL_START + 10, MethodType.OutDirect);
        public static UInt32 LOAD_RETAIL_LOGGER = _NDIS_CONTROL_CODE(WINCE_IOCTL_START + 11, MethodType.OutDirect);
        public static UInt32 UNLOAD_RETAIL_LOGGER = _NDIS_CONTROL_CODE(WINCE_IOCTL_START + 12, MethodType.OutDirect);
    }
}
