using System;
using System.Drawing;
using Fentetor.ZigBee;
using Xunit;

// One stand-in network (a local radio and an LCD display node) and one manager for all display tests.
public class DisplayNetwork : Radios
{
    public readonly XBeeDeviceManager Manager;

    /// <summary>
    /// The firmware and switch settings given here are what the queries expect back: 02 13 and 05.
    /// </summary>
    public DisplayNetwork() : base("--module", "xbee0", "--display", "NI=LCD", "firmware=0213", "switches=05")
    {
        Manager = Open("xbee0");
    }

    /// <summary>
    /// Nodes are in command-line order: index 0 is the local module and index 1 is the display.
    /// </summary>
    public XBeeStandIn.Display Node { get { return (XBeeStandIn.Display)Network.Nodes[1]; } }
}

public class DisplayTests : IClassFixture<DisplayNetwork>
{
    readonly DisplayNetwork net;
    readonly XBeeDisplay lcd;

    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from a reset, cleared
    /// display even though the fixture is shared.
    /// </summary>
    public DisplayTests(DisplayNetwork network)
    {
        net = network;
        lcd = new XBeeDisplay(net.Manager, net.Node.Address64);
        lcd.DisplayReset();
        lcd.ClearDisplay();
    }

    // The display node's screen equals XBeeDisplay's own screen (a query first, so every write has arrived).
    void AssertScreenShown()
    {
        lcd.Status();
        byte[] tiles = new byte[1024];
        Bitmap b = lcd.DisplayScreen;
        // Packs the bitmap into 1024 bytes of 8x8 tiles, with eight bytes per tile, one byte per
        // row and the leftmost pixel in the high bit. For example, pixel (10, 3) is byte 0*128 +
        // 1*8 + 3 = 11, bit 0x80 >> 2 = 0x20.
        for (int y = 0; y < 64; y++)
            for (int x = 0; x < 128; x++)
                if (b.GetPixel(x, y).ToArgb() == Color.Black.ToArgb())
                    tiles[y / 8 * 128 + x / 8 * 8 + y % 8] |= (byte)(0x80 >> (x % 8));
        Assert.Equal(tiles, net.Node.Screen);
    }

    DisplayStatus St(DisplayResponse r)
    {
        // Use this only for responses that carry a status byte; Value on a null StatusRsp throws.
        return lcd.StatusInformation(r.StatusRsp.Value);
    }

    bool Black(int x, int y)
    {
        return lcd.DisplayScreen.GetPixel(x, y).ToArgb() == Color.Black.ToArgb();
    }

    [Fact]
    public void QueriesAnswerWithAndWithoutStatus()
    {
        DisplayResponse fw = lcd.DisplayFirmwareVersion();
        Assert.Equal(new byte[] { 0x02, 0x13 }, fw.CmdRsp);
        Assert.Equal(new byte[] { 0x05 }, lcd.SwitchesStatus().CmdRsp);
        Assert.True(St(lcd.Status()).DisplayOn);

        lcd.StatusResponseRequest = XBeeDisplay.StatusReqEnum.Status_Rsp_Req;
        Assert.Equal((byte?)0x10, lcd.DisplayFirmwareVersion().StatusRsp);
        Assert.Equal(new byte[] { 0x20 }, lcd.ContrastStatus().CmdRsp);
        DisplayResponse leds = lcd.LedsStatus();
        Assert.Equal(new byte[] { 0x00, 0x00 }, leds.CmdRsp);
        Assert.Equal((byte?)0x10, leds.StatusRsp);
        Assert.Equal((byte?)0x10, lcd.SwitchesStatus().StatusRsp);
    }

    [Fact]
    public void SettingsChangeTheDisplayState()
    {
        lcd.StatusResponseRequest = XBeeDisplay.StatusReqEnum.Status_Rsp_Req;
        Assert.True(St(lcd.Backlight(true)).BacklightOn);
        DisplayStatus st = St(lcd.Invert(true));
        Assert.True(st.DisplayInverted && st.BacklightOn && st.DisplayOn && !st.LastCmdError);
        Assert.False(St(lcd.Display(false)).DisplayOn);
        Assert.True(St(lcd.PowerMode(true, false)).PowerControlEnabled);
        Assert.False(St(lcd.PowerMode(false, true)).DisplayOn);
        // With one argument the second LED byte reads back as 00; with two arguments both bytes
        // are kept.
        lcd.Leds(0xC2);
        Assert.Equal(new byte[] { 0xC2, 0x00 }, lcd.LedsStatus().CmdRsp);
        lcd.Leds(0x32, 0x20);
        Assert.Equal(new byte[] { 0x32, 0x20 }, lcd.LedsStatus().CmdRsp);
        lcd.Contrast(0x3F);
        Assert.Equal(new byte[] { 0x3F }, lcd.ContrastStatus().CmdRsp);
        Assert.Throws<ArgumentOutOfRangeException>(() => lcd.Contrast(0x40));

        // Without a status request the settings are sent and nothing is awaited; a reset brings the power-up state back.
        lcd.StatusResponseRequest = XBeeDisplay.StatusReqEnum.No_Status_Rsp_Req;
        // No status was requested, so none comes back, yet the following Status query shows that
        // the setting took effect.
        Assert.Null(lcd.Backlight(false).StatusRsp);
        Assert.False(St(lcd.Status()).BacklightOn);
        lcd.DisplayReset();
        Assert.Equal((byte?)0x10, lcd.Status().StatusRsp);
        Assert.Equal(new byte[] { 0x20 }, lcd.ContrastStatus().CmdRsp);
    }

    [Fact]
    public void SilentNodeTimesOut()
    {
        // The local radio itself is in the node table but never answers display commands.
        XBeeDisplay silent = new XBeeDisplay(net.Manager, net.Network.Nodes[0].Address64);
        silent.Timeout = 100;
        TimeoutException e = Assert.Throws<TimeoutException>(() => silent.ContrastStatus());
        // The timeout message begins with the name of the command that was waiting.
        Assert.StartsWith("Contrast Status. ", e.Message);
        Assert.Throws<ArgumentOutOfRangeException>(() => silent.Timeout = -1);
    }

    [Fact]
    public void ShapesReachTheDisplay()
    {
        lcd.SetPixel(new Point(3, 3), 0);
        AssertScreenShown();
        lcd.DrawLine(new Point(0, 0), new Point(127, 63), 0, XBeeDisplay.ColorEnum.Black);
        // The line's slope is 63/127 ≈ 0.5, so it passes through (2, 1). (3, 3) is still black
        // from the pixel set above.
        Assert.True(Black(3, 3) && Black(2, 1) && Black(127, 63));
        AssertScreenShown();
        lcd.ClearPixel(new Point(3, 3), 0);
        AssertScreenShown();
        // With 1 as the last argument, the pixel to the right of (60, 10) turns black too.
        lcd.SetPixel(new Point(60, 10), 1);
        Assert.True(Black(61, 10) && !Black(3, 3));
        AssertScreenShown();
        lcd.DrawCircle(new Point(100, 20), 12, 0, true, XBeeDisplay.ColorEnum.Black);
        lcd.DrawCircle(new Point(100, 20), 6, 0, false, XBeeDisplay.ColorEnum.White);
        // The white ring of radius 6 hollows the black disc of radius 12. The centre and (100, 9),
        // 11 above it, stay black; (106, 20) lies on the ring, and (113, 20) is 13 out, beyond the
        // disc.
        Assert.True(Black(100, 20) && Black(100, 9) && !Black(106, 20) && !Black(113, 20));
        lcd.DrawRectangle(new Point(5, 40), 30, 20, 0, false, XBeeDisplay.ColorEnum.Black);
        lcd.DrawEllipse(new Point(5, 5), 40, 20, 0, true, XBeeDisplay.ColorEnum.Black);
        Assert.True(Black(5, 40) && Black(34, 59) && !Black(20, 50) && Black(25, 15));
        AssertScreenShown();

        // With a status request every tile write waits for the display's answer.
        lcd.StatusResponseRequest = XBeeDisplay.StatusReqEnum.Status_Rsp_Req;
        lcd.DrawTriangle(new Point(40, 60), new Point(60, 40), new Point(80, 60), 0, true, XBeeDisplay.ColorEnum.Black);
        lcd.DrawTriangle(new Point(90, 60), new Point(105, 45), new Point(120, 60), 0, false, XBeeDisplay.ColorEnum.Black);
        lcd.ClearPixel(new Point(60, 55), 1);
        Assert.True(Black(60, 50) && !Black(60, 55) && !Black(105, 55));
        AssertScreenShown();
        lcd.InvertArea(new Point(0, 0), 20, 10);
        // Inverting (0, 0)-(19, 9) turns the cleared (3, 3) black and turns the line's (0, 0) and
        // (2, 1) white.
        Assert.True(Black(3, 3) && !Black(0, 0) && !Black(2, 1));
        lcd.InvertArea(XBeeDisplay.AreaEnum.Bottom_Right);
        // Inside the bottom-right quarter, the blank (127, 32) and the hollow triangle's inside at
        // (105, 55) both turn black.
        Assert.True(Black(127, 32) && Black(105, 55));
        AssertScreenShown();

        lcd.SetDisplay();
        lcd.Status();
        Assert.True(Array.TrueForAll(net.Node.Screen, b => b == 0xFF));
        lcd.ClearDisplay();
        lcd.Status();
        Assert.True(Array.TrueForAll(net.Node.Screen, b => b == 0x00));
    }

    int BlackIn(int x0, int y0, int w, int h)
    {
        int n = 0;
        for (int y = y0; y < y0 + h; y++)
            for (int x = x0; x < x0 + w; x++)
                n += Black(x, y) ? 1 : 0;
        return n;
    }

    [Fact]
    public void TextAndBitmapsReachTheDisplay()
    {
        Font font = new Font(FontFamily.GenericSansSerif, 8f);
        lcd.DrawText("Hi", font, new Point(2, 2), XBeeDisplay.ColorEnum.Black);
        lcd.DrawText("A", font, new Point(40, 2), 20, 14, false, XBeeDisplay.ColorEnum.White);
        lcd.DrawText("B", font, new Point(64, 2), 30, 14, StringAlignment.Far, true, XBeeDisplay.ColorEnum.Black);
        lcd.DrawText("C", font, new Point(100, 0), 28, 20, StringAlignment.Center, StringAlignment.Far, false, XBeeDisplay.ColorEnum.Black);
        // "B" is pushed to the far side of its 30-wide box, so its ink lies in x 80-93 and none
        // falls in the first 15 columns.
        Assert.True(BlackIn(2, 2, 20, 14) > 5 && BlackIn(80, 2, 14, 14) > 5 && BlackIn(64, 2, 15, 14) == 0);
        // The white "A" is expected over a mostly black box, with more than 150 of its 280 pixels
        // black. "C" sits at the bottom, leaving the top 5 rows empty.
        Assert.True(BlackIn(40, 2, 20, 14) > 150 && BlackIn(106, 6, 16, 14) > 5 && BlackIn(100, 0, 28, 5) == 0);
        AssertScreenShown();

        Bitmap bmp = new Bitmap(8, 8);
        using (Graphics g = Graphics.FromImage(bmp))
        {
            g.Clear(Color.White);
            g.FillRectangle(Brushes.Black, 0, 0, 4, 8);
        }
        lcd.DrawBitmap(bmp, XBeeDisplay.AlingmentEnum.Bottom_Right, false);
        lcd.DrawBitmap(bmp, new Point(0, 40), true);
        // Bottom-right alignment puts the 8x8 bitmap at (120, 56)-(127, 63), and its black left
        // half covers x 120-123 only.
        Assert.True(Black(120, 56) && !Black(124, 63) && Black(3, 47) && !Black(4, 40));
        lcd.LinearMotion(bmp, new Point(10, 50), new Point(60, 30), 20, false);
        // The motion ends with the bitmap centred on (60, 30), top-left corner (56, 26), so its
        // black left half fills all 32 pixels of x 56-59, y 26-33. The start corner (6, 46) and a
        // point along the path are blank again.
        Assert.True(BlackIn(56, 26, 4, 8) == 32 && BlackIn(60, 26, 4, 8) == 0 && !Black(6, 46) && !Black(26, 42));
        AssertScreenShown();
    }
}
