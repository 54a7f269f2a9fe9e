// Stand-in machinery behind the user32 stand-in (stubs/native/windows.c): SendMessage, which that
// library hands to this class through Mono's embedding API. It delivers the message through Mono's
// own window layer on the window's thread; a sender on another thread waits for the result, as on
// Windows, but at most a second.
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace StandIn
{
    internal static class User32
    {
        // internal static IntPtr XplatUI.SendMessage(IntPtr hWnd, Msg message, IntPtr wParam,
        // IntPtr lParam), where Msg is an internal int enum. On the window's thread it calls the
        // window procedure and returns its result; from another thread it only queues the message.
        private static readonly Type Msg = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
        private static readonly MethodInfo XplatUISend = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI")
            .GetMethod("SendMessage", BindingFlags.Static | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), Msg, typeof(IntPtr), typeof(IntPtr) }, null);

        // The UI thread waits in Thread.Join for the display thread when a grab stops, and under
        // Mono that wait handles no messages: after a second the sender goes on with 0, the result
        // Mono's own SendMessage gives from another thread. A message not handled by then is
        // dropped, since on Windows it would have been handled during that Join, before the
        // program went on (for example, to another card).
        private const int WaitMilliseconds = 1000;

        public static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            Control window = Control.FromHandle(hWnd);
            if (window == null || !window.InvokeRequired)
            {
                return Deliver(hWnd, msg, wParam, lParam);
            }
            // 0: waiting; 1: taken by the window's thread; 2: dropped by the sender.
            int state = 0;
            IAsyncResult sent = window.BeginInvoke(new Func<IntPtr>(() =>
                Interlocked.CompareExchange(ref state, 1, 0) == 0 ? Deliver(hWnd, msg, wParam, lParam) : IntPtr.Zero));
            if (!sent.AsyncWaitHandle.WaitOne(WaitMilliseconds) && Interlocked.CompareExchange(ref state, 2, 0) == 0)
            {
                return IntPtr.Zero;
            }
            return (IntPtr)window.EndInvoke(sent);
        }

        private static IntPtr Deliver(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            return (IntPtr)XplatUISend.Invoke(null, new object[] { hWnd, Enum.ToObject(Msg, msg), wParam, lParam });
        }
    }
}
