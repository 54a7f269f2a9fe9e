//----------------------------------------------------------------------------
// HDV62_DIO.cs
//
// DESCRIPTION
//  Write the output pins and read the input pins and output states of the DIO
//----------------------------------------------------------------------------
using System;
using System.Windows.Forms;

namespace ViewCreatorPro
{
	/// <summary>
	/// Dialog for the digital I/O of an HDV62 card: writes a value to the output pins from the
	/// start pin to the stop pin, and reads back the input pins or the output states of the same
	/// pins. Every hardware call is made only when the card's v_DeviceType is odd.
	/// </summary>
	public class HDV62_DIO : System.Windows.Forms.Form
	{
		/// <summary>
		/// The running main window, found through its stored handle. Its device tree supplies the
		/// cards, and at closing its selected node decides which ports stay open.
		/// </summary>
		private MainForm mainForm;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox comboBox_card;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBox_StartPin;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textBox_StopPin;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox textBox_Write;
		private System.Windows.Forms.Button button_Write;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox textBox_ReadPins;
		private System.Windows.Forms.Button button_ReadPins;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox textBox_ReadDOs;
		private System.Windows.Forms.Button button_ReadDOs;

		public HDV62_DIO()
		{
			InitializeComponent();
			// Construct the handle for mainform
			mainForm = (MainForm)Control.FromHandle(MainForm.MainformHandle);
			// Only the children of the first root node of the main device tree whose name
			// contains "HDV62" are listed.
			int Last_Index = mainForm.TreeViewDevice.Nodes[0].Nodes.Count;
			// When the first root node has no children, nothing is listed, no card is selected,
			// and the combo box stays enabled.
			if (Last_Index > 0)
			{
				// Records whether any listed node is the one selected in the main tree.
				bool b_Bingo = false;
				// The card cannot be changed here. The choice follows the main tree's selection or
				// falls back to the first listed card.
				comboBox_card.Enabled = false;
				for (int i = 0; i < Last_Index; i++)
				{
					// Matching uses the node's Name, not its shown Text, so an odd-typed card
					// whose node Name lacks "HDV62" is never listed.
					if (mainForm.TreeViewDevice.Nodes[0].Nodes[i].Name.Contains("HDV62"))
					{
						comboBox_card.Items.Add(mainForm.TreeViewDevice.Nodes[0].Nodes[i]);
						if (mainForm.TreeViewDevice.Nodes[0].Nodes[i].IsSelected)
						{
							b_Bingo = true;
							// Items.Count - 1 is the index of the node just added. For example, if
							// the second matching node is selected in the main tree, index 1 is
							// chosen.
							comboBox_card.SelectedIndex = comboBox_card.Items.Count - 1;
						}
					}
				}
				if (!b_Bingo)
					comboBox_card.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Reads the start and stop pins. The card has CHANNEL_NUM_OF_DIO pins, numbered from 0.
		/// Returns false, after a message, when either is not a number, the start pin is above the
		/// stop pin, or the stop pin is past the last pin.
		/// </summary>
		private bool ReadPinRange(ViewDevice vDevice, out uint StartPin, out uint StopPin)
		{
			// Out parameters must be set on every path, and the first failure returns before
			// TryParse can assign StopPin.
			StopPin = 0;
			// uint.TryParse rejects empty text, negative numbers and values above uint.MaxValue,
			// so a negative pin never reaches the range checks.
			if (!uint.TryParse(textBox_StartPin.Text, out StartPin))
			{
				MessageBox.Show("Error : Invalid start pin", "ViewCreatorPro", MessageBoxButtons.OK);
				return false;
			}
			if (!uint.TryParse(textBox_StopPin.Text, out StopPin))
			{
				MessageBox.Show("Error : Invalid stop pin", "ViewCreatorPro", MessageBoxButtons.OK);
				return false;
			}
			// Equal pins pass and give a one-pin range, for example start 3 and stop 3.
			if (StartPin > StopPin)
			{
				MessageBox.Show("Error : Start pin is above stop pin", "ViewCreatorPro", MessageBoxButtons.OK);
				return false;
			}
			// Only the stop pin needs this bound, because the start pin is already at or below it.
			// For example, with CHANNEL_NUM_OF_DIO at 8, a stop pin of 8 fails and the message
			// shows 0~7.
			if (StopPin >= vDevice.CHANNEL_NUM_OF_DIO)
			{
				MessageBox.Show("Error : Pin out of range (0~" + (vDevice.CHANNEL_NUM_OF_DIO - 1) + ")", "ViewCreatorPro", MessageBoxButtons.OK);
				return false;
			}
			return true;
		}

		/// <summary>
		/// The DIO calls go through port 0, so it is opened first when it is not open yet. A port
		/// opened here is closed again when the dialog closes. Returns false, after a message, when
		/// the open fails.
		/// </summary>
		private bool OpenPortIfNeeded(ViewDevice vDevice)
		{
			if (vDevice.IsPortOpened(0) == false)
			{
				int re = vDevice.OpenPort(0);
				// Any nonzero return is treated as failure. The port stays closed, and the caller
				// makes no DIO call.
				if (re != 0)
				{
					string str = "";
					vDevice.GetErrorMessage(re, ref str);
					MessageBox.Show("Error : Fail to open port0\n(" + str + ")", "ViewCreatorPro", MessageBoxButtons.OK);
					return false;
				}
			}
			return true;
		}

		private void button_Write_Click(object sender, System.EventArgs e)
		{
			uint StartPin, StopPin, Value;
			int re;
			string str = "";

			// Each combo item is the TreeNode itself, and its Tag holds the ViewDevice.
			ViewDevice vDevice = (ViewDevice)((TreeNode)(this.comboBox_card.SelectedItem)).Tag;
			// For an even device type the click does nothing and shows no message.
			if (vDevice.v_DeviceType % 2 == 1)	// HDV62
			{
				// Checks run in the order pin range, then value, then port open, so bad input
				// never opens port 0.
				if (!ReadPinRange(vDevice, out StartPin, out StopPin))
					return;
				// The value is parsed as a decimal uint and passed whole with the pin range;
				// nothing here checks it against the number of pins.
				if (!uint.TryParse(textBox_Write.Text, out Value))
				{
					MessageBox.Show("Error : Invalid value", "ViewCreatorPro", MessageBoxButtons.OK);
					return;
				}
				if (!OpenPortIfNeeded(vDevice))
					return;

				re = vDevice.DIO_WritePins(StartPin, StopPin, Value);
				if (re != 0)
				{
					vDevice.GetErrorMessage(re, ref str);
					MessageBox.Show("Error : Fail to DIO_WritePins\n(" + str + ")", "ViewCreatorPro", MessageBoxButtons.OK);
				}
			}
		}

		private void button_ReadPins_Click(object sender, System.EventArgs e)
		{
			uint StartPin, StopPin, Value;
			int re;
			string str = "";

			ViewDevice vDevice = (ViewDevice)((TreeNode)(this.comboBox_card.SelectedItem)).Tag;
			if (vDevice.v_DeviceType % 2 == 1)	// HDV62
			{
				if (!ReadPinRange(vDevice, out StartPin, out StopPin))
					return;
				if (!OpenPortIfNeeded(vDevice))
					return;

				re = vDevice.DIO_ReadPins(StartPin, StopPin, out Value);
				if (re != 0)
				{
					vDevice.GetErrorMessage(re, ref str);
					MessageBox.Show("Error : Fail to DIO_ReadPins\n(" + str + ")", "ViewCreatorPro", MessageBoxButtons.OK);
					return;
				}
				// The value is shown in decimal. A failed read returns before this line, so the
				// box keeps its previous text.
				this.textBox_ReadPins.Text = Value.ToString();
			}
		}

		private void button_ReadDOs_Click(object sender, System.EventArgs e)
		{
			uint StartPin, StopPin, Value;
			int re;
			string str = "";

			ViewDevice vDevice = (ViewDevice)((TreeNode)(this.comboBox_card.SelectedItem)).Tag;
			if (vDevice.v_DeviceType % 2 == 1)	// HDV62
			{
				if (!ReadPinRange(vDevice, out StartPin, out StopPin))
					return;
				if (!OpenPortIfNeeded(vDevice))
					return;

				// Same checks and port handling as button_ReadPins_Click; only the DIO call and
				// the target box differ.
				re = vDevice.DIO_ReadDOs(StartPin, StopPin, out Value);
				if (re != 0)
				{
					vDevice.GetErrorMessage(re, ref str);
					MessageBox.Show("Error : Fail to DIO_ReadDOs\n(" + str + ")", "ViewCreatorPro", MessageBoxButtons.OK);
					return;
				}
				this.textBox_ReadDOs.Text = Value.ToString();
			}
		}

		/// <summary>
		/// Closes every port of every listed card. The exception is the card that is the main
		/// tree's selected node and has an odd type: its ports whose bit is set in v_CurrentPort
		/// stay open.
		/// </summary>
		private void HDV62_DIO_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			ViewDevice vDevice;
			for (int Index = 0; Index < this.comboBox_card.Items.Count; Index++)
			{
				vDevice = (ViewDevice)(((TreeNode)this.comboBox_card.Items[Index]).Tag);

				for (int i = 0; i < vDevice.PORT_NUM_OF_DEVICE; i++)
				{
					// This is a reference comparison, true only for the very ViewDevice held by
					// the main tree's selected node.
					if ((vDevice.v_DeviceType % 2 == 1) && (vDevice == (ViewDevice)mainForm.TreeViewDevice.SelectedNode.Tag))	// HDV62
					{
						// v_CurrentPort is read as a bitmask with bit i for port i, and
						// Math.Pow(2, i) builds that bit. For example, a value of 5 (binary 101)
						// keeps ports 0 and 2 open and closes the others.
						if ((vDevice.v_CurrentPort & (int)(Math.Pow(2, i))) == (int)Math.Pow(2, i))
							continue;	// Not closed in this case.
					}
					// ClosePort is called whether or not the port is open, so port 0 opened by
					// OpenPortIfNeeded is closed here unless its bit is kept.
					vDevice.ClosePort(i);
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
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
			this.textBox_StartPin = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.textBox_StopPin = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.textBox_Write = new System.Windows.Forms.TextBox();
			this.button_Write = new System.Windows.Forms.Button();
			this.label5 = new System.Windows.Forms.Label();
			this.textBox_ReadPins = new System.Windows.Forms.TextBox();
			this.button_ReadPins = new System.Windows.Forms.Button();
			this.label6 = new System.Windows.Forms.Label();
			this.textBox_ReadDOs = new System.Windows.Forms.TextBox();
			this.button_ReadDOs = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(14, 17);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Card Index:";
			// 
			// comboBox_card
			// 
			this.comboBox_card.DisplayMember = "Text";
			this.comboBox_card.Location = new System.Drawing.Point(84, 14);
			this.comboBox_card.Name = "comboBox_card";
			this.comboBox_card.Size = new System.Drawing.Size(230, 20);
			this.comboBox_card.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(14, 51);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Start pin:";
			// 
			// textBox_StartPin
			// 
			this.textBox_StartPin.Location = new System.Drawing.Point(84, 48);
			this.textBox_StartPin.Name = "textBox_StartPin";
			this.textBox_StartPin.Size = new System.Drawing.Size(56, 22);
			this.textBox_StartPin.TabIndex = 3;
			this.textBox_StartPin.Text = "0";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(166, 51);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(60, 16);
			this.label3.TabIndex = 4;
			this.label3.Text = "Stop pin:";
			// 
			// textBox_StopPin
			// 
			this.textBox_StopPin.Location = new System.Drawing.Point(232, 48);
			this.textBox_StopPin.Name = "textBox_StopPin";
			this.textBox_StopPin.Size = new System.Drawing.Size(56, 22);
			this.textBox_StopPin.TabIndex = 5;
			this.textBox_StopPin.Text = "0";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(14, 87);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(126, 16);
			this.label4.TabIndex = 6;
			this.label4.Text = "Output pins(Dec):";
			// 
			// textBox_Write
			// 
			this.textBox_Write.Location = new System.Drawing.Point(146, 84);
			this.textBox_Write.Name = "textBox_Write";
			this.textBox_Write.Size = new System.Drawing.Size(80, 22);
			this.textBox_Write.TabIndex = 7;
			this.textBox_Write.Text = "0";
			// 
			// button_Write
			// 
			this.button_Write.Location = new System.Drawing.Point(238, 83);
			this.button_Write.Name = "button_Write";
			this.button_Write.Size = new System.Drawing.Size(76, 24);
			this.button_Write.TabIndex = 8;
			this.button_Write.Text = "Write";
			this.button_Write.UseVisualStyleBackColor = true;
			this.button_Write.Click += new System.EventHandler(this.button_Write_Click);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(14, 121);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(126, 16);
			this.label5.TabIndex = 9;
			this.label5.Text = "Input pins(Dec):";
			// 
			// textBox_ReadPins
			// 
			this.textBox_ReadPins.Location = new System.Drawing.Point(146, 118);
			this.textBox_ReadPins.Name = "textBox_ReadPins";
			this.textBox_ReadPins.ReadOnly = true;
			this.textBox_ReadPins.Size = new System.Drawing.Size(80, 22);
			this.textBox_ReadPins.TabIndex = 10;
			// 
			// button_ReadPins
			// 
			this.button_ReadPins.Location = new System.Drawing.Point(238, 117);
			this.button_ReadPins.Name = "button_ReadPins";
			this.button_ReadPins.Size = new System.Drawing.Size(76, 24);
			this.button_ReadPins.TabIndex = 11;
			this.button_ReadPins.Text = "Read Pins";
			this.button_ReadPins.UseVisualStyleBackColor = true;
			this.button_ReadPins.Click += new System.EventHandler(this.button_ReadPins_Click);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(14, 155);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(126, 16);
			this.label6.TabIndex = 12;
			this.label6.Text = "Output states(Dec):";
			// 
			// textBox_ReadDOs
			// 
			this.textBox_ReadDOs.Location = new System.Drawing.Point(146, 152);
			this.textBox_ReadDOs.Name = "textBox_ReadDOs";
			this.textBox_ReadDOs.ReadOnly = true;
			this.textBox_ReadDOs.Size = new System.Drawing.Size(80, 22);
			this.textBox_ReadDOs.TabIndex = 13;
			// 
			// button_ReadDOs
			// 
			this.button_ReadDOs.Location = new System.Drawing.Point(238, 151);
			this.button_ReadDOs.Name = "button_ReadDOs";
			this.button_ReadDOs.Size = new System.Drawing.Size(76, 24);
			this.button_ReadDOs.TabIndex = 14;
			this.button_ReadDOs.Text = "Read DOs";
			this.button_ReadDOs.UseVisualStyleBackColor = true;
			this.button_ReadDOs.Click += new System.EventHandler(this.button_ReadDOs_Click);
			// 
			// HDV62_DIO
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(330, 190);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.comboBox_card);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.textBox_StartPin);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.textBox_StopPin);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.textBox_Write);
			this.Controls.Add(this.button_Write);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.textBox_ReadPins);
			this.Controls.Add(this.button_ReadPins);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.textBox_ReadDOs);
			this.Controls.Add(this.button_ReadDOs);
			this.MaximizeBox = false;
			this.Name = "HDV62_DIO";
			this.Text = "DIO";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HDV62_DIO_FormClosing);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
