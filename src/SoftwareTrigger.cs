//----------------------------------------------------------------------------
// SoftwareTrigger.cs
//
// DESCRIPTION
//  Set the software trigger interval of a port and start the trigger
//----------------------------------------------------------------------------
using System;
using System.Windows.Forms;

namespace ViewCreatorPro
{
	/// <summary>
	/// Dialog for setting the software trigger interval of one port of an RTV WDM card chosen
	/// from the main window's device tree, and for starting the trigger on the checked channels.
	/// The ports of a WDM card count as always open and ClosePort(port) does nothing for it, so
	/// this dialog neither opens nor closes ports.
	/// </summary>
	public class SoftwareTrigger : System.Windows.Forms.Form
	{
		private MainForm mainForm;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox comboBox_card;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox comboBox_port;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textBox_interval;
		private System.Windows.Forms.Button button_set;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.CheckBox checkBox_ch0;
		private System.Windows.Forms.CheckBox checkBox_ch1;
		private System.Windows.Forms.CheckBox checkBox_ch2;
		private System.Windows.Forms.CheckBox checkBox_ch3;
		private System.Windows.Forms.Button button_start;

		public SoftwareTrigger()
		{
			InitializeComponent();

			// Finds the running main window through its stored handle to read its device tree.
			mainForm = (MainForm)Control.FromHandle(MainForm.MainformHandle);

			// Only the WDM cards among the children of the first root node are listed, the type
			// for which the main window shows the Software Trigger menu. Each combo item is the
			// TreeNode itself, and its Tag holds the ViewDevice.
			int count = mainForm.TreeViewDevice.Nodes[0].Nodes.Count;
			for (int i = 0; i < count; i++)
			{
				ViewDevice viewdevice = (ViewDevice)mainForm.TreeViewDevice.Nodes[0].Nodes[i].Tag;
				if (viewdevice.v_DeviceType == ViewDevice.DEVICE_TYPE_RTV_WDM)
				{
					comboBox_card.Items.Add(mainForm.TreeViewDevice.Nodes[0].Nodes[i]);
				}
			}

			// Selecting a card fills the port list through comboBox_card_SelectedIndexChanged.
			if (comboBox_card.Items.Count > 0)
			{
				comboBox_card.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Lists the port nodes of the chosen card. The index of a port in this list is its port
		/// number on the card.
		/// </summary>
		private void comboBox_card_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			TreeNode node_card = (TreeNode)comboBox_card.SelectedItem;

			comboBox_port.Items.Clear();
			for (int i = 0; i < node_card.Nodes.Count; i++)
			{
				comboBox_port.Items.Add(node_card.Nodes[i]);
			}

			if (comboBox_port.Items.Count > 0)
			{
				comboBox_port.SelectedIndex = 0;
			}
		}

		private void button_set_Click(object sender, System.EventArgs e)
		{
			ushort interval = 0;

			try
			{
				// The card keeps the interval in 16 bits. ushort.Parse throws on empty,
				// non-numeric or negative text and on values above 65535, so all of those end at
				// "Error interval" and nothing is written.
				interval = ushort.Parse(textBox_interval.Text);
			}
			catch
			{
				MessageBox.Show("Error interval", "ViewCreatorPro Software Trigger", MessageBoxButtons.OK);
				return;
			}

			ViewDevice viewdevice = (ViewDevice)(comboBox_card.SelectedItem as TreeNode).Tag;

			int return_value = viewdevice.SetSoftwareTrigger_Config(comboBox_port.SelectedIndex, interval);

			if (return_value != ViewDevice.VP_SUCCESS)
			{
				string err_msg = "";
				viewdevice.GetErrorMessage(return_value, ref err_msg);
				MessageBox.Show("Error : Fail to set software trigger\n(" + err_msg + ")", "ViewCreatorPro Software Trigger", MessageBoxButtons.OK);
			}
		}

		private void button_start_Click(object sender, System.EventArgs e)
		{
			// Bit i of the mask stands for CHi, so CH0 and CH2 checked give 1 + 4 = 5.
			int multi_ch = 0;

			if (checkBox_ch0.Checked)
				multi_ch |= 0x1;
			if (checkBox_ch1.Checked)
				multi_ch |= 0x2;
			if (checkBox_ch2.Checked)
				multi_ch |= 0x4;
			if (checkBox_ch3.Checked)
				multi_ch |= 0x8;

			ViewDevice viewdevice = (ViewDevice)(comboBox_card.SelectedItem as TreeNode).Tag;

			int return_value = viewdevice.SoftwareTrigger_Start(multi_ch);

			if (return_value != ViewDevice.VP_SUCCESS)
			{
				string err_msg = "";
				viewdevice.GetErrorMessage(return_value, ref err_msg);
				MessageBox.Show("Error : Fail to start software trigger\n(" + err_msg + ")", "ViewCreatorPro Software Trigger", MessageBoxButtons.OK);
			}
		}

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.comboBox_card = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.comboBox_port = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.textBox_interval = new System.Windows.Forms.TextBox();
			this.button_set = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.checkBox_ch0 = new System.Windows.Forms.CheckBox();
			this.checkBox_ch1 = new System.Windows.Forms.CheckBox();
			this.checkBox_ch2 = new System.Windows.Forms.CheckBox();
			this.checkBox_ch3 = new System.Windows.Forms.CheckBox();
			this.button_start = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(10, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Card Index:";
			// 
			// comboBox_card
			// 
			this.comboBox_card.DisplayMember = "Text";
			this.comboBox_card.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_card.Location = new System.Drawing.Point(80, 6);
			this.comboBox_card.Name = "comboBox_card";
			this.comboBox_card.Size = new System.Drawing.Size(202, 20);
			this.comboBox_card.TabIndex = 1;
			this.comboBox_card.SelectedIndexChanged += new System.EventHandler(this.comboBox_card_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(10, 39);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Port:";
			// 
			// comboBox_port
			// 
			this.comboBox_port.DisplayMember = "Text";
			this.comboBox_port.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_port.Location = new System.Drawing.Point(80, 36);
			this.comboBox_port.Name = "comboBox_port";
			this.comboBox_port.Size = new System.Drawing.Size(90, 20);
			this.comboBox_port.TabIndex = 3;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(10, 70);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(100, 32);
			this.label3.TabIndex = 4;
			this.label3.Text = "Interval(Dec) 0~65535";
			// 
			// textBox_interval
			// 
			this.textBox_interval.Location = new System.Drawing.Point(116, 74);
			this.textBox_interval.Name = "textBox_interval";
			this.textBox_interval.Size = new System.Drawing.Size(56, 22);
			this.textBox_interval.TabIndex = 5;
			this.textBox_interval.Text = "0";
			// 
			// button_set
			// 
			this.button_set.Location = new System.Drawing.Point(196, 73);
			this.button_set.Name = "button_set";
			this.button_set.Size = new System.Drawing.Size(56, 24);
			this.button_set.TabIndex = 6;
			this.button_set.Text = "Set";
			this.button_set.Click += new System.EventHandler(this.button_set_Click);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(10, 114);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(64, 16);
			this.label4.TabIndex = 7;
			this.label4.Text = "Channels:";
			// 
			// checkBox_ch0
			// 
			this.checkBox_ch0.Location = new System.Drawing.Point(80, 112);
			this.checkBox_ch0.Name = "checkBox_ch0";
			this.checkBox_ch0.Size = new System.Drawing.Size(46, 20);
			this.checkBox_ch0.TabIndex = 8;
			this.checkBox_ch0.Text = "CH0";
			// 
			// checkBox_ch1
			// 
			this.checkBox_ch1.Location = new System.Drawing.Point(130, 112);
			this.checkBox_ch1.Name = "checkBox_ch1";
			this.checkBox_ch1.Size = new System.Drawing.Size(46, 20);
			this.checkBox_ch1.TabIndex = 9;
			this.checkBox_ch1.Text = "CH1";
			// 
			// checkBox_ch2
			// 
			this.checkBox_ch2.Location = new System.Drawing.Point(180, 112);
			this.checkBox_ch2.Name = "checkBox_ch2";
			this.checkBox_ch2.Size = new System.Drawing.Size(46, 20);
			this.checkBox_ch2.TabIndex = 10;
			this.checkBox_ch2.Text = "CH2";
			// 
			// checkBox_ch3
			// 
			this.checkBox_ch3.Location = new System.Drawing.Point(230, 112);
			this.checkBox_ch3.Name = "checkBox_ch3";
			this.checkBox_ch3.Size = new System.Drawing.Size(46, 20);
			this.checkBox_ch3.TabIndex = 11;
			this.checkBox_ch3.Text = "CH3";
			// 
			// button_start
			// 
			this.button_start.Location = new System.Drawing.Point(196, 142);
			this.button_start.Name = "button_start";
			this.button_start.Size = new System.Drawing.Size(56, 24);
			this.button_start.TabIndex = 12;
			this.button_start.Text = "Start";
			this.button_start.Click += new System.EventHandler(this.button_start_Click);
			// 
			// SoftwareTrigger
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 181);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.comboBox_card);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.comboBox_port);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.textBox_interval);
			this.Controls.Add(this.button_set);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.checkBox_ch0);
			this.Controls.Add(this.checkBox_ch1);
			this.Controls.Add(this.checkBox_ch2);
			this.Controls.Add(this.checkBox_ch3);
			this.Controls.Add(this.button_start);
			this.MaximizeBox = false;
			this.Name = "SoftwareTrigger";
			this.Text = "Software Trigger";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

	}
}
