using System;
using System.Threading;
using System.Windows.Forms;

namespace ViewCreatorPro
{
	/// <summary>
	/// A mono lock indicator
	/// </summary>
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
        [STAThread]
        static void Main()
		{
			bool createdNew;
			// The named mutex is held from startup. createdNew is false when another instance
			// already owns the name.
			Mutex LockObject=new Mutex(true,"ViewCreatorPro", out createdNew);
			if(!createdNew)
			{
				// The second instance waits one second and then exits with code 1.
				System.Threading.Thread.Sleep(1000);
				System.Environment.Exit(1);
			}
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			// An exception on the UI thread that the program does not handle is shown, and the
			// program goes on.
			Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
			Application.Run(new MainForm());
            // Keeps the mutex reachable until Run returns, so the lock is not released early while
            // the main form is still open.
            GC.KeepAlive(LockObject);
		}

		static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
		{
			MessageBox.Show(e.Exception.Message, "Exception", MessageBoxButtons.OK);
		}
	}
}
