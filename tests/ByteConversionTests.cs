/*
 * Checks that two byte-conversion helpers turn integers into byte arrays and back, big-endian by
 * default and little-endian once ByteOrderMode is switched, and that their hex strings keep
 * most-significant-first digits either way. Each test flips the mode on its own instance and puts
 * it back in a finally block, so a failing assert still leaves big-endian for the rest of the
 * collection.
 */
using Fentetor.ZigBee;
using Xunit;

// The byte order is a static field the manager relies on (big-endian), so these run alone and restore it.
[CollectionDefinition("ByteOrder", DisableParallelization = true)]
public class ByteOrderCollection { }

[Collection("ByteOrder")]
public class ByteConversionTests
{
    [Fact]
    public void HelperMethodsConvertInBothByteOrders()
    {
        HelperMethods h = new HelperMethods();
        try
        {
            // Big-endian puts the most significant byte first, so 0x88 ends the array.
            Assert.Equal(new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x88 }, h.UlongToByte(0x0102030405060788UL));
            Assert.Equal(0x1234UL, h.ByteToUlong(new byte[] { 0x12, 0x34 }));
            // A short input is read as the low-order bytes: one byte 0xF5 gives 0xF5, and two
            // bytes 0x12 0x34 give 0x1234.
            Assert.Equal(0xF5u, h.ByteToUint(new byte[] { 0xF5 }));
            Assert.Equal((ushort)0x1F, h.ByteToUshort(new byte[] { 0x1F }));
            h.ByteOrderMode = HelperMethods.ByteOrderEnum.Little_Endian;
            Assert.Equal(new byte[] { 0x88, 0x07, 0x06, 0x05, 0x04, 0x03, 0x02, 0x01 }, h.UlongToByte(0x0102030405060788UL));
            Assert.Equal(0x0102030405060788UL, h.ByteToUlong(h.UlongToByte(0x0102030405060788UL)));
            Assert.Equal(new byte[] { 0xF5, 0x3F, 0x41, 0x80 }, h.UintToByte(0x80413FF5u));
            Assert.Equal(new byte[] { 0x1F, 0x3F }, h.UshortToByte(0x3F1F));
            // The same two bytes read little-endian make 0x12 the low byte, so the value is
            // 0x3412.
            Assert.Equal(0x3412UL, h.ByteToUlong(new byte[] { 0x12, 0x34 }));
            Assert.Equal(0xF53Fu, h.ByteToUint(new byte[] { 0x3F, 0xF5 }));
            Assert.Equal((ushort)0x1F, h.ByteToUshort(new byte[] { 0x1F }));
            // Even in little-endian mode the hex string is padded to 16 digits and written most
            // significant digit first.
            Assert.Equal("0000000000001A2B", h.UlongToByteString(0x1A2B));
        }
        finally { h.ByteOrderMode = HelperMethods.ByteOrderEnum.Big_Endian; }
    }

    [Fact]
    public void AuxMethodsConvertInBothByteOrders()
    {
        AuxMethods a = new AuxMethods();
        try
        {
            Assert.Equal(new byte[] { 0x40, 0x41, 0x3F, 0xF5 }, a.UintToByte(0x40413FF5u));
            Assert.Equal(0x1234UL, a.ByteToUlong(new byte[] { 0x12, 0x34 }));
            Assert.Equal(0x3FF5u, a.ByteToUint(new byte[] { 0x3F, 0xF5 }));
            a.ByteOrderMode = AuxMethods.ByteOrder.Little_Endian;
            Assert.Equal(new byte[] { 0x08, 0x07, 0x06, 0x05, 0x04, 0x03, 0x02, 0x81 }, a.UlongToByte(0x8102030405060708UL));
            Assert.Equal(0x8102030405060708UL, a.ByteToUlong(a.UlongToByte(0x8102030405060708UL)));
            Assert.Equal(new byte[] { 0x1F, 0x3F }, a.UshortToByte(0x3F1F));
            Assert.Equal(0x3412UL, a.ByteToUlong(new byte[] { 0x12, 0x34 }));
            Assert.Equal(0xF53Fu, a.ByteToUint(new byte[] { 0x3F, 0xF5 }));
            Assert.Equal((ushort)0x1F, a.ByteToUshort(new byte[] { 0x1F }));
            Assert.Equal("40413FF5", a.UintToByteString(0x40413FF5u));
        }
        finally { a.ByteOrderMode = AuxMethods.ByteOrder.Big_Endian; }
    }
}
