using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using ViewCreatorPro.Properties;

namespace ViewCreatorPro
{
	public partial class MainForm : Form
	{
		/// <summary>
		/// Docked controls are added innermost first; reordering the Controls.Add calls changes the
		/// layout.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.ToolStripDisplayFrameRate = new System.Windows.Forms.ToolStripStatusLabel();
			this.MainMenu = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new MainForm.exToolStripMenuItem();
			this.openImageToolStripMenuItem = new MainForm.exToolStripMenuItem();
			this.saveImageToolStripMenuItem = new MainForm.exToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.exitToolStripMenuItem = new MainForm.exToolStripMenuItem();
			this.viewToolStripMenuItem = new MainForm.exToolStripMenuItem();
			this.MenuItemDevice = new MainForm.exToolStripMenuItem();
			this.MenuItemAdjustment = new MainForm.exToolStripMenuItem();
			this.MenuItemSelectChannelEnable = new MainForm.exToolStripMenuItem();
			this.MenuItemVideoFormat = new MainForm.exToolStripMenuItem();
			this.MenuItemNTSC = new MainForm.exToolStripMenuItem();
			this.MenuItemPAL = new MainForm.exToolStripMenuItem();
			this.MenuItemRGB = new MainForm.exToolStripMenuItem();
			this.MenuItemRGB_VGA_60fps = new MainForm.exToolStripMenuItem();
			this.MenuItemRGB_SVGA_60fps = new MainForm.exToolStripMenuItem();
			this.MenuItemRGB_XGA_60fps = new MainForm.exToolStripMenuItem();
			this.MenuItemRGB_SXGA_60fps = new MainForm.exToolStripMenuItem();
			this.MenuItemRGB_UXGA_60fps = new MainForm.exToolStripMenuItem();
			this.MenuItemRGB_WXGA_60fps = new MainForm.exToolStripMenuItem();
			this.MenuItemRGB_WSXGA_60fps = new MainForm.exToolStripMenuItem();
			this.MenuItemYPbPr = new MainForm.exToolStripMenuItem();
			this.MenuItemYPbPr_525i_30fps = new MainForm.exToolStripMenuItem();
			this.MenuItemYPbPr_625i_25fps = new MainForm.exToolStripMenuItem();
			this.MenuItemYPbPr_525p_60fps = new MainForm.exToolStripMenuItem();
			this.MenuItemYPbPr_625p_50fps = new MainForm.exToolStripMenuItem();
			this.MenuItemYPbPr_720p_30fps = new MainForm.exToolStripMenuItem();
			this.MenuItemYPbPr_720p_50fps = new MainForm.exToolStripMenuItem();
			this.MenuItemYPbPr_720p_60fps = new MainForm.exToolStripMenuItem();
			this.MenuItemYPbPr_1080i_25fps = new MainForm.exToolStripMenuItem();
			this.MenuItemYPbPr_1080i_30fps = new MainForm.exToolStripMenuItem();
			this.MenuItemYPbPr_1080p_50fps = new MainForm.exToolStripMenuItem();
			this.MenuItemYPbPr_1080p_60fps = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_720p_50fps_YCRCB_IN = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_720p_60fps_YCRCB_IN = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_1080i_25fps_YCRCB_IN = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_1080i_30fps_YCRCB_IN = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_1080p_25fps_YCRCB_IN = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_1080p_30fps_YCRCB_IN = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_1080p_50fps_YCRCB_IN = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_1080p_60fps_YCRCB_IN = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_VGA_60fps = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_SVGA_60fps = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_XGA_60fps = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_SXGA_60fps = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_UXGA_60fps = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_720p_50fps_RGB_IN = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_720p_60fps_RGB_IN = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_1080i_25fps_RGB_IN = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_1080i_30fps_RGB_IN = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_1080p_25fps_RGB_IN = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_1080p_30fps_RGB_IN = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_1080p_50fps_RGB_IN = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_1080p_60fps_RGB_IN = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_1080p_24fps_YCRCB_IN = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_1080p_48fps_YCRCB_IN = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_WXGA_60fps_YCRCB_IN = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_1200p_50fps_YCRCB_IN = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_1200p_60fps_YCRCB_IN = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_1080p_24fps_RGB_IN = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_1080p_48fps_RGB_IN = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_WXGA_60fps_RGB_IN = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_1200p_50fps_RGB_IN = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_1200p_60fps_RGB_IN = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_525i_30fps_YCRCB_IN = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_625i_25fps_YCRCB_IN = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_525i_30fps_RGB_IN = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_625i_25fps_RGB_IN = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_WXGA_30fps_RGB_IN = new MainForm.exToolStripMenuItem();
			this.MenuItemHDMI_WSXGA_25fps_RGB_IN = new MainForm.exToolStripMenuItem();
			this.MenuItemColorFormat = new MainForm.exToolStripMenuItem();
			this.MenuItemGray = new MainForm.exToolStripMenuItem();
			this.MenuItemRGB32 = new MainForm.exToolStripMenuItem();
			this.MenuItemRGB24 = new MainForm.exToolStripMenuItem();
			this.MenuItemRGB16 = new MainForm.exToolStripMenuItem();
			this.MenuItemRGB15 = new MainForm.exToolStripMenuItem();
			this.MenuItemBGR30 = new MainForm.exToolStripMenuItem();
			this.MenuItemYUY2 = new MainForm.exToolStripMenuItem();
			this.MenuItemYUV8 = new MainForm.exToolStripMenuItem();
			this.MenuItemYU10 = new MainForm.exToolStripMenuItem();
			this.MenuItemImageSize = new MainForm.exToolStripMenuItem();
			this.MenuItemFull = new MainForm.exToolStripMenuItem();
			this.MenuItemCif = new MainForm.exToolStripMenuItem();
			this.MenuItemQcif = new MainForm.exToolStripMenuItem();
			this.MenuItemCropping = new MainForm.exToolStripMenuItem();
			this.toolToolStripMenuItem = new MainForm.exToolStripMenuItem();
			this.gPIOToolStripMenuItem = new MainForm.exToolStripMenuItem();
			this.eEPROMToolStripMenuItem = new MainForm.exToolStripMenuItem();
			this.softwareTriggerToolStripMenuItem = new MainForm.exToolStripMenuItem();
			this.ToolStripMenuItem_DIO = new MainForm.exToolStripMenuItem();
			this.ToolStripMenuItem_TriggerIO = new MainForm.exToolStripMenuItem();
			this.ToolStripMenuItem_EDID = new MainForm.exToolStripMenuItem();
			this.helpToolStripMenuItem = new MainForm.exToolStripMenuItem();
			this.MenuItemAboutViewCreatorPro = new MainForm.exToolStripMenuItem();
			this.MenuItemAboutDevice = new MainForm.exToolStripMenuItem();
			this.PanelDevice = new System.Windows.Forms.Panel();
			this.TreeViewDevice = new System.Windows.Forms.TreeView();
			this.imageListDeivces = new System.Windows.Forms.ImageList(this.components);
			this.PanelDeviceTitle = new System.Windows.Forms.Panel();
			this.PictureBoxDevicesClose = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.PanelDraw = new System.Windows.Forms.Panel();
			this.PanelMain = new System.Windows.Forms.Panel();
			this.StatisticsBar = new System.Windows.Forms.StatusStrip();
			this.ToolStripStatisticsR = new System.Windows.Forms.ToolStripStatusLabel();
			this.ToolStripStatisticsG = new System.Windows.Forms.ToolStripStatusLabel();
			this.ToolStripStatisticsB = new System.Windows.Forms.ToolStripStatusLabel();
			this.StatusBar = new System.Windows.Forms.StatusStrip();
			this.ToolStripStatusCurPort_CurCh = new System.Windows.Forms.ToolStripStatusLabel();
			this.ToolStripStatusPixel = new System.Windows.Forms.ToolStripStatusLabel();
			this.ToolStripStatusValue = new System.Windows.Forms.ToolStripStatusLabel();
			this.ToolStripCaptureFrameRate = new System.Windows.Forms.ToolStripStatusLabel();
			this.ToolStripStatusFrames = new System.Windows.Forms.ToolStripStatusLabel();
			this.ToolStripStatusRatios = new System.Windows.Forms.ToolStripStatusLabel();
			this.ToolBar = new System.Windows.Forms.ToolStrip();
			this.ToolButtonContinueGrab = new System.Windows.Forms.ToolStripButton();
			this.ToolButtonSnapShot = new System.Windows.Forms.ToolStripButton();
			this.ToolButtonRecord = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.ToolButtonHideImage = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.ToolButtonFitSize = new System.Windows.Forms.ToolStripButton();
			this.ToolButtonOriginalSize = new System.Windows.Forms.ToolStripButton();
			this.ToolButtonZoomIn = new System.Windows.Forms.ToolStripButton();
			this.ToolButtonZoomOut = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.ToolButtonFocusValue = new System.Windows.Forms.ToolStripButton();
			this.ToolButtonFocusCross = new System.Windows.Forms.ToolStripButton();
			this.ToolButtonHistogram = new System.Windows.Forms.ToolStripButton();
			this.ToolButtonFourierTransform = new System.Windows.Forms.ToolStripButton();
			this.ToolButtonHsiConversion = new System.Windows.Forms.ToolStripButton();
			this.PanelAdjustmentBase = new System.Windows.Forms.Panel();
			this.PanelAdjustment = new System.Windows.Forms.Panel();
			this.PanelResetAdjustments = new System.Windows.Forms.Panel();
			this.ButtonAdjustmentReset = new System.Windows.Forms.Button();
			this.PanelAdjustmentTitle = new System.Windows.Forms.Panel();
			this.PictureBoxAdjustmentClose = new System.Windows.Forms.PictureBox();
			this.label2 = new System.Windows.Forms.Label();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.TimerDraw = new System.Windows.Forms.Timer(this.components);
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.MainMenu.SuspendLayout();
			this.PanelDevice.SuspendLayout();
			this.PanelDeviceTitle.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.PictureBoxDevicesClose)).BeginInit();
			this.PanelMain.SuspendLayout();
			this.StatisticsBar.SuspendLayout();
			this.StatusBar.SuspendLayout();
			this.ToolBar.SuspendLayout();
			this.PanelAdjustmentBase.SuspendLayout();
			this.PanelAdjustment.SuspendLayout();
			this.PanelResetAdjustments.SuspendLayout();
			this.PanelAdjustmentTitle.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.PictureBoxAdjustmentClose)).BeginInit();
			this.SuspendLayout();
			// 
			// ToolStripDisplayFrameRate
			// 
			this.ToolStripDisplayFrameRate.AutoSize = false;
			this.ToolStripDisplayFrameRate.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.ToolStripDisplayFrameRate.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
			this.ToolStripDisplayFrameRate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.ToolStripDisplayFrameRate.Name = "ToolStripDisplayFrameRate";
			this.ToolStripDisplayFrameRate.Size = new System.Drawing.Size(160, 25);
			this.ToolStripDisplayFrameRate.Text = "display rate = 0.0 fps";
			this.ToolStripDisplayFrameRate.ToolTipText = "Display Frame Rate";
			// 
			// MainMenu
			// 
			this.MainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.MenuItemVideoFormat,
            this.MenuItemColorFormat,
            this.MenuItemImageSize,
            this.toolToolStripMenuItem,
            this.helpToolStripMenuItem});
			this.MainMenu.Location = new System.Drawing.Point(0, 0);
			this.MainMenu.Name = "MainMenu";
			this.MainMenu.Size = new System.Drawing.Size(1012, 24);
			this.MainMenu.TabIndex = 0;
			this.MainMenu.Text = "MainMenu";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openImageToolStripMenuItem,
            this.saveImageToolStripMenuItem,
            this.toolStripMenuItem1,
            this.exitToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(34, 20);
			this.fileToolStripMenuItem.Text = "&File";
			// 
			// openImageToolStripMenuItem
			// 
			this.openImageToolStripMenuItem.Name = "openImageToolStripMenuItem";
			this.openImageToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.openImageToolStripMenuItem.Text = "&OpenImage";
			this.openImageToolStripMenuItem.Click += new System.EventHandler(this.openImageToolStripMenuItem_Click);
			// 
			// saveImageToolStripMenuItem
			// 
			this.saveImageToolStripMenuItem.Name = "saveImageToolStripMenuItem";
			this.saveImageToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.saveImageToolStripMenuItem.Text = "&SaveImage";
			this.saveImageToolStripMenuItem.Click += new System.EventHandler(this.saveImageToolStripMenuItem_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(149, 6);
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.exitToolStripMenuItem.Text = "&Exit";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			// 
			// viewToolStripMenuItem
			// 
			this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemDevice,
            this.MenuItemAdjustment,
            this.MenuItemSelectChannelEnable});
			this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
			this.viewToolStripMenuItem.Size = new System.Drawing.Size(41, 20);
			this.viewToolStripMenuItem.Text = "&View";
			// 
			// MenuItemDevice
			// 
			this.MenuItemDevice.Checked = true;
			this.MenuItemDevice.CheckOnClick = true;
			this.MenuItemDevice.CheckState = System.Windows.Forms.CheckState.Checked;
			this.MenuItemDevice.Name = "MenuItemDevice";
			this.MenuItemDevice.Size = new System.Drawing.Size(187, 22);
			this.MenuItemDevice.Text = "&Device";
			this.MenuItemDevice.CheckedChanged += new System.EventHandler(this.MenuItemDevice_CheckedChanged);
			// 
			// MenuItemAdjustment
			// 
			this.MenuItemAdjustment.Checked = true;
			this.MenuItemAdjustment.CheckOnClick = true;
			this.MenuItemAdjustment.CheckState = System.Windows.Forms.CheckState.Checked;
			this.MenuItemAdjustment.Name = "MenuItemAdjustment";
			this.MenuItemAdjustment.Size = new System.Drawing.Size(187, 22);
			this.MenuItemAdjustment.Text = "&Adjustment";
			this.MenuItemAdjustment.CheckedChanged += new System.EventHandler(this.MenuItemAdjustment_CheckedChanged);
			// 
			// MenuItemSelectChannelEnable
			// 
			this.MenuItemSelectChannelEnable.CheckOnClick = true;
			this.MenuItemSelectChannelEnable.Name = "MenuItemSelectChannelEnable";
			this.MenuItemSelectChannelEnable.Size = new System.Drawing.Size(187, 22);
			this.MenuItemSelectChannelEnable.Text = "&ChannelExtensionEnable";
			this.MenuItemSelectChannelEnable.Click += new System.EventHandler(this.MenuItemSelectChannelEnable_Click);
			// 
			// MenuItemVideoFormat
			// 
			this.MenuItemVideoFormat.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemNTSC,
            this.MenuItemPAL,
            this.MenuItemRGB,
            this.MenuItemYPbPr,
            this.MenuItemHDMI});
			this.MenuItemVideoFormat.Name = "MenuItemVideoFormat";
			this.MenuItemVideoFormat.Size = new System.Drawing.Size(81, 20);
			this.MenuItemVideoFormat.Text = "&Video Format";
			// 
			// MenuItemNTSC
			// 
			this.MenuItemNTSC.CheckOnClick = true;
			this.MenuItemNTSC.Name = "MenuItemNTSC";
			this.MenuItemNTSC.Size = new System.Drawing.Size(152, 22);
			this.MenuItemNTSC.Text = "&NTSC(EIA)";
			this.MenuItemNTSC.CheckStateChanged += new System.EventHandler(this.MenuItemNTSC_CheckStateChanged);
			// 
			// MenuItemPAL
			// 
			this.MenuItemPAL.CheckOnClick = true;
			this.MenuItemPAL.Name = "MenuItemPAL";
			this.MenuItemPAL.Size = new System.Drawing.Size(152, 22);
			this.MenuItemPAL.Text = "&PAL(CCIR)";
			this.MenuItemPAL.CheckStateChanged += new System.EventHandler(this.MenuItemPAL_CheckStateChanged);
			// 
			// MenuItemRGB
			// 
			this.MenuItemRGB.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemRGB_VGA_60fps,
            this.MenuItemRGB_SVGA_60fps,
            this.MenuItemRGB_XGA_60fps,
            this.MenuItemRGB_SXGA_60fps,
            this.MenuItemRGB_UXGA_60fps,
            this.MenuItemRGB_WXGA_60fps,
            this.MenuItemRGB_WSXGA_60fps});
			this.MenuItemRGB.Name = "MenuItemRGB";
			this.MenuItemRGB.Size = new System.Drawing.Size(152, 22);
			this.MenuItemRGB.Text = "&RGB   (DVI-I)";
			// 
			// MenuItemRGB_VGA_60fps
			// 
			this.MenuItemRGB_VGA_60fps.CheckOnClick = true;
			this.MenuItemRGB_VGA_60fps.Name = "MenuItemRGB_VGA_60fps";
			this.MenuItemRGB_VGA_60fps.Size = new System.Drawing.Size(217, 22);
			this.MenuItemRGB_VGA_60fps.Text = "&VGA   60fps (640 x 480)";
			this.MenuItemRGB_VGA_60fps.CheckedChanged += new System.EventHandler(this.MenuItemRGB_CheckedChanged);
			// 
			// MenuItemRGB_SVGA_60fps
			// 
			this.MenuItemRGB_SVGA_60fps.CheckOnClick = true;
			this.MenuItemRGB_SVGA_60fps.Name = "MenuItemRGB_SVGA_60fps";
			this.MenuItemRGB_SVGA_60fps.Size = new System.Drawing.Size(217, 22);
			this.MenuItemRGB_SVGA_60fps.Text = "&SVGA 60fps (800 x 600)";
			this.MenuItemRGB_SVGA_60fps.CheckedChanged += new System.EventHandler(this.MenuItemRGB_CheckedChanged);
			// 
			// MenuItemRGB_XGA_60fps
			// 
			this.MenuItemRGB_XGA_60fps.CheckOnClick = true;
			this.MenuItemRGB_XGA_60fps.Name = "MenuItemRGB_XGA_60fps";
			this.MenuItemRGB_XGA_60fps.Size = new System.Drawing.Size(217, 22);
			this.MenuItemRGB_XGA_60fps.Text = "&XGA   60fps (1024 x 768)";
			this.MenuItemRGB_XGA_60fps.CheckedChanged += new System.EventHandler(this.MenuItemRGB_CheckedChanged);
			// 
			// MenuItemRGB_SXGA_60fps
			// 
			this.MenuItemRGB_SXGA_60fps.CheckOnClick = true;
			this.MenuItemRGB_SXGA_60fps.Name = "MenuItemRGB_SXGA_60fps";
			this.MenuItemRGB_SXGA_60fps.Size = new System.Drawing.Size(217, 22);
			this.MenuItemRGB_SXGA_60fps.Text = "&SXGA 60fps (1280 x 1024)";
			this.MenuItemRGB_SXGA_60fps.CheckedChanged += new System.EventHandler(this.MenuItemRGB_CheckedChanged);
			// 
			// MenuItemRGB_UXGA_60fps
			// 
			this.MenuItemRGB_UXGA_60fps.CheckOnClick = true;
			this.MenuItemRGB_UXGA_60fps.Name = "MenuItemRGB_UXGA_60fps";
			this.MenuItemRGB_UXGA_60fps.Size = new System.Drawing.Size(217, 22);
			this.MenuItemRGB_UXGA_60fps.Text = "&UXGA 60fps (1600x 1200)";
			this.MenuItemRGB_UXGA_60fps.CheckedChanged += new System.EventHandler(this.MenuItemRGB_CheckedChanged);
			// 
			// MenuItemRGB_WXGA_60fps
			// 
			this.MenuItemRGB_WXGA_60fps.CheckOnClick = true;
			this.MenuItemRGB_WXGA_60fps.Name = "MenuItemRGB_WXGA_60fps";
			this.MenuItemRGB_WXGA_60fps.Size = new System.Drawing.Size(217, 22);
			this.MenuItemRGB_WXGA_60fps.Text = "&WXGA+ 60fps (1280 x 768)";
			this.MenuItemRGB_WXGA_60fps.CheckedChanged += new System.EventHandler(this.MenuItemRGB_CheckedChanged);
			// 
			// MenuItemRGB_WSXGA_60fps
			// 
			this.MenuItemRGB_WSXGA_60fps.CheckOnClick = true;
			this.MenuItemRGB_WSXGA_60fps.Name = "MenuItemRGB_WSXGA_60fps";
			this.MenuItemRGB_WSXGA_60fps.Size = new System.Drawing.Size(217, 22);
			this.MenuItemRGB_WSXGA_60fps.Text = "&WSXGA+ 60fps (1680 x 1050)";
			this.MenuItemRGB_WSXGA_60fps.CheckedChanged += new System.EventHandler(this.MenuItemRGB_CheckedChanged);
			// 
			// MenuItemYPbPr
			// 
			this.MenuItemYPbPr.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemYPbPr_525i_30fps,
            this.MenuItemYPbPr_625i_25fps,
            this.MenuItemYPbPr_525p_60fps,
            this.MenuItemYPbPr_625p_50fps,
            this.MenuItemYPbPr_720p_30fps,
            this.MenuItemYPbPr_720p_50fps,
            this.MenuItemYPbPr_720p_60fps,
            this.MenuItemYPbPr_1080i_25fps,
            this.MenuItemYPbPr_1080i_30fps,
            this.MenuItemYPbPr_1080p_50fps,
            this.MenuItemYPbPr_1080p_60fps});
			this.MenuItemYPbPr.Name = "MenuItemYPbPr";
			this.MenuItemYPbPr.Size = new System.Drawing.Size(152, 22);
			this.MenuItemYPbPr.Text = "&YPbPr (DSUB)";
			// 
			// MenuItemYPbPr_525i_30fps
			// 
			this.MenuItemYPbPr_525i_30fps.CheckOnClick = true;
			this.MenuItemYPbPr_525i_30fps.Name = "MenuItemYPbPr_525i_30fps";
			this.MenuItemYPbPr_525i_30fps.Size = new System.Drawing.Size(203, 22);
			this.MenuItemYPbPr_525i_30fps.Text = "&525i    30 fps (720 x 480)";
			this.MenuItemYPbPr_525i_30fps.CheckedChanged += new System.EventHandler(this.MenuItemYPbPr_CheckedChanged);
			// 
			// MenuItemYPbPr_625i_25fps
			// 
			this.MenuItemYPbPr_625i_25fps.CheckOnClick = true;
			this.MenuItemYPbPr_625i_25fps.Name = "MenuItemYPbPr_625i_25fps";
			this.MenuItemYPbPr_625i_25fps.Size = new System.Drawing.Size(203, 22);
			this.MenuItemYPbPr_625i_25fps.Text = "&625i    25 fps (720 x 576)";
			this.MenuItemYPbPr_625i_25fps.CheckedChanged += new System.EventHandler(this.MenuItemYPbPr_CheckedChanged);
			// 
			// MenuItemYPbPr_525p_60fps
			// 
			this.MenuItemYPbPr_525p_60fps.CheckOnClick = true;
			this.MenuItemYPbPr_525p_60fps.Name = "MenuItemYPbPr_525p_60fps";
			this.MenuItemYPbPr_525p_60fps.Size = new System.Drawing.Size(203, 22);
			this.MenuItemYPbPr_525p_60fps.Text = "&525p   60 fps (720 x 480)";
			this.MenuItemYPbPr_525p_60fps.CheckedChanged += new System.EventHandler(this.MenuItemYPbPr_CheckedChanged);
			// 
			// MenuItemYPbPr_625p_50fps
			// 
			this.MenuItemYPbPr_625p_50fps.CheckOnClick = true;
			this.MenuItemYPbPr_625p_50fps.Name = "MenuItemYPbPr_625p_50fps";
			this.MenuItemYPbPr_625p_50fps.Size = new System.Drawing.Size(203, 22);
			this.MenuItemYPbPr_625p_50fps.Text = "&625p   50 fps (720 x 576)";
			this.MenuItemYPbPr_625p_50fps.CheckedChanged += new System.EventHandler(this.MenuItemYPbPr_CheckedChanged);
			// 
			// MenuItemYPbPr_720p_30fps
			// 
			this.MenuItemYPbPr_720p_30fps.CheckOnClick = true;
			this.MenuItemYPbPr_720p_30fps.Name = "MenuItemYPbPr_720p_30fps";
			this.MenuItemYPbPr_720p_30fps.Size = new System.Drawing.Size(203, 22);
			this.MenuItemYPbPr_720p_30fps.Text = "&720p   30 fps (1280 x 720)";
			this.MenuItemYPbPr_720p_30fps.Visible = false;
			this.MenuItemYPbPr_720p_30fps.CheckedChanged += new System.EventHandler(this.MenuItemYPbPr_CheckedChanged);
			// 
			// MenuItemYPbPr_720p_50fps
			// 
			this.MenuItemYPbPr_720p_50fps.CheckOnClick = true;
			this.MenuItemYPbPr_720p_50fps.Name = "MenuItemYPbPr_720p_50fps";
			this.MenuItemYPbPr_720p_50fps.Size = new System.Drawing.Size(203, 22);
			this.MenuItemYPbPr_720p_50fps.Text = "&720p   50 fps (1280 x 720)";
			this.MenuItemYPbPr_720p_50fps.CheckedChanged += new System.EventHandler(this.MenuItemYPbPr_CheckedChanged);
			// 
			// MenuItemYPbPr_720p_60fps
			// 
			this.MenuItemYPbPr_720p_60fps.CheckOnClick = true;
			this.MenuItemYPbPr_720p_60fps.Name = "MenuItemYPbPr_720p_60fps";
			this.MenuItemYPbPr_720p_60fps.Size = new System.Drawing.Size(203, 22);
			this.MenuItemYPbPr_720p_60fps.Text = "&720p   60 fps (1280 x 720)";
			this.MenuItemYPbPr_720p_60fps.CheckedChanged += new System.EventHandler(this.MenuItemYPbPr_CheckedChanged);
			// 
			// MenuItemYPbPr_1080i_25fps
			// 
			this.MenuItemYPbPr_1080i_25fps.CheckOnClick = true;
			this.MenuItemYPbPr_1080i_25fps.Name = "MenuItemYPbPr_1080i_25fps";
			this.MenuItemYPbPr_1080i_25fps.Size = new System.Drawing.Size(203, 22);
			this.MenuItemYPbPr_1080i_25fps.Text = "&1080i  25 fps (1920 x 1080)";
			this.MenuItemYPbPr_1080i_25fps.CheckedChanged += new System.EventHandler(this.MenuItemYPbPr_CheckedChanged);
			// 
			// MenuItemYPbPr_1080i_30fps
			// 
			this.MenuItemYPbPr_1080i_30fps.CheckOnClick = true;
			this.MenuItemYPbPr_1080i_30fps.Name = "MenuItemYPbPr_1080i_30fps";
			this.MenuItemYPbPr_1080i_30fps.Size = new System.Drawing.Size(203, 22);
			this.MenuItemYPbPr_1080i_30fps.Text = "&1080i  30 fps (1920 x 1080)";
			this.MenuItemYPbPr_1080i_30fps.CheckedChanged += new System.EventHandler(this.MenuItemYPbPr_CheckedChanged);
			// 
			// MenuItemYPbPr_1080p_50fps
			// 
			this.MenuItemYPbPr_1080p_50fps.CheckOnClick = true;
			this.MenuItemYPbPr_1080p_50fps.Name = "MenuItemYPbPr_1080p_50fps";
			this.MenuItemYPbPr_1080p_50fps.Size = new System.Drawing.Size(203, 22);
			this.MenuItemYPbPr_1080p_50fps.Text = "&1080p 50 fps (1920 x 1080)";
			this.MenuItemYPbPr_1080p_50fps.CheckedChanged += new System.EventHandler(this.MenuItemYPbPr_CheckedChanged);
			// 
			// MenuItemYPbPr_1080p_60fps
			// 
			this.MenuItemYPbPr_1080p_60fps.CheckOnClick = true;
			this.MenuItemYPbPr_1080p_60fps.Name = "MenuItemYPbPr_1080p_60fps";
			this.MenuItemYPbPr_1080p_60fps.Size = new System.Drawing.Size(203, 22);
			this.MenuItemYPbPr_1080p_60fps.Text = "&1080p 60 fps (1920 x 1080)";
			this.MenuItemYPbPr_1080p_60fps.CheckedChanged += new System.EventHandler(this.MenuItemYPbPr_CheckedChanged);
			// 
			// MenuItemHDMI
			// 
			this.MenuItemHDMI.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemHDMI_720p_50fps_YCRCB_IN,
            this.MenuItemHDMI_720p_60fps_YCRCB_IN,
            this.MenuItemHDMI_1080i_25fps_YCRCB_IN,
            this.MenuItemHDMI_1080i_30fps_YCRCB_IN,
            this.MenuItemHDMI_1080p_25fps_YCRCB_IN,
            this.MenuItemHDMI_1080p_30fps_YCRCB_IN,
            this.MenuItemHDMI_1080p_50fps_YCRCB_IN,
            this.MenuItemHDMI_1080p_60fps_YCRCB_IN,
            this.MenuItemHDMI_VGA_60fps,
            this.MenuItemHDMI_SVGA_60fps,
            this.MenuItemHDMI_XGA_60fps,
            this.MenuItemHDMI_SXGA_60fps,
            this.MenuItemHDMI_UXGA_60fps,
            this.MenuItemHDMI_720p_50fps_RGB_IN,
            this.MenuItemHDMI_720p_60fps_RGB_IN,
            this.MenuItemHDMI_1080i_25fps_RGB_IN,
            this.MenuItemHDMI_1080i_30fps_RGB_IN,
            this.MenuItemHDMI_1080p_25fps_RGB_IN,
            this.MenuItemHDMI_1080p_30fps_RGB_IN,
            this.MenuItemHDMI_1080p_50fps_RGB_IN,
            this.MenuItemHDMI_1080p_60fps_RGB_IN,
            this.MenuItemHDMI_1080p_24fps_YCRCB_IN,
            this.MenuItemHDMI_1080p_48fps_YCRCB_IN,
            this.MenuItemHDMI_WXGA_60fps_YCRCB_IN,
            this.MenuItemHDMI_1200p_50fps_YCRCB_IN,
            this.MenuItemHDMI_1200p_60fps_YCRCB_IN,
            this.MenuItemHDMI_1080p_24fps_RGB_IN,
            this.MenuItemHDMI_1080p_48fps_RGB_IN,
            this.MenuItemHDMI_WXGA_60fps_RGB_IN,
            this.MenuItemHDMI_1200p_50fps_RGB_IN,
            this.MenuItemHDMI_1200p_60fps_RGB_IN,
            this.MenuItemHDMI_525i_30fps_YCRCB_IN,
            this.MenuItemHDMI_625i_25fps_YCRCB_IN,
            this.MenuItemHDMI_525i_30fps_RGB_IN,
            this.MenuItemHDMI_625i_25fps_RGB_IN,
            this.MenuItemHDMI_WXGA_30fps_RGB_IN,
            this.MenuItemHDMI_WSXGA_25fps_RGB_IN});
			this.MenuItemHDMI.Name = "MenuItemHDMI";
			this.MenuItemHDMI.Size = new System.Drawing.Size(152, 22);
			this.MenuItemHDMI.Text = "&HDMI (DVI-I)";
			// 
			// MenuItemHDMI_720p_50fps_YCRCB_IN
			// 
			this.MenuItemHDMI_720p_50fps_YCRCB_IN.CheckOnClick = true;
			this.MenuItemHDMI_720p_50fps_YCRCB_IN.Name = "MenuItemHDMI_720p_50fps_YCRCB_IN";
			this.MenuItemHDMI_720p_50fps_YCRCB_IN.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_720p_50fps_YCRCB_IN.Text = "&720p    50 fps (1280 x 720)    YCRCB In";
			this.MenuItemHDMI_720p_50fps_YCRCB_IN.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_720p_60fps_YCRCB_IN
			// 
			this.MenuItemHDMI_720p_60fps_YCRCB_IN.CheckOnClick = true;
			this.MenuItemHDMI_720p_60fps_YCRCB_IN.Name = "MenuItemHDMI_720p_60fps_YCRCB_IN";
			this.MenuItemHDMI_720p_60fps_YCRCB_IN.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_720p_60fps_YCRCB_IN.Text = "&720p    60 fps (1280 x 720)    YCRCB In";
			this.MenuItemHDMI_720p_60fps_YCRCB_IN.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_1080i_25fps_YCRCB_IN
			// 
			this.MenuItemHDMI_1080i_25fps_YCRCB_IN.CheckOnClick = true;
			this.MenuItemHDMI_1080i_25fps_YCRCB_IN.Name = "MenuItemHDMI_1080i_25fps_YCRCB_IN";
			this.MenuItemHDMI_1080i_25fps_YCRCB_IN.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_1080i_25fps_YCRCB_IN.Text = "&1080i   25 fps (1920 x 1080)  YCRCB In";
			this.MenuItemHDMI_1080i_25fps_YCRCB_IN.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_1080i_30fps_YCRCB_IN
			// 
			this.MenuItemHDMI_1080i_30fps_YCRCB_IN.CheckOnClick = true;
			this.MenuItemHDMI_1080i_30fps_YCRCB_IN.Name = "MenuItemHDMI_1080i_30fps_YCRCB_IN";
			this.MenuItemHDMI_1080i_30fps_YCRCB_IN.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_1080i_30fps_YCRCB_IN.Text = "&1080i   30 fps (1920 x 1080)  YCRCB In";
			this.MenuItemHDMI_1080i_30fps_YCRCB_IN.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_1080p_25fps_YCRCB_IN
			// 
			this.MenuItemHDMI_1080p_25fps_YCRCB_IN.CheckOnClick = true;
			this.MenuItemHDMI_1080p_25fps_YCRCB_IN.Name = "MenuItemHDMI_1080p_25fps_YCRCB_IN";
			this.MenuItemHDMI_1080p_25fps_YCRCB_IN.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_1080p_25fps_YCRCB_IN.Text = "&1080p  25 fps (1920 x 1080)  YCRCB In";
			this.MenuItemHDMI_1080p_25fps_YCRCB_IN.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_1080p_30fps_YCRCB_IN
			// 
			this.MenuItemHDMI_1080p_30fps_YCRCB_IN.CheckOnClick = true;
			this.MenuItemHDMI_1080p_30fps_YCRCB_IN.Name = "MenuItemHDMI_1080p_30fps_YCRCB_IN";
			this.MenuItemHDMI_1080p_30fps_YCRCB_IN.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_1080p_30fps_YCRCB_IN.Text = "&1080p  30 fps (1920 x 1080)  YCRCB In";
			this.MenuItemHDMI_1080p_30fps_YCRCB_IN.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_1080p_50fps_YCRCB_IN
			// 
			this.MenuItemHDMI_1080p_50fps_YCRCB_IN.CheckOnClick = true;
			this.MenuItemHDMI_1080p_50fps_YCRCB_IN.Name = "MenuItemHDMI_1080p_50fps_YCRCB_IN";
			this.MenuItemHDMI_1080p_50fps_YCRCB_IN.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_1080p_50fps_YCRCB_IN.Text = "&1080p  50 fps (1920 x 1080)  YCRCB In";
			this.MenuItemHDMI_1080p_50fps_YCRCB_IN.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_1080p_60fps_YCRCB_IN
			// 
			this.MenuItemHDMI_1080p_60fps_YCRCB_IN.CheckOnClick = true;
			this.MenuItemHDMI_1080p_60fps_YCRCB_IN.Name = "MenuItemHDMI_1080p_60fps_YCRCB_IN";
			this.MenuItemHDMI_1080p_60fps_YCRCB_IN.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_1080p_60fps_YCRCB_IN.Text = "&1080p  60 fps (1920 x 1080)  YCRCB In";
			this.MenuItemHDMI_1080p_60fps_YCRCB_IN.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_VGA_60fps
			// 
			this.MenuItemHDMI_VGA_60fps.CheckOnClick = true;
			this.MenuItemHDMI_VGA_60fps.Name = "MenuItemHDMI_VGA_60fps";
			this.MenuItemHDMI_VGA_60fps.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_VGA_60fps.Text = "&VGA    60 fps (640 x 480)";
			this.MenuItemHDMI_VGA_60fps.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_SVGA_60fps
			// 
			this.MenuItemHDMI_SVGA_60fps.CheckOnClick = true;
			this.MenuItemHDMI_SVGA_60fps.Name = "MenuItemHDMI_SVGA_60fps";
			this.MenuItemHDMI_SVGA_60fps.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_SVGA_60fps.Text = "&SVGA  60 fps (800 x 600)";
			this.MenuItemHDMI_SVGA_60fps.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_XGA_60fps
			// 
			this.MenuItemHDMI_XGA_60fps.CheckOnClick = true;
			this.MenuItemHDMI_XGA_60fps.Name = "MenuItemHDMI_XGA_60fps";
			this.MenuItemHDMI_XGA_60fps.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_XGA_60fps.Text = "&XGA    60 fps (1024 x 768)";
			this.MenuItemHDMI_XGA_60fps.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_SXGA_60fps
			// 
			this.MenuItemHDMI_SXGA_60fps.CheckOnClick = true;
			this.MenuItemHDMI_SXGA_60fps.Name = "MenuItemHDMI_SXGA_60fps";
			this.MenuItemHDMI_SXGA_60fps.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_SXGA_60fps.Text = "&SXGA  60 fps (1280 x 1024)";
			this.MenuItemHDMI_SXGA_60fps.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_UXGA_60fps
			// 
			this.MenuItemHDMI_UXGA_60fps.CheckOnClick = true;
			this.MenuItemHDMI_UXGA_60fps.Name = "MenuItemHDMI_UXGA_60fps";
			this.MenuItemHDMI_UXGA_60fps.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_UXGA_60fps.Text = "&UXGA  60 fps (1600 x 1200)";
			this.MenuItemHDMI_UXGA_60fps.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_720p_50fps_RGB_IN
			// 
			this.MenuItemHDMI_720p_50fps_RGB_IN.CheckOnClick = true;
			this.MenuItemHDMI_720p_50fps_RGB_IN.Name = "MenuItemHDMI_720p_50fps_RGB_IN";
			this.MenuItemHDMI_720p_50fps_RGB_IN.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_720p_50fps_RGB_IN.Text = "&720p    50 fps (1280 x 720)    RGB In";
			this.MenuItemHDMI_720p_50fps_RGB_IN.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_720p_60fps_RGB_IN
			// 
			this.MenuItemHDMI_720p_60fps_RGB_IN.CheckOnClick = true;
			this.MenuItemHDMI_720p_60fps_RGB_IN.Name = "MenuItemHDMI_720p_60fps_RGB_IN";
			this.MenuItemHDMI_720p_60fps_RGB_IN.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_720p_60fps_RGB_IN.Text = "&720p    60 fps (1280 x 720)    RGB In";
			this.MenuItemHDMI_720p_60fps_RGB_IN.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_1080i_25fps_RGB_IN
			// 
			this.MenuItemHDMI_1080i_25fps_RGB_IN.CheckOnClick = true;
			this.MenuItemHDMI_1080i_25fps_RGB_IN.Name = "MenuItemHDMI_1080i_25fps_RGB_IN";
			this.MenuItemHDMI_1080i_25fps_RGB_IN.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_1080i_25fps_RGB_IN.Text = "&1080i   25 fps (1920 x 1080)  RGB In";
			this.MenuItemHDMI_1080i_25fps_RGB_IN.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_1080i_30fps_RGB_IN
			// 
			this.MenuItemHDMI_1080i_30fps_RGB_IN.CheckOnClick = true;
			this.MenuItemHDMI_1080i_30fps_RGB_IN.Name = "MenuItemHDMI_1080i_30fps_RGB_IN";
			this.MenuItemHDMI_1080i_30fps_RGB_IN.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_1080i_30fps_RGB_IN.Text = "&1080i   30 fps (1920 x 1080)  RGB In";
			this.MenuItemHDMI_1080i_30fps_RGB_IN.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_1080p_25fps_RGB_IN
			// 
			this.MenuItemHDMI_1080p_25fps_RGB_IN.CheckOnClick = true;
			this.MenuItemHDMI_1080p_25fps_RGB_IN.Name = "MenuItemHDMI_1080p_25fps_RGB_IN";
			this.MenuItemHDMI_1080p_25fps_RGB_IN.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_1080p_25fps_RGB_IN.Text = "&1080p  25 fps (1920 x 1080)  RGB In";
			this.MenuItemHDMI_1080p_25fps_RGB_IN.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_1080p_30fps_RGB_IN
			// 
			this.MenuItemHDMI_1080p_30fps_RGB_IN.CheckOnClick = true;
			this.MenuItemHDMI_1080p_30fps_RGB_IN.Name = "MenuItemHDMI_1080p_30fps_RGB_IN";
			this.MenuItemHDMI_1080p_30fps_RGB_IN.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_1080p_30fps_RGB_IN.Text = "&1080p  30 fps (1920 x 1080)  RGB In";
			this.MenuItemHDMI_1080p_30fps_RGB_IN.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_1080p_50fps_RGB_IN
			// 
			this.MenuItemHDMI_1080p_50fps_RGB_IN.CheckOnClick = true;
			this.MenuItemHDMI_1080p_50fps_RGB_IN.Name = "MenuItemHDMI_1080p_50fps_RGB_IN";
			this.MenuItemHDMI_1080p_50fps_RGB_IN.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_1080p_50fps_RGB_IN.Text = "&1080p  50 fps (1920 x 1080)  RGB In";
			this.MenuItemHDMI_1080p_50fps_RGB_IN.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_1080p_60fps_RGB_IN
			// 
			this.MenuItemHDMI_1080p_60fps_RGB_IN.CheckOnClick = true;
			this.MenuItemHDMI_1080p_60fps_RGB_IN.Name = "MenuItemHDMI_1080p_60fps_RGB_IN";
			this.MenuItemHDMI_1080p_60fps_RGB_IN.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_1080p_60fps_RGB_IN.Text = "&1080p  60 fps (1920 x 1080)  RGB In";
			this.MenuItemHDMI_1080p_60fps_RGB_IN.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_1080p_24fps_YCRCB_IN
			// 
			this.MenuItemHDMI_1080p_24fps_YCRCB_IN.CheckOnClick = true;
			this.MenuItemHDMI_1080p_24fps_YCRCB_IN.Name = "MenuItemHDMI_1080p_24fps_YCRCB_IN";
			this.MenuItemHDMI_1080p_24fps_YCRCB_IN.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_1080p_24fps_YCRCB_IN.Text = "&1080p  24 fps (1920 x 1080)  YCRCB In";
			this.MenuItemHDMI_1080p_24fps_YCRCB_IN.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_1080p_48fps_YCRCB_IN
			// 
			this.MenuItemHDMI_1080p_48fps_YCRCB_IN.CheckOnClick = true;
			this.MenuItemHDMI_1080p_48fps_YCRCB_IN.Name = "MenuItemHDMI_1080p_48fps_YCRCB_IN";
			this.MenuItemHDMI_1080p_48fps_YCRCB_IN.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_1080p_48fps_YCRCB_IN.Text = "&1080p  48 fps (1920 x 1080)  YCRCB In";
			this.MenuItemHDMI_1080p_48fps_YCRCB_IN.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_WXGA_60fps_YCRCB_IN
			// 
			this.MenuItemHDMI_WXGA_60fps_YCRCB_IN.CheckOnClick = true;
			this.MenuItemHDMI_WXGA_60fps_YCRCB_IN.Name = "MenuItemHDMI_WXGA_60fps_YCRCB_IN";
			this.MenuItemHDMI_WXGA_60fps_YCRCB_IN.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_WXGA_60fps_YCRCB_IN.Text = "&WXGA 60 fps (1360 x 768)   YCRCB In";
			this.MenuItemHDMI_WXGA_60fps_YCRCB_IN.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_1200p_50fps_YCRCB_IN
			// 
			this.MenuItemHDMI_1200p_50fps_YCRCB_IN.CheckOnClick = true;
			this.MenuItemHDMI_1200p_50fps_YCRCB_IN.Name = "MenuItemHDMI_1200p_50fps_YCRCB_IN";
			this.MenuItemHDMI_1200p_50fps_YCRCB_IN.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_1200p_50fps_YCRCB_IN.Text = "&1200p  50 fps (1920 x 1200)  YCRCB In";
			this.MenuItemHDMI_1200p_50fps_YCRCB_IN.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_1200p_60fps_YCRCB_IN
			// 
			this.MenuItemHDMI_1200p_60fps_YCRCB_IN.CheckOnClick = true;
			this.MenuItemHDMI_1200p_60fps_YCRCB_IN.Name = "MenuItemHDMI_1200p_60fps_YCRCB_IN";
			this.MenuItemHDMI_1200p_60fps_YCRCB_IN.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_1200p_60fps_YCRCB_IN.Text = "&1200p  60 fps (1920 x 1200)  YCRCB In";
			this.MenuItemHDMI_1200p_60fps_YCRCB_IN.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_1080p_24fps_RGB_IN
			// 
			this.MenuItemHDMI_1080p_24fps_RGB_IN.CheckOnClick = true;
			this.MenuItemHDMI_1080p_24fps_RGB_IN.Name = "MenuItemHDMI_1080p_24fps_RGB_IN";
			this.MenuItemHDMI_1080p_24fps_RGB_IN.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_1080p_24fps_RGB_IN.Text = "&1080p  24 fps (1920 x 1080)  RGB In";
			this.MenuItemHDMI_1080p_24fps_RGB_IN.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_1080p_48fps_RGB_IN
			// 
			this.MenuItemHDMI_1080p_48fps_RGB_IN.CheckOnClick = true;
			this.MenuItemHDMI_1080p_48fps_RGB_IN.Name = "MenuItemHDMI_1080p_48fps_RGB_IN";
			this.MenuItemHDMI_1080p_48fps_RGB_IN.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_1080p_48fps_RGB_IN.Text = "&1080p  48 fps (1920 x 1080)  RGB In";
			this.MenuItemHDMI_1080p_48fps_RGB_IN.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_WXGA_60fps_RGB_IN
			// 
			this.MenuItemHDMI_WXGA_60fps_RGB_IN.CheckOnClick = true;
			this.MenuItemHDMI_WXGA_60fps_RGB_IN.Name = "MenuItemHDMI_WXGA_60fps_RGB_IN";
			this.MenuItemHDMI_WXGA_60fps_RGB_IN.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_WXGA_60fps_RGB_IN.Text = "&WXGA 60 fps (1360 x 768)   RGB In";
			this.MenuItemHDMI_WXGA_60fps_RGB_IN.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_1200p_50fps_RGB_IN
			// 
			this.MenuItemHDMI_1200p_50fps_RGB_IN.CheckOnClick = true;
			this.MenuItemHDMI_1200p_50fps_RGB_IN.Name = "MenuItemHDMI_1200p_50fps_RGB_IN";
			this.MenuItemHDMI_1200p_50fps_RGB_IN.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_1200p_50fps_RGB_IN.Text = "&1200p  50 fps (1920 x 1200)  RGB In";
			this.MenuItemHDMI_1200p_50fps_RGB_IN.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_1200p_60fps_RGB_IN
			// 
			this.MenuItemHDMI_1200p_60fps_RGB_IN.CheckOnClick = true;
			this.MenuItemHDMI_1200p_60fps_RGB_IN.Name = "MenuItemHDMI_1200p_60fps_RGB_IN";
			this.MenuItemHDMI_1200p_60fps_RGB_IN.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_1200p_60fps_RGB_IN.Text = "&1200p  60 fps (1920 x 1200)  RGB In";
			this.MenuItemHDMI_1200p_60fps_RGB_IN.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_525i_30fps_YCRCB_IN
			// 
			this.MenuItemHDMI_525i_30fps_YCRCB_IN.CheckOnClick = true;
			this.MenuItemHDMI_525i_30fps_YCRCB_IN.Name = "MenuItemHDMI_525i_30fps_YCRCB_IN";
			this.MenuItemHDMI_525i_30fps_YCRCB_IN.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_525i_30fps_YCRCB_IN.Text = "&525i     30 fps (720 x 480)      YCRCB In";
			this.MenuItemHDMI_525i_30fps_YCRCB_IN.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_625i_25fps_YCRCB_IN
			// 
			this.MenuItemHDMI_625i_25fps_YCRCB_IN.CheckOnClick = true;
			this.MenuItemHDMI_625i_25fps_YCRCB_IN.Name = "MenuItemHDMI_625i_25fps_YCRCB_IN";
			this.MenuItemHDMI_625i_25fps_YCRCB_IN.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_625i_25fps_YCRCB_IN.Text = "&625i     25 fps (720 x 576)      YCRCB In";
			this.MenuItemHDMI_625i_25fps_YCRCB_IN.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_525i_30fps_RGB_IN
			// 
			this.MenuItemHDMI_525i_30fps_RGB_IN.CheckOnClick = true;
			this.MenuItemHDMI_525i_30fps_RGB_IN.Name = "MenuItemHDMI_525i_30fps_RGB_IN";
			this.MenuItemHDMI_525i_30fps_RGB_IN.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_525i_30fps_RGB_IN.Text = "&525i     30 fps (720 x 480)      RGB In";
			this.MenuItemHDMI_525i_30fps_RGB_IN.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_625i_25fps_RGB_IN
			// 
			this.MenuItemHDMI_625i_25fps_RGB_IN.CheckOnClick = true;
			this.MenuItemHDMI_625i_25fps_RGB_IN.Name = "MenuItemHDMI_625i_25fps_RGB_IN";
			this.MenuItemHDMI_625i_25fps_RGB_IN.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_625i_25fps_RGB_IN.Text = "&625i     25 fps (720 x 576)      RGB In";
			this.MenuItemHDMI_625i_25fps_RGB_IN.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_WXGA_30fps_RGB_IN
			// 
			this.MenuItemHDMI_WXGA_30fps_RGB_IN.CheckOnClick = true;
			this.MenuItemHDMI_WXGA_30fps_RGB_IN.Name = "MenuItemHDMI_WXGA_30fps_RGB_IN";
			this.MenuItemHDMI_WXGA_30fps_RGB_IN.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_WXGA_30fps_RGB_IN.Text = "&WXGA+ 60 fps (1280 x 768) RGB In";
			this.MenuItemHDMI_WXGA_30fps_RGB_IN.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemHDMI_WSXGA_25fps_RGB_IN
			// 
			this.MenuItemHDMI_WSXGA_25fps_RGB_IN.CheckOnClick = true;
			this.MenuItemHDMI_WSXGA_25fps_RGB_IN.Name = "MenuItemHDMI_WSXGA_25fps_RGB_IN";
			this.MenuItemHDMI_WSXGA_25fps_RGB_IN.Size = new System.Drawing.Size(265, 22);
			this.MenuItemHDMI_WSXGA_25fps_RGB_IN.Text = "&WSXGA+ 60 fps (1680 x 1050) RGB In";
			this.MenuItemHDMI_WSXGA_25fps_RGB_IN.CheckedChanged += new System.EventHandler(this.MenuItemHDMI_CheckedChanged);
			// 
			// MenuItemColorFormat
			// 
			this.MenuItemColorFormat.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemGray,
            this.MenuItemRGB32,
            this.MenuItemRGB24,
            this.MenuItemRGB16,
            this.MenuItemRGB15,
            this.MenuItemBGR30,
            this.MenuItemYUY2,
            this.MenuItemYUV8,
            this.MenuItemYU10});
			this.MenuItemColorFormat.Name = "MenuItemColorFormat";
			this.MenuItemColorFormat.Size = new System.Drawing.Size(80, 20);
			this.MenuItemColorFormat.Text = "&Color Format";
			// 
			// MenuItemGray
			// 
			this.MenuItemGray.CheckOnClick = true;
			this.MenuItemGray.Name = "MenuItemGray";
			this.MenuItemGray.Size = new System.Drawing.Size(152, 22);
			this.MenuItemGray.Text = "&Gray";
			this.MenuItemGray.CheckStateChanged += new System.EventHandler(this.MenuItemColorFormat_CheckedChanged);
			// 
			// MenuItemRGB32
			// 
			this.MenuItemRGB32.CheckOnClick = true;
			this.MenuItemRGB32.Name = "MenuItemRGB32";
			this.MenuItemRGB32.Size = new System.Drawing.Size(152, 22);
			this.MenuItemRGB32.Text = "&RGB32";
			this.MenuItemRGB32.CheckStateChanged += new System.EventHandler(this.MenuItemColorFormat_CheckedChanged);
			// 
			// MenuItemRGB24
			// 
			this.MenuItemRGB24.CheckOnClick = true;
			this.MenuItemRGB24.Name = "MenuItemRGB24";
			this.MenuItemRGB24.Size = new System.Drawing.Size(152, 22);
			this.MenuItemRGB24.Text = "&RGB24";
			this.MenuItemRGB24.CheckStateChanged += new System.EventHandler(this.MenuItemColorFormat_CheckedChanged);
			// 
			// MenuItemRGB16
			// 
			this.MenuItemRGB16.CheckOnClick = true;
			this.MenuItemRGB16.Name = "MenuItemRGB16";
			this.MenuItemRGB16.Size = new System.Drawing.Size(152, 22);
			this.MenuItemRGB16.Text = "&RGB16";
			this.MenuItemRGB16.CheckStateChanged += new System.EventHandler(this.MenuItemColorFormat_CheckedChanged);
			// 
			// MenuItemRGB15
			// 
			this.MenuItemRGB15.CheckOnClick = true;
			this.MenuItemRGB15.Name = "MenuItemRGB15";
			this.MenuItemRGB15.Size = new System.Drawing.Size(152, 22);
			this.MenuItemRGB15.Text = "&RGB15";
			this.MenuItemRGB15.CheckStateChanged += new System.EventHandler(this.MenuItemColorFormat_CheckedChanged);
			// 
			// MenuItemBGR30
			// 
			this.MenuItemBGR30.CheckOnClick = true;
			this.MenuItemBGR30.Name = "MenuItemBGR30";
			this.MenuItemBGR30.Size = new System.Drawing.Size(152, 22);
			this.MenuItemBGR30.Text = "&BGR30";
			this.MenuItemBGR30.CheckStateChanged += new System.EventHandler(this.MenuItemColorFormat_CheckedChanged);
			// 
			// MenuItemYUY2
			// 
			this.MenuItemYUY2.CheckOnClick = true;
			this.MenuItemYUY2.Name = "MenuItemYUY2";
			this.MenuItemYUY2.Size = new System.Drawing.Size(152, 22);
			this.MenuItemYUY2.Text = "&YUY2";
			this.MenuItemYUY2.CheckStateChanged += new System.EventHandler(this.MenuItemColorFormat_CheckedChanged);
			// 
			// MenuItemYUV8
			// 
			this.MenuItemYUV8.CheckOnClick = true;
			this.MenuItemYUV8.Name = "MenuItemYUV8";
			this.MenuItemYUV8.Size = new System.Drawing.Size(152, 22);
			this.MenuItemYUV8.Text = "&YUV8";
			this.MenuItemYUV8.CheckStateChanged += new System.EventHandler(this.MenuItemColorFormat_CheckedChanged);
			// 
			// MenuItemYU10
			// 
			this.MenuItemYU10.CheckOnClick = true;
			this.MenuItemYU10.Name = "MenuItemYU10";
			this.MenuItemYU10.Size = new System.Drawing.Size(152, 22);
			this.MenuItemYU10.Text = "&YU10";
			this.MenuItemYU10.CheckStateChanged += new System.EventHandler(this.MenuItemColorFormat_CheckedChanged);
			// 
			// MenuItemImageSize
			// 
			this.MenuItemImageSize.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemFull,
            this.MenuItemCif,
            this.MenuItemQcif,
            this.MenuItemCropping});
			this.MenuItemImageSize.Name = "MenuItemImageSize";
			this.MenuItemImageSize.Size = new System.Drawing.Size(68, 20);
			this.MenuItemImageSize.Text = "&Image Size";
			// 
			// MenuItemFull
			// 
			this.MenuItemFull.CheckOnClick = true;
			this.MenuItemFull.Name = "MenuItemFull";
			this.MenuItemFull.Size = new System.Drawing.Size(152, 22);
			this.MenuItemFull.Text = "&Full Image";
			this.MenuItemFull.CheckStateChanged += new System.EventHandler(this.MenuItemImageSize_CheckStateChanged);
			// 
			// MenuItemCif
			// 
			this.MenuItemCif.CheckOnClick = true;
			this.MenuItemCif.Name = "MenuItemCif";
			this.MenuItemCif.Size = new System.Drawing.Size(152, 22);
			this.MenuItemCif.Text = "&Cif Image";
			this.MenuItemCif.CheckStateChanged += new System.EventHandler(this.MenuItemImageSize_CheckStateChanged);
			// 
			// MenuItemQcif
			// 
			this.MenuItemQcif.CheckOnClick = true;
			this.MenuItemQcif.Name = "MenuItemQcif";
			this.MenuItemQcif.Size = new System.Drawing.Size(152, 22);
			this.MenuItemQcif.Text = "&Qcif Image";
			this.MenuItemQcif.CheckStateChanged += new System.EventHandler(this.MenuItemImageSize_CheckStateChanged);
			// 
			// MenuItemCropping
			// 
			this.MenuItemCropping.Name = "MenuItemCropping";
			this.MenuItemCropping.Size = new System.Drawing.Size(152, 22);
			this.MenuItemCropping.Text = "&Cropping";
			this.MenuItemCropping.Click += new System.EventHandler(this.MenuItemCropping_Click);
			// 
			// toolToolStripMenuItem
			// 
			this.toolToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.gPIOToolStripMenuItem,
            this.eEPROMToolStripMenuItem,
            this.softwareTriggerToolStripMenuItem,
            this.ToolStripMenuItem_DIO,
            this.ToolStripMenuItem_TriggerIO,
            this.ToolStripMenuItem_EDID});
			this.toolToolStripMenuItem.Name = "toolToolStripMenuItem";
			this.toolToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
			this.toolToolStripMenuItem.Text = "&Tool";
			// 
			// gPIOToolStripMenuItem
			// 
			this.gPIOToolStripMenuItem.Name = "gPIOToolStripMenuItem";
			this.gPIOToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.gPIOToolStripMenuItem.Text = "&GPIO";
			this.gPIOToolStripMenuItem.Click += new System.EventHandler(this.gPIOToolStripMenuItem_Click);
			// 
			// eEPROMToolStripMenuItem
			// 
			this.eEPROMToolStripMenuItem.Name = "eEPROMToolStripMenuItem";
			this.eEPROMToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.eEPROMToolStripMenuItem.Text = "&EEPROM";
			this.eEPROMToolStripMenuItem.Click += new System.EventHandler(this.eEPROMToolStripMenuItem_Click);
			// 
			// softwareTriggerToolStripMenuItem
			// 
			this.softwareTriggerToolStripMenuItem.Name = "softwareTriggerToolStripMenuItem";
			this.softwareTriggerToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.softwareTriggerToolStripMenuItem.Text = "&Software Trigger";
			this.softwareTriggerToolStripMenuItem.Click += new System.EventHandler(this.softwareTriggerToolStripMenuItem_Click);
			// 
			// ToolStripMenuItem_DIO
			// 
			this.ToolStripMenuItem_DIO.Name = "ToolStripMenuItem_DIO";
			this.ToolStripMenuItem_DIO.Size = new System.Drawing.Size(152, 22);
			this.ToolStripMenuItem_DIO.Text = "&DIO";
			this.ToolStripMenuItem_DIO.Click += new System.EventHandler(this.ToolStripMenuItem_DIO_Click);
			// 
			// ToolStripMenuItem_TriggerIO
			// 
			this.ToolStripMenuItem_TriggerIO.Name = "ToolStripMenuItem_TriggerIO";
			this.ToolStripMenuItem_TriggerIO.Size = new System.Drawing.Size(152, 22);
			this.ToolStripMenuItem_TriggerIO.Text = "&Trigger I/O";
			this.ToolStripMenuItem_TriggerIO.Click += new System.EventHandler(this.ToolStripMenuItem_TriggerIO_Click);
			// 
			// ToolStripMenuItem_EDID
			// 
			this.ToolStripMenuItem_EDID.Name = "ToolStripMenuItem_EDID";
			this.ToolStripMenuItem_EDID.Size = new System.Drawing.Size(152, 22);
			this.ToolStripMenuItem_EDID.Text = "EDID";
			this.ToolStripMenuItem_EDID.Click += new System.EventHandler(this.ToolStripMenuItem_EDID_Click);
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemAboutViewCreatorPro,
            this.MenuItemAboutDevice});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
			this.helpToolStripMenuItem.Text = "&Help";
			// 
			// MenuItemAboutViewCreatorPro
			// 
			this.MenuItemAboutViewCreatorPro.Name = "MenuItemAboutViewCreatorPro";
			this.MenuItemAboutViewCreatorPro.Size = new System.Drawing.Size(177, 22);
			this.MenuItemAboutViewCreatorPro.Text = "&About ViewCreatorPro";
			this.MenuItemAboutViewCreatorPro.Visible = false;
			this.MenuItemAboutViewCreatorPro.Click += new System.EventHandler(this.MenuItemAboutViewCreatorPro_Click);
			// 
			// MenuItemAboutDevice
			// 
			this.MenuItemAboutDevice.Name = "MenuItemAboutDevice";
			this.MenuItemAboutDevice.Size = new System.Drawing.Size(177, 22);
			this.MenuItemAboutDevice.Text = "&About Device";
			this.MenuItemAboutDevice.Click += new System.EventHandler(this.MenuItemAboutDevice_Click);
			// 
			// PanelDevice
			// 
			this.PanelDevice.Controls.Add(this.TreeViewDevice);
			this.PanelDevice.Controls.Add(this.PanelDeviceTitle);
			this.PanelDevice.Dock = System.Windows.Forms.DockStyle.Left;
			this.PanelDevice.Location = new System.Drawing.Point(0, 129);
			this.PanelDevice.Name = "PanelDevice";
			this.PanelDevice.Size = new System.Drawing.Size(159, 506);
			this.PanelDevice.TabIndex = 1;
			// 
			// TreeViewDevice
			// 
			this.TreeViewDevice.BackColor = System.Drawing.SystemColors.Window;
			this.TreeViewDevice.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TreeViewDevice.ImageIndex = 0;
			this.TreeViewDevice.ImageList = this.imageListDeivces;
			this.TreeViewDevice.Location = new System.Drawing.Point(0, 23);
			this.TreeViewDevice.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.TreeViewDevice.Name = "TreeViewDevice";
			this.TreeViewDevice.SelectedImageIndex = 0;
			this.TreeViewDevice.Size = new System.Drawing.Size(159, 483);
			this.TreeViewDevice.StateImageList = this.imageListDeivces;
			this.TreeViewDevice.TabIndex = 3;
			this.TreeViewDevice.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TreeViewDevice_AfterSelect);
			this.TreeViewDevice.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.TreeViewDevice_BeforeSelect);
			// 
			// imageListDeivces
			// 
			this.imageListDeivces.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListDeivces.ImageStream")));
			this.imageListDeivces.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListDeivces.Images.SetKeyName(0, "Mycomp.ico");
			this.imageListDeivces.Images.SetKeyName(1, "ImageCard.bmp");
			this.imageListDeivces.Images.SetKeyName(2, "ImageCardSel.bmp");
			this.imageListDeivces.Images.SetKeyName(3, "ImagePort.bmp");
			this.imageListDeivces.Images.SetKeyName(4, "ImagePortSel.bmp");
			this.imageListDeivces.Images.SetKeyName(5, "Channel32.bmp");
			this.imageListDeivces.Images.SetKeyName(6, "ChannelSel32.bmp");
			// 
			// PanelDeviceTitle
			// 
			this.PanelDeviceTitle.BackColor = System.Drawing.Color.Silver;
			this.PanelDeviceTitle.Controls.Add(this.PictureBoxDevicesClose);
			this.PanelDeviceTitle.Controls.Add(this.label1);
			this.PanelDeviceTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.PanelDeviceTitle.Location = new System.Drawing.Point(0, 0);
			this.PanelDeviceTitle.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.PanelDeviceTitle.Name = "PanelDeviceTitle";
			this.PanelDeviceTitle.Size = new System.Drawing.Size(159, 23);
			this.PanelDeviceTitle.TabIndex = 2;
			// 
			// PictureBoxDevicesClose
			// 
			this.PictureBoxDevicesClose.Dock = System.Windows.Forms.DockStyle.Right;
			this.PictureBoxDevicesClose.ErrorImage = ((System.Drawing.Image)(resources.GetObject("PictureBoxDevicesClose.ErrorImage")));
			this.PictureBoxDevicesClose.Image = ((System.Drawing.Image)(resources.GetObject("PictureBoxDevicesClose.Image")));
			this.PictureBoxDevicesClose.InitialImage = ((System.Drawing.Image)(resources.GetObject("PictureBoxDevicesClose.InitialImage")));
			this.PictureBoxDevicesClose.Location = new System.Drawing.Point(136, 0);
			this.PictureBoxDevicesClose.Name = "PictureBoxDevicesClose";
			this.PictureBoxDevicesClose.Size = new System.Drawing.Size(23, 23);
			this.PictureBoxDevicesClose.TabIndex = 1;
			this.PictureBoxDevicesClose.TabStop = false;
			this.PictureBoxDevicesClose.Click += new System.EventHandler(this.PictureBoxDevicesClose_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(3, 5);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(51, 15);
			this.label1.TabIndex = 0;
			this.label1.Text = "Devices";
			// 
			// PanelDraw
			// 
			this.PanelDraw.BackColor = System.Drawing.Color.White;
			this.PanelDraw.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PanelDraw.Location = new System.Drawing.Point(0, 99);
			this.PanelDraw.Name = "PanelDraw";
			this.PanelDraw.Size = new System.Drawing.Size(848, 407);
			this.PanelDraw.TabIndex = 2;
			this.PanelDraw.Resize += new System.EventHandler(this.PanelDraw_Resize);
			// 
			// PanelMain
			// 
			this.PanelMain.Controls.Add(this.PanelDraw);
			this.PanelMain.Controls.Add(this.StatisticsBar);
			this.PanelMain.Controls.Add(this.StatusBar);
			this.PanelMain.Controls.Add(this.ToolBar);
			this.PanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PanelMain.Location = new System.Drawing.Point(164, 129);
			this.PanelMain.Name = "PanelMain";
			this.PanelMain.Size = new System.Drawing.Size(848, 506);
			this.PanelMain.TabIndex = 5;
			// 
			// StatisticsBar
			// 
			this.StatisticsBar.AutoSize = false;
			this.StatisticsBar.Dock = System.Windows.Forms.DockStyle.Top;
			this.StatisticsBar.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.StatisticsBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripStatisticsR,
            this.ToolStripStatisticsG,
            this.ToolStripStatisticsB});
			this.StatisticsBar.Location = new System.Drawing.Point(0, 69);
			this.StatisticsBar.Name = "StatisticsBar";
			this.StatisticsBar.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			this.StatisticsBar.ShowItemToolTips = true;
			this.StatisticsBar.Size = new System.Drawing.Size(848, 30);
			this.StatisticsBar.SizingGrip = false;
			this.StatisticsBar.TabIndex = 5;
			this.StatisticsBar.Text = "statusStrip2";
			// 
			// ToolStripStatisticsR
			// 
			this.ToolStripStatisticsR.AutoSize = false;
			this.ToolStripStatisticsR.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.ToolStripStatisticsR.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
			this.ToolStripStatisticsR.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.ToolStripStatisticsR.Name = "ToolStripStatisticsR";
			this.ToolStripStatisticsR.Size = new System.Drawing.Size(250, 25);
			this.ToolStripStatisticsR.Text = "R(Min,Max,Avg,SD) = (0,0,0,0)";
			this.ToolStripStatisticsR.ToolTipText = "Red Value Statistics";
			// 
			// ToolStripStatisticsG
			// 
			this.ToolStripStatisticsG.AutoSize = false;
			this.ToolStripStatisticsG.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.ToolStripStatisticsG.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
			this.ToolStripStatisticsG.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.ToolStripStatisticsG.Name = "ToolStripStatisticsG";
			this.ToolStripStatisticsG.Size = new System.Drawing.Size(250, 25);
			this.ToolStripStatisticsG.Text = "G(Min,Max,Avg,SD) = (0,0,0,0)";
			this.ToolStripStatisticsG.ToolTipText = "Green Value Statistics";
			// 
			// ToolStripStatisticsB
			// 
			this.ToolStripStatisticsB.AutoSize = false;
			this.ToolStripStatisticsB.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.ToolStripStatisticsB.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
			this.ToolStripStatisticsB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.ToolStripStatisticsB.Name = "ToolStripStatisticsB";
			this.ToolStripStatisticsB.Size = new System.Drawing.Size(250, 25);
			this.ToolStripStatisticsB.Text = "B(Min,Max,Avg,SD) = (0,0,0,0)";
			this.ToolStripStatisticsB.ToolTipText = "Blue Value Statistics";
			// 
			// StatusBar
			// 
			this.StatusBar.AutoSize = false;
			this.StatusBar.Dock = System.Windows.Forms.DockStyle.Top;
			this.StatusBar.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.StatusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripStatusCurPort_CurCh,
            this.ToolStripStatusPixel,
            this.ToolStripStatusValue,
            this.ToolStripCaptureFrameRate,
            this.ToolStripDisplayFrameRate,
            this.ToolStripStatusFrames,
            this.ToolStripStatusRatios});
			this.StatusBar.Location = new System.Drawing.Point(0, 39);
			this.StatusBar.Name = "StatusBar";
			this.StatusBar.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			this.StatusBar.ShowItemToolTips = true;
			this.StatusBar.Size = new System.Drawing.Size(848, 30);
			this.StatusBar.SizingGrip = false;
			this.StatusBar.TabIndex = 4;
			this.StatusBar.Text = "statusStrip1";
			// 
			// ToolStripStatusCurPort_CurCh
			// 
			this.ToolStripStatusCurPort_CurCh.AutoSize = false;
			this.ToolStripStatusCurPort_CurCh.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.ToolStripStatusCurPort_CurCh.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
			this.ToolStripStatusCurPort_CurCh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.ToolStripStatusCurPort_CurCh.Name = "ToolStripStatusCurPort_CurCh";
			this.ToolStripStatusCurPort_CurCh.Size = new System.Drawing.Size(80, 25);
			this.ToolStripStatusCurPort_CurCh.Text = "Port0, CH0";
			this.ToolStripStatusCurPort_CurCh.ToolTipText = "Status Host";
			// 
			// ToolStripStatusPixel
			// 
			this.ToolStripStatusPixel.AutoSize = false;
			this.ToolStripStatusPixel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.ToolStripStatusPixel.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
			this.ToolStripStatusPixel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.ToolStripStatusPixel.Name = "ToolStripStatusPixel";
			this.ToolStripStatusPixel.Size = new System.Drawing.Size(110, 25);
			this.ToolStripStatusPixel.Text = "p = (0,0)";
			this.ToolStripStatusPixel.ToolTipText = "Coordinate";
			// 
			// ToolStripStatusValue
			// 
			this.ToolStripStatusValue.AutoSize = false;
			this.ToolStripStatusValue.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.ToolStripStatusValue.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
			this.ToolStripStatusValue.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.ToolStripStatusValue.Name = "ToolStripStatusValue";
			this.ToolStripStatusValue.Size = new System.Drawing.Size(130, 25);
			this.ToolStripStatusValue.Text = "v = 0";
			this.ToolStripStatusValue.ToolTipText = "Pixel Value";
			// 
			// ToolStripCaptureFrameRate
			// 
			this.ToolStripCaptureFrameRate.AutoSize = false;
			this.ToolStripCaptureFrameRate.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.ToolStripCaptureFrameRate.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
			this.ToolStripCaptureFrameRate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.ToolStripCaptureFrameRate.Name = "ToolStripCaptureFrameRate";
			this.ToolStripCaptureFrameRate.Size = new System.Drawing.Size(160, 25);
			this.ToolStripCaptureFrameRate.Text = "capture rate = 0.0 fps";
			this.ToolStripCaptureFrameRate.ToolTipText = "Capture Frame Rate";
			// 
			// ToolStripStatusFrames
			// 
			this.ToolStripStatusFrames.AutoSize = false;
			this.ToolStripStatusFrames.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.ToolStripStatusFrames.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
			this.ToolStripStatusFrames.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.ToolStripStatusFrames.Name = "ToolStripStatusFrames";
			this.ToolStripStatusFrames.Size = new System.Drawing.Size(150, 25);
			this.ToolStripStatusFrames.Text = "total : 0 frames";
			this.ToolStripStatusFrames.ToolTipText = "Total Captured Frames";
			// 
			// ToolStripStatusRatios
			// 
			this.ToolStripStatusRatios.AutoSize = false;
			this.ToolStripStatusRatios.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.ToolStripStatusRatios.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
			this.ToolStripStatusRatios.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.ToolStripStatusRatios.Name = "ToolStripStatusRatios";
			this.ToolStripStatusRatios.Size = new System.Drawing.Size(150, 25);
			this.ToolStripStatusRatios.Text = "ratio = 1.00, 1.00";
			this.ToolStripStatusRatios.ToolTipText = "X Ratio and Y Ratio";
			// 
			// ToolBar
			// 
			this.ToolBar.ImageScalingSize = new System.Drawing.Size(32, 32);
			this.ToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolButtonContinueGrab,
            this.ToolButtonSnapShot,
            this.ToolButtonRecord,
            this.toolStripSeparator3,
            this.ToolButtonHideImage,
            this.toolStripSeparator1,
            this.ToolButtonFitSize,
            this.ToolButtonOriginalSize,
            this.ToolButtonZoomIn,
            this.ToolButtonZoomOut,
            this.toolStripSeparator2,
            this.ToolButtonFocusValue,
            this.ToolButtonFocusCross,
            this.ToolButtonHistogram,
            this.ToolButtonFourierTransform,
            this.ToolButtonHsiConversion});
			this.ToolBar.Location = new System.Drawing.Point(0, 0);
			this.ToolBar.Name = "ToolBar";
			this.ToolBar.Size = new System.Drawing.Size(848, 39);
			this.ToolBar.TabIndex = 3;
			this.ToolBar.Text = "toolStrip1";
			// 
			// ToolButtonContinueGrab
			// 
			this.ToolButtonContinueGrab.CheckOnClick = true;
			this.ToolButtonContinueGrab.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ToolButtonContinueGrab.Image = global::ViewCreatorPro.Properties.Resources.imagestartgrab;
			this.ToolButtonContinueGrab.ImageTransparentColor = System.Drawing.Color.Purple;
			this.ToolButtonContinueGrab.Name = "ToolButtonContinueGrab";
			this.ToolButtonContinueGrab.Size = new System.Drawing.Size(36, 36);
			this.ToolButtonContinueGrab.Text = "ContinueGrab";
			this.ToolButtonContinueGrab.Click += new System.EventHandler(this.ToolButtonContinueGrab_Click);
			// 
			// ToolButtonSnapShot
			// 
			this.ToolButtonSnapShot.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ToolButtonSnapShot.Image = global::ViewCreatorPro.Properties.Resources.ImageSnapShot;
			this.ToolButtonSnapShot.ImageTransparentColor = System.Drawing.Color.Purple;
			this.ToolButtonSnapShot.Name = "ToolButtonSnapShot";
			this.ToolButtonSnapShot.Size = new System.Drawing.Size(36, 36);
			this.ToolButtonSnapShot.Text = "SnapShot";
			this.ToolButtonSnapShot.Click += new System.EventHandler(this.ToolButtonSnapShot_Click);
			// 
			// ToolButtonRecord
			// 
			this.ToolButtonRecord.CheckOnClick = true;
			this.ToolButtonRecord.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ToolButtonRecord.Image = global::ViewCreatorPro.Properties.Resources.startrecord;
			this.ToolButtonRecord.ImageTransparentColor = System.Drawing.Color.Purple;
			this.ToolButtonRecord.Name = "ToolButtonRecord";
			this.ToolButtonRecord.Size = new System.Drawing.Size(36, 36);
			this.ToolButtonRecord.Text = "Record";
			this.ToolButtonRecord.Click += new System.EventHandler(this.ToolButtonRecord_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 39);
			// 
			// ToolButtonHideImage
			// 
			this.ToolButtonHideImage.CheckOnClick = true;
			this.ToolButtonHideImage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ToolButtonHideImage.Image = global::ViewCreatorPro.Properties.Resources.ImageHideImage;
			this.ToolButtonHideImage.ImageTransparentColor = System.Drawing.Color.Purple;
			this.ToolButtonHideImage.Name = "ToolButtonHideImage";
			this.ToolButtonHideImage.Size = new System.Drawing.Size(36, 36);
			this.ToolButtonHideImage.Text = "Hide/Show Image";
			this.ToolButtonHideImage.Click += new System.EventHandler(this.ToolButtonHideImage_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 39);
			// 
			// ToolButtonFitSize
			// 
			this.ToolButtonFitSize.CheckOnClick = true;
			this.ToolButtonFitSize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ToolButtonFitSize.Image = global::ViewCreatorPro.Properties.Resources.ImageFitSize;
			this.ToolButtonFitSize.ImageTransparentColor = System.Drawing.Color.Purple;
			this.ToolButtonFitSize.Name = "ToolButtonFitSize";
			this.ToolButtonFitSize.Size = new System.Drawing.Size(36, 36);
			this.ToolButtonFitSize.Text = "FitSize";
			this.ToolButtonFitSize.Click += new System.EventHandler(this.ToolButtonFitSize_Click);
			// 
			// ToolButtonOriginalSize
			// 
			this.ToolButtonOriginalSize.CheckOnClick = true;
			this.ToolButtonOriginalSize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ToolButtonOriginalSize.Image = global::ViewCreatorPro.Properties.Resources.ImageOriginalSize;
			this.ToolButtonOriginalSize.ImageTransparentColor = System.Drawing.Color.Purple;
			this.ToolButtonOriginalSize.Name = "ToolButtonOriginalSize";
			this.ToolButtonOriginalSize.Size = new System.Drawing.Size(36, 36);
			this.ToolButtonOriginalSize.Text = "OriginalSize";
			this.ToolButtonOriginalSize.Click += new System.EventHandler(this.ToolButtonOriginalSize_Click);
			// 
			// ToolButtonZoomIn
			// 
			this.ToolButtonZoomIn.CheckOnClick = true;
			this.ToolButtonZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ToolButtonZoomIn.Image = global::ViewCreatorPro.Properties.Resources.ImageZoomIn;
			this.ToolButtonZoomIn.ImageTransparentColor = System.Drawing.Color.Purple;
			this.ToolButtonZoomIn.Name = "ToolButtonZoomIn";
			this.ToolButtonZoomIn.Size = new System.Drawing.Size(36, 36);
			this.ToolButtonZoomIn.Text = "ZoomIn";
			this.ToolButtonZoomIn.Click += new System.EventHandler(this.ToolButtonZoomIn_Click);
			// 
			// ToolButtonZoomOut
			// 
			this.ToolButtonZoomOut.CheckOnClick = true;
			this.ToolButtonZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ToolButtonZoomOut.Image = global::ViewCreatorPro.Properties.Resources.ImageZoomOut;
			this.ToolButtonZoomOut.ImageTransparentColor = System.Drawing.Color.Purple;
			this.ToolButtonZoomOut.Name = "ToolButtonZoomOut";
			this.ToolButtonZoomOut.Size = new System.Drawing.Size(36, 36);
			this.ToolButtonZoomOut.Text = "ZoomOut";
			this.ToolButtonZoomOut.Click += new System.EventHandler(this.ToolButtonZoomOut_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 39);
			// 
			// ToolButtonFocusValue
			// 
			this.ToolButtonFocusValue.CheckOnClick = true;
			this.ToolButtonFocusValue.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ToolButtonFocusValue.Image = global::ViewCreatorPro.Properties.Resources.ImageFocusValue;
			this.ToolButtonFocusValue.ImageTransparentColor = System.Drawing.Color.Purple;
			this.ToolButtonFocusValue.Name = "ToolButtonFocusValue";
			this.ToolButtonFocusValue.Size = new System.Drawing.Size(36, 36);
			this.ToolButtonFocusValue.Text = "FocusValue";
			this.ToolButtonFocusValue.Click += new System.EventHandler(this.ToolButtonFocusValue_Click);
			// 
			// ToolButtonFocusCross
			// 
			this.ToolButtonFocusCross.CheckOnClick = true;
			this.ToolButtonFocusCross.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ToolButtonFocusCross.Image = global::ViewCreatorPro.Properties.Resources.imagefocuscross;
			this.ToolButtonFocusCross.ImageTransparentColor = System.Drawing.Color.Purple;
			this.ToolButtonFocusCross.Name = "ToolButtonFocusCross";
			this.ToolButtonFocusCross.Size = new System.Drawing.Size(36, 36);
			this.ToolButtonFocusCross.Text = "FocusCross";
			this.ToolButtonFocusCross.Click += new System.EventHandler(this.ToolButtonFocusCross_Click);
			// 
			// ToolButtonHistogram
			// 
			this.ToolButtonHistogram.CheckOnClick = true;
			this.ToolButtonHistogram.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ToolButtonHistogram.Image = ((System.Drawing.Image)(resources.GetObject("ToolButtonHistogram.Image")));
			this.ToolButtonHistogram.ImageTransparentColor = System.Drawing.Color.Purple;
			this.ToolButtonHistogram.Name = "ToolButtonHistogram";
			this.ToolButtonHistogram.Size = new System.Drawing.Size(36, 36);
			this.ToolButtonHistogram.Text = "Histogram";
			this.ToolButtonHistogram.ToolTipText = "Histogram";
			this.ToolButtonHistogram.Visible = false;
			this.ToolButtonHistogram.Click += new System.EventHandler(this.ToolButtonHistogram_Click);
			// 
			// ToolButtonFourierTransform
			// 
			this.ToolButtonFourierTransform.CheckOnClick = true;
			this.ToolButtonFourierTransform.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ToolButtonFourierTransform.Image = ((System.Drawing.Image)(resources.GetObject("ToolButtonFourierTransform.Image")));
			this.ToolButtonFourierTransform.ImageTransparentColor = System.Drawing.Color.Purple;
			this.ToolButtonFourierTransform.Name = "ToolButtonFourierTransform";
			this.ToolButtonFourierTransform.Size = new System.Drawing.Size(36, 36);
			this.ToolButtonFourierTransform.Text = "Fourier Transform";
			this.ToolButtonFourierTransform.ToolTipText = "Fourier Transform";
			this.ToolButtonFourierTransform.Visible = false;
			this.ToolButtonFourierTransform.Click += new System.EventHandler(this.ToolButtonFourierTransform_Click);
			// 
			// ToolButtonHsiConversion
			// 
			this.ToolButtonHsiConversion.CheckOnClick = true;
			this.ToolButtonHsiConversion.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ToolButtonHsiConversion.Image = ((System.Drawing.Image)(resources.GetObject("ToolButtonHsiConversion.Image")));
			this.ToolButtonHsiConversion.ImageTransparentColor = System.Drawing.Color.Purple;
			this.ToolButtonHsiConversion.Name = "ToolButtonHsiConversion";
			this.ToolButtonHsiConversion.Size = new System.Drawing.Size(36, 36);
			this.ToolButtonHsiConversion.Text = "HSI Conversion";
			this.ToolButtonHsiConversion.Visible = false;
			this.ToolButtonHsiConversion.Click += new System.EventHandler(this.ToolButtonHsiConversion_Click);
			// 
			// PanelAdjustmentBase
			// 
			this.PanelAdjustmentBase.BackColor = System.Drawing.SystemColors.Control;
			this.PanelAdjustmentBase.Controls.Add(this.PanelAdjustment);
			this.PanelAdjustmentBase.Controls.Add(this.PanelAdjustmentTitle);
			this.PanelAdjustmentBase.Dock = System.Windows.Forms.DockStyle.Top;
			this.PanelAdjustmentBase.Location = new System.Drawing.Point(0, 24);
			this.PanelAdjustmentBase.Name = "PanelAdjustmentBase";
			this.PanelAdjustmentBase.Size = new System.Drawing.Size(1012, 100);
			this.PanelAdjustmentBase.TabIndex = 6;
			// 
			// PanelAdjustment
			// 
			this.PanelAdjustment.BackColor = System.Drawing.Color.White;
			this.PanelAdjustment.Controls.Add(this.PanelResetAdjustments);
			this.PanelAdjustment.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PanelAdjustment.Location = new System.Drawing.Point(0, 23);
			this.PanelAdjustment.Name = "PanelAdjustment";
			this.PanelAdjustment.Size = new System.Drawing.Size(1012, 77);
			this.PanelAdjustment.TabIndex = 4;
			// 
			// PanelResetAdjustments
			// 
			this.PanelResetAdjustments.Controls.Add(this.ButtonAdjustmentReset);
			this.PanelResetAdjustments.Dock = System.Windows.Forms.DockStyle.Right;
			this.PanelResetAdjustments.Location = new System.Drawing.Point(948, 0);
			this.PanelResetAdjustments.Name = "PanelResetAdjustments";
			this.PanelResetAdjustments.Size = new System.Drawing.Size(64, 77);
			this.PanelResetAdjustments.TabIndex = 1;
			// 
			// ButtonAdjustmentReset
			// 
			this.ButtonAdjustmentReset.Location = new System.Drawing.Point(7, 19);
			this.ButtonAdjustmentReset.Name = "ButtonAdjustmentReset";
			this.ButtonAdjustmentReset.Size = new System.Drawing.Size(54, 42);
			this.ButtonAdjustmentReset.TabIndex = 0;
			this.ButtonAdjustmentReset.Text = "Default";
			this.ButtonAdjustmentReset.UseVisualStyleBackColor = true;
			this.ButtonAdjustmentReset.Click += new System.EventHandler(this.ButtonAdjustmentReset_Click);
			// 
			// PanelAdjustmentTitle
			// 
			this.PanelAdjustmentTitle.BackColor = System.Drawing.Color.Silver;
			this.PanelAdjustmentTitle.Controls.Add(this.PictureBoxAdjustmentClose);
			this.PanelAdjustmentTitle.Controls.Add(this.label2);
			this.PanelAdjustmentTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.PanelAdjustmentTitle.Location = new System.Drawing.Point(0, 0);
			this.PanelAdjustmentTitle.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.PanelAdjustmentTitle.Name = "PanelAdjustmentTitle";
			this.PanelAdjustmentTitle.Size = new System.Drawing.Size(1012, 23);
			this.PanelAdjustmentTitle.TabIndex = 3;
			// 
			// PictureBoxAdjustmentClose
			// 
			this.PictureBoxAdjustmentClose.Dock = System.Windows.Forms.DockStyle.Right;
			this.PictureBoxAdjustmentClose.ErrorImage = ((System.Drawing.Image)(resources.GetObject("PictureBoxAdjustmentClose.ErrorImage")));
			this.PictureBoxAdjustmentClose.Image = ((System.Drawing.Image)(resources.GetObject("PictureBoxAdjustmentClose.Image")));
			this.PictureBoxAdjustmentClose.InitialImage = ((System.Drawing.Image)(resources.GetObject("PictureBoxAdjustmentClose.InitialImage")));
			this.PictureBoxAdjustmentClose.Location = new System.Drawing.Point(989, 0);
			this.PictureBoxAdjustmentClose.Name = "PictureBoxAdjustmentClose";
			this.PictureBoxAdjustmentClose.Size = new System.Drawing.Size(23, 23);
			this.PictureBoxAdjustmentClose.TabIndex = 1;
			this.PictureBoxAdjustmentClose.TabStop = false;
			this.PictureBoxAdjustmentClose.Click += new System.EventHandler(this.PictureBoxAdjustmentClose_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label2.Location = new System.Drawing.Point(3, 5);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(69, 15);
			this.label2.TabIndex = 0;
			this.label2.Text = "Adjustment";
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(0, 124);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(1012, 5);
			this.splitter1.TabIndex = 7;
			this.splitter1.TabStop = false;
			// 
			// splitter2
			// 
			this.splitter2.Location = new System.Drawing.Point(159, 129);
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new System.Drawing.Size(5, 506);
			this.splitter2.TabIndex = 8;
			this.splitter2.TabStop = false;
			// 
			// TimerDraw
			// 
			this.TimerDraw.Tick += new System.EventHandler(this.TimerDraw_Tick);
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.saveFileDialog_FileOk);
			// 
			// openFileDialog
			// 
			this.openFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.openFileDialog_FileOk);
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1012, 635);
			this.Controls.Add(this.PanelMain);
			this.Controls.Add(this.splitter2);
			this.Controls.Add(this.PanelDevice);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.PanelAdjustmentBase);
			this.Controls.Add(this.MainMenu);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.MainMenu;
			this.Name = "MainForm";
			this.Tag = "";
			this.Text = "ViewCreatorPro";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.MainMenu.ResumeLayout(false);
			this.MainMenu.PerformLayout();
			this.PanelDevice.ResumeLayout(false);
			this.PanelDeviceTitle.ResumeLayout(false);
			this.PanelDeviceTitle.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.PictureBoxDevicesClose)).EndInit();
			this.PanelMain.ResumeLayout(false);
			this.PanelMain.PerformLayout();
			this.StatisticsBar.ResumeLayout(false);
			this.StatisticsBar.PerformLayout();
			this.StatusBar.ResumeLayout(false);
			this.StatusBar.PerformLayout();
			this.ToolBar.ResumeLayout(false);
			this.ToolBar.PerformLayout();
			this.PanelAdjustmentBase.ResumeLayout(false);
			this.PanelAdjustment.ResumeLayout(false);
			this.PanelResetAdjustments.ResumeLayout(false);
			this.PanelAdjustmentTitle.ResumeLayout(false);
			this.PanelAdjustmentTitle.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.PictureBoxAdjustmentClose)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
