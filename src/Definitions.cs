using System;

namespace ViewCreatorPro
{
    /// <summary>Zoom mode of a view.</summary>
    public enum Zoom_State
    {
        OriginalSize,
        FitToWindow,
        ZoomIn,
        ZoomOut
    }

    /// <summary>Sizes shared by MainForm's tables.</summary>
    public enum DEVICE
    {
        MAX_DEV = MainForm.MAX_DEVICES + 1,                 // the Local device plus up to 8 cards
        MAX_VIEW = ViewDevice.MAX_CHANNEL_PER_PORT,
        SCROLLBAR_SIDE = 17,
        WDM_RTV = ViewDevice.DEVICE_TYPE_RTV_WDM
    }

    /// <summary>A device type that no card reports, for which the analysis tools stay closed.</summary>
    public enum DevType
    {
        Hdv62Demo = 4
    }

    /// <summary>Second index of v_StatisticsR/G/B, and the first YUV colour format.</summary>
    public enum ImageInfo
    {
        IMAGE_AVG = 0,
        IMAGE_MAX = 1,
        IMAGE_MIN = 2,
        MEDIASUBTYPE_YVYU = ViewDevice.COLOR_FORMAT_YUY2
    }

    /// <summary>The first colour (non-grey) format code.</summary>
    public enum eImageRGBMode
    {
        RGB16 = ViewDevice.COLOR_FORMAT_RGB24
    }

    public enum PortNumberOfDevice
    {
        Four = ViewDevice.MAX_PORT_PER_CARD
    }

    public enum ChannelNumberOfPort
    {
        Max = ViewDevice.MAX_CHANNEL_PER_PORT
    }

    /// <summary>Video standard and size codes, as ViewDevice.VIDEO_FORMAT_NTSC/PAL plus 2 (CIF) or 4 (QCIF).</summary>
    public static class VideoFormat
    {
        public const Int16 NTSC = ViewDevice.VIDEO_FORMAT_NTSC;
        public const Int16 PAL = ViewDevice.VIDEO_FORMAT_PAL;
        public const Int16 NTSC_4CIF = NTSC + 2;
        public const Int16 PAL_4CIF = PAL + 2;
        public const Int16 NTSC_QVGA = NTSC + 4;
        public const Int16 PAL_QVGA = PAL + 4;
    }

    /// <summary>Colour format codes, the values of ViewDevice.COLOR_FORMAT_* under the names the devices use.</summary>
    public static class ColorFormat
    {
        public const Int16 Gray8 = ViewDevice.COLOR_FORMAT_GRAY;
        public const Int16 Y8 = ViewDevice.COLOR_FORMAT_GRAY;
        public const Int16 RGB24 = ViewDevice.COLOR_FORMAT_RGB24;
        public const Int16 BGR24 = ViewDevice.COLOR_FORMAT_RGB24;
        public const Int16 RGB565_BGR_Order = ViewDevice.COLOR_FORMAT_RGB24;
        public const Int16 RGB565 = ViewDevice.COLOR_FORMAT_RGB565;
        public const Int16 RGB565_RGB_Order = ViewDevice.COLOR_FORMAT_RGB565;
        public const Int16 RGB555 = ViewDevice.COLOR_FORMAT_RGB555;
        public const Int16 RGB555_RGB_Order = ViewDevice.COLOR_FORMAT_RGB555;
        public const Int16 RGB32 = ViewDevice.COLOR_FORMAT_RGB32;
        public const Int16 RGB10 = ViewDevice.COLOR_FORMAT_BGR30;
        public const Int16 RGB555_BGR_Order = ViewDevice.COLOR_FORMAT_BGR30;
        public const Int16 YUY2 = ViewDevice.COLOR_FORMAT_YUY2;
        public const Int16 UYVY = ViewDevice.COLOR_FORMAT_YUY2;
        public const Int16 YUV444_8 = ViewDevice.COLOR_FORMAT_YUV8;
        public const Int16 BGR32 = ViewDevice.COLOR_FORMAT_YUV8;
        public const Int16 YUV444_10 = ViewDevice.COLOR_FORMAT_YU10;
    }

    /// <summary>Return codes of HDV62_DS, the DirectShow codes that ViewDevice_DS.GetErrorMessage describes.</summary>
    public enum ERROR_CODE
    {
        SUCCESS = 0,
        ADD_SAMPLEGRABBERFILTER_FAIL = -11104,
        BUILD_VIDEO_GRAPH_FAIL = -11105,
        SET_CROSSBAR_FAIL = -11107,
        PREVIEW_FAIL = -11109,
        STOP_PREVIEW_FAIL = -11110,
        CHANNEL_ADJUST_FAIL = -11111,
        SET_CHANNEL_FORMAT_IS_NOT_SUPPORTED = -11113,
        SET_CAPTUREPIN_PARA_FAIL = -11103,
        HAVE_NOT_INITIALIZE_DEVICE = -11201,
        DID_NOT_PRE_INITIALIZE = -11202,
        DID_NOT_PREVIEW = -11203
    }

    /// <summary>HDV62 colour formats with a standard media subtype (the ViewDevice.COLOR_FORMAT_* codes).</summary>
    public enum COLOR_FORMAT
    {
        VIDEOINFO_MONOCHROME = ViewDevice.COLOR_FORMAT_GRAY,
        VIDEOINFO_RGB = ViewDevice.COLOR_FORMAT_RGB24,
        VIDEOINFO_RGB565 = ViewDevice.COLOR_FORMAT_RGB565,
        VIDEOINFO_RGB555 = ViewDevice.COLOR_FORMAT_RGB555,
        VIDEOINFO_ARGB = ViewDevice.COLOR_FORMAT_RGB32,
        VIDEOINFO_YUV422 = ViewDevice.COLOR_FORMAT_YUY2,
        VIDEOINFO_RGB10 = ViewDevice.COLOR_FORMAT_BGR30,
        VIDEOINFO_Y8 = ViewDevice.COLOR_FORMAT_YUV8,
        VIDEOINFO_Y10 = ViewDevice.COLOR_FORMAT_YU10
    }

    /// <summary>HDV62 colour formats with the card's own media subtypes.</summary>
    public enum FENVEVIA_COLOR_FORMAT
    {
        RGB10_BGR30 = ViewDevice.COLOR_FORMAT_BGR30,
        YUV8_YUVS = ViewDevice.COLOR_FORMAT_YUV8,
        YUV10_Y210 = ViewDevice.COLOR_FORMAT_YU10
    }

    /// <summary>HDV62 adjustments, in the order HDV62_DS adds them.</summary>
    public enum ADJUSTMENT_ITEM
    {
        IDS_Contrast = 0,
        IDS_Hue = 1,
        IDS_Saturation = 2,
        IDS_H_Delay = 3
    }

    /// <summary>HDV62 inputs, the values of v_Hdv62Channel: RGB, YPbPr and HDMI.</summary>
    public enum CHANNEL
    {
        CHANNEL_SDI = 0,
        CHANNEL_SD = 1,
        CHANNEL_VGA = 2
    }

    /// <summary>Window places and sizes kept in the registry.</summary>
    public struct WindowsInfo
    {
        public int left, top, width, height, maximize, minimize;
        public int DevicesWidth, DevicesVisible, AdjustmentsHeight, AdjustmentsVisible;
        public int FocusValueAllLeft, FocusValueAllTop, FocusValueAllWidth, FocusValueAllHeight;
        public int FocusValuePartLeft, FocusValuePartTop, FocusValuePartWidth, FocusValuePartHeight;
        public int FocusValueDifferenceLeft, FocusValueDifferenceTop, FocusValueDifferenceWidth, FocusValueDifferenceHeight;
        public int HistogramAllLeft, HistogramAllTop, HistogramAllWidth, HistogramAllHeight;
        public int HsiConversionAllLeft, HsiConversionAllTop, HsiConversionAllWidth, HsiConversionAllHeight;
        public int HsiConversionPartLeft, HsiConversionPartTop, HsiConversionPartWidth, HsiConversionPartHeight;
    }
}
