using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace ViewCreatorPro.Tests
{
    /// <summary>Line profiles of a picture opened on the Local device, as File > Open Image gives it.</summary>
    public class LocalImageTests
    {
        private static ViewDevice OpenRamp(out string file)
        {
            file = Path.Combine(Path.GetTempPath(), "ramp-" + Guid.NewGuid() + ".bmp");
            using (Bitmap ramp = new Bitmap(64, 16, PixelFormat.Format32bppRgb))
            {
                for (int x = 0; x < 64; x++)
                {
                    ramp.SetPixel(x, 5, Color.FromArgb(x, 2 * x, 3 * x));
                }
                ramp.Save(file, ImageFormat.Bmp);
            }
            ViewDevice local = new ViewDevice();
            Assert.Equal(0, local.OpenImage(file));
            return local;
        }

        [Fact]
        public void FocusValueLineGivesTheClickedRowsValues()
        {
            string file;
            ViewDevice local = OpenRamp(out file);
            ArrayList[] line = { new ArrayList(), new ArrayList(), new ArrayList() };
            int bits = 0;

            local.GetFocusValueLineData(0, 0, 5, ref line, ref bits);

            Assert.Equal(64, line[2].Count);
            for (int x = 0; x < 64; x++)
            {
                Assert.Equal(new[] { 3 * x, 2 * x, x }, new[] { (int)line[0][x], (int)line[1][x], (int)line[2][x] });
            }
            File.Delete(file);
        }

        [Fact]
        public void HsiConversionLineGivesTheRowsIntensity()
        {
            string file;
            ViewDevice local = OpenRamp(out file);
            ArrayList[] line = { new ArrayList(), new ArrayList(), new ArrayList() };
            int bits = 0;

            local.GetHsiConversionLineData(0, 0, 5, ref line, ref bits);

            Assert.Equal(64, line[0].Count);
            Assert.Equal(2 * 63, (int)line[0][63]);
            Assert.Equal(0, (int)line[0][0]);
            File.Delete(file);
        }
    }
}
