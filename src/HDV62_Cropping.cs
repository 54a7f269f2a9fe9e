/*
 * A dialog that reads and writes the crop rectangle of the card chosen in the main form's device
 * tree. On load it fills the sensor size from GetSensorStatus and the current crop from
 * ReadCropping, turning the device's left/top/right/bottom RECT into X, Y, Width and Height. On OK
 * it parses and checks the four values against the sensor size and interlace flag, then writes the
 * crop. After a successful write it reconfigures the preview output pin and the sample-grabber
 * callback for the new size, resets the stored frame images and asks the main form to lay out
 * again. Every step works only on devices whose v_DeviceType is odd.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Hdv62ProxyLib;

namespace ViewCreatorPro
{
    public partial class HDV62_Cropping : Form
    {
        /// <summary>
        /// Main window found through its stored handle; used for the device tree here and for
        /// PanelDraw_Resize after a crop is written.
        /// </summary>
        private MainForm mainForm;

        /// <summary>
        /// Lists only devices under the first tree root whose node name contains "HDV62". The
        /// preselected card is the one selected in the device tree, or else the first in the list;
        /// with none listed, the dialog does nothing. The combo box is disabled, so the card cannot
        /// be changed here.
        /// </summary>
        public HDV62_Cropping()
        {
            InitializeComponent();
            // If the stored handle maps to no control, FromHandle returns null, the cast keeps it
            // null, and the next line throws NullReferenceException.
            mainForm = (MainForm)Control.FromHandle(MainForm.MainformHandle);

            // Assumes the tree has at least one root node; an empty tree throws
            // ArgumentOutOfRangeException here.
            int nCount = mainForm.TreeViewDevice.Nodes[0].Nodes.Count;
            if (nCount > 0)
            {
                bool exist = false;

                comboBox_card.Enabled = false;

                for (int i = 0; i < nCount; i++)
                {
                    if (mainForm.TreeViewDevice.Nodes[0].Nodes[i].Name.Contains("HDV62"))
                    {
                        comboBox_card.Items.Add(mainForm.TreeViewDevice.Nodes[0].Nodes[i]);

                        // IsSelected
                        if (mainForm.TreeViewDevice.Nodes[0].Nodes[i].IsSelected)
                        {
                            exist = true;
                            // A TreeView has at most one selected node, so this runs at most once
                            // and points at the item just added.
                            comboBox_card.SelectedIndex = comboBox_card.Items.Count - 1;
                        }
                    }
                }

                if (false == exist && comboBox_card.Items.Count > 0)
                {
                    comboBox_card.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Runs after the constructor, so the combo box already holds the preselected card or is
        /// empty.
        /// </summary>
        private void HDV62_Cropping_Load(object sender, EventArgs e)
        {
            RECT rect;
            int Width, Height, nResult;
            UInt32 SensorWidth, SensorHeight;
            bool Interlace;
            String ErrorMessage = "";
            // With no card listed, all text boxes stay empty.
            if (comboBox_card.SelectedItem == null)
                return;
            // Each listed tree node carries its ViewDevice in Tag; the cast throws if the Tag
            // holds anything else.
            ViewDevice viewDevice = (ViewDevice)((TreeNode)comboBox_card.SelectedItem).Tag;

            // Devices with an even v_DeviceType are left untouched, so the dialog opens with empty
            // fields.
            if (viewDevice.v_DeviceType % 2 == 1)
            {
                // If reading the sensor format fails, GetSensorStatus shows its own message and
                // returns zeros. Load still goes on, shows "0" as the sensor size and still calls
                // ReadCropping.
                GetSensorStatus(out SensorWidth, out SensorHeight, out Interlace);

                textBox_SensorWidth.Text = SensorWidth.ToString();
                textBox_SensorHeight.Text = SensorHeight.ToString();

                // Any non-zero result is an error code that GetErrorMessage turns into text; on
                // failure X, Y, Width and Height stay empty.
                nResult = viewDevice.ReadCropping(out rect);

                if (nResult != 0)
                {
                    viewDevice.GetErrorMessage(nResult, ref ErrorMessage);
                    MessageBox.Show("Error : Fail to ReadCropping\n(" + ErrorMessage + ")", "ViewCreatorPro", MessageBoxButtons.OK);
                    return;
                }

                textBox_X.Text = rect.left.ToString();
                textBox_Y.Text = rect.top.ToString();

                // RECT keeps the right and bottom edges, so the size is the difference; for
                // example, left 16 and right 656 give Width 640.
                Width = rect.right - rect.left;

                textBox_Width.Text = Width.ToString();

                Height = rect.bottom - rect.top;

                textBox_Height.Text = Height.ToString();
            }
        }

        /// <summary>
        /// Parses, checks and writes the crop once for every port whose bit is set in
        /// v_CurrentPort. Any failed parse, check or device call shows a message and stops the
        /// whole handler.
        /// </summary>
        private void button_OK_Click(object sender, EventArgs e)
        {
            RECT rect = new RECT();
            UInt32 SensorWidth, SensorHeight;
            int Width, Height, nResult;
            bool Interlace;
            String ErrorMessage = "";
            if (comboBox_card.SelectedItem == null)
                return;
            ViewDevice viewDevice = (ViewDevice)((TreeNode)comboBox_card.SelectedItem).Tag;

            if (viewDevice.v_DeviceType % 2 == 1)
            {
                // Port i is handled when bit i of v_CurrentPort is set; for example, v_CurrentPort
                // 5 (binary 101) selects ports 0 and 2.
                for (int i = 0; i < viewDevice.PORT_NUM_OF_DEVICE; i++)
                {
                    // Math.Pow(2, i) cast to int is the single-bit mask 1 << i.
                    if (((viewDevice.v_CurrentPort) & ((int)Math.Pow(2, i))) != 0)
                    {
                        try
                        {
                            // int.Parse throws FormatException on text that is not an integer and
                            // OverflowException on values out of int range; the bare catch handles
                            // both with one message.
                            rect.left = int.Parse(textBox_X.Text);
                            rect.top = int.Parse(textBox_Y.Text);
                            Width = int.Parse(textBox_Width.Text);
                            // Right and bottom are stored as start plus size; for example, X 16
                            // and Width 640 give right 656.
                            rect.right = rect.left + Width;
                            Height = int.Parse(textBox_Height.Text);
                            rect.bottom = rect.top + Height;
                        }
                        catch
                        {
                            MessageBox.Show("X, Y, Width and Height must be integers");
                            return;
                        }

                        // The sensor size is read again for each port, so the checks below use the
                        // device's current format rather than the values shown on load.
                        GetSensorStatus(out SensorWidth, out SensorHeight, out Interlace);

                        // Odd Y is rejected only when the current format is interlaced; bit 0 set
                        // means the value is odd.
                        if (Interlace && (rect.top & 0x01) != 0)
                        {
                            MessageBox.Show("Y must be an even number for interlaced CCD");
                            return;
                        }

                        // The low four bits are zero only for multiples of 16; for example, 650 &
                        // 15 = 10 is rejected and 640 & 15 = 0 passes. Zero and negative multiples
                        // such as -16 also pass here and are caught by the range checks below.
                        if ((Width & 0x0F) != 0)
                        {
                            MessageBox.Show("Width must be multiple of 16");
                            return;
                        }

                        if ((Height & 0x01) != 0)
                        {
                            MessageBox.Show("Height must be an even number");
                            return;
                        }

                        // Comparing an int with a UInt32 widens both to long, so a negative X
                        // compares correctly. If the format was not recognised, SensorWidth is 0
                        // and every X fails here.
                        if ((rect.left < 0) || (rect.left >= SensorWidth))
                        {
                            MessageBox.Show("The criteria is not meet: 0 <= X < CCD Width");
                            return;
                        }

                        // Catches Width 0 and negative widths that passed the multiple-of-16 test.
                        if ((Width <= 0) || (Width > SensorWidth))
                        {
                            MessageBox.Show("The criteria is not meet: 0 < Width <= CCD Width");
                            return;
                        }

                        // A right edge equal to the sensor width passes; for example, with sensor
                        // width 640, X 0 and Width 640 give right 640 and pass, while X 16 and
                        // Width 640 give 656 and fail.
                        if (rect.right > SensorWidth)
                        {
                            MessageBox.Show("X + Width must be less than CCD Width");
                            return;
                        }

                        // The same range rules as for X, now on the vertical axis with
                        // SensorHeight.
                        if ((rect.top < 0) || (rect.top >= SensorHeight))
                        {
                            MessageBox.Show("The criteria is not meet: 0 <= Y < CCD Height");
                            return;
                        }

                        if ((Height <= 0) || (Height > SensorHeight))
                        {
                            MessageBox.Show("The criteria is not meet: 0 < Height <= CCD Height");
                            return;
                        }

                        // A bottom edge equal to the sensor height passes, like the right-edge
                        // test.
                        if (rect.bottom > SensorHeight)
                        {
                            MessageBox.Show("Y + Height must be less than CCD Height");
                            return;
                        }

                        // Reached only after every check passes; the device is written only with a
                        // rectangle that lies inside the sensor.
                        nResult = viewDevice.WriteCropping(rect);

                        if (nResult != 0)
                        {
                            viewDevice.GetErrorMessage(nResult, ref ErrorMessage);
                            MessageBox.Show("Error : Fail to WriteCropping\n(" + ErrorMessage + ")", "ViewCreatorPro", MessageBoxButtons.OK);
                            return;
                        }

                        {
                            // The new size is stored for this port before the pin and callback are
                            // reconfigured, because both read it from v_FrameInfo.
                            viewDevice.v_FrameInfo_Width[i] = Width;
                            viewDevice.v_FrameInfo_Height[i] = Height;

                            // Output pin 0 of this port's preview filter; the ViewDevice_DS cast
                            // throws InvalidCastException for any other device class.
                            DirectShowLib.IPin pinOut0 = DirectShowLib.DsFindPin.ByDirection(((ViewDevice_DS)viewDevice).vd_previewFilter[i], DirectShowLib.PinDirection.Output, 0);
                            nResult = ((ViewDevice_DS)viewDevice).SetConfigParms(pinOut0, viewDevice.v_FrameInfo_Width[i], viewDevice.v_FrameInfo_Height[i], viewDevice.v_FrameInfo_ColorFormat[i], viewDevice.v_FrameInfo_BitCount[i]);
                            // Releases the runtime callable wrapper reference taken by
                            // ByDirection. This is done before checking the result, so the pin
                            // reference is released on failure as well.
                            Marshal.ReleaseComObject(pinOut0);
                            if (nResult != 0)
                            {
                                viewDevice.GetErrorMessage(nResult, ref ErrorMessage);
                                MessageBox.Show("Error : Fail to SetConfigParms\n(" + ErrorMessage + ")", "ViewCreatorPro", MessageBoxButtons.OK);
                                return;
                            }

                            // Set the current frame size 
                            ((ViewDevice_DS)viewDevice).vd_callbackClass[i].SetFrameSize(viewDevice.v_FrameInfo_Width[i], viewDevice.v_FrameInfo_Height[i]);

                            // Gives every channel image of this port the new size and drops any
                            // image held at the old size.
                            for (int j = 0; j < viewDevice.CHANNEL_NUM_OF_DEVICE; j++)
                            {
                                viewDevice.v_FrameImage[i, j].Width = viewDevice.v_FrameInfo_Width[i];
                                viewDevice.v_FrameImage[i, j].Height = viewDevice.v_FrameInfo_Height[i];
                                viewDevice.v_FrameImage[i, j].Image = null;
                            }
                            // Null sender and args are passed; the main form's resize handler is
                            // called directly so its drawing panel lays out again for the new
                            // frame size.
                            mainForm.PanelDraw_Resize(null, null);

                            // Closes the dialog after this port's crop is applied.
                            this.Close();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Outputs start at 0, 0 and false. They change only when a set port bit gives a successful
        /// ReadSensorFormat and a format this table knows for the device's current channel kind.
        /// </summary>
        private void GetSensorStatus(out UInt32 SensorWidth, out UInt32 SensorHeight, out bool Interlace)
        {
            UInt32 Format = 0;
            int nResult;
            String ErrorMessage = "";
            SensorWidth = 0;
            SensorHeight = 0;
            Interlace = false;
            // Needs a selected card; both callers return early when SelectedItem is null.
            ViewDevice viewDevice = (ViewDevice)((TreeNode)comboBox_card.SelectedItem).Tag;

            if (viewDevice.v_DeviceType % 2 == 1)
            {
                // Ports are scanned from the highest index down, so when several bits are set the
                // values left at the end come from the lowest set port.
                for (int i = viewDevice.PORT_NUM_OF_DEVICE - 1; i >= 0; i--)
                {
                    if (((viewDevice.v_CurrentPort) & ((int)Math.Pow(2, i))) != 0)
                    {
                        // ReadSensorFormat takes no port argument; on failure a message is shown
                        // and the method returns with whatever values earlier iterations set.
                        nResult = viewDevice.ReadSensorFormat(out Format);

                        if (nResult != 0)
                        {
                            viewDevice.GetErrorMessage(nResult, ref ErrorMessage);
                            MessageBox.Show("Error : Fail to ReadSensorFormat\n(" + ErrorMessage + ")", "ViewCreatorPro", MessageBoxButtons.OK);
                            return;
                        }

                        // v_Hdv62Channel chooses which format table applies; any other channel
                        // value leaves the outputs unchanged.
                        if (viewDevice.v_Hdv62Channel == (int)Hdv6p2Codec.eVideoChannel.VIDEOCHANNEL_MAIN)
                        {
                            switch (Format)
                            {
                                // Every main-channel format sets Interlace to false, so the odd-Y
                                // check never applies on this channel.
                                case (uint)Hdv6p2Codec.eMain_Format.MAIN_VGA_50i:
                                    SensorWidth = 640;
                                    SensorHeight = 480;
                                    Interlace = false;
                                    break;
                                case (uint)Hdv6p2Codec.eMain_Format.MAIN_SVGA_50i:
                                    SensorWidth = 800;
                                    SensorHeight = 600;
                                    Interlace = false;
                                    break;
                                case (uint)Hdv6p2Codec.eMain_Format.MAIN_XGA_50i:
                                    SensorWidth = 1024;
                                    SensorHeight = 768;
                                    Interlace = false;
                                    break;
                                case (uint)Hdv6p2Codec.eMain_Format.MAIN_SXGA_50i:
                                    SensorWidth = 1280;
                                    SensorHeight = 1024;
                                    Interlace = false;
                                    break;
                                case (uint)Hdv6p2Codec.eMain_Format.MAIN_UXGA_50i:
                                    SensorWidth = 1600;
                                    SensorHeight = 1200;
                                    Interlace = false;
                                    break;
                                case (uint)Hdv6p2Codec.eMain_Format.MAIN_WXGA_50i:
                                    SensorWidth = 1280;
                                    SensorHeight = 768;
                                    Interlace = false;
                                    break;
                                case (uint)Hdv6p2Codec.eMain_Format.MAIN_WSXGA_50i:
                                    SensorWidth = 1680;
                                    SensorHeight = 1050;
                                    Interlace = false;
                                    break;
                                // An unlisted format leaves the size at 0, so the range checks in
                                // the OK handler then reject every crop.
                                default:
                                    break;
                            }
                        }
                        else if (viewDevice.v_Hdv62Channel == (int)Hdv6p2Codec.eVideoChannel.VIDEOCHANNEL_SD)
                        {
                            // On this channel the YUY2 NTSC, PAL and 1080i formats are interlaced,
                            // and the YUV420_P, 720p and 1080p formats are not.
                            switch (Format)
                            {
                                case (uint)Hdv6p2Codec.eSd_Format.SD_NTSC_720X480_YUY2:
                                    SensorWidth = 720;
                                    SensorHeight = 480;
                                    Interlace = true;
                                    break;
                                case (uint)Hdv6p2Codec.eSd_Format.SD_NTSC_720X480_YUV420_P:
                                    SensorWidth = 720;
                                    SensorHeight = 480;
                                    Interlace = false;
                                    break;
                                case (uint)Hdv6p2Codec.eSd_Format.SD_PAL_720X576_YUY2:
                                    SensorWidth = 720;
                                    SensorHeight = 576;
                                    Interlace = true;
                                    break;
                                case (uint)Hdv6p2Codec.eSd_Format.SD_PAL_720X576_YUV420_P:
                                    SensorWidth = 720;
                                    SensorHeight = 576;
                                    Interlace = false;
                                    break;
                                case (uint)Hdv6p2Codec.eSd_Format.SD_HD_720p_YUY2:
                                case (uint)Hdv6p2Codec.eSd_Format.SD_HD_720p_UYVY:
                                case (uint)Hdv6p2Codec.eSd_Format.SD_HD_720p_NV12:
                                    SensorWidth = 1280;
                                    SensorHeight = 720;
                                    Interlace = false;
                                    break;
                                case (uint)Hdv6p2Codec.eSd_Format.SD_HD_1080i_YUY2:
                                case (uint)Hdv6p2Codec.eSd_Format.SD_HD_1080i_UYVY:
                                    SensorWidth = 1920;
                                    SensorHeight = 1080;
                                    Interlace = true;
                                    break;
                                case (uint)Hdv6p2Codec.eSd_Format.SD_HD_1080p_YUY2:
                                case (uint)Hdv6p2Codec.eSd_Format.SD_HD_1080p_UYVY:
                                    SensorWidth = 1920;
                                    SensorHeight = 1080;
                                    Interlace = false;
                                    break;
                                default:
                                    break;
                            }
                        }
                        else if (viewDevice.v_Hdv62Channel == (int)Hdv6p2Codec.eVideoChannel.VIDEOCHANNEL_SD2)
                        {
                            // This table maps each listed SD2 format to its frame size; only the
                            // 1080i, 480i and 576i groups set Interlace to true.
                            switch (Format)
                            {
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_VGA_YUY2:
                                    SensorWidth = 640;
                                    SensorHeight = 480;
                                    Interlace = false;
                                    break;
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_SVGA_YUY2:
                                    SensorWidth = 800;
                                    SensorHeight = 600;
                                    Interlace = false;
                                    break;
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_XGA_YUY2:
                                    SensorWidth = 1024;
                                    SensorHeight = 768;
                                    Interlace = false;
                                    break;
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_SXGA_YUY2:
                                    SensorWidth = 1280;
                                    SensorHeight = 1024;
                                    Interlace = false;
                                    break;
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_HD_720p_YUY2:
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_HD_720p_UYVY:
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_720p30_YUY2:
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_720p30_UYVY:
                                    SensorWidth = 1280;
                                    SensorHeight = 720;
                                    Interlace = false;
                                    break;
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_HD_1080i_YUY2:
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_HD_1080i_UYVY:
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_1080i30_YUY2:
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_1080i30_UYVY:
                                    SensorWidth = 1920;
                                    SensorHeight = 1080;
                                    Interlace = true;
                                    break;
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_HD_1080p_YUY2:
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_HD_1080p_UYVY:
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_HD_1080p_NV12:
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_HD_1080p30_YUY2:
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_HD_1080p30_UYVY:
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_HD_1080p30_NV12:
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_1080p25_YUY2:
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_1080p25_UYVY:
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_1080p25_NV12:
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_1080p30_YUY2:
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_1080p30_UYVY:
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_1080p30_NV12:
                                    SensorWidth = 1920;
                                    SensorHeight = 1080;
                                    Interlace = false;
                                    break;
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_UXGA_YUY2:
                                    SensorWidth = 1600;
                                    SensorHeight = 1200;
                                    Interlace = false;
                                    break;
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_WXGA60_YUY2:
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_WXGA60_UYVY:
                                    SensorWidth = 1360;
                                    SensorHeight = 768;
                                    Interlace = false;
                                    break;
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_1200p_YUY2:
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_1200p_UYVY:
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_1200p60_YUY2:
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_1200p60_UYVY:
                                    SensorWidth = 1920;
                                    SensorHeight = 1200;
                                    Interlace = false;
                                    break;
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_480i_DVSD_YUY2:
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_480i_DVHQ_YUY2:
                                    SensorWidth = 720;
                                    SensorHeight = 480;
                                    Interlace = true;
                                    break;
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_576i_DVSD_YUY2:
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_576i_DVHQ_YUY2:
                                    SensorWidth = 720;
                                    SensorHeight = 576;
                                    Interlace = true;
                                    break;
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_1280X768_768p50_YUY2:
                                    SensorWidth = 1280;
                                    SensorHeight = 768;
                                    Interlace = false;
                                    break;
                                case (uint)Hdv6p2Codec.eSd2_Format.SD2_WSXGA_1050p50_YUY2:
                                    SensorWidth = 1680;
                                    SensorHeight = 1050;
                                    Interlace = false;
                                    break;
                                // Unlisted SD2 formats leave the outputs as they were before this
                                // port was read.
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
        }
    }
}
