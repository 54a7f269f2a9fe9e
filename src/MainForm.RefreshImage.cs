/*
 * Lays out and scrolls the video display panes of up to 4 ports with up to 4 channels each.
 * RefreshImage places a channel's pane inside its port's frame box and decides which scrollbars it
 * needs. It then sizes the image control and computes v_FrameRect, the part of the captured frame
 * that is shown, centred on a given source point. The scroll handlers keep that rectangle in step
 * with the bars and move the selection to the channel whose bar was touched. A changed selection
 * calls RefreshWindowElementParameter to update the toolbar, adjustment controls and status texts,
 * and while the mouse is over a bar TimerDraw keeps redrawing the selected channel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;   //Marshal 類別
using System.IO;                        //FileStream類別 
using DirectShowLib;     //自定義library,兩個檔案在 專案->加入參考 的COM欄位裡面 

namespace ViewCreatorPro
{
	public partial class MainForm : Form
	{
		//*************************************************************************************************

		public void RefreshImage(int port , int channel , int x , int y , bool IsRedraw )
		{
			// x and y are a point in source-frame pixels that the visible region is centred on.
			// IsRedraw only controls whether Draw is called at the end; the layout is recomputed
			// either way.
			int WidthArea = PortFrameBox[port].Width;   		      //顯示影像區的寬度
			int HeightArea = PortFrameBox[port].Height ;			    //顯示影像區的高度
			int Left = 0;
			int Top = 0;

			if( Cur_ChannelCount >= 2 )
			{
				// Example with 4 channels: channel 3 gets Left = 1*(W/2) and Top = 1*(H/2), the
				// bottom-right quarter. With exactly 2 channels Top stays 0, so the two panes sit
				// side by side.
				Left = ( channel % 2 ) * ( WidthArea/2 );               //以左上為聲道0原則
				Top = ( Cur_ChannelCount >= 3 ) ? ( channel / 2 ) * ( HeightArea/2 ) : 0;         //依照物理位置
			}
			else
			{
				Left = 0;
				Top = 0;
			}
			// Width halves from 2 channels up but height only from 3 up, so a 2-channel layout
			// uses half-width, full-height panes.
			int Width = ( Cur_ChannelCount  >= 2 ) ? WidthArea/2 : WidthArea ;     //每聲道影像顯示區的寬度
			int Height = ( Cur_ChannelCount >= 3 ) ? HeightArea/2 : HeightArea ;   //每聲道影像顯示區的高度


			// Shrinks the pane to the magnified image plus a 4-pixel margin. Example: frame width
			// 640 at magnify 0.5 gives 320 + 4 = 324, so a 400-pixel slot becomes 324. A pane that
			// is not shrunk is limited by its slot and may need a scrollbar.
			if( Width > ( int )( CurrentDevice.v_FrameInfo_Width[ port ] * CurrentDevice.v_WidthMagnify[ port , channel ] ) + 4 )
			{
				//若影像區大於影像的寬度一像素以上
				//為了要更像真的影像畫面另預留用來畫上下左右所選像素的所在位置 所以大於4個像素
				Width = ( int )( CurrentDevice.v_FrameInfo_Width[ port ] * CurrentDevice.v_WidthMagnify[ port , channel ] ) + 4;
			}
			if( Height > ( int )( CurrentDevice.v_FrameInfo_Height[ port ] * CurrentDevice.v_HeightMagnify[ port , channel ] ) + 4 )
			{
				Height = ( int )( CurrentDevice.v_FrameInfo_Height[ port ] * CurrentDevice.v_HeightMagnify[ port , channel ] ) + 4;
			}

			//設定聲道影像顯示區外框
			ChannelFrameBox[ port , channel ].Location = new Point( Left , Top );
			ChannelFrameBox[ port , channel ].Size = new Size( Width , Height );

			//先將事件屏蔽掉, 避免在設定MAXIMUM的時候會打開寫文章的那個開關
			HScro[port , channel].Scroll -= new ScrollEventHandler( HScrollBarScroll );
			// The handlers are attached again further down only for bars that end up visible, so a
			// bar hidden in this pass is left with no handlers. Removing first also keeps repeated
			// calls from stacking duplicate subscriptions; removing a delegate that was never
			// added does nothing.
			VScro[port , channel].Scroll -= new ScrollEventHandler( VScrollBarScroll );

			HScro[port , channel].MouseEnter -= new EventHandler( HScrollMouseEnter );  //釋放Mouse事件處理常式
			HScro[port , channel].MouseLeave -= new EventHandler( HScrollMouseLeave );  //釋放Mouse事件處理常式
			VScro[port , channel].MouseEnter -= new EventHandler( VScrollMouseEnter );  //釋放Mouse事件處理常式
			VScro[port , channel].MouseLeave -= new EventHandler( VScrollMouseLeave );  //釋放Mouse事件處理常式

			// Bit flags: 1 means a horizontal bar is needed, 2 a vertical bar, and 3 both.
			int ScrollSet = 0;                                 //捲軸旗標
			// Usable inner extent of the pane after the 4-pixel margin. When the pane was shrunk
			// to image + 4, this equals the magnified image size, so no bar appears on that axis.
			int FrameRight = ChannelFrameBox[ port , channel ].Width - 4; 
			int FrameBottom = ChannelFrameBox[ port , channel ].Height - 4;

			//設定聲道影像顯示區外框橫向捲軸
			int View_ImageWidth = (int)( CurrentDevice.v_FrameInfo_Width[port] * CurrentDevice.v_WidthMagnify[port , channel] );
			// Example: a 500-pixel slot gives FrameRight 496, and a 700-pixel magnified image
			// exceeds it, so the horizontal bar is shown.
			if( View_ImageWidth > FrameRight )
			{
				HScro[port , channel].Visible = true;                     //捲軸顯示 
				ScrollSet = 1;
			}

			//設定聲道影像顯示區外框縱向捲軸
			int View_ImageHeight = (int)( CurrentDevice.v_FrameInfo_Height[port] * CurrentDevice.v_HeightMagnify[port , channel] );
			if( View_ImageHeight > FrameBottom )                       //如有超出捲軸出現
			{
				VScro[port , channel].Visible = true;
				ScrollSet |= 2;                                        //旗標
			}

			//增加外框捲軸高寬
			if( ScrollSet == 1 )
			{		
				//只有橫向捲軸                                              
				if( View_ImageHeight > FrameBottom - HScro[port , channel].Height)    //正常上下會有間距 4 個像素 
				{
					//橫向捲軸的高度
					if( ChannelFrameBox[port , channel].Height + HScro[port , channel].Height < ( ( Cur_ChannelCount >= 3 ) ? HeightArea/2 : HeightArea ) )
					{
						//增加捲軸後高度沒有超出影像區 則增加捲軸高度
						ChannelFrameBox[port , channel].Height += HScro[port , channel].Height;
					}
					else
					{
						//增加捲軸後高度超出影像區 則影像區以最大為主
						ChannelFrameBox[port , channel].Height = ( Cur_ChannelCount >= 3 ) ? HeightArea/2 : HeightArea ;
						// The pane already fills its slot, and the horizontal bar now covers part
						// of the image height, so a vertical bar is needed as well.
						VScro[port , channel].Visible = true;                //捲軸顯示
						ScrollSet |= 2;                                       //旗標
					}
					// Recomputed so that the bar placement below uses the grown pane height rather
					// than the old one.
					FrameBottom = ChannelFrameBox[port , channel].Height - 4;
				}
			}
			else if( ScrollSet == 2)
			{
				//只有縱向捲軸
				if( View_ImageWidth > ( FrameRight - VScro[port , channel].Width ) )
				{
					//縱向捲軸的寬度
					if( ( ChannelFrameBox[port , channel].Width + VScro[port , channel].Width ) < ( ( Cur_ChannelCount  >= 2 ) ? WidthArea/2 : WidthArea ) )
					{
						//增加捲軸後寬度沒有超出影像區 則增加捲軸寬度
						ChannelFrameBox[ port , channel ].Width += VScro[ port , channel ].Width;
					}
					else
					{
						//增加捲軸後寬度超出影像區 則影像區以最大為主
						ChannelFrameBox[ port , channel ].Width = ( Cur_ChannelCount  >= 2 ) ? WidthArea /2 : WidthArea ;
						// Same reasoning with the axes swapped: the vertical bar narrows the view
						// enough that a horizontal bar is also needed.
						HScro[ port , channel ].Visible = true;                 //捲軸顯示
						ScrollSet |= 1;                                        //旗標
					}
					// Recomputed so that bar placement uses the grown pane width.
					FrameRight = ChannelFrameBox[ port , channel ].Width - 4;
				}
			}


			//設定橫向影像顯示區寬度和縱向影像顯示區高度
			if( ( ScrollSet & 1 ) == 0 )
				HScro[ port , channel ].Visible = false;     
			// Hides bars that are not flagged, including any bar that was shown earlier in this
			// method and then not flagged.
			if( ( ScrollSet & 2 ) == 0 )
				VScro[ port , channel ].Visible = false;     


			//計算顯示幅位置
			int Y = CurrentDevice.v_FrameImage[ port , channel ].Top;
			// Scrollbars are positioned relative to the image control's top-left corner, so X and
			// Y are read before its size changes.
			int X = CurrentDevice.v_FrameImage[ port , channel ].Left; 

			//設定影像寬高
			double Ratio ;
			// The image control's size depends on the bars. With no bars it is the full magnified
			// image. Along a scrolled axis its size is the bar's length, so the pane clips the
			// image there.
			switch( ScrollSet )
			{
				case 0:
					CurrentDevice.v_FrameImage[ port , channel ].Width = (int)( CurrentDevice.v_FrameInfo_Width[port] * CurrentDevice.v_WidthMagnify[port , channel] );
					CurrentDevice.v_FrameImage[ port , channel ].Height = (int)( CurrentDevice.v_FrameInfo_Height[port] * CurrentDevice.v_HeightMagnify[port , channel] );
					break;
				case 1:
					// The horizontal bar lies along the bottom of the inner area and spans
					// FrameRight.
					HScro[ port , channel ].Top = Y + FrameBottom - HScro[port , channel].Height;
					HScro[ port , channel ].Left = X;
					HScro[ port , channel ].Width = FrameRight;
					CurrentDevice.v_FrameImage[ port , channel ].Width = HScro[ port , channel ].Width;
					CurrentDevice.v_FrameImage[ port , channel ].Height = (int)( CurrentDevice.v_FrameInfo_Height[port] * CurrentDevice.v_HeightMagnify[port , channel] );
					break;
				case 2:
					// The vertical bar lies along the right edge and spans FrameBottom.
					VScro[ port , channel ].Top = Y;
					VScro[ port , channel ].Left = X + FrameRight - VScro[ port , channel ].Width;
					VScro[ port , channel ].Height = FrameBottom;
					CurrentDevice.v_FrameImage[ port , channel ].Width = (int)( CurrentDevice.v_FrameInfo_Width[port] * CurrentDevice.v_WidthMagnify[port , channel] );
					CurrentDevice.v_FrameImage[ port , channel ].Height = VScro[ port , channel ].Height;
					break;
				case 3:
					HScro[ port , channel ].Top = Y + FrameBottom - HScro[ port , channel ].Height ;
					HScro[ port , channel ].Left = X ;
					// With both bars, each is shortened by the other's thickness so the two do not
					// overlap in the corner.
					HScro[ port , channel ].Width = FrameRight - VScro[ port , channel ].Width ;
					VScro[ port , channel ].Top = Y  ;
					VScro[ port , channel ].Left = X + FrameRight - VScro[ port , channel ].Width ;
					VScro[ port , channel ].Height = FrameBottom - HScro[ port , channel ].Height ;
					CurrentDevice.v_FrameImage[ port , channel ].Width = HScro[ port , channel ].Width;
					CurrentDevice.v_FrameImage[ port , channel ].Height = VScro[ port , channel ].Height;
					break;
				default:
					break;
			}

			//指定顯示幅長寬 Width ,Height 是影像放大後的寬高, 設定完後 修改要顯示幅的長寬之後將Rect 矩形回傳給影像進行計算
			CurrentDevice.v_FrameRect[port , channel].X = (int)( x - CurrentDevice.v_FrameImage[port , channel].Width / CurrentDevice.v_WidthMagnify[port , channel] / 2 );
			// X was just computed as x minus half the visible source width, that is the image
			// width divided by magnify. Example: image 400 at magnify 2 shows 200 source pixels,
			// so x = 300 gives X = 200. A negative result is clamped to 0.
			if( CurrentDevice.v_FrameRect[port , channel].Left < 0 ) 
			{
				CurrentDevice.v_FrameRect[port , channel].X = 0;  //左邊超出影像 則拉回原位
			}

			Ratio = CurrentDevice.v_FrameImage[port , channel].Width / CurrentDevice.v_WidthMagnify[port , channel];
			CurrentDevice.v_FrameRect[port , channel].Width = (int)Ratio;
			// Rounds the source width up so the rectangle covers a partly visible column. Example:
			// 401 / 2 = 200.5 becomes 201. A remainder of 0.001 or less is treated as whole.
			if(  Ratio - CurrentDevice.v_FrameRect[port , channel].Width > 0.001 )
			{
				//如果要顯示的寬度 有小數點 例如 1.1 , 3.34 的時候 則必須要進一位 
				CurrentDevice.v_FrameRect[port , channel].Width += 1;
			}

			// When the view runs past the frame's right edge, it is moved left to end at the edge.
			// Example: frame 640, view 200, x = 600 gives X = 500 and Right 700, so X becomes 440.
			// If the view is wider than the frame, the result goes negative and is clamped to 0.
			if( CurrentDevice.v_FrameRect[port , channel].Right >= CurrentDevice.v_FrameInfo_Width[port] )
			{
				CurrentDevice.v_FrameRect[port , channel].X = (int)( CurrentDevice.v_FrameInfo_Width[port] - CurrentDevice.v_FrameImage[port , channel].Width / CurrentDevice.v_WidthMagnify[port , channel] );
				if( CurrentDevice.v_FrameRect[port , channel].Left < 0 ) 
				{
					CurrentDevice.v_FrameRect[port , channel].X = 0;  //右邊超出影像 則拉回原位
				}
			}

			// The vertical pass mirrors the horizontal one, using y, the image height and the
			// height magnify.
			CurrentDevice.v_FrameRect[port , channel].Y = (int)( y - CurrentDevice.v_FrameImage[port , channel].Height / CurrentDevice.v_HeightMagnify[port , channel] / 2 );
			if( CurrentDevice.v_FrameRect[port , channel].Top < 0 ) 
			{
				CurrentDevice.v_FrameRect[port , channel].Y = 0;  //上邊超出影像 則拉回原位
			}

			// The same round-up rule as the width, applied to the visible source height.
			Ratio = CurrentDevice.v_FrameImage[port , channel].Height / CurrentDevice.v_HeightMagnify[port , channel];
			CurrentDevice.v_FrameRect[port , channel].Height = (int)Ratio;
			if(  Ratio - CurrentDevice.v_FrameRect[port , channel].Height > 0.001 )
			{
				//如果要顯示的高度 有小數點 例如 1.1 , 3.34 的時候 則必須要進一位 
				CurrentDevice.v_FrameRect[port , channel].Height += 1;
			}
			
			// Moves the view up to end at the frame's bottom edge, and clamps it to 0 when the
			// view is taller than the frame.
			if( CurrentDevice.v_FrameRect[port , channel].Bottom >= CurrentDevice.v_FrameInfo_Height[port] )
			{
				CurrentDevice.v_FrameRect[port , channel].Y = (int)( CurrentDevice.v_FrameInfo_Height[port] - CurrentDevice.v_FrameImage[port , channel].Height / CurrentDevice.v_HeightMagnify[port , channel] );
				if( CurrentDevice.v_FrameRect[port , channel].Top < 0 ) 
				{
					CurrentDevice.v_FrameRect[port , channel].Y = 0;  //下邊超出影像 則拉回原位
				}
			}

			// The range is set only when the bar is visible, and only when the visible source
			// width is positive. LargeChange equals that width, so the thumb is proportional. In
			// WinForms the user can only reach Maximum - LargeChange + 1, which here is frame
			// width minus view width.
			if( ( ScrollSet & 1 ) != 0 )
			{
				if( CurrentDevice.v_FrameRect[port , channel].Width > 0 )
				{
					HScro[ port , channel ].LargeChange = CurrentDevice.v_FrameRect[port , channel].Width;
					HScro[ port , channel ].Minimum = 0;
					HScro[ port , channel ].Maximum = CurrentDevice.v_FrameInfo_Width[port] - 1;
					HScro[ port , channel ].Value = CurrentDevice.v_FrameRect[port , channel].Left;
				}
				HScro[ port , channel ].Scroll += new ScrollEventHandler( HScrollBarScroll );
				HScro[port , channel].MouseEnter += new EventHandler( HScrollMouseEnter );
				HScro[port , channel].MouseLeave += new EventHandler( HScrollMouseLeave );
			}
			// The vertical bar mirrors the horizontal one, using heights and Top.
			if( ( ScrollSet & 2 ) != 0 )
			{
				if( CurrentDevice.v_FrameRect[port , channel].Height > 0 )
				{
					VScro[ port , channel ].LargeChange = CurrentDevice.v_FrameRect[port , channel].Height;
					VScro[ port , channel ].Minimum = 0;
					VScro[ port , channel ].Maximum = CurrentDevice.v_FrameInfo_Height[port] - 1;
					VScro[ port , channel ].Value = CurrentDevice.v_FrameRect[port , channel].Top;
				}
				VScro[ port , channel ].Scroll += new ScrollEventHandler( VScrollBarScroll );
				VScro[port , channel].MouseEnter += new EventHandler( VScrollMouseEnter );
				VScro[port , channel].MouseLeave += new EventHandler( VScrollMouseLeave );
			}

			//設定play框大小
			Transparent[ port , channel ].Size = new Size(CurrentDevice.v_FrameImage[port , channel].Width , 1 );
			// The Transparent strip and the horizontal cross line are 1 pixel tall and span the
			// image width. The vertical cross line is 1 pixel wide and spans the image height.
			Cross[ port , channel , 0 ].Size = new Size(CurrentDevice.v_FrameImage[port , channel].Width , 1 );
			Cross[ port , channel , 1 ].Size = new Size(1 , CurrentDevice.v_FrameImage[port , channel].Height );

			// Skips drawing when no image has been assigned to the control yet.
			if( IsRedraw && CurrentDevice.v_FrameImage[ port , channel ].Image != null )
			{			
				//如果可以看到影像 則顯示影像 若沒有則會影響HScrollDraw()
				CurrentDevice.Draw( port , channel );
			}

		}
		//*************************************************************************************************

		private void RefreshWindowElementParameter( int sel_port , int sel_channel )
		{
			// Values are copied by index into the matching text box and trackbar, only for
			// parameters flagged manual; other controls keep their text. The list comes from
			// Para_Depend_Port, not from sel_port.
			int Num = CurrentDevice.v_Adjustments[ Para_Depend_Port ].parameter.Count; 
			Parameter tmpParameter;
			for( int ParaIndex = Num - 1 ; ParaIndex >= 0 ; ParaIndex-- )
			{
				tmpParameter = (Parameter)( CurrentDevice.v_Adjustments[ Para_Depend_Port ].parameter[ ParaIndex ] );
				if( tmpParameter.p_Flag == ViewDevice.ADJUSTMENT_FLAG_MANUAL )
				{
					TextBoxAdjustmentElement[ ParaIndex ].Text = tmpParameter.p_Value.ToString();
					TrackBarAdjustmentElement[ ParaIndex ].Value = tmpParameter.p_Value;
				}
			}

			// Exactly one of the four zoom buttons ends up checked. An unlisted state leaves all
			// four unchanged.
			switch( ZoomState[ sel_port , sel_channel ] )
			{
				case Zoom_State.FitToWindow:
					ToolButtonFitSize.Checked = true;
					ToolButtonOriginalSize.Checked = false;
					ToolButtonZoomIn.Checked = false;
					ToolButtonZoomOut.Checked = false;
					break;
				case Zoom_State.OriginalSize:
					ToolButtonFitSize.Checked = false;
					ToolButtonOriginalSize.Checked = true;
					ToolButtonZoomIn.Checked = false;
					ToolButtonZoomOut.Checked = false;
					break;
				case Zoom_State.ZoomIn:
					ToolButtonFitSize.Checked = false;
					ToolButtonOriginalSize.Checked = false;
					ToolButtonZoomIn.Checked = true;
					ToolButtonZoomOut.Checked = false;
					break;
				case Zoom_State.ZoomOut:
					ToolButtonFitSize.Checked = false;
					ToolButtonOriginalSize.Checked = false;
					ToolButtonZoomIn.Checked = false;
					ToolButtonZoomOut.Checked = true;
					break;
				default:
					break;
			}

			// The "#.#0" format always shows two decimals but no leading zero: 1.5 gives "1.50"
			// and 0.5 gives ".50".
			ToolStripStatusRatios.Text = "ratio = " + CurrentDevice.v_WidthMagnify[sel_port , sel_channel].ToString( "#.#0" ) + ", " + CurrentDevice.v_HeightMagnify[sel_port , sel_channel].ToString( "#.#0" );
			// This device type shows only the port number in the status bar, without a channel.
			if( CurrentDevice.v_DeviceType == ViewDevice.DEVICE_TYPE_HDV62_DS )
			{
				ToolStripStatusCurPort_CurCh.Text = "Port" + sel_port.ToString();
			}
			else
			{
				ToolStripStatusCurPort_CurCh.Text = "Port" + sel_port.ToString() + ", CH" + sel_channel.ToString();
			}
			ToolStripStatusFrames.Text = "total : " + CurrentDevice.v_TotalFrame[sel_port].ToString() + " frames";
			ToolStripCaptureFrameRate.Text = "capture rate = " + CurrentDevice.v_CaptureFPS[sel_port].ToString("#.#0") + " fps";
			ToolStripDisplayFrameRate.Text = "display rate = " + CurrentDevice.v_DisplayFPS[sel_port].ToString("#.#0") + " fps";
			// While this tool is on, the Transparent strip of every one of the 16 port and channel
			// slots is hidden, not only the selected one.
			if( ToolButtonFocusValue.Checked )
			{
				for( int Port = 0; Port < 4;Port++ )
				{
					for( int Ch = 0; Ch < 4; Ch++ )
					{
						Transparent[ Port , Ch ].Visible = false;
					}
				}
			}
			// While this tool is on, both cross lines of all 16 slots are hidden.
			if( ToolButtonFocusCross.Checked )
			{
				for( int Port = 0; Port < 4;Port++ )
				{
					for( int Ch = 0; Ch < 4; Ch++ )
					{
						Cross[ Port , Ch , 0 ].Visible = false;
						Cross[ Port , Ch , 1 ].Visible = false;
					}
				}
			}
			// While this tool is on, all 16 Transparent strips are hidden as well.
			if( ToolButtonHsiConversion.Checked )
			{
				for( int Port = 0; Port < 4;Port++ )
				{
					for( int Ch = 0; Ch < 4; Ch++ )
					{
						Transparent[ Port , Ch ].Visible = false;
					}
				}
			}
			// This block must stay last: it overwrites the status texts set above with zero values
			// when the selected channel has no signal.
			if( CurrentDevice.v_NoSignal[ sel_port , sel_channel ] ) 
			{
				ToolStripStatusPixel.Text = "p = (0,0)";
				ToolStripStatusValue.Text = "v = 0";
				ToolStripCaptureFrameRate.Text = "capture rate = 0.0 fps";
				ToolStripDisplayFrameRate.Text = "display rate = 0.0 fps";
				ToolStripStatusFrames.Text = "total : 0 frames";
				ToolStripStatusRatios.Text = "ratio = 1.00, 1.00";
				ToolStripStatisticsR.Text = "R(Min,Max,Avg,SD) = (0,0,0,0)" ;
				ToolStripStatisticsG.Text = "G(Min,Max,Avg,SD) = (0,0,0,0)" ;
				ToolStripStatisticsB.Text = "B(Min,Max,Avg,SD) = (0,0,0,0)" ;
			}
		}  //RefreshWindowElementParameter()
		//****************************************************************************************
		private void HScrollBarScroll(object sender , ScrollEventArgs e )
		{//水平捲軸移動執行函數
			// Finds which of the 16 bars raised the event. It marks that channel selected and
			// blue, and every other channel unselected and dark gray. If the selection moved, it
			// switches Para_Depend_Port and Para_Depend_Channel and refreshes the controls.
			if(CurrentDevice == null)
				return;
			int Pc = 0;
			int Ch = 0;
			bool IsInvalid = false;
			HScrollBar tmpHScro = ( HScrollBar )sender;
			for( Pc = 0 ; Pc < 4 ; Pc++ )
			{
				for( Ch = 0 ; Ch < 4 ; Ch++ )
				{
					if( tmpHScro == HScro[ Pc , Ch ] )
					{
						//如果切換指定顯示影像窗則重新初始化該影像窗的數值
						if( Pc != Para_Depend_Port || Ch != Para_Depend_Channel )
						{
							IsInvalid = true;//改變影響參數對象
							Para_Depend_Port = Pc;
							Para_Depend_Channel = Ch;
						}
						CurrentDevice.v_Selecting[Pc , Ch ] = true;//選擇框設為true
						ChannelFrameBox[ Pc , Ch ].BackColor = Color.Blue ;//顏色設為深藍
					}
					else
					{
						//將選擇框設為false代表非選擇狀態,並將顏色設為淺灰
						CurrentDevice.v_Selecting[Pc , Ch ] = false;
						ChannelFrameBox[ Pc , Ch ].BackColor = Color.DarkGray ;
					}
				}
			}
			if( IsInvalid )
			{
				RefreshWindowElementParameter( Para_Depend_Port , Para_Depend_Channel );               
			}

			// The rest of the handler works on the selected channel, which the loop has just made
			// the owner of the sender bar.
			Pc = Para_Depend_Port;
			Ch = Para_Depend_Channel;
			CurrentDevice.v_FrameRect[ Pc , Ch].X = HScro[ Pc , Ch ].Value;

			if( CurrentDevice.v_FrameRect[ Pc , Ch].Left < 0 ) 
			{
				CurrentDevice.v_FrameRect[ Pc , Ch].X = 0;  //左邊超出影像 則拉回原位
			}
			// The visible source width here comes from the bar's pixel width, which matches the
			// image width set in RefreshImage.
			double Ratio = HScro[ Pc , Ch ].Width / CurrentDevice.v_WidthMagnify[ Pc , Ch ];
			CurrentDevice.v_FrameRect[ Pc , Ch ].Width = (int)Ratio;
			// Unlike RefreshImage, any fractional part rounds up here. Example: 301 / 2 = 150.5
			// gives 151.
			if(  Ratio > CurrentDevice.v_FrameRect[ Pc , Ch ].Width )
			{
				//如果要顯示的寬度 有小數點 例如 1.1 , 3.34 的時候 則必須要進一位 
				CurrentDevice.v_FrameRect[ Pc , Ch ].Width += 1;
			}
			// Shifts left by the overflow. Example: frame 640, X 500 and width 200 give Right 700,
			// so X drops by 60 to 440. At exactly Right = 640 the shift is 0.
			if( CurrentDevice.v_FrameRect[ Pc , Ch ].Right >= CurrentDevice.v_FrameInfo_Width[ Pc ] )
			{
				CurrentDevice.v_FrameRect[ Pc , Ch ].X -= ( CurrentDevice.v_FrameRect[ Pc , Ch ].Right - CurrentDevice.v_FrameInfo_Width[ Pc ] ) ;
			}
			// Only the overlays are redrawn here; the image itself is redrawn by TimerDraw while
			// the mouse is over the bar.
			DrawFocusValueLine();
			DrawFocusCross();
			DrawHsiConversionLine();
		}  //HScrollBarScroll()
		//***************************************************************************************
		private void VScrollBarScroll(object sender , ScrollEventArgs e )
		{//垂直捲軸移動執行函數
			//non initial then return
			if(CurrentDevice == null)
				return;
			// Mirrors HScrollBarScroll for the vertical axis, updating Y and Height of
			// v_FrameRect.
			int Pc = 0;
			int Ch = 0;
			bool IsInvalid = false;
			VScrollBar tmpVScro = ( VScrollBar )sender;
			for( Pc = 0 ; Pc < 4 ; Pc++ )
			{
				for( Ch = 0 ; Ch < 4 ; Ch++ )
				{
					if( tmpVScro == VScro[ Pc , Ch ] )
					{

						//如果切換指定顯示影像窗則重新初始化該影像窗的數值
						if( Pc != Para_Depend_Port || Ch != Para_Depend_Channel )
						{
							IsInvalid = true;//改變影響參數對象
							Para_Depend_Port = Pc;
							Para_Depend_Channel = Ch;
						}
						CurrentDevice.v_Selecting[Pc , Ch ] = true;//選擇框設為true
						ChannelFrameBox[ Pc , Ch ].BackColor = Color.Blue ;//顏色設為深藍
					}
					else
					{
						//將選擇框設為false代表非選擇狀態,並將顏色設為淺灰
						CurrentDevice.v_Selecting[Pc , Ch ] = false;
						ChannelFrameBox[ Pc , Ch ].BackColor = Color.DarkGray ;
					}

				}
			}
			if( IsInvalid )
			{
				RefreshWindowElementParameter( Para_Depend_Port , Para_Depend_Channel );               
			}

			Pc = Para_Depend_Port;
			Ch = Para_Depend_Channel;
			CurrentDevice.v_FrameRect[ Pc , Ch].Y = VScro[ Pc , Ch ].Value;
			if( CurrentDevice.v_FrameRect[ Pc , Ch].Top < 0 ) 
			{
				CurrentDevice.v_FrameRect[ Pc , Ch].Y = 0;  //上邊超出影像 則拉回原位
			}
			// Visible source height is the bar's pixel height divided by the height magnify,
			// rounded up below on any fraction.
			double Ratio = VScro[ Pc , Ch ].Height / CurrentDevice.v_HeightMagnify[ Pc , Ch ];
			CurrentDevice.v_FrameRect[ Pc , Ch ].Height = (int)Ratio;
			if(  Ratio > CurrentDevice.v_FrameRect[ Pc , Ch ].Height )
			{
				//如果要顯示的寬度 有小數點 例如 1.1 , 3.34 的時候 則必須要進一位 
				CurrentDevice.v_FrameRect[ Pc , Ch ].Height += 1;
			}
			if( CurrentDevice.v_FrameRect[ Pc , Ch ].Bottom >= CurrentDevice.v_FrameInfo_Height[ Pc ] )
			{
				// Shifts up by the amount the rectangle overruns the frame's bottom.
				CurrentDevice.v_FrameRect[ Pc , Ch ].Y -= ( CurrentDevice.v_FrameRect[ Pc , Ch ].Bottom - CurrentDevice.v_FrameInfo_Height[ Pc ] ) ;
			}
			DrawFocusValueLine();
			DrawFocusCross();
			DrawHsiConversionLine();

		}  //VScrollBarScroll() 
		//***************************************************************************************
		private void HScrollMouseEnter( object sender , EventArgs e )
		{
			// Entering and leaving a scrollbar of either axis turns the redraw timer on and off,
			// so it runs only while the pointer is over a bar.
			TimerDraw.Enabled = true;
		}
		private void HScrollMouseLeave( object sender , EventArgs e )
		{
			TimerDraw.Enabled = false;
		}
		private void VScrollMouseEnter( object sender , EventArgs e )
		{
			TimerDraw.Enabled = true;
		}
		private void VScrollMouseLeave( object sender , EventArgs e )
		{
			TimerDraw.Enabled = false;
		}
		private void TimerDraw_Tick( object sender , EventArgs e )
		{
			// Each tick redraws only the selected channel, and does nothing before a device or an
			// image exists.
			if( CurrentDevice == null ||CurrentDevice.v_FrameImage[ Para_Depend_Port , Para_Depend_Channel ].Image == null )
				return;
			CurrentDevice.Draw( Para_Depend_Port , Para_Depend_Channel );
		}  //TimerDraw_Tick()
	}
}
