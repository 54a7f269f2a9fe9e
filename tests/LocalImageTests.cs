using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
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

        /// <summary>Opens a BMP of a palette picture (1 or 8 bits a pixel) with the given colours and pixels.</summary>
        private static ViewDevice OpenIndexed(PixelFormat format, int width, int height, Func<int, Color> colour, Func<int, int, int> index, out string file)
        {
            file = Path.Combine(Path.GetTempPath(), "indexed-" + Guid.NewGuid() + ".bmp");
            using (Bitmap picture = new Bitmap(width, height, format))
            {
                ColorPalette palette = picture.Palette;
                for (int i = 0; i < palette.Entries.Length; i++)
                {
                    palette.Entries[i] = colour(i);
                }
                picture.Palette = palette;
                int depth = Image.GetPixelFormatSize(format);
                BitmapData bits = picture.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, format);
                byte[] rows = new byte[bits.Stride * height];
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        rows[y * bits.Stride + x * depth / 8] |= (byte)(index(x, y) << (8 - depth - x * depth % 8));
                    }
                }
                Marshal.Copy(rows, 0, bits.Scan0, rows.Length);
                picture.UnlockBits(bits);
                picture.Save(file, ImageFormat.Bmp);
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

        [Fact]
        public void HsiConversionLineGivesSaturationInPercentAndGreyPixelsAsNeutralGrey()
        {
            string file, greyFile;
            ViewDevice local = OpenRamp(out file);
            ViewDevice grey = OpenIndexed(PixelFormat.Format8bppIndexed, 256, 4, i => Color.FromArgb(i, i, i), (x, y) => x, out greyFile);
            ArrayList[] line = { new ArrayList(), new ArrayList(), new ArrayList() };
            int bits = 0;

            // (x, 2x, 3x): 1 - 3 * x / 6x = 50 %.
            local.GetHsiConversionLineData(0, 0, 5, ref line, ref bits);
            Assert.InRange((int)line[1][20], 49, 50);

            grey.GetHsiConversionLineData(0, 0, 2, ref line, ref bits);
            for (int x = 0; x < 256; x += 51)
            {
                Assert.Equal(new[] { 0, 0, x }, new[] { (int)line[2][x], (int)line[1][x], (int)line[0][x] });
            }
            File.Delete(file);
            File.Delete(greyFile);
        }

        [Fact]
        public void PixelValuesOfPalettePicturesAreTheirColours()
        {
            foreach (PixelFormat format in new[] { PixelFormat.Format1bppIndexed, PixelFormat.Format8bppIndexed })
            {
                string file;
                ViewDevice local = OpenIndexed(format, 10, 3, i => i == 1 ? Color.FromArgb(200, 10, 20) : Color.Black, (x, y) => x == 9 && y == 2 ? 1 : 0, out file);

                Assert.Equal(new[] { 20, 10, 200 }, local.GetDataValue(0, 0, new Point(9, 2)));
                Assert.Equal(new[] { 0, 0, 0 }, local.GetDataValue(0, 0, new Point(8, 2)));
                File.Delete(file);
            }
        }

        [Fact]
        public void HistogramOfAPictureLargerThan1920x1200GivesABinForEachValue()
        {
            string file;
            ViewDevice local = OpenIndexed(PixelFormat.Format8bppIndexed, 1921, 1200, i => Color.FromArgb(i, i, i), (x, y) => (x + y) & 0xFF, out file);
            ArrayList[] histogram = { new ArrayList(), new ArrayList(), new ArrayList() };
            int bits = local.v_FrameInfo_BitCount[0];

            local.GetHistogramData(0, 0, 600, ref histogram, ref bits);

            Assert.Equal(8, bits);
            Assert.True(histogram[2].Count >= 1 << bits);
            File.Delete(file);
        }
    }
}
