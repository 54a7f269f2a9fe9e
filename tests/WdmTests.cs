using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

namespace ViewCreatorPro.Tests
{
    /// <summary>The RTV card on its driver library, as MainForm_Load and the menus join it.</summary>
    public class WdmTests
    {
        // The driver stand-in's start port and port count of its card.
        [DllImport("DortevexRTV.dll")]
        private static extern int DortevexRTV_Stub_Set_Card(byte startPort, byte totalPort);

        /// <summary>The card as MainForm_Load makes it, with one port and a channel mask selected.</summary>
        private static RTV_WDM OpenPort(int portMask, int channelMask)
        {
            RTV_WDM card = new RTV_WDM(0, 0);
            // The port and channel arguments are bit masks. Port mask 2 selects port 1, and 8
            // selects port 3. Channel mask 15 selects channels 0 to 3, and 4 selects channel 2.
            card.SetPortIndex(portMask);
            card.SetChannelIndex(channelMask);
            // Every card call returns 0 on success.
            Assert.Equal(0, card.OpenPort());
            Assert.Equal(0, card.ConnectChannel());
            return card;
        }

        /// <summary>Channels of the frames the port signals within the given time.</summary>
        private static List<int> Frames(RTV_WDM card, int port, int milliseconds)
        {
            List<int> channels = new List<int>();
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                // The 50 ms wait lets the loop check the deadline even when no frame comes.
                if (card.v_Event[port].WaitOne(50))
                {
                    channels.Add(card.GetFrameChannel(port));
                    // The frame is counted once, then the event is reset so the same signal is not
                    // counted on the next pass.
                    card.v_Event[port].Reset();
                }
            }
            return channels;
        }

        [Fact]
        public void ContinuousGrabDeliversEveryChannelOfThePortUntilStopped()
        {
            RTV_WDM card = OpenPort(2, 15);
            try
            {
                Assert.Equal(0, card.ContinueGrab());
                List<int> channels = Frames(card, 1, 1000);
                card.Stop();

                // The set removes repeats and order, so this only checks that every one of the
                // four channels delivered a frame.
                Assert.Equal(new[] { 0, 1, 2, 3 }, new SortedSet<int>(channels));
                // Once stopped, no frame may arrive within 300 ms.
                Assert.Empty(Frames(card, 1, 300));
            }
            finally
            {
                card.Dispose();
            }
        }

        [Fact]
        public void SnapShotCapturesOneFrameOfTheSelectedChannel()
        {
            RTV_WDM card = OpenPort(1, 4);
            try
            {
                Assert.Equal(0, card.SnapShot());
                // Mask 4 is bit 2, so exactly one frame is expected, on channel 2.
                Assert.Equal(new List<int> { 2 }, Frames(card, 0, 500));
            }
            finally
            {
                card.Dispose();
            }
        }

        [Fact]
        public void ACardBehindAnotherSignalsEachFrameOnItsOwnPort()
        {
            // The card holds the driver's ports 1 to 3, as behind a one-port card.
            Assert.Equal(0, DortevexRTV_Stub_Set_Card(1, 3));
            RTV_WDM card = null;
            try
            {
                // Even on driver ports 1 to 3, port mask 1 is the card's own port 0, and it
                // signals v_Event[0].
                card = OpenPort(1, 1);
                Assert.Equal(0, card.SnapShot());
                Assert.Equal(new List<int> { 0 }, Frames(card, 0, 500));
            }
            finally
            {
                // This puts the card back on driver ports 0 to 4, even after a failed assert, so
                // the other tests find it where they expect.
                DortevexRTV_Stub_Set_Card(0, 4);
                if (card != null)
                {
                    card.Dispose();
                }
            }
        }

        [Fact]
        public void DrawReleasesTheFormerBitmapsAndARestartTakesThePictureOffTheDisplay()
        {
            RTV_WDM card = OpenPort(1, 1);
            try
            {
                Assert.Equal(0, card.SetColorFormat(ColorFormat.RGB32));
                card.v_FrameRect[0, 0] = new Rectangle(0, 0, 640, 480);
                Assert.Equal(0, card.ContinueGrab());
                Assert.NotEmpty(Frames(card, 0, 300));
                // Zoomed, a scaled copy is shown, also at the port's first draw; at 1 : 1 the
                // wrapper is the shown bitmap.
                foreach (double zoom in new[] { 2.0, 1.0 })
                {
                    card.v_WidthMagnify[0, 0] = zoom;
                    card.Draw(0, 0, true);
                    // At zoom 2 the width is 1280, at zoom 1 it is 640. With no image shown, the
                    // null fails the comparison.
                    Assert.Equal(640 * (int)zoom, card.v_FrameImage[0, 0].Image?.Width);
                    Bitmap[] former = { card.v_TailoredBmp[0, 0], card.v_FrameBmp[0, 0] };
                    card.Draw(0, 0, true);
                    foreach (Bitmap bitmap in former)
                    {
                        // A disposed GDI+ bitmap throws ArgumentException on Width, which shows
                        // that the second Draw released it.
                        Assert.ThrowsAny<ArgumentException>(() => bitmap.Width);
                    }
                }
                card.Stop();

                // A snapshot frees the buffer that the picture shown at 1 : 1 is built on.
                card.v_WidthMagnify[0, 0] = 1;
                card.Draw(0, 0, false);
                Image shown = card.v_FrameImage[0, 0].Image;
                Assert.Equal(0, card.SnapShot());
                Assert.NotSame(shown, card.v_FrameImage[0, 0].Image);
            }
            finally
            {
                card.Dispose();
            }
        }

        [Fact]
        public void StatisticsOfAWholeFrameAreThoseOfThePictureDrawn()
        {
            // Draw computes them, with the statistics on as the Histogram button sets them, when
            // the main window's count of draws is a multiple of 30.
            MainFormTests.WithMainForm(form =>
            {
                RTV_WDM card = OpenPort(1, 1);
                try
                {
                    card.v_IsCalculateStatistics[0, 0] = true;
                    // UYVY (drawn as B, G, R) over PAL's 768 x 576, and the card's RGB565.
                    foreach (short format in new[] { ColorFormat.UYVY, ColorFormat.RGB565_RGB_Order })
                    {
                        Assert.Equal(0, card.SetVideoFormat(format == ColorFormat.UYVY ? VideoFormat.PAL : VideoFormat.NTSC));
                        Assert.Equal(0, card.SetColorFormat(format));
                        int width = card.v_FrameInfo_Width[0], height = card.v_FrameInfo_Height[0];
                        card.v_FrameRect[0, 0] = new Rectangle(0, 0, width, height);
                        Assert.Equal(0, card.SnapShot());
                        Assert.Single(Frames(card, 0, 500));
                        // A count of zero is a multiple of 30, so this Draw computes the
                        // statistics.
                        form.g_nDrawCount = 0;
                        card.Draw(0, 0, true);

                        // Rows are padded to 4 bytes: a 10-pixel row of 3 bytes takes 30 bytes and
                        // is padded to 32.
                        int size = format == ColorFormat.UYVY ? 3 : 2, stride = (width * size + 3) & ~3;
                        byte[] rows = new byte[stride * height];
                        Marshal.Copy(card.v_TempBuffer[0, 0], rows, 0, rows.Length);
                        // Each colour of every pixel: RGB565 at its own depth, as GetDataValue reads it.
                        Func<int, int, int> value = (offset, colour) => size == 3 ? rows[offset + colour]
                            : (rows[offset] | rows[offset + 1] << 8) >> new[] { 0, 5, 11 }[colour] & new[] { 31, 63, 31 }[colour];
                        string[] expected = new string[3], actual = new string[3];
                        for (int colour = 0; colour < 3; colour++)
                        {
                            int[] values = new int[width * height];
                            for (int i = 0; i < values.Length; i++)
                            {
                                // Pixel i sits at row i / width and column i % width. For example,
                                // pixel 645 of a 640-wide RGB565 frame is at 1 x 1280 + 5 x 2 =
                                // 1290.
                                values[i] = value(i / width * stride + i % width * size, colour);
                            }
                            int average = (int)(values.Sum(v => (long)v) / values.Length);
                            // Squares are summed as long: 768 x 576 pixels at up to 255 squared
                            // comes to about 2.9e10, which is past int.
                            long squares = values.Sum(v => (long)(v - average) * (v - average));
                            // The average is truncated to an integer first, and the sum of squares
                            // is divided as a long before the square root, so the expected
                            // deviation is built the same way as the one it is compared with.
                            expected[colour] = values.Min() + "," + values.Max() + "," + average + "," + (float)Math.Sqrt(squares / values.Length);
                            byte[,] statistics = new[] { card.v_StatisticsB, card.v_StatisticsG, card.v_StatisticsR }[colour];
                            float deviation = new[] { card.v_StatisticsSD_B, card.v_StatisticsSD_G, card.v_StatisticsSD_R }[colour][0];
                            // The card keeps the average at index 0, the maximum at 1 and the
                            // minimum at 2, so they are read in reverse to match min, max,
                            // average.
                            actual[colour] = statistics[0, 2] + "," + statistics[0, 1] + "," + statistics[0, 0] + "," + deviation;
                        }
                        Assert.Equal(expected, actual);
                    }
                }
                finally
                {
                    // If the PAL pass fails, the card is still left on NTSC for the other tests.
                    card.SetVideoFormat(VideoFormat.NTSC);
                    card.Dispose();
                }
            });
        }

        [Fact]
        public void VideoStandardSizeColourAndAdjustmentsReachTheCard()
        {
            RTV_WDM card = OpenPort(8, 1);
            try
            {
                Assert.Equal(0, card.SetVideoFormat(VideoFormat.PAL));
                Assert.Equal(0, card.SetVideoSizeFormat(ViewDevice.SIZE_FORMAT_CIF));
                Assert.Equal(0, card.SetColorFormat(ColorFormat.Y8));
                Assert.Equal(0, card.SetImageConfig(0, 200));

                short video = -1, size = -1, colour = -1;
                Parameter brightness = (Parameter)card.v_Adjustments[3].parameter[0];
                // Clearing the value shows that LoadAdjustmentsParameters reads back the 200
                // written by SetImageConfig.
                brightness.p_Value = 0;
                card.GetVideoFormat(ref video);
                card.GetVideoSizeFormat(ref size);
                card.GetColorFormat(ref colour);
                card.LoadAdjustmentsParameters();
                Assert.Equal(new[] { VideoFormat.PAL, ViewDevice.SIZE_FORMAT_CIF, ColorFormat.Y8 }, new[] { video, size, colour });
                // Index 3 is the port chosen by mask 8. CIF under PAL is 384 x 288, and Y8 is 8
                // bits per pixel.
                Assert.Equal(new[] { 384, 288, 8 }, new[] { card.v_FrameInfo_Width[3], card.v_FrameInfo_Height[3], (int)card.v_FrameInfo_BitCount[3] });
                Assert.Equal(200, brightness.p_Value);
            }
            finally
            {
                card.Dispose();
            }
        }

        [Fact]
        public void AGrabOnAPortWhereAFileWasOpenedDeliversFrames()
        {
            RTV_WDM card = OpenPort(1, 1);
            string file = Path.Combine(Path.GetTempPath(), "wdm-" + Guid.NewGuid() + ".bmp");
            try
            {
                using (Bitmap picture = new Bitmap(16, 8, PixelFormat.Format32bppRgb))
                {
                    picture.SetPixel(3, 2, Color.FromArgb(10, 20, 30));
                    picture.Save(file, ImageFormat.Bmp);
                }
                card.v_Selecting[0, 0] = true;
                Assert.Equal(0, card.OpenImage(file));
                // Values come back as B, G, R: the pixel set to R 10, G 20, B 30 reads as 30, 20,
                // 10.
                Assert.Equal(new[] { 30, 20, 10 }, card.GetDataValue(0, 0, new Point(3, 2)));

                Assert.Equal(0, card.ContinueGrab());
                Assert.NotEmpty(Frames(card, 0, 300));
                card.Draw(0, 0, true);
                card.Stop();
                // The opened picture frees its own memory, as it does when it is collected.
                card.v_OpenedImage[0, 0].Dispose();
            }
            finally
            {
                card.Dispose();
                File.Delete(file);
            }
        }

        [Fact]
        public void EepromKeepsWhatIsWritten()
        {
            RTV_WDM card = new RTV_WDM(0, 0);
            byte value = 0;
            Assert.Equal(0, card.WriteEEPROM(0x10, 0x5A));
            Assert.Equal(0, card.ReadEEPROM(0x10, ref value));
            Assert.Equal(0x5A, value);
            card.Dispose();
        }

        [Fact]
        public void SaveImageWritesTheGrabbedFrame()
        {
            RTV_WDM card = OpenPort(1, 1);
            string file = Path.Combine(Path.GetTempPath(), "wdm-" + Guid.NewGuid() + ".bmp");
            try
            {
                card.v_Selecting[0, 0] = true;
                card.SnapShot();
                Assert.Single(Frames(card, 0, 300));
                Assert.Equal(0, card.SaveImage(file, 1));
                using (Bitmap saved = new Bitmap(file))
                {
                    Assert.Equal(new Size(640, 480), saved.Size);
                }
            }
            finally
            {
                card.Dispose();
                File.Delete(file);
            }
        }
    }
}
