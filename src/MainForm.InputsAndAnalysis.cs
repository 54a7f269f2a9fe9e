/*
 * Switches the capture input (RGB, YPbPr or HDMI) and video format of CurrentDevice, and turns the
 * histogram, HSI-line and Fourier analysis views on and off for the port and channel in
 * Para_Depend_Port and Para_Depend_Channel. Each input handler first unchecks the analysis buttons
 * and calls their click handlers so those views close. It then stops continuous grabbing if it was
 * running, sets the channel and format, and either restarts grabbing after a pause or disables the
 * view tools. Finally it rewrites the menu check marks, SelectedChannel and the adjustment panels,
 * and calls UpdateHDelay. The histogram and HSI handlers share one pattern: stop when there is no
 * frame, open a chart form, pick the image's middle row, and paint at once only while grabbing is
 * stopped.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace ViewCreatorPro
{
    /// <summary>
    /// Main form for ViewCreatorPro.
    /// </summary>
    public partial class MainForm : System.Windows.Forms.Form
    {
        //
        // Methods
        //

        /// <summary>
        /// Called when checked state of the [RGB] menu item changed.
        /// </summary>
        private void MenuItemRGB_CheckedChanged(object sender, System.EventArgs e)
        {
            // Unchecking sibling items in the loops below raises this event again, so the handler
            // returns unless the item has just become checked. That keeps the work to the one
            // newly chosen item. The cast assumes every sender is an exToolStripMenuItem.
            if ((CurrentDevice == null) || (!((exToolStripMenuItem)sender).Checked))
                return;

            // Reset to no calculation
            ToolButtonFocusValue.Checked = false;
            // Each button is unchecked before its click handler is called directly, so the handler
            // takes its "off" path. The shown histogram, HSI and Fourier handlers then clear their
            // flags and close their forms. On a demo device those three handlers return early, so
            // only the button state changes.
            ToolButtonFocusValue_Click(ToolButtonFocusValue, null);
            ToolButtonFocusCross.Checked = false;
            ToolButtonFocusCross_Click(ToolButtonFocusCross, null);
            ToolButtonHistogram.Checked = false;
            ToolButtonHistogram_Click(ToolButtonHistogram, null);
            ToolButtonHsiConversion.Checked = false;
            ToolButtonHsiConversion_Click(ToolButtonHsiConversion, null);
            ToolButtonFourierTransform.Checked = false;
            ToolButtonFourierTransform_Click(ToolButtonFourierTransform, null);

            int nRetCode;

            // The grabbing state is saved before grabbing is stopped, so it can be restored after
            // the format change. The grab handler is called after Checked is cleared, so it sees
            // the unchecked state.
            bool bNowGrabbingStat = ToolButtonContinueGrab.Checked;
            if (bNowGrabbingStat)
            {
                // Stop grabbing
                ToolButtonContinueGrab.Checked = false;
                ToolButtonContinueGrab_Click(ToolButtonContinueGrab, null);
            }

            // If the sender's name matches none of the cases, nFormat stays 0 and 0 is passed to
            // SetVideoFormat. Every constant is narrowed to short at the call.
            uint nFormat = 0;	// Setting video format
            switch (((exToolStripMenuItem)sender).Name)	// Determine which format is selected
            {
                case "MenuItemRGB_VGA_60fps":
                    nFormat = ViewDevice.VIDEO_FORMAT_RGB_VGA_60fps;
                    break;
                case "MenuItemRGB_SVGA_60fps":
                    nFormat = ViewDevice.VIDEO_FORMAT_RGB_SVGA_60fps;
                    break;
                case "MenuItemRGB_XGA_60fps":
                    nFormat = ViewDevice.VIDEO_FORMAT_RGB_XGA_60fps;
                    break;
                case "MenuItemRGB_SXGA_60fps":
                    nFormat = ViewDevice.VIDEO_FORMAT_RGB_SXGA_60fps;
                    break;
                case "MenuItemRGB_UXGA_60fps":
                    nFormat = ViewDevice.VIDEO_FORMAT_RGB_UXGA_60fps;
                    break;
                case "MenuItemRGB_WXGA_60fps":
                    nFormat = ViewDevice.VIDEO_FORMAT_RGB_WXGA_60fps;
                    break;
                case "MenuItemRGB_WSXGA_60fps":
                    nFormat = ViewDevice.VIDEO_FORMAT_RGB_WSXGA_60fps;
                    break;

            }

            // Setting the current channel
            CurrentDevice.v_Hdv62Channel = 0;

            // A nonzero return is treated as an error code and turned into text by
            // GetErrorMessage. The early return skips everything below: the frame clear, the
            // regrab, and the menu, SelectedChannel and panel updates.
            if (0 != (nRetCode = CurrentDevice.SetVideoFormat((short)nFormat)))
            {
                // Failed to set video format and exit
                string strErrMsg = "";
                CurrentDevice.GetErrorMessage(nRetCode, ref strErrMsg);
                MessageBox.Show("Error : Fail to set video format" + "\n(" + strErrMsg + ")", "ViewCreatorPro", MessageBoxButtons.OK);
                return;
            }
            else
            {
                // Called directly with null arguments to re-lay out the drawing panels for the new
                // format before any new frame arrives.
                PanelDraw_Resize(null, null);

                // Clears the shown image in every slot of the 4 x 4 port/channel grid, so no frame
                // from the old format stays on screen.
                for (int j = 0; j < 4; j++)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        CurrentDevice.v_FrameImage[j, i].Image = null;
                    }
                }

                if (bNowGrabbingStat)
                {
                    // Blocks the UI thread for 1000 ms before grabbing is restarted with the
                    // button set to checked.
                    Thread.Sleep(1000);

                    // Start grabbing
                    ToolButtonContinueGrab.Checked = true;
                    ToolButtonContinueGrab_Click(ToolButtonContinueGrab, null);
                }
                else
                {
                    // Repeats the grid clear from above on the path where grabbing is not resumed.
                    for (int j = 0; j < 4; j++)
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            CurrentDevice.v_FrameImage[j, i].Image = null;
                        }
                    }

                    // Disable the following options if cannot grab an image
                    ToolButtonOriginalSize.Enabled = false;
                    ToolButtonFitSize.Enabled = false;
                    ToolButtonZoomIn.Enabled = false;
                    ToolButtonZoomOut.Enabled = false;
                    ToolButtonFocusValue.Enabled = false;
                    ToolButtonFocusCross.Enabled = false;
                    ToolButtonHistogram.Enabled = false;
                    ToolButtonFourierTransform.Enabled = false;
                    ToolButtonHsiConversion.Enabled = false;
                }
            }

            // Checkout the sub-menu item that is selected
            int nDownMenuItems = MenuItemRGB.DropDownItems.Count;
            for (int i = 0; i < nDownMenuItems; i++)
            {
                if (((exToolStripMenuItem)MenuItemRGB.DropDownItems[i]) != ((exToolStripMenuItem)sender))
                {
                    ((exToolStripMenuItem)MenuItemRGB.DropDownItems[i]).Enabled = true;
                    ((exToolStripMenuItem)MenuItemRGB.DropDownItems[i]).Checked = false;
                }
            }
            ((exToolStripMenuItem)sender).Enabled = false;

            // All items of the other two inputs' submenus are reset, so the only checked format
            // item is the one just chosen.
            nDownMenuItems = MenuItemYPbPr.DropDownItems.Count;
            for (int i = 0; i < nDownMenuItems; i++)
            {
                ((exToolStripMenuItem)MenuItemYPbPr.DropDownItems[i]).Enabled = true;
                ((exToolStripMenuItem)MenuItemYPbPr.DropDownItems[i]).Checked = false;
            }

            nDownMenuItems = MenuItemHDMI.DropDownItems.Count;
            for (int i = 0; i < nDownMenuItems; i++)
            {
                ((exToolStripMenuItem)MenuItemHDMI.DropDownItems[i]).Enabled = true;
                ((exToolStripMenuItem)MenuItemHDMI.DropDownItems[i]).Checked = false;
            }

            // Each chained assignment sets the SelectedChannel slot and the top-level check mark
            // together. Index 0 is RGB, 1 is YPbPr and 2 is HDMI.
            MenuItemRGB.Checked = SelectedChannel[0] = true;
            MenuItemYPbPr.Checked = SelectedChannel[1] = false;
            MenuItemHDMI.Checked = SelectedChannel[2] = false;

            // Disable the following options if the video format of the color space is RGB
            PanelAdjustmentElement[0].Enabled = false;
            PanelAdjustmentElement[1].Enabled = false;
            PanelAdjustmentElement[2].Enabled = false;

            // Runs last, after the channel, format and menu state are all in place.
            UpdateHDelay();
        }

        /// <summary>
        /// Called when checked state of the [YPbPr] menu item changed.
        /// </summary>
        private void MenuItemYPbPr_CheckedChanged(object sender, System.EventArgs e)
        {
            // Same guard as the RGB handler: only a newly checked YPbPr item with an open device
            // gets past this point.
            if ((CurrentDevice == null) || (!((exToolStripMenuItem)sender).Checked))
                return;

            // Reset to no calculation
            ToolButtonFocusValue.Checked = false;
            ToolButtonFocusValue_Click(ToolButtonFocusValue, null);
            ToolButtonFocusCross.Checked = false;
            ToolButtonFocusCross_Click(ToolButtonFocusCross, null);
            ToolButtonHistogram.Checked = false;
            ToolButtonHistogram_Click(ToolButtonHistogram, null);
            ToolButtonHsiConversion.Checked = false;
            ToolButtonHsiConversion_Click(ToolButtonHsiConversion, null);
            ToolButtonFourierTransform.Checked = false;
            ToolButtonFourierTransform_Click(ToolButtonFourierTransform, null);

            int nRetCode;
            bool bNowGrabbingStat = ToolButtonContinueGrab.Checked;
            if (bNowGrabbingStat)
            {
                // Stop grabbing
                ToolButtonContinueGrab.Checked = false;
                ToolButtonContinueGrab_Click(ToolButtonContinueGrab, null);
            }

            uint nFormat = 0;
            // Determine which format is selected
            switch (((exToolStripMenuItem)sender).Name)
            {
                case "MenuItemYPbPr_525i_30fps":
                    nFormat = ViewDevice.VIDEO_FORMAT_YPbPr_525i_30fps;
                    break;
                case "MenuItemYPbPr_625i_25fps":
                    nFormat = ViewDevice.VIDEO_FORMAT_YPbPr_625i_25fps;
                    break;
                case "MenuItemYPbPr_525p_60fps":
                    nFormat = ViewDevice.VIDEO_FORMAT_YPbPr_525p_60fps;
                    break;
                case "MenuItemYPbPr_625p_50fps":
                    nFormat = ViewDevice.VIDEO_FORMAT_YPbPr_625p_50fps;
                    break;
                case "MenuItemYPbPr_720p_30fps":
                    nFormat = ViewDevice.VIDEO_FORMAT_YPbPr_720p_30fps;
                    break;
                case "MenuItemYPbPr_720p_50fps":
                    nFormat = ViewDevice.VIDEO_FORMAT_YPbPr_720p_50fps;
                    break;
                case "MenuItemYPbPr_720p_60fps":
                    nFormat = ViewDevice.VIDEO_FORMAT_YPbPr_720p_60fps;
                    break;
                case "MenuItemYPbPr_1080i_25fps":
                    nFormat = ViewDevice.VIDEO_FORMAT_YPbPr_1080i_25fps;
                    break;
                case "MenuItemYPbPr_1080i_30fps":
                    nFormat = ViewDevice.VIDEO_FORMAT_YPbPr_1080i_30fps;
                    break;
                case "MenuItemYPbPr_1080p_50fps":
                    nFormat = ViewDevice.VIDEO_FORMAT_YPbPr_1080p_50fps;
                    break;
                case "MenuItemYPbPr_1080p_60fps":
                    nFormat = ViewDevice.VIDEO_FORMAT_YPbPr_1080p_60fps;
                    break;
            }

            // Setting the current channel
            CurrentDevice.v_Hdv62Channel = 1;

            if (0 != (nRetCode = CurrentDevice.SetVideoFormat((short)nFormat)))
            {
                // Failed to set video format and exit
                string strErrMsg = "";
                CurrentDevice.GetErrorMessage(nRetCode, ref strErrMsg);
                MessageBox.Show("Error : Fail to set video format" + "\n(" + strErrMsg + ")", "ViewCreatorPro", MessageBoxButtons.OK);
                return;
            }
            else
            {
                PanelDraw_Resize(null, null);

                for (int j = 0; j < 4; j++)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        CurrentDevice.v_FrameImage[j, i].Image = null;
                    }
                }

                // Grabbing resumes only if it was running on entry. Otherwise the view tools are
                // disabled as in the RGB handler.
                if (bNowGrabbingStat)
                {
                    Thread.Sleep(1000);

                    // Start grabbing
                    ToolButtonContinueGrab.Checked = true;
                    ToolButtonContinueGrab_Click(ToolButtonContinueGrab, null);
                }
                else
                {
                    for (int j = 0; j < 4; j++)
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            CurrentDevice.v_FrameImage[j, i].Image = null;
                        }
                    }

                    // Disable the following options if cannot grab an image
                    ToolButtonOriginalSize.Enabled = false;
                    ToolButtonFitSize.Enabled = false;
                    ToolButtonZoomIn.Enabled = false;
                    ToolButtonZoomOut.Enabled = false;
                    ToolButtonFocusValue.Enabled = false;
                    ToolButtonFocusCross.Enabled = false;
                    ToolButtonHistogram.Enabled = false;
                    ToolButtonFourierTransform.Enabled = false;
                    ToolButtonHsiConversion.Enabled = false;
                }
            }

            // Checkout the sub-menu item that is selected
            int nDownMenuItems = MenuItemYPbPr.DropDownItems.Count;
            // The chosen YPbPr item is disabled, and the rest of this submenu, plus all RGB and
            // HDMI items, are enabled and unchecked.
            for (int i = 0; i < nDownMenuItems; i++)
            {
                if (((exToolStripMenuItem)MenuItemYPbPr.DropDownItems[i]) != ((exToolStripMenuItem)sender))
                {
                    ((exToolStripMenuItem)MenuItemYPbPr.DropDownItems[i]).Enabled = true;
                    ((exToolStripMenuItem)MenuItemYPbPr.DropDownItems[i]).Checked = false;
                }
            }
            ((exToolStripMenuItem)sender).Enabled = false;

            nDownMenuItems = MenuItemRGB.DropDownItems.Count;
            for (int i = 0; i < nDownMenuItems; i++)
            {
                ((exToolStripMenuItem)MenuItemRGB.DropDownItems[i]).Enabled = true;
                ((exToolStripMenuItem)MenuItemRGB.DropDownItems[i]).Checked = false;
            }

            nDownMenuItems = MenuItemHDMI.DropDownItems.Count;
            for (int i = 0; i < nDownMenuItems; i++)
            {
                ((exToolStripMenuItem)MenuItemHDMI.DropDownItems[i]).Enabled = true;
                ((exToolStripMenuItem)MenuItemHDMI.DropDownItems[i]).Checked = false;
            }

            MenuItemRGB.Checked = SelectedChannel[0] = false;
            MenuItemYPbPr.Checked = SelectedChannel[1] = true;
            MenuItemHDMI.Checked = SelectedChannel[2] = false;

            // Enable the following options if the video format of the color space is YPbPr
            PanelAdjustmentElement[0].Enabled = true;
            PanelAdjustmentElement[1].Enabled = true;
            PanelAdjustmentElement[2].Enabled = true;

            UpdateHDelay();
        }

        /// <summary>
        /// Called when checked state of the [HDMI] menu item changed.
        /// </summary>
        private void MenuItemHDMI_CheckedChanged(object sender, System.EventArgs e)
        {
            // Same guard as the other input handlers.
            if ((CurrentDevice == null) || (!((exToolStripMenuItem)sender).Checked))
                return;

            // Reset to no calculation
            ToolButtonFocusValue.Checked = false;
            ToolButtonFocusValue_Click(ToolButtonFocusValue, null);
            ToolButtonFocusCross.Checked = false;
            ToolButtonFocusCross_Click(ToolButtonFocusCross, null);
            ToolButtonHistogram.Checked = false;
            ToolButtonHistogram_Click(ToolButtonHistogram, null);
            ToolButtonHsiConversion.Checked = false;
            ToolButtonHsiConversion_Click(ToolButtonHsiConversion, null);
            ToolButtonFourierTransform.Checked = false;
            ToolButtonFourierTransform_Click(ToolButtonFourierTransform, null);

            int nRetCode;
            bool bNowGrabbingStat = ToolButtonContinueGrab.Checked;
            if (bNowGrabbingStat)
            {
                // Stop grabbing
                ToolButtonContinueGrab.Checked = false;
                ToolButtonContinueGrab_Click(ToolButtonContinueGrab, null);
            }

            uint nFormat = 0;
            // Determine which format is selected
            switch (((exToolStripMenuItem)sender).Name)
            {
                case "MenuItemHDMI_720p_50fps_YCRCB_IN":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_720p_50fps_YCRCB_IN;
                    break;
                case "MenuItemHDMI_720p_60fps_YCRCB_IN":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_720p_60fps_YCRCB_IN;
                    break;
                case "MenuItemHDMI_1080i_25fps_YCRCB_IN":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_1080i_25fps_YCRCB_IN;
                    break;
                case "MenuItemHDMI_1080i_30fps_YCRCB_IN":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_1080i_30fps_YCRCB_IN;
                    break;
                case "MenuItemHDMI_1080p_25fps_YCRCB_IN":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_1080p_25fps_YCRCB_IN;
                    break;
                case "MenuItemHDMI_1080p_30fps_YCRCB_IN":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_1080p_30fps_YCRCB_IN;
                    break;
                case "MenuItemHDMI_1080p_50fps_YCRCB_IN":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_1080p_50fps_YCRCB_IN;
                    break;
                case "MenuItemHDMI_1080p_60fps_YCRCB_IN":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_1080p_60fps_YCRCB_IN;
                    break;
                case "MenuItemHDMI_VGA_60fps":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_VGA_60fps;
                    break;
                case "MenuItemHDMI_SVGA_60fps":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_SVGA_60fps;
                    break;
                case "MenuItemHDMI_XGA_60fps":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_XGA_60fps;
                    break;
                case "MenuItemHDMI_SXGA_60fps":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_SXGA_60fps;
                    break;
                case "MenuItemHDMI_UXGA_60fps":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_UXGA_60fps;
                    break;
                case "MenuItemHDMI_720p_50fps_RGB_IN":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_720p_50fps_RGB_IN;
                    break;
                case "MenuItemHDMI_720p_60fps_RGB_IN":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_720p_60fps_RGB_IN;
                    break;
                case "MenuItemHDMI_1080i_25fps_RGB_IN":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_1080i_25fps_RGB_IN;
                    break;
                case "MenuItemHDMI_1080i_30fps_RGB_IN":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_1080i_30fps_RGB_IN;
                    break;
                case "MenuItemHDMI_1080p_25fps_RGB_IN":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_1080p_25fps_RGB_IN;
                    break;
                case "MenuItemHDMI_1080p_30fps_RGB_IN":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_1080p_30fps_RGB_IN;
                    break;
                case "MenuItemHDMI_1080p_50fps_RGB_IN":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_1080p_50fps_RGB_IN;
                    break;
                case "MenuItemHDMI_1080p_60fps_RGB_IN":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_1080p_60fps_RGB_IN;
                    break;
                case "MenuItemHDMI_1080p_24fps_YCRCB_IN":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_1080p_24fps_YCRCB_IN;
                    break;
                case "MenuItemHDMI_1080p_48fps_YCRCB_IN":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_1080p_48fps_YCRCB_IN;
                    break;
                case "MenuItemHDMI_WXGA_60fps_YCRCB_IN":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_WXGA_60fps_YCRCB_IN;
                    break;
                case "MenuItemHDMI_1200p_50fps_YCRCB_IN":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_1200p_50fps_YCRCB_IN;
                    break;
                case "MenuItemHDMI_1200p_60fps_YCRCB_IN":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_1200p_60fps_YCRCB_IN;
                    break;
                case "MenuItemHDMI_1080p_24fps_RGB_IN":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_1080p_24fps_RGB_IN;
                    break;
                case "MenuItemHDMI_1080p_48fps_RGB_IN":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_1080p_48fps_RGB_IN;
                    break;
                case "MenuItemHDMI_WXGA_60fps_RGB_IN":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_WXGA_60fps_RGB_IN;
                    break;
                case "MenuItemHDMI_1200p_50fps_RGB_IN":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_1200p_50fps_RGB_IN;
                    break;
                case "MenuItemHDMI_1200p_60fps_RGB_IN":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_1200p_60fps_RGB_IN;
                    break;
                case "MenuItemHDMI_525i_30fps_YCRCB_IN":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_525i_30fps_YCRCB_IN;
                    break;
                case "MenuItemHDMI_625i_25fps_YCRCB_IN":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_625i_25fps_YCRCB_IN;
                    break;
                case "MenuItemHDMI_525i_30fps_RGB_IN":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_525i_30fps_RGB_IN;
                    break;
                case "MenuItemHDMI_625i_25fps_RGB_IN":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_625i_25fps_RGB_IN;
                    break;
                case "MenuItemHDMI_WXGA_30fps_RGB_IN":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_WXGA_30fps_RGB_IN;
                    break;
                case "MenuItemHDMI_WSXGA_25fps_RGB_IN":
                    nFormat = ViewDevice.VIDEO_FORMAT_HDMI_WSXGA_25fps_RGB_IN;
                    break;
            }

            // Setting the current channel
            CurrentDevice.v_Hdv62Channel = 2;

            if (0 != (nRetCode = CurrentDevice.SetVideoFormat((short)nFormat)))
            {
                // Failed to set video format and exit
                string strErrMsg = "";
                CurrentDevice.GetErrorMessage(nRetCode, ref strErrMsg);
                MessageBox.Show("Error : Fail to set video format" + "\n(" + strErrMsg + ")", "ViewCreatorPro", MessageBoxButtons.OK);
                return;
            }
            else
            {
                PanelDraw_Resize(null, null);

                for (int j = 0; j < 4; j++)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        CurrentDevice.v_FrameImage[j, i].Image = null;
                    }
                }

                // The resume-or-disable choice follows the saved grabbing state, as in the other
                // input handlers.
                if (bNowGrabbingStat)
                {
                    Thread.Sleep(1000);

                    // Start grabbing
                    ToolButtonContinueGrab.Checked = true;
                    ToolButtonContinueGrab_Click(ToolButtonContinueGrab, null);
                }
                else
                {
                    for (int j = 0; j < 4; j++)
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            CurrentDevice.v_FrameImage[j, i].Image = null;
                        }
                    }

                    // Disable the following options if cannot grab an image
                    ToolButtonOriginalSize.Enabled = false;
                    ToolButtonFitSize.Enabled = false;
                    ToolButtonZoomIn.Enabled = false;
                    ToolButtonZoomOut.Enabled = false;
                    ToolButtonFocusValue.Enabled = false;
                    ToolButtonFocusCross.Enabled = false;
                    ToolButtonHistogram.Enabled = false;
                    ToolButtonFourierTransform.Enabled = false;
                    ToolButtonHsiConversion.Enabled = false;
                }
            }

            // Checkout the sub-menu item that is selected
            int nDownMenuItems = MenuItemHDMI.DropDownItems.Count;
            // The chosen HDMI item is disabled, and its siblings and the RGB and YPbPr items are
            // cleared.
            for (int i = 0; i < nDownMenuItems; i++)
            {
                if (((exToolStripMenuItem)MenuItemHDMI.DropDownItems[i]) != ((exToolStripMenuItem)sender))
                {
                    ((exToolStripMenuItem)MenuItemHDMI.DropDownItems[i]).Enabled = true;
                    ((exToolStripMenuItem)MenuItemHDMI.DropDownItems[i]).Checked = false;
                }
            }
            ((exToolStripMenuItem)sender).Enabled = false;

            nDownMenuItems = MenuItemRGB.DropDownItems.Count;
            for (int i = 0; i < nDownMenuItems; i++)
            {
                ((exToolStripMenuItem)MenuItemRGB.DropDownItems[i]).Enabled = true;
                ((exToolStripMenuItem)MenuItemRGB.DropDownItems[i]).Checked = false;
            }

            nDownMenuItems = MenuItemYPbPr.DropDownItems.Count;
            for (int i = 0; i < nDownMenuItems; i++)
            {
                ((exToolStripMenuItem)MenuItemYPbPr.DropDownItems[i]).Enabled = true;
                ((exToolStripMenuItem)MenuItemYPbPr.DropDownItems[i]).Checked = false;
            }

            MenuItemRGB.Checked = SelectedChannel[0] = false;
            MenuItemYPbPr.Checked = SelectedChannel[1] = false;
            MenuItemHDMI.Checked = SelectedChannel[2] = true;

            // Disable the following options if the video format of the color space is HDMI
            PanelAdjustmentElement[0].Enabled = false;
            PanelAdjustmentElement[1].Enabled = false;
            PanelAdjustmentElement[2].Enabled = false;

            UpdateHDelay();
        }

        /// <summary>
        /// Called when the [EDID] item in the tools menu is clicked.
        /// </summary>
        private void ToolStripMenuItem_EDID_Click(object sender, System.EventArgs e)
        {
            // Does nothing when no device is open or the device is the demo type. Each click
            // creates and shows a new modeless EDID window, so several can be open at once.
            if ((CurrentDevice == null) || (CurrentDevice.v_DeviceType == (uint)DevType.Hdv62Demo))
                return;

            EDID myEDID = new EDID();
            myEDID.Show();
        }

        /// <summary>
        /// Called when the [Histogram] button in the tools menu is clicked.
        /// </summary>
        private void ToolButtonHistogram_Click(object sender, System.EventArgs e)
        {
            // The demo device type is excluded here, and also in the Fourier and HSI handlers.
            if ((CurrentDevice == null) || (CurrentDevice.v_DeviceType == (uint)DevType.Hdv62Demo))
                return;

            // This handler is reached both from the toolbar and from the input handlers, which set
            // Checked before the call. The branch therefore follows the button's current state,
            // not a toggle.
            ToolStripButton FormHistogramButton = (ToolStripButton)sender;
            int nPort = Para_Depend_Port;
            int nChannel = Para_Depend_Channel;

            if (FormHistogramButton.Checked)
            {
                // The statistics flag is set before the frame check below. If no frame exists,
                // it is cleared again with the button.
                CurrentDevice.v_IsCalculateStatistics[nPort, nChannel] = true;
                // A zero frame address means no frame has been captured for this port and channel.
                // In that case any open histogram form is closed, with exceptions from Close
                // ignored. The button is then unchecked, and all view and analysis tools are
                // disabled until a frame exists.
                if (CurrentDevice.v_FrameAddress[nPort, nChannel] == (IntPtr)0)
                {
                    try
                    {
                        if (FormHistogramAll != null)
                        {
                            FormHistogramAll.Close();
                        }
                    }
                    catch
                    {
                    }

                    MessageBox.Show("No data available!", "ViewCreatorPro", MessageBoxButtons.OK);

                    ToolButtonHistogram.Checked = false;
                    CurrentDevice.v_IsCalculateStatistics[nPort, nChannel] = false;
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

                // A new HistogramAll form is created on each switch-on and stored in
                // FormHistogramAll, which DrawHistogram and the off branch both use.
                FormHistogramAll = new HistogramAll();  // Open histogram form
                FormHistogramAll.Show();

                Point CalPoint = new Point();
                Point TmpCalPoint = new Point();
                TmpCalPoint.X = 0;
                // The sample row is half the image height at X = 0. For example, a 480-pixel-high
                // image gives 240 before TranslateCoordinate maps it into frame coordinates. Only
                // the translated Y is kept, in HistogramYPosition.
                TmpCalPoint.Y = CurrentDevice.v_FrameImage[nPort, nChannel].Height / 2;	// Find the center of calculation, draw X-axis through it
                CalPoint = CurrentDevice.TranslateCoordinate(nPort, nChannel, TmpCalPoint);
                HistogramYPosition = CalPoint.Y;

                // g_nDrawCount is reset before Draw, so the draw runs with a fresh count.
                g_nDrawCount = 0;
                CurrentDevice.Draw(nPort, nChannel);	// Clear the cumulative count variables

                // While continuous grabbing is on, the && short-circuits, so DrawHistogram is not
                // called and nothing is painted here. When grabbing is stopped, DrawHistogram
                // returns false for images under 16 pixels wide or high and shows a warning title
                // instead of data.
                if ((!ToolButtonContinueGrab.Checked) && DrawHistogram())	// If grabbing is stopped and the image is draw successfully, draw histogram
                {
                    // The bit count is seeded from the port's frame info and passed by ref, so
                    // GetHistogramData may change it. The chart's maximum is 2^bits - 1: 8 bits
                    // give 255, and 10 bits give 1023.
                    int nDisplayBitCount = CurrentDevice.v_FrameInfo_BitCount[nPort];
                    CurrentDevice.GetHistogramData(nPort, nChannel, CalPoint.Y, ref HistogramData, ref nDisplayBitCount);

                    int Max = ((1 << nDisplayBitCount) - 1);
                    FormHistogramAll.HistogramChart.SetBackColor(Color.Black);
                    FormHistogramAll.RePaint(HistogramData, nDisplayBitCount, Max);
                }
            }
            else
            {
                // The off branch clears the statistics flag and closes the form, ignoring any
                // exception from Close.
                CurrentDevice.v_IsCalculateStatistics[nPort, nChannel] = false;
                try
                {
                    if (FormHistogramAll != null)
                    {
                        FormHistogramAll.Close();
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Turns the FFT flag for the current port and channel on or off, and opens or closes an
        /// FFTDisplay window to match. Draw is called in both branches, so the shown frame is
        /// redrawn under the new flag setting.
        /// </summary>
        private void ToolButtonFourierTransform_Click(object sender, System.EventArgs e)
        {
            if ((CurrentDevice == null) || (CurrentDevice.v_DeviceType == (uint)DevType.Hdv62Demo))
                return;

            ToolStripButton FourierTransformButton = (ToolStripButton)sender;
            int nPort = Para_Depend_Port;
            int nChannel = Para_Depend_Channel;

            if (FourierTransformButton.Checked)
            {
                // g_nDrawCount is reset only when the transform is switched on.
                g_nDrawCount = 0;
                CurrentDevice.v_IsFFT[nPort, nChannel] = true;
                FormFFTDisplay = new FFTDisplay();
                FormFFTDisplay.Show();
            }
            else
            {
                // The flag is cleared before the form is closed. Draw below then redraws without
                // the transform.
                CurrentDevice.v_IsFFT[nPort, nChannel] = false;
                if (FormFFTDisplay != null)
                    FormFFTDisplay.Close();
            }

            CurrentDevice.Draw(nPort, nChannel);
        }

        /// <summary>
        /// Called when the [HSI conversion] button in the tools menu is clicked.
        /// </summary>
        private void ToolButtonHsiConversion_Click(object sender, System.EventArgs e)
        {
            if ((CurrentDevice == null) || (CurrentDevice.v_DeviceType == (uint)DevType.Hdv62Demo))
                return;

            // Like the histogram handler, this acts on the current Checked state, which the input
            // handlers set to false before calling it.
            ToolStripButton FormHsiConversionButton = (ToolStripButton)sender;
            int nPort = Para_Depend_Port;
            int nChannel = Para_Depend_Channel;

            if (FormHsiConversionButton.Checked)
            {
                // With no captured frame, all 16 Transparent overlays in the 4 x 4 grid are
                // hidden. Any HSI form is closed, and the tools are disabled as in the histogram
                // handler.
                if (CurrentDevice.v_FrameAddress[nPort, nChannel] == (IntPtr)0)
                {
                    int nTmpX, nTmpY;
                    for (nTmpX = 0; nTmpX < 4; nTmpX++)
                    {
                        for (nTmpY = 0; nTmpY < 4; nTmpY++)
                        {
                            Transparent[nTmpX, nTmpY].Visible = false;
                        }
                    }

                    try
                    {
                        if (FormHsiConversionAll != null)
                        {
                            FormHsiConversionAll.Close();
                        }
                    }
                    catch
                    {
                    }

                    MessageBox.Show("No data available!", "ViewCreatorPro", MessageBoxButtons.OK);

                    ToolButtonHsiConversion.Checked = false;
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

                // A new HsiConversionAll form is created each time the tool is switched on.
                FormHsiConversionAll = new HsiConversionAll();  // Open hsiConversion form
                FormHsiConversionAll.Show();

                Point CalPoint = new Point();
                Point TmpCalPoint = new Point();
                TmpCalPoint.X = 0;
                // The middle row is used twice. The untranslated panel Y positions the Transparent
                // overlay line, while the translated frame Y is stored in
                // HsiConversionLineYPosition and used to read the line data.
                TmpCalPoint.Y = CurrentDevice.v_FrameImage[nPort, nChannel].Height / 2;	// Find the line of HsiConversion
                CalPoint = CurrentDevice.TranslateCoordinate(nPort, nChannel, TmpCalPoint);
                HsiConversionLineYPosition = CalPoint.Y;

                //Represent the line of HsiConversion through the panel
                this.Transparent[nPort, nChannel].Top = TmpCalPoint.Y;
                // Visible takes the button's Checked value, which is true on this path, so the
                // overlay appears only for the selected port and channel.
                Transparent[nPort, nChannel].Visible = FormHsiConversionButton.Checked;

                // The line is fetched and painted at once only while grabbing is stopped. Unlike
                // the histogram, there is no 16-pixel size check. The chart width comes from the
                // port's frame info, and the bit count may be changed by the ref call.
                if (!ToolButtonContinueGrab.Checked)
                {
                    int nDisplayBitCount = CurrentDevice.v_FrameInfo_BitCount[nPort];
                    int nWidth = CurrentDevice.v_FrameInfo_Width[nPort];
                    CurrentDevice.GetHsiConversionLineData(nPort, nChannel, CalPoint.Y, ref HsiConversionLine, ref nDisplayBitCount);
                    FormHsiConversionAll.HsiConversionChart.SetBackColor(Color.Black);
                    FormHsiConversionAll.RePaint(HsiConversionLine, nDisplayBitCount, nWidth);
                }
            }
            else
            {
                // This branch only closes the form, ignoring any exception from Close. The
                // overlay's visibility is not changed here.
                try
                {
                    if (FormHsiConversionAll != null)
                    {
                        FormHsiConversionAll.Close();
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Sets the histogram chart's title and colours from the size of the tailored bitmap for
        /// the current port and channel, then repaints. It returns true only when both sides are at
        /// least 16 pixels. A missing form skips the painting, but the return value still reflects
        /// the size check.
        /// </summary>
        public bool DrawHistogram()
        {
            // Width is checked first. For example, a 12 x 400 bitmap fails here, and the chart
            // shows the red warning title on black.
            if (CurrentDevice.v_TailoredBmp[Para_Depend_Port, Para_Depend_Channel].Width < 16)
            {
                if (FormHistogramAll != null)
                {
                    FormHistogramAll.HistogramChart.SetBackColor(Color.Black);
                    FormHistogramAll.HistogramChart.SetTextColor(Color.Red);
                    FormHistogramAll.HistogramChart.SetTitle("Histogram NOT updated for images smaller than 16 x 16 pixels:");
                    FormHistogramAll.pictureBox1_Paint(this, null);
                    FormHistogramAll.HistogramChart.Draw();
                }

                return false;
            }

            // Reached only when the width passes. For example, a 400 x 10 bitmap fails on height
            // with the same warning.
            if (CurrentDevice.v_TailoredBmp[Para_Depend_Port, Para_Depend_Channel].Height < 16)
            {
                if (FormHistogramAll != null)
                {
                    FormHistogramAll.HistogramChart.SetBackColor(Color.Black);
                    FormHistogramAll.HistogramChart.SetTextColor(Color.Red);
                    FormHistogramAll.HistogramChart.SetTitle("Histogram NOT updated for images smaller than 16 x 16 pixels:");
                    FormHistogramAll.pictureBox1_Paint(this, null);
                    FormHistogramAll.HistogramChart.Draw();
                }

                return false;
            }

            if (FormHistogramAll != null)
            {
                // For a bitmap at least 16 x 16, the normal grey chart with the "Histogram" title
                // is drawn. pictureBox1_Paint is called with null event arguments before the
                // chart's Draw.
                FormHistogramAll.HistogramChart.SetBackColor(Color.DimGray);
                FormHistogramAll.HistogramChart.SetTextColor(Color.White);
                FormHistogramAll.HistogramChart.SetTitle("Histogram");
                FormHistogramAll.pictureBox1_Paint(this, null);
                FormHistogramAll.HistogramChart.Draw();
            }

            return true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer components container is disposed only on an explicit Dispose call
            // (disposing is true), and the base form's cleanup runs in every case.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
