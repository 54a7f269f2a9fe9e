// Stand-in machinery behind the DirectShow stand-in: the test picture the simulated cards
// deliver, generated per frame and written in the subtype, size and row order of the pin.
using System;
using DirectShowLib;
using Hdv62ProxyLib;

namespace StandIn
{
    /// <summary>
    /// Generates each frame of the simulated picture. Render asks the port for its view offset,
    /// signal state and row order, and has Row build each of the four possible rows (bars, box
    /// band, ramp, black) once per frame. It then copies one of those rows into every line of the
    /// buffer, bottom-up unless the port reports top-down. Row works out a Y, U and V value per
    /// pixel, applying the port's gain, offset, hue, saturation and chroma shifts. Pack then lays
    /// those values out in the subtype's bytes, converting back to RGB for the RGB subtypes. Stride
    /// and BytesPerPixel size the rows, and any subtype BytesPerPixel does not match counts as 2
    /// bytes per pixel.
    /// </summary>
    internal static unsafe class TestPicture
    {
        // 75% colour bars as 0xRRGGBB: white, yellow, cyan, green, magenta, red, blue, black.
        private static readonly int[] Bars = { 0xBFBFBF, 0xBFBF00, 0x00BFBF, 0x00BF00, 0xBF00BF, 0xBF0000, 0x0000BF, 0x000000 };

        private enum Kind { Bars, Box, Ramp, Black }

        public static int BytesPerPixel(Guid subType)
        {
            if (subType == MediaSubType.RGB32 || subType == Hdv62MediaSubType.BGR30) return 4;
            if (subType == MediaSubType.RGB24 || subType == Hdv62MediaSubType.YUV8) return 3;
            if (subType == MediaSubType.RGB8) return 1;
            return 2;
        }

        /// <summary>Bytes per row: DWORD-aligned, or whole groups of 6 pixels in 16 bytes for Y210.</summary>
        public static int Stride(Guid subType, int width)
        {
            if (subType == Hdv62MediaSubType.YU10)
            {
                return (width * 16 / 6 + 15) & ~15;
            }
            return (width * BytesPerPixel(subType) + 3) & ~3;
        }

        /// <summary>
        /// Writes frame number <paramref name="frame"/>: colour bars over the top two thirds, in an
        /// order turned by the routed input, crossed by a moving box of their inverse colours;
        /// below, grey ramps, one more per port, scrolling. Without a signal the frame is black.
        /// Returns the length written.
        /// </summary>
        public static int Render(VideoPort port, Guid subType, int width, int height, long frame, IntPtr buffer)
        {
            int sceneWidth, sceneHeight, left, top;
            port.View(width, height, out sceneWidth, out sceneHeight, out left, out top);
            int stride = Stride(subType, width);
            int boxTop = sceneHeight / 4, boxEnd = boxTop + sceneHeight / 6, barsEnd = sceneHeight * 2 / 3;
            bool signal = port.HasSignal;
            bool topDown = port.TopDown(subType);

            // Every row of the frame is one of these, so each is generated once per frame.
            byte[][] rows = new byte[4][];
            for (int kind = 0; kind < 4; kind++)
            {
                rows[kind] = Row(port, (Kind)kind, subType, width, stride, left, sceneWidth, sceneHeight, frame);
            }

            for (int y = 0; y < height; y++)
            {
                int sy = y + top;
                Kind kind = !signal ? Kind.Black : sy >= barsEnd ? Kind.Ramp : sy >= boxTop && sy < boxEnd ? Kind.Box : Kind.Bars;
                fixed (byte* source = rows[(int)kind])
                {
                    Buffer.MemoryCopy(source, (byte*)buffer + (long)(topDown ? y : height - 1 - y) * stride, stride, stride);
                }
            }
            return stride * height;
        }

        private static byte[] Row(VideoPort port, Kind kind, Guid subType, int width, int stride, int left, int sceneWidth, int sceneHeight, long frame)
        {
            double gain, offset, hue, saturation, uShift, vShift;
            port.Transform(out gain, out offset, out hue, out saturation, out uShift, out vShift);
            double cos = Math.Cos(hue * Math.PI / 180) * saturation, sin = Math.Sin(hue * Math.PI / 180) * saturation;
            int boxLeft = (int)(frame * sceneWidth / 120 % sceneWidth), boxSize = sceneHeight / 6;
            int period = Math.Max(2, sceneWidth / (port.Index + 1));

            int[] Y = new int[width], U = new int[width], V = new int[width];
            for (int x = 0; x < width; x++)
            {
                int sx = ((x + left) % sceneWidth + sceneWidth) % sceneWidth;
                int rgb = Bars[(sx * 8 / sceneWidth + port.Input) % 8];
                if (kind == Kind.Box && (sx - boxLeft + sceneWidth) % sceneWidth < boxSize)
                {
                    rgb ^= 0xFFFFFF;
                }
                else if (kind == Kind.Ramp)
                {
                    rgb = (int)((sx + frame * 2) % period * 255 / (period - 1)) * 0x010101;
                }
                else if (kind == Kind.Black)
                {
                    rgb = 0;
                }
                int r = rgb >> 16, g = rgb >> 8 & 0xFF, b = rgb & 0xFF;
                double luma = 0.299 * r + 0.587 * g + 0.114 * b, u = (b - luma) / 1.77, v = (r - luma) / 1.403;
                Y[x] = Clamp((luma - 128) * gain + 128 + offset);
                U[x] = Clamp(128 + u * cos - v * sin + uShift);
                V[x] = Clamp(128 + u * sin + v * cos + vShift);
            }
            return Pack(subType, Y, U, V, stride);
        }

        private static byte[] Pack(Guid subType, int[] Y, int[] U, int[] V, int stride)
        {
            int width = Y.Length;
            byte[] row = new byte[stride];
            if (subType == MediaSubType.YUY2)
            {
                for (int x = 0; x < width; x += 2)
                {
                    int x1 = Math.Min(x + 1, width - 1);
                    row[2 * x] = (byte)Y[x];
                    row[2 * x + 1] = (byte)((U[x] + U[x1]) / 2);
                    row[2 * x + 2] = (byte)Y[x1];
                    row[2 * x + 3] = (byte)((V[x] + V[x1]) / 2);
                }
            }
            else if (subType == Hdv62MediaSubType.YUV8)
            {
                for (int x = 0; x < width; x++)
                {
                    row[3 * x] = (byte)Y[x];
                    row[3 * x + 1] = (byte)U[x];
                    row[3 * x + 2] = (byte)V[x];
                }
            }
            else if (subType == Hdv62MediaSubType.YU10)
            {
                // Each 16 bytes hold 6 pixels as 10-bit fields, little-endian: Y0 U01 Y1 V01 Y2 U23
                // from bit 0, then Y3 V23 Y4 U45 Y5 V45 from bit 64, 10 bits apart.
                for (int x = 0; x < width; x += 6)
                {
                    int[] fields = new int[12];
                    for (int k = 0; k < 3; k++)
                    {
                        int p0 = Math.Min(x + 2 * k, width - 1), p1 = Math.Min(x + 2 * k + 1, width - 1);
                        fields[4 * k] = Y[p0];
                        fields[4 * k + 1] = (U[p0] + U[p1]) / 2;
                        fields[4 * k + 2] = Y[p1];
                        fields[4 * k + 3] = (V[p0] + V[p1]) / 2;
                    }
                    ulong low = 0, high = 0;
                    for (int f = 0; f < 6; f++)
                    {
                        low |= (ulong)Ten(fields[f]) << (10 * f);
                        high |= (ulong)Ten(fields[f + 6]) << (10 * f);
                    }
                    for (int i = 0; i < 8; i++)
                    {
                        row[x / 6 * 16 + i] = (byte)(low >> (8 * i));
                        row[x / 6 * 16 + 8 + i] = (byte)(high >> (8 * i));
                    }
                }
            }
            else
            {
                int size = BytesPerPixel(subType);
                for (int x = 0; x < width; x++)
                {
                    int r = Clamp(Y[x] + 1.403 * (V[x] - 128));
                    int g = Clamp(Y[x] - 0.344 * (U[x] - 128) - 0.714 * (V[x] - 128));
                    int b = Clamp(Y[x] + 1.77 * (U[x] - 128));
                    int value;
                    if (subType == MediaSubType.RGB32) value = b | g << 8 | r << 16 | 0xFF << 24;
                    else if (subType == MediaSubType.RGB24) value = b | g << 8 | r << 16;
                    else if (subType == MediaSubType.RGB565) value = b >> 3 | g >> 2 << 5 | r >> 3 << 11;
                    else if (subType == MediaSubType.RGB555) value = b >> 3 | g >> 3 << 5 | r >> 3 << 10;
                    else if (subType == Hdv62MediaSubType.BGR30) value = Ten(r) | Ten(g) << 10 | Ten(b) << 20;
                    else value = Y[x];
                    for (int i = 0; i < size; i++)
                    {
                        row[size * x + i] = (byte)(value >> (8 * i));
                    }
                }
            }
            return row;
        }

        private static int Ten(int value) { return value << 2 | value >> 6; }

        private static int Clamp(double value) { return value < 0 ? 0 : value > 255 ? 255 : (int)(value + 0.5); }
    }
}
