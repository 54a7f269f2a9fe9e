/*
 * Handles selection changes in the device tree and brings the whole main window in line with the
 * chosen node. TreeViewDevice_AfterSelect makes the node's ViewDevice current and resets its
 * selection grid and wait-handle arrays. It recolours the tree icons and branches on the node text
 * to pick the port and channel that the parameter panels follow. It then reads the video and
 * colour formats back into the menus and sets which toolbar buttons and menus are enabled or
 * visible for the device type. Several menu items are set false and then true so that their change
 * handlers run even when they were already checked. The other handlers show or hide the device and
 * adjustment panels, and switch the device to NTSC, stopping continuous grabbing before the change
 * and restarting it afterwards.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace ViewCreatorPro
{
	public partial class MainForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// Runs after a tree node is selected. The node's Tag must hold a ViewDevice, and
        /// CurrentDevice must already be set because its type is compared before it is replaced; a
        /// null CurrentDevice throws here. The selection level is read from the node text and
        /// stored in selnode: 0 for a Loca node, 1 for text matching none of the three prefixes, 2
        /// for a Port node and 3 for a CH node.
        /// </summary>
        private void TreeViewDevice_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			int i;
			string ret_str = "";
			// The cast throws InvalidCastException if the node's Tag holds anything other than a
			// ViewDevice.
			ViewDevice dev = (ViewDevice)e.Node.Tag;
			bool dev_changed;
			// dev_changed must be worked out before CurrentDevice is reassigned below. It is true
			// only when the device type differs, so moving between two devices of the same type
			// counts as unchanged when it is passed to ConfigureAdjustments.
			if ( CurrentDevice.v_DeviceType == dev.v_DeviceType ) {
				dev_changed = false;
			} else {
				dev_changed = true;
			}
            int port;
			int chnl = 0;
            // From here on CurrentDevice is the newly selected device, and everything below reads
            // and writes its state.
            CurrentDevice = dev;
			// Clears all sixteen port-and-channel selection flags on the new device. Each branch
			// below then sets exactly one flag back to true.
			for ( port = 0; port < 4; port++ ) {
				for ( chnl = 0; chnl < 4; chnl++ ) {
					CurrentDevice.v_Selecting[port, chnl] = false;
				}
			}

			// Both handle arrays are rebuilt on every selection. Slots 0 to 3 then hold the four
			// per-port events of the device just selected, and slot 4 holds the form's own event.
			// Without this step they would still refer to the previous device's events.
			WaitEventHandle = new WaitHandle [5] {
                CurrentDevice.v_Event[0], CurrentDevice.v_Event[1],
                CurrentDevice.v_Event[2], CurrentDevice.v_Event[3], Main_Event};
			DisplayEventHandle = new WaitHandle[5] {
                CurrentDevice.v_DisplayEvent[0], CurrentDevice.v_DisplayEvent[1],
                CurrentDevice.v_DisplayEvent[2], CurrentDevice.v_DisplayEvent[3], DisplayEvent};

			// The returned port and channel values are treated as bit masks, and the loops below
			// count how many of their lowest four bits are set. For example, a port mask of 5
			// (binary 0101) gives Cur_PortCount = 2, and a channel mask of 1 gives
			// Cur_ChannelCount = 1. Bits above the fourth are ignored.
			CurrentDevice.GetPortIndex( ref port );
			CurrentDevice.GetChannelIndex( ref chnl );
			// The counts start from zero on each selection because the loops only ever add to
			// them.
			Cur_PortCount = 0;
			Cur_ChannelCount = 0;
			for ( i = 0; i < 4; i++ ) {
				if ( ( ( port ) & ( int ) Math.Pow ( 2, i ) ) == ( int ) Math.Pow ( 2, i ) ) {
					Cur_PortCount++;
				}
			}
			for ( i = 0; i < 4; i++ ) {
				if ( ( ( chnl ) & ( int ) Math.Pow ( 2, i ) ) == ( int ) Math.Pow ( 2, i ) ) {
					Cur_ChannelCount++;
				}
			}

			// set an icon into the not selected nodes.
			int loca;
			// Gives every node under the first root its unselected image: 1 for its children, 3
			// for their children and 5 for the level below that. The selected path is then
			// overwritten with the paired even values 2, 4 and 6, so each tree level uses one odd
			// and one even image index.
			for ( loca = 0; loca < TreeViewDevice.Nodes[0].Nodes.Count; loca++ ) {
				TreeNode node_loca = TreeViewDevice.Nodes[0].Nodes[loca];
				node_loca.ImageIndex = 1;
				int child_loca;
				for ( child_loca = 0; child_loca < node_loca.Nodes.Count; child_loca++ ) {
					TreeNode node_child_loca = node_loca.Nodes[child_loca];
					node_child_loca.ImageIndex = 3;
					int capture;
					for ( capture = 0; capture < node_child_loca.Nodes.Count; capture++ ) {
						node_child_loca.Nodes[capture].ImageIndex = 5;
					}
				}
			}
			// set a selected node image
			int temp_len = e.Node.Text.Length;
			// Drops the last character of the node text to get its kind, so "Port1" becomes "Port"
			// and "CH3" becomes "CH". Only one character is removed, so a text such as "Port10"
			// yields "Port1" and falls through to the final branch. Empty text makes Substring
			// throw ArgumentOutOfRangeException.
			string node_string = e.Node.Text.Substring( 0, temp_len - 1 );
			// The Loca node's own image is left unchanged. Its descendants, three levels deep, get
			// the selected images 2, 4 and 6.
			if ( node_string == "Loca" ) {
				// lump sum
				int child;
				for ( child = 0; child < e.Node.Nodes.Count; child++ ) {
					TreeNode node_child = e.Node.Nodes[child];
					node_child.ImageIndex = 2;
					int capture;
					for ( capture = 0; capture < node_child.Nodes.Count; capture++ ) {
						TreeNode node_capture = node_child.Nodes[capture];
						node_capture.ImageIndex = 4;
						int group;
						for ( group = 0; group < node_capture.Nodes.Count; group++ ) {
							node_capture.Nodes[group].ImageIndex = 6;
						}
					}
				}
				// A Loca selection makes the parameters follow port 0, channel 0.
				CurrentDevice.v_Selecting[0, 0] = true;
				Para_Depend_Port = 0;
				Para_Depend_Channel = 0;
				selnode = 0;
				// Setting false and then true forces a change event even when the item was already
				// checked, because WinForms raises the event only when the value actually changes.
				// The same pattern recurs for every menu item below.
				MenuItemQcif.Checked = false;
				MenuItemQcif.Checked = true;
				// Resets the status bar to zero readings. In this branch the per-port frame
				// counters and rates are not cleared.
				ToolStripStatusPixel.Text = "p = (0,0)";
				ToolStripStatusValue.Text = "v = 0";
				ToolStripCaptureFrameRate.Text = "capture rate = 0.0 fps";
				ToolStripDisplayFrameRate.Text = "display rate = 0.0 fps";
				ToolStripStatusFrames.Text = "total : 0 frames";
				ToolStripStatusRatios.Text = "ratio = 1.00, 1.00";
				ToolStripStatisticsR.Text = "R(Min,Max,Avg,SD) = (0,0,0,0)";
				ToolStripStatisticsG.Text = "G(Min,Max,Avg,SD) = (0,0,0,0)";
				ToolStripStatisticsB.Text = "B(Min,Max,Avg,SD) = (0,0,0,0)";
			} else if ( node_string == "Port" ) {
				// video input node
				e.Node.ImageIndex = 4;
				int capture;
				for ( capture = 0; capture < e.Node.Nodes.Count; capture++ ) {
					e.Node.Nodes[capture].ImageIndex = 6;
				}
				// The parent node gets the first-level selected image, so the path down to this
				// port stays highlighted.
				e.Node.Parent.ImageIndex = 2;
				// v_CurrentPort is read as a single-bit mask and turned into an index with a
				// base-2 logarithm, so a value of 4 becomes port 2. That index then picks the
				// selection flag, the parameter target and the counters below.
				port = ( int ) Math.Log ( CurrentDevice.v_CurrentPort, 2 );
				CurrentDevice.v_Selecting[port, 0] = true;
				Para_Depend_Port = port;
				Para_Depend_Channel = 0;
				selnode = 2;
				// The full-size item is re-triggered only for device types other than HDV62 DS;
				// for that type the size items are hidden further down.
				if ( CurrentDevice.v_DeviceType != ViewDevice.DEVICE_TYPE_HDV62_DS ) {
					MenuItemFull.Checked = false;
					MenuItemFull.Checked = true;
				}
				// Only the selected port's frame count and rates are cleared; the other ports keep
				// theirs.
				CurrentDevice.v_TotalFrame[port] = 0;
				CurrentDevice.v_CaptureFPS[port] = 0.0;
				CurrentDevice.v_DisplayFPS[port] = 0.0;
				ToolStripStatusPixel.Text = "p = (0,0)";
				ToolStripStatusValue.Text = "v = 0";
				ToolStripCaptureFrameRate.Text = "capture rate = 0.0 fps";
				ToolStripDisplayFrameRate.Text = "display rate = 0.0 fps";
				ToolStripStatusFrames.Text = "total : 0 frames";
				ToolStripStatusRatios.Text = "ratio = 1.00, 1.00";
				ToolStripStatisticsR.Text = "R(Min,Max,Avg,SD) = (0,0,0,0)";
				ToolStripStatisticsG.Text = "G(Min,Max,Avg,SD) = (0,0,0,0)";
				ToolStripStatisticsB.Text = "B(Min,Max,Avg,SD) = (0,0,0,0)";
			} else if ( node_string == "CH" ) {
				// channel node
				e.Node.ImageIndex = 6;
				// A channel selection highlights its parent with the second-level image and its
				// grandparent with the first-level image.
				e.Node.Parent.ImageIndex = 4;
				e.Node.Parent.Parent.ImageIndex = 2;
				port = ( int ) Math.Log ( CurrentDevice.v_CurrentPort, 2 );
				// Uses the same single-bit conversion as the port: a v_CurrentChannel of 8 gives
				// channel 3. The pair then picks one cell in the 4 by 4 selection grid.
				chnl = ( int ) Math.Log ( CurrentDevice.v_CurrentChannel, 2 );
				CurrentDevice.v_Selecting[port, chnl] = true;
				Para_Depend_Port = port;
				Para_Depend_Channel = chnl;
				selnode = 3;
				// Here the full-size item is re-triggered whatever the device type.
				MenuItemFull.Checked = false;
				MenuItemFull.Checked = true;
				CurrentDevice.v_TotalFrame[port] = 0;
				CurrentDevice.v_CaptureFPS[port] = 0.0;
				CurrentDevice.v_DisplayFPS[port] = 0.0;
				ToolStripStatusPixel.Text = "p = (0,0)";
				ToolStripStatusValue.Text = "v = 0";
				ToolStripCaptureFrameRate.Text = "capture rate = 0.0 fps";
				ToolStripDisplayFrameRate.Text = "display rate = 0.0 fps";
				ToolStripStatusFrames.Text = "total : 0 frames";
				ToolStripStatusRatios.Text = "ratio = 1.00, 1.00";
				ToolStripStatisticsR.Text = "R(Min,Max,Avg,SD) = (0,0,0,0)";
				ToolStripStatisticsG.Text = "G(Min,Max,Avg,SD) = (0,0,0,0)";
				ToolStripStatisticsB.Text = "B(Min,Max,Avg,SD) = (0,0,0,0)";
			} else {
				// Any other text is handled as a first-level node: it takes image 2, and its
				// children and grandchildren take 4 and 6. Parameters follow port 0, channel 0,
				// and the loop below clears the counters for all four ports.
				TreeNode nodes = e.Node;
				nodes.ImageIndex = 2;
				int child;
				for ( child = 0; child < nodes.Nodes.Count; child++ ) {
					TreeNode node_child = nodes.Nodes[child];
					node_child.ImageIndex = 4;
					int capture;
					for ( capture = 0; capture < node_child.Nodes.Count; capture++ ) {
						node_child.Nodes[capture].ImageIndex = 6;
					}
				}
				CurrentDevice.v_Selecting[0, 0] = true;
				Para_Depend_Port = 0;
				Para_Depend_Channel = 0;
				selnode = 1;
				// The CIF item is re-triggered with the same false-then-true pattern.
				MenuItemCif.Checked = false;
				MenuItemCif.Checked = true;
				for ( port = 0; port < 4; port++ ) {
					CurrentDevice.v_TotalFrame[port] = 0;
					CurrentDevice.v_CaptureFPS[port] = 0.0;
					CurrentDevice.v_DisplayFPS[port] = 0.0;
				}
				ToolStripStatusPixel.Text = "p = (0,0)";
				ToolStripStatusValue.Text = "v = 0";
				ToolStripCaptureFrameRate.Text = "capture rate = 0.0 fps";
				ToolStripDisplayFrameRate.Text = "display rate = 0.0 fps";
				ToolStripStatusFrames.Text = "total : 0 frames";
				ToolStripStatusRatios.Text = "ratio = 1.00, 1.00";
				ToolStripStatisticsR.Text = "R(Min,Max,Avg,SD) = (0,0,0,0)";
				ToolStripStatisticsG.Text = "G(Min,Max,Avg,SD) = (0,0,0,0)";
				ToolStripStatisticsB.Text = "B(Min,Max,Avg,SD) = (0,0,0,0)";
			}

			// Called only after CurrentDevice, Para_Depend_Port and Para_Depend_Channel are
			// settled. dev_changed tells it whether the device type differs from that of the
			// previous selection.
			ConfigureAdjustments ( dev_changed );

            // Refreshes the adjustment controls for the port and channel chosen by the branch
            // above.
            RefreshWindowElementParameter(Para_Depend_Port, Para_Depend_Channel);

            // Set video format
            short format = -1;
            // A nonzero return from GetVideoFormat is an error code; its text is fetched and
            // shown, but the method carries on. If format is still -1 afterwards, no case below
            // matches and no video format item is checked.
            if ( ( i = CurrentDevice.GetVideoFormat ( ref format ) ) != 0 ) {
			    CurrentDevice.GetErrorMessage( i, ref ret_str );
                MessageBox.Show("Error : Fail to get video format\n(" + ret_str + ")", "ViewCreatorPro", MessageBoxButtons.OK);
            }
			// Device type 3 picks its format menu according to v_Hdv62Channel, with format
			// numbered separately within each input. Every other type maps format 0 to NTSC and 1
			// to PAL. If v_Hdv62Channel is not 0, 1 or 2, nothing is checked.
			switch( CurrentDevice.v_DeviceType )
			{
				default:
                    switch( format )
                    {
                        case 0:
			                MenuItemNTSC.Checked = false;
			                MenuItemNTSC.Checked = true;
                            break;
                        case 1:
			                MenuItemPAL.Checked = false;
			                MenuItemPAL.Checked = true;
                            break;
                    }
                    break;
				case 3:
                    if ( CurrentDevice.v_Hdv62Channel == 0 )
                    {
		                // Input 0 checks the RGB item, then the resolution item that matches
		                // format 0 to 6.
		                MenuItemRGB.Checked = false;
		                MenuItemRGB.Checked = true;
                        switch( format )
                        {
                            case 0:
	                            MenuItemRGB_VGA_60fps.Checked = false;
	                            MenuItemRGB_VGA_60fps.Checked = true;
                                break;
                            case 1:
	                            MenuItemRGB_SVGA_60fps.Checked = false;
	                            MenuItemRGB_SVGA_60fps.Checked = true;
                                break;
                            case 2:
	                            MenuItemRGB_XGA_60fps.Checked = false;
	                            MenuItemRGB_XGA_60fps.Checked = true;
                                break;
                            case 3:
	                            MenuItemRGB_SXGA_60fps.Checked = false;
	                            MenuItemRGB_SXGA_60fps.Checked = true;
                                break;
                            case 4:
	                            MenuItemRGB_UXGA_60fps.Checked = false;
	                            MenuItemRGB_UXGA_60fps.Checked = true;
                                break;
                            case 5:
	                            MenuItemRGB_WXGA_60fps.Checked = false;
	                            MenuItemRGB_WXGA_60fps.Checked = true;
                                break;
                            case 6:
	                            MenuItemRGB_WSXGA_60fps.Checked = false;
	                            MenuItemRGB_WSXGA_60fps.Checked = true;
                                break;
                        }
                    } else if ( CurrentDevice.v_Hdv62Channel == 1 )
                    {
		                // Input 1 checks the YPbPr item, then the item that matches format 0 to
		                // 10.
		                MenuItemYPbPr.Checked = false;
		                MenuItemYPbPr.Checked = true;
                        switch( format )
                        {
                            case 0:
	                            MenuItemYPbPr_525i_30fps.Checked = false;
	                            MenuItemYPbPr_525i_30fps.Checked = true;
                                break;
                            case 1:
	                            MenuItemYPbPr_625i_25fps.Checked = false;
	                            MenuItemYPbPr_625i_25fps.Checked = true;
                                break;
                            case 2:
	                            MenuItemYPbPr_525p_60fps.Checked = false;
	                            MenuItemYPbPr_525p_60fps.Checked = true;
                                break;
                            case 3:
	                            MenuItemYPbPr_625p_50fps.Checked = false;
	                            MenuItemYPbPr_625p_50fps.Checked = true;
                                break;
                            case 4:
	                            MenuItemYPbPr_720p_30fps.Checked = false;
	                            MenuItemYPbPr_720p_30fps.Checked = true;
                                break;
                            case 5:
	                            MenuItemYPbPr_720p_50fps.Checked = false;
	                            MenuItemYPbPr_720p_50fps.Checked = true;
                                break;
                            case 6:
	                            MenuItemYPbPr_720p_60fps.Checked = false;
	                            MenuItemYPbPr_720p_60fps.Checked = true;
                                break;
                            case 7:
	                            MenuItemYPbPr_1080i_25fps.Checked = false;
	                            MenuItemYPbPr_1080i_25fps.Checked = true;
                                break;
                            case 8:
	                            MenuItemYPbPr_1080i_30fps.Checked = false;
	                            MenuItemYPbPr_1080i_30fps.Checked = true;
                                break;
                            case 9:
	                            MenuItemYPbPr_1080p_50fps.Checked = false;
	                            MenuItemYPbPr_1080p_50fps.Checked = true;
                                break;
                            case 10:
	                            MenuItemYPbPr_1080p_60fps.Checked = false;
	                            MenuItemYPbPr_1080p_60fps.Checked = true;
                                break;
                        }
                    } else if ( CurrentDevice.v_Hdv62Channel == 2 )
                    {
		                // Input 2 checks the HDMI item. Format 0 to 36 covers both YCrCb and RGB
		                // input variants, which do not follow one order, so each value reaches its
		                // item only through this table.
		                MenuItemHDMI.Checked = false;
		                MenuItemHDMI.Checked = true;
                        switch( format )
                        {
                            case 0     :
	                            MenuItemHDMI_720p_50fps_YCRCB_IN.Checked = false;
	                            MenuItemHDMI_720p_50fps_YCRCB_IN.Checked = true;
                                break;
                            case 1     :
	                            MenuItemHDMI_720p_60fps_YCRCB_IN.Checked = false;
	                            MenuItemHDMI_720p_60fps_YCRCB_IN.Checked = true;
                                break;
                            case 2     :
	                            MenuItemHDMI_1080i_25fps_YCRCB_IN.Checked = false;
	                            MenuItemHDMI_1080i_25fps_YCRCB_IN.Checked = true;
                                break;
                            case 3     :
	                            MenuItemHDMI_1080i_30fps_YCRCB_IN.Checked = false;
	                            MenuItemHDMI_1080i_30fps_YCRCB_IN.Checked = true;
                                break;
                            case 4     :
	                            MenuItemHDMI_1080p_25fps_YCRCB_IN.Checked = false;
	                            MenuItemHDMI_1080p_25fps_YCRCB_IN.Checked = true;
                                break;
                            case 5     :
	                            MenuItemHDMI_1080p_30fps_YCRCB_IN.Checked = false;
	                            MenuItemHDMI_1080p_30fps_YCRCB_IN.Checked = true;
                                break;
                            case 6     :
	                            MenuItemHDMI_1080p_50fps_YCRCB_IN.Checked = false;
	                            MenuItemHDMI_1080p_50fps_YCRCB_IN.Checked = true;
                                break;
                            case 7     :
	                            MenuItemHDMI_1080p_60fps_YCRCB_IN.Checked = false;
	                            MenuItemHDMI_1080p_60fps_YCRCB_IN.Checked = true;
                                break;
                            case 8     :
	                            MenuItemHDMI_VGA_60fps.Checked = false;
	                            MenuItemHDMI_VGA_60fps.Checked = true;
                                break;
                            case 9     :
	                            MenuItemHDMI_SVGA_60fps.Checked = false;
	                            MenuItemHDMI_SVGA_60fps.Checked = true;
                                break;
                            case 10    :
	                            MenuItemHDMI_XGA_60fps.Checked = false;
	                            MenuItemHDMI_XGA_60fps.Checked = true;
                                break;
                            case 11    :
	                            MenuItemHDMI_SXGA_60fps.Checked = false;
	                            MenuItemHDMI_SXGA_60fps.Checked = true;
                                break;
                            case 12    :
	                            MenuItemHDMI_UXGA_60fps.Checked = false;
	                            MenuItemHDMI_UXGA_60fps.Checked = true;
                                break;
                            case 13    :
	                            MenuItemHDMI_720p_50fps_RGB_IN.Checked = false;
	                            MenuItemHDMI_720p_50fps_RGB_IN.Checked = true;
                                break;
                            case 14    :
	                            MenuItemHDMI_720p_60fps_RGB_IN.Checked = false;
	                            MenuItemHDMI_720p_60fps_RGB_IN.Checked = true;
                                break;
                            case 15    :
	                            MenuItemHDMI_1080i_25fps_RGB_IN.Checked = false;
	                            MenuItemHDMI_1080i_25fps_RGB_IN.Checked = true;
                                break;
                            case 16    :
	                            MenuItemHDMI_1080i_30fps_RGB_IN.Checked = false;
	                            MenuItemHDMI_1080i_30fps_RGB_IN.Checked = true;
                                break;
                            case 17    :
	                            MenuItemHDMI_1080p_25fps_RGB_IN.Checked = false;
	                            MenuItemHDMI_1080p_25fps_RGB_IN.Checked = true;
                                break;
                            case 18    :
	                            MenuItemHDMI_1080p_30fps_RGB_IN.Checked = false;
	                            MenuItemHDMI_1080p_30fps_RGB_IN.Checked = true;
                                break;
                            case 19    :
	                            MenuItemHDMI_1080p_50fps_RGB_IN.Checked = false;
	                            MenuItemHDMI_1080p_50fps_RGB_IN.Checked = true;
                                break;
                            case 20    :
	                            MenuItemHDMI_1080p_60fps_RGB_IN.Checked = false;
	                            MenuItemHDMI_1080p_60fps_RGB_IN.Checked = true;
                                break;
                            case 21    :
	                            MenuItemHDMI_1080p_24fps_YCRCB_IN.Checked = false;
	                            MenuItemHDMI_1080p_24fps_YCRCB_IN.Checked = true;
                                break;
                            case 22    :
	                            MenuItemHDMI_1080p_48fps_YCRCB_IN.Checked = false;
	                            MenuItemHDMI_1080p_48fps_YCRCB_IN.Checked = true;
                                break;
                            case 23    :
	                            MenuItemHDMI_WXGA_60fps_YCRCB_IN.Checked = false;
	                            MenuItemHDMI_WXGA_60fps_YCRCB_IN.Checked = true;
                                break;
                            case 24    :
	                            MenuItemHDMI_1200p_50fps_YCRCB_IN.Checked = false;
	                            MenuItemHDMI_1200p_50fps_YCRCB_IN.Checked = true;
                                break;
                            case 25    :
	                            MenuItemHDMI_1200p_60fps_YCRCB_IN.Checked = false;
	                            MenuItemHDMI_1200p_60fps_YCRCB_IN.Checked = true;
                                break;
                            case 26    :
	                            MenuItemHDMI_1080p_24fps_RGB_IN.Checked = false;
	                            MenuItemHDMI_1080p_24fps_RGB_IN.Checked = true;
                                break;
                            case 27    :
	                            MenuItemHDMI_1080p_48fps_RGB_IN.Checked = false;
	                            MenuItemHDMI_1080p_48fps_RGB_IN.Checked = true;
                                break;
                            case 28    :
	                            MenuItemHDMI_WXGA_60fps_RGB_IN.Checked = false;
	                            MenuItemHDMI_WXGA_60fps_RGB_IN.Checked = true;
                                break;
                            case 29    :
	                            MenuItemHDMI_1200p_50fps_RGB_IN.Checked = false;
	                            MenuItemHDMI_1200p_50fps_RGB_IN.Checked = true;
                                break;
                            case 30    :
	                            MenuItemHDMI_1200p_60fps_RGB_IN.Checked = false;
	                            MenuItemHDMI_1200p_60fps_RGB_IN.Checked = true;
                                break;
                            case 31    :
	                            MenuItemHDMI_525i_30fps_YCRCB_IN.Checked = false;
	                            MenuItemHDMI_525i_30fps_YCRCB_IN.Checked = true;
                                break;
                            case 32    :
	                            MenuItemHDMI_625i_25fps_YCRCB_IN.Checked = false;
	                            MenuItemHDMI_625i_25fps_YCRCB_IN.Checked = true;
                                break;
                            case 33    :
	                            MenuItemHDMI_525i_30fps_RGB_IN.Checked = false;
	                            MenuItemHDMI_525i_30fps_RGB_IN.Checked = true;
                                break;
                            case 34    :
	                            MenuItemHDMI_625i_25fps_RGB_IN.Checked = false;
	                            MenuItemHDMI_625i_25fps_RGB_IN.Checked = true;
                                break;
                            case 35    :
	                            MenuItemHDMI_WXGA_30fps_RGB_IN.Checked = false;
	                            MenuItemHDMI_WXGA_30fps_RGB_IN.Checked = true;
                                break;
                            case 36    :
	                            MenuItemHDMI_WSXGA_25fps_RGB_IN.Checked = false;
	                            MenuItemHDMI_WSXGA_25fps_RGB_IN.Checked = true;
                                break;
                        }
                    }
                    break;
            }
			
            // Set color format
            if ( ( i = CurrentDevice.GetColorFormat ( ref format ) ) != 0 ) {
			    // Uses the same error handling as for the video format: the message is shown and
			    // the method goes on to the switch below.
			    CurrentDevice.GetErrorMessage( i, ref ret_str );
                MessageBox.Show("Error : Fail to get color format\n(" + ret_str + ")", "ViewCreatorPro", MessageBoxButtons.OK);
            }
            // Each colour format code from 0 to 8 maps to one item. The cases are listed out of
            // numeric order, so 4 is RGB32 and 5 is BGR30. Any other value leaves all colour items
            // as they were.
            switch( format ) {
                case 0:
			        MenuItemGray.Checked = false;
			        MenuItemGray.Checked = true;
                    break;
                case 4:
			        MenuItemRGB32.Checked = false;
			        MenuItemRGB32.Checked = true;
                    break;
                case 1:
			        MenuItemRGB24.Checked = false;
			        MenuItemRGB24.Checked = true;
                    break;
                case 2:
			        MenuItemRGB16.Checked = false;
			        MenuItemRGB16.Checked = true;
                    break;
                case 3:
			        MenuItemRGB15.Checked = false;
			        MenuItemRGB15.Checked = true;
                    break;
                case 6:
			        MenuItemYUY2.Checked = false;
			        MenuItemYUY2.Checked = true;
                    break;
                case 5:
			        MenuItemBGR30.Checked = false;
			        MenuItemBGR30.Checked = true;
                    break;
                case 7:
			        MenuItemYUV8.Checked = false;
			        MenuItemYUV8.Checked = true;
                    break;
                case 8:
			        MenuItemYU10.Checked = false;
			        MenuItemYU10.Checked = true;
                    break;
            }

			// Runs after the format menus are set. PanelDraw_Resize and, below,
			// ToolButtonOriginalSize_Click are called directly with null arguments, so they must
			// not depend on their sender or event args.
			ConfigureImage();
			PanelDraw_Resize( null, null );

			// The button is checked before its click handler is called, so the handler sees
			// original-size mode as selected.
			ToolButtonOriginalSize.Checked = true;
			ToolButtonOriginalSize_Click( null, null );

			// Grab and snapshot are enabled after every selection. Recording is enabled only when
			// at most one port bit and one channel bit are set; a port mask of 3 gives a count of
			// 2 and disables it.
			ToolButtonContinueGrab.Enabled = true;
			ToolButtonSnapShot.Enabled = true;
			if ( Cur_PortCount > 1 || Cur_ChannelCount > 1 ) {
				ToolButtonRecord.Enabled = false;
			} else {
				ToolButtonRecord.Enabled = true;
			}

			// View and analysis buttons are enabled here only while continuous grabbing is on.
			// When it is off they keep whatever state they had.
			if ( ToolButtonContinueGrab.Checked ) {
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

			// Toolbar visibility has three cases by device type. RTV DS hides snapshot and the
			// analysis tools. HDV62 DS shows them but hides the software trigger. Any other type
			// shows snapshot and the software trigger but hides the analysis tools. Record is
			// hidden in all three.
			if ( CurrentDevice.v_DeviceType == ViewDevice.DEVICE_TYPE_RTV_DS ) {
				ToolButtonRecord.Visible = false;
				ToolButtonSnapShot.Visible = false;
				softwareTriggerToolStripMenuItem.Visible = false;
				ToolButtonHsiConversion.Visible = false;
				ToolButtonHistogram.Visible = false;
				ToolButtonFourierTransform.Visible = false;
			} else if ( CurrentDevice.v_DeviceType == ViewDevice.DEVICE_TYPE_HDV62_DS ) {
				ToolButtonRecord.Visible = false;
				ToolButtonSnapShot.Visible = true;
				softwareTriggerToolStripMenuItem.Visible = false;
				ToolButtonHsiConversion.Visible = true;
				ToolButtonHistogram.Visible = true;
				ToolButtonFourierTransform.Visible = true;
            } else {
				ToolButtonRecord.Visible = false;
				ToolButtonSnapShot.Visible = true;
				softwareTriggerToolStripMenuItem.Visible = true;
				ToolButtonHsiConversion.Visible = false;
				ToolButtonHistogram.Visible = false;
				ToolButtonFourierTransform.Visible = false;
			}

			// For HDV62 DS, the first three adjustment panels are enabled only while the YPbPr
			// item is checked. This check has to come after the format switch, which is where that
			// item gets checked.
			if ( CurrentDevice.v_DeviceType == ViewDevice.DEVICE_TYPE_HDV62_DS ) {
				if ( MenuItemYPbPr.Checked ) {
					PanelAdjustmentElement[0].Enabled = true;
					PanelAdjustmentElement[1].Enabled = true;
					PanelAdjustmentElement[2].Enabled = true;
				} else {
					PanelAdjustmentElement[0].Enabled = false;
					PanelAdjustmentElement[1].Enabled = false;
					PanelAdjustmentElement[2].Enabled = false;
				}
			}

			// Menu visibility is set only for HDV62 DS and for the two RTV types. Any other device
			// type keeps the visibility left by the previous selection.
			if ( CurrentDevice.v_DeviceType == ViewDevice.DEVICE_TYPE_HDV62_DS ) {
				MenuItemSelectChannelEnable.Visible = false;
				MenuItemNTSC.Visible = false;
				MenuItemPAL.Visible = false;
				MenuItemRGB.Visible = true;
				MenuItemYPbPr.Visible = true;
				MenuItemHDMI.Visible = true;
				MenuItemGray.Visible = true;
				MenuItemRGB32.Visible = true;
				MenuItemRGB24.Visible = true;
				MenuItemRGB16.Visible = false;
				MenuItemRGB15.Visible = false;
				MenuItemBGR30.Visible = true;
				MenuItemYUY2.Visible = true;
				MenuItemYUV8.Visible = true;
				MenuItemYU10.Visible = true;
				MenuItemFull.Visible = false;
				MenuItemCif.Visible = false;
				MenuItemQcif.Visible = false;
				MenuItemCropping.Visible = true;
				gPIOToolStripMenuItem.Visible = false;
				eEPROMToolStripMenuItem.Visible = false;
				ToolStripMenuItem_DIO.Visible = true;
				ToolStripMenuItem_TriggerIO.Visible = true;
				ToolStripMenuItem_EDID.Visible = true;
				ToolButtonRecord.Visible = false;
			} else if ( CurrentDevice.v_DeviceType == ViewDevice.DEVICE_TYPE_RTV_WDM
				        || CurrentDevice.v_DeviceType == ViewDevice.DEVICE_TYPE_RTV_DS ) {
				// Only this branch forces the adjustment menu visible; the HDV62 branch leaves it
				// as it was.
				MenuItemAdjustment.Visible = true;
				MenuItemSelectChannelEnable.Visible = true;
				MenuItemNTSC.Visible = true;
				MenuItemPAL.Visible = true;
				MenuItemRGB.Visible = false;
				MenuItemYPbPr.Visible = false;
				MenuItemHDMI.Visible = false;
				MenuItemGray.Visible = true;
				MenuItemRGB32.Visible = true;
				MenuItemRGB24.Visible = true;
				MenuItemRGB16.Visible = true;
				MenuItemRGB15.Visible = true;
				MenuItemBGR30.Visible = false;
				MenuItemYUY2.Visible = true;
				MenuItemYUV8.Visible = false;
				MenuItemYU10.Visible = false;
				MenuItemFull.Visible = true;
				MenuItemCif.Visible = true;
				MenuItemQcif.Visible = true;
				MenuItemCropping.Visible = false;
				gPIOToolStripMenuItem.Visible = true;
				eEPROMToolStripMenuItem.Visible = true;
				ToolStripMenuItem_DIO.Visible = false;
				ToolStripMenuItem_TriggerIO.Visible = false;
				ToolStripMenuItem_EDID.Visible = false;
				ToolButtonRecord.Visible = false;
			}
			
			// Restores the normal cursor once the window has been reconfigured.
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Shows or hides the device panel and its splitter together, following the menu item's
		/// checked state.
		/// </summary>
		private void MenuItemDevice_CheckedChanged(object sender, System.EventArgs e)
		{
			bool new_state = MenuItemDevice.Checked;
			if ( new_state ) {
				PanelDevice.Visible = true;
				splitter2.Visible = true;
			} else {
				PanelDevice.Visible = false;
				splitter2.Visible = false;
			}
		}

		/// <summary>
		/// Shows or hides the adjustment panel and its splitter together, following the menu item's
		/// checked state.
		/// </summary>
		private void MenuItemAdjustment_CheckedChanged(object sender, System.EventArgs e)
		{
			bool new_state = MenuItemAdjustment.Checked;
			if ( new_state ) {
				PanelAdjustmentBase.Visible = true;
				splitter1.Visible = true;
			} else {
				PanelAdjustmentBase.Visible = false;
				splitter1.Visible = false;
			}
		}

		/// <summary>
		/// Inverts the adjustment menu item's checked state instead of hiding the panel directly.
		/// </summary>
		private void PictureBoxAdjustmentClose_Click(object sender, System.EventArgs e)
		{
			MenuItemAdjustment.Checked = ( false == MenuItemAdjustment.Checked );
		}

		/// <summary>
		/// Inverts the device menu item's checked state instead of hiding the panel directly.
		/// </summary>
		private void PictureBoxDevicesClose_Click(object sender, System.EventArgs e)
		{
			MenuItemDevice.Checked = ( false == MenuItemDevice.Checked );
		}

		/// <summary>
		/// Switches the current device to NTSC when the menu item becomes checked. Order matters
		/// here: analysis tools are turned off and grabbing is stopped before the format change,
		/// frame images are cleared after it, and grabbing restarts only if it was running on
		/// entry.
		/// </summary>
		private void MenuItemNTSC_CheckStateChanged(object sender, System.EventArgs e)
		{
			// Returns when no device is selected yet. It also returns on the unchecked transition,
			// which the false half of the false-then-true toggle raises, so only the checked half
			// does any work.
			if ( null == CurrentDevice ) return;
			if ( false == MenuItemNTSC.Checked ) return;

			// Each analysis tool is unchecked and then its click handler is called, so it shuts
			// down as if the user had turned it off.
			ToolButtonFocusValue.Checked = false;
			ToolButtonFocusValue_Click( ToolButtonFocusValue, null );

			ToolButtonFocusCross.Checked = false;
			ToolButtonFocusCross_Click( ToolButtonFocusCross, null );

			ToolButtonHistogram.Checked = false;
			ToolButtonHistogram_Click( ToolButtonHistogram, null );

			ToolButtonHsiConversion.Checked = false;
			ToolButtonHsiConversion_Click( ToolButtonHsiConversion, null );

			ToolButtonFourierTransform.Checked = false;
			ToolButtonFourierTransform_Click( ToolButtonFourierTransform, null );

			// The grab state is saved first so it can be restored after the format change.
			// Grabbing is stopped through its own click handler.
			bool cont_grabbing = ToolButtonContinueGrab.Checked;
			if ( cont_grabbing ) {
				ToolButtonContinueGrab.Checked = false;
				ToolButtonContinueGrab_Click( ToolButtonContinueGrab, null );
			}
			int result;
			// On failure the method returns at once: grabbing stays stopped, the analysis tools
			// stay off, and the NTSC and PAL items are not updated.
			if ( ( result = CurrentDevice.SetVideoFormat( ViewDevice.VIDEO_FORMAT_NTSC ) ) != 0 ) {
				string ret_str = "";
                CurrentDevice.GetErrorMessage( result, ref ret_str );
                    MessageBox.Show("Error : Fail to set NTSC format\n(" + ret_str + ")", "ViewCreatorPro", MessageBoxButtons.OK);
				return ;
			}
            // Only for RTV WDM devices, adjustment parameters 6 to 9 of the current parameter port
            // are read back after the switch, and the text box and track bar for each are
            // rewritten.
            if ( CurrentDevice.v_DeviceType == ViewDevice.DEVICE_TYPE_RTV_WDM ) {
				Parameter para;
				for ( int i = 6; i <= 9; i++ ) {
					para = (Parameter) CurrentDevice.v_Adjustments[Para_Depend_Port].parameter[i];
					TextBoxAdjustmentElement[i].Text = para.p_Value.ToString();
					// Maximum is set before Value because a TrackBar throws
					// ArgumentOutOfRangeException when Value falls outside its range. If the new
					// value exceeded the old maximum, the reverse order would fail.
					TrackBarAdjustmentElement[i].Maximum = para.p_Max;
					TrackBarAdjustmentElement[i].Value = para.p_Value;
				}
			}
			PanelDraw_Resize( null, null );
			// Drops the stored image in all sixteen port and channel slots, so no frame captured
			// in the old format remains.
			for ( int port = 0; port < 4; port++ )
			{
				for ( int chnl = 0; chnl < 4; chnl++ )
				{
					CurrentDevice.v_FrameImage[port, chnl].Image = null;
				}
			}

			short format = 0;
			CurrentDevice.GetVideoSizeFormat ( ref format );
			// If grabbing was running on entry, it is restarted through its click handler.
			// Otherwise the view and analysis buttons are disabled.
			if ( cont_grabbing ) {
				ToolButtonContinueGrab.Checked = true;
				ToolButtonContinueGrab_Click( ToolButtonContinueGrab, null );
			} else {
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
			
			// NTSC is disabled so it cannot be picked again while it is active, and PAL is
			// unchecked and enabled, which keeps the two items mutually exclusive.
			MenuItemNTSC.Enabled = false;
			MenuItemPAL.Checked = false;
			MenuItemPAL.Enabled = true;
		}
	}
}
