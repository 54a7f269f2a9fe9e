/*
 * Receives frames from a DirectShow sample grabber. The buffer callback stores the incoming frame
 * pointer in the slot of the current channel and sets the shared event, so a thread waiting on
 * that event can pick the pointer up. The per-sample callback does nothing. The setters let the
 * owner choose the channel, preset slot pointers and record the frame format.
 */
using System;
using System.Threading;

using Hdv62ProxyLib;
using DirectShowLib;


// This class is the call-back class that used by ISampleGrabber interface.

namespace ViewCreatorPro
{
    internal class DirectShow_CallBack : ISampleGrabberCB
    {
        public ManualResetEvent CB_event;
        private int CB_Channel;
        private int CB_FrameWidth;
        private int CB_FrameHeight;
        private short CB_FrameBitCount;
        private short CB_FrameBmpBits;
        private short CB_FrameColorFormat;

        int ISampleGrabberCB.SampleCB(double SampleTime, IMediaSample pSample)
        {
            return 0;
        }

        int ISampleGrabberCB.BufferCB(double SampleTime, IntPtr pBuffer, int BufferLen)
        {
            // CB_Channel indexes a four-slot array, so it must be 0 to 3 before frames arrive; any
            // other value throws IndexOutOfRangeException inside the callback.
            CB_FrameAddress[CB_Channel] = pBuffer;
            // A ManualResetEvent stays signalled until the waiting side resets it, so several
            // frames can arrive before that side runs again.
            CB_event.Set();
            return 0;
        }

        public IntPtr[] CB_FrameAddress = new IntPtr[4];

        /// <summary>
        /// Until the setters are called, the format defaults to 640 x 480, 32 bits and RGB32, and
        /// the channel is 0.
        /// </summary>
        public DirectShow_CallBack(ManualResetEvent Event)
        {
            CB_event = Event;
            CB_FrameWidth = 640;
            CB_FrameHeight = 480;
            CB_FrameBitCount = 32;
            CB_FrameColorFormat = (short)Hdv6p2Codec.eColorFormats.COLORFORMAT_RGB32;
        }

        public void SetFrameAddress(int channel, IntPtr ptr)
        {
            CB_FrameAddress[channel] = ptr;
        }

        public void SetChannel(int channel)
        {
            CB_Channel = channel;
        }

        public void SetFrameSize(int width, int height)
        {
            CB_FrameWidth = width;
            CB_FrameHeight = height;
        }

        public void SetFrameBitCount(short bitcount)
        {
            CB_FrameBitCount = bitcount;
        }

        public void SetFrameBmpBits(short bmpbits)
        {
            CB_FrameBmpBits = bmpbits;
        }

        public void SetFrameColorFormat(short colorformat)
        {
            CB_FrameColorFormat = colorformat;
        }
    }
}
