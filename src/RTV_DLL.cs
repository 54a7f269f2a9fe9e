/*
 * Loads the capture driver library once and binds each of its exports to a static delegate field
 * of RTV_DLL, so the rest of the program calls the driver through those fields. RTV_DLLInvoke does
 * all the binding: it creates the DLLInvoke for the library, returns 1 if the handle is zero,
 * looks up every export by name, and returns 2 if any field came back null, else 0. The loader
 * object and the last result live in static fields shared by all callers, so only the first call
 * loads anything. Callers must call RTV_DLLInvoke and get 0 before using any field, since every
 * field starts out null. The enums and CallBack define the types that cross into the driver.
 */
using System;

namespace ViewCreatorPro
{
    /// <summary>
    /// Frame notification from the driver: the frame buffer and the port it belongs to.
    /// </summary>
    public delegate void CallBack(IntPtr BufferAddress, ushort PortNo);

    /// <summary>
    /// Image configuration items of the driver. RTV_WDM sends the "Contrast" row as Saturation_V,
    /// the "Hue" row as Contrast and the "Saturation(V)" row as Hue, so each name carries the
    /// driver's slot for the row it is sent for: 0 brightness, 1 contrast, 2 hue, 3 saturation U,
    /// 4 saturation V, 5 notch filter.
    /// </summary>
    public enum RTVConfigIndex
    {
        /// <summary>
        /// The Set_Image_Config and Get_Image_Config delegates take this enum directly, so these
        /// numeric values are what reaches the driver; renumbering a member changes which driver
        /// slot a call touches.
        /// </summary>
        Brightness = 0,
        Saturation_V = 1,
        Contrast = 2,
        Saturation_U = 3,
        Hue = 4,
        Notch_Filter = 5
    }

    /// <summary>Colour format codes of the driver.</summary>
    public enum RTVColorFormat
    {
        /// <summary>
        /// The Set_Color_Format and Get_Color_Format delegates take a byte, so callers cast these
        /// members to byte before the call and cast the returned byte back.
        /// </summary>
        Y8 = 0,
        RGB32_32Bits = 1,
        RGB565_BGR_Order = 2,
        RGB565_RGB_Order = 3,
        RGB555_RGB_Order = 4,
        UYVY_422 = 5
    }

    // Signatures of the driver library's exports, as RTV_WDM calls them.
    public delegate int DDortevexRTV_Close(ushort port);
    /// <summary>
    /// These delegates take only a port number and return the driver's int result; none of them
    /// passes data back through a parameter.
    /// </summary>
    public delegate int DDortevexRTV_Initial(ushort port);
    public delegate int DDortevexRTV_Software_Reset(ushort port);
    public delegate int DDortevexRTV_Read_Serial(ushort port);
    public delegate int DDortevexRTV_Get_Version(ushort port);
    /// <summary>
    /// Each ref byte lets the export write its answer into the caller's variable. The caller passes
    /// initialized bytes, and only the return value tells whether they were filled.
    /// </summary>
    public delegate int DDortevexRTV_Get_Card_Info(ushort deviceNo, ref byte startPort, ref byte totalPort, ref byte deviceType, ref byte ch);
    public delegate int DDortevexRTV_Set_Image_Config(ushort port, RTVConfigIndex index, byte value);
    /// <summary>
    /// The value comes back through the ref byte, not through the int result, which carries only
    /// the call's status.
    /// </summary>
    public delegate int DDortevexRTV_Get_Image_Config(ushort port, RTVConfigIndex index, ref byte value);
    public delegate int DDortevexRTV_Set_Color_Format(ushort port, byte format);
    public delegate int DDortevexRTV_Get_Color_Format(ushort port, ref byte format);
    public delegate int DDortevexRTV_Set_Video_Format(ushort port, byte format);
    public delegate int DDortevexRTV_Get_Video_Format(ushort port, ref byte format);
    /// <summary>
    /// All six geometry values cross as unsigned 32-bit integers, so a negative int from the caller
    /// must be checked before the cast rather than wrapping to a huge value.
    /// </summary>
    public delegate int DDortevexRTV_Set_Image_Geometric(ushort port, uint xOffset, uint yOffset, uint xActive, uint yActive, uint xScale, uint yScale);
    public delegate int DDortevexRTV_Capture_Start(ushort port, uint count);
    public delegate int DDortevexRTV_Capture_Stop(ushort port);
    public delegate int DDortevexRTV_Select_Channel(ushort port, ushort channel);
    public delegate int DDortevexRTV_Capture_Config(ushort port);
    public delegate int DDortevexRTV_Sync_Grab(ushort port);
    public delegate int DDortevexRTV_Set_GPIO_Sts(ushort port, byte status);
    public delegate int DDortevexRTV_Get_GPIO_Sts(ushort port, ref byte status);
    public delegate int DDortevexRTV_Write_EEPROM(ushort deviceNo, byte address, byte value);
    public delegate int DDortevexRTV_Read_EEPROM(ushort deviceNo, byte address, ref byte value);
    public delegate int DDortevexRTV_Set_GPIO_Int_Logic(ushort port);
    public delegate int DDortevexRTV_Set_LED_Sts(ushort port);
    /// <summary>
    /// The CallBack passed here becomes a native function pointer that the driver can call later.
    /// That pointer stays valid only while the managed delegate object is alive, so the caller must
    /// keep a reference to it for as long as the driver may call it.
    /// </summary>
    public delegate int DDortevexRTV_Set_Callback(ushort port, CallBack callback);
    public delegate int DDortevexRTV_Set_Int_Event(ushort port);
    /// <summary>
    /// The status word comes back through the ref uint; the int result is separate from it.
    /// </summary>
    public delegate int DDortevexRTV_Get_Int_Status(ushort port, ref uint status);
    public delegate int DDortevexRTV_Set_WDT(ushort port);
    public delegate int DDortevexRTV_Trigger_Config(ushort port, ushort interval);
    public delegate int DDortevexRTV_Trigger_Start(ushort deviceNo, ushort multiCh);
    public delegate int DDortevexRTV_Get_Frame(ushort port);
    public delegate int DDortevexRTV_Save_File(ushort port, string filename, int type, int quality);
    /// <summary>
    /// dest is a raw pointer, so no managed bounds check applies. The memory behind it must be
    /// sized by the caller to hold byteCount bytes.
    /// </summary>
    public delegate int DDortevexRTV_Copy_Frame(ushort port, IntPtr dest, uint byteCount);
    public delegate int DDortevexRTV_Detect_Video_Format(ushort port, ref byte videostd);
    public delegate int DADLINK_Read_EEPROMEx(ushort deviceNo);
    public delegate int DADLINK_Write_EEPROMEx(ushort deviceNo);

    /// <summary>
    /// Static holder for the loaded library and its bound exports. It has no instances, and every
    /// member is shared process-wide.
    /// </summary>
    internal class RTV_DLL
    {
        /// <summary>
        /// Null until the first RTV_DLLInvoke call. It is set before the handle is checked, so it
        /// stays non-null even when the load failed, which is what steers later calls into the
        /// early-return branch.
        /// </summary>
        public static DLLInvoke rtvdll = null;
        /// <summary>
        /// Written only on the missing-export path, where it becomes 2. Otherwise it keeps its
        /// initial 0, which later calls report as success.
        /// </summary>
        private static int rtvdllResult = 0;
        /// <summary>
        /// Each export field stays null until RTV_DLLInvoke binds it, and stays null for good if
        /// the library handle is zero.
        /// </summary>
        public static DDortevexRTV_Close DortevexRTV_Close = null;
        public static DDortevexRTV_Initial DortevexRTV_Initial = null;
        public static DDortevexRTV_Software_Reset DortevexRTV_Software_Reset = null;
        public static DDortevexRTV_Read_Serial DortevexRTV_Read_Serial = null;
        public static DDortevexRTV_Get_Version DortevexRTV_Get_Version = null;
        public static DDortevexRTV_Get_Card_Info DortevexRTV_Get_Card_Info = null;

        public static DDortevexRTV_Set_Image_Config DortevexRTV_Set_Image_Config = null;
        public static DDortevexRTV_Get_Image_Config DortevexRTV_Get_Image_Config = null;

        public static DDortevexRTV_Set_Color_Format DortevexRTV_Set_Color_Format = null;
        public static DDortevexRTV_Get_Color_Format DortevexRTV_Get_Color_Format = null;

        public static DDortevexRTV_Set_Video_Format DortevexRTV_Set_Video_Format = null;
        public static DDortevexRTV_Get_Video_Format DortevexRTV_Get_Video_Format = null;

        public static DDortevexRTV_Set_Image_Geometric DortevexRTV_Set_Image_Geometric = null;

        public static DDortevexRTV_Capture_Start DortevexRTV_Capture_Start = null;
        public static DDortevexRTV_Capture_Stop DortevexRTV_Capture_Stop = null;

        public static DDortevexRTV_Select_Channel DortevexRTV_Select_Channel = null;
        public static DDortevexRTV_Capture_Config DortevexRTV_Capture_Config = null;
        public static DDortevexRTV_Sync_Grab DortevexRTV_Sync_Grab = null;

        public static DDortevexRTV_Set_GPIO_Sts DortevexRTV_Set_GPIO_Sts = null;
        public static DDortevexRTV_Get_GPIO_Sts DortevexRTV_Get_GPIO_Sts = null;
        public static DDortevexRTV_Write_EEPROM DortevexRTV_Write_EEPROM = null;
        public static DDortevexRTV_Read_EEPROM DortevexRTV_Read_EEPROM = null;
        public static DDortevexRTV_Set_GPIO_Int_Logic DortevexRTV_Set_GPIO_Int_Logic = null;
        public static DDortevexRTV_Set_LED_Sts DortevexRTV_Set_LED_Sts = null;

        public static DDortevexRTV_Set_Callback DortevexRTV_Set_Callback = null;
        public static DDortevexRTV_Set_Int_Event DortevexRTV_Set_Int_Event = null;
        public static DDortevexRTV_Get_Int_Status DortevexRTV_Get_Int_Status = null;
        public static DDortevexRTV_Set_WDT DortevexRTV_Set_WDT = null;

        public static DDortevexRTV_Trigger_Config DortevexRTV_Trigger_Config = null;
        public static DDortevexRTV_Trigger_Start DortevexRTV_Trigger_Start = null;
        public static DDortevexRTV_Get_Frame DortevexRTV_Get_Frame = null;

        public static DDortevexRTV_Save_File DortevexRTV_Save_File = null;
        public static DDortevexRTV_Copy_Frame DortevexRTV_Copy_Frame = null;
        public static DDortevexRTV_Detect_Video_Format DortevexRTV_Detect_Video_Format = null;

        /// <summary>
        /// These two field names differ from their delegate type names. Each is bound by looking up
        /// the export whose name string matches the field name.
        /// </summary>
        public static DADLINK_Read_EEPROMEx FENVEVIA_Read_EEPROMEx = null;
        public static DADLINK_Write_EEPROMEx FENVEVIA_Write_EEPROMEx = null;

        /// <summary>
        /// Returns 0 when the library loaded and every export bound, 1 when the library handle is
        /// zero, and 2 when at least one export could not be bound.
        /// </summary>
        public static int RTV_DLLInvoke()
        {
            // On a repeat call the earlier result is reported again: 1 from the saved handle, or
            // the result of binding the exports, so a load with an export missing returns 2 again.
            if (rtvdll != null)
            {
                // A zero handle here means the first load failed. The method returns 1 without
                // trying to load the library again.
                if (rtvdll.hLib == IntPtr.Zero)
                {
                    return 1;
                }
                return rtvdllResult;
            }
        
            // The loader is kept in the static field before its handle is checked, so a failed
            // load is remembered rather than retried.
            rtvdll = new DLLInvoke("DortevexRTV.dll");
            if (rtvdll.hLib == IntPtr.Zero)
            {
                // All export fields are still null at this point, so callers that ignore the 1
                // will throw a NullReferenceException on their first call.
                return 1;
            }
           
            // Each lookup is made whether or not earlier ones failed, so after the call every
            // field reflects the library. The name string must match the exported symbol exactly.
            DortevexRTV_Close = (DDortevexRTV_Close)rtvdll.invoke("DortevexRTV_Close", typeof(DDortevexRTV_Close));
            DortevexRTV_Initial = (DDortevexRTV_Initial)rtvdll.invoke("DortevexRTV_Initial", typeof(DDortevexRTV_Initial));
            DortevexRTV_Software_Reset = (DDortevexRTV_Software_Reset)rtvdll.invoke("DortevexRTV_Software_Reset", typeof(DDortevexRTV_Software_Reset));
            DortevexRTV_Read_Serial = (DDortevexRTV_Read_Serial)rtvdll.invoke("DortevexRTV_Read_Serial", typeof(DDortevexRTV_Read_Serial));
            DortevexRTV_Get_Version = (DDortevexRTV_Get_Version)rtvdll.invoke("DortevexRTV_Get_Version", typeof(DDortevexRTV_Get_Version));

            // Both image-config delegates carry the enum parameter, so the driver receives the
            // enum's int value as the slot number.
            DortevexRTV_Set_Image_Config = (DDortevexRTV_Set_Image_Config)rtvdll.invoke("DortevexRTV_Set_Image_Config", typeof(DDortevexRTV_Set_Image_Config));
            DortevexRTV_Get_Image_Config = (DDortevexRTV_Get_Image_Config)rtvdll.invoke("DortevexRTV_Get_Image_Config", typeof(DDortevexRTV_Get_Image_Config));

            DortevexRTV_Set_Color_Format = (DDortevexRTV_Set_Color_Format)rtvdll.invoke("DortevexRTV_Set_Color_Format", typeof(DDortevexRTV_Set_Color_Format));
            DortevexRTV_Get_Color_Format = (DDortevexRTV_Get_Color_Format)rtvdll.invoke("DortevexRTV_Get_Color_Format", typeof(DDortevexRTV_Get_Color_Format));

            DortevexRTV_Set_Video_Format = (DDortevexRTV_Set_Video_Format)rtvdll.invoke("DortevexRTV_Set_Video_Format", typeof(DDortevexRTV_Set_Video_Format));
            DortevexRTV_Get_Video_Format = (DDortevexRTV_Get_Video_Format)rtvdll.invoke("DortevexRTV_Get_Video_Format", typeof(DDortevexRTV_Get_Video_Format));

            DortevexRTV_Set_Image_Geometric = (DDortevexRTV_Set_Image_Geometric)rtvdll.invoke("DortevexRTV_Set_Image_Geometric", typeof(DDortevexRTV_Set_Image_Geometric));

            DortevexRTV_Capture_Start = (DDortevexRTV_Capture_Start)rtvdll.invoke("DortevexRTV_Capture_Start", typeof(DDortevexRTV_Capture_Start));
            DortevexRTV_Capture_Stop = (DDortevexRTV_Capture_Stop)rtvdll.invoke("DortevexRTV_Capture_Stop", typeof(DDortevexRTV_Capture_Stop));

            DortevexRTV_Select_Channel = (DDortevexRTV_Select_Channel)rtvdll.invoke("DortevexRTV_Select_Channel", typeof(DDortevexRTV_Select_Channel));
            DortevexRTV_Capture_Config = (DDortevexRTV_Capture_Config)rtvdll.invoke("DortevexRTV_Capture_Config", typeof(DDortevexRTV_Capture_Config));
            DortevexRTV_Sync_Grab = (DDortevexRTV_Sync_Grab)rtvdll.invoke("DortevexRTV_Sync_Grab", typeof(DDortevexRTV_Sync_Grab));

            DortevexRTV_Set_GPIO_Sts = (DDortevexRTV_Set_GPIO_Sts)rtvdll.invoke("DortevexRTV_Set_GPIO_Sts", typeof(DDortevexRTV_Set_GPIO_Sts));
            DortevexRTV_Get_GPIO_Sts = (DDortevexRTV_Get_GPIO_Sts)rtvdll.invoke("DortevexRTV_Get_GPIO_Sts", typeof(DDortevexRTV_Get_GPIO_Sts));
            DortevexRTV_Write_EEPROM = (DDortevexRTV_Write_EEPROM)rtvdll.invoke("DortevexRTV_Write_EEPROM", typeof(DDortevexRTV_Write_EEPROM));
            DortevexRTV_Read_EEPROM = (DDortevexRTV_Read_EEPROM)rtvdll.invoke("DortevexRTV_Read_EEPROM", typeof(DDortevexRTV_Read_EEPROM));
            DortevexRTV_Set_GPIO_Int_Logic = (DDortevexRTV_Set_GPIO_Int_Logic)rtvdll.invoke("DortevexRTV_Set_GPIO_Int_Logic", typeof(DDortevexRTV_Set_GPIO_Int_Logic));

            DortevexRTV_Set_LED_Sts = (DDortevexRTV_Set_LED_Sts)rtvdll.invoke("DortevexRTV_Set_LED_Sts", typeof(DDortevexRTV_Set_LED_Sts));
            // The callback binding is what later lets the driver call back into managed code with
            // the frame buffer and port.
            DortevexRTV_Set_Callback = (DDortevexRTV_Set_Callback)rtvdll.invoke("DortevexRTV_Set_Callback", typeof(DDortevexRTV_Set_Callback));
            DortevexRTV_Set_Int_Event = (DDortevexRTV_Set_Int_Event)rtvdll.invoke("DortevexRTV_Set_Int_Event", typeof(DDortevexRTV_Set_Int_Event));
            DortevexRTV_Get_Int_Status = (DDortevexRTV_Get_Int_Status)rtvdll.invoke("DortevexRTV_Get_Int_Status", typeof(DDortevexRTV_Get_Int_Status));
            DortevexRTV_Set_WDT = (DDortevexRTV_Set_WDT)rtvdll.invoke("DortevexRTV_Set_WDT", typeof(DDortevexRTV_Set_WDT));

            DortevexRTV_Trigger_Config = (DDortevexRTV_Trigger_Config)rtvdll.invoke("DortevexRTV_Trigger_Config", typeof(DDortevexRTV_Trigger_Config));
            DortevexRTV_Trigger_Start = (DDortevexRTV_Trigger_Start)rtvdll.invoke("DortevexRTV_Trigger_Start", typeof(DDortevexRTV_Trigger_Start));
            DortevexRTV_Get_Frame = (DDortevexRTV_Get_Frame)rtvdll.invoke("DortevexRTV_Get_Frame", typeof(DDortevexRTV_Get_Frame));

            DortevexRTV_Save_File = (DDortevexRTV_Save_File)rtvdll.invoke("DortevexRTV_Save_File", typeof(DDortevexRTV_Save_File));
            DortevexRTV_Copy_Frame = (DDortevexRTV_Copy_Frame)rtvdll.invoke("DortevexRTV_Copy_Frame", typeof(DDortevexRTV_Copy_Frame));
            DortevexRTV_Detect_Video_Format = (DDortevexRTV_Detect_Video_Format)rtvdll.invoke("DortevexRTV_Detect_Video_Format", typeof(DDortevexRTV_Detect_Video_Format));

            // These two exports are looked up by their own name strings, which differ from their
            // delegate type names; the check below covers them like the rest.
            FENVEVIA_Read_EEPROMEx = (DADLINK_Read_EEPROMEx)rtvdll.invoke("FENVEVIA_Read_EEPROMEx", typeof(DADLINK_Read_EEPROMEx));
            FENVEVIA_Write_EEPROMEx = (DADLINK_Write_EEPROMEx)rtvdll.invoke("FENVEVIA_Write_EEPROMEx", typeof(DADLINK_Write_EEPROMEx));
            // Get_Card_Info is bound last, yet the check below still includes it. An export added
            // to this list also needs a matching null test there, or a missing one would go
            // unreported.
            DortevexRTV_Get_Card_Info = (DDortevexRTV_Get_Card_Info)rtvdll.invoke("DortevexRTV_Get_Card_Info", typeof(DDortevexRTV_Get_Card_Info));

            // Any single null field fails the whole load. For example, if only
            // DortevexRTV_Save_File is missing, the other fields are set but the method still
            // returns 2.
            if ((DortevexRTV_Close == null) ||
                (DortevexRTV_Initial == null) ||
                (DortevexRTV_Software_Reset == null) ||
                (DortevexRTV_Read_Serial == null) ||
                (DortevexRTV_Set_Image_Config == null) ||
                (DortevexRTV_Get_Image_Config == null) ||
                (DortevexRTV_Set_Color_Format == null) ||
                (DortevexRTV_Get_Color_Format == null) ||
                (DortevexRTV_Set_Video_Format == null) ||
                (DortevexRTV_Get_Video_Format == null) ||
                (DortevexRTV_Set_Image_Geometric == null) ||
                (DortevexRTV_Capture_Start == null) ||
                (DortevexRTV_Capture_Stop == null) ||
                (DortevexRTV_Select_Channel == null) ||
                (DortevexRTV_Capture_Config == null) ||
                (DortevexRTV_Sync_Grab == null) ||

                (DortevexRTV_Set_GPIO_Sts == null) ||
                (DortevexRTV_Get_GPIO_Sts == null) ||
                (DortevexRTV_Write_EEPROM == null) ||
                (DortevexRTV_Read_EEPROM == null) ||
                (DortevexRTV_Set_GPIO_Int_Logic == null) ||
                (DortevexRTV_Set_LED_Sts == null) ||
                (DortevexRTV_Set_Callback == null) ||
                (DortevexRTV_Set_Int_Event == null) ||
                (DortevexRTV_Get_Int_Status == null) ||
                (DortevexRTV_Set_WDT == null) ||

                (DortevexRTV_Trigger_Config == null) ||
                (DortevexRTV_Trigger_Start == null) ||
                (DortevexRTV_Get_Frame == null) ||
                (DortevexRTV_Save_File == null) ||
                (DortevexRTV_Copy_Frame == null) ||
                (DortevexRTV_Detect_Video_Format == null) ||

                (FENVEVIA_Write_EEPROMEx == null) ||
                (FENVEVIA_Read_EEPROMEx == null) ||

                (DortevexRTV_Get_Version == null) ||
                (DortevexRTV_Get_Card_Info == null))
            {
                // The library stays loaded and the fields that did bind keep their delegates. Only
                // the saved result marks the load as incomplete.
                rtvdllResult = 2;
                return 2;
            }
            // rtvdllResult is not written on this path. It keeps its initial 0, so a later call
            // returns 0 through the cached branch.
            return 0;
        }
    }
}
