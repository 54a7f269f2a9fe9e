/*
 * Lists the capture cards of three kinds into a device tree whose card and port nodes all carry
 * the card's device object in Tag, allocates the overlay panels, and restores the window layout
 * saved through ViewDevice. ConfigureImage and ConfigureAdjustments rebuild the video frame grid
 * and the adjustment controls for CurrentDevice, using port and channel bitmasks and the per-port
 * parameter list picked by Para_Depend_Port. The grab button starts two worker threads and then
 * the device; each thread is stopped by setting its event and joining it. On stop, the open
 * analysis windows are redrawn once. Text box edits, the Enter key and track bar scrolls all end
 * in TextBoxAdjustment_Leave, which snaps, range-checks and sends a value. Closing saves the
 * layout, stops both threads and then the device, and disposes every device slot.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Principal;
using System.Threading;
using Microsoft.Win32;

namespace ViewCreatorPro
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        #region MainForm_Load(System.Object, System.EventArgs) Method

        /// <summary>
        /// Fills the tree under a single "Local" root with DirectShow cards (RTV_DS, then HDV62_DS)
        /// and then WDM cards, each card followed by one child node per port. It then allocates the
        /// per-port panels, applies the saved window settings and selects the first port.
        /// </summary>
        private void MainForm_Load( object sender, System.EventArgs e )
        {
            int i, j, cap, max_card;

            #region -- Initializing Device --

            // device[0] is the root entry tagged on the "Local" node; enumerated cards are stored
            // from device[DeviceCount] onward.
            device[ 0 ] = new ViewDevice( );

            TreeNode node = TreeViewDevice.Nodes.Add( "Local", "Local" );
            node.Tag = device[ 0 ];

            // Image index 0 is the root icon; card nodes use 1 (2 when selected) and port nodes
            // use 3 (4 when selected).
            node.ImageIndex = 0;

            TreeNode new_node;
            int sum_card = 0;
            int sum_port = 0;
            // dshow_port is declared outside the try so that the WDM section can subtract it; it
            // stays 0 if the DirectShow port count throws.
            int dshow_port = 0;

            # region -- RTV_DS --

            // One try covers both DirectShow kinds, so an exception while listing RTV_DS cards
            // also skips every HDV62_DS card; nodes added before the throw stay in the tree.
            try
            {
                dshow_port = RTV_DS.GetDevicePortCount( );
                if (dshow_port > 0)
                {
                    cap = 0;
                    // cap is the card index and sum_port is the first port of the card being
                    // opened. The loop ends once the ports of the opened cards reach dshow_port.
                    // Example: two 4-port cards with dshow_port 8 give sum_port 0, then 4, then 8.
                    while (sum_port < dshow_port)
                    {
                        device[ DeviceCount ] = new RTV_DS( cap, sum_port );
                        // A card that reports no ports is skipped. sum_port and cap each advance
                        // by one so the loop still ends. DeviceCount is not increased, so the next
                        // card overwrites this slot.
                        if (device[ DeviceCount ].PORT_NUM_OF_DEVICE <= 0)
                        {
                            sum_port++;
                            cap++;
                            continue;
                        }

                        // The same string serves as the node key and the node text, for example
                        // the device name followed by "_Card0(DirectShow)".
                        node = TreeViewDevice.Nodes[ 0 ].Nodes.Add( device[ DeviceCount ].v_DeviceName + "_Card" + cap.ToString( ) + "(DirectShow)", device[ DeviceCount ].v_DeviceName + "_Card" + cap.ToString( ) + "(DirectShow)" );
                        node.Tag = device[ DeviceCount ];

                        node.ImageIndex = 1;
                        node.SelectedImageIndex = 2;

                        // Each port node's Tag holds the card's device object, the same object as
                        // the card node.
                        for (i = 0; i < device[ DeviceCount ].PORT_NUM_OF_DEVICE; i++)
                        {
                            string name = "Port" + i.ToString( );
                            new_node = node.Nodes.Add( name, name );
                            new_node.Tag = device[ DeviceCount ];

                            new_node.ImageIndex = 3;
                            new_node.SelectedImageIndex = 4;
                        }
                        sum_port += device[ DeviceCount ].PORT_NUM_OF_DEVICE;

                        DeviceCount++;

                        cap++;
                    }
                }

            # endregion

            # region -- HDV62_DS --

                // HDV62 cards are counted by card, not by port, so each index from 0 to max_card -
                // 1 becomes one entry with no skip check and no sum_port bookkeeping.
                max_card = HDV62_DS.GetDeviceCount( );

                if (max_card > 0)
                {
                    for (cap = 0; cap < max_card; cap++)
                    {
                        device[ DeviceCount ] = new HDV62_DS( cap );

                        node = TreeViewDevice.Nodes[ 0 ].Nodes.Add( device[ DeviceCount ].v_DeviceName + "_Card" + cap.ToString( ) + "(DirectShow)", device[ DeviceCount ].v_DeviceName + "_Card" + cap.ToString( ) + "(DirectShow)" );
                        node.Tag = device[ DeviceCount ];

                        node.ImageIndex = 1;
                        node.SelectedImageIndex = 2;

                        for (i = 0; i < device[ DeviceCount ].PORT_NUM_OF_DEVICE; i++)
                        {
                            string name = "Port" + i.ToString( );
                            new_node = node.Nodes.Add( name, name );
                            new_node.Tag = device[ DeviceCount ];

                            new_node.ImageIndex = 3;
                            new_node.SelectedImageIndex = 4;
                        }

                        DeviceCount++;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error : Fail to list the DirectShow cards\n(" + ex.Message + ")", "ViewCreatorPro", MessageBoxButtons.OK);
            }

            # endregion

            # region -- RTV_WDM --

            // The WDM port count is reduced by the DirectShow ports already listed: 12 in total
            // with 8 DirectShow leaves 4. This call is outside the try, so an exception here is
            // not caught in this method.
            int wdm_port = RTV_WDM.GetDevicePortCount( ) - dshow_port;
            sum_port = 0;
            if (wdm_port > 0)
            {
                // Whenever any WDM port remains, the YUY2 menu item is hidden.
                MenuItemYUY2.Visible = false;

                cap = 0;
                // Walks the cards the same way as the RTV_DS loop, but skips a card when its name
                // reads "Unknow" rather than when it has no ports.
                while (sum_port < wdm_port)
                {
                    device[ DeviceCount ] = new RTV_WDM( cap, sum_port );
                    if (device[ DeviceCount ].v_DeviceName == "Unknow")
                    {
                        sum_port++;
                        cap++;
                        continue;
                    }

                    node = TreeViewDevice.Nodes[ 0 ].Nodes.Add( device[ DeviceCount ].v_DeviceName + "_Card" + cap.ToString( ) + "(WDM)", device[ DeviceCount ].v_DeviceName + "_Card" + cap.ToString( ) + "(WDM)" );
                    node.Tag = device[ DeviceCount ];

                    node.ImageIndex = 1;
                    node.SelectedImageIndex = 2;

                    for (i = 0; i < device[ DeviceCount ].PORT_NUM_OF_DEVICE; i++)
                    {
                        string name = "Port" + i.ToString( );
                        new_node = node.Nodes.Add( name, name );
                        new_node.Tag = device[ DeviceCount ];

                        new_node.ImageIndex = 3;
                        new_node.SelectedImageIndex = 4;
                    }
                    sum_port += device[ DeviceCount ].PORT_NUM_OF_DEVICE;

                    DeviceCount++;

                    cap++;
                }
            }

            # endregion

            # endregion

            # region -- Initializing picturebox & controlbox(for display video) --

            // Allocates (DeviceCount - 1) * 4 port slots, each with four channel frames, overlay
            // panels and a zoom state. For example, DeviceCount 3 gives 8 slots and DeviceCount 1
            // gives none. ConfigureImage only uses slots 0 to 3.
            for (i = 0; i < ( DeviceCount - 1 ) * 4; i++)
            {
                PortFrameBox[ i ] = new Panel( );
                for (j = 0; j < 4; j++)
                {
                    ChannelFrameBox[ i, j ] = new Panel( );
                    Transparent[ i, j ] = new Panel( );
                    // Transparent and Cross panels get MouseUp handlers and start at size zero, so
                    // they show nothing until they are sized elsewhere; Rec panels get no handler.
                    Transparent[ i, j ].MouseUp += new MouseEventHandler( FocusValueLine_MouseUp );
                    Transparent[ i, j ].Size = new Size( 0, 0 );
                    this.ZoomState[ i, j ] = Zoom_State.OriginalSize;
                    for (int k = 0; k < 2; k++)
                    {
                        Cross[ i, j, k ] = new Panel( );
                        Cross[ i, j, k ].MouseUp += new MouseEventHandler( FocusCross_MouseUp );
                        Cross[ i, j, k ].Size = new Size( 0, 0 );
                    }

                    for (int k = 0; k < 4; k++)
                    {
                        Rec[ i, j, k ] = new Panel( );
                        Rec[ i, j, k ].Size = new Size( 0, 0 );
                    }
                }
            }

            # endregion

            # region -- Read/Change registry --

            WindowsInfo winfo = new WindowsInfo( );
            // Fills winfo with the saved window bounds, splitter sizes and panel visibility flags.
            ViewDevice.ReadWindowRegistry( ref winfo );

            // Maximized takes precedence over minimized. The saved bounds are applied only when
            // neither flag is 1.
            if (winfo.maximize == 1)
            {
                WindowState = FormWindowState.Maximized;
            }
            else if (winfo.minimize == 1)
            {
                WindowState = FormWindowState.Minimized;
            }
            else
            {
                this.Left = winfo.left;
                this.Top = winfo.top;
                this.Width = winfo.width;
                this.Height = winfo.height;
            }

            // A saved size below the splitter's MinSize, such as 0, leaves the designer size in
            // place.
            if (winfo.DevicesWidth >= splitter2.MinSize)
            {
                PanelDevice.Width = winfo.DevicesWidth;
            }

            if (winfo.AdjustmentsHeight >= splitter1.MinSize)
            {
                PanelAdjustmentBase.Height = winfo.AdjustmentsHeight;
            }

            // A panel saved as hidden is closed by calling its close button's click handler, so
            // hiding takes the same path as a user click.
            if (winfo.AdjustmentsVisible == 0)
            {
                PictureBoxAdjustmentClose_Click( PictureBoxAdjustmentClose, e );
            }

            if (winfo.DevicesVisible == 0)
            {
                PictureBoxDevicesClose_Click( PictureBoxDevicesClose, e );
            }

            # endregion

            // Picks the first card's first port node, or that port's first child if it has one.
            // Nothing is selected when there is no card or the first card has no ports. Setting
            // SelectedNode raises the tree's selection events.
            if (TreeViewDevice.Nodes[ 0 ].Nodes.Count != 0 && TreeViewDevice.Nodes[ 0 ].Nodes[ 0 ].Nodes.Count != 0)
            {
                TreeNode tn = TreeViewDevice.Nodes[ 0 ].Nodes[ 0 ].Nodes[ 0 ];

                if (tn.Nodes.Count != 0)
                {
                    TreeViewDevice.SelectedNode = tn.Nodes[ 0 ];
                }
                else
                {
                    TreeViewDevice.SelectedNode = tn;
                }
            }
        }

        # endregion

        # region MainForm_FormClosing(System.Object, System.ComponentModel.CancelEventArgs) Method

        /// <summary>
        /// With no current device, the method returns before saving the layout or stopping any
        /// thread.
        /// </summary>
        private void MainForm_FormClosing( object sender, System.Windows.Forms.FormClosingEventArgs e )
        {
            if (CurrentDevice == null)
            {
                return;
            }

            # region -- Write register --

            WindowsInfo winfo = new WindowsInfo( );
            // Reading the stored settings first keeps the earlier values of every field not set
            // below, such as the bounds of analysis windows that are not open.
            ViewDevice.ReadWindowRegistry( ref winfo );

            // Bounds are stored even while maximized or minimized; on load the two flags take
            // precedence over them.
            winfo.left = this.Left;
            winfo.top = this.Top;
            winfo.width = this.Width;
            winfo.height = this.Height;

            winfo.maximize = ( WindowState == FormWindowState.Maximized ) ? 1 : 0;
            winfo.minimize = ( WindowState == FormWindowState.Minimized ) ? 1 : 0;

            winfo.DevicesWidth = PanelDevice.Width;
            winfo.DevicesVisible = ( PanelDevice.Visible ) ? 1 : 0;

            winfo.AdjustmentsHeight = PanelAdjustmentBase.Height;
            winfo.AdjustmentsVisible = ( PanelAdjustment.Visible ) ? 1 : 0;

            // FormFocusValueAll
            if (FormFocusValueAll != null)
            {
                winfo.FocusValueAllLeft = FormFocusValueAll.Left;
                winfo.FocusValueAllTop = FormFocusValueAll.Top;
                winfo.FocusValueAllWidth = FormFocusValueAll.Width;
                winfo.FocusValueAllHeight = FormFocusValueAll.Height;

                // FormFocusValuePart
                if (FormFocusValueAll.FormFocusValuePart != null)
                {
                    // A nested window's bounds are stored only when both it and its parent window
                    // exist.
                    winfo.FocusValuePartLeft = FormFocusValueAll.FormFocusValuePart.Left;
                    winfo.FocusValuePartTop = FormFocusValueAll.FormFocusValuePart.Top;
                    winfo.FocusValuePartWidth = FormFocusValueAll.FormFocusValuePart.Width;
                    winfo.FocusValuePartHeight = FormFocusValueAll.FormFocusValuePart.Height;
                }

                // FormFocusValueDifference
                if (FormFocusValueAll.FormFocusValueDifference != null)
                {
                    winfo.FocusValueDifferenceLeft = FormFocusValueAll.FormFocusValueDifference.Left;
                    winfo.FocusValueDifferenceTop = FormFocusValueAll.FormFocusValueDifference.Top;
                    winfo.FocusValueDifferenceWidth = FormFocusValueAll.FormFocusValueDifference.Width;
                    winfo.FocusValueDifferenceHeight = FormFocusValueAll.FormFocusValueDifference.Height;
                }
            }

            // FormHistogramAll
            if (FormHistogramAll != null)
            {
                winfo.HistogramAllLeft = FormHistogramAll.Left;
                winfo.HistogramAllTop = FormHistogramAll.Top;
                winfo.HistogramAllWidth = FormHistogramAll.Width;
                winfo.HistogramAllHeight = FormHistogramAll.Height;
            }


            // FormHsiConversionAll
            if (FormHsiConversionAll != null)
            {
                winfo.HsiConversionAllLeft = FormHsiConversionAll.Left;
                winfo.HsiConversionAllTop = FormHsiConversionAll.Top;
                winfo.HsiConversionAllWidth = FormHsiConversionAll.Width;
                winfo.HsiConversionAllHeight = FormHsiConversionAll.Height;

                // FormHsiConversionPart
                if (FormHsiConversionAll.FormHsiConversionPart != null)
                {
                    winfo.HsiConversionPartLeft = FormHsiConversionAll.FormHsiConversionPart.Left;
                    winfo.HsiConversionPartTop = FormHsiConversionAll.FormHsiConversionPart.Top;
                    winfo.HsiConversionPartWidth = FormHsiConversionAll.FormHsiConversionPart.Width;
                    winfo.HsiConversionPartHeight = FormHsiConversionAll.FormHsiConversionPart.Height;
                }
            }

            ViewDevice.SaveWindowRegistry( winfo );

            # endregion

            // Setting the event and joining blocks until the thread has returned. Both threads are
            // stopped before CurrentDevice.Stop is called.
            if (mythread != null)
            {
                Main_Event.Set( );
                mythread.Join( );
                mythread = null;
            }

            if (DisplayThread != null)
            {
                DisplayEvent.Set( );
                DisplayThread.Join( );
                DisplayThread = null;
            }

            CurrentDevice.Stop( );
        }

        # endregion

        # region MainForm_FormClosed(System.Object, System.Windows.Forms.FormClosedEventArgs) Method

        private void MainForm_FormClosed( object sender, System.Windows.Forms.FormClosedEventArgs e )
        {
            // Disposes the nine device slots, slot 0 being the root entry. Empty slots are
            // skipped, and each disposed slot is set to null.
            for (int i = 0; i < 9; i++)
            {
                if (device[ i ] != null)
                {
                    device[ i ].Dispose( );
                    device[ i ] = null;
                }
            }
        }

        # endregion

        # region ConfigureImage() Method

        /// <summary>
        /// Rebuilds PanelDraw for CurrentDevice. Ports are laid out in a grid of up to 2x2 and
        /// channels in up to 2x2 inside each port. Each shown channel gets its frame panel, hidden
        /// scroll bars, its image box with fresh mouse handlers, and hidden overlay panels.
        /// </summary>
        private void ConfigureImage()
        {
            int port = 0, cap = 0, pic_w, pic_h, cb_x, cb_y, cb_w, cb_h;
            // port and cap are bitmasks in which bit i means port i or channel i is shown; for
            // example, port 5 shows ports 0 and 2.
            CurrentDevice.GetPortIndex( ref port );
            CurrentDevice.GetChannelIndex( ref cap );

            #region -- Delete everything first. --

            // Because every child is removed first, a port whose bit is clear just disappears from
            // the panel.
            PanelDraw.Controls.Clear( );

            # endregion

            // With selnode 0 the panel is left empty.
            if (selnode == 0)
            {
                return;
            }

            for (int i = 0; i < 4; i++)
            {
                // One port fills the panel, two sit side by side, and three or more form a 2x2
                // grid with 2-pixel gaps. Example: an 802x602 panel with 4 ports gives 400x300
                // cells, and port 3 starts at (402, 302).
                pic_w = ( Cur_PortCount >= 2 ) ? ( PanelDraw.Width - 2 ) / 2 : PanelDraw.Width;
                pic_h = ( Cur_PortCount >= 3 ) ? ( PanelDraw.Height - 2 ) / 2 : PanelDraw.Height;

                cb_x = ( Cur_PortCount >= 2 ) ? i % 2 * ( pic_w + 2 ) : 0;
                cb_y = ( Cur_PortCount >= 3 ) ? i / 2 * ( pic_h + 2 ) : 0;

                // Math.Pow(2, i) cast to int gives the bit 1, 2, 4 or 8 for port i.
                if (( port & ( int )Math.Pow( 2, i ) ) != 0)
                {
                    // -- Port frame --
                    PortFrameBox[ i ].BackColor = Color.Gray;
                    PortFrameBox[ i ].Location = new Point( cb_x, cb_y );
                    PortFrameBox[ i ].Size = new Size( pic_w, pic_h );

                    PanelDraw.Controls.Add( PortFrameBox[ i ] );
                    PortFrameBox[ i ].Visible = true;
                    
                    // -- Delete everything first. --
                    PortFrameBox[ i ].Controls.Clear( );

                    // -- Channle frame --
                    for (int j = 0; j < 4; j++)
                    {
                        // -- Compute dimensions --
                        int width = ( Cur_ChannelCount >= 2 ) ? pic_w / 2 : pic_w;
                        int height = ( Cur_ChannelCount >= 3 ) ? pic_h / 2 : pic_h;

                        // The frame is capped at the video size plus 4, because the image sits at
                        // (2, 2) with a 2-pixel border showing the frame colour. Example: one
                        // channel, 640-wide video and pic_w 1000 give a width of 644.
                        if (width > CurrentDevice.v_FrameInfo_Width[ i ] + 4)
                            width = CurrentDevice.v_FrameInfo_Width[ i ] + 4;
                        if (height > CurrentDevice.v_FrameInfo_Height[ i ] + 4)
                            height = CurrentDevice.v_FrameInfo_Height[ i ] + 4;

                        // When selnode is 3, every shown channel is placed at the top-left corner.
                        // Otherwise channel j takes quarter j, found from pic_w / 2 and pic_h / 2,
                        // so a capped frame still starts at its quarter's corner.
                        cb_x = ( selnode == 3 ) ? 0 : j % 2 * ( pic_w / 2 );
                        cb_y = ( selnode == 3 ) ? 0 : j / 2 * ( pic_h / 2 );

                        if (( cap & ( int )Math.Pow( 2, j ) ) != 0)
                        {
                            // The frame background colour serves as the border: blue while the
                            // channel is selecting, dark gray otherwise.
                            if (CurrentDevice.v_Selecting[ i, j ])
                            {
                                // blue : Selecting
                                ChannelFrameBox[ i, j ].BackColor = Color.Blue;
                            }
                            else
                            {
                                ChannelFrameBox[ i, j ].BackColor = Color.DarkGray;
                            }
                            ChannelFrameBox[ i, j ].Location = new Point( cb_x, cb_y );
                            ChannelFrameBox[ i, j ].Size = new Size( width, height );

                            // -- Display video frame box --
                            PortFrameBox[ i ].Controls.Add( ChannelFrameBox[ i, j ] );

                            // -- Delete everything first. --
                            ChannelFrameBox[ i, j ].Controls.Clear( );

                            // -- ScrollBar HScro & VScro --
                            HScro[ i, j ].Visible = false;
                            // Scroll bars are added hidden for each shown channel.
                            ChannelFrameBox[ i, j ].Controls.Add( HScro[ i, j ] );
                            VScro[ i, j ].Visible = false;
                            ChannelFrameBox[ i, j ].Controls.Add( VScro[ i, j ] );
                            
                            // (-1, -1) marks that no cursor position is recorded for this frame.
                            CurrentDevice.v_ImageCursorCoordinate[ i, j ].X = -1;
                            CurrentDevice.v_ImageCursorCoordinate[ i, j ].Y = -1;

                            // Each layout attaches the handlers anew, so those of the last
                            // layout are taken off first and every mouse event runs them once.
                            CurrentDevice.v_FrameImage[ i, j ]
                                .MouseMove -= new MouseEventHandler( ImageDrawMouseMove );
                            CurrentDevice.v_FrameImage[ i, j ]
                                .MouseDown -= new MouseEventHandler( ImageDrawMouseDown );
                            CurrentDevice.v_FrameImage[ i, j ]
                                .MouseUp -= new MouseEventHandler( ImageDrawMouseUp );
                            CurrentDevice.v_FrameImage[ i, j ]
                                .MouseMove += new MouseEventHandler( ImageDrawMouseMove );
                            CurrentDevice.v_FrameImage[ i, j ]
                                .MouseDown += new MouseEventHandler( ImageDrawMouseDown );
                            CurrentDevice.v_FrameImage[ i, j ]
                                .MouseUp += new MouseEventHandler( ImageDrawMouseUp );

                            // The 2-pixel offset leaves the border described above visible around
                            // the image.
                            CurrentDevice.v_FrameImage[ i, j ].Location = new Point( 2, 2 );
                            CurrentDevice.v_FrameImage[ i, j ].Visible = true;

                            // -- Insert video --
                            ChannelFrameBox[ i, j ].Controls.Add( CurrentDevice.v_FrameImage[ i, j ] );
                            

                            // -- Focus Value Line --
                            for (int k = 0; k < 4; k++)
                            {
                                // The overlays are added hidden as children of the image box, so
                                // they are positioned relative to the image.
                                Rec[ i, j, k ].BackColor = Color.Green;
                                Rec[ i, j, k ].Visible = false;
                                CurrentDevice.v_FrameImage[ i, j ].Controls.Add( Rec[ i, j, k ] );
                            }

                            Transparent[ i, j ].BackColor = Color.Red;
                            Transparent[ i, j ].Location = new Point( 0, 0 );
                            Transparent[ i, j ].Visible = false;
                            CurrentDevice.v_FrameImage[ i, j ].Controls.Add( Transparent[ i, j ] );

                            for (int k = 0; k < 2; k++)
                            {
                                Cross[ i, j, k ].BackColor = Color.Blue;
                                Cross[ i, j, k ].Visible = false;
                                CurrentDevice.v_FrameImage[ i, j ].Controls.Add( Cross[ i, j, k ] );
                            }
                        }
                    }
                }
            }
        }

        # endregion

        # region ConfigureAdjustments(System.Boolean) Method

        /// <summary>
        /// Loads the parameter info and values for CurrentDevice. If RestControlTool is true, it
        /// rebuilds the adjustment panel; in every case it copies each manual parameter's value
        /// into its text box and track bar.
        /// </summary>
        private void ConfigureAdjustments( bool RestControlTool )
        {
            int err_code;

            # region -- Get ImageConfig --

            string errormessage = "";
            // If the parameter info fails to load, the method returns before touching any control.
            // A failure loading the values only reports the error and goes on with what the device
            // holds.
            if (( err_code = CurrentDevice.LoadAdjustmentsParametersInfo( ) ) != 0)
            {
                CurrentDevice.GetErrorMessage( err_code, ref errormessage );
                MessageBox.Show( errormessage, "ViewCreatorPro", MessageBoxButtons.OK );
                return;
            }

            if (( err_code = CurrentDevice.LoadAdjustmentsParameters( ) ) != 0)
            {
                CurrentDevice.GetErrorMessage( err_code, ref errormessage );
                MessageBox.Show( errormessage, "ViewCreatorPro", MessageBoxButtons.OK );
            }

            # endregion

            // True rebuilds the panel from nothing with the reset panel added first. False keeps
            // the existing controls and only refreshes values.
            if (RestControlTool)
            {
                PanelAdjustment.Controls.Clear( );
                PanelAdjustment.Controls.Add( PanelResetAdjustments );
            }

            // Walks the parameter list from last to first, so element panels are added in
            // descending order. Parameter index i is also the index of its text box, track bar and
            // panel.
            for (int i = CurrentDevice.v_Adjustments[ Para_Depend_Port ].parameter.Count - 1; i >= 0; i--)
            {
                Parameter p = ( Parameter )CurrentDevice.v_Adjustments[ Para_Depend_Port ].parameter[ i ];
                // Only parameters flagged as manual get or refresh a control; any other parameter
                // is not added.
                if (p.p_Flag == ViewDevice.ADJUSTMENT_FLAG_MANUAL)
                {
                    if (RestControlTool)
                    {
                        // Example: a step of 2 gives SmallChange 2 and LargeChange 10. Value is
                        // assigned after the range, since a TrackBar throws when Value lies
                        // outside Minimum to Maximum.
                        TrackBarAdjustmentElement[ i ].Maximum = p.p_Max;
                        TrackBarAdjustmentElement[ i ].Minimum = p.p_Min;
                        TrackBarAdjustmentElement[ i ].LargeChange = 5 * p.p_Step;
                        TrackBarAdjustmentElement[ i ].SmallChange = p.p_Step;

                        LabelAdjustmentElement[ i ].Text = p.p_Name;

                        PanelAdjustment.Controls.Add( PanelAdjustmentElement[ i ] );
                    }

                    TextBoxAdjustmentElement[ i ].Text = p.p_Value.ToString( );
                    TrackBarAdjustmentElement[ i ].Value = p.p_Value;
                }
            }
        }

        # endregion

        # region UpdateHDelay() Method

        /// <summary>
        /// Reloads one value from the device and refreshes the text box and track bar of element 3.
        /// </summary>
        private void UpdateHDelay()
        {
            int err_code;

            # region -- Get ImageConfig --

            string errormessage = "";
            if (( err_code = CurrentDevice.LoadHDelay( ) ) != 0)
            {
                CurrentDevice.GetErrorMessage( err_code, ref errormessage );
                MessageBox.Show( errormessage, "ViewCreatorPro", MessageBoxButtons.OK );
            }

            # endregion

            // Parameter 3 is read and shown even when LoadHDelay failed, so the controls then show
            // whatever it held.
            Parameter p = ( Parameter )CurrentDevice.v_Adjustments[ Para_Depend_Port ].parameter[ 3 ];
            if (p.p_Flag == ViewDevice.ADJUSTMENT_FLAG_MANUAL)
            {
                TextBoxAdjustmentElement[ 3 ].Text = p.p_Value.ToString( );
                TrackBarAdjustmentElement[ 3 ].Value = p.p_Value;
            }
        }

        # endregion

        # region ToolButtonContinueGrab_Click(System.Object, System.EventArgs) Method

        /// <summary>
        /// Starts or stops continuous grabbing on CurrentDevice and keeps the worker threads, the
        /// button image, v_Status, the recording overlay and the tool buttons in step with the
        /// outcome.
        /// </summary>
        private void ToolButtonContinueGrab_Click( object sender, System.EventArgs e )
        {
            if (CurrentDevice == null)
            {
                return;
            }

            int i, j, cb;
            int port = Para_Depend_Port;
            int cap = Para_Depend_Channel;

            // An index of 4 lies past the 0 to 3 range used to index the per-port arrays below, so
            // nothing is started or stopped.
            if (port == 4 || cap == 4)
            {
                return;
            }

            int iErrorCode;

            // Checked is read as the requested state: true starts grabbing and false stops it.
            if (ToolButtonContinueGrab.Checked)
            {
                // Kill mainthread
                if (mythread != null)
                {
                    // An old thread of either kind is stopped and joined before a new one is
                    // created, so at most one of each runs.
                    Main_Event.Set( );
                    mythread.Join( );
                    mythread = null;
                }

                // Create mainthread
                mythread = new Thread( new ThreadStart( ThreadProc ) );
                mythread.Start( );

                // Kill pthread
                if (DisplayThread != null)
                {
                    DisplayEvent.Set( );
                    DisplayThread.Join( );
                    DisplayThread = null;
                }

                // Create pthread
                DisplayThread = new Thread( new ThreadStart( DisplayThreadProc ) );
                DisplayThread.Start( );

                // Reset statistics
                for (i = 0; i < 4; i++)
                {
                    // delete buffer
                    for (j = 0; j < 4; j++)
                    {
                        // All 16 frame images are cleared. The frame counters and the
                        // performance-counter start times are reset only for ports whose bit is
                        // set in v_CurrentPort.
                        CurrentDevice.v_FrameImage[ i, j ].Image = null;
                    }

                    if (( CurrentDevice.v_CurrentPort & ( int )Math.Pow( 2, i ) ) != 0)
                    {
                        CurrentDevice.v_TotalFrame[ i ] = 0;
                        Windows_DLL.QueryPerformanceCounter( ref CurrentDevice.v_Pre[ i ] );
                        Windows_DLL.QueryPerformanceCounter( ref CurrentDevice.v_DisplayPre[ i ] );
                    }
                }

                // format is overwritten by the second call, so after this it holds the video size
                // format. The recording check below depends on that value.
                short format = 0;
                CurrentDevice.GetColorFormat( ref format );
                CurrentDevice.GetVideoSizeFormat( ref format );
                PanelDraw_Resize( null, null );

                // Connect Channel
                CurrentDevice.ConnectChannel( );
                // Only ContinueGrab's error code decides the outcome. On failure, both threads are
                // stopped and the button, image and status go back to stopped, matching an idle
                // device.
                if (( iErrorCode = CurrentDevice.ContinueGrab( ) ) != 0)
                {
                    string errormessage = "";
                    CurrentDevice.GetErrorMessage( iErrorCode, ref errormessage );
                    MessageBox.Show( errormessage, "ViewCreatorPro", MessageBoxButtons.OK );

                    if (mythread != null)
                    {
                        Main_Event.Set( );
                        mythread.Join( );
                        mythread = null;
                    }

                    if (DisplayThread != null)
                    {
                        DisplayEvent.Set( );
                        DisplayThread.Join( );
                        DisplayThread = null;
                    }

                    ToolButtonContinueGrab.Checked = false;
                    CurrentDevice.v_Status = ViewDevice.STATUS_STOP;
                    ToolButtonContinueGrab.Image = ViewCreatorPro.Properties.Resources.imagestartgrab;
                }
                else
                {
                    // On success, the record button is disabled while grabbing. If recording is
                    // checked and the size format is full, each shown port and channel gets the
                    // Recording background.
                    CurrentDevice.v_Status = ViewDevice.STATUS_RUN;
                    ToolButtonContinueGrab.Image = ViewCreatorPro.Properties.Resources.imagestop;
                    if (ToolButtonRecord.Visible)
                    {
                        ToolButtonRecord.Enabled = false;
                        if (ToolButtonRecord.Checked && format == ViewDevice.SIZE_FORMAT_FULL)
                        {
                            for (i = 0; i < 4; i++)
                            {
                                if (( CurrentDevice.v_CurrentPort & ( int )Math.Pow( 2, i ) ) != 0)
                                {
                                    for (j = 0; j < 4; j++)
                                    {
                                        if (( CurrentDevice.v_CurrentChannel & ( int )Math.Pow( 2, j ) ) != 0)
                                        {
                                            CurrentDevice.v_FrameImage[ i, j ].BackgroundImage =
                                                ViewCreatorPro.Properties.Resources.Recording;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Disconnect
                if (( iErrorCode = CurrentDevice.Stop( ) ) != 0)
                {
                    string errormessage = "";
                    CurrentDevice.GetErrorMessage( iErrorCode, ref errormessage );
                    MessageBox.Show( errormessage, "ViewCreatorPro", MessageBoxButtons.OK );

                    ToolButtonContinueGrab.Checked = true;
                    CurrentDevice.v_Status = ViewDevice.STATUS_RUN;
                    ToolButtonContinueGrab.Image = ViewCreatorPro.Properties.Resources.imagestop;
                }
                else
                {
                    // Close main thread
                    if (mythread != null)
                    {
                        Main_Event.Set( );
                        mythread.Join( );
                        mythread = null;
                    }

                    if (DisplayThread != null)
                    {
                        DisplayEvent.Set( );
                        DisplayThread.Join( );
                        DisplayThread = null;
                    }

                    // Recording is re-enabled only for a view with a single port and a single
                    // channel. The record click handler is then run with the button unchecked, and
                    // the Recording backgrounds are removed.
                    if (ToolButtonRecord.Visible && Cur_PortCount == 1 && Cur_ChannelCount == 1)
                    {
                        ToolButtonRecord.Enabled = true;
                        ToolButtonRecord.Checked = false;
                        ToolButtonRecord_Click( ToolButtonRecord, null );
                        for (i = 0; i < 4; i++)
                        {
                            if (( CurrentDevice.v_CurrentPort & ( int )Math.Pow( 2, i ) ) != 0)
                            {
                                for (j = 0; j < 4; j++)
                                {
                                    if (( CurrentDevice.v_CurrentChannel & ( int )Math.Pow( 2, j ) ) != 0)
                                    {
                                        CurrentDevice.v_FrameImage[ i, j ].BackgroundImage = null;
                                    }
                                }
                            }
                        }
                    }

                    CurrentDevice.v_Status = ViewDevice.STATUS_STOP;
                    ToolButtonContinueGrab.Image = ViewCreatorPro.Properties.Resources.imagestartgrab;

                    // FocusValueLine
                    if (ToolButtonFocusValue.Checked == true)
                    {
                        // After a stop, each open analysis window is redrawn once from the device
                        // at its stored line position. bitcount is passed by ref and may be
                        // changed by the call before drawing.
                        cb = Para_Depend_Port;
                        int chl = Para_Depend_Channel;
                        int bitcount = CurrentDevice.v_FrameInfo_BitCount[ cb ];
                        int width = CurrentDevice.v_FrameInfo_Width[ cb ];

                        // computer Line
                        CurrentDevice.GetFocusValueLineData( cb, chl, FocusValueLineYPosition,
                            ref FocusValueLine, ref bitcount );

                        FormFocusValueAll.FocusValueChart.SetBackColor( Color.Black );
                        FormFocusValueAll.RePaint( FocusValueLine, bitcount, width );
                    }

                    // Histogram
                    if (ToolButtonHistogram.Checked == true && DrawHistogram( ))
                    {
                        // computer Line
                        int port_value = Para_Depend_Port;
                        int channel_value = Para_Depend_Channel;
                        int bitcount = CurrentDevice.v_FrameInfo_BitCount[ port_value ];

                        CurrentDevice.GetHistogramData( port_value, channel_value, HistogramYPosition, ref HistogramData, ref bitcount );

                        // compute for max count of same value
                        int max_point = ( 1 << bitcount ) - 1;

                        FormHistogramAll.HistogramChart.SetBackColor( Color.Black );
                        FormHistogramAll.RePaint( HistogramData, bitcount, max_point );
                    }

                    // HsiConversion
                    if (ToolButtonHsiConversion.Checked == true)
                    {
                        cb = Para_Depend_Port;
                        int chl = Para_Depend_Channel;
                        int bitcount = CurrentDevice.v_FrameInfo_BitCount[ cb ];
                        int width = CurrentDevice.v_FrameInfo_Width[ cb ];

                        // computer Line
                        CurrentDevice.GetHsiConversionLineData( cb, chl, HsiConversionLineYPosition, ref HsiConversionLine, ref bitcount );

                        FormHsiConversionAll.HsiConversionChart.SetBackColor( Color.Black );
                        FormHsiConversionAll.RePaint( HsiConversionLine, bitcount, width );
                    }
                }
            }

            // These tool buttons end enabled after a start or a stop, whatever the device
            // returned.
            ToolButtonOriginalSize.Enabled = true;
            ToolButtonFitSize.Enabled = true;
            ToolButtonZoomIn.Enabled = true;
            ToolButtonZoomOut.Enabled = true;
            ToolButtonFocusValue.Enabled = true;
            ToolButtonFocusCross.Enabled = true;
            ToolButtonHistogram.Enabled = true;
            ToolButtonFourierTransform.Enabled = true;
            ToolButtonHsiConversion.Enabled = true;

            // For WDM cards with size format 1, elements 6 to 9 can be edited only while not
            // grabbing. These are the four that TextBoxAdjustment_Leave keeps in pairs.
            if (CurrentDevice.v_DeviceType == ViewDevice.DEVICE_TYPE_RTV_WDM &&
                CurrentDevice.v_FrameInfo_SizeFormat[ Para_Depend_Port ] == 1)
            {
                PanelAdjustmentElement[ 6 ].Enabled = !ToolButtonContinueGrab.Checked;
                PanelAdjustmentElement[ 7 ].Enabled = !ToolButtonContinueGrab.Checked;
                PanelAdjustmentElement[ 8 ].Enabled = !ToolButtonContinueGrab.Checked;
                PanelAdjustmentElement[ 9 ].Enabled = !ToolButtonContinueGrab.Checked;
            }
        }

        # endregion

        # region TextBoxAdjustment_Leave(System.Object, System.EventArgs) Method

        /// <summary>
        /// Parses the text box's value, snaps it to the parameter's step and checks it against the
        /// track bar range. For WDM cards it also keeps paired elements within a total. It then
        /// sends the value to the device and moves the track bar to match.
        /// </summary>
        private void TextBoxAdjustment_Leave( object sender, System.EventArgs e )
        {
            int value = 0;
            try
            {
                // A parse failure, including a number too large for int, shows a message and sends
                // nothing.
                value = int.Parse( ( ( TextBox )sender ).Text );
            }
            catch
            {
                MessageBox.Show( "Error : Please input numeral", "ViewCreatorPro", MessageBoxButtons.OK );
                return;
            }

            int index = 0;
            // The element is found by reference. If the sender matches none, index stays 0.
            for (int i = 0; i < MAX_ADJUSTMENTS; i++)
            {
                if (( TextBox )sender == TextBoxAdjustmentElement[ i ])
                {
                    index = i;
                    break;
                }
            }

            Parameter p = ( Parameter )CurrentDevice.v_Adjustments[ Para_Depend_Port ].parameter[ index ];
            // Snaps toward p_Min, since C# % keeps the sign of the dividend. Example: p_Min 0 and
            // step 4 turn 10 into 8 and -3 into 0.
            if (( value - p.p_Min ) % p.p_Step != 0)
            {
                value = value - ( ( value - p.p_Min ) % p.p_Step );
                ( ( TextBox )sender ).Text = value.ToString( );
            }

            if (value > TrackBarAdjustmentElement[ index ].Maximum || value < TrackBarAdjustmentElement[ index ].Minimum)
            {
                MessageBox.Show( "Error : The value out of range", "ViewCreatorPro", MessageBoxButtons.OK );
                return;
            }

            // For WDM cards, the sum of elements 6 and 8 is kept within 640 or 768, and the sum of
            // 7 and 9 within 480 or 576. The limit is chosen by v_FrameInfo_VideoFormat being 0 or
            // not.
            if (CurrentDevice.v_DeviceType == ViewDevice.DEVICE_TYPE_RTV_WDM)
            {
                if (index == 6)
                {
                    // Example with format 0: setting 6 to 200 while track bar 8 holds 500 gives
                    // 700 > 640, so box 8 becomes 440. The recursive call checks 440 against track
                    // bar 6's old value and sends element 8 before element 6 is sent.
                    if (value + TrackBarAdjustmentElement[ 8 ].Value > ( ( CurrentDevice.v_FrameInfo_VideoFormat[ Para_Depend_Port ] == 0 ) ? 640 : 768 ))
                    {
                        TextBoxAdjustmentElement[ 8 ].Text =
                            ( ( ( CurrentDevice.v_FrameInfo_VideoFormat[ Para_Depend_Port ] == 0 ) ? 640 : 768 ) - value ).ToString( );
                        TextBoxAdjustment_Leave( TextBoxAdjustmentElement[ 8 ], null );
                    }
                }

                if (index == 7)
                {
                    if (value + TrackBarAdjustmentElement[ 9 ].Value > ( ( CurrentDevice.v_FrameInfo_VideoFormat[ Para_Depend_Port ] == 0 ) ? 480 : 576 ))
                    {
                        TextBoxAdjustmentElement[ 9 ].Text =
                            ( ( ( CurrentDevice.v_FrameInfo_VideoFormat[ Para_Depend_Port ] == 0 ) ? 480 : 576 ) - value ).ToString( );
                        TextBoxAdjustment_Leave( TextBoxAdjustmentElement[ 9 ], null );
                    }
                }

                if (index == 8)
                {
                    if (value + TrackBarAdjustmentElement[ 6 ].Value > ( ( CurrentDevice.v_FrameInfo_VideoFormat[ Para_Depend_Port ] == 0 ) ? 640 : 768 ))
                    {
                        TextBoxAdjustmentElement[ 6 ].Text =
                            ( ( ( CurrentDevice.v_FrameInfo_VideoFormat[ Para_Depend_Port ] == 0 ) ? 640 : 768 ) - value ).ToString( );
                        TextBoxAdjustment_Leave( TextBoxAdjustmentElement[ 6 ], null );
                    }
                }

                if (index == 9)
                {
                    if (value + TrackBarAdjustmentElement[ 7 ].Value > ( ( CurrentDevice.v_FrameInfo_VideoFormat[ Para_Depend_Port ] == 0 ) ? 480 : 576 ))
                    {
                        TextBoxAdjustmentElement[ 7 ].Text =
                            ( ( ( CurrentDevice.v_FrameInfo_VideoFormat[ Para_Depend_Port ] == 0 ) ? 480 : 576 ) - value ).ToString( );
                        TextBoxAdjustment_Leave( TextBoxAdjustmentElement[ 7 ], null );
                    }
                }
            }

            int err_code;
            string errormessage;
            // A partner changed above has already been sent even if this call fails. On failure,
            // the track bar keeps its old value.
            if (( err_code = CurrentDevice.SetImageConfig( index, value ) ) != 0)
            {
                errormessage = "";
                CurrentDevice.GetErrorMessage( err_code, ref errormessage );
                MessageBox.Show( "Error : Fail to set adjustment value\n(" + errormessage + ")", "ViewCreatorPro", MessageBoxButtons.OK );
                return;
            }

            TrackBarAdjustmentElement[ index ].Value = value;

            // A change to element 6, 7, 8 or 9 clears all 16 frame images and runs the resize
            // handler again.
            if (CurrentDevice.v_DeviceType == ViewDevice.DEVICE_TYPE_RTV_WDM)
            {
                if (index == 6 || index == 7 || index == 8 || index == 9)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        for (int j = 0; j < 4; j++)
                        {
                            CurrentDevice.v_FrameImage[ i, j ].Image = null;
                        }
                    }

                    PanelDraw_Resize( null, null );
                }
            }
        }

        # endregion

        # region TextBoxAdjustment_KeyUp(System.Object, System.Windows.Forms.KeyEventArgs) Method

        private void TextBoxAdjustment_KeyUp( object sender, System.Windows.Forms.KeyEventArgs e )
        {
            // Pressing Enter commits the value the same way leaving the box does.
            if (e.KeyCode == Keys.Return)
            {
                this.TextBoxAdjustment_Leave( sender, null );
            }
        }

        # endregion

        # region TrackBar_Scroll(System.Object, System.EventArgs) Method

        /// <summary>
        /// Snaps the scrolled value to the step grid, writes it into the matching text box, and
        /// passes it on to TextBoxAdjustment_Leave.
        /// </summary>
        private void TrackBar_Scroll( object sender, System.EventArgs e )
        {
            int index = 0;
            for (int i = 0; i < MAX_ADJUSTMENTS; i++)
            {
                if (( TrackBar )sender == TrackBarAdjustmentElement[ i ])
                {
                    index = i;
                    break;
                }
            }

            Parameter p = ( Parameter )CurrentDevice.v_Adjustments[ Para_Depend_Port ].parameter[ index ];
            // Example: p_Min 1 and step 2 move a scrolled value of 6 to 5.
            if (( ( ( TrackBar )sender ).Value - p.p_Min ) % p.p_Step != 0)
            {
                ( ( TrackBar )sender ).Value = ( ( TrackBar )sender ).Value - ( ( ( TrackBar )sender ).Value - p.p_Min ) % p.p_Step;
            }

            TextBoxAdjustmentElement[ index ].Text = ( ( TrackBar )sender ).Value.ToString( );
            // The Leave path range-checks the value, sends it to the device and sets this track
            // bar's Value again.
            this.TextBoxAdjustment_Leave( TextBoxAdjustmentElement[ index ], null );
        }
        #endregion
    }
}
