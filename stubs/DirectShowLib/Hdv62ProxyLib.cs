// Stand-in for the HDV62 card's proxy interop library (Hdv62ProxyLib): the codec enums, media
// subtypes and custom interfaces of the card's capture filter, as the program uses them.
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Hdv62ProxyLib
{
    /// <summary>
    /// Only declarations: the enums name the card's format and channel numbers, the three GUIDs
    /// name media subtypes, and the interface members return int status codes and hand read values
    /// back through ref parameters, with nothing here to implement them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    public class Hdv6p2Codec
    {
        public enum eColorFormats { COLORFORMAT_RGB32 = 4 }

        public enum eVideoChannel { VIDEOCHANNEL_MAIN = 0, VIDEOCHANNEL_SD = 1, VIDEOCHANNEL_SD2 = 2 }

        public enum eMain_Format
        {
            MAIN_VGA_50i = 0, MAIN_SVGA_50i = 1, MAIN_XGA_50i = 2, MAIN_SXGA_50i = 3,
            MAIN_UXGA_50i = 4, MAIN_WXGA_50i = 5, MAIN_WSXGA_50i = 6
        }

        public enum eSd_Format
        {
            SD_NTSC_720X480_YUY2 = 0, SD_PAL_720X576_YUY2 = 1, SD_NTSC_720X480_YUV420_P = 2, SD_PAL_720X576_YUV420_P = 3,
            SD_HD_720p_YUY2 = 4, SD_HD_720p_UYVY = 5, SD_HD_720p_NV12 = 6,
            SD_HD_1080i_YUY2 = 7, SD_HD_1080i_UYVY = 8, SD_HD_1080p_YUY2 = 9, SD_HD_1080p_UYVY = 10
        }

        public enum eSd2_Format
        {
            SD2_HD_720p_YUY2 = 0, SD2_HD_720p_UYVY = 1, SD2_HD_1080i_YUY2 = 2, SD2_HD_1080i_UYVY = 3,
            SD2_HD_1080p_YUY2 = 4, SD2_HD_1080p_UYVY = 5, SD2_HD_1080p_NV12 = 6, SD2_HD_1080p30_YUY2 = 7,
            SD2_VGA_YUY2 = 8, SD2_SVGA_YUY2 = 9, SD2_XGA_YUY2 = 10, SD2_SXGA_YUY2 = 11, SD2_UXGA_YUY2 = 12,
            SD2_720p30_YUY2 = 13, SD2_720p30_UYVY = 14, SD2_1080i30_YUY2 = 15, SD2_1080i30_UYVY = 16,
            SD2_HD_1080p30_UYVY = 17, SD2_HD_1080p30_NV12 = 18, SD2_1080p25_YUY2 = 19, SD2_1080p25_UYVY = 20,
            SD2_1080p25_NV12 = 21, SD2_1080p30_YUY2 = 22, SD2_WXGA60_YUY2 = 23, SD2_1200p_YUY2 = 24,
            SD2_1200p60_YUY2 = 25, SD2_1080p30_UYVY = 26, SD2_1080p30_NV12 = 27, SD2_WXGA60_UYVY = 28,
            SD2_1200p_UYVY = 29, SD2_1200p60_UYVY = 30, SD2_480i_DVSD_YUY2 = 31, SD2_576i_DVSD_YUY2 = 32,
            SD2_480i_DVHQ_YUY2 = 33, SD2_576i_DVHQ_YUY2 = 34, SD2_1280X768_768p50_YUY2 = 35, SD2_WSXGA_1050p50_YUY2 = 36
        }
    }

    public static class Hdv62MediaSubType
    {
        // FOURCC media subtypes: 'BG30', 'YUVS' and 'Y210'.
        public static readonly Guid BGR30 = new Guid("30334742-0000-0010-8000-00AA00389B71");
        public static readonly Guid YUV8 = new Guid("53565559-0000-0010-8000-00AA00389B71");
        public static readonly Guid YU10 = new Guid("30313259-0000-0010-8000-00AA00389B71");
    }

    public interface IVideoFormat
    {
        int WriteSensorFormat(uint Format);
        int ReadSensorFormat(ref uint Format);
        int WriteHDelay(int HDelay);
        int ReadHDelay(ref int HDelay);
        int WriteCropping(RECT Rect);
        int ReadCropping(ref RECT Rect);
    }

    public interface IAdvance
    {
        int WriteRegister(uint RegNum, uint RegValue);
        int ReadRegister(uint RegNum, ref uint RegValue);
        int I2C_WriteRegister(uint DevAddr, uint RegAddr, uint RegValue);
        int I2C_ReadRegister(uint DevAddr, uint RegAddr, ref uint RegValue);
        int DIO_WritePins(uint StartPin, uint StopPin, uint Value);
        int DIO_ReadPins(uint StartPin, uint StopPin, ref uint Value);
        int DIO_ReadDOs(uint StartPin, uint StopPin, ref uint Value);
        int DIO_EnableInterrupt();
        int DIO_DisableInterrupt();
        int TriggerIn_WriteMode(uint Mode);
        int TriggerIn_ReadMode(ref uint Mode);
        int TriggerIn_WritePolarity(uint Polarity);
        int TriggerIn_ReadPolarity(ref uint Polarity);
        int TriggerIn_SoftwareTrigger();
        int TriggerOut_WritePolarity(uint Polarity);
        int TriggerOut_ReadPolarity(ref uint Polarity);
        int TriggerOut_WritePulseWidth(uint PulseWidth);
        int TriggerOut_ReadPulseWidth(ref uint PulseWidth);
        int TriggerOut_OnePulseOut();
        int EDID_WriteWriteProtection(uint Protection);
        int EDID_ReadWriteProtection(ref uint Protection);
        int EDID_WriteRom(uint Offset, uint Value);
        int EDID_ReadRom(uint Offset, ref uint Value);
        int EDID_WriteReadyStatus(uint Status);
        int EDID_ReadReadyStatus(ref uint Status);
        int EDID_WriteAccessPermission(uint Permission);
        int EDID_ReadAccessPermission(ref uint Permission);
    }

    public interface ICardInfo
    {
        int GetHardwareVersion(ref uint Version);
        int GetFirmwareVersion(ref uint Version);
        int GetDriverVersion(ref uint Version);
        int GetCardID(ref uint CardID);
    }

    public interface INotify
    {
        int EnableEvent(uint EventID, SafeWaitHandle EventHandle, ref IntPtr Cookie);
        int DisableEvent(uint EventID, IntPtr Cookie);
        int GetEventData(uint EventID, IntPtr Cookie, uint BufLen, IntPtr Buf, ref uint DataSize);
    }
}
