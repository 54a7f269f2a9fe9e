//----------------------------------------------------------------------------
// EEPROM.cs
//
// DESCRIPTION
//  Read/Write EEPROM data
//----------------------------------------------------------------------------
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ViewCreatorPro
{
	/// <summary>
	/// Dialog that reads or writes one EEPROM byte on a device picked from the main window's device
	/// tree. Each button checks its text input, finds the selected device, opens port 0 when needed
	/// and then calls the device.
	/// </summary>
	public class EEPROM : System.Windows.Forms.Form
	{
		/// <summary>
		/// Main window, found by its stored handle in the constructor. It supplies the device list
		/// here, and on closing it tells which device is selected there.
		/// </summary>
		private MainForm mainForm;
		/// <summary>
		/// 設計工具所需的變數。
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button button_write;
		private System.Windows.Forms.TextBox textBox_offw;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox comboBox_card;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBox_valw;
		private System.Windows.Forms.TextBox textBox_offr;
		private System.Windows.Forms.TextBox textBox_valr;
		private System.Windows.Forms.Button button_read;
        
        
		public EEPROM()
		{
			//
			// Windows Form 設計工具支援的必要項
			//
            InitializeComponent();

            // Gets the running main window from its handle so the dialog shares that window's
            // device tree instead of building its own device list.
            mainForm = (MainForm)MainForm.FromHandle(MainForm.MainformHandle);

            // Only the children of the tree's first root node are listed. Each is a TreeNode whose
            // Tag holds its ViewDevice, which the click handlers cast back. Root node 0 must exist
            // for this line to succeed.
            int count = mainForm.TreeViewDevice.Nodes[0].Nodes.Count;
            for (int i = 0; i < count; i ++)
            {
                comboBox_card.Items.Add(mainForm.TreeViewDevice.Nodes[0].Nodes[i]);
            }

            // With no devices the combo stays empty, SelectedItem stays null, and both buttons
            // return without any message.
            if (count > 0)
            {
                comboBox_card.SelectedIndex = 0;
            }
		}
        
		/// <summary>
		/// Writes the byte in textBox_valw to the offset in textBox_offw on the selected device.
		/// Any parse, range, open or write failure shows a message box and stops the handler.
		/// </summary>
		private void button_write_Click_1(object sender, System.EventArgs e)
		{
            byte byte_address = 0;
            byte byte_value   = 0;

            try
            {
                // byte.Parse accepts decimal 0 to 255. Text such as "300", "-1" or "abc" throws
                // and lands in the catch below as "Error address".
                byte_address = byte.Parse(textBox_offw.Text);

                // Narrows the offset to the 0..127 range shown on label2. For example, "128"
                // parses but is rejected here.
                if ((byte_address < 0) || (byte_address > 127))
                {
                    MessageBox.Show("Address out of range", "ViewCreatorPro EEPROM", MessageBoxButtons.OK);
                    return;
                }
            }
            catch
            {
                MessageBox.Show("Error address", "ViewCreatorPro EEPROM", MessageBoxButtons.OK);
                return;
            }

            try
            {
                // Values outside 0..255 fail the parse itself and reach the "Error value" catch.
                byte_value = byte.Parse(textBox_valw.Text);

                if ((byte_address < 0) || (byte_address > 255))
                {
                    MessageBox.Show("Value out of range", "ViewCreatorPro EEPROM", MessageBoxButtons.OK);
                    return;
                }
            }
            catch
            {
                MessageBox.Show("Error value", "ViewCreatorPro EEPROM", MessageBoxButtons.OK);
                return;
            }

            int return_value;

            if (comboBox_card.SelectedItem == null)
                return;
            ViewDevice viewdevice = (ViewDevice)(comboBox_card.SelectedItem as TreeNode).Tag;

            // Devices with an odd v_DeviceType need port 0 open for EEPROM access. The port is
            // opened only if it is not already open, and it is left open for the closing handler
            // to deal with.
            if (((viewdevice.v_DeviceType % 2)==1) && (viewdevice.IsPortOpened(0) == false))
            {
                return_value = viewdevice.OpenPort(0);
                
                if (return_value != ViewDevice.VP_SUCCESS)
                {
                    string err_msg = "";
                    viewdevice.GetErrorMessage(return_value, ref err_msg);
                    MessageBox.Show("Error : Fail to open port0\n(" + err_msg + ")", "ViewCreatorPro EEPROM", MessageBoxButtons.OK);
                    return;
                }
            }

            // The result is compared with VP_SUCCESS. On failure, GetErrorMessage fills the text
            // shown in parentheses.
            return_value = viewdevice.WriteEEPROM(byte_address, byte_value);

            if (return_value != ViewDevice.VP_SUCCESS)
            {
                string err_msg = "";
                viewdevice.GetErrorMessage(return_value, ref err_msg);
                MessageBox.Show("Error : Fail to write EEPROM\n(" + err_msg + ")", "ViewCreatorPro EEPROM", MessageBoxButtons.OK);               
            }
		}

		/// <summary>
		/// Uses the same checks and port-0 steps as the write handler, then shows the byte read in
		/// textBox_valr as a decimal number.
		/// </summary>
		private void button_read_Click_1(object sender, System.EventArgs e)
		{
            byte byte_address = 0;
            byte byte_value   = 0;

            try
            {
                byte_address = byte.Parse(textBox_offr.Text);

                if ((byte_address < 0) || (byte_address > 127))
                {
                    MessageBox.Show("Address out of range", "ViewCreatorPro EEPROM", MessageBoxButtons.OK);
                    return;
                }
            }
            catch
            {
                MessageBox.Show("Error address", "ViewCreatorPro EEPROM", MessageBoxButtons.OK);
                return;
            }

            int return_value;

            if (comboBox_card.SelectedItem == null)
                return;
            ViewDevice viewdevice = (ViewDevice)(comboBox_card.SelectedItem as TreeNode).Tag;

            if (((viewdevice.v_DeviceType % 2) == 1) && (viewdevice.IsPortOpened(0) == false))
            {
                return_value = viewdevice.OpenPort(0);
                
                if (return_value != ViewDevice.VP_SUCCESS)
                {
                    string err_msg = "";
                    viewdevice.GetErrorMessage(return_value, ref err_msg);
                    MessageBox.Show("Error : Fail to open port0\n(" + err_msg + ")", "ViewCreatorPro EEPROM", MessageBoxButtons.OK);
                    return;
                }
            }

            // byte_value starts at 0, so a device whose ReadEEPROM reports success without setting
            // it displays "0".
            return_value = viewdevice.ReadEEPROM(byte_address, ref byte_value);

            if (return_value != ViewDevice.VP_SUCCESS)
            {
                string err_msg = "";
                viewdevice.GetErrorMessage(return_value, ref err_msg);
                MessageBox.Show("Error : Fail to read EEPROM\n(" + err_msg + ")", "ViewCreatorPro EEPROM", MessageBoxButtons.OK);
                return;
            }

            textBox_valr.Text = Convert.ToString(byte_value);
		}
        

		/// <summary>
		/// For every listed device, closes port 0 unless three things hold: the device is
		/// odd-typed, it is the node selected in the main tree, and bit 0 of v_CurrentPort is set.
		/// For example, type 3, selected, with v_CurrentPort 0x03 stays open, while type 2 is
		/// always closed.
		/// </summary>
		private void EEPROM_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
            //close port
            for (int i = 0; i < comboBox_card.Items.Count; i ++)
            {
                ViewDevice viewdevice = (ViewDevice)(comboBox_card.Items[i] as TreeNode).Tag;

                if (((viewdevice.v_DeviceType % 2) != 1) || (mainForm.TreeViewDevice.SelectedNode == null) || (viewdevice != (ViewDevice)(mainForm.TreeViewDevice.SelectedNode.Tag))
                                                        || ((viewdevice.v_CurrentPort & 0x01) != 0x01))
                {
                    viewdevice.ClosePort(0);
                }

            }      
		}
		
		/// <summary>
		/// Releases the designer components only when disposing from managed code, then lets the
		/// Form base class finish.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form 設計工具產生的程式碼
		/// <summary>
		/// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
		/// 這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EEPROM));
            this.button_write = new System.Windows.Forms.Button();
            this.textBox_offw = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBox_card = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox_valw = new System.Windows.Forms.TextBox();
            this.textBox_offr = new System.Windows.Forms.TextBox();
            this.textBox_valr = new System.Windows.Forms.TextBox();
            this.button_read = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button_write
            // 
            this.button_write.Location = new System.Drawing.Point(196, 88);
            this.button_write.Name = "button_write";
            this.button_write.Size = new System.Drawing.Size(56, 24);
            this.button_write.TabIndex = 15;
            this.button_write.Text = "Write";
            this.button_write.Click += new System.EventHandler(this.button_write_Click_1);
            // 
            // textBox_offw
            // 
            this.textBox_offw.Location = new System.Drawing.Point(12, 88);
            this.textBox_offw.Name = "textBox_offw";
            this.textBox_offw.Size = new System.Drawing.Size(56, 22);
            this.textBox_offw.TabIndex = 13;
            this.textBox_offw.Text = "0";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(108, 48);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(63, 32);
            this.label3.TabIndex = 9;
            this.label3.Text = "Value(Dec)0~255";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 32);
            this.label2.TabIndex = 8;
            this.label2.Text = "Offset(Dec)0~127";
            // 
            // comboBox_card
            // 
            this.comboBox_card.Location = new System.Drawing.Point(80, 6);
            this.comboBox_card.Name = "comboBox_card";
            this.comboBox_card.Size = new System.Drawing.Size(202, 20);
            this.comboBox_card.TabIndex = 7;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(10, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 16);
            this.label1.TabIndex = 6;
            this.label1.Text = "Card Index:";
            // 
            // textBox_valw
            // 
            this.textBox_valw.Location = new System.Drawing.Point(108, 88);
            this.textBox_valw.Name = "textBox_valw";
            this.textBox_valw.Size = new System.Drawing.Size(56, 22);
            this.textBox_valw.TabIndex = 12;
            this.textBox_valw.Text = "0";
            // 
            // textBox_offr
            // 
            this.textBox_offr.Location = new System.Drawing.Point(12, 128);
            this.textBox_offr.Name = "textBox_offr";
            this.textBox_offr.Size = new System.Drawing.Size(56, 22);
            this.textBox_offr.TabIndex = 11;
            this.textBox_offr.Text = "0";
            // 
            // textBox_valr
            // 
            this.textBox_valr.Location = new System.Drawing.Point(108, 128);
            this.textBox_valr.Name = "textBox_valr";
            this.textBox_valr.Size = new System.Drawing.Size(56, 22);
            this.textBox_valr.TabIndex = 10;
            // 
            // button_read
            // 
            this.button_read.Location = new System.Drawing.Point(196, 128);
            this.button_read.Name = "button_read";
            this.button_read.Size = new System.Drawing.Size(56, 24);
            this.button_read.TabIndex = 14;
            this.button_read.Text = "Read";
            this.button_read.Click += new System.EventHandler(this.button_read_Click_1);
            // 
            // EEPROM
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 171);
            this.Controls.Add(this.button_write);
            this.Controls.Add(this.textBox_offw);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBox_card);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox_valw);
            this.Controls.Add(this.textBox_offr);
            this.Controls.Add(this.textBox_valr);
            this.Controls.Add(this.button_read);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "EEPROM";
            this.Text = "EEPROM";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EEPROM_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

	}   
}
