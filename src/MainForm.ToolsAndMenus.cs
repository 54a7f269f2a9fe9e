/*
 * Handles the main form's toolbar buttons and menu items for a connected view device. These cover
 * the focus-cross overlay, hiding the image, taking a single snapshot, saving or opening an image
 * file, and switching between multi-channel and single-channel display. They also open the
 * auxiliary device dialogs. All handlers work through CurrentDevice and the current
 * Para_Depend_Port/Para_Depend_Channel pair. The focus-cross handlers share the Cross panel array,
 * indexed [port, channel, line], and the FocusCross X/Y positions. Snapshot and image opening
 * enable the analysis toolbar buttons. A focus-cross click with no frame data, or a channel-mode
 * change, disables them again until the next snapshot or opened image.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualBasic;


namespace ViewCreatorPro
{
	public partial class MainForm : System.Windows.Forms.Form
	{
	    /// <summary>
	    /// Turns the focus cross on or off. When it is turned on, the cross is placed at the centre
	    /// of the current port/channel image and that pixel's value and the port's statistics go to
	    /// the status strip. When it is turned off, every cross is hidden. Nothing happens with no
	    /// device or with a local device.
	    /// </summary>
	    private void ToolButtonFocusCross_Click(Object sender, EventArgs e)
        {
            if (CurrentDevice == null || CurrentDevice.v_DeviceType == ViewDevice.DEVICE_TYPE_LOCAL) return;

            int port = Para_Depend_Port, channel = Para_Depend_Channel;
            ToolStripButton tsb = (ToolStripButton)sender;

            if (tsb.Checked)
            {
                // A zero frame address means no frame has been captured for this port/channel.
                // Both toggles are unchecked and all analysis buttons are disabled, so they stay
                // off until a snapshot or an opened image enables them again.
                if (CurrentDevice.v_FrameAddress[port, channel] == IntPtr.Zero)
                {
                    MessageBox.Show("No data available!", "ViewCreatorPro", MessageBoxButtons.OK);
                    ToolButtonFocusValue.Checked = false;
                    ToolButtonFocusCross.Checked = false;
                    ToolButtonFitSize.Enabled = false;
                    ToolButtonOriginalSize.Enabled = false;
                    ToolButtonZoomIn.Enabled = false;
                    ToolButtonZoomOut.Enabled = false;
                    ToolButtonFocusValue.Enabled = false;
                    ToolButtonFocusCross.Enabled = false;
                    ToolButtonHistogram.Enabled = false;
                    ToolButtonFourierTransform.Enabled = false;
                    ToolButtonHsiConversion.Enabled = false;
 
                    // Cross holds 4 ports by 4 channels by 2 line panels, so every pair is hidden,
                    // not only the current one.
                    for(int i = 0; i < 4; i++)
                    {
                        for(int j = 0; j < 4; j++)
                        {
                            Cross[i, j, 0].Visible = false;
                            Cross[i, j, 1].Visible = false;
                        }
                    }

                    return;
                }


                Point p0 = new Point(), p = new Point();
                // The centre is taken with integer division, so a 641 by 480 image gives p =
                // (320,240). The line panels are positioned with p. The stored FocusCross
                // positions use p0, the point returned by TranslateCoordinate.
                p.X = CurrentDevice.v_FrameImage[port, channel].Width / 2;
                p.Y = CurrentDevice.v_FrameImage[port, channel].Height / 2;
                                
                p0 = CurrentDevice.TranslateCoordinate(port, channel, p);
                FocusCrossYPosition = p0.Y;
                FocusCrossXPosition = p0.X;
                Cross[port, channel, 0].Top = p.Y;
                Cross[port, channel, 1].Left = p.X;

                Cross[port, channel, 0].Visible = tsb.Checked;
                Cross[port, channel, 1].Visible = tsb.Checked;

                // A negative coordinate from TranslateCoordinate ends the handler here. The
                // crosses stay visible, but the pixel, value and statistics texts keep their
                // previous contents.
                if (p0.X >= 0 && p0.Y >= 0)
                    ToolStripStatusPixel.Text = "p = (" + p0.X + "," + p0.Y + ")";
                else
                    return;

                int[] Val = CurrentDevice.GetDataValue(port, channel, p0);

                // Below 15 bits only Val[0] is shown. Otherwise colour format 6 or higher is
                // labelled YUV and lower formats RGB, with components printed as Val[2], Val[1],
                // Val[0]. In every branch index 2 of the statistics arrays is shown as Min, 1 as
                // Max, 0 as Avg, and SD comes from the separate SD array.
                if (CurrentDevice.v_FrameInfo_BitCount[port] < 15)
                {
                    ToolStripStatusValue.Text = "v = " + Val[0];
                    ToolStripStatisticsR.Text = "R(Min,Max,Avg,SD) = (" + CurrentDevice.v_StatisticsR[port, 2] + "," + CurrentDevice.v_StatisticsR[port, 1] + "," + CurrentDevice.v_StatisticsR[port, 0] + "," + CurrentDevice.v_StatisticsSD_R[port] + ")";
                    ToolStripStatisticsG.Text = "G(Min,Max,Avg,SD) = (" + CurrentDevice.v_StatisticsG[port, 2] + "," + CurrentDevice.v_StatisticsG[port, 1] + "," + CurrentDevice.v_StatisticsG[port, 0] + "," + CurrentDevice.v_StatisticsSD_G[port] + ")";
                    ToolStripStatisticsB.Text = "B(Min,Max,Avg,SD) = (" + CurrentDevice.v_StatisticsB[port, 2] + "," + CurrentDevice.v_StatisticsB[port, 1] + "," + CurrentDevice.v_StatisticsB[port, 0] + "," + CurrentDevice.v_StatisticsSD_B[port] + ")";
                }
                else if (CurrentDevice.v_FrameInfo_ColorFormat[port] >= 6)
                {
                    // The YUV labels reuse the same R, G and B statistics arrays, shown in the
                    // same order.
                    ToolStripStatusValue.Text = "v = YUV(" + Val[2] + "," + Val[1] + "," + Val[0] + ")";
                    ToolStripStatisticsR.Text = "Y(Min,Max,Avg,SD) = (" + CurrentDevice.v_StatisticsR[port, 2] + "," + CurrentDevice.v_StatisticsR[port, 1] + "," + CurrentDevice.v_StatisticsR[port, 0] + "," + CurrentDevice.v_StatisticsSD_R[port] + ")";
                    ToolStripStatisticsG.Text = "U(Min,Max,Avg,SD) = (" + CurrentDevice.v_StatisticsG[port, 2] + "," + CurrentDevice.v_StatisticsG[port, 1] + "," + CurrentDevice.v_StatisticsG[port, 0] + "," + CurrentDevice.v_StatisticsSD_G[port] + ")";
                    ToolStripStatisticsB.Text = "V(Min,Max,Avg,SD) = (" + CurrentDevice.v_StatisticsB[port, 2] + "," + CurrentDevice.v_StatisticsB[port, 1] + "," + CurrentDevice.v_StatisticsB[port, 0] + "," + CurrentDevice.v_StatisticsSD_B[port] + ")";
                }
                else
                {
                    ToolStripStatusValue.Text = "v = RGB(" + Val[2] + "," + Val[1] + "," + Val[0] + ")";
                    ToolStripStatisticsR.Text = "R(Min,Max,Avg,SD) = (" + CurrentDevice.v_StatisticsR[port, 2] + "," + CurrentDevice.v_StatisticsR[port, 1] + "," + CurrentDevice.v_StatisticsR[port, 0] + "," + CurrentDevice.v_StatisticsSD_R[port] + ")";
                    ToolStripStatisticsG.Text = "G(Min,Max,Avg,SD) = (" + CurrentDevice.v_StatisticsG[port, 2] + "," + CurrentDevice.v_StatisticsG[port, 1] + "," + CurrentDevice.v_StatisticsG[port, 0] + "," + CurrentDevice.v_StatisticsSD_G[port] + ")";
                    ToolStripStatisticsB.Text = "B(Min,Max,Avg,SD) = (" + CurrentDevice.v_StatisticsB[port, 2] + "," + CurrentDevice.v_StatisticsB[port, 1] + "," + CurrentDevice.v_StatisticsB[port, 0] + "," + CurrentDevice.v_StatisticsSD_B[port] + ")";
                }
            }
            else
            {
                // Unchecking hides all sixteen cross pairs but leaves the status strip texts as
                // they were.
                for(int i = 0; i < 4; i++)
                {
                    for(int j = 0; j < 4; j++)
                    {
                        Cross[i, j, 0].Visible = false;
                        Cross[i, j, 1].Visible = false;
                    }
                }              
            }           	
        }
        /// <summary>
        /// Runs when a cross line panel is released. It recomputes the pixel position and status
        /// texts in the same way as the toolbar handler, then updates the stored cross position.
        /// For a horizontal move it also moves the focus-value and HSI lines to the same row.
        /// </summary>
        private void FocusCross_MouseUp(Object sender, MouseEventArgs e)
        {
            int port = Para_Depend_Port, channel = Para_Depend_Channel;
            Panel FCross = (Panel)sender;
            
            Point p0 = new Point(), p = new Point();
            p.X = e.X;
            // A zero mouse coordinate is replaced by the vertical line's Left or the horizontal
            // line's Top. This keeps the point on the cross even when the release reports 0 along
            // a line's thin axis.
            if (p.X == 0) p.X = Cross[port, channel, 1].Left;
            p.Y = e.Y;
            if (p.Y == 0) p.Y = Cross[port, channel, 0].Top;

            p0 = CurrentDevice.TranslateCoordinate(port, channel, p);
            
            // As in the toolbar handler, an off-image point returns before any position is stored
            // or the cross is redrawn.
            if (p0.X >= 0 && p0.Y >= 0)
                ToolStripStatusPixel.Text = "p = (" + p0.X + "," + p0.Y + ")";
            else
                return;

            int[] Val = CurrentDevice.GetDataValue(port, channel, p0);

            if (CurrentDevice.v_FrameInfo_BitCount[port] < 15)
            {
                ToolStripStatusValue.Text = "v = " + Val[0];
                ToolStripStatisticsR.Text = "R(Min,Max,Avg,SD) = (" + CurrentDevice.v_StatisticsR[port, 2] + "," + CurrentDevice.v_StatisticsR[port, 1] + "," + CurrentDevice.v_StatisticsR[port, 0] + "," + CurrentDevice.v_StatisticsSD_R[port] + ")";
                ToolStripStatisticsG.Text = "G(Min,Max,Avg,SD) = (" + CurrentDevice.v_StatisticsG[port, 2] + "," + CurrentDevice.v_StatisticsG[port, 1] + "," + CurrentDevice.v_StatisticsG[port, 0] + "," + CurrentDevice.v_StatisticsSD_G[port] + ")";
                ToolStripStatisticsB.Text = "B(Min,Max,Avg,SD) = (" + CurrentDevice.v_StatisticsB[port, 2] + "," + CurrentDevice.v_StatisticsB[port, 1] + "," + CurrentDevice.v_StatisticsB[port, 0] + "," + CurrentDevice.v_StatisticsSD_B[port] + ")";
            }
            else if (CurrentDevice.v_FrameInfo_ColorFormat[port] >= 6)
            {
                ToolStripStatusValue.Text = "v = YUV(" + Val[2] + "," + Val[1] + "," + Val[0] + ")";
                ToolStripStatisticsR.Text = "Y(Min,Max,Avg,SD) = (" + CurrentDevice.v_StatisticsR[port, 2] + "," + CurrentDevice.v_StatisticsR[port, 1] + "," + CurrentDevice.v_StatisticsR[port, 0] + "," + CurrentDevice.v_StatisticsSD_R[port] + ")";
                ToolStripStatisticsG.Text = "U(Min,Max,Avg,SD) = (" + CurrentDevice.v_StatisticsG[port, 2] + "," + CurrentDevice.v_StatisticsG[port, 1] + "," + CurrentDevice.v_StatisticsG[port, 0] + "," + CurrentDevice.v_StatisticsSD_G[port] + ")";
                ToolStripStatisticsB.Text = "V(Min,Max,Avg,SD) = (" + CurrentDevice.v_StatisticsB[port, 2] + "," + CurrentDevice.v_StatisticsB[port, 1] + "," + CurrentDevice.v_StatisticsB[port, 0] + "," + CurrentDevice.v_StatisticsSD_B[port] + ")";
            }
            else
            {
                ToolStripStatusValue.Text = "v = RGB(" + Val[2] + "," + Val[1] + "," + Val[0] + ")";
                ToolStripStatisticsR.Text = "R(Min,Max,Avg,SD) = (" + CurrentDevice.v_StatisticsR[port, 2] + "," + CurrentDevice.v_StatisticsR[port, 1] + "," + CurrentDevice.v_StatisticsR[port, 0] + "," + CurrentDevice.v_StatisticsSD_R[port] + ")";
                ToolStripStatisticsG.Text = "G(Min,Max,Avg,SD) = (" + CurrentDevice.v_StatisticsG[port, 2] + "," + CurrentDevice.v_StatisticsG[port, 1] + "," + CurrentDevice.v_StatisticsG[port, 0] + "," + CurrentDevice.v_StatisticsSD_G[port] + ")";
                ToolStripStatisticsB.Text = "B(Min,Max,Avg,SD) = (" + CurrentDevice.v_StatisticsB[port, 2] + "," + CurrentDevice.v_StatisticsB[port, 1] + "," + CurrentDevice.v_StatisticsB[port, 0] + "," + CurrentDevice.v_StatisticsSD_B[port] + ")";
            }

            // A panel 1 pixel high updates only FocusCrossXPosition. A panel 1 pixel wide updates
            // FocusCrossYPosition and drives the row-based tools.
            if (FCross.Height == 1)
            {
                FocusCrossXPosition = p0.X;
            }
            else if (FCross.Width == 1)
            {
                FocusCrossYPosition = p0.Y;
                if (ToolButtonFocusValue.Checked)
                {
                    // The focus-value line follows the cross row. BitCount is passed by reference
                    // to GetFocusValueLineData, so RePaint receives whatever bit count that call
                    // leaves, together with the port's frame width.
                    FocusValueLineYPosition = p0.Y;
                    DrawFocusValueLine();

                    int BitCount = CurrentDevice.v_FrameInfo_BitCount[port];
                    int Width = CurrentDevice.v_FrameInfo_Width[port];

                    CurrentDevice.GetFocusValueLineData(port, channel, FocusValueLineYPosition, ref FocusValueLine, ref BitCount);
                    FormFocusValueAll.RePaint(FocusValueLine, BitCount, Width);
                }
                if (ToolButtonHsiConversion.Checked)
                {
                    // The HSI conversion window is refreshed the same way, with its own line
                    // buffer and its own copy of the bit count.
                    HsiConversionLineYPosition = p0.Y;
                    DrawHsiConversionLine();
                    int BitCount = CurrentDevice.v_FrameInfo_BitCount[port];
                    int Width = CurrentDevice.v_FrameInfo_Width[port];
                    CurrentDevice.GetHsiConversionLineData(port, channel, HsiConversionLineYPosition, ref HsiConversionLine, ref BitCount);
                    FormHsiConversionAll.RePaint(HsiConversionLine, BitCount, Width);
                }
            }

            // The cross is redrawn last so it uses the positions stored above.
            DrawFocusCross();
        }
        private void FocusValueLine_MouseUp(Object sender, MouseEventArgs e)
        {
             // A release on the focus-value line is treated as a cross release, but only while the
             // focus cross is switched on.
             if (ToolButtonFocusCross.Checked == false) return;
             FocusCross_MouseUp(sender, e);                
        }
        private void ToolButtonHideImage_Click(Object sender, System.EventArgs e)
        {
            if (CurrentDevice == null || CurrentDevice.v_DeviceType == ViewDevice.DEVICE_TYPE_LOCAL) return;

            // The hide flag is stored on the device and applied to all sixteen channel boxes. When
            // the image is shown again, DrawAllCurCH repaints the current channels.
            ToolStripButton tsb = (ToolStripButton)sender;
            CurrentDevice.v_FrameImageHide = tsb.Checked;
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    ChannelFrameBox[i, j].Visible = !CurrentDevice.v_FrameImageHide;
                }
            }
            if (!tsb.Checked) CurrentDevice.DrawAllCurCH();
        }
        /// <summary>
        /// Takes one frame. Continuous grabbing is stopped first, the worker threads are started if
        /// needed, and timing counters are reset. The analysis buttons are enabled afterwards even
        /// when SnapShot returns an error.
        /// </summary>
        private void ToolButtonSnapShot_Click(Object sender, System.EventArgs e)
        {
            if (CurrentDevice == null || CurrentDevice.v_DeviceType == ViewDevice.DEVICE_TYPE_LOCAL) return;

            // Stopping unchecks the grab button and restores its start icon. A Stop error is only
            // reported, and the 100 ms sleep still runs before the snapshot.
            if (ToolButtonContinueGrab.Checked)
            {
                ToolButtonContinueGrab.Checked = false;
                ToolButtonContinueGrab.Image = Properties.Resources.imagestartgrab;

                int error;
                if ((error = CurrentDevice.Stop()) != 0)
                {
                    string ErrorInformation = "";
                    CurrentDevice.GetErrorMessage(error, ref ErrorInformation);
                    MessageBox.Show(ErrorInformation, "ViewCreatorPro", MessageBoxButtons.OK);
                }
                Thread.Sleep(100);
            }

            // Each thread is created once and kept in its field, so later snapshots reuse the
            // running threads.
            if (mythread == null)
            {
                mythread = new Thread(new ThreadStart(ThreadProc));
                mythread.Start();
            }
            if (DisplayThread == null)
            {
                DisplayThread = new Thread(new ThreadStart(DisplayThreadProc));
                DisplayThread.Start();
            }

            for (int i = 0; i < 4; i++)
            {
                // Each bit of v_CurrentPort selects a port. For example, v_CurrentPort = 5 (binary
                // 0101) resets the frame count and both performance-counter baselines for ports 0
                // and 2 only.
                if ((CurrentDevice.v_CurrentPort & (int)Math.Pow(2, i)) != 0)
                {
                    CurrentDevice.v_TotalFrame[i] = 0;
                    Windows_DLL.QueryPerformanceCounter(ref CurrentDevice.v_Pre[i]);
                    Windows_DLL.QueryPerformanceCounter(ref CurrentDevice.v_DisplayPre[i]);
                }
            }
            // The same VideoSize variable is passed by reference to both format queries, and its
            // resulting value is not read here.
            short VideoSize = 0;

            CurrentDevice.GetColorFormat(ref VideoSize);
            CurrentDevice.GetVideoSizeFormat(ref VideoSize);

            PanelDraw_Resize(null, null);
            // Status is SNAPSHOT only for the duration of the SnapShot call and is set to STOP
            // afterwards, whatever the call returned.
            CurrentDevice.v_Status = ViewDevice.STATUS_SNAPSHOT;
            int er;
            if ((er = CurrentDevice.SnapShot()) != 0)
            {
                string ErrorInformation = "";
                CurrentDevice.GetErrorMessage(er, ref ErrorInformation);
                MessageBox.Show(ErrorInformation, "ViewCreatorPro", MessageBoxButtons.OK);
            }            

            ToolButtonOriginalSize.Enabled = true;
            ToolButtonFitSize.Enabled = true;
            ToolButtonZoomIn.Enabled = true;
            ToolButtonZoomOut.Enabled = true;
            ToolButtonFocusValue.Enabled = true;
            ToolButtonFocusCross.Enabled = true;
            ToolButtonHistogram.Enabled = true;
            ToolButtonFourierTransform.Enabled = true;
            ToolButtonHsiConversion.Enabled = true;

            CurrentDevice.v_Status = ViewDevice.STATUS_STOP;
        }                     	
        /// <summary>
        /// Opens a new modeless EEPROM window on each click. As with the other device dialogs, this
        /// is skipped with no device or a local device.
        /// </summary>
        private void eEPROMToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (CurrentDevice == null || CurrentDevice.v_DeviceType == ViewDevice.DEVICE_TYPE_LOCAL) return;

            EEPROM f = new EEPROM();
            f.Show();
        }
        private void gPIOToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (CurrentDevice == null || CurrentDevice.v_DeviceType == ViewDevice.DEVICE_TYPE_LOCAL) return;

            GPIO f = new GPIO();
            f.Show();
        }                
        private void exitToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Closing the main form runs whatever shutdown the form's closing events perform.
            Close();
        }
    	/// <summary>
    	/// Saves the current image. The file type offered depends on the device type, and the
    	/// chosen filter index is passed to SaveImage along with the file name.
    	/// </summary>
    	private void saveImageToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (CurrentDevice == null) return;

            saveFileDialog.FileName = "";
            saveFileDialog.Title = "Save an image file";

            // Odd device types get five choices, including raw data. RTV_WDM gets three. Any other
            // type keeps the filter the dialog already had.
            if (CurrentDevice.v_DeviceType % 2 == 1)
            {
           	    saveFileDialog.Filter = "Bitmap files (*.bmp)|*.bmp|JPEG files(*.jpg)|*.jpg|TIFF files(*.tif)|*.tif|PNG (*.png)|*.png|Raw Data(*.*)|*.*";
            }
            else if (CurrentDevice.v_DeviceType == ViewDevice.DEVICE_TYPE_RTV_WDM)
            {
                saveFileDialog.Filter = "Bitmap files (*.bmp)|*.bmp|JPEG files(*.jpg)|*.jpg|TIFF files(*.tif)|*.tif";
            }
            
            // The flag is cleared before the dialog opens and tested afterwards. The dialog's
            // return value is not used.
            IfSaveFileOK = false;

            saveFileDialog.ShowDialog();
            
            if (IfSaveFileOK == true)
            {
                string ext = System.IO.Path.GetExtension(saveFileDialog.FileName);
                // With no extension the one matching the filter is appended, so "shot" saved with
                // FilterIndex 2 becomes "shot.jpg". Index 5 (raw data) appends nothing.
                if (ext.Length <= 1)
                {
                    switch (saveFileDialog.FilterIndex)
                    {
                        case 1:
                            saveFileDialog.FileName += ".bmp";
                            break;

                        case 2:
                            saveFileDialog.FileName += ".jpg";
                            break;

                        case 3:
                            saveFileDialog.FileName += ".tif";
                            break;
                        case 4:
                            saveFileDialog.FileName += ".png";
                            break;
                        case 5:
                            saveFileDialog.FileName += "";
                            break;
                    }
                }
                int error;
                if( (error = CurrentDevice.SaveImage(saveFileDialog.FileName, saveFileDialog.FilterIndex)) != 0)
                {
                    string ErrorInformation = "";
                    CurrentDevice.GetErrorMessage(error, ref ErrorInformation);
                    MessageBox.Show(ErrorInformation, "ViewCreatorPro", MessageBoxButtons.OK);
                }
            }
           
        }
    	/// <summary>
    	/// Loads a BMP or JPEG file into the current device. Continuous grabbing is stopped first
    	/// by unchecking the grab button and calling its handler directly.
    	/// </summary>
    	private void openImageToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (CurrentDevice == null) return;

            openFileDialog.Title = "Open an image file";
            openFileDialog.Filter = "Bitmap files (*.bmp)|*.bmp|JPEG files(*.jpg)|*.jpg";
            IfOpenFileOK = false;
            openFileDialog.ShowDialog();

            if (IfOpenFileOK == true)
            {
                if (ToolButtonContinueGrab.Checked)
                {
                    ToolButtonContinueGrab.Checked = false;
                    ToolButtonContinueGrab_Click(ToolButtonContinueGrab, null);
                }
                // A nonzero result from OpenImage returns silently, leaving the analysis buttons
                // in their previous state.
                if (CurrentDevice.OpenImage(openFileDialog.FileName) != 0)
                {
                    return;
                }
                try
                {
                    // An exception while resizing the drawing panel is reported as an unsupported
                    // format. The analysis buttons below are still enabled in that case.
                    PanelDraw_Resize(null, null);
                }
                catch
                {
                    MessageBox.Show("Unsupported image format!", "ViewCreator", MessageBoxButtons.OK);
                }
         

                ToolButtonOriginalSize.Enabled = true;
                ToolButtonFitSize.Enabled = true;
                ToolButtonZoomIn.Enabled = true;
                ToolButtonZoomOut.Enabled = true;
                ToolButtonFocusValue.Enabled = true;
                ToolButtonFocusCross.Enabled = true;
                ToolButtonHistogram.Enabled = true;
                ToolButtonFourierTransform.Enabled = true;
                ToolButtonHsiConversion.Enabled = true;
            }
        }
    	private void openFileDialog_FileOk(object sender, CancelEventArgs e)
        {
            // FileOk is raised only when the user accepts a file, so cancelling leaves
            // IfOpenFileOK false.
            IfOpenFileOK = true;
        }   		        

    	private void softwareTriggerToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Opens a new modeless software-trigger window on each click.
            if (CurrentDevice == null || CurrentDevice.v_DeviceType == ViewDevice.DEVICE_TYPE_LOCAL) return;

            SoftwareTrigger f = new SoftwareTrigger();
            f.Show();
        }        

    	/// <summary>
    	/// Switches between showing all of each device's channels and only one channel. It rebuilds
    	/// the device tree and the channel selection mask, reconnects, and resets the view to 1:1.
    	/// A wait cursor is shown for the duration.
    	/// </summary>
    	private void MenuItemSelectChannelEnable_Click(object sender, System.EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            // Grabbing is stopped and the analysis buttons are disabled because the channel layout
            // changes. A new snapshot or opened image is needed to enable them again.
            if (ToolButtonContinueGrab.Checked)
            {
                ToolButtonContinueGrab.Checked = false;
                ToolButtonContinueGrab_Click(null, null);
            }

            ToolButtonOriginalSize.Enabled = false;
            ToolButtonFitSize.Enabled = false;
            ToolButtonZoomIn.Enabled = false;
            ToolButtonZoomOut.Enabled = false;
            ToolButtonFocusValue.Enabled = false;
            ToolButtonFocusCross.Enabled = false;
            ToolButtonHistogram.Enabled = false;
            ToolButtonFourierTransform.Enabled = false;
            ToolButtonHsiConversion.Enabled = false;

            if (((exToolStripMenuItem)sender).Checked)
            {
                TreeNode subNode, subNode1;

                // device is scanned from index 1 until the first null entry. device[i] maps to
                // tree node i - 1 under the root, and its port nodes get children "CH0" to "CHn-1"
                // tagged with the device, using image index 5 and selected image index 6.
                for(int i = 1; device[i] != null; i++)
                {
                    device[i].CHANNEL_NUM_OF_DEVICE = device[i].CHANNEL_NUM_OF_DEVICE_REAL;
                    for(int j = device[i].PORT_NUM_OF_DEVICE, k = 0; k < j; k++)
                    {
                        subNode = TreeViewDevice.Nodes[0].Nodes[i - 1].Nodes[k];
                        subNode.Nodes.Clear();
                        for(int l = device[i].CHANNEL_NUM_OF_DEVICE, m = 0; m < l; m++)
                        {
                            string str = "CH" + m;
                            subNode1 = subNode.Nodes.Add(str, str);
                            subNode1.Tag = device[i];
                            subNode1.ImageIndex = 5;
                            subNode1.SelectedImageIndex = 6;
                        }
                    }
                }
                Cur_ChannelCount = 4;
                int dwChannelIndex = 0;
                for(int i = 0; i<4; i++)
                {
                    // Builds a mask from the top four channel bits. With CHANNEL_NUM_OF_DEVICE = 4
                    // this gives 8+4+2+1 = 15. With 2 channels the negative exponents give 0.5 and
                    // 0.25, which truncate to 0, so the mask is 2+1 = 3.
                    dwChannelIndex += (int)Math.Pow(2, CurrentDevice.CHANNEL_NUM_OF_DEVICE - 1 - i);
                }
                CurrentDevice.SetChannelIndex(dwChannelIndex);

            	// Under the selected node, the nodes at the channel level get image index 6. These
            	// are its children when it is at level 2, its grandchildren at level 1, and its
            	// great-grandchildren otherwise.
            	TreeNode tn = TreeViewDevice.SelectedNode;
            	int level = tn.Level;
            	
            	for(int i = 0; i < tn.Nodes.Count; i++)
            	{
            		if(level == 2)
              			tn.Nodes[i].ImageIndex = 6;
            		else
            		{            	    
            		    for(int j = 0; j < tn.Nodes[i].Nodes.Count; j++)
            		    {
            	    	    if(level == 1)
            	    	        tn.Nodes[i].Nodes[j].ImageIndex = 6;
            	        	else
            		        {            		    
            	                for(int k = 0; k < tn.Nodes[i].Nodes[j].Nodes.Count; k++)
            	    	            tn.Nodes[i].Nodes[j].Nodes[k].ImageIndex = 6;
            	            }
            	        }
            	    }
            	}
            }
            else
            {
            	TreeNode subNode;
            	
                for(int i = 1; device[i] != null; i++)
                {
                    // Single-channel mode sets each device to one channel and removes the channel
                    // nodes. Only mask 1 is selected.
                    device[i].CHANNEL_NUM_OF_DEVICE = 1;
                    for(int j = device[i].PORT_NUM_OF_DEVICE, k = 0; k < j; k++)
                    {
                        subNode = TreeViewDevice.Nodes[0].Nodes[i - 1].Nodes[k];
                        subNode.Nodes.Clear();
                    }
                }
                Cur_ChannelCount = 1;
                CurrentDevice.SetChannelIndex(1);
            }

            // Both branches then reconnect the channels, reconfigure the image and resize the
            // panel. The view is forced to original size by checking that button and calling its
            // handler.
            CurrentDevice.ConnectChannel();

            ConfigureImage();
            
            PanelDraw_Resize(null, null);
            ToolButtonOriginalSize.Checked = true;        // default image size - resize 1:1
            ToolButtonOriginalSize_Click(null, null);
            
			// Recording is allowed only when exactly one port and one channel are displayed.
			if (Cur_PortCount > 1 || Cur_ChannelCount > 1)
    	        ToolButtonRecord.Enabled = false;
			else
				ToolButtonRecord.Enabled = true;

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// The About windows are modal, and a new instance is created on each click.
        /// </summary>
        private void MenuItemAboutViewCreatorPro_Click(object sender, System.EventArgs e)
        {
            About Form = new About();
            Form.ShowDialog();
        }

        private void MenuItemAboutDevice_Click(object sender, System.EventArgs e)
        {
            About_Device Form = new About_Device();
            Form.ShowDialog();
        }

        private void ToolStripMenuItem_DIO_Click(object sender, EventArgs e)
        {
            // The DIO, trigger I/O and cropping windows open modeless after the same device check,
            // and a new instance is created on each click.
            if (CurrentDevice == null || CurrentDevice.v_DeviceType == ViewDevice.DEVICE_TYPE_LOCAL) return;

            HDV62_DIO f = new HDV62_DIO();
            f.Show();
        }

        private void ToolStripMenuItem_TriggerIO_Click(object sender, EventArgs e)
        {
            if (CurrentDevice == null || CurrentDevice.v_DeviceType == ViewDevice.DEVICE_TYPE_LOCAL) return;

            HDV62_TriggerIO f = new HDV62_TriggerIO();
            f.Show();
        }

		private void MenuItemCropping_Click(object sender, EventArgs e)
        {
            if (CurrentDevice == null || CurrentDevice.v_DeviceType == ViewDevice.DEVICE_TYPE_LOCAL) return;

            HDV62_Cropping f = new HDV62_Cropping();
            f.Show();
        }
	}
		
}
