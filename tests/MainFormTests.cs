using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ViewCreatorPro.Tests
{
    /// <summary>The program's start and live grab, through MainForm as Program.Main runs it.</summary>
    public class MainFormTests
    {
        /// <summary>Pumps the UI thread's messages until the condition holds or the time runs out.</summary>
        internal static bool PumpUntil(Func<bool> done, int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!done())
            {
                if (DateTime.Now > end)
                {
                    return false;
                }
                Application.DoEvents();
                Thread.Sleep(5);
            }
            return true;
        }

        /// <summary>
        /// Shows a main window as Program.Main does and runs the test on it. The window is closed
        /// even when the test fails, which stops its grab and releases its cards for the next test.
        /// </summary>
        internal static void WithMainForm(Action<MainForm> test)
        {
            using (MainForm form = new MainForm())
            {
                form.Show();
                try
                {
                    test(form);
                }
                finally
                {
                    form.Close();
                }
            }
        }

        internal static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
        }

        [Fact]
        public void StartsListsTheCardsAndOpensAPortWithItsAdjustments()
        {
            WithMainForm(form =>
            {
                Application.DoEvents();

                TreeNode local = form.TreeViewDevice.Nodes[0];
                TreeNode wdm = local.Nodes.Cast<TreeNode>().Single(n => n.Text.EndsWith("(WDM)"));
                Assert.Equal("RTV-44_Card0(WDM)", wdm.Text);
                Assert.Equal(4, wdm.Nodes.Count);

                form.TreeViewDevice.SelectedNode = wdm.Nodes[2];
                Assert.Equal(wdm.Tag, form.CurrentDevice);
                Assert.Equal(10, form.PanelAdjustmentElement.Count(panel => panel.Parent != null));
                Assert.Equal(128, form.TrackBarAdjustmentElement[0].Value);
            });
        }

        [Fact]
        public void ContinuousGrabDrawsFramesAndCountsThemAtTheCardsRate()
        {
            WithMainForm(form =>
            {
                TreeNode wdm = form.TreeViewDevice.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text.EndsWith("(WDM)"));
                form.TreeViewDevice.SelectedNode = wdm.Nodes[1];
                ViewDevice device = form.CurrentDevice;
                ToolStripButton grab = Field<ToolStripButton>(form, "ToolButtonContinueGrab");

                Field<ToolStripMenuItem>(form, "MenuItemRGB32").PerformClick();
                grab.PerformClick();
                DateTime start = DateTime.Now;
                // The capture rate the program shows, read at each turn of the pump: each value
                // comes from one frame interval, which a busy machine can stretch or shorten.
                List<double> shown = new List<double>();
                Assert.True(PumpUntil(() =>
                {
                    shown.Add(device.v_CaptureFPS[1]);
                    return device.v_TotalFrame[1] >= 60 && device.v_FrameImage[1, 0].Image != null;
                }, 10000));
                double rate = device.v_TotalFrame[1] / (DateTime.Now - start).TotalSeconds;
                grab.PerformClick();
                PumpUntil(() => false, 200);

                shown.Sort();
                Assert.InRange(shown[shown.Count / 2], rate / 2, rate * 2);
                Assert.StartsWith("total : ", Field<ToolStripStatusLabel>(form, "ToolStripStatusFrames").Text);
                Assert.NotEqual("total : 0 frames", Field<ToolStripStatusLabel>(form, "ToolStripStatusFrames").Text);
            });
        }

        [Fact]
        public void TheWdmContrastRowChangesTheSpreadOfTheWhiteAndBlackBars()
        {
            WithMainForm(form =>
            {
                TreeNode wdm = form.TreeViewDevice.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text.EndsWith("(WDM)"));
                form.TreeViewDevice.SelectedNode = wdm.Nodes[0];
                ViewDevice device = form.CurrentDevice;
                Field<ToolStripMenuItem>(form, "MenuItemGray").PerformClick();
                ToolStripButton snap = Field<ToolStripButton>(form, "ToolButtonSnapShot");
                Func<int> spread = () =>
                {
                    device.v_FrameImage[0, 0].Image = null;
                    snap.PerformClick();
                    Assert.True(PumpUntil(() => device.v_FrameImage[0, 0].Image != null, 3000));
                    // The colour bars along the bottom: white first, black last.
                    return device.GetDataValue(0, 0, new Point(40, 470))[0] - device.GetDataValue(0, 0, new Point(600, 470))[0];
                };
                Assert.Equal(255, spread());

                TrackBar contrast = form.TrackBarAdjustmentElement[Array.FindIndex(form.LabelAdjustmentElement, label => label.Text == "Contrast")];
                contrast.Value = 62;
                typeof(MainForm).GetMethod("TrackBar_Scroll", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { contrast, EventArgs.Empty });
                Assert.InRange(spread(), 125, 129);
            });
        }

        [Fact]
        public void ADragZoomsAPortLaidOutAgainWithoutMovingTheFocusCross()
        {
            WithMainForm(form =>
            {
                TreeNode wdm = form.TreeViewDevice.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text.EndsWith("(WDM)"));
                form.TreeViewDevice.SelectedNode = wdm.Nodes[0];
                ViewDevice device = form.CurrentDevice;
                Field<ToolStripMenuItem>(form, "MenuItemGray").PerformClick();
                // Port 0 is laid out again when it is selected again.
                form.TreeViewDevice.SelectedNode = wdm.Nodes[1];
                form.TreeViewDevice.SelectedNode = wdm.Nodes[0];
                Field<ToolStripButton>(form, "ToolButtonSnapShot").PerformClick();
                Assert.True(PumpUntil(() => device.v_FrameImage[0, 0].Image != null, 3000));
                Field<ToolStripButton>(form, "ToolButtonFocusCross").PerformClick();
                int crossX = Field<int>(form, "FocusCrossXPosition");

                PictureBox image = device.v_FrameImage[0, 0];
                Action<string, int, int> mouse = (name, x, y) => typeof(Control).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(image, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
                mouse("OnMouseDown", 10, 10);
                mouse("OnMouseMove", 210, 160);
                mouse("OnMouseUp", 210, 160);
                Assert.True(device.v_WidthMagnify[0, 0] > 1);
                Assert.Equal(crossX, Field<int>(form, "FocusCrossXPosition"));
            });
        }

        [Fact]
        public void TheHistogramWindowRedrawsBeforeItsFirstDataAndWithoutYGridLines()
        {
            WithMainForm(form =>
            {
                TreeNode hdv62 = form.TreeViewDevice.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text.StartsWith("HDV62"));
                form.TreeViewDevice.SelectedNode = hdv62.Nodes[0];
                ViewDevice device = form.CurrentDevice;
                ToolStripButton grab = Field<ToolStripButton>(form, "ToolButtonContinueGrab");
                Field<ToolStripMenuItem>(form, "MenuItemGray").PerformClick();
                grab.PerformClick();
                Assert.True(PumpUntil(() => device.v_FrameAddress[0, 0] != IntPtr.Zero && device.v_FrameImage[0, 0].Image != null, 5000));
                try
                {
                    // The window opens on a running grab, whose next frame brings its data: a
                    // channel toggle clicked before that redraws the empty chart.
                    form.ToolButtonHistogram.PerformClick();
                    MainForm.FormHistogramAll.ToolButtonHistogramR.PerformClick();
                    // A chart without Y grid lines still has its bottom and top labels.
                    MainForm.FormHistogramAll.HistogramChart.SetYAxisGridCount(0);
                    MainForm.FormHistogramAll.pictureBox1_Paint(null, null);
                }
                finally
                {
                    grab.PerformClick();
                    form.ToolButtonHistogram.PerformClick();
                }
            });
        }

        [Fact]
        public void DriverLibraryLoadsWithEveryExport()
        {
            Assert.Equal(0, RTV_DLL.RTV_DLLInvoke());
            Assert.NotNull(RTV_DLL.DortevexRTV_Detect_Video_Format);
        }
    }
}
