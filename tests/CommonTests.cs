/*
 * Exercises the shared math, string, coordinate, timing and native-memory helpers. Approximations
 * are checked within tolerances and byte and string conversions are checked exactly. StructBuilder
 * is checked for bounds and for freeing its block only once.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using Fentetor.Common;
using Xunit;

public class CommonTests
{
    [Fact]
    public void MathFunctionsApproximateTheirValues()
    {
        Assert.InRange(FentetorMath.sqrt(16f), 3.97f, 4.03f);
        Assert.InRange(FentetorMath.sqrt(0.25f), 0.47f, 0.53f);
        // An argument of 901 is expected to yield -1 instead of a root, so the function has a
        // bounded input range.
        Assert.Equal(-1f, FentetorMath.sqrt(901f));
        Assert.Equal(2.5f, FentetorMath.abs(-2.5f));
        Assert.Equal(3, FentetorMath.abs(-3));
        Assert.InRange(FentetorMath.distance(0f, 0f, 3f, 4f), 4.97f, 5.03f);
        Assert.InRange(FentetorMath.sin(0.5f), 0.4793f, 0.4795f);
        Assert.InRange(FentetorMath.cos(0.5f), 0.8775f, 0.8777f);
        Assert.InRange(FentetorMath.tan(0.5f), 0.5462f, 0.5464f);
        Assert.InRange(FentetorMath.arctan(0.5f), 0.4635f, 0.4637f);
        Assert.InRange(FentetorMath.ToDegrees(FentetorMath.PI), 179.99f, 180.01f);
    }

    [Fact]
    public void ArctanKeepsTheSignOfLargeArguments()
    {
        // Beyond |x| = 1 the expected values are near 1.107 and -1.107.
        Assert.InRange(FentetorMath.arctan(2f), 1.105f, 1.109f);
        Assert.InRange(FentetorMath.arctan(-2f), -1.109f, -1.105f);
        Assert.InRange(FentetorMath.arctan(-1f), -0.84f, -0.73f);
    }

    [Fact]
    public void BufferConversionsFollowByteOrder()
    {
        byte[] buff = new byte[4];
        // With true the low byte goes first: 0x12345678 becomes 78 56 34 12, and reading those
        // bytes with false gives 0x78563412.
        FentetorMath.IntToBuff(buff, 0, 0x12345678, true);
        Assert.Equal(new byte[] { 0x78, 0x56, 0x34, 0x12 }, buff);
        Assert.Equal(0x78563412, FentetorMath.BuffToInt(buff, 0, false));
        FentetorMath.UintToBuff(buff, 0, 0xFEDCBA98u, false);
        Assert.Equal(0xFEDCBA98u, FentetorMath.BuffToUint(buff, 0, false));
        FentetorMath.ShortToBuff(buff, 1, (short)-2, true);
        // Written with true at offset 1, -2 (0xFFFE) occupies bytes FE FF. BuffToShort is expected
        // to read it back as -2, so it reads in that same order; reading high byte first would
        // give 0xFEFF, which is -257.
        Assert.Equal((short)-2, FentetorMath.BuffToShort(buff, 1));
        Assert.Equal(0x80, FentetorMath.ReverseByte(0x01));
    }

    [Fact]
    public void NumbersBecomeStringsAndBack()
    {
        Assert.Equal("3.14", FentetorStrings.FloatToString(3.14159f, 2));
        Assert.Equal("-12.5", FentetorStrings.DoubleToString(-12.5, 1));
        Assert.Equal("-405", FentetorStrings.IntToString(-405));
        // Each character is followed by a zero character, which is the UTF-16 little-endian layout
        // of ASCII text.
        Assert.Equal("a\0b\0", FentetorStrings.ToUniCode("ab"));
        float f;
        Assert.True(FentetorStrings.TryParseFloat("-12.25", out f));
        Assert.Equal(-12.25f, f);
        Assert.False(FentetorStrings.TryParseFloat("1x", out f));
        Assert.False(FentetorStrings.TryParseFloat("", out f));
    }

    [Fact]
    public void FractionDigitsArePaddedAndTenKeepsItsPoint()
    {
        Assert.Equal("1.0", FentetorStrings.FloatToString(1.0f, 1));
        Assert.Equal("0.05", FentetorStrings.FloatToString(0.05f, 2));
        Assert.Equal("1.0", FentetorStrings.DoubleToString(1.0, 1));
        Assert.Equal("0.07", FentetorStrings.DoubleToString(0.07, 2));
        // The double nearest 2.05 lies just below it, so "2.05" needs rounding; cutting off after
        // two digits would give 2.04.
        Assert.Equal("2.05", FentetorStrings.DoubleToString(2.05, 2));
    }

    [Fact]
    public void CoordinatesConvertBothWays()
    {
        // The point (3, 4) gives radius 5 and angle atan(4/3) ≈ 0.927.
        PolarCoordinate p = new CartesianCoordinate(3f, 4f).ToPolar();
        Assert.InRange(p.radius, 4.97f, 5.03f);
        Assert.InRange(p.radians, 0.90f, 0.96f);
        CartesianCoordinate c = new PolarCoordinate(2f, 0.5f).ToCartesian();
        Assert.InRange(c.x, 1.754f, 1.756f);
        Assert.InRange(c.y, 0.958f, 0.960f);
        PolarCoordinate q = new PolarCoordinate();
        // x = 0 with y < 0 is expected to give -PI/2 ≈ -1.5708.
        q.FromCartesian(0f, -3f);
        Assert.InRange(q.radians, -1.571f, -1.570f);
        q.FromCartesian(1f, -2f);
        Assert.InRange(q.radians, -1.109f, -1.105f);
        q.FromCartesian(-2f, 1f);                                   // x < 0: beyond PI/2
        // PI - atan(1/2) = 3.1416 - 0.4636 = 2.678, and the next check mirrors this to -2.678 for
        // y < 0.
        Assert.InRange(q.radians, 2.676f, 2.680f);
        Assert.InRange(new CartesianCoordinate(-2f, 1f).ToPolar().radians, 2.676f, 2.680f);
        Assert.InRange(new CartesianCoordinate(-2f, -1f).ToPolar().radians, -2.680f, -2.676f);
    }

    [Fact]
    public void StopWatchMeasuresUntilStopped()
    {
        StopWatch sw = new StopWatch();
        sw.Start();
        Assert.True(sw.isRunning());
        Thread.Sleep(60);
        TimeSpan t = sw.Stop();
        Assert.False(sw.isRunning());
        Assert.InRange(t.TotalMilliseconds, 50, 1000);
        Thread.Sleep(20);
        // After Stop the elapsed time stays fixed, so the 20 ms sleep does not change it.
        Assert.Equal(t, sw.Elapsed());
    }

    [Fact]
    public void StructBuilderKeepsNativeBlocks()
    {
        StructBuilder a = new StructBuilder(8);
        byte[] got = new byte[8];
        a.Get(0, ref got);
        Assert.Equal(new byte[8], got);
        a.Set(2, new byte[] { 1, 2, 3 });
        a.Get(0, ref got);
        Assert.Equal(new byte[] { 0, 0, 1, 2, 3, 0, 0, 0 }, got);
        // A 4-byte write at offset 6 would run past the 8-byte block, so it throws and leaves the
        // contents unchanged.
        Assert.Throws<Exception>(() => a.Set(6, new byte[] { 9, 9, 9, 9 }));
        a.Get(0, ref got);
        Assert.Equal(new byte[] { 0, 0, 1, 2, 3, 0, 0, 0 }, got);
        Assert.Throws<Exception>(() => a.Get(4, 8, ref got));
        a.Destroy();
        // A second Destroy must not throw.
        a.Destroy();
        DestroyOne();                       // its block's address may go to the next builder
        StructBuilder b = new StructBuilder(8);
        b.Set(0, new byte[] { 5 });
        GC.Collect();
        GC.WaitForPendingFinalizers();      // the destroyed builder's finalizer must not free it again
        b.Get(0, ref got);
        Assert.Equal(5, got[0]);
    }

    /// <summary>
    /// NoInlining keeps the builder referenced only from this method's frame, so after the call it
    /// is garbage and GC.Collect can finalize it.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    static void DestroyOne() { new StructBuilder(8).Destroy(); }
}
