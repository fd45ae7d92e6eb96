using System;
using System.Runtime.InteropServices;
using Fentetor.Imported;
using Xunit;

public class ImportedTests
{
    [Fact]
    public void ControlCodesPackTypeFunctionMethodAndAccess()
    {
        Assert.Equal(0x120800u, IOCTL_NDISUIO.IOCTL_NDISUIO_OPEN_DEVICE);
        Assert.Equal(0x120814u, IOCTL_NDISUIO.IOCTL_NDISUIO_SET_OID_VALUE);
        Assert.Equal(0x120830u, IOCTL_NDISUIO.IOCTL_NDISUIO_OPEN_DEVICE_EX);
        Assert.Equal(0x170022u, NTDDNDIS.POWER_RESUME);
        Assert.Equal(0x170052u, NTDDNDIS.UNLOAD_RETAIL_LOGGER);
        Assert.Equal(0x42008u, WINIOCTL_H.CTL_CODE(DeviceType.FILE_DEVICE_CONTROLLER, 2050, MethodType.METHOD_BUFFERED, AccessType.FILE_ANY_ACCESS));
    }

    [Fact]
    public void QueryOidBufferHoldsOidNameAndData()
    {
        NDISUIO_QUERY_OID q = new NDISUIO_QUERY_OID();
        q.Oid = 0x0D010101;
        Assert.Equal(0x0D010101u, q.Oid);
        q.pctDeviceName = "PCI\\E1001";
        Assert.Equal("PCI\\E1001", q.pctDeviceName);
        Assert.Equal("PCI\\E1001", Marshal.PtrToStringUni(new IntPtr(BitConverter.ToInt64(q.GetBytes(), 4))));   // as the driver reads it
        q.Data = new byte[] { 1, 2, 3 };
        Assert.Equal(new byte[] { 1, 2, 3 }, new[] { q.Data[0], q.Data[1], q.Data[2] });
        Assert.Equal(0x0D010101u, q.Oid);
    }
}
