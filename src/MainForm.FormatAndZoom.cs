/*
 * Handles the camera's video-standard, color-format and image-size menus, the AVI record button
 * and the zoom buttons, for a grid of up to 4 ports by 4 channels indexed [port, channel]. Each
 * format handler follows the same order: turn the analysis overlays off, pause continuous grab if
 * it was running, call the device setter, show the device's message and return if that call fails,
 * then clear or refresh frames, resume grab or disable the view tools, and make the chosen menu
 * item act like a radio button. The zoom handlers change the per-cell ZoomState and the magnify,
 * frame rectangle and display size held in CurrentDevice for every selected cell. PanelDraw_Resize
 * lays the port and channel boxes out again and reapplies the stored ZoomState, so any later
 * layout change keeps each cell's zoom mode.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.IO;

namespace ViewCreatorPro
{
	public partial class MainForm : System.Windows.Forms.Form
	{
//************************************************************************************
// Camera Device Menu Item 
//************************************************************************************
		private void MenuItemPAL_CheckStateChanged(object sender, System.EventArgs e)
		{
			// Switches the device to PAL, then rebuilds the view state around the new format.
			if (CurrentDevice==null)
				return;
			// The handler also runs when the item is unchecked; only the change to checked does
			// any work.
			if (!MenuItemPAL.Checked)
				return;

			// Each overlay is unchecked first and its click handler is then called, so the handler
			// sees the off state and tears the overlay down before the format changes.
			ToolButtonFocusValue.Checked=false;
			ToolButtonFocusValue_Click(ToolButtonFocusValue, null);
			ToolButtonFocusCross.Checked=false;
			ToolButtonFocusCross_Click(ToolButtonFocusCross, null);
			ToolButtonHistogram.Checked=false;
			ToolButtonHistogram_Click(ToolButtonHistogram, null);
			ToolButtonHsiConversion.Checked=false;
			ToolButtonHsiConversion_Click(ToolButtonHsiConversion, null);
			ToolButtonFourierTransform.Checked=false;
			ToolButtonFourierTransform_Click(ToolButtonFourierTransform, null);

			// The grab state is saved so grabbing can be resumed after the format change.
			bool b_IsContinueGrab;
			b_IsContinueGrab=ToolButtonContinueGrab.Checked;
			if (b_IsContinueGrab==true)
			{
				ToolButtonContinueGrab.Checked=false;
				ToolButtonContinueGrab_Click(ToolButtonContinueGrab, null);
			}

			int i_Error;
			short VideoFormat;
			string sz_Error;
			VideoFormat=ViewDevice.VIDEO_FORMAT_PAL;
			// A nonzero return is an error code, and GetErrorMessage turns it into the text shown
			// to the user.
			if ((i_Error=CurrentDevice.SetVideoFormat(VideoFormat)) != 0)
			{
				sz_Error="";
				CurrentDevice.GetErrorMessage(i_Error, ref sz_Error);
				MessageBox.Show("Error : Fail to set PAL format"+"\n"+"("+sz_Error+")", "ViewCreatorPro", MessageBoxButtons.OK);
				return;
			}

			// On RTV_WDM devices, adjustments 6 to 9 of the current port are read again so their
			// text boxes and track bars show what the device now holds.
			if (CurrentDevice.v_DeviceType==ViewDevice.DEVICE_TYPE_RTV_WDM)
			{
				Parameter v_Adjustment;
				for (int i=6; i <= 9; i++)
				{
					v_Adjustment=(Parameter)CurrentDevice.v_Adjustments[Para_Depend_Port].parameter[i];
					TextBoxAdjustmentElement[i].Text = v_Adjustment.p_Value.ToString();
					// Maximum is set before Value because a TrackBar throws if Value falls outside
					// Minimum..Maximum; setting them the other way round fails when the new value
					// exceeds the old maximum.
					TrackBarAdjustmentElement[i].Maximum=v_Adjustment.p_Max;
					TrackBarAdjustmentElement[i].Value=v_Adjustment.p_Value;
				}
			}

			//To refresh frame and information in port frame & channel frame
			PanelDraw_Resize(null,null);

			// All 16 frame images are cleared so no frame grabbed in the old format is drawn
			// again.
			for (int i=0; i<4; i++)
			{
				for (int j=0; j<4; j++)
				{
					CurrentDevice.v_FrameImage[i,j].Image=null;
				}
			}
			short VideoSizeFormat=0;
			CurrentDevice.GetVideoSizeFormat(ref VideoSizeFormat);

			// Grabbing restarts only if it was running before; otherwise the zoom and analysis
			// tools are disabled because there is no image to act on.
			if (b_IsContinueGrab==true)
			{
				ToolButtonContinueGrab.Checked=true;
				ToolButtonContinueGrab_Click(ToolButtonContinueGrab, null);
			}
			else
			{
				ToolButtonOriginalSize.Enabled=false;
				ToolButtonFitSize.Enabled=false;
				ToolButtonZoomIn.Enabled=false;
				ToolButtonZoomOut.Enabled=false;
				ToolButtonFocusValue.Enabled=false;
				ToolButtonFocusCross.Enabled=false;
				ToolButtonHistogram.Enabled=false;
				ToolButtonFourierTransform.Enabled=false;
				ToolButtonHsiConversion.Enabled=false;
			}
			// PAL and NTSC behave as a pair: the chosen one is disabled so it cannot be picked
			// again, and the other is unchecked and made selectable.
			MenuItemPAL.Enabled=false;
			MenuItemNTSC.Checked=false;
			MenuItemNTSC.Enabled=true;
		}

		/// <summary>
		/// Shared handler for the color-format submenu items. The sender's Name chooses the format,
		/// and the sender is then made the only checked and disabled item.
		/// </summary>
		private void MenuItemColorFormat_CheckedChanged(object sender, System.EventArgs e)
		{
			if (CurrentDevice==null)
				return;
			exToolStripMenuItem MenuItemSender=(exToolStripMenuItem)sender;
			// Returning for an unchecked sender means that unchecking the other items in the loop
			// below does not repeat this work.
			if (!MenuItemSender.Checked)
				return;

			ToolButtonFocusValue.Checked=false;
			ToolButtonFocusValue_Click(ToolButtonFocusValue, null);
			ToolButtonFocusCross.Checked=false;
			ToolButtonFocusCross_Click(ToolButtonFocusCross, null);
			ToolButtonHistogram.Checked=false;
			ToolButtonHistogram_Click(ToolButtonHistogram, null);
			ToolButtonHsiConversion.Checked=false;
			ToolButtonHsiConversion_Click(ToolButtonHsiConversion, null);
			ToolButtonFourierTransform.Checked=false;
			ToolButtonFourierTransform_Click(ToolButtonFourierTransform, null);

			bool b_IsContinueGrab;
			b_IsContinueGrab=ToolButtonContinueGrab.Checked;
			if (b_IsContinueGrab==true)
			{
				ToolButtonContinueGrab.Checked=false;
				ToolButtonContinueGrab_Click(ToolButtonContinueGrab, null);
			}

			int i_Error;
			short ColorFormat=0;
			// The item name maps to a device constant; a name missing from the switch leaves
			// ColorFormat at 0.
			switch (MenuItemSender.Name)
			{
				case "MenuItemGray":
					ColorFormat=ViewDevice.COLOR_FORMAT_GRAY;
					break;
				case "MenuItemRGB32":
					ColorFormat=ViewDevice.COLOR_FORMAT_RGB32;
					break;
				case "MenuItemRGB24":
					ColorFormat=ViewDevice.COLOR_FORMAT_RGB24;
					break;
				case "MenuItemRGB16":
					ColorFormat=ViewDevice.COLOR_FORMAT_RGB565;
					break;
				case "MenuItemRGB15":
					ColorFormat=ViewDevice.COLOR_FORMAT_RGB555;
					break;
				case "MenuItemYUY2":
					ColorFormat=ViewDevice.COLOR_FORMAT_YUY2;
					break;
				case "MenuItemYU10":
					ColorFormat=ViewDevice.COLOR_FORMAT_YU10;
					break;
				case "MenuItemBGR30":
					ColorFormat=ViewDevice.COLOR_FORMAT_BGR30;
					break;
				case "MenuItemYUV8":
					ColorFormat=ViewDevice.COLOR_FORMAT_YUV8;
					break;
			}
			if ((i_Error=CurrentDevice.SetColorFormat(ColorFormat)) != 0)
			{
				string sz_Error="";
				CurrentDevice.GetErrorMessage(	i_Error, ref sz_Error);
				MessageBox.Show("Error : Fail to set color format"+"\n"+"("+sz_Error+")", "ViewCreatorPro", MessageBoxButtons.OK);
				return;
			}

			if (b_IsContinueGrab==true)
			{
				// Waits 50 ms after the format change before grabbing restarts.
				System.Threading.Thread.Sleep(50);
				ToolButtonContinueGrab.Checked=true;
				ToolButtonContinueGrab_Click(ToolButtonContinueGrab, null);
			}
			else
			{
				for (int i=0; i<4; i++)
				{
					for (int j=0; j<4; j++)
					{
						CurrentDevice.v_FrameImage[i,j].Image=null;
					}
				}
				ToolButtonOriginalSize.Enabled=false;
				ToolButtonFitSize.Enabled=false;
				ToolButtonZoomIn.Enabled=false;
				ToolButtonZoomOut.Enabled=false;
				ToolButtonFocusValue.Enabled=false;
				ToolButtonFocusCross.Enabled=false;
				ToolButtonHistogram.Enabled=false;
				ToolButtonFourierTransform.Enabled=false;
				ToolButtonHsiConversion.Enabled=false;
			}

			// i holds the item count and j walks the items. Every item except the sender is
			// enabled and unchecked, which makes the submenu act as one radio group.
			for (int i=MenuItemColorFormat.DropDownItems.Count, j=0; j<i; j++)
			{
				if ((exToolStripMenuItem)MenuItemColorFormat.DropDownItems[j] != MenuItemSender)
				{
					((exToolStripMenuItem)MenuItemColorFormat.DropDownItems[j]).Enabled=true;
					((exToolStripMenuItem)MenuItemColorFormat.DropDownItems[j]).Checked=false;
				}
			}
			MenuItemSender.Enabled=false;

			//set image size of video device & internal ISP device
			if(CurrentDevice.v_DeviceType == ViewDevice.DEVICE_TYPE_RTV_DS || CurrentDevice.v_DeviceType == ViewDevice.DEVICE_TYPE_RTV_WDM)
			{
				// For RTV_DS or RTV_WDM devices with selnode 1, RGB32/RGB24 and the Full size
				// exclude each other. Choosing RGB32 disables Full, and while Full is checked,
				// RGB32 and RGB24 stay disabled.
				if(selnode == 1)		//DVP
				{
					if((ColorFormat == ViewDevice.COLOR_FORMAT_RGB32) || (ColorFormat == ViewDevice.COLOR_FORMAT_RGB24))
					{
						MenuItemFull.Enabled = false;
					}
					else
					{
						MenuItemFull.Enabled = true;
					}
					if(MenuItemFull.Checked==true)
					{
						MenuItemRGB32.Enabled = false;
						MenuItemRGB24.Enabled = false;
					}
					else
					{
						MenuItemRGB32.Enabled = true;
						MenuItemRGB24.Enabled = true;
					}
				}
			}
		}

		/// <summary>
		/// Shared handler for the image-size submenu items. It follows the same steps as the
		/// color-format handler, and it also adjusts color and adjustment controls that depend on
		/// size.
		/// </summary>
		private void MenuItemImageSize_CheckStateChanged(object sender, System.EventArgs e)
		{
			if (CurrentDevice==null)
				return;
			exToolStripMenuItem MenuItemSender=(exToolStripMenuItem)sender;
			if (!MenuItemSender.Checked)
				return;

			ToolButtonFocusValue.Checked=false;
			ToolButtonFocusValue_Click(ToolButtonFocusValue, null);
			ToolButtonFocusCross.Checked=false;
			ToolButtonFocusCross_Click(ToolButtonFocusCross, null);
			ToolButtonHistogram.Checked=false;
			ToolButtonHistogram_Click(ToolButtonHistogram, null);
			ToolButtonHsiConversion.Checked=false;
			ToolButtonHsiConversion_Click(ToolButtonHsiConversion, null);
			ToolButtonFourierTransform.Checked=false;
			ToolButtonFourierTransform_Click(ToolButtonFourierTransform, null);

			bool b_IsContinueGrab;
			b_IsContinueGrab=ToolButtonContinueGrab.Checked;
			if (b_IsContinueGrab==true)
			{
				ToolButtonContinueGrab.Checked=false;
				ToolButtonContinueGrab_Click(ToolButtonContinueGrab, null);
			}

			//set image size format
			int i_Error;
			short ImageSize=0;
			// A name missing from the switch leaves ImageSize at 0.
			switch (MenuItemSender.Name)
			{
				case "MenuItemFull":
					ImageSize=ViewDevice.SIZE_FORMAT_FULL;
					break;
				case "MenuItemCif":
					ImageSize=ViewDevice.SIZE_FORMAT_CIF;
					break;
				case "MenuItemQcif":
					ImageSize=ViewDevice.SIZE_FORMAT_QCIF;
					break;
			}
			if ((i_Error=CurrentDevice.SetVideoSizeFormat(ImageSize)) != 0)
			{
				string sz_Error="";
				CurrentDevice.GetErrorMessage(	i_Error, ref sz_Error);
				MessageBox.Show("Error : Fail to set image size"+"\n"+"("+sz_Error+")", "ViewCreatorPro", MessageBoxButtons.OK);
				return;
			}

			//set color format of Multi-Port device
			if(CurrentDevice.v_DeviceType == ViewDevice.DEVICE_TYPE_RTV_DS || CurrentDevice.v_DeviceType == ViewDevice.DEVICE_TYPE_RTV_WDM)
			{
				// With selnode 1 and ImageSize 1, RGB16 is checked, because the block further down
				// disables RGB32 and RGB24 for that size.
				if((selnode == 1) && (ImageSize == 1) )		//DVP
				{
					MenuItemRGB16.Checked = true;
				}
			}

			//set enable/disable of adjustment tabpage
			if(CurrentDevice.v_DeviceType == ViewDevice.DEVICE_TYPE_RTV_WDM)
			{
				// On RTV_WDM devices, adjustment panels 6 to 9 are usable only when ImageSize is
				// 1.
				PanelAdjustmentElement[6].Enabled= (ImageSize==1);
				PanelAdjustmentElement[7].Enabled= (ImageSize==1);
				PanelAdjustmentElement[8].Enabled= (ImageSize==1);
				PanelAdjustmentElement[9].Enabled= (ImageSize==1);
			}

			//To refresh frame and information in port frame & channel frame
			PanelDraw_Resize(null,null);

			if (b_IsContinueGrab==true)
			{
				// Waits 100 ms after the size change and layout refresh before grabbing restarts.
				System.Threading.Thread.Sleep(100);
				ToolButtonContinueGrab.Checked=true;
				ToolButtonContinueGrab_Click(ToolButtonContinueGrab, null);
			}
			else
			{
				for (int i=0; i<4; i++)
				{
					for (int j=0; j<4; j++)
					{
						CurrentDevice.v_FrameImage[i,j].Image=null;
					}
				}
				ToolButtonOriginalSize.Enabled=false;
				ToolButtonFitSize.Enabled=false;
				ToolButtonZoomIn.Enabled=false;
				ToolButtonZoomOut.Enabled=false;
				ToolButtonFocusValue.Enabled=false;
				ToolButtonFocusCross.Enabled=false;
				ToolButtonHistogram.Enabled=false;
				ToolButtonFourierTransform.Enabled=false;
				ToolButtonHsiConversion.Enabled=false;
			}
			// Same radio-group handling as for color formats: every other size item is enabled and
			// unchecked, and the sender is disabled.
			for (int i=MenuItemImageSize.DropDownItems.Count, j=0; j<i; j++)
			{
				if ((exToolStripMenuItem)MenuItemImageSize.DropDownItems[j] != MenuItemSender)
				{
					((exToolStripMenuItem)MenuItemImageSize.DropDownItems[j]).Enabled=true;
					((exToolStripMenuItem)MenuItemImageSize.DropDownItems[j]).Checked=false;
				}
			}
			MenuItemSender.Enabled=false;

			//set color format of Multi-Port device
			if(CurrentDevice.v_DeviceType == ViewDevice.DEVICE_TYPE_RTV_DS || CurrentDevice.v_DeviceType == ViewDevice.DEVICE_TYPE_RTV_WDM)
			{
				// This is the reverse side of the exclusion applied in the color-format handler.
				// Size 1 disables RGB32 and RGB24, and an already checked RGB32 or RGB24 keeps
				// Full disabled.
				if(selnode == 1)		//DVP
				{
					if(ImageSize == 1)
					{
						MenuItemRGB32.Enabled = false;
						MenuItemRGB24.Enabled = false;
					}
					else
					{
						MenuItemRGB32.Enabled = true;
						MenuItemRGB24.Enabled = true;
					}
					if((MenuItemRGB32.Checked==true) || (MenuItemRGB24.Checked==true))
					{
						MenuItemFull.Enabled = false;
					}
					else
					{
						MenuItemFull.Enabled = true;
					}
				}
			}
		}

//************************************************************************************
// Camera Device ToolStrip Button
//************************************************************************************
		private void ToolButtonRecord_Click(object sender, System.EventArgs e)
		{
			// Starts or stops AVI recording. Nothing happens without a device or for a local
			// device.
			if (CurrentDevice==null)
				return;
			else if (CurrentDevice.v_DeviceType==ViewDevice.DEVICE_TYPE_LOCAL)
				return;

			// A checked button means recording should start, and an unchecked one means it should
			// stop.
			if (ToolButtonRecord.Checked)
			{
				saveFileDialog.Title="Record Video As";
				saveFileDialog.Filter = "AviFile (*.avi)|*.avi";
				// The flag is cleared before the dialog opens and set only by
				// saveFileDialog_FileOk, so cancelling the dialog leaves it false.
				IfSaveFileOK=false;
				saveFileDialog.ShowDialog();
				if (IfSaveFileOK)
				{
					int i_Error;
					System.IO.FileInfo FileInfo;
					string sz_FileDir;
					// The path is rebuilt from the directory and the bare file name so it always
					// ends in .avi; for example, C:\v\clip.mp4 becomes C:\v\clip.avi.
					FileInfo=new System.IO.FileInfo(saveFileDialog.FileName);
					sz_FileDir=FileInfo.DirectoryName;	
					string name=Path.GetFileNameWithoutExtension(saveFileDialog.FileName);
					string AviFilename=sz_FileDir+"\\"+name+".avi";
					if ((i_Error=CurrentDevice.StartRecorder(AviFilename)) != 0)
					{
						string sz_Error="";
						CurrentDevice.GetErrorMessage(	i_Error, ref sz_Error);
						MessageBox.Show(sz_Error,"ViewCreatorPro", MessageBoxButtons.OK);
						// If the recorder fails to start, the button returns to unchecked with the
						// start icon.
						ToolButtonRecord.Checked=false;
						ToolButtonRecord.Image=Properties.Resources.startrecord;
					}
					else 
					{
						// Once the recorder starts, continuous grab is switched on so frames flow
						// into the recording.
						ToolButtonRecord.Image=Properties.Resources.stoprecord;
						ToolButtonContinueGrab.Checked=true;
						ToolButtonContinueGrab_Click(ToolButtonContinueGrab, null);
					}
				}
				else
				{
					// A cancelled dialog puts the button back to unchecked.
					ToolButtonRecord.Checked=false;
				}
			}
			else
			{
				int i_Error;
				if ((i_Error=CurrentDevice.StopRecorder()) != 0)
				{
					string sz_Error="";
					CurrentDevice.GetErrorMessage(	i_Error, ref sz_Error);
					MessageBox.Show(sz_Error,"ViewCreatorPro", MessageBoxButtons.OK);
					// If stopping fails, the button stays checked with the stop icon because
					// recording is still running.
					ToolButtonRecord.Checked=true;
					ToolButtonRecord.Image=Properties.Resources.stoprecord;
				}
				else
					ToolButtonRecord.Image=Properties.Resources.startrecord;
			}
			// The format menus stay disabled while recording so the stream format cannot change in
			// the middle of a file.
			MenuItemImageSize.Enabled=!ToolButtonRecord.Checked;
			MenuItemColorFormat.Enabled=!ToolButtonRecord.Checked;
			MenuItemVideoFormat.Enabled=!ToolButtonRecord.Checked;
		}

		private void saveFileDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// FileOk fires only when the user accepts a file name, and it is the only place that
			// sets IfSaveFileOK.
			IfSaveFileOK=true;
		}

		private void ToolButtonFitSize_Click(object sender, System.EventArgs e)
		{
			// The four zoom buttons act as a radio group. Their checked states are set before the
			// device checks, so the toolbar shows the choice even without a device.
			ToolButtonOriginalSize.Checked=false;
			ToolButtonZoomIn.Checked=false;
			ToolButtonZoomOut.Checked=false;
			ToolButtonFitSize.Checked=true;

			if (CurrentDevice==null)
				return;
			else if (CurrentDevice.v_DeviceType==ViewDevice.DEVICE_TYPE_LOCAL)
				return;

			// Only the first selected cell writes its ratio to the status bar.
			bool b_FirstSelect=false;
			for (int i=0; i<4; i++)
			{
				for (int j=0; j<4; j++)
				{
					if (CurrentDevice.v_Selecting[i, j])
					{
						ZoomState[i,j]=Zoom_State.FitToWindow;

						int i_FrameWidth, i_FrameHeight, NewFrameWidth, NewFrameHeight, i_XDisplay, i_YDisplay;
						i_FrameWidth=CurrentDevice.v_FrameInfo_Width[i];
						i_FrameHeight=CurrentDevice.v_FrameInfo_Height[i];

						// A port with no frame size yet is skipped, because dividing by a zero
						// source size would give an infinite magnify. Its ZoomState is already
						// FitToWindow.
						if (i_FrameWidth==0 || i_FrameHeight==0)
							continue;

						HScro[i,j].Scroll -= null;
						VScro[i,j].Scroll -= null;
						HScro[i,j].MouseEnter -= null;
						HScro[i,j].MouseLeave -= null;
						VScro[i,j].MouseEnter -= null;
						VScro[i,j].MouseLeave -= null;
						// The scroll bars are hidden because the whole frame fits in the cell.
						HScro[i,j].Visible=false;
						VScro[i,j].Visible=false;

						// With 2 or more channels, channel j goes to column j%2, and with 3 or
						// more, to row j/2. For a 640x480 port box with 4 channels, j=3 lands at
						// (320,240).
						i_XDisplay=Cur_ChannelCount >= 2 ? j % 2 *(PortFrameBox[i].Width/2) : 0;
						i_YDisplay=Cur_ChannelCount >= 3 ? j / 2 *(PortFrameBox[i].Height/2) : 0;

						NewFrameWidth=PortFrameBox[i].Width;
						NewFrameHeight=PortFrameBox[i].Height;
						// Width and height are both halved once there are 2 or more channels.
						if (Cur_ChannelCount >= 2)
							NewFrameWidth /= 2;
						if (Cur_ChannelCount >= 2)
							NewFrameHeight /= 2;
						// 4 px are taken off for the box border and added back to the box size, so
						// the image area is 4 px smaller than its box. In the example the box is
						// 320x240 and the image 316x236.
						NewFrameWidth -=4;
						NewFrameHeight -=4;

						ChannelFrameBox[i,j].Location=new Point(i_XDisplay, i_YDisplay);
						ChannelFrameBox[i,j].Size=new Size(NewFrameWidth+4, NewFrameHeight+4);
						// Magnify is display size divided by source size; for a 316 px display of
						// a 640 px frame it is 0.49375.
						CurrentDevice.v_WidthMagnify[i,j]=(double)NewFrameWidth/(double)i_FrameWidth;
						CurrentDevice.v_HeightMagnify[i,j]=(double)NewFrameHeight/(double)i_FrameHeight;
						// The source rectangle covers the whole frame, so nothing is cropped.
						CurrentDevice.v_FrameRect[i,j].X=0;
						CurrentDevice.v_FrameRect[i,j].Width=i_FrameWidth;
						CurrentDevice.v_FrameRect[i,j].Y=0;
						CurrentDevice.v_FrameRect[i,j].Height=i_FrameHeight;
						CurrentDevice.v_FrameImage[i,j].Width=NewFrameWidth;
						CurrentDevice.v_FrameImage[i,j].Height=NewFrameHeight;

						if (!b_FirstSelect)
						{
						    // The format "#.#0" drops a leading zero, so 0.49375 is shown as
						    // ".49".
						    ToolStripStatusRatios.Text = "ratio = " + (CurrentDevice.v_WidthMagnify[i, j]).ToString("#.#0")+", "+(CurrentDevice.v_HeightMagnify[i, j]).ToString("#.#0");
						    b_FirstSelect = true;
						}
						DrawFocusValueLine();
						DrawFocusCross();
						DrawHsiConversionLine();
						// Draws only when the cell already holds an image.
						if (CurrentDevice.v_FrameImage[i,j].Image!=null)
							CurrentDevice.Draw(i,j);
					}
				}
			}
		}

		/// <summary>
		/// Shows each selected cell at 1:1, centred on the source point that was in the middle of
		/// the current view.
		/// </summary>
		private void ToolButtonOriginalSize_Click(object sender, System.EventArgs e)
		{
			ToolButtonFitSize.Checked=false;
			ToolButtonZoomIn.Checked=false;
			ToolButtonZoomOut.Checked=false;
			ToolButtonOriginalSize.Checked=true;

			if (CurrentDevice==null)
				return;
			else if (CurrentDevice.v_DeviceType==ViewDevice.DEVICE_TYPE_LOCAL)
				return;

			for (int i=0; i<4; i++)
			{
				for (int j=0; j<4; j++)
				{
					if (CurrentDevice.v_Selecting[i, j])
					{
						ZoomState[i,j]=Zoom_State.OriginalSize;
						HScro[i,j].Scroll -= null;
						VScro[i,j].Scroll -= null;
						HScro[i,j].MouseEnter -= null;
						HScro[i,j].MouseLeave -= null;
						VScro[i,j].MouseEnter -= null;
						VScro[i,j].MouseLeave -= null;
						HScro[i,j].Visible=false;
						VScro[i,j].Visible=false;

						Point FramePoint, OrigImage;
						FramePoint=new Point();
						OrigImage=new Point();

						int i_CenterX, i_CenterY;
						i_CenterX=CurrentDevice.v_FrameImage[i,j].Width/2;
						i_CenterY=CurrentDevice.v_FrameImage[i,j].Height/2;

						OrigImage.X=i_CenterX;
						OrigImage.Y=i_CenterY;
						// The display centre is turned into a source coordinate while the old
						// magnify is still set. RefreshImage then receives that point after the
						// magnify becomes 1.
						FramePoint=CurrentDevice.TranslateCoordinate(i, j, OrigImage);

						CurrentDevice.v_WidthMagnify[i,j]=1;
						CurrentDevice.v_HeightMagnify[i,j]=1;
						RefreshImage(i, j ,FramePoint.X, FramePoint.Y, true);

						// The ratio is fixed at 1.00 for every cell, so no first-cell check is
						// needed.
						ToolStripStatusRatios.Text="ratio = 1.00, 1.00";
						DrawFocusValueLine();
						DrawFocusCross();
						DrawHsiConversionLine();
					}
				}
			}
		}

		/// <summary>
		/// Doubles the magnify of each selected cell around the current view centre, up to a limit
		/// of 256.
		/// </summary>
		private void ToolButtonZoomIn_Click(object sender, System.EventArgs e)
		{
			ToolButtonFitSize.Checked=false;
			ToolButtonZoomIn.Checked=true;
			ToolButtonZoomOut.Checked=false;
			ToolButtonOriginalSize.Checked=false;
			bool b_FirstSelect=false;

			if (CurrentDevice==null)
				return;
			else if (CurrentDevice.v_DeviceType==ViewDevice.DEVICE_TYPE_LOCAL)
				return;

			for (int i=0; i<4; i++)
			{
				for (int j=0; j<4; j++)
				{
					if (CurrentDevice.v_Selecting[i, j])
					{
						// At 256 or more on either axis, zooming stops. Continuous grab is
						// switched off, the four analysis windows that are open are closed, and a
						// message is shown for each such cell.
						if (CurrentDevice.v_WidthMagnify[i, j] >= 256 || CurrentDevice.v_HeightMagnify[i, j] >= 256)
						{
							if (ToolButtonContinueGrab.Checked)
							{
								ToolButtonContinueGrab.Checked=false;
								ToolButtonContinueGrab_Click(ToolButtonContinueGrab, null);
							}
							if (FormFFTDisplay != null)
								FormFFTDisplay.Close();
							if (FormFocusValueAll != null)
								FormFocusValueAll.Close();
							if (FormHistogramAll != null)
								FormHistogramAll.Close();
							if (FormHsiConversionAll != null)
								FormHsiConversionAll.Close();
							MessageBox.Show("Reach the maximum magnification!", "ViewCreatorPro", MessageBoxButtons.OK);
						}
						else
						{
							ToolButtonZoomIn.Enabled=true;
							ZoomState[i,j]=Zoom_State.ZoomIn;

							Point FramePoint, OrigImage;
							FramePoint=new Point();
							OrigImage=new Point();

							int i_CenterX, i_CenterY;
							i_CenterX=CurrentDevice.v_FrameImage[i,j].Width/2;
							i_CenterY=CurrentDevice.v_FrameImage[i,j].Height/2;

							OrigImage.X=i_CenterX;
							OrigImage.Y=i_CenterY;
							// The centre is taken before the magnify is doubled. A fit ratio of
							// 0.49375 goes to 0.9875, then 1.975, and so on.
							FramePoint=CurrentDevice.TranslateCoordinate(i, j, OrigImage);

							CurrentDevice.v_WidthMagnify[i,j] *= 2;
							CurrentDevice.v_HeightMagnify[i,j] *= 2;

							if (!b_FirstSelect)
							{
							    ToolStripStatusRatios.Text = "ratio = " + CurrentDevice.v_WidthMagnify[i, j].ToString("#.#0") + ", " + CurrentDevice.v_HeightMagnify[i, j].ToString("#.#0");
							    b_FirstSelect = true;
							}

							RefreshImage(i, j ,FramePoint.X, FramePoint.Y, true);
							DrawFocusValueLine();
							DrawFocusCross();
							DrawHsiConversionLine();
						}
					}
				}
			}
		}

		/// <summary>
		/// Halves the magnify of each selected cell around the current view centre; for example, 1
		/// becomes 0.5 and then 0.25.
		/// </summary>
		private void ToolButtonZoomOut_Click(object sender, System.EventArgs e)
		{
			ToolButtonFitSize.Checked=false;
			ToolButtonZoomIn.Checked=false;
			ToolButtonZoomOut.Checked=true;
			ToolButtonOriginalSize.Checked=false;
			bool b_FirstSelect=false;

			if (CurrentDevice==null)
				return;
			else if (CurrentDevice.v_DeviceType==ViewDevice.DEVICE_TYPE_LOCAL)
				return;

			for (int i=0; i<4; i++)
			{
				for (int j=0; j<4; j++)
				{
					if (CurrentDevice.v_Selecting[i, j])
					{
						ZoomState[i,j]=Zoom_State.ZoomOut;

						Point FramePoint, OrigImage;
						FramePoint=new Point();
						OrigImage=new Point();

						int i_CenterX, i_CenterY;
						i_CenterX=CurrentDevice.v_FrameImage[i,j].Width/2;
						i_CenterY=CurrentDevice.v_FrameImage[i,j].Height/2;

						OrigImage.X=i_CenterX;
						OrigImage.Y=i_CenterY;
						// As in zoom in, the centre point is taken before the magnify changes.
						FramePoint=CurrentDevice.TranslateCoordinate(i, j, OrigImage);

						CurrentDevice.v_WidthMagnify[i,j] /= 2;
						CurrentDevice.v_HeightMagnify[i,j] /= 2;

						if (!b_FirstSelect)
						{
						    ToolStripStatusRatios.Text = "ratio = " + CurrentDevice.v_WidthMagnify[i, j].ToString("#.#0") + ", " + CurrentDevice.v_HeightMagnify[i, j].ToString("#.#0");
						    b_FirstSelect = true;
						}

						RefreshImage(i, j ,FramePoint.X, FramePoint.Y, true);
						DrawFocusValueLine();
						DrawFocusCross();
						DrawHsiConversionLine();
					}
				}
			}
		}

		//To show frame and informations in PanelDraw
		public void PanelDraw_Resize(object sender, System.EventArgs e)
		{
			// Lays out the port and channel boxes inside PanelDraw and redraws each visible
			// channel according to its stored ZoomState. Nothing happens without a device or for a
			// local device.
			if (CurrentDevice==null)
				return;
			else if (CurrentDevice.v_DeviceType==ViewDevice.DEVICE_TYPE_LOCAL)
				return;
			
			int i_XDisplay, i_YDisplay, NewFrameWidth, NewFrameHeight;
			int i_PortsConnector=0;
			int i_ChannelsConnector=0;
			// Both indexes are bit masks: bit i set means port i or channel i is connected. A port
			// mask of 5 (binary 0101) shows ports 0 and 2.
			CurrentDevice.GetPortIndex(ref i_PortsConnector);
			CurrentDevice.GetChannelIndex(ref i_ChannelsConnector);

			for (int i=0; i<4; i++)
			{
				// (int)Math.Pow(2, i) is the same as 1 << i for i from 0 to 3.
				if ((i_PortsConnector & (int)(Math.Pow(2, (i)))) != 0)
				{
					// With 2 or more ports, the width is halved after a 2 px gap is removed; with
					// 3 or more, the height is too. For a 1282x962 panel and 4 ports, each box is
					// 640x480 and port 3 sits at (642,482).
					NewFrameWidth=Cur_PortCount >= 2 ? (PanelDraw.Width-2)/2 : PanelDraw.Width;
					NewFrameHeight=Cur_PortCount >= 3 ? (PanelDraw.Height-2)/2 : PanelDraw.Height;

					i_XDisplay=Cur_PortCount >= 2 ? i % 2 * (NewFrameWidth+2) : 0;
					i_YDisplay=Cur_PortCount >= 3 ? i / 2 * (NewFrameHeight+2) : 0;

					PortFrameBox[i].Location=new Point(i_XDisplay, i_YDisplay);
					PortFrameBox[i].Size=new Size(NewFrameWidth, NewFrameHeight);

					for (int j=0; j<4; j++)
					{
						//i : port index, j : channel index
						if ((i_ChannelsConnector & (int)(Math.Pow(2, (j)))) == 0)
							ChannelFrameBox[i,j].Visible=false;
						else
						{
							// A connected channel is shown unless the hide-image button is
							// checked. Its layout is still updated either way.
							if (!ToolButtonHideImage.Checked)
								ChannelFrameBox[i,j].Visible=true;
							// The zoom mode stored by the toolbar handlers is reapplied to the new
							// box sizes.
							switch (ZoomState[i,j])
							{
								case Zoom_State.FitToWindow:

									int i_FrameWidth, i_FrameHeight;
									i_FrameWidth=CurrentDevice.v_FrameInfo_Width[i];
									i_FrameHeight=CurrentDevice.v_FrameInfo_Height[i];

									// Inside the switch, continue moves to the next channel and
									// skips the redraw for a port with no frame size.
									if (i_FrameWidth==0 || i_FrameHeight==0)
										continue;

									i_XDisplay=Cur_ChannelCount >= 2 ? j % 2 * (PortFrameBox[i].Width/2) : 0;
									i_YDisplay=Cur_ChannelCount >= 3 ? j / 2 * (PortFrameBox[i].Height/2) : 0;

									NewFrameWidth=PortFrameBox[i].Width;
									NewFrameHeight=PortFrameBox[i].Height;
									if (Cur_ChannelCount >= 2)
										NewFrameWidth /= 2;
									if (Cur_ChannelCount >= 2)
										NewFrameHeight /= 2;
									NewFrameWidth-=4;
									NewFrameHeight-=4;

									ChannelFrameBox[i,j].Location=new Point(i_XDisplay, i_YDisplay);
									ChannelFrameBox[i,j].Size=new Size(NewFrameWidth+4, NewFrameHeight+4);
									CurrentDevice.v_WidthMagnify[i,j]=(double)NewFrameWidth/(double)i_FrameWidth;
									CurrentDevice.v_HeightMagnify[i,j]=(double)NewFrameHeight/(double)i_FrameHeight;
									CurrentDevice.v_FrameRect[i,j].X=0;
									CurrentDevice.v_FrameRect[i,j].Width=i_FrameWidth;
									CurrentDevice.v_FrameRect[i,j].Y=0;
									CurrentDevice.v_FrameRect[i,j].Height=i_FrameHeight;
									CurrentDevice.v_FrameImage[i,j].Width=NewFrameWidth;
									CurrentDevice.v_FrameImage[i,j].Height=NewFrameHeight;

								    // Every fitted cell overwrites the status text, so the last
								    // one processed is what remains shown.
								    ToolStripStatusRatios.Text = "ratio = " + (CurrentDevice.v_WidthMagnify[i, j]).ToString("#.#0")+", "+ (CurrentDevice.v_HeightMagnify[i, j]).ToString("#.#0");

								    if (CurrentDevice.v_FrameImage[i,j].Image!=null)
										CurrentDevice.Draw(i,j);
									break;
								case Zoom_State.OriginalSize:
									Point FramePoint, OrigImage;
									FramePoint=new Point();
									OrigImage=new Point();

									int i_CenterX, i_CenterY;
									i_CenterX=CurrentDevice.v_FrameImage[i,j].Width/2;
									i_CenterY=CurrentDevice.v_FrameImage[i,j].Height/2;

									OrigImage.X=i_CenterX;
									OrigImage.Y=i_CenterY;
									FramePoint=CurrentDevice.TranslateCoordinate(i, j, OrigImage);

									CurrentDevice.v_WidthMagnify[i,j]=1;
									CurrentDevice.v_HeightMagnify[i,j]=1;
									// A null sender, as when the format handlers call this method,
									// passes false to RefreshImage; any other sender passes true.
									if (sender==null)
										RefreshImage(i, j, FramePoint.X, FramePoint.Y, false);
									else
										RefreshImage(i, j, FramePoint.X, FramePoint.Y, true);
									break;
								// Any other state, such as ZoomIn or ZoomOut, keeps its current
								// magnify and refreshes from point (0,0).
								default:
									if (sender==null)
										RefreshImage(i, j, 0 ,0 ,false);
									else
										RefreshImage(i, j, 0, 0, true);
									break;
							}
						}
					}
				}
			}
		}
    }
}
