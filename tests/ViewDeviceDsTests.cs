using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Xunit;

namespace ViewCreatorPro.Tests
{
    /// <summary>
    /// The DirectShow port's readers of a grabbed frame and its SaveImage, on the stand-in's HDV62
    /// card, whose eight colour bars fill the top rows of its test picture.
    /// </summary>
    public class ViewDeviceDsTests
    {
        /// <summary>Opens the HDV62 port, grabs one frame in the colour format and stops, as Snap Shot does.</summary>
        private static HDV62_DS GrabFrame(short format)
        {
            HDV62_DS card = new HDV62_DS(0);
            card.SetPortIndex(1);
            card.SetChannelIndex(1);
            Assert.Equal(0, card.OpenPort());
            Assert.Equal(0, card.SetColorFormat(format));
            short current = 0;
            card.GetColorFormat(ref current);
            card.GetVideoSizeFormat(ref current);
            card.ConnectChannel();
            Assert.Equal(0, card.ContinueGrab());
            card.v_Event[0].Reset();
            Assert.True(card.v_Event[0].WaitOne(3000), "no frame");
            card.Draw(0, 0, true);
            Assert.Equal(0, card.Stop());
            return card;
        }

        private static ArrayList[] HsiOfRow(ViewDevice card, int row)
        {
            ArrayList[] line = { new ArrayList(), new ArrayList(), new ArrayList() };
            int bits = 0;
            card.GetHsiConversionLineData(0, 0, row, ref line, ref bits);
            return line;
        }

        [Fact]
        public void TenBitAndYuvFramesGiveTheBarsValuesAndHsiOfTheRgb32Frame()
        {
            HDV62_DS card = GrabFrame(4);
            int width = card.v_FrameInfo_Width[0];
            int[] centres = Enumerable.Range(0, 8).Select(bar => (2 * bar + 1) * width / 16).ToArray();
            int[][] rgb = centres.Select(x => card.GetDataValue(0, 0, new Point(x, 20))).ToArray();
            ArrayList[] hsi = HsiOfRow(card, 20);
            card.Dispose();

            // BGR30, YUY2 and Y210 (YUV444_10).
            foreach (short format in new short[] { 5, 6, 8 })
            {
                card = GrabFrame(format);
                try
                {
                    ArrayList[] seen = HsiOfRow(card, 20);
                    for (int bar = 0; bar < 8; bar++)
                    {
                        int x = centres[bar];
                        if (format == 5)
                        {
                            int[] value = card.GetDataValue(0, 0, new Point(x, 20));
                            Assert.True(value.Zip(rgb[bar], (a, b) => Math.Abs(a - b)).All(d => d <= 2), format + ": bar " + bar);
                        }
                        Assert.InRange((int)seen[0][x], (int)hsi[0][x] - 15, (int)hsi[0][x] + 15);
                        if ((int)hsi[1][x] > 50)
                        {
                            Assert.InRange(((int)seen[2][x] - (int)hsi[2][x] + 540) % 360 - 180, -15, 15);
                        }
                    }
                }
                finally
                {
                    card.Dispose();
                }
            }
        }

        [Fact]
        public void SaveImageAsRawDataOfAYuy2FrameWritesTheFramesBytes()
        {
            HDV62_DS card = GrabFrame(6);
            string file = Path.Combine(Path.GetTempPath(), "ViewDeviceDsTests_" + Guid.NewGuid().ToString("N"));
            try
            {
                card.v_Selecting[0, 0] = true;
                Assert.Equal(0, card.SaveImage(file, 5));
                byte[] frame = new byte[card.v_FrameInfo_Width[0] * card.v_FrameInfo_Height[0] * 2];
                Marshal.Copy(card.v_FrameAddress[0, 0], frame, 0, frame.Length);
                Assert.Equal(frame, File.ReadAllBytes(file));
            }
            finally
            {
                card.Dispose();
                File.Delete(file);
            }
        }
    }
}
