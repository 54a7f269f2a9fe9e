/*
 * Handles mouse input on the 4-by-4 grid of frame picture boxes, indexed by port i and channel j.
 * MouseDown selects the clicked frame and arms either a rubber-band drag (left button) or a pan
 * (right button), anchored at the click point in ImageDragRect. MouseMove then acts on those
 * flags: a drag draws a four-sided outline from the Rec controls, a pan shifts v_FrameRect and
 * redraws, and otherwise, over the depend frame, it shows the pixel coordinate, pixel value and
 * channel statistics in the status strip. Both handlers share ImageDragging, ImageMoving,
 * ImageDragRect and Para_Depend_Port/Channel, so MouseDown must run before MouseMove can continue
 * a drag or pan.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Imaging;
using DirectShowLib;
using System.Drawing;
using Microsoft.VisualBasic.Devices;
using Microsoft.Win32;
using Microsoft.VisualBasic.CompilerServices;

namespace ViewCreatorPro
{
    public partial class MainForm : Form
    {
        #region Design - Functions - - 畫面設計相關的程式
 
        /// <summary>
        /// Runs on every mouse move over a frame picture box; only a frame marked in v_Selecting
        /// reacts, and only the depend frame gets the value readout.
        /// </summary>
        private void ImageDrawMouseMove(object sender, MouseEventArgs e)
        {
            if (e.X < 0 || e.Y < 0 || CurrentDevice == null)  {
                return;
            }
            int i, j = 0;
            // k is a sentinel: it stays 4 unless the sender is found in v_FrameImage.
            int k = 4;
            PictureBox ImageDraw = ((PictureBox)(sender));
            {
                var dev = CurrentDevice;
                //===== 取得目前被選擇的Frame ID和Channel Path ID
                for (i = 0; i < 4; i++)  {
                    for (j = 0; j < 4; j++)  {
                        // On a match, i is set to 3 and the inner loop breaks, so the outer
                        // increment ends the scan with j still holding the channel and k holding
                        // the port. With no match, k stays 4 and j ends at 4, which the check
                        // below rejects.
                        if (ImageDraw == dev.v_FrameImage[i, j])  {
                            k = i;
                            i = 3;
                            break;
                        }
                    }
                }
                i = k;
                //===== i,j必須是Frame ID和Channel Path ID  // 不是就離開
                if (i == 4 || j == 4)  {
                    return;
                }
                // 不是被選擇的Frame和Channel Path
                if (dev.v_Selecting[i, j] == false)  {
                    return;
                }
                // A frame with no buffer or image cancels any drag or pan in progress and restores
                // the cursor, so a stale gesture does not resume later.
                if (dev.v_FrameAddress[i, j] == IntPtr.Zero || dev.v_FrameImage[i, j].Image == null)  {
                    ImageDragging = false;
                    ImageMoving = false;
                    Cursor = Cursors.Default;
                    return;
                }
                // 拖曳
                if (ImageDragging)  {
                    // Size is measured from the MouseDown anchor and goes negative when the
                    // pointer moves left of or above it.
                    ImageDragRect.Width = e.X - ImageDragRect.Left;
                    ImageDragRect.Height = e.Y - ImageDragRect.Top;
                    //===== 按住Shift時維持比例
                    int ww, wh;
                    double w, h;
                    // With Shift held, the drag is scaled to one channel cell's aspect ratio: two
                    // or more channels halve the cell width, three or more also halve its height.
                    // w and h are the drag as fractions of the cell size less 4 pixels.
                    if (CurrentKey.ShiftKeyDown)  {
                        ww = PortFrameBox[i].Width;
                        wh = PortFrameBox[i].Height;
                        if (Cur_ChannelCount >= 2)  {
                            ww /= 2;
                        }
                        if (Cur_ChannelCount >= 3)  {
                            wh /= 2;
                        }
                        w = ImageDragRect.Width / (double)(ww - 4);
                        h = ImageDragRect.Height / (double)(wh - 4);
                        // The larger fraction drives the other side. For example, with one channel
                        // and a 404x304 box, a 100x30 drag gives w=0.25 and h=0.1, so Height
                        // becomes (int)(0.25*300)=75, giving a 100x75 rectangle. The sign is then
                        // copied from the original drag direction.
                        if (Math.Abs(w) > Math.Abs(h))  {
                            ImageDragRect.Height = (int)((w * (PortFrameBox[i].Height - 4)) / (Cur_ChannelCount >= 3 ? 2 : 1));
                            ImageDragRect.Height = h > 0 ? Math.Abs(ImageDragRect.Height) : -Math.Abs(ImageDragRect.Height);
                        }
                        else {
                            ImageDragRect.Width = (int)((h * (PortFrameBox[i].Width - 4)) / (Cur_ChannelCount >= 2 ? 2 : 1));
                            ImageDragRect.Width = w > 0 ? Math.Abs(ImageDragRect.Width) : -Math.Abs(ImageDragRect.Width);
                        }
                    }
                    // Clamps the moving corner into the picture box: Right stops at 0 and at
                    // Width-1, Bottom at 0 and at Height-1. The anchor corner itself is not moved.
                    if (ImageDragRect.Right < 0)  {
                        ImageDragRect.Width = -ImageDragRect.Left;
                    }
                    if (ImageDragRect.Right >= dev.v_FrameImage[i, j].Width)  {
                        ImageDragRect.Width = dev.v_FrameImage[i, j].Width - ImageDragRect.Left - 1;
                    }
                    if (ImageDragRect.Bottom < 0)  {
                        ImageDragRect.Height = -ImageDragRect.Top;
                    }
                    if (ImageDragRect.Bottom >= dev.v_FrameImage[i, j].Height)  {
                        ImageDragRect.Height = dev.v_FrameImage[i, j].Height - ImageDragRect.Top - 1;
                    }
                    Rectangle r = new Rectangle();
                    // Normalises the signed drag into r with a positive width and height, so a
                    // drag up or left still places the outline correctly.
                    if (ImageDragRect.Width > 0)  {
                        r.X = ImageDragRect.Left;
                        r.Width = ImageDragRect.Width;
                    }
                    else {
                        r.X = ImageDragRect.Right;
                        r.Width = -ImageDragRect.Width;
                    }
                    if (ImageDragRect.Height > 0)  {
                        r.Y = ImageDragRect.Top;
                        r.Height = ImageDragRect.Height;
                    }
                    else {
                        r.Y = ImageDragRect.Bottom;
                        r.Height = -ImageDragRect.Height;
                    }
                    // The transparent overlay and focus cross are hidden while dragging. Rec 0 to
                    // 3 are one-pixel-thick top, right, bottom and left edges of r.
                    Transparent[i, j].Visible = false;
                    Cross[i, j, 0].Visible = false;
                    Cross[i, j, 1].Visible = false;
                    Rec[i, j, 0].Location = new Point(r.Left, r.Top);
                    Rec[i, j, 0].Size = new Size(r.Width, 1);
                    Rec[i, j, 1].Location = new Point(r.Right, r.Top);
                    Rec[i, j, 1].Size = new Size(1, r.Height);
                    Rec[i, j, 2].Location = new Point(r.Left, r.Bottom);
                    Rec[i, j, 2].Size = new Size(r.Width, 1);
                    Rec[i, j, 3].Location = new Point(r.Left, r.Top);
                    Rec[i, j, 3].Size = new Size(1, r.Height);
                    Rec[i, j, 0].Visible = true;
                    Rec[i, j, 1].Visible = true;
                    Rec[i, j, 2].Visible = true;
                    Rec[i, j, 3].Visible = true;
                }
                else if (ImageMoving)  {
                    // The screen-pixel delta since the last anchor is divided by the magnification
                    // to give a delta in source-image pixels.
                    int rx = (int)((e.X - ImageDragRect.X) / dev.v_WidthMagnify[i, j]);
                    int ry = (int)((e.Y - ImageDragRect.Y) / dev.v_HeightMagnify[i, j]);
                    // The anchor moves only once at least one source pixel has been covered, so
                    // slow sub-pixel motion builds up instead of being lost to truncation.
                    if (Math.Abs(rx) >= 1)  {
                        ImageDragRect.X = e.X;
                    }
                    if (Math.Abs(ry) >= 1)  {
                        ImageDragRect.Y = e.Y;
                    }
                    // Subtracting the delta makes the image follow the pointer. The view origin is
                    // then clamped to between 0 and the frame size minus the visible extent; if
                    // the image is smaller than the view, it falls back to 0.
                    dev.v_FrameRect[i, j].X = dev.v_FrameRect[i, j].X - rx;
                    if (dev.v_FrameRect[i, j].Left < 0)  {
                        dev.v_FrameRect[i, j].X = 0;
                    }
                    if (dev.v_FrameRect[i, j].Right >= dev.v_FrameInfo_Width[i])  {
                        dev.v_FrameRect[i, j].X = (int)(dev.v_FrameInfo_Width[i] - dev.v_FrameImage[i, j].Width / dev.v_WidthMagnify[i, j]);
                        if (dev.v_FrameRect[i, j].Left < 0)  {
                            dev.v_FrameRect[i, j].X = 0;
                        }
                    }
                    dev.v_FrameRect[i, j].Y = dev.v_FrameRect[i, j].Y - ry;
                    if (dev.v_FrameRect[i, j].Top < 0)  {
                        dev.v_FrameRect[i, j].Y = 0;
                    }
                    if (dev.v_FrameRect[i, j].Bottom >= dev.v_FrameInfo_Height[i])  {
                        dev.v_FrameRect[i, j].Y = (int)(dev.v_FrameInfo_Height[i] - dev.v_FrameImage[i, j].Height / dev.v_HeightMagnify[i, j]);
                        if (dev.v_FrameRect[i, j].Top < 0)  {
                            dev.v_FrameRect[i, j].Y = 0;
                        }
                    }
                    // Scroll bars are synced to the new origin and the overlays are redrawn. The
                    // return skips the value readout while panning.
                    VScro[i, j].Value = dev.v_FrameRect[i, j].Top;
                    HScro[i, j].Value = dev.v_FrameRect[i, j].Left;
                    DrawFocusValueLine();
                    DrawFocusCross();
                    DrawHsiConversionLine();
                    dev.Draw(i, j);
                    return;
                }

                #region "找值功能"

                // The coordinate and value readout applies only to the depend frame chosen by a
                // plain click in MouseDown.
                if (i == Para_Depend_Port && j == Para_Depend_Channel)  {
                    Point wp;
                    Point p =  new Point {X = e.X, Y = e.Y};
                    wp = dev.TranslateCoordinate(i, j, p);
                    // TranslateCoordinate maps a screen point to image coordinates. A negative
                    // result is treated as off-image, and the status fields are left unchanged.
                    if (wp.X >= 0 && wp.Y >= 0)  {
                        ToolStripStatusPixel.Text = "p = (" + wp.X + "," + wp.Y + ")";
                    }
                    else {
                        return;
                    }
                  
                    int[] dv;

                    //===== 不找值
                    if (ToolButtonFocusCross.Checked) {
                        // In focus-cross mode the readout stops after the pixel coordinate, and
                        // v_ImageCursorCoordinate is not updated.
                        return;
                    }
                    //===== 顯示數值資訊
                    else {
                        // The format is chosen in order: a bit count below 15 is raw data with a
                        // single value in dv[0]; otherwise a color format of 6 or more is YUV;
                        // everything else is RGB.
                        dv = dev.GetDataValue(i, j, wp);
                        //===== 影像源是Raw Data (bitCount < 15)
                        if (dev.v_FrameInfo_BitCount[i] < 15)  {
                            ToolStripStatusValue.Text = "v = " + dv[0];
                            // The statistics rows are printed as Min, Max, Avg from indexes 2, 1
                            // and 0, followed by the separate standard-deviation array.
                            ToolStripStatisticsR.Text = "R(Min,Max,Avg,SD) = (" +
                                                       dev.v_StatisticsR[i, 2] + "," + dev.v_StatisticsR[i, 1] + "," + dev.v_StatisticsR[i, 0] + "," + dev.v_StatisticsSD_R[i] + ")";
                            ToolStripStatisticsG.Text = "G(Min,Max,Avg,SD) = (" +
                                                       dev.v_StatisticsG[i, 2] + "," + dev.v_StatisticsG[i, 1] + "," + dev.v_StatisticsG[i, 0] + "," + dev.v_StatisticsSD_G[i] + ")";
                            ToolStripStatisticsB.Text = "B(Min,Max,Avg,SD) = (" +
                                                       dev.v_StatisticsB[i, 2] + "," + dev.v_StatisticsB[i, 1] + "," + dev.v_StatisticsB[i, 0] + "," + dev.v_StatisticsSD_B[i] + ")";
                        }
                        //===== 影像源是YUV
                        else if (dev.v_FrameInfo_ColorFormat[i] >= 6)  {
                            // The components are printed from dv[2] down to dv[0], so
                            // GetDataValue's element order is the reverse of the labels shown.
                            ToolStripStatusValue.Text = "v = YUV(" + dv[2] + "," + dv[1] + "," + dv[0] + ")";
                            ToolStripStatisticsR.Text = "Y(Min,Max,Avg,SD) = (" +
                                                       dev.v_StatisticsR[i, 2] + "," + dev.v_StatisticsR[i, 1] + "," + dev.v_StatisticsR[i, 0] + "," + dev.v_StatisticsSD_R[i] + ")";
                            ToolStripStatisticsG.Text = "U(Min,Max,Avg,SD) = (" +
                                                       dev.v_StatisticsG[i, 2] + "," + dev.v_StatisticsG[i, 1] + "," + dev.v_StatisticsG[i, 0] + "," + dev.v_StatisticsSD_G[i] + ")";
                            ToolStripStatisticsB.Text = "V(Min,Max,Avg,SD) = (" +
                                                       dev.v_StatisticsB[i, 2] + "," + dev.v_StatisticsB[i, 1] + "," + dev.v_StatisticsB[i, 0] + "," + dev.v_StatisticsSD_B[i] + ")";
                        }
                        //===== 影像源是RGB
                        else  {
                            ToolStripStatusValue.Text = "v = RGB(" + dv[2] + "," + dv[1] + "," + dv[0] + ")";
                            ToolStripStatisticsR.Text = "R(Min,Max,Avg,SD) = (" +
                                                       dev.v_StatisticsR[i, 2] + "," + dev.v_StatisticsR[i, 1] + "," + dev.v_StatisticsR[i, 0] + "," + dev.v_StatisticsSD_R[i] + ")";
                            ToolStripStatisticsG.Text = "G(Min,Max,Avg,SD) = (" +
                                                       dev.v_StatisticsG[i, 2] + "," + dev.v_StatisticsG[i, 1] + "," + dev.v_StatisticsG[i, 0] + "," + dev.v_StatisticsSD_G[i] + ")";
                            ToolStripStatisticsB.Text = "B(Min,Max,Avg,SD) = (" +
                                                       dev.v_StatisticsB[i, 2] + "," + dev.v_StatisticsB[i, 1] + "," + dev.v_StatisticsB[i, 0] + "," + dev.v_StatisticsSD_B[i] + ")";
                        }
                    }
                    // Records the last image coordinate under the cursor for this frame; it is
                    // reached only after a value has been shown.
                    dev.v_ImageCursorCoordinate[i, j].X = wp.X;
                    dev.v_ImageCursorCoordinate[i, j].Y = wp.Y;
                }
                #endregion
            }
        }
        
        /// <summary>
        /// Updates the selection when a frame is clicked, then starts a drag or pan on the depend
        /// frame.
        /// </summary>
        private void ImageDrawMouseDown(object sender, MouseEventArgs e)
        {
            if (CurrentDevice == null)  {
                return;
            }
            int i, j;
            bool dependChanged = false;
            PictureBox ImageDraw = ((PictureBox)(sender));
            //===== 取得目前被選擇的Frame ID和Channel Path ID
            for (i = 0; i < 4; i++)  {
                for (j = 0; j < 4; j++)  {
                    if (ImageDraw == CurrentDevice.v_FrameImage[i, j])  {
                        // A plain click makes the clicked frame the depend frame and clears every
                        // other selection. With Ctrl held, the clicked frame is added to the
                        // selection, others keep their state, and the depend frame does not
                        // change.
                        if (CurrentKey.CtrlKeyDown == false)  {
                            if (i != Para_Depend_Port || j != Para_Depend_Channel)  {
                                dependChanged = true;
                                Para_Depend_Port = i;
                                Para_Depend_Channel = j;
                            }
                        }
                        CurrentDevice.v_Selecting[i, j] = true;
                        ChannelFrameBox[i, j].BackColor = Color.Blue;
                    }
                    else if (CurrentKey.CtrlKeyDown == false)  {
                        CurrentDevice.v_Selecting[i, j] = false;
                        ChannelFrameBox[i, j].BackColor = Color.DarkGray;
                    }
                }
            }
            //===== 若選擇改變則更新視窗參數
            if (dependChanged)  {
                // The window parameters are reloaded only when the depend frame actually changed,
                // not on every click.
                RefreshWindowElementParameter(Para_Depend_Port, Para_Depend_Channel);
            }
            // The gesture is checked against the depend frame, which, after a Ctrl-click, may not
            // be the frame just clicked.
            i = Para_Depend_Port;
            j = Para_Depend_Channel;
            if (CurrentDevice.v_FrameAddress[i, j] == IntPtr.Zero)  {
                return;
            }
            // 設定為Drag
            if (e.Button == MouseButtons.Left)  {
                // Left starts a rubber-band drag and right starts a pan; other buttons only change
                // the selection but still reset the anchor below.
                ImageDragging = true;
            }
                // 設定為Move
            else if (e.Button == MouseButtons.Right)  {
                ImageMoving = true;
                Cursor = Cursors.NoMove2D;
            }
            // A zero-size rectangle at the click point: for a drag it is the fixed corner, for a
            // pan its X and Y hold the last pointer position used by MouseMove.
            ImageDragRect.X = e.X;
            ImageDragRect.Y = e.Y;
            ImageDragRect.Width = 0;
            ImageDragRect.Height = 0;
        }
        #endregion
    }
}
