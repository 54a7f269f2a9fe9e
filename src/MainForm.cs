/*
 * Declares the state of the application's main window as one part of a partial class: numeric
 * codes and limits, the device array and current device, thread and wait-handle fields, arrays of
 * per-port and per-channel panels, scroll bars and adjustment controls, references to the analysis
 * windows, and the menu, tool bar and status bar controls. No method bodies appear here. Every
 * instance field without an initializer starts as null, zero or false, and each array must be
 * created before any element is read. Static fields are shared by all MainForm instances. The one
 * external call declared is the Win32 SendMessage import at the end.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.VisualBasic.Devices;

namespace ViewCreatorPro
{
    /// <summary>
    /// MainForm の概要の説明です。
    /// </summary>
    public partial class MainForm : System.Windows.Forms.Form
    {
        #region 本体コードからの移植

        // グラブ形式（DisPlay()メソッド用）
        private const int DirectShow_SingleChannel = 1024; // DirectShowグラブ・複数チャネル非対応
        /// <summary>
        /// The grab-mode codes 1024, 1028 and 1026 are compared by value, so each must stay
        /// distinct from the others and from any other code passed in the same place. Mono's
        /// Windows Forms takes 0x401 (1025) for a message of its own, so that code is not used.
        /// </summary>
        private const int DirectShow_MultiChannel = 1028;  // DirectShowグラブ・複数チャネルモード
        /// <summary>
        /// A private const is fixed at compile time. Because 1026 sits between 1024 and 1028, a new
        /// grab-mode code must be checked against all three values and against 1025.
        /// </summary>
        private const int WDM_RTV_DrawChannel = 1026;      // リアルタイムビデオチャネルからグラブ

        /// <summary>
        /// Public constants are copied into every assembly compiled against them. Changing
        /// GET_STAT_RATE or any constant below therefore means rebuilding those assemblies as well,
        /// not only this one.
        /// </summary>
        public const int GET_STAT_RATE = 30;
        public const int BLANK_PIXEL = 2;
        /// <summary>
        /// MAX_DEVICES is a compile-time int of 8. Code that uses it as an array length or loop
        /// bound picks up a new value only when it is recompiled.
        /// </summary>
        public const int MAX_DEVICES = 8;
        public const int MAX_PORT_FRAME_BOX = 16;
        public const int MAX_ADJUSTMENTS = 10;

        /// <summary>
        /// The program's version, shown with the device information.
        /// </summary>
        public static string v_informationversion = System.Windows.Forms.Application.ProductVersion;

        // selnode定数（TreeViewDeviceで選択しているノード：システム／デバイス／ポート／チャネル）
        public const int SEL_LOCAL_NODE = 0;
        /// <summary>
        /// The node codes rise with depth in the tree, from 0 for the system node to 3 for a
        /// channel. They are plain values, not bit flags, so a selection is matched by equality and
        /// codes cannot be combined.
        /// </summary>
        public const int SEL_DEVICE_NODE = 1;
        public const int SEL_PORT_NODE = 2;
        public const int SEL_CHANNEL_NODE = 3;

        // 描画用カウンタ
        public uint g_nDrawCount;

        /// <summary>
        /// DeviceCount is private and starts at 0 until assigned. The compiler does not tie it to
        /// the length of the device array.
        /// </summary>
        private int DeviceCount;

        // カレントデバイス
        private ViewDevice[] device;
        /// <summary>
        /// CurrentDevice is a public reference and is null until assigned. Any code that reads it
        /// before a device is chosen has to allow for null.
        /// </summary>
        public ViewDevice CurrentDevice;

        // マルチスレッド
        private Thread mythread;
        /// <summary>
        /// A WaitHandle array is the form that WaitHandle.WaitAny and WaitHandle.WaitAll accept.
        /// Both methods reject arrays holding more than 64 handles.
        /// </summary>
        private WaitHandle[] WaitEventHandle;
        /// <summary>
        /// A ManualResetEvent stays signaled after Set until Reset is called, so it releases every
        /// waiting thread, not just one. A thread that waits on it in a loop must Reset it, or the
        /// next wait returns at once.
        /// </summary>
        private ManualResetEvent Main_Event;
        /// <summary>
        /// Keyboard from Microsoft.VisualBasic.Devices reports the current state of the modifier
        /// keys, such as ShiftKeyDown and CtrlKeyDown, each time its properties are read.
        /// </summary>
        private Keyboard CurrentKey;

        // ***************************************************************************
        // 以下、2011/05/02に本体コードからの移植
        // （元の変数の最後が、"_Delegate"だったものは、"Delegate"に変更して移植した）
        // ***************************************************************************

        // ***************************************************************************
        // フォーム変数
        // ***************************************************************************

        // フォーム一覧
        public static FocusValueAll FormFocusValueAll;

        // メインフォームハンドル
        public static System.IntPtr MainformHandle;

        // ***************************************************************************
        // 共通コントロール変数
        // ***************************************************************************

        /// <summary>PanelDrawの透明パネル</summary>
        public System.Windows.Forms.Panel[,] Transparent;

        /// <summary>PanelDrawのポートフレームボックス</summary>
        public System.Windows.Forms.Panel[] PortFrameBox;

        /// <summary>PanelDrawのチャネルフレームボックス</summary>
        public System.Windows.Forms.Panel[,] ChannelFrameBox;

        /// <summary>PanelDrawの矩形</summary>
        public System.Windows.Forms.Panel[,,] Rec;

        /// <summary>PanelDrawのクロス</summary>
        public System.Windows.Forms.Panel[,,] Cross;

        // スクロールバー
        private System.Windows.Forms.VScrollBar[,] VScro;
        /// <summary>
        /// HScro, like VScro, is a rectangular two-dimensional array indexed as [i, j]. Every row
        /// has the same length, fixed when the array is created.
        /// </summary>
        private System.Windows.Forms.HScrollBar[,] HScro;

        // ズーム状態
        private Zoom_State[,] ZoomState;

        // 色調設定コントロール
        public System.Windows.Forms.Panel[] PanelAdjustmentElement;
        public System.Windows.Forms.Label[] LabelAdjustmentElement;
        /// <summary>
        /// TrackBar.Value must stay within Minimum and Maximum. Assigning a value outside that
        /// range throws ArgumentOutOfRangeException, so any value taken from elsewhere needs
        /// clamping first.
        /// </summary>
        public System.Windows.Forms.TrackBar[] TrackBarAdjustmentElement;
        /// <summary>
        /// TextBox.Text is a string, so a typed value has to be parsed, and a failed parse handled,
        /// before it can go to a track bar.
        /// </summary>
        public System.Windows.Forms.TextBox[] TextBoxAdjustmentElement;

        // ***************************************************************************
        // グローバル変数
        // ***************************************************************************

        // イメージファイル保存用選択ノード
        public int selnode;
        /// <summary>
        /// IfSaveFileOK and IfOpenFileOK are public bools that start false.
        /// </summary>
        public bool IfSaveFileOK;

        // イメージファイル読み込み用選択ノード
        public bool IfOpenFileOK;

        /// <summary>
        /// Cur_PortCount and Cur_ChannelCount are private ints starting at 0. Nothing in their
        /// declarations bounds them by MAX_PORT_FRAME_BOX or by any array length.
        /// </summary>
        private int Cur_PortCount;
        private int Cur_ChannelCount;

        // adjustmentで選択している依存項目(Port番号で)
        public int Para_Depend_Port;

        // adjustmentで選択している依存項目(Channel番号で)
        public int Para_Depend_Channel;

        // レンズ中心位置の設定用
        private bool ImageDragging;
        /// <summary>
        /// ImageDragging and ImageMoving start false. ImageDragRect starts as an empty Rectangle,
        /// with X, Y, Width and Height all 0.
        /// </summary>
        private bool ImageMoving;
        private System.Drawing.Rectangle ImageDragRect;

        // フォーカス値
        private System.IntPtr FocusValueLineAddress;
        /// <summary>
        /// FocusValueLine is an array of non-generic ArrayList, so each list holds object values.
        /// Stored numbers are boxed and must be cast back to their exact type when read, and each
        /// list in the array is null until it is created.
        /// </summary>
        private System.Collections.ArrayList[] FocusValueLine;
        /// <summary>
        /// FocusValueLineYPosition and the two cross positions below are ints that start at 0.
        /// </summary>
        private int FocusValueLineYPosition;
        private int FocusCrossYPosition;
        private int FocusCrossXPosition;
        /// <summary>
        /// Clock is a double and starts at 0.0.
        /// </summary>
        private double Clock;

        // チャネル画像表示判断用
        public bool[] SelectedChannel;

        // 映像表示用
        private System.Threading.Thread DisplayThread;
        /// <summary>
        /// DisplayEventHandle and DisplayEvent have the same types as WaitEventHandle and
        /// Main_Event. This gives DisplayThread its own handle array and manual-reset event, so it
        /// can be signaled apart from mythread.
        /// </summary>
        private System.Threading.WaitHandle[] DisplayEventHandle;
        private System.Threading.ManualResetEvent DisplayEvent;

        // ***************************************************************************
        // ヒストグラマ用変数
        // ***************************************************************************

        // フォーム数
        public static HistogramAll FormHistogramAll;

        // ヒストグラム表示用配列
        private System.Collections.ArrayList[] HistogramData;

        // ヒストグラム表示座標
        private int HistogramYPosition;

        // ***************************************************************************
        // HSI変換変数
        // ***************************************************************************

        // フォーム数
        public static HsiConversionAll FormHsiConversionAll;

        // HSI変換表示用配列
        private System.Collections.ArrayList[] HsiConversionLine;

        // HSI変換表示座標
        private int HsiConversionLineYPosition;

        // ***************************************************************************
        // フーリエ変換画面用変数
        // ***************************************************************************

        // フォーム数
        public static FFTDisplay FormFFTDisplay;

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The menu bar, tree, panels and buttons that follow hold designer-created controls. All
        /// are null until the form's components are initialized.
        /// </summary>
        private System.Windows.Forms.MenuStrip MainMenu;

        // 左ペイン：デバイス／ポートツリー
        private System.Windows.Forms.Panel PanelDevice;
        /// <summary>
        /// TreeViewDevice is public, unlike most controls here, so code outside MainForm can read
        /// its nodes and selection.
        /// </summary>
        public System.Windows.Forms.TreeView TreeViewDevice;
        private System.Windows.Forms.Panel PanelDeviceTitle;
        private System.Windows.Forms.PictureBox PictureBoxDevicesClose;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel PanelDraw;
        private System.Windows.Forms.Panel PanelMain;

        // 右ペイン：（各PortFrameBox）Timingパラメータ／Adjustment（色調整など）
        private System.Windows.Forms.Panel PanelAdjustmentBase;
        private System.Windows.Forms.Panel PanelAdjustmentTitle;
        private System.Windows.Forms.PictureBox PictureBoxAdjustmentClose;
        private System.Windows.Forms.Label label2;

        // ツールバー
        private System.Windows.Forms.ToolStrip ToolBar;
        private System.Windows.Forms.ToolStripButton ToolButtonContinueGrab;
        private System.Windows.Forms.ToolStripButton ToolButtonSnapShot;
        /// <summary>
        /// Windows Forms controls such as this StatusStrip may be changed only on the thread that
        /// created them. A worker thread has to go through Invoke or BeginInvoke to update them.
        /// </summary>
        private System.Windows.Forms.StatusStrip StatusBar;
        private System.Windows.Forms.Panel PanelAdjustment;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Splitter splitter2;
        private System.Windows.Forms.Button ButtonAdjustmentReset;
        /// <summary>
        /// exToolStripMenuItem derives from ToolStripMenuItem and adds no members, so it behaves
        /// exactly like its base. Every menu item field below is declared with it, which means a
        /// plain ToolStripMenuItem cannot be assigned to them. Outside this class it is named
        /// MainForm.exToolStripMenuItem.
        /// </summary>
        public class exToolStripMenuItem : System.Windows.Forms.ToolStripMenuItem
        {
        }

        private exToolStripMenuItem fileToolStripMenuItem;
        private exToolStripMenuItem viewToolStripMenuItem;
        private exToolStripMenuItem MenuItemDevice;
        private exToolStripMenuItem MenuItemAdjustment;
        private exToolStripMenuItem MenuItemVideoFormat;
        private exToolStripMenuItem MenuItemNTSC;
        private exToolStripMenuItem MenuItemPAL;
        private exToolStripMenuItem MenuItemColorFormat;
        private exToolStripMenuItem MenuItemImageSize;
        private exToolStripMenuItem MenuItemFull;
        private exToolStripMenuItem MenuItemCif;
        private exToolStripMenuItem MenuItemQcif;
        private exToolStripMenuItem toolToolStripMenuItem;
        private exToolStripMenuItem gPIOToolStripMenuItem;
        private exToolStripMenuItem eEPROMToolStripMenuItem;
        private exToolStripMenuItem softwareTriggerToolStripMenuItem;
        private exToolStripMenuItem helpToolStripMenuItem;
        private exToolStripMenuItem MenuItemGray;
        private exToolStripMenuItem MenuItemRGB32;
        private exToolStripMenuItem MenuItemRGB24;
        private exToolStripMenuItem MenuItemRGB16;
        private exToolStripMenuItem MenuItemRGB15;
        private exToolStripMenuItem MenuItemYUY2;
        /// <summary>
        /// A System.Windows.Forms.Timer raises Tick on the UI thread through the message loop. A
        /// Tick handler may update controls directly, but a slow handler delays every other window
        /// message.
        /// </summary>
        private System.Windows.Forms.Timer TimerDraw;
        private System.Windows.Forms.ToolStripButton ToolButtonRecord;
        /// <summary>
        /// SaveFileDialog.ShowDialog returns DialogResult.OK only when a file name is confirmed.
        /// FileName is meaningful only after that result.
        /// </summary>
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        public System.Windows.Forms.ToolStripButton ToolButtonFocusValue;
        private System.Windows.Forms.ToolStripButton ToolButtonFitSize;
        private System.Windows.Forms.ToolStripButton ToolButtonOriginalSize;
        private System.Windows.Forms.ToolStripButton ToolButtonZoomIn;
        private System.Windows.Forms.ToolStripButton ToolButtonZoomOut;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripStatusLabel ToolStripStatusPixel;
        private System.Windows.Forms.ToolStripStatusLabel ToolStripStatusValue;
        private System.Windows.Forms.ToolStripStatusLabel ToolStripCaptureFrameRate;
        private System.Windows.Forms.ToolStripStatusLabel ToolStripStatusRatios;
        private System.Windows.Forms.ToolStripButton ToolButtonFocusCross;
        private System.Windows.Forms.ToolStripStatusLabel ToolStripStatusCurPort_CurCh;
        private System.Windows.Forms.Panel PanelResetAdjustments;
        private System.Windows.Forms.ImageList imageListDeivces;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton ToolButtonHideImage;
        private exToolStripMenuItem openImageToolStripMenuItem;
        private exToolStripMenuItem saveImageToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private exToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private exToolStripMenuItem MenuItemSelectChannelEnable;
        private exToolStripMenuItem MenuItemAboutViewCreatorPro;
        private exToolStripMenuItem MenuItemAboutDevice;
        private exToolStripMenuItem MenuItemYUV8;
        private exToolStripMenuItem MenuItemYU10;
        private exToolStripMenuItem MenuItemBGR30;

        // ***************************************************************************
        // Motion1000 Start（デジタル映像ビルダ 入門編（EDVA））
        // ***************************************************************************
        private exToolStripMenuItem MenuItemRGB;
        /// <summary>
        /// The field names spell out an input, resolution and frame rate. Nothing in these
        /// declarations ties a field to any device mode value, so a name alone does not show what
        /// the item selects.
        /// </summary>
        private exToolStripMenuItem MenuItemYPbPr;
        private exToolStripMenuItem MenuItemHDMI;
        private exToolStripMenuItem MenuItemRGB_VGA_60fps;
        private exToolStripMenuItem MenuItemRGB_SVGA_60fps;
        private exToolStripMenuItem MenuItemRGB_XGA_60fps;
        private exToolStripMenuItem MenuItemRGB_SXGA_60fps;
        private exToolStripMenuItem MenuItemYPbPr_525i_30fps;
        private exToolStripMenuItem MenuItemYPbPr_625i_25fps;
        private exToolStripMenuItem MenuItemYPbPr_525p_60fps;
        private exToolStripMenuItem MenuItemYPbPr_625p_50fps;
        private exToolStripMenuItem MenuItemYPbPr_720p_30fps;
        private exToolStripMenuItem MenuItemYPbPr_720p_50fps;
        private exToolStripMenuItem MenuItemYPbPr_720p_60fps;
        private exToolStripMenuItem MenuItemYPbPr_1080i_25fps;
        private exToolStripMenuItem MenuItemYPbPr_1080i_30fps;
        private exToolStripMenuItem MenuItemYPbPr_1080p_50fps;
        private exToolStripMenuItem MenuItemYPbPr_1080p_60fps;
        private exToolStripMenuItem MenuItemHDMI_720p_50fps_YCRCB_IN;
        private exToolStripMenuItem MenuItemHDMI_720p_60fps_YCRCB_IN;
        private exToolStripMenuItem MenuItemHDMI_1080i_25fps_YCRCB_IN;
        private exToolStripMenuItem MenuItemHDMI_1080i_30fps_YCRCB_IN;
        private exToolStripMenuItem MenuItemHDMI_1080p_25fps_YCRCB_IN;
        private exToolStripMenuItem MenuItemHDMI_1080p_30fps_YCRCB_IN;
        private exToolStripMenuItem MenuItemHDMI_1080p_50fps_YCRCB_IN;
        private exToolStripMenuItem MenuItemHDMI_1080p_60fps_YCRCB_IN;
        private exToolStripMenuItem MenuItemHDMI_VGA_60fps;
        private exToolStripMenuItem MenuItemHDMI_SVGA_60fps;
        private exToolStripMenuItem MenuItemHDMI_XGA_60fps;
        private exToolStripMenuItem MenuItemHDMI_SXGA_60fps;
        private exToolStripMenuItem MenuItemHDMI_UXGA_60fps;
        private exToolStripMenuItem ToolStripMenuItem_DIO;
        private exToolStripMenuItem ToolStripMenuItem_TriggerIO;
        private exToolStripMenuItem MenuItemCropping;
        private exToolStripMenuItem MenuItemHDMI_720p_50fps_RGB_IN;
        private exToolStripMenuItem MenuItemHDMI_720p_60fps_RGB_IN;
        private exToolStripMenuItem MenuItemHDMI_1080i_25fps_RGB_IN;
        private exToolStripMenuItem MenuItemHDMI_1080i_30fps_RGB_IN;
        private exToolStripMenuItem MenuItemHDMI_1080p_25fps_RGB_IN;
        private exToolStripMenuItem MenuItemHDMI_1080p_30fps_RGB_IN;
        private exToolStripMenuItem MenuItemHDMI_1080p_50fps_RGB_IN;
        private exToolStripMenuItem MenuItemHDMI_1080p_60fps_RGB_IN;
        private exToolStripMenuItem ToolStripMenuItem_EDID;
        /// <summary>
        /// A ToolStripStatusLabel holds only text. Frame counts and rates shown in these labels
        /// have to be formatted into Text.
        /// </summary>
        private System.Windows.Forms.ToolStripStatusLabel ToolStripStatusFrames;
        private System.Windows.Forms.ToolStripStatusLabel ToolStripDisplayFrameRate;
        private exToolStripMenuItem MenuItemHDMI_1080p_24fps_YCRCB_IN;
        private exToolStripMenuItem MenuItemHDMI_1080p_48fps_YCRCB_IN;
        private exToolStripMenuItem MenuItemHDMI_WXGA_60fps_YCRCB_IN;
        private exToolStripMenuItem MenuItemHDMI_1200p_50fps_YCRCB_IN;
        private exToolStripMenuItem MenuItemHDMI_1200p_60fps_YCRCB_IN;
        private exToolStripMenuItem MenuItemHDMI_1080p_24fps_RGB_IN;
        private exToolStripMenuItem MenuItemHDMI_1080p_48fps_RGB_IN;
        private exToolStripMenuItem MenuItemHDMI_WXGA_60fps_RGB_IN;
        // ***************************************************************************
        // Motion1000 End
        // ***************************************************************************
        private System.Windows.Forms.StatusStrip StatisticsBar;
        /// <summary>
        /// The R, G and B statistics labels are declared next to StatisticsBar, a second
        /// StatusStrip field alongside StatusBar.
        /// </summary>
        private System.Windows.Forms.ToolStripStatusLabel ToolStripStatisticsR;
        private System.Windows.Forms.ToolStripStatusLabel ToolStripStatisticsG;
        private exToolStripMenuItem MenuItemHDMI_1200p_50fps_RGB_IN;
        private exToolStripMenuItem MenuItemHDMI_1200p_60fps_RGB_IN;
        private exToolStripMenuItem MenuItemHDMI_525i_30fps_YCRCB_IN;
        private exToolStripMenuItem MenuItemHDMI_625i_25fps_YCRCB_IN;
        private exToolStripMenuItem MenuItemHDMI_525i_30fps_RGB_IN;
        private exToolStripMenuItem MenuItemHDMI_625i_25fps_RGB_IN;
        private System.Windows.Forms.ToolStripStatusLabel ToolStripStatisticsB;
        /// <summary>
        /// ToolButtonHistogram, ToolButtonFourierTransform and ToolButtonHsiConversion are public,
        /// unlike most tool buttons here, so code outside MainForm can read or change their state.
        /// </summary>
        public System.Windows.Forms.ToolStripButton ToolButtonHistogram;
        public System.Windows.Forms.ToolStripButton ToolButtonFourierTransform;
        public System.Windows.Forms.ToolStripButton ToolButtonHsiConversion;
        private exToolStripMenuItem MenuItemRGB_UXGA_60fps;
        private exToolStripMenuItem MenuItemRGB_WXGA_60fps;
        private exToolStripMenuItem MenuItemRGB_WSXGA_60fps;
        private exToolStripMenuItem MenuItemHDMI_WXGA_30fps_RGB_IN;
        private exToolStripMenuItem MenuItemHDMI_WSXGA_25fps_RGB_IN;

        #region Windows API

        /// <summary>
        /// Win32 SendMessage is synchronous. It returns only after the target window's procedure
        /// has handled the message. When called from a thread other than the window's, it blocks
        /// until that window's thread processes the message. The meaning of the returned int
        /// depends on the message sent. Being private, it can be called only from MainForm.
        /// </summary>
        [DllImport("User32.dll")]
        private static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        #endregion Windows API

        #endregion 本体コードからの移植
    }
}
