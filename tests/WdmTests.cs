using System;
using System.Threading;
using Xunit;

namespace ViewCreatorPro.Tests
{
    /// <summary>The RTV card on its driver library, as MainForm_Load and the menus join it.</summary>
    public class WdmTests
    {
        [Fact]
        public void GrabbedPortDeliversFramesUntilStopped()
        {
            RTV_WDM card = new RTV_WDM(0, 0);
            try
            {
                card.SetPortIndex(2);
                card.SetChannelIndex(1);
                Assert.Equal(0, card.OpenPort());
                card.ConnectChannel();
                Assert.Equal(0, card.ContinueGrab());
                int frames = 0;
                DateTime end = DateTime.Now.AddSeconds(3);
                while (DateTime.Now < end)
                {
                    if (card.v_Event[1].WaitOne(100))
                    {
                        frames++;
                        card.v_Event[1].Reset();
                    }
                }
                card.Stop();
                Assert.InRange(frames, 60, 100);
            }
            finally
            {
                card.Dispose();
            }
        }
    }
}
