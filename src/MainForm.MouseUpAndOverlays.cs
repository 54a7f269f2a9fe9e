/*
 * Handles mouse release over the frame picture boxes of the current device, and keeps the line and
 * cross overlays and their chart windows in step with it. A release ends any pan. A large enough
 * drag rectangle becomes a zoom: it sets the magnify factors and recentres the image. A click on
 * the port and channel that drive the analysis tools places the focus-value line, histogram row,
 * HSI line and focus cross. Those positions are stored in image coordinates, and the Draw helpers
 * map them back to box pixels through the current frame rectangle and magnify factors. This is why
 * those helpers must run again after any zoom.
 */
using System;
using System.IO.Ports;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
using Microsoft.Win32;
using DirectShowLib;

namespace ViewCreatorPro
{
	public partial class MainForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// Resolves which port and channel the clicked box belongs to and checks that a frame is
        /// loaded. It then either finishes a zoom drag or updates the analysis tools for the
        /// clicked point.
        /// </summary>
        private void ImageDrawMouseUp(object sender, MouseEventArgs e)
		{
			// Panning ends on any button release, before the left-button check, so a right-button
			// release also stops a move.
			if (ImageMoving) 
			{
				ImageMoving = false;
				this.Cursor = Cursors.Default;
			}

			if (e.Button != MouseButtons.Left || CurrentDevice == null)
				return;

            int port = 0;
            int channel = 0;
            // i starts at 4 as the "not found" marker. Setting port to 3 before the break ends the
            // outer loop, so the found port is kept in i. For a box at [1,2]: i=1, port becomes 3
            // and channel stays 2, then the outer increment makes port 4 and the loop exits. Port
            // is restored to 1 below. When nothing matches, i stays 4 and channel ends at 4.
            int i = 4;

            PictureBox pbox = (PictureBox)sender;

            //1.Find the number of port and the number of channel in which the sender is contained.
            for (port = 0; port < 4; port++)
            {
                for (channel = 0; channel < 4; channel++)
                {
                    // The match is by reference against the device's own picture box array.
                    if (pbox == CurrentDevice.v_FrameImage[port, channel])
                    {
                        i = port;
                        port = 3;
                        break;
                    }
                }
            }

            port = i;
            //Didn't find.
            if (port == 4 || channel == 4)
                return;

            //For 2008.01.13.
            int X_Idx = e.X;
            // e.X and e.Y are relative to the clicked picture box, not to the image.
            int Y_Idx = e.Y;

            //2.No data available.
			if (CurrentDevice.v_FrameInfo_Width[port] <= 0       ||
				CurrentDevice.v_FrameInfo_Height[port] <= 0      ||
				CurrentDevice.v_FrameAddress[port, channel] == System.IntPtr.Zero ||
				CurrentDevice.v_FrameImage[port, channel].Image == null)
			{
				// The drag flag is cleared here too, so a drag begun on an empty box cannot
				// complete on a later release.
				ImageDragging = false;
				return;
			}

            //3.To identify this image whether been Zoomed. If an image is currently Zoomed,
            //     user can drag this image.
			if(ImageDragging)
			{
				// The four Rec controls for this box are hidden, since the rubber band is no
				// longer needed once the drag ends.
				ImageDragging = false;

                //For 2008.01.13.
                for (i = 0; i < 4; i++)
                    Rec[port, channel, i].Visible = false;

                // The release point is clamped into the box, e.g. X=-3 becomes 0 and X=Width
                // becomes Width-1. The clamped values are also what the click handling below uses
                // if the drag turns out too small.
                if (X_Idx < 0)
                    X_Idx = 0;
                if (Y_Idx < 0)
                    Y_Idx = 0;
                if (X_Idx >= CurrentDevice.v_FrameImage[port, channel].Width)
                    X_Idx = CurrentDevice.v_FrameImage[port, channel].Width - 1;
                if (Y_Idx >= CurrentDevice.v_FrameImage[port, channel].Height)
                    Y_Idx = CurrentDevice.v_FrameImage[port, channel].Height - 1;

                // A leftward drag leaves a negative Width, and Right is then the smaller edge. For
                // X=100 and Width=-40, Right is 60, so the rectangle becomes X=60, Width=40.
                // Height and Y are handled the same way.
                if (ImageDragRect.Width < 0)
                {
                    int TmpChanged = ImageDragRect.Right;
                    ImageDragRect.Width = -ImageDragRect.Width;
                    ImageDragRect.X = TmpChanged;
                }
                if (ImageDragRect.Height < 0)
                {
                    int TmpChanged = ImageDragRect.Bottom;
                    ImageDragRect.Height = -ImageDragRect.Height;
                    ImageDragRect.Y = TmpChanged;
                }

                // The first point is the top-left corner and the second the
                // bottom-right, both in box coordinates.
                System.Drawing.Point LeftTopCorner = new System.Drawing.Point();    //For 2008.01.13. Find
                System.Drawing.Point RightBottomCorner = new System.Drawing.Point();      //mouse position in image.

                LeftTopCorner.X = ImageDragRect.Left;
                LeftTopCorner.Y = ImageDragRect.Top;
                RightBottomCorner.X = ImageDragRect.Right;
                RightBottomCorner.Y = ImageDragRect.Bottom;

                // Both corners go through TranslateCoordinate, which turns box pixels into image
                // pixels for this port and channel.
                System.Drawing.Point P1 = CurrentDevice.TranslateCoordinate(port, channel, LeftTopCorner);
                System.Drawing.Point P2 = CurrentDevice.TranslateCoordinate(port, channel, RightBottomCorner);

                // The zoom applies only when the box rectangle is over 2 pixels each way and
                // covers at least 5 image pixels each way. A smaller drag falls through and is
                // handled as a plain click.
                if ((ImageDragRect.Right - ImageDragRect.Left) > 2 && (ImageDragRect.Bottom - ImageDragRect.Top) > 2
                    && (P2.X - P1.X >= 5) && (P2.Y - P1.Y >= 5)) 
				{
                    // The display area is the port box, with width halved for two or more channels
                    // and height halved for three or more. For example, an 800x600 box with four
                    // channels gives 400x300.
                    int iWidth = PortFrameBox[port].Width;
                    int iHeight = PortFrameBox[port].Height;

                    if (Cur_ChannelCount >= 2)
                        iWidth = iWidth / 2;
                    if (Cur_ChannelCount >= 3)
                        iHeight = iHeight / 2;

                    // Magnify is the display size less a 4-pixel margin over the selected image
                    // size. For example, (400-4)/99 = 4.0 horizontally. Width and height are
                    // scaled separately, so the aspect ratio can change.
                    CurrentDevice.v_WidthMagnify[port, channel] = (double)(iWidth - 4) / (double)(P2.X - P1.X);
                    CurrentDevice.v_HeightMagnify[port, channel] = (double)(iHeight - 4) / (double)(P2.Y - P1.Y);

                    // The ratio is shown only for the port and channel the status bar reports on.
                    if (Para_Depend_Port == port && Para_Depend_Channel == channel)
                        ToolStripStatusRatios.Text = "ratio = " + CurrentDevice.v_WidthMagnify[port, channel].ToString("#.#0") +
                            ", " + CurrentDevice.v_HeightMagnify[port, channel].ToString("#.#0");

					// The toolbar is set to show the zoom-in state, matching ZoomState.
					ToolButtonZoomIn.Checked = true;
					ToolButtonOriginalSize.Checked = false;
					ToolButtonZoomOut.Checked = false;
					ToolButtonFitSize.Checked = false;
                    ZoomState[port, channel] = Zoom_State.ZoomIn;
                    // The image is refreshed centred on the middle of the selection, in image
                    // coordinates.
                    RefreshImage(port, channel, (P2.X + P1.X) / 2, (P2.Y + P1.Y) / 2, true);

                    ////For 2008.01.13.
					DrawFocusValueLine();
					DrawFocusCross();
                    DrawHsiConversionLine();
					return;
				}
			}

			// Everything below applies only to the port and channel chosen as the source for the
			// analysis tools.
			if (port == Para_Depend_Port && channel == Para_Depend_Channel)
			{
                //Map mouse position to image frame.
                Point MousePos = new Point();
                MousePos.X = X_Idx;
                MousePos.Y = Y_Idx;
                // A negative image coordinate means the click fell outside the image, so nothing
                // is updated.
                Point ImagePos = CurrentDevice.TranslateCoordinate(port, channel, MousePos);

                if (ImagePos.X < 0 || ImagePos.Y < 0)
                    return;

				//1.FocusValue line.
				if (ToolButtonFocusValue.Checked)
				{
					// The overlay line is placed at the box row, while the image row is stored so
					// that DrawFocusValueLine can reposition it after a zoom.
					Transparent[port, channel].Visible = true;
                    Transparent[port, channel].Location = new System.Drawing.Point(0, Y_Idx);  //For 2008.01.14.
                    FocusValueLineYPosition = ImagePos.Y;

					// On a still frame, the whole image row is fetched and drawn on a black chart.
					// While grabbing with more than one channel, only the visible span is fetched
					// and drawn on a gray chart. While grabbing with one channel, the chart is
					// left as it is.
					if(!ToolButtonContinueGrab.Checked)
					{
                        int BitCount = CurrentDevice.v_FrameInfo_BitCount[port];
                        int Count = CurrentDevice.v_FrameInfo_Width[port];
						CurrentDevice.GetFocusValueLineData(port, channel, ImagePos.Y, ref FocusValueLine, ref BitCount);

						FormFocusValueAll.FocusValueChart.SetBackColor(Color.Black);
                        FormFocusValueAll.RePaint(FocusValueLine, BitCount, Count);
					}
                    else if (Cur_ChannelCount > 1)
                    {
                        for (int k = 0; k < 3; k++)
                        {
                            // The three per-color lists are emptied first, so a row outside the
                            // frame leaves an empty chart rather than stale data.
                            if (FocusValueLine[k].Count != 0)
                                FocusValueLine[k].Clear();
                        }

                        int BitCount = CurrentDevice.v_FrameInfo_BitCount[port];
                        int Width = CurrentDevice.v_TailoredBmp[port, channel].Width;

                        //Map mouse position to image frame.
                        Point P1 = new Point(0, 0);
                        // P2 is the image coordinate of the box's top-left corner, i.e. the first
                        // visible image column. It is passed as the start of the fetched span.
                        Point P2 = CurrentDevice.TranslateCoordinate(port, channel, P1);

                        // Rows outside the visible frame rectangle are not fetched. The chart is
                        // still repainted, empty.
                        if (ImagePos.Y >= CurrentDevice.v_FrameRect[port, channel].Top && ImagePos.Y < CurrentDevice.v_FrameRect[port, channel].Bottom)
                        {
                            CurrentDevice.GetFocusValueLineData(port, channel, P2.X, Width, ImagePos.Y, ref FocusValueLine, ref BitCount);
                        }

                        FormFocusValueAll.FocusValueChart.SetBackColor(Color.DimGray);   //For 2008.01.04.
                        FormFocusValueAll.RePaint(FocusValueLine, BitCount, Width, CurrentDevice.v_FrameRect[port, channel].Left);
                    }
				}

                //2.Histogram data
                if(ToolButtonHistogram.Checked)
                {
                    // The row is stored even when no histogram is drawn, so a later redraw uses
                    // the new position.
                    HistogramYPosition = ImagePos.Y;     //For 2008.01.04.

                    if (!ToolButtonContinueGrab.Checked && DrawHistogram())
                    {
                        int B = CurrentDevice.v_FrameInfo_BitCount[port];
                        CurrentDevice.GetHistogramData(port, channel, ImagePos.Y, ref HistogramData, ref B);

                        // B is updated by GetHistogramData through ref before Division is taken,
                        // e.g. B=8 gives Division 255.
                        int Division = (1 << B) - 1;
                        FormHistogramAll.HistogramChart.SetBackColor(Color.Black);
                        FormHistogramAll.RePaint(HistogramData, B, Division);
                    }
                    else if (Cur_ChannelCount > 1 && DrawHistogram())          //For 2008.01.04.
                    {
                        // The three lists are cleared so that a histogram is not built on top of
                        // earlier data.
                        for (int k = 0; k < 3; k++)     //It is RGB data,so capacity is 3.
                        {
                            if (HistogramData[k].Count != 0)
                                HistogramData[k].Clear();
                        }

                        //Get BitCount and Division
                        int B = CurrentDevice.v_FrameInfo_BitCount[port];
                        // In this branch Division is computed from the device's bit count before
                        // the fetch call, and is passed into it.
                        int Division = (1 << B) - 1;

                        //Map mouse position to image frame.
                        Point P1 = new Point(0, 0);
                        Point P2 = CurrentDevice.TranslateCoordinate(port, channel, P1);

                        CurrentDevice.GetHistogramData(port, channel, P2.X, Division, ImagePos.Y, ref HistogramData, ref B);

                        FormHistogramAll.HistogramChart.SetBackColor(Color.DimGray);
                        FormHistogramAll.RePaint(HistogramData, B, Division, CurrentDevice.v_FrameRect[port, channel].Left);
                    }
                }

                //3.HsiConversion line.
                if (ToolButtonHsiConversion.Checked)
                {
                    // The HSI line shares the same Transparent control as the focus-value line, so
                    // enabling both shows one line at the last clicked row.
                    Transparent[port, channel].Visible = true;
                    Transparent[port, channel].Location = new System.Drawing.Point(0, Y_Idx);  //For 2008.01.14.
                    HsiConversionLineYPosition = ImagePos.Y;

                    if (!ToolButtonContinueGrab.Checked)
                    {
                        int BitCount = CurrentDevice.v_FrameInfo_BitCount[port];
                        int Count = CurrentDevice.v_FrameInfo_Width[port];
                        // This follows the same split as the focus-value line: a full row on a
                        // still frame, or the visible span while grabbing with several channels.
                        CurrentDevice.GetHsiConversionLineData(port, channel, ImagePos.Y, ref HsiConversionLine, ref BitCount);

                        FormHsiConversionAll.HsiConversionChart.SetBackColor(Color.Black);
                        FormHsiConversionAll.RePaint(HsiConversionLine, BitCount, Count);
                    }
                    else if (Cur_ChannelCount > 1)
                    {
                        for (int k = 0; k < 3; k++)
                        {
                            if (HsiConversionLine[k].Count != 0)
                                HsiConversionLine[k].Clear();
                        }

                        int BitCount = CurrentDevice.v_FrameInfo_BitCount[port];
                        int Width = CurrentDevice.v_TailoredBmp[port, channel].Width;

                        //Map mouse position to image frame.
                        Point P1 = new Point(0, 0);
                        Point P2 = CurrentDevice.TranslateCoordinate(port, channel, P1);

                        // A row outside the visible frame leaves the cleared lists empty, which
                        // gives a blank chart.
                        if (ImagePos.Y >= CurrentDevice.v_FrameRect[port, channel].Top && ImagePos.Y < CurrentDevice.v_FrameRect[port, channel].Bottom)
                        {
                            CurrentDevice.GetHsiConversionLineData(port, channel, P2.X, Width, ImagePos.Y, ref HsiConversionLine, ref BitCount);
                        }

                        FormHsiConversionAll.HsiConversionChart.SetBackColor(Color.DimGray);   //For 2008.01.04.
                        FormHsiConversionAll.RePaint(HsiConversionLine, BitCount, Width, CurrentDevice.v_FrameRect[port, channel].Left);
                    }
                }


                //4.FocusCross.
                if (ToolButtonFocusCross.Checked)        //For 2008.01.13.
                {
                    // Cross element 0 is the horizontal line and element 1 the vertical one, as
                    // sized in DrawFocusCross.
                    Cross[port, channel, 0].Visible = true;
                    Cross[port, channel, 1].Visible = true;

                    Cross[port, channel, 0].Location = new System.Drawing.Point(0, Y_Idx);
                    Cross[port, channel, 1].Location = new System.Drawing.Point(X_Idx, 0);
                    // Image coordinates are stored so that DrawFocusCross can map the cross back
                    // after zooming.
                    FocusCrossYPosition = ImagePos.Y;
                    FocusCrossXPosition = ImagePos.X;

                    //1)Mouse-position after being changed.
                    if (ImagePos.X >= 0 && ImagePos.Y >= 0)
                    {
                        ToolStripStatusPixel.Text = "p = (" + ImagePos.X + "," + ImagePos.Y + ")";
                    }
                    else
                        return;

                    // The value array is printed from index 2 down to 0 in the colour branches
                    // below.
                    int[] curValue = CurrentDevice.GetDataValue(port, channel, ImagePos);

                    //2)If there are R, G and B data needing to be shown in property window.
                    if (CurrentDevice.v_FrameInfo_BitCount[port] < 15)
                    {
                        ToolStripStatusValue.Text = "v = " + curValue[0];

                        ToolStripStatisticsR.Text = "R(Min,Max,Avg,SD) = (" + CurrentDevice.v_StatisticsR[port, 2]
                            + "," + CurrentDevice.v_StatisticsR[port, 1] + "," + CurrentDevice.v_StatisticsR[port, 0]
                            + "," + CurrentDevice.v_StatisticsSD_R[port] + ")";

                        ToolStripStatisticsG.Text = "G(Min,Max,Avg,SD) = (" + CurrentDevice.v_StatisticsG[port, 2]
                            + "," + CurrentDevice.v_StatisticsG[port, 1] + "," + CurrentDevice.v_StatisticsG[port, 0]
                            + "," + CurrentDevice.v_StatisticsSD_G[port] + ")";

                        ToolStripStatisticsB.Text = "B(Min,Max,Avg,SD) = (" + CurrentDevice.v_StatisticsB[port, 2]
                            + "," + CurrentDevice.v_StatisticsB[port, 1] + "," + CurrentDevice.v_StatisticsB[port, 0]
                            + "," + CurrentDevice.v_StatisticsSD_B[port] + ")";
                    }
                    else if (CurrentDevice.v_FrameInfo_ColorFormat[port] >= 6)
                    {
                        ToolStripStatusValue.Text = "v = YUV(" + curValue[2] + "," + curValue[1] + "," + curValue[0] + ")";

                        ToolStripStatisticsR.Text = "Y(Min,Max,Avg,SD) = (" + CurrentDevice.v_StatisticsR[port, 2]
                            + "," + CurrentDevice.v_StatisticsR[port, 1] + "," + CurrentDevice.v_StatisticsR[port, 0]
                            + "," + CurrentDevice.v_StatisticsSD_R[port] + ")";

                        ToolStripStatisticsG.Text = "U(Min,Max,Avg,SD) = (" + CurrentDevice.v_StatisticsG[port, 2]
                            + "," + CurrentDevice.v_StatisticsG[port, 1] + "," + CurrentDevice.v_StatisticsG[port, 0]
                            + "," + CurrentDevice.v_StatisticsSD_G[port] + ")";

                        ToolStripStatisticsB.Text = "V(Min,Max,Avg,SD) = (" + CurrentDevice.v_StatisticsB[port, 2]
                            + "," + CurrentDevice.v_StatisticsB[port, 1] + "," + CurrentDevice.v_StatisticsB[port, 0]
                            + "," + CurrentDevice.v_StatisticsSD_B[port] + ")";
                    }
                    else
                    {
                        ToolStripStatusValue.Text = "v = RGB(" + curValue[2] + "," + curValue[1] + "," + curValue[0] + ")";

                        ToolStripStatisticsR.Text = "R(Min,Max,Avg,SD) = (" + CurrentDevice.v_StatisticsR[port, 2]
                            + "," + CurrentDevice.v_StatisticsR[port, 1] + "," + CurrentDevice.v_StatisticsR[port, 0]
                            + "," + CurrentDevice.v_StatisticsSD_R[port] + ")";

                        ToolStripStatisticsG.Text = "G(Min,Max,Avg,SD) = (" + CurrentDevice.v_StatisticsG[port, 2]
                            + "," + CurrentDevice.v_StatisticsG[port, 1] + "," + CurrentDevice.v_StatisticsG[port, 0]
                            + "," + CurrentDevice.v_StatisticsSD_G[port] + ")";

                        ToolStripStatisticsB.Text = "B(Min,Max,Avg,SD) = (" + CurrentDevice.v_StatisticsB[port, 2]
                            + "," + CurrentDevice.v_StatisticsB[port, 1] + "," + CurrentDevice.v_StatisticsB[port, 0]
                            + "," + CurrentDevice.v_StatisticsSD_B[port] + ")";
                    }
                }
            }
        }

        /// <summary>
        /// Sizes the shared Transparent line to the box width and hides it when the tool is off.
        /// Otherwise it maps the stored image row to a box row. For example, row 150 with frame top
        /// 100 and magnify 4 gives box Y 200.
        /// </summary>
        private void DrawFocusValueLine()
        {
            if (CurrentDevice == null)
                return;

            int curPort = Para_Depend_Port;
            int curChannel = Para_Depend_Channel;

            // The size is set before the checked test, so it tracks the box even while the line is
            // hidden.
            Transparent[curPort, curChannel].Size = new System.Drawing.Size(CurrentDevice.v_FrameImage[curPort, curChannel].Width, 1);

            if (ToolButtonFocusValue.Checked == false)
            {
                Transparent[curPort, curChannel].Visible = false;
                return;
            }

            // The range includes Bottom, so a row one past the frame's last row still shows the
            // line at the bottom edge.
            if (FocusValueLineYPosition >= CurrentDevice.v_FrameRect[curPort, curChannel].Top 
                && FocusValueLineYPosition <= CurrentDevice.v_FrameRect[curPort, curChannel].Bottom)
            {
                int YOffset = (int)((float)(FocusValueLineYPosition - CurrentDevice.v_FrameRect[curPort, curChannel].Top) * CurrentDevice.v_HeightMagnify[curPort, curChannel]);

                Transparent[curPort, curChannel].Location = new System.Drawing.Point(0, YOffset);
                Transparent[curPort, curChannel].Visible = true;
            }
            else
                Transparent[curPort, curChannel].Visible = false;
        }

        /// <summary>
        /// Does the same as DrawFocusValueLine on the same control, for the HSI row. Because both
        /// methods drive one control, whichever runs later decides its visibility and position.
        /// </summary>
        private void DrawHsiConversionLine()
        {
            if (CurrentDevice == null)
                return;

            int curPort = Para_Depend_Port;
            int curChannel = Para_Depend_Channel;

            Transparent[curPort, curChannel].Size = new System.Drawing.Size(CurrentDevice.v_FrameImage[curPort, curChannel].Width, 1);

            if (ToolButtonHsiConversion.Checked == false)
            {
                Transparent[curPort, curChannel].Visible = false;
                return;
            }

            if (HsiConversionLineYPosition >= CurrentDevice.v_FrameRect[curPort, curChannel].Top
                && HsiConversionLineYPosition <= CurrentDevice.v_FrameRect[curPort, curChannel].Bottom)
            {
                // The offset is truncated to int, so fractional magnify steps round toward zero.
                int YOffset = (int)((float)(HsiConversionLineYPosition - CurrentDevice.v_FrameRect[curPort, curChannel].Top) * CurrentDevice.v_HeightMagnify[curPort, curChannel]);

                Transparent[curPort, curChannel].Location = new System.Drawing.Point(0, YOffset);
                Transparent[curPort, curChannel].Visible = true;
            }
            else
                Transparent[curPort, curChannel].Visible = false;
        }

        /// <summary>
        /// Sizes both cross lines to the box, hides them when the tool is off, and maps each stored
        /// coordinate back to box pixels. The two lines are handled independently, so each is
        /// hidden on its own when its coordinate is outside the frame.
        /// </summary>
        private void DrawFocusCross()
        {
            if (CurrentDevice == null)
                return;

            int curPort = Para_Depend_Port;
            int curChannel = Para_Depend_Channel;

            Cross[curPort, curChannel, 0].Size = new System.Drawing.Size(CurrentDevice.v_FrameImage[curPort, curChannel].Width, 1);
            Cross[curPort, curChannel, 1].Size = new System.Drawing.Size(1, CurrentDevice.v_FrameImage[curPort, curChannel].Height);

            if (ToolButtonFocusCross.Checked == false)
            {
                Cross[curPort, curChannel, 0].Visible = false;
                Cross[curPort, curChannel, 1].Visible = false;
                return;
            }

            if (FocusCrossYPosition >= CurrentDevice.v_FrameRect[curPort, curChannel].Top 
                && FocusCrossYPosition <= CurrentDevice.v_FrameRect[curPort, curChannel].Bottom )
            {
                int YOffset = (int)((float)(FocusCrossYPosition - CurrentDevice.v_FrameRect[curPort, curChannel].Top) * CurrentDevice.v_HeightMagnify[curPort, curChannel]);

                Cross[curPort, curChannel, 0].Location = new System.Drawing.Point(0, YOffset);     //narrow
                Cross[curPort, curChannel, 0].Visible = true;
            }
            else
                Cross[curPort, curChannel, 0].Visible = false;
            
            if(FocusCrossXPosition >= CurrentDevice.v_FrameRect[curPort, curChannel].Left 
                && FocusCrossXPosition <= CurrentDevice.v_FrameRect[curPort, curChannel].Right)
            {
                // The X offset uses the width factor, which can differ from the height factor
                // after a rectangle zoom.
                int XOffset = (int)((float)(FocusCrossXPosition - CurrentDevice.v_FrameRect[curPort, curChannel].Left) * CurrentDevice.v_WidthMagnify[curPort, curChannel]);

                Cross[curPort, curChannel, 1].Location = new System.Drawing.Point(XOffset, 0);     //narrow
                Cross[curPort, curChannel, 1].Visible = true;
            }
            else
                Cross[curPort, curChannel, 1].Visible = false;
        }

        /// <summary>
        /// Toggles the focus-value tool for the analysis port and channel. Nothing happens without
        /// a device or for a local device.
        /// </summary>
        private void ToolButtonFocusValue_Click(object sender, EventArgs e)
        {
            if (CurrentDevice == null || CurrentDevice.v_DeviceType == ViewDevice.DEVICE_TYPE_LOCAL)
                return;

            //Get sender button.
            ToolStripButton Tsb = (ToolStripButton)sender;

            //Get dependent port and chanel.
            int curPort = Para_Depend_Port;
            int curChannel = Para_Depend_Channel;

            // The button's Checked value decides between opening the chart and closing it.
            if (Tsb.Checked)
            {
                // With no frame loaded, every line overlay is hidden, the chart window is closed
                // and the image tools are disabled, so they stay off until a frame arrives.
                if (CurrentDevice.v_FrameAddress[curPort, curChannel] == IntPtr.Zero)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        for (int j = 0; j < 4; j++)
                            Transparent[i, j].Visible = false;
                    }

                    // Any exception from Close is ignored, so a window that was never opened or is
                    // already closed does not stop the reset.
                    try
                    {
                        FormFocusValueAll.Close();
                    }
                    catch
                    {
                    }

                    MessageBox.Show("No data available!", "ViewCreatorPro", MessageBoxButtons.OK);
                    ToolButtonFocusValue.Checked = false;
                    ToolButtonFitSize.Enabled = false;
                    ToolButtonOriginalSize.Enabled = false;
                    ToolButtonZoomIn.Enabled = false;
                    ToolButtonZoomOut.Enabled = false;
                    ToolButtonFocusValue.Enabled = false;
                    ToolButtonFocusCross.Enabled = false;
                    ToolButtonHistogram.Enabled = false;
                    ToolButtonFourierTransform.Enabled = false;
                    ToolButtonHsiConversion.Enabled = false;
                    return;
                }

                // A new chart window is created on every check.
                FormFocusValueAll = new FocusValueAll();
                FormFocusValueAll.Show();

                Point P1 = new Point();
                Point P2 = new Point();

                P2.X = 0;
                // The line starts at the vertical middle of the box. P1 holds that point in image
                // coordinates.
                P2.Y = CurrentDevice.v_FrameImage[curPort, curChannel].Height / 2;
                P1 = CurrentDevice.TranslateCoordinate(curPort, curChannel, P2);

                FocusValueLineYPosition = P1.Y;
                // Top takes the box row, while FocusValueLineYPosition keeps the image row for
                // later redraws.
                Transparent[curPort, curChannel].Top = P2.Y;  //For 2008.01.04.
                Transparent[curPort, curChannel].Visible = Tsb.Checked;

                // The chart is filled here only on a still frame. While grabbing, it is left empty
                // at this point.
                if (!ToolButtonContinueGrab.Checked)
                {
                    int BitCount = CurrentDevice.v_FrameInfo_BitCount[curPort];         //For 2008.01.04.
                    int Count = CurrentDevice.v_FrameInfo_Width[curPort];

                    CurrentDevice.GetFocusValueLineData(curPort, curChannel, P1.Y, ref FocusValueLine, ref BitCount);
                    FormFocusValueAll.FocusValueChart.SetBackColor(Color.Black);
                    FormFocusValueAll.RePaint(FocusValueLine, BitCount, Count);
                }
            }
            else
            {
                // Unchecking closes the window and ignores any error from closing one that is
                // already gone.
                try
                {
                    FormFocusValueAll.Close();
                }
                catch
                {
                }
            }
        }

	}
}
