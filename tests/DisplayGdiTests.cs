/*
 * Checks that XBeeDisplay draws a bitmap, and text through its private bitmap overload, into its
 * frame buffer snapped to pure black or white. Each call then fails while refreshing, because the
 * manager's port was never opened.
 */
using System;
using System.Drawing;
using System.Reflection;
using Fentetor.ZigBee;
using Xunit;

public class DisplayGdiTests
{
    // Draws through XBeeDisplay's own GDI sequence (GDI stand-in) on a display over an unopened manager:
    // the frame buffer is drawn, then the refresh fails at the radio step.
    [Fact]
    public void DrawBitmapAndDrawTextSnapPixelsToBlackOrWhite()
    {
        XBeeDisplay d = new XBeeDisplay(new XBeeDeviceManager("/tmp/no-radio"), 0x0013A20040000001UL);
        Bitmap bmp = new Bitmap(8, 4);
        using (Graphics g = Graphics.FromImage(bmp))
        {
            g.Clear(Color.FromArgb(128, 127, 128));                                    // R+G+B 383: nearer white
            g.FillRectangle(new SolidBrush(Color.FromArgb(127, 127, 128)), 1, 1, 3, 2); // 382: nearer black
        }
        Exception e = Assert.ThrowsAny<Exception>(() => d.DrawBitmap(bmp, new Point(10, 20), false));
        // The failure must come from RefreshDisplay, which is reached only after the frame buffer
        // step.
        Assert.Contains("RefreshDisplay", e.StackTrace);

        Bitmap dot = new Bitmap(8, 4);
        using (Graphics g = Graphics.FromImage(dot)) { g.Clear(Color.White); dot.SetPixel(7, 3, Color.Black); }
        MethodInfo drawText = typeof(XBeeDisplay).GetMethod("DrawText", BindingFlags.NonPublic | BindingFlags.Instance);
        // The method is invoked by reflection, so the exception arrives wrapped in
        // TargetInvocationException with the real one inside.
        e = Assert.ThrowsAny<TargetInvocationException>(() => drawText.Invoke(d, new object[] { dot, new Point(10, 20), true, XBeeDisplay.ColorEnum.Black }));
        Assert.Contains("RefreshDisplay", e.InnerException.StackTrace);

        Bitmap screen = d.DisplayScreen;
        for (int y = 18; y < 26; y++)
            for (int x = 8; x < 20; x++)
            {
                // Both bitmaps sit at (10, 20). The grey rectangle (1..3, 1..2) lands on x 11-13,
                // y 21-22, and the dot (7, 3) lands on (17, 23). Everything outside the 8x4 area
                // keeps ARGB 0.
                bool inside = x >= 10 && x < 18 && y >= 20 && y < 24;
                bool black = (x >= 11 && x < 14 && y >= 21 && y < 23) || (x == 17 && y == 23);
                Assert.Equal(black ? Color.Black.ToArgb() : inside ? Color.White.ToArgb() : 0, screen.GetPixel(x, y).ToArgb());
            }
    }
}
