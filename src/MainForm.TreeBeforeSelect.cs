/*
 * Resets the image adjustments to their defaults and moves the device, port and channel selection
 * before the device tree's selection changes. Port and channel selections are bitmasks with one
 * bit per port or channel, at most four of each, and ViewDevice reads and writes them through its
 * Get/Set index methods. A nonzero device return code is turned into text with GetErrorMessage and
 * shown in a message box. When opening or connecting fails, the current device's masks are
 * restored and the tree keeps its old node.
 */
using System;
using System.Windows.Forms;
namespace ViewCreatorPro {
	public partial class MainForm : System.Windows.Forms.Form {
		private void ButtonAdjustmentReset_Click(object sender, System.EventArgs e){
			Parameter parameter;
			int index = 0;
			CurrentDevice.GetPortIndex(ref index);
			// Only the lowest set bit is used: for mask 6 (binary 110), j=1 matches, port 1's
			// adjustments are reset and the break ends the loop.
			for(int j = 0; j < 4; j++){
				if((index & (int)Math.Pow(2,j)) != 0){
					int length = CurrentDevice.v_Adjustments[j].parameter.Count;
					for(int i = 0; i < length; i++){
						// Controls are indexed by parameter position, and disabled elements are
						// skipped and keep their values.
						if(this.PanelAdjustmentElement[i].Enabled){
							parameter = (Parameter)CurrentDevice.v_Adjustments[j].parameter[i];
							int nReturnValue;
							// The first failure stops the reset, and elements already reset keep
							// their defaults.
							if((nReturnValue = this.CurrentDevice.SetImageConfig(i,parameter.p_DefaultValue))!= 0){
								string sErrorMessage = "";
								this.CurrentDevice.GetErrorMessage(nReturnValue,ref sErrorMessage);
								MessageBox.Show("Error : Fail to reset\n(" + sErrorMessage + ")","ViewCreatorPro",MessageBoxButtons.OK);
								return;
							}
							this.TrackBarAdjustmentElement[i].Value = parameter.p_DefaultValue;
							this.TextBoxAdjustmentElement[i].Text = parameter.p_DefaultValue.ToString();
						}
					}break;
				}
			}
			// For RTV_WDM devices the drawing panel's resize handler is run again after the reset.
			if(CurrentDevice.v_DeviceType == ViewDevice.DEVICE_TYPE_RTV_WDM)
				PanelDraw_Resize(null,null);
		}
		private void TreeViewDevice_BeforeSelect(object sender, System.Windows.Forms.TreeViewCancelEventArgs e) {
			this.Cursor = Cursors.WaitCursor;
			ViewDevice newDevice = (ViewDevice)e.Node.Tag;
			int port,channel;
			int tpPort = 0;
			int tpChannel = 0;
			int beforePortIndex=0,beforeChannelIndex = 0;
			int afterPortIndex,afterChannelIndex;
			string tpString = "";
			string strMessage ="";
			
			// -- back-up this.
			bool bContinueGrab = this.ToolButtonContinueGrab.Checked;
			afterPortIndex = 0;
			afterChannelIndex = 0;
			int allPortNum=0,allChannelNum=0;
			// Builds a mask of the device's lowest PORT_NUM_OF_DEVICE bits, up to four: with 4
			// ports the terms are 8+4+2+1=15, and with 2 ports the terms are 2+1 while 0.5 and
			// 0.25 cast to 0, giving 3.
			for(int i=0;i<4;i++){
				allPortNum+=(int)Math.Pow(2.0,(newDevice.PORT_NUM_OF_DEVICE-1-i));
			}
			for(int i=0;i<4;i++){
				allChannelNum+=(int)Math.Pow(2.0,(newDevice.CHANNEL_NUM_OF_DEVICE-1-i));
			}
			this.CurrentDevice.GetPortIndex(ref beforePortIndex);
			this.CurrentDevice.GetChannelIndex(ref beforeChannelIndex);
			// Continuous grab is stopped before any port is touched.
			if(bContinueGrab){
				// -- close ContinueGrab --
				this.ToolButtonContinueGrab.Checked = false;
				this.ToolButtonContinueGrab_Click(null,null);
			}
			if(newDevice.v_DeviceType == ViewDevice.DEVICE_TYPE_LOCAL){
				return;
			}else{
				// GetNameKind
				int sEnd = e.Node.Text.Length;
				// Node text ends in one digit: "CH" plus a digit is a channel whose port is the
				// parent's last digit, "Port" plus a digit selects every channel of that port, and
				// any other text selects all ports and channels.
				tpString = e.Node.Text.Substring(0,sEnd-1);
				if(tpString == "CH"){
					tpChannel = int.Parse(e.Node.Text.Substring(sEnd-1,1));
					// For example, CH2 under Port1 gives channel mask 4 and port mask 2.
					afterChannelIndex = (int)Math.Pow(2.0,(double)tpChannel);
					// -- Get It's Parent --
					sEnd = e.Node.Parent.Text.Length;
					tpPort = int.Parse(e.Node.Parent.Text.Substring(sEnd-1,1));
					afterPortIndex = (int)Math.Pow(2.0,(double)tpPort);
				}else if(tpString == "Port"){
					afterChannelIndex = allChannelNum;
					tpPort = int.Parse(e.Node.Text.Substring(sEnd-1,1));
					afterPortIndex = (int)Math.Pow(2.0,(double)tpPort);
				}else{
					afterChannelIndex = allChannelNum;
					afterPortIndex = allPortNum;
				}
				newDevice.SetPortIndex(afterPortIndex);
				newDevice.SetChannelIndex(afterChannelIndex);
				
				// A port is opened only when the device or the port changes, so a channel change
				// on the same port only reconnects the channel.
				if(this.CurrentDevice != newDevice || beforePortIndex != afterPortIndex){
					// -- open New Port --
					if(( port = newDevice.OpenPort() )!= 0){
						newDevice.GetErrorMessage(port,ref strMessage);
						MessageBox.Show("Error : Fail to open new port\n("+ strMessage +")"
							,"ViewCreatorPro",MessageBoxButtons.OK);
						newDevice.ClosePort();
						// This restore matters when CurrentDevice is newDevice, whose masks were
						// just overwritten, and e.Cancel keeps the old node selected.
						this.CurrentDevice.SetPortIndex(beforePortIndex);
						this.CurrentDevice.SetChannelIndex(beforeChannelIndex);
						this.Cursor = Cursors.Default;
						e.Cancel = true;
						return;
					}
				}
				if(( channel = newDevice.ConnectChannel())!= 0){
					newDevice.GetErrorMessage(channel,ref strMessage);
					MessageBox.Show("Error : Fail to open new channel\n("+ strMessage +")"
						,"ViewCreatorPro",MessageBoxButtons.OK);
					// The port just opened on another device is closed again, as when opening fails.
					if(this.CurrentDevice != newDevice)
						newDevice.ClosePort();
					this.CurrentDevice.SetPortIndex(beforePortIndex);
					this.CurrentDevice.SetChannelIndex(beforeChannelIndex);
					this.Cursor = Cursors.Default;
					e.Cancel = true;
					return;
				}
				// After a switch to another device, the previous device's port is closed, and a
				// close failure returns without cancelling the selection.
				if(this.CurrentDevice != newDevice){
					// -- close this Port --
					if(this.CurrentDevice != null)
						if(( port = this.CurrentDevice.ClosePort() )!= 0){
							this.CurrentDevice.GetErrorMessage(port,ref strMessage);
							MessageBox.Show("Error : Fail to close new port\n("+ strMessage + ")"
								,"ViewCreatorPro",MessageBoxButtons.OK);
							return;
						}
				}else{
					// re-select
					this.CurrentDevice.SetChannelIndex(beforeChannelIndex);
					this.CurrentDevice.SetPortIndex(beforePortIndex);
					// On the same device the old masks were restored above, so ClosePort acts on
					// the previous port, and the new masks are set again at the end.
					if(beforePortIndex != afterPortIndex){
						// Leaving an all-ports selection closes every port but the chosen one:
						// going from mask 15 to Port2 (mask 4) closes ports 0, 1 and 3 one at a
						// time through single-bit masks.
						if(beforePortIndex == allPortNum){
							for(int i=0;i<4;i++){
								if(i != tpPort){
									this.CurrentDevice.SetPortIndex((int)Math.Pow(2.0,(double)i));
									if(( port = this.CurrentDevice.ClosePort() )!= 0){
										this.CurrentDevice.GetErrorMessage(port,ref strMessage);
										MessageBox.Show("Error : Fail to close new port\n("+ strMessage + ")"
											,"ViewCreatorPro",MessageBoxButtons.OK);
									}
								}
							}
						}else{
							// Moving from one port to another closes the old port, while moving to
							// all ports leaves it open.
							if(afterPortIndex != allPortNum){
								if(( port = this.CurrentDevice.ClosePort() )!= 0){
									this.CurrentDevice.GetErrorMessage(port,ref strMessage);
									MessageBox.Show("Error : Fail to close new port\n("+ strMessage + ")"
										,"ViewCreatorPro",MessageBoxButtons.OK);
								}
							}
						}
					}
					newDevice.SetPortIndex(afterPortIndex);
					newDevice.SetChannelIndex(afterChannelIndex);
				}
			}
		}
	}
}
