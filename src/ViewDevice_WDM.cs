//------------------------------------------------------------------------------
// ViewDevice_WDM.cs
//
// DESCRIPTION                                                              
//        
// This class handles all the selected ViewDevice.                   
//------------------------------------------------------------------------------
using System.Collections;
using System.Windows.Forms;

namespace ViewCreatorPro
{
    /// <summary>
    /// ViewDevice variant whose every override shown here does nothing or reports success, without
    /// any device access. Callers get VP_SUCCESS, and any ref arguments keep the values they passed
    /// in.
    /// </summary>
    class ViewDevice_WDM : ViewDevice
    {

        /// <summary>
        /// Public callback field that no code in this class sets or reads.
        /// </summary>
        public CallBack vw_callBack;


        public ViewDevice_WDM()
        {

        }

        public override void Dispose()
        {

        }


        /// <summary>
        /// Takes no port number and always reports success.
        /// </summary>
        public override int OpenPort()
        {
            return VP_SUCCESS;
        }

        public override int ClosePort()
        {
            return VP_SUCCESS;
        }

        /// <summary>
        /// Always returns false. Callers that check it first, such as the EEPROM dialog, will call
        /// OpenPort(0) every time for odd device types.
        /// </summary>
        public override bool IsPortOpened(int port)
        {
            return false;
        }


        public override int ConnectChannel()
        {
           return VP_SUCCESS;
        }

        public override int ConnectChannel(int port, int channel)
        {
            return VP_SUCCESS;
        }


        public override int ContinueGrab()
        {
            return VP_SUCCESS;
        }

        public override int SnapShot()
        {
            
            return VP_SUCCESS;
        }

        public override int Stop()
        {
            return VP_SUCCESS;
        }

        public override int Pause()
        {
            return VP_SUCCESS;
        }


        public override int StartRecorder(string filename)
        {
            return VP_SUCCESS;
        }

        public override int StopRecorder()
        {
            return VP_SUCCESS;
        }


        public override int SetImageConfig(int configindex, int value)
        {
            return VP_SUCCESS;
        }

        /// <summary>
        /// Returns success while leaving value untouched, so a caller gets back whatever it
        /// initialised value to.
        /// </summary>
        protected override int GetImageConfig(int port, int configindex, ref int value)
        {
            return VP_SUCCESS;
        }

        /// <summary>
        /// None of the five ref range values is written, so the caller's own initial values remain.
        /// </summary>
        protected override int GetImageConfigInfo(int port, int configindex, ref int min, ref int max, ref int step, ref int defaultvalue, ref int flag)
        {
            return VP_SUCCESS;
        }


        /// <summary>
        /// The port and channel index setters and getters are empty. GetPortIndex and
        /// GetChannelIndex leave their ref argument as it was passed.
        /// </summary>
        public override void SetPortIndex(int port)
        {

        }

        public override void GetPortIndex(ref int port)
        {

            
        }

        public override void SetChannelIndex(int channel)
        {

        }

        public override void GetChannelIndex(ref int channel)
        {

        }

        public override int SetVideoFormat(short videoformat)
        {
            return VP_SUCCESS;
        }

        /// <summary>
        /// The format and size getters report success without writing their ref arguments.
        /// </summary>
        public override int GetVideoFormat(ref short videoformat)
        {
            return VP_SUCCESS;
        }


        public override int SetColorFormat(short colorformat)
        {
            return VP_SUCCESS;
        }

        public override int GetColorFormat(ref short colorformat)
        {
            return VP_SUCCESS;
        }

        public override int SetVideoSizeFormat(short sizeformat)
        {
            return VP_SUCCESS;
        }

        public override int GetVideoSizeFormat(ref short sizeformat)
        {
            return VP_SUCCESS;
        }

        public override int SetVideoSize(int width, int height)
        {
            return VP_SUCCESS;
        }

        public override int GetVideoSize(ref int width, ref int height)
        {
            return VP_SUCCESS;
        }

        protected override void CopyFullFrameBuffer(int port, int channel)
        {

        }


        /// <summary>
        /// mesg is left as passed. A caller that passes "" still has "" afterwards.
        /// </summary>
        public override void GetErrorMessage(int errorcode, ref string mesg)
        {

        }

        public override int WriteEEPROM(byte address, byte value)
        {
            return VP_SUCCESS;
        }

        /// <summary>
        /// Returns success without assigning value, so a caller reads back what it put there, for
        /// example 0 in the EEPROM dialog.
        /// </summary>
        public override int ReadEEPROM(byte address, ref byte value)
        {
            return VP_SUCCESS;
        }

        public override int SetGPIO(int port, byte status)
        {
            return VP_SUCCESS;
        }

        /// <summary>
        /// status is not written, so the caller's value is returned unchanged.
        /// </summary>
        public override int GetGPIO(int port, ref byte status)
        {
            return VP_SUCCESS;
        }


        public override int SaveImage(string filename, int type)
        {
            return VP_SUCCESS;
        }

        public override int SetSoftwareTrigger_Config(int port, int interval)
        {
            return VP_SUCCESS;
        }

        public override int SoftwareTrigger_Start(int multi_ch)
        {
            return VP_SUCCESS;
        }

        /// <summary>
        /// The deviceinfo list is neither filled nor cleared.
        /// </summary>
        public override int ReadDeviceInfo(ArrayList deviceinfo)
        {
            return VP_SUCCESS;
        }


        public override int DetectVideo(int port, int channel)
        {
            return VP_SUCCESS;
        }

        /// <summary>
        /// Declared virtual rather than override, so a subclass can replace it. Here it builds
        /// nothing.
        /// </summary>
        public virtual int BuildFrameBuffer(int port)
        {
            return VP_SUCCESS;
        }

        /// <summary>
        /// Draws nothing, whatever the port, channel or realtime arguments, and reports success.
        /// </summary>
        public override int Draw(int port, int channel, bool realtime)
        {

            return VP_SUCCESS;
            
        }

    }
}
