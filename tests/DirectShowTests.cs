/*
 * Tests the DirectShow capture path on simulated cards, driving each one either through MainForm's
 * device tree, menus and tool buttons or straight through the card object. The usual order is to
 * select the port mask and channel mask, then OpenPort, then StartGrab, then NextFrame. NextFrame
 * waits on the port's v_Event and has Draw fill v_FrameAddress, and the test then reads pixel
 * bytes from there. Card settings such as EEPROM bytes, brightness, video standard, trigger mode
 * and StandIn.Cards signals are changed inside try blocks, and each is written back in finally.
 * The helpers WithMainForm, Field and PumpUntil come from MainFormTests through the using static
 * import.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static ViewCreatorPro.Tests.MainFormTests;

namespace ViewCreatorPro.Tests
{
    /// <summary>
    /// The DirectShow capture path (RTV_DS, HDV62_DS, their dialogs and MainForm) on the stand-in's
    /// simulated cards: one Bt878 card of 4 ports and one HDV62 card. Their test picture: colour
    /// bars (75%: white, yellow, cyan, green, magenta, red, blue, black) over the top two thirds,
    /// turned by the routed input, with a moving box; grey ramps (port + 1 of them) below.
    /// </summary>
    public class DirectShowTests
    {
        /// <summary>
        /// White is 0xBF, the 75% level of every channel. Yellow is the grey byte expected for the
        /// 75% yellow bar: 0.299 × 191 + 0.587 × 191 + 0.114 × 0 ≈ 169.
        /// </summary>
        private const int White = 191, Yellow = 169;

        /// <summary>
        /// Only sets Checked on the menu item named by the field. Tests call it before a grab so
        /// that the grab picks up that format or timing.
        /// </summary>
        private static void Choose(MainForm form, string menuItem)
        {
            Field<ToolStripMenuItem>(form, menuItem).Checked = true;
        }

        /// <summary>
        /// Searches only the children of the first root node (Local). Single throws if no card
        /// node, or more than one, has that text.
        /// </summary>
        private static TreeNode CardNode(MainForm form, string text)
        {
            return form.TreeViewDevice.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == text);
        }

        /// <summary>Builds the Bt878 card as MainForm_Load does and opens one port as selecting its node does.</summary>
        private static RTV_DS OpenBt878Port(int port)
        {
            // One card object covers all four ports. The port and channel indexes are bit masks.
            RTV_DS card = new RTV_DS(0, 0);
            // For example, port 2 gives the mask 1 << 2 = 4, which selects port 2 alone.
            card.SetPortIndex(1 << port);
            // Channel mask 1 is the first channel view only.
            card.SetChannelIndex(1);
            Assert.Equal(0, card.OpenPort());
            Assert.Equal(0, card.ConnectChannel());
            return card;
        }

        /// <summary>
        /// A single-port card, so the port mask and channel mask are both 1. ConnectChannel is left
        /// to StartGrab.
        /// </summary>
        private static HDV62_DS OpenHdv62()
        {
            HDV62_DS card = new HDV62_DS(0);
            card.SetPortIndex(1);
            card.SetChannelIndex(1);
            Assert.Equal(0, card.OpenPort());
            return card;
        }

        /// <summary>Starts grabbing as the Continuous Grab button does.</summary>
        private static void StartGrab(ViewDevice device)
        {
            // One variable is reused for both reads and the values read are thrown away. Only the
            // order of calls matters here.
            short format = 0;
            device.GetColorFormat(ref format);
            device.GetVideoSizeFormat(ref format);
            // Its result is not checked. Only ContinueGrab must succeed.
            device.ConnectChannel();
            Assert.Equal(0, device.ContinueGrab());
        }

        /// <summary>Waits for the port's next frame and has Draw copy it into v_FrameAddress.</summary>
        private static void NextFrame(ViewDevice device, int port)
        {
            // Reset first so that a frame signalled before this call does not satisfy the wait.
            // Only a frame arriving afterwards does.
            device.v_Event[port].Reset();
            // Three seconds without the event fails the test with "no frame".
            Assert.True(device.v_Event[port].WaitOne(3000), "no frame");
            // Draws into channel view 0, so callers read v_FrameAddress[port, 0] afterwards.
            device.Draw(port, 0, true);
        }

        /// <summary>
        /// Reads one byte from the unmanaged frame buffer. Offsets are in bytes, not in pixels.
        /// </summary>
        private static byte At(IntPtr buffer, int offset)
        {
            return Marshal.ReadByte(buffer, offset);
        }

        /// <summary>Asserts a B, G, R pixel of the colour 0xRRGGBB, give or take rounding.</summary>
        private static void AssertPixel(int rgb, IntPtr buffer, int offset, int tolerance = 3)
        {
            // Split into B, G, R, the order of the bytes in the buffer. For example, 0xBFBF00
            // gives {0x00, 0xBF, 0xBF}: blue 0, green 191, red 191, which is yellow.
            int[] expected = { rgb & 0xFF, rgb >> 8 & 0xFF, rgb >> 16 };
            for (int i = 0; i < 3; i++)
            {
                // InRange includes both ends. The default of 3 allows for colour conversion
                // rounding, and the layout test passes 6.
                Assert.InRange(At(buffer, offset + i), expected[i] - tolerance, expected[i] + tolerance);
            }
        }

        /// <summary>
        /// Only compares G and R with B, each within 2. Any level of the ramp counts as grey.
        /// </summary>
        private static void AssertGrey(IntPtr buffer, int offset)
        {
            Assert.InRange(At(buffer, offset + 1) - At(buffer, offset), -2, 2);
            Assert.InRange(At(buffer, offset + 2) - At(buffer, offset), -2, 2);
        }

        /// <summary>
        /// Draws one YUY2 frame of the current port with statistics on, as the Histogram button
        /// turns them on, over a 9 x 9 crop (Right and Bottom included) inside the first colour
        /// bar: its Min, Max and Avg are the bar's one colour, with no deviation.
        /// </summary>
        private static void AssertYuy2CropStatistics(MainForm form)
        {
            // Uses whichever device MainForm has as current, so the caller selects the port node
            // first.
            ViewDevice device = form.CurrentDevice;
            Choose(form, "MenuItemYUY2");
            StartGrab(device);
            // Set before the frame arrives so that this frame's Draw computes statistics. Cleared
            // right after so later draws do not.
            device.v_IsCalculateStatistics[0, 0] = true;
            // Right and Bottom are counted, so 16..24 by 16..24 gives 9 × 9 = 81 pixels, all
            // inside the first bar.
            device.v_FrameRect[0, 0] = new Rectangle(16, 16, 8, 8);
            form.g_nDrawCount = 0;
            NextFrame(device, 0);
            device.v_IsCalculateStatistics[0, 0] = false;
            device.Stop();
            // Mono's System.Drawing cannot paint this 24-bit picture.
            device.v_FrameImage[0, 0].Image = null;

            // 81 pixels matches the 9 × 9 crop, which shows each pixel counted once.
            Assert.Equal(81, device.v_StatisticsArea[0]);
            // Takes three values per channel, R, G and B. The next assertion requires all three of
            // each channel to be equal.
            byte[][] minMaxAverage = new[] { device.v_StatisticsR, device.v_StatisticsG, device.v_StatisticsB }.Select(s => new[] { s[0, 2], s[0, 1], s[0, 0] }).ToArray();
            Assert.All(minMaxAverage, v => Assert.Equal(new[] { v[1], v[1] }, new[] { v[0], v[2] }));
            // A non-zero sum rules out an all-zero result, which would also have passed the
            // equality check.
            Assert.NotEqual(0, minMaxAverage.Sum(v => v[1]));
            // A crop of one colour must have a standard deviation of exactly 0 in every channel.
            Assert.Equal(new float[3], new[] { device.v_StatisticsSD_R[0], device.v_StatisticsSD_G[0], device.v_StatisticsSD_B[0] });
        }

        /// <summary>
        /// After the form loads, the Bt878 card is current with port 0 open. Selecting a port node
        /// makes its card current and opens that port.
        /// </summary>
        [Fact]
        public void DeviceTreeListsTheCardsAndSelectingAPortOpensItWithTheCardsSliderValues()
        {
            WithMainForm(form =>
            {
                // Node texts are the card's name, "_Card0" and the kind, as MainWith in
                // DialogTests builds them.
                TreeNode bt878 = CardNode(form, "RTV-44_Card0(DirectShow)");
                TreeNode hdv62 = CardNode(form, "HDV62_Card0(DirectShow)");
                Assert.Equal(new[] { "Port0", "Port1", "Port2", "Port3" }, bt878.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Single(hdv62.Nodes);
                Assert.Same(bt878.Tag, form.CurrentDevice);
                Assert.True(form.CurrentDevice.IsPortOpened(0));

                // Moving to the HDV62 node switches the current device and opens its only port.
                form.TreeViewDevice.SelectedNode = hdv62.Nodes[0];
                ViewDevice device = form.CurrentDevice;
                Assert.Same(hdv62.Tag, device);
                Assert.True(device.IsPortOpened(0));
                // Contrast, Hue, Saturation, H Delay at the card's values.
                Assert.Equal(new[] { 128, 0, 128, 0 }, form.TrackBarAdjustmentElement.Take(4).Select(t => t.Value));

                // A slider moved by the user reaches the card and is read back from it after
                // the port was closed (its filters released) and opened again.
                TrackBar contrast = form.TrackBarAdjustmentElement[0];
                // Setting Value alone raises no Scroll event. The handler is therefore invoked by
                // reflection with the slider as sender, as a user drag would.
                contrast.Value = 200;
                typeof(MainForm).GetMethod("TrackBar_Scroll", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { contrast, EventArgs.Empty });
                // Selecting another card's port closes the HDV62 port, which the next line checks.
                form.TreeViewDevice.SelectedNode = bt878.Nodes[2];
                Assert.False(device.IsPortOpened(0));
                // Forget the program's copy, so only the card can give 200 back.
                device.v_Adjustments[0].parameter.Cast<Parameter>().First().p_Value = 0;
                // Reopening the port must fill the sliders from the card itself.
                form.TreeViewDevice.SelectedNode = hdv62.Nodes[0];
                Assert.Equal(200, form.TrackBarAdjustmentElement[0].Value);
                // Puts the card's contrast back to the 128 seen at the start.
                Assert.Equal(0, device.SetImageConfig(0, 128));
            });
        }

        /// <summary>
        /// Runs the same start, check and stop cycle on Bt878 port 1, once for each colour format.
        /// </summary>
        [Fact]
        public void ContinuousGrabOnABt878PortShowsALivePictureInRgb32AndGrayAndStopFreezesIt()
        {
            WithMainForm(form =>
            {
                form.TreeViewDevice.SelectedNode = CardNode(form, "RTV-44_Card0(DirectShow)").Nodes[1];
                ViewDevice device = form.CurrentDevice;
                ToolStripButton grab = Field<ToolStripButton>(form, "ToolButtonContinueGrab");
                ToolStripStatusLabel frames = Field<ToolStripStatusLabel>(form, "ToolStripStatusFrames");
                ToolStripStatusLabel rate = Field<ToolStripStatusLabel>(form, "ToolStripCaptureFrameRate");

                foreach (string format in new[] { "MenuItemRGB32", "MenuItemGray" })
                {
                    Choose(form, format);
                    // Cleared so that the wait below needs an image drawn in this format.
                    device.v_FrameImage[1, 0].Image = null;
                    grab.PerformClick();
                    // Waits up to 5 s for 25 frames and a drawn picture. The frames counter and
                    // the rate label are filled by then.
                    Assert.True(PumpUntil(() => device.v_TotalFrame[1] >= 25 && device.v_FrameImage[1, 0].Image != null, 5000));
                    Bitmap shown = (Bitmap)device.v_FrameImage[1, 0].Image;
                    Assert.Equal(new Size(640, 480), shown.Size);
                    // Grey is shown as an 8-bit indexed bitmap and RGB32 as 32-bit RGB.
                    Assert.Equal(format == "MenuItemGray" ? PixelFormat.Format8bppIndexed : PixelFormat.Format32bppRgb, shown.PixelFormat);
                    // Pixel (8, 8) lies in the first bar, which is white at 191 on input 0.
                    Assert.Equal(Color.FromArgb(255, White, White, White), shown.GetPixel(8, 8));
                    Assert.NotEqual("total : 0 frames", frames.Text);
                    Assert.Matches(@"capture rate = \d+\.\d\d fps", rate.Text);

                    // A second click on the same button stops the grab.
                    grab.PerformClick();
                    // The 150 ms pump lets frames already in flight land before the count is
                    // taken. The count must then stay unchanged for 300 ms.
                    PumpUntil(() => false, 150);
                    int total = device.v_TotalFrame[1];
                    PumpUntil(() => false, 300);
                    Assert.Equal(total, device.v_TotalFrame[1]);
                }
            });
        }

        /// <summary>
        /// Turning on channel selection makes the grab draw one view per channel of port 0, as the
        /// decoder steps through its four inputs.
        /// </summary>
        [Fact]
        public void ChannelExtensionGrabOnABt878PortDrawsEachChannelViewInTurn()
        {
            WithMainForm(form =>
            {
                form.TreeViewDevice.SelectedNode = CardNode(form, "RTV-44_Card0(DirectShow)").Nodes[0];
                ViewDevice device = form.CurrentDevice;
                Field<ToolStripMenuItem>(form, "MenuItemSelectChannelEnable").PerformClick();
                Choose(form, "MenuItemRGB32");
                ToolStripButton grab = Field<ToolStripButton>(form, "ToolButtonContinueGrab");
                grab.PerformClick();
                // The port's decoder moves on to the next input every 10 frames.
                Assert.True(PumpUntil(() => Enumerable.Range(0, 4).All(c => device.v_FrameImage[0, c].Image != null), 10000));
                grab.PerformClick();
            });
        }

        /// <summary>
        /// The same cycle as the Bt878 test, but on the HDV62 port. Here pixel data is checked in
        /// v_FrameAddress instead of the shown bitmap.
        /// </summary>
        [Fact]
        public void ContinuousGrabOnTheHdv62PortShowsALivePictureInRgb32AndGrayAndStopFreezesIt()
        {
            WithMainForm(form =>
            {
                form.TreeViewDevice.SelectedNode = CardNode(form, "HDV62_Card0(DirectShow)").Nodes[0];
                ViewDevice device = form.CurrentDevice;
                ToolStripButton grab = Field<ToolStripButton>(form, "ToolButtonContinueGrab");

                foreach (string format in new[] { "MenuItemRGB32", "MenuItemGray" })
                {
                    Choose(form, format);
                    device.v_FrameImage[0, 0].Image = null;
                    grab.PerformClick();
                    Assert.True(PumpUntil(() => device.v_TotalFrame[0] >= 25 && device.v_FrameImage[0, 0].Image != null, 5000));
                    // 720p from the YPbPr input (input 1 turns the bars by one: yellow first).
                    Assert.Equal(new[] { 1280, 720 }, new[] { device.v_FrameInfo_Width[0], device.v_FrameInfo_Height[0] });
                    if (format == "MenuItemGray")
                    {
                        // In grey the first byte is the top-left pixel, which lies in the yellow
                        // bar, so it holds the yellow luma.
                        Assert.Equal(Yellow, At(device.v_FrameAddress[0, 0], 0));
                    }
                    else
                    {
                        // In RGB32 the first pixel's B, G, R bytes are 75% yellow.
                        AssertPixel(0xBFBF00, device.v_FrameAddress[0, 0], 0);
                    }

                    grab.PerformClick();
                    PumpUntil(() => false, 150);
                    int total = device.v_TotalFrame[0];
                    PumpUntil(() => false, 300);
                    Assert.Equal(total, device.v_TotalFrame[0]);
                }
            });
        }

        /// <summary>
        /// Works on the card object directly, on port 2, and restores the standard and brightness
        /// in finally.
        /// </summary>
        [Fact]
        public void VideoStandardImageSizeColourFormatAndSlidersChangeWhatABt878PortDelivers()
        {
            RTV_DS card = OpenBt878Port(2);
            try
            {
                // Standard 1, which the comment below identifies as PAL, followed by size format
                // 2.
                Assert.Equal(0, card.SetVideoFormat(1));
                Assert.Equal(0, card.SetVideoSizeFormat(2));
                // The standard read back from the decoder keeps PAL's size.
                short standard = 0;
                Assert.Equal(0, card.GetVideoFormat(ref standard));
                // The decoder's own standard must come back as 1, with the frame size at 384 ×
                // 288.
                Assert.Equal(new[] { 1, 384, 288 }, new[] { standard, card.v_FrameInfo_Width[2], card.v_FrameInfo_Height[2] });
                // Format 4 is read as 4 bytes per pixel, so the stride is 384 × 4.
                Assert.Equal(0, card.SetColorFormat(4));
                StartGrab(card);
                NextFrame(card, 2);
                // PAL CIF, 384 x 288: the bars end at row 191 (yellow is bar 1, from x = 48),
                // the grey ramps start at row 192.
                IntPtr frame = card.v_FrameAddress[2, 0];
                int stride = 384 * 4;
                Assert.Equal(new[] { 384, 288 }, new[] { card.v_FrameInfo_Width[2], card.v_FrameInfo_Height[2] });
                // Two thirds of 288 is 192, so rows 0..191 hold the bars. Each of the 8 bars is
                // 384 / 8 = 48 pixels wide, so x = 56 is in bar 1, yellow.
                AssertPixel(0xBFBF00, frame, 191 * stride + 56 * 4);
                AssertGrey(frame, 192 * stride + 56 * 4);

                // Brightness up: the black bar (from x = 336) turns grey.
                Assert.Equal(0, card.SetImageConfig(0, 4589));
                NextFrame(card, 2);
                // Blue byte of pixel (360, 10) in the black bar, which is bar 7 (336..383). Once
                // brightened it must read 90..120.
                Assert.InRange(At(frame, 10 * stride + 360 * 4), 90, 120);
                Assert.Equal(0, card.SetImageConfig(0, 750));

                // Gray: the card sends YUY2 with its colour off, top row first; the program keeps Y.
                Assert.Equal(0, card.SetColorFormat(0));
                StartGrab(card);
                NextFrame(card, 2);
                frame = card.v_FrameAddress[2, 0];
                // Pixel (8, 0) white, pixel (56, 191) yellow and pixel (360, 10) black, with
                // brightness back at 750.
                Assert.Equal(new byte[] { White, Yellow, 0 }, new[] { At(frame, 8), At(frame, 191 * 384 + 56), At(frame, 10 * 384 + 360) });
            }
            finally
            {
                card.SetImageConfig(0, 750);
                card.SetVideoFormat(0);
                card.Dispose();
            }
        }

        /// <summary>
        /// Checks that the timing menu and the Cropping dialog both change the frame size the HDV62
        /// delivers.
        /// </summary>
        [Fact]
        public void Hdv62TimingMenuAndCroppingDialogChangeTheFrameTheCardDelivers()
        {
            WithMainForm(form =>
            {
                form.TreeViewDevice.SelectedNode = CardNode(form, "HDV62_Card0(DirectShow)").Nodes[0];
                ViewDevice device = form.CurrentDevice;
                Choose(form, "MenuItemRGB32");
                // The HDMI 60 fps timing, which the comment below reads as 640 × 480.
                Choose(form, "MenuItemHDMI_VGA_60fps");
                StartGrab(device);
                NextFrame(device, 0);
                // HDMI (input 2: cyan first) at 640 x 480: bars to row 319, ramps from row 320.
                IntPtr frame = device.v_FrameAddress[0, 0];
                Assert.Equal(new[] { 640, 480 }, new[] { device.v_FrameInfo_Width[0], device.v_FrameInfo_Height[0] });
                // The stride is 640 × 4 = 2560, and offset 32 is x = 8, in bar 0, which is cyan on
                // input 2. Row 319 is the last bar row.
                AssertPixel(0x00BFBF, frame, 319 * 2560 + 32);
                AssertGrey(frame, 320 * 2560 + 32);
                Assert.Equal(0, device.Stop());

                // The dialog opens with the card's current frame, so Width shows 640.
                HDV62_Cropping cropping = new HDV62_Cropping();
                cropping.Show();
                Assert.Equal("640", Field<TextBox>(cropping, "textBox_Width").Text);
                Field<TextBox>(cropping, "textBox_X").Text = "160";
                Field<TextBox>(cropping, "textBox_Y").Text = "120";
                Field<TextBox>(cropping, "textBox_Width").Text = "320";
                Field<TextBox>(cropping, "textBox_Height").Text = "240";
                // OK writes the crop to the card. The next grab must deliver it.
                Field<Button>(cropping, "button_OK").PerformClick();

                StartGrab(device);
                NextFrame(device, 0);
                // 320 x 240 from (160, 120): its row 199 is the input's row 319 (magenta bar at
                // x = 168), its row 200 the first ramp row.
                frame = device.v_FrameAddress[0, 0];
                Assert.Equal(new[] { 320, 240 }, new[] { device.v_FrameInfo_Width[0], device.v_FrameInfo_Height[0] });
                // The stride is now 320 × 4 = 1280. x = 8 in the crop is x = 168 in the input, bar
                // 2, and (2 + 2) % 8 = 4 gives magenta.
                AssertPixel(0xBF00BF, frame, 199 * 1280 + 32);
                AssertGrey(frame, 200 * 1280 + 32);
                Assert.Equal(0, device.Stop());

                cropping = new HDV62_Cropping();
                cropping.Show();
                // A new dialog reads the crop back from the card, not from the earlier dialog.
                Assert.Equal(new[] { "160", "120", "320", "240" }, new[] { "textBox_X", "textBox_Y", "textBox_Width", "textBox_Height" }.Select(t => Field<TextBox>(cropping, t).Text));
                cropping.Close();
            });
        }

        /// <summary>
        /// Building the card again must show an EEPROM write that survived, and leave the
        /// neighbouring byte alone.
        /// </summary>
        [Fact]
        public void EepromWriteIsReadBackAfterTheCardIsBuiltAgainAndGpioReadsItsLoopback()
        {
            // As MainForm_Load: the card's name and port count come from its EEPROM.
            RTV_DS card = new RTV_DS(0, 0);
            Assert.Equal(new object[] { "RTV-44", 4 }, new object[] { card.v_DeviceName, card.PORT_NUM_OF_DEVICE });
            // As Tool > EEPROM: port 0 is opened for the access.
            byte old = 0, other = 0, back = 0;
            // Port 0 must be open for any EEPROM access.
            Assert.Equal(0, card.OpenPort(0));
            Assert.Equal(0, card.ReadEEPROM(0x20, ref old));
            Assert.Equal(0, card.ReadEEPROM(0x21, ref other));
            // XOR with 0x5A always changes the byte, so reading it back cannot pass on the old
            // value.
            Assert.Equal(0, card.WriteEEPROM(0x20, (byte)(old ^ 0x5A)));
            // Dispose, then a new card object, so the read below comes from the card and not from
            // the old object.
            card.Dispose();

            card = new RTV_DS(0, 0);
            try
            {
                Assert.Equal(0, card.OpenPort(0));
                Assert.Equal(0, card.ReadEEPROM(0x20, ref back));
                Assert.Equal(old ^ 0x5A, back);
                Assert.Equal(0, card.ReadEEPROM(0x21, ref back));
                // Byte 0x21 is unchanged, so the write touched one address only.
                Assert.Equal(other, back);

                // The card wires GPIO output 6 back to input 8 through an inverter.
                foreach (byte status in new byte[] { 1, 0, 1 })
                {
                    // Sequence 1, 0, 1 means a stuck input cannot pass by chance.
                    Assert.Equal(0, card.SetGPIO(0, status));
                    Assert.Equal(0, card.GetGPIO(0, ref back));
                    Assert.Equal(status, back);
                }
            }
            finally
            {
                // Writes the original 0x20 byte back whether or not the checks passed.
                card.WriteEEPROM(0x20, old);
                card.Dispose();
            }
        }

        /// <summary>
        /// Both dialogs must reach the card itself: each value is written through the dialog and
        /// then read back through it.
        /// </summary>
        [Fact]
        public void EdidAndTriggerIoDialogsWriteTheirValuesToTheHdv62AndReadThemBack()
        {
            WithMainForm(form =>
            {
                form.TreeViewDevice.SelectedNode = CardNode(form, "HDV62_Card0(DirectShow)").Nodes[0];
                ViewDevice device = form.CurrentDevice;

                EDID edid = new EDID();
                edid.Show();
                Field<TextBox>(edid, "textBox_offr").Text = "16";
                Field<Button>(edid, "button_read").PerformClick();
                string old = Field<TextBox>(edid, "textBox_valr").Text;
                // Adding 77 modulo 256 gives a different value that still fits in a byte.
                string value = ((int.Parse(old) + 77) % 256).ToString();
                Field<TextBox>(edid, "textBox_offw").Text = "16";
                Field<TextBox>(edid, "textBox_valw").Text = value;
                Field<Button>(edid, "button_write").PerformClick();
                // Cleared so that the read which follows, and not leftover text, fills the field.
                Field<TextBox>(edid, "textBox_valr").Text = "";
                Field<Button>(edid, "button_read").PerformClick();
                Assert.Equal(value, Field<TextBox>(edid, "textBox_valr").Text);
                // The dialog locked the ROM again: a write of its own is refused.
                Assert.NotEqual(0, device.EDID_WriteRom(16, 0));
                // Writes the original EDID byte back through the dialog.
                Field<TextBox>(edid, "textBox_valw").Text = old;
                Field<Button>(edid, "button_write").PerformClick();
                edid.Close();

                HDV62_TriggerIO trigger = new HDV62_TriggerIO();
                trigger.Show();
                Field<CheckBox>(trigger, "chk_ExternalTrigger").Checked = true;
                Field<RadioButton>(trigger, "radio_TrigInFalling").Checked = true;
                Field<RadioButton>(trigger, "radio_TrigOutFalling").Checked = true;
                Field<TextBox>(trigger, "textBox_PulseWidth").Text = "1234";
                Field<Button>(trigger, "button_Set").PerformClick();
                // Closed and then rebuilt, so the new dialog's controls can only come from the
                // card.
                trigger.Close();
                try
                {
                    trigger = new HDV62_TriggerIO();
                    trigger.Show();
                    Assert.True(Field<CheckBox>(trigger, "chk_ExternalTrigger").Checked);
                    Assert.True(Field<RadioButton>(trigger, "radio_TrigInFalling").Checked);
                    Assert.True(Field<RadioButton>(trigger, "radio_TrigOutFalling").Checked);
                    Assert.Equal("1234", Field<TextBox>(trigger, "textBox_PulseWidth").Text);
                    trigger.Close();
                }
                finally
                {
                    // Writes 0 to each trigger setting the dialog changed, whether or not the
                    // checks passed.
                    device.TriggerIn_WriteMode(0);
                    device.TriggerIn_WritePolarity(0);
                    device.TriggerOut_WritePolarity(0);
                    device.TriggerOut_WritePulseWidth(0);
                }
            });
        }

        [Fact]
        public void SaveImageWritesTheGrabbedFrameAtItsSize()
        {
            // Port 3 with size format 4, which the saved bitmap shows to be 160 × 120.
            RTV_DS card = OpenBt878Port(3);
            // A random GUID in the name keeps runs apart. The file is deleted in finally.
            string file = Path.Combine(Path.GetTempPath(), "DirectShowTests_" + Guid.NewGuid().ToString("N") + ".png");
            try
            {
                Assert.Equal(0, card.SetColorFormat(4));
                Assert.Equal(0, card.SetVideoSizeFormat(4));
                StartGrab(card);
                NextFrame(card, 3);
                // SaveImage is called with port 3's channel-0 view marked selected.
                card.v_Selecting[3, 0] = true;
                // Type 4 is read back as a bitmap with the frame's size and pixels.
                Assert.Equal(0, card.SaveImage(file, 4));
                using (Bitmap saved = new Bitmap(file))
                {
                    Assert.Equal(new Size(160, 120), saved.Size);
                    Assert.Equal(Color.FromArgb(255, White, White, White), saved.GetPixel(2, 2));
                    // Pixel (30, 118) is below row 80, the end of the bars, so it lies in a grey
                    // ramp.
                    Color ramp = saved.GetPixel(30, 118);
                    Assert.True(ramp.R == ramp.G && ramp.G == ramp.B);
                }
                // Raw data: the frame's B, G, R, A rows from the top, and nothing after them.
                Assert.Equal(0, card.SaveImage(file, 5));
                byte[] raw = File.ReadAllBytes(file);
                // 160 × 120 pixels at 4 bytes each is 76800 bytes, with no header or trailer.
                Assert.Equal(160 * 120 * 4, raw.Length);
                Assert.Equal(new byte[] { White, White, White }, raw.Take(3));
            }
            finally
            {
                card.Dispose();
                File.Delete(file);
            }
        }

        [Fact]
        public void EachPortsCrossbarRoutesItsLowestInputWithSignal()
        {
            // The card is built before the signal change and opened after it. Input 0 of port 2 is
            // cleared in finally.
            RTV_DS card = new RTV_DS(0, 0);
            StandIn.Cards.Bt878[0].Ports[2].Signal[0] = false;
            try
            {
                // Mask 0xC is ports 2 and 3, and channel mask 3 is views 0 and 1.
                card.SetPortIndex(0xC);
                card.SetChannelIndex(3);
                Assert.Equal(0, card.OpenPort());
                Assert.Equal(0, card.SetColorFormat(4));
                StartGrab(card);
                // Port 2 lost input 0 and shows input 1 (yellow bar first); port 3 shows input 0.
                Assert.Equal(new[] { true, false }, new[] { card.v_NoSignal[2, 0], card.v_NoSignal[2, 1] });
                Assert.Equal(new[] { 1, 0 }, new[] { card.vd_crossbarNextChannel[2], card.vd_crossbarNextChannel[3] });
                // Port 2's frame is drawn into view 1, the view of input 1, so the yellow check
                // reads v_FrameAddress[2, 1].
                card.v_Event[2].Reset();
                Assert.True(card.v_Event[2].WaitOne(3000));
                card.Draw(2, 1, true);
                NextFrame(card, 3);
                AssertPixel(0xBFBF00, card.v_FrameAddress[2, 1], 0);
                AssertPixel(0xBFBFBF, card.v_FrameAddress[3, 0], 0);
            }
            finally
            {
                StandIn.Cards.Bt878[0].Ports[2].Signal[0] = true;
                card.Dispose();
            }
        }

        /// <summary>
        /// Renders every HDV62 colour format into v_TempBuffer and checks that all of them show the
        /// same bars.
        /// </summary>
        [Fact]
        public void Hdv62LayoutsOfEveryColourFormatShowTheSamePicture()
        {
            HDV62_DS card = OpenHdv62();
            try
            {
                // The full 1280 × 720 frame, so the bar offsets below need no crop offset.
                card.v_FrameRect[0, 0] = new Rectangle(0, 0, 1280, 720);
                // RGB24, BGR30, YUY2, YUV8 and Y210 as the program draws them: B, G, R per pixel.
                foreach (short format in new short[] { 1, 5, 6, 7, 8 })
                {
                    Assert.Equal(0, card.SetColorFormat(format));
                    StartGrab(card);
                    NextFrame(card, 0);
                    Assert.Equal(0, card.Stop());
                    // Format 5 gives 4 bytes per pixel in v_TempBuffer, and every other format
                    // gives 3.
                    int size = format == 5 ? 4 : 3;
                    for (int bar = 0; bar < 8; bar++)
                    {
                        // Input 1 turns the bars by one; rows 20 (top) and 470 (the last of the bars).
                        int rgb = new[] { 0xBFBFBF, 0xBFBF00, 0x00BFBF, 0x00BF00, 0xBF00BF, 0xBF0000, 0x0000BF, 0x000000 }[(bar + 1) % 8];
                        foreach (int row in new[] { 20, 470 })
                        {
                            // Each bar is 1280 / 8 = 160 pixels wide, so x = bar × 160 + 80 is the
                            // bar's centre. The tolerance of 6 allows for YUV rounding.
                            AssertPixel(rgb, card.v_TempBuffer[0, 0], row * 1280 * size + (bar * 160 + 80) * size, 6);
                        }
                    }
                }
            }
            finally
            {
                card.Dispose();
            }
        }

        /// <summary>
        /// Trigger mode 1 holds frames back until a software trigger. Mode 0 is restored in
        /// finally.
        /// </summary>
        [Fact]
        public void Hdv62TriggerInputLetsAFrameThroughOnlyForEachSoftwareTrigger()
        {
            HDV62_DS card = OpenHdv62();
            try
            {
                Assert.Equal(0, card.TriggerIn_WriteMode(1));
                StartGrab(card);
                card.v_Event[0].Reset();
                // No frame may arrive within 300 ms before any trigger.
                Assert.False(card.v_Event[0].WaitOne(300));
                Assert.Equal(0, card.TriggerIn_SoftwareTrigger());
                Assert.True(card.v_Event[0].WaitOne(1000));
                card.v_Event[0].Reset();
                // After the one triggered frame, no other frame may arrive within 200 ms.
                Assert.False(card.v_Event[0].WaitOne(200));
            }
            finally
            {
                card.TriggerIn_WriteMode(0);
                card.Dispose();
            }
        }

        /// <summary>
        /// Checks the histogram window's chart on screen and the statistics on the status bar
        /// against values computed here from the same frozen frame.
        /// </summary>
        [Fact]
        public void HistogramOnAnHdv62PortFillsTheStatisticsBarFromTheFrame()
        {
            WithMainForm(form =>
            {
                form.TreeViewDevice.SelectedNode = CardNode(form, "HDV62_Card0(DirectShow)").Nodes[0];
                ViewDevice device = form.CurrentDevice;
                ToolStripButton grab = Field<ToolStripButton>(form, "ToolButtonContinueGrab");
                Choose(form, "MenuItemGray");
                // Fit Size puts the whole frame in view, and the view is what is analysed.
                Field<ToolStripButton>(form, "ToolButtonFitSize").PerformClick();
                grab.PerformClick();
                Assert.True(PumpUntil(() => device.v_TotalFrame[0] >= 5 && device.v_FrameImage[0, 0].Image != null, 5000));
                grab.PerformClick();
                // The frozen frame, one grey byte a pixel, and its statistics as the bar gives them.
                byte[] frame = new byte[device.v_FrameInfo_Width[0] * device.v_FrameInfo_Height[0]];
                Marshal.Copy(device.v_FrameAddress[0, 0], frame, 0, frame.Length);
                // The average is integer division of the total, and the SD is the square root of
                // the summed squares over the count, in float, to build the same text.
                int average = (int)(frame.Sum(v => (long)v) / frame.Length);
                long squares = frame.Sum(v => (long)(v - average) * (v - average));
                string expected = "R(Min,Max,Avg,SD) = (" + frame.Min() + "," + frame.Max() + "," + average + "," + (float)Math.Sqrt(squares / (float)frame.Length) + ")";

                form.ToolButtonHistogram.PerformClick();
                // The chart is drawn again when its window is painted again, as after being covered.
                MainForm.FormHistogramAll.Refresh();
                PumpUntil(() => false, 300);
                Panel chart = (Panel)MainForm.FormHistogramAll.Controls["pictureBox1"];
                using (Bitmap seen = new Bitmap(1, 1))
                {
                    using (Graphics screen = Graphics.FromImage(seen))
                    {
                        // Copies one pixel from the screen, not from a bitmap, so this checks what
                        // was actually painted at (2, 2).
                        screen.CopyFromScreen(chart.PointToScreen(new Point(2, 2)), Point.Empty, seen.Size);
                    }
                    Assert.Equal(Color.Black.ToArgb(), seen.GetPixel(0, 0).ToArgb());
                }
                // Focus Cross shows the statistics of the frame on the bar.
                Field<ToolStripButton>(form, "ToolButtonFocusCross").PerformClick();
                Assert.Equal(expected, Field<ToolStripStatusLabel>(form, "ToolStripStatisticsR").Text);
                // Pressing the Histogram button again turns it off before the YUY2 crop run.
                form.ToolButtonHistogram.PerformClick();

                // In YUY2, on a crop of fewer than 256 pixels: each pixel counts once, and the
                // histogram holds this crop's pixels alone.
                AssertYuy2CropStatistics(form);
                // 3 channels × 81 pixels is 243 counts, so the histogram holds nothing but this
                // crop.
                Assert.Equal(3 * 81, Enumerable.Range(0, 256).Sum(v => device.v_HistogramR[0, v] + device.v_HistogramG[0, v] + device.v_HistogramB[0, v]));
            });
        }

        /// <summary>
        /// Holds FFTLock so the FFT worker waits with a frame while the window closes. Opening the
        /// window again must still produce a spectrum.
        /// </summary>
        [Fact]
        public void Hdv62FftWindowClosedWhileAFrameWaitsForTheTransformCanBeOpenedAgain()
        {
            WithMainForm(form =>
            {
                form.TreeViewDevice.SelectedNode = CardNode(form, "HDV62_Card0(DirectShow)").Nodes[0];
                ViewDevice device = form.CurrentDevice;
                ToolStripButton fft = form.ToolButtonFourierTransform;
                Choose(form, "MenuItemGray");
                StartGrab(device);
                try
                {
                    // The FFT worker is held at its lock with a frame while the window closes.
                    lock (Field<object>(device, "FFTLock"))
                    {
                        fft.PerformClick();
                        form.g_nDrawCount = 0;
                        NextFrame(device, 0);
                        fft.PerformClick();
                    }
                    // The one worker takes the next frame only after that one.
                    fft.PerformClick();
                    PictureBox spectrum = Field<PictureBox>(MainForm.FormFFTDisplay, "pictureBoxFFT");
                    Assert.True(PumpUntil(() => spectrum.Image != null, 5000));
                    fft.PerformClick();
                }
                finally
                {
                    // Stops the grab even when the wait fails.
                    device.Stop();
                }
            });
        }

        [Fact]
        public void StatisticsOfAYuy2AreaOnABt878PortCountEachPixelOnce()
        {
            WithMainForm(form =>
            {
                // Port 0 of the Bt878 card, so the crop statistics are checked on both card types.
                form.TreeViewDevice.SelectedNode = CardNode(form, "RTV-44_Card0(DirectShow)").Nodes[0];
                AssertYuy2CropStatistics(form);
            });
        }
    }
}
