//----------------------------------------------------------------------------
// GPIO.cs
//
// DESCRIPTION
//  Set the GPIO output status and read the GPIO input status of a port
//----------------------------------------------------------------------------
using System;
using System.Windows.Forms;

namespace ViewCreatorPro
{
	/// <summary>
	/// Dialog for writing the GPIO output status and reading the GPIO input status of one port of
	/// an RTV card (DirectShow or WDM) chosen from the main window's device tree.
	/// </summary>
	public class GPIO : System.Windows.Forms.Form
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
		private System.Windows.Forms.TextBox textBox_output;
		private System.Windows.Forms.Button button_set;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox textBox_input;
		private System.Windows.Forms.Button button_get;

		public GPIO()
		{
			InitializeComponent();

			// Finds the running main window through its stored handle. Its device tree is read
			// here and again when the dialog closes.
			mainForm = (MainForm)Control.FromHandle(MainForm.MainformHandle);

			// Only the RTV cards among the children of the first root node are listed, the types
			// for which the main window shows the GPIO menu. Each combo item is the TreeNode itself,
			// and its Tag holds the ViewDevice.
			int count = mainForm.TreeViewDevice.Nodes[0].Nodes.Count;
			for (int i = 0; i < count; i++)
			{
				ViewDevice viewdevice = (ViewDevice)mainForm.TreeViewDevice.Nodes[0].Nodes[i].Tag;
				if ((viewdevice.v_DeviceType == ViewDevice.DEVICE_TYPE_RTV_DS) || (viewdevice.v_DeviceType == ViewDevice.DEVICE_TYPE_RTV_WDM))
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

		/// <summary>
		/// Opens the port first when the card is of odd device type and the port is not open yet.
		/// A port opened here is closed again when the dialog closes. Returns false, after a
		/// message, when the open fails.
		/// </summary>
		private bool OpenPortIfNeeded(ViewDevice viewdevice, int port)
		{
			if (((viewdevice.v_DeviceType % 2) == 1) && (viewdevice.IsPortOpened(port) == false))
			{
				int return_value = viewdevice.OpenPort(port);

				if (return_value != ViewDevice.VP_SUCCESS)
				{
					string err_msg = "";
					viewdevice.GetErrorMessage(return_value, ref err_msg);
					MessageBox.Show("Error : Fail to open port" + port + "\n(" + err_msg + ")", "ViewCreatorPro GPIO", MessageBoxButtons.OK);
					return false;
				}
			}
			return true;
		}

		private void button_set_Click(object sender, System.EventArgs e)
		{
			byte status = 0;

			try
			{
				// byte.Parse throws on empty, non-numeric or negative text and on values above
				// 255, so all of those end at "Error value" and nothing is written.
				status = byte.Parse(textBox_output.Text);
			}
			catch
			{
				MessageBox.Show("Error value", "ViewCreatorPro GPIO", MessageBoxButtons.OK);
				return;
			}

			ViewDevice viewdevice = (ViewDevice)(comboBox_card.SelectedItem as TreeNode).Tag;
			int port = comboBox_port.SelectedIndex;

			if (!OpenPortIfNeeded(viewdevice, port))
			{
				return;
			}

			int return_value = viewdevice.SetGPIO(port, status);

			if (return_value != ViewDevice.VP_SUCCESS)
			{
				string err_msg = "";
				viewdevice.GetErrorMessage(return_value, ref err_msg);
				MessageBox.Show("Error : Fail to set GPIO\n(" + err_msg + ")", "ViewCreatorPro GPIO", MessageBoxButtons.OK);
			}
		}

		private void button_get_Click(object sender, System.EventArgs e)
		{
			byte status = 0;

			ViewDevice viewdevice = (ViewDevice)(comboBox_card.SelectedItem as TreeNode).Tag;
			int port = comboBox_port.SelectedIndex;

			if (!OpenPortIfNeeded(viewdevice, port))
			{
				return;
			}

			int return_value = viewdevice.GetGPIO(port, ref status);

			if (return_value != ViewDevice.VP_SUCCESS)
			{
				string err_msg = "";
				viewdevice.GetErrorMessage(return_value, ref err_msg);
				MessageBox.Show("Error : Fail to get GPIO\n(" + err_msg + ")", "ViewCreatorPro GPIO", MessageBoxButtons.OK);
				return;
			}

			// Shown in decimal, matching the output status label.
			textBox_input.Text = Convert.ToString(status);
		}

		/// <summary>
		/// Closes every port on every listed card, except ports whose bit is set in v_CurrentPort
		/// on the odd-type card selected in the main tree. Those ports are left open.
		/// </summary>
		private void GPIO_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			for (int i = 0; i < comboBox_card.Items.Count; i++)
			{
				ViewDevice viewdevice = (ViewDevice)(comboBox_card.Items[i] as TreeNode).Tag;

				for (int j = 0; j < viewdevice.PORT_NUM_OF_DEVICE; j++)
				{
					if (!(((viewdevice.v_DeviceType % 2) == 1) && (viewdevice == (ViewDevice)mainForm.TreeViewDevice.SelectedNode.Tag)
					                                          && ((viewdevice.v_CurrentPort & (int)Math.Pow(2, j)) == (int)Math.Pow(2, j))))
					{
						viewdevice.ClosePort(j);
					}
				}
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
			this.textBox_output = new System.Windows.Forms.TextBox();
			this.button_set = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.textBox_input = new System.Windows.Forms.TextBox();
			this.button_get = new System.Windows.Forms.Button();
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
			this.label3.Text = "Output status(Dec) 0~255";
			// 
			// textBox_output
			// 
			this.textBox_output.Location = new System.Drawing.Point(116, 74);
			this.textBox_output.Name = "textBox_output";
			this.textBox_output.Size = new System.Drawing.Size(56, 22);
			this.textBox_output.TabIndex = 5;
			this.textBox_output.Text = "0";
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
			this.label4.Location = new System.Drawing.Point(10, 110);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(100, 32);
			this.label4.TabIndex = 7;
			this.label4.Text = "Input status(Dec)";
			// 
			// textBox_input
			// 
			this.textBox_input.Location = new System.Drawing.Point(116, 114);
			this.textBox_input.Name = "textBox_input";
			this.textBox_input.ReadOnly = true;
			this.textBox_input.Size = new System.Drawing.Size(56, 22);
			this.textBox_input.TabIndex = 8;
			// 
			// button_get
			// 
			this.button_get.Location = new System.Drawing.Point(196, 113);
			this.button_get.Name = "button_get";
			this.button_get.Size = new System.Drawing.Size(56, 24);
			this.button_get.TabIndex = 9;
			this.button_get.Text = "Get";
			this.button_get.Click += new System.EventHandler(this.button_get_Click);
			// 
			// GPIO
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 151);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.comboBox_card);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.comboBox_port);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.textBox_output);
			this.Controls.Add(this.button_set);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.textBox_input);
			this.Controls.Add(this.button_get);
			this.MaximizeBox = false;
			this.Name = "GPIO";
			this.Text = "GPIO";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GPIO_FormClosing);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

	}
}
