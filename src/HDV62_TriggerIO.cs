/*
 * Lets the user view and change trigger input and trigger output settings of devices listed in the
 * main form's device tree. The constructor fills the card combo box with matching tree nodes. Load
 * copies the selected device's current mode, polarities and pulse width into the controls. Each
 * control handler then writes one setting or fires one trigger on that device; a nonzero return
 * code is turned into text by GetErrorMessage and shown in a message box. On closing, ports of the
 * listed devices are closed, sparing flagged ports of the device selected in the main tree.
 */
using System;
using System.Windows.Forms;

namespace ViewCreatorPro
{
	/// <summary>
	/// Summary description for TriggerIO.
	/// </summary>
    public class HDV62_TriggerIO : System.Windows.Forms.Form
    {
        /// <summary>
        /// Reached through the main window's handle rather than passed in; the constructor and
        /// FormClosing both read its TreeViewDevice.
        /// </summary>
        private MainForm mainForm;	// Actual initiate of mainForm class

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button button_SoftwareTrig;
        /// <summary>
        /// Holds TreeNode objects from the main tree, not strings; every handler takes the
        /// ViewDevice from the Tag of SelectedItem, and a null selection makes each handler return
        /// at once.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBox_card;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chk_ExternalTrigger;
        private System.Windows.Forms.RadioButton radio_TrigInFalling;
        private System.Windows.Forms.RadioButton radio_TrigInRising;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button button_Set;
        private System.Windows.Forms.TextBox textBox_PulseWidth;
        private System.Windows.Forms.RadioButton radio_TrigOutFalling;
        private System.Windows.Forms.RadioButton radio_TrigOutRising;
        private System.Windows.Forms.Button button_OnePulseOut;
        /// <summary>
        /// The main form must already exist, since its handle is looked up and its device tree is
        /// read here.
        /// </summary>
        public HDV62_TriggerIO()
        {
            InitializeComponent();	// to build up buttons, menu, and any component in the form.
            // Construct the handle for mainform
            mainForm = (MainForm)Control.FromHandle(MainForm.MainformHandle);
            // Only the children of the first root node of the main device tree are scanned. With
            // no HDV62 among them the combo box stays empty, and every handler then does nothing.
            int Last_Index = mainForm.TreeViewDevice.Nodes[0].Nodes.Count;
            // Only this branch disables the combo box; when the first root node has no children it
            // stays enabled and empty.
            if (Last_Index > 0)	// device(s) exists!
            {
                // Set only when the main tree's selected node is one of the matched nodes, so the
                // combo box follows the main tree's selection when it can.
                bool b_Bingo = false;
                // Nothing in this form enables it again, so the card chosen here stays fixed while
                // the form is open.
                comboBox_card.Enabled = false;	// initially disabled the combox to select card(s)
                for (int i = 0; i < Last_Index; i++)
                {
                    // string.Contains is an ordinal, case-sensitive match, so "HDV62" anywhere in
                    // the node name counts and "hdv62" does not.
                    if (mainForm.TreeViewDevice.Nodes[0].Nodes[i].Name.Contains("HDV62"))
                    {
                        comboBox_card.Items.Add(mainForm.TreeViewDevice.Nodes[0].Nodes[i]);
                        // A TreeView has at most one selected node, so at most one item is picked
                        // here.
                        if (mainForm.TreeViewDevice.Nodes[0].Nodes[i].IsSelected)
                        {
                            b_Bingo = true;
                            // The node was just added, so its index is Count - 1; e.g. with two
                            // matches before it, the index is 2.
                            comboBox_card.SelectedIndex = comboBox_card.Items.Count - 1;
                        }
                    }
                } // end for (int i=0; i<Last_Index; i++)
                // If devices exist but none has "HDV62" in its name, the list stays empty.
                if (!b_Bingo && comboBox_card.Items.Count > 0)
                    comboBox_card.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Runs once before the form is first shown. Setting Checked on the check box and radio
        /// buttons raises their CheckedChanged events, already wired in InitializeComponent, so
        /// each value that changes is written straight back to the device.
        /// </summary>
        private void HDV62_TriggerIO_Load(object sender, System.EventArgs e)
        {
            uint code, val;
            uint width;
            int re;
            string str = "";

            // get initial configuration when this form is loaded first.
            if (this.comboBox_card.SelectedItem == null)
                return;
            ViewDevice vDevice = (ViewDevice)((TreeNode)(this.comboBox_card.SelectedItem)).Tag;
            // Only odd device types go on; in C# a negative odd value gives -1 here and is skipped
            // too. For other types the controls keep their designer values: pulse width "0",
            // external trigger unchecked and no radio button checked.
            if (vDevice.v_DeviceType % 2 == 1)
            {
                // Each failed read ends the load, so a failure here leaves the three later
                // settings unread and their controls at designer values. Any nonzero code, not
                // only 1, checks the box.
                re = vDevice.TriggerIn_ReadMode(out code);	// code=0: disable (default), code=1: enable
                if (re != 0)
                {
                    vDevice.GetErrorMessage(re, ref str);
                    MessageBox.Show("Error : Fail to TriggerIn_ReadMode\n(" + str + ")", "ViewCreatorPro", MessageBoxButtons.OK);
                    return;
                }
                else
                    this.chk_ExternalTrigger.Checked = (code == 0) ? false : true;


                re = vDevice.TriggerIn_ReadPolarity(out val);	// val=0: rising edge (default), val=1: falling edge
                if (re != 0)
                {
                    vDevice.GetErrorMessage(re, ref str);
                    MessageBox.Show("Error : Fail to TriggerIn_ReadPolarity\n(" + str + ")", "ViewCreatorPro", MessageBoxButtons.OK);
                    return;
                }
                else
                {
                    // Any nonzero value is shown as falling edge.
                    if (val == 0)
                        this.radio_TrigInRising.Checked = true;
                    else
                        this.radio_TrigInFalling.Checked = true;
                }

                // Shown as a plain decimal so button_Set can read it back with uint.TryParse.
                re = vDevice.TriggerOut_ReadPulseWidth(out width);	// 0(us) ~ 65535 (default=0)
                if (re != 0)
                {
                    vDevice.GetErrorMessage(re, ref str);
                    MessageBox.Show("Error : Fail to TriggerOut_ReadPulseWidth\n(" + str + ")", "ViewCreatorPro", MessageBoxButtons.OK);
                    return;
                }
                else
                    this.textBox_PulseWidth.Text = width.ToString();

                re = vDevice.TriggerOut_ReadPolarity(out val);	// val=0: rising edge (default), val=1: falling edge
                if (re != 0)
                {
                    vDevice.GetErrorMessage(re, ref str);
                    MessageBox.Show("Error : Fail to TriggerOut_ReadPolarity\n(" + str + ")", "ViewCreatorPro", MessageBoxButtons.OK);
                    return;
                }
                else
                {
                    // As with the input polarity, any nonzero value selects falling edge.
                    if (val == 0)
                        this.radio_TrigOutRising.Checked = true;
                    else
                        this.radio_TrigOutFalling.Checked = true;
                }
            }
        }

        /// <summary>
        /// Walks every item in the combo box, not just the selected one.
        /// </summary>
        private void TriggerIO_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            {
                ViewDevice vDevice;
                for (int Index = 0; Index < this.comboBox_card.Items.Count; Index++)
                {
                    // Every item is a TreeNode whose Tag is cast to ViewDevice, as in the
                    // handlers.
                    vDevice = (ViewDevice)(((TreeNode)this.comboBox_card.Items[Index]).Tag);

                    // Ports are numbered 0 to PORT_NUM_OF_DEVICE - 1; a count of zero or less
                    // closes nothing.
                    for (int i = 0; i < vDevice.PORT_NUM_OF_DEVICE; i++)
                    {
                        // The reference comparison matches only the exact device object of the
                        // selected tree node. With no node selected, every port is closed.
                        if ((vDevice.v_DeviceType % 2 == 1) && (mainForm.TreeViewDevice.SelectedNode != null) && (vDevice == (ViewDevice)mainForm.TreeViewDevice.SelectedNode.Tag))	// HDV62
                        {
                            // v_CurrentPort is read as a bit mask, bit i for port i. Example:
                            // v_CurrentPort = 5 (binary 101) keeps ports 0 and 2 open and closes
                            // port 1 and every port above 2. Math.Pow returns a double, so both
                            // sides are cast back to int.
                            if ((vDevice.v_CurrentPort & (int)(Math.Pow(2, i))) == (int)Math.Pow(2, i))
                                continue;	// Not closed in this case.
                        }
                        // Reached for every port of any device other than the main tree's selected
                        // odd-type device, and for the unflagged ports of that device.
                        vDevice.ClosePort(i);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on user clicks and also when Load sets Checked, so a mode of 1 read at load is
        /// written back once.
        /// </summary>
        private void chk_ExternalTrigger_CheckedChanged(object sender, System.EventArgs e)
        {
            uint code;
            int re;
            string str = "";

            if (this.comboBox_card.SelectedItem == null)
                return;
            ViewDevice vDevice = (ViewDevice)((TreeNode)(this.comboBox_card.SelectedItem)).Tag;
            if (vDevice.v_DeviceType % 2 == 1)	// HDV62
            {
                code = this.chk_ExternalTrigger.Checked ? (uint)1 : 0;
                re = vDevice.TriggerIn_WriteMode(code);	// code=0: disable (default), code=1: enable
                if (re != 0)
                {
                    vDevice.GetErrorMessage(re, ref str);
                    MessageBox.Show("Error : Fail to TriggerIn_WriteMode\n(" + str + ")", "ViewCreatorPro", MessageBoxButtons.OK);
                }
            }
        }

        /// <summary>
        /// CheckedChanged fires both when this button becomes checked and when it becomes
        /// unchecked, and code is 0 either way, so a click on Falling Edge also runs this handler.
        /// </summary>
        private void radio_TrigInRising_CheckedChanged(object sender, System.EventArgs e)
        {
            uint code;
            int re;
            string str = "";

            if (this.comboBox_card.SelectedItem == null)
                return;
            ViewDevice vDevice = (ViewDevice)((TreeNode)(this.comboBox_card.SelectedItem)).Tag;
            if (vDevice.v_DeviceType % 2 == 1)	// HDV62
            {
                code = 0;
                re = vDevice.TriggerIn_WritePolarity(code);	// code=0: rising edge (default), code=1: falling edge
                if (re != 0)
                {
                    vDevice.GetErrorMessage(re, ref str);
                    MessageBox.Show("Error : Fail to TriggerIn_WritePolarity\n(" + str + ")", "ViewCreatorPro", MessageBoxButtons.OK);
                }
            }
        }

        /// <summary>
        /// Mirror of the rising handler with code 1; it also runs when a click on Rising Edge
        /// unchecks this button.
        /// </summary>
        private void radio_TrigInFalling_CheckedChanged(object sender, System.EventArgs e)
        {
            uint code;
            int re;
            string str = "";

            if (this.comboBox_card.SelectedItem == null)
                return;
            ViewDevice vDevice = (ViewDevice)((TreeNode)(this.comboBox_card.SelectedItem)).Tag;
            if (vDevice.v_DeviceType % 2 == 1)	// HDV62
            {
                code = 1;
                re = vDevice.TriggerIn_WritePolarity(code);	// code=0: rising edge (default), code=1: falling edge
                if (re != 0)
                {
                    vDevice.GetErrorMessage(re, ref str);
                    MessageBox.Show("Error : Fail to TriggerIn_WritePolarity\n(" + str + ")", "ViewCreatorPro", MessageBoxButtons.OK);
                }
            }
        }

        /// <summary>
        /// Sends one software trigger and reads no control values.
        /// </summary>
        private void button_SoftwareTrig_Click(object sender, System.EventArgs e)
        {
            int re;
            string str = "";

            if (this.comboBox_card.SelectedItem == null)
                return;
            ViewDevice vDevice = (ViewDevice)((TreeNode)(this.comboBox_card.SelectedItem)).Tag;
            if (vDevice.v_DeviceType % 2 == 1)	// HDV62
            {
                re = vDevice.TriggerIn_SoftwareTrigger();
                if (re != 0)
                {
                    vDevice.GetErrorMessage(re, ref str);
                    MessageBox.Show("Error : Fail to TriggerIn_SoftwareTrigger\n(" + str + ")", "ViewCreatorPro", MessageBoxButtons.OK);
                }
            }
        }

        /// <summary>
        /// Pulse width reaches the device only on this click, not while the text is edited.
        /// </summary>
        private void button_Set_Click(object sender, System.EventArgs e)
        {
            uint width;
            int re;
            string str = "";

            if (this.comboBox_card.SelectedItem == null)
                return;
            ViewDevice vDevice = (ViewDevice)((TreeNode)(this.comboBox_card.SelectedItem)).Tag;
            if (vDevice.v_DeviceType % 2 == 1)	// HDV62
            {
                // Rejects empty text, letters and negative numbers such as "-1"; any value from 0
                // to 4294967295 parses, e.g. "70000", and no narrower range is checked before the
                // write.
                if (!uint.TryParse(textBox_PulseWidth.Text, out width))	// 0(us) ~ 65535 (default=0)
                {
                    MessageBox.Show("Error : Invalid pulse width", "ViewCreatorPro", MessageBoxButtons.OK);
                    return;
                }
                re = vDevice.TriggerOut_WritePulseWidth(width);	// 0(us) ~ 65535 (default=0)
                if (re != 0)
                {
                    vDevice.GetErrorMessage(re, ref str);
                    MessageBox.Show("Error : Fail to TriggerOut_WritePulseWidth\n(" + str + ")", "ViewCreatorPro", MessageBoxButtons.OK);
                }
            }
        }

        /// <summary>
        /// Same pattern as the input polarity handlers: fires on check and uncheck alike and always
        /// writes 0.
        /// </summary>
        private void radio_TrigOutRising_CheckedChanged(object sender, System.EventArgs e)
        {
            uint code;
            int re;
            string str = "";

            if (this.comboBox_card.SelectedItem == null)
                return;
            ViewDevice vDevice = (ViewDevice)((TreeNode)(this.comboBox_card.SelectedItem)).Tag;
            if (vDevice.v_DeviceType % 2 == 1)	// HDV62
            {
                code = 0;
                re = vDevice.TriggerOut_WritePolarity(code);	// code=0: rising edge (default), code=1: falling edge
                if (re != 0)
                {
                    vDevice.GetErrorMessage(re, ref str);
                    MessageBox.Show("Error : Fail to TriggerOut_WritePolarity\n(" + str + ")", "ViewCreatorPro", MessageBoxButtons.OK);
                }
            }
        }

        /// <summary>
        /// Always writes 1, including when a click on Rising Edge unchecks this button.
        /// </summary>
        private void radio_TrigOutFalling_CheckedChanged(object sender, System.EventArgs e)
        {
            uint code;
            int re;
            string str = "";

            if (this.comboBox_card.SelectedItem == null)
                return;
            ViewDevice vDevice = (ViewDevice)((TreeNode)(this.comboBox_card.SelectedItem)).Tag;
            if (vDevice.v_DeviceType % 2 == 1)	// HDV62
            {
                code = 1;
                re = vDevice.TriggerOut_WritePolarity(code);	// code=0: rising edge (default), code=1: falling edge
                if (re != 0)
                {
                    vDevice.GetErrorMessage(re, ref str);
                    MessageBox.Show("Error : Fail to TriggerOut_WritePolarity\n(" + str + ")", "ViewCreatorPro", MessageBoxButtons.OK);
                }
            }
        }

        /// <summary>
        /// Sends one output pulse and reads no control values, so a width typed but not yet Set is
        /// not used.
        /// </summary>
        private void button_OnePulseOut_Click(object sender, System.EventArgs e)
        {
            int re;
            string str = "";

            if (this.comboBox_card.SelectedItem == null)
                return;
            ViewDevice vDevice = (ViewDevice)((TreeNode)(this.comboBox_card.SelectedItem)).Tag;
            if (vDevice.v_DeviceType % 2 == 1)	// HDV62
            {
                re = vDevice.TriggerOut_OnePulseOut();
                if (re != 0)
                {
                    vDevice.GetErrorMessage(re, ref str);
                    MessageBox.Show("Error : Fail to TriggerOut_OnePulseOut\n(" + str + ")", "ViewCreatorPro", MessageBoxButtons.OK);
                }
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // True for an explicit Dispose call; only then are the designer components released.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Called on every path so the base Form releases its own resources.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HDV62_TriggerIO));
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.button_OnePulseOut = new System.Windows.Forms.Button();
            this.button_Set = new System.Windows.Forms.Button();
            this.textBox_PulseWidth = new System.Windows.Forms.TextBox();
            this.radio_TrigOutFalling = new System.Windows.Forms.RadioButton();
            this.radio_TrigOutRising = new System.Windows.Forms.RadioButton();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radio_TrigInFalling = new System.Windows.Forms.RadioButton();
            this.radio_TrigInRising = new System.Windows.Forms.RadioButton();
            this.chk_ExternalTrigger = new System.Windows.Forms.CheckBox();
            this.button_SoftwareTrig = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBox_card = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.button_OnePulseOut);
            this.groupBox2.Controls.Add(this.button_Set);
            this.groupBox2.Controls.Add(this.textBox_PulseWidth);
            this.groupBox2.Controls.Add(this.radio_TrigOutFalling);
            this.groupBox2.Controls.Add(this.radio_TrigOutRising);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Location = new System.Drawing.Point(264, 55);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(240, 147);
            this.groupBox2.TabIndex = 17;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Trigger Output";
            // 
            // button_OnePulseOut
            // 
            this.button_OnePulseOut.Location = new System.Drawing.Point(17, 106);
            this.button_OnePulseOut.Name = "button_OnePulseOut";
            this.button_OnePulseOut.Size = new System.Drawing.Size(80, 25);
            this.button_OnePulseOut.TabIndex = 27;
            this.button_OnePulseOut.Text = "One Pulse Out";
            this.button_OnePulseOut.UseVisualStyleBackColor = true;
            this.button_OnePulseOut.Click += new System.EventHandler(this.button_OnePulseOut_Click);
            // 
            // button_Set
            // 
            this.button_Set.Location = new System.Drawing.Point(182, 29);
            this.button_Set.Name = "button_Set";
            this.button_Set.Size = new System.Drawing.Size(40, 23);
            this.button_Set.TabIndex = 26;
            this.button_Set.Text = "Set";
            this.button_Set.UseVisualStyleBackColor = true;
            this.button_Set.Click += new System.EventHandler(this.button_Set_Click);
            // 
            // textBox_PulseWidth
            // 
            this.textBox_PulseWidth.Location = new System.Drawing.Point(86, 29);
            this.textBox_PulseWidth.Name = "textBox_PulseWidth";
            this.textBox_PulseWidth.Size = new System.Drawing.Size(80, 22);
            this.textBox_PulseWidth.TabIndex = 25;
            this.textBox_PulseWidth.Text = "0";
            // 
            // radio_TrigOutFalling
            // 
            this.radio_TrigOutFalling.AutoSize = true;
            this.radio_TrigOutFalling.Location = new System.Drawing.Point(154, 70);
            this.radio_TrigOutFalling.Name = "radio_TrigOutFalling";
            this.radio_TrigOutFalling.Size = new System.Drawing.Size(82, 16);
            this.radio_TrigOutFalling.TabIndex = 24;
            this.radio_TrigOutFalling.TabStop = true;
            this.radio_TrigOutFalling.Text = "Falling Edge";
            this.radio_TrigOutFalling.UseVisualStyleBackColor = true;
            this.radio_TrigOutFalling.CheckedChanged += new System.EventHandler(this.radio_TrigOutFalling_CheckedChanged);
            // 
            // radio_TrigOutRising
            // 
            this.radio_TrigOutRising.AutoSize = true;
            this.radio_TrigOutRising.Location = new System.Drawing.Point(68, 70);
            this.radio_TrigOutRising.Name = "radio_TrigOutRising";
            this.radio_TrigOutRising.Size = new System.Drawing.Size(80, 16);
            this.radio_TrigOutRising.TabIndex = 23;
            this.radio_TrigOutRising.TabStop = true;
            this.radio_TrigOutRising.Text = "Rising Edge";
            this.radio_TrigOutRising.UseVisualStyleBackColor = true;
            this.radio_TrigOutRising.CheckedChanged += new System.EventHandler(this.radio_TrigOutRising_CheckedChanged);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(15, 32);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 16);
            this.label6.TabIndex = 20;
            this.label6.Text = "Pulse width:";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(15, 71);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(47, 16);
            this.label5.TabIndex = 18;
            this.label5.Text = "Polarity:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radio_TrigInFalling);
            this.groupBox1.Controls.Add(this.radio_TrigInRising);
            this.groupBox1.Controls.Add(this.chk_ExternalTrigger);
            this.groupBox1.Controls.Add(this.button_SoftwareTrig);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Location = new System.Drawing.Point(16, 55);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(240, 147);
            this.groupBox1.TabIndex = 16;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Trigger Input";
            // 
            // radio_TrigInFalling
            // 
            this.radio_TrigInFalling.AutoSize = true;
            this.radio_TrigInFalling.Location = new System.Drawing.Point(154, 71);
            this.radio_TrigInFalling.Name = "radio_TrigInFalling";
            this.radio_TrigInFalling.Size = new System.Drawing.Size(82, 16);
            this.radio_TrigInFalling.TabIndex = 20;
            this.radio_TrigInFalling.TabStop = true;
            this.radio_TrigInFalling.Text = "Falling Edge";
            this.radio_TrigInFalling.UseVisualStyleBackColor = true;
            this.radio_TrigInFalling.CheckedChanged += new System.EventHandler(this.radio_TrigInFalling_CheckedChanged);
            // 
            // radio_TrigInRising
            // 
            this.radio_TrigInRising.AutoSize = true;
            this.radio_TrigInRising.Location = new System.Drawing.Point(68, 71);
            this.radio_TrigInRising.Name = "radio_TrigInRising";
            this.radio_TrigInRising.Size = new System.Drawing.Size(80, 16);
            this.radio_TrigInRising.TabIndex = 19;
            this.radio_TrigInRising.TabStop = true;
            this.radio_TrigInRising.Text = "Rising Edge";
            this.radio_TrigInRising.UseVisualStyleBackColor = true;
            this.radio_TrigInRising.CheckedChanged += new System.EventHandler(this.radio_TrigInRising_CheckedChanged);
            // 
            // chk_ExternalTrigger
            // 
            this.chk_ExternalTrigger.AutoSize = true;
            this.chk_ExternalTrigger.Location = new System.Drawing.Point(13, 31);
            this.chk_ExternalTrigger.Name = "chk_ExternalTrigger";
            this.chk_ExternalTrigger.Size = new System.Drawing.Size(101, 16);
            this.chk_ExternalTrigger.TabIndex = 18;
            this.chk_ExternalTrigger.Text = "External Trigger";
            this.chk_ExternalTrigger.UseVisualStyleBackColor = true;
            this.chk_ExternalTrigger.CheckedChanged += new System.EventHandler(this.chk_ExternalTrigger_CheckedChanged);
            // 
            // button_SoftwareTrig
            // 
            this.button_SoftwareTrig.Location = new System.Drawing.Point(13, 106);
            this.button_SoftwareTrig.Name = "button_SoftwareTrig";
            this.button_SoftwareTrig.Size = new System.Drawing.Size(95, 25);
            this.button_SoftwareTrig.TabIndex = 12;
            this.button_SoftwareTrig.Text = "Software Trigger";
            this.button_SoftwareTrig.UseVisualStyleBackColor = true;
            this.button_SoftwareTrig.Click += new System.EventHandler(this.button_SoftwareTrig_Click);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(11, 72);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(51, 16);
            this.label4.TabIndex = 16;
            this.label4.Text = "Polarity:";
            // 
            // comboBox_card
            // 
            this.comboBox_card.Location = new System.Drawing.Point(84, 14);
            this.comboBox_card.Name = "comboBox_card";
            this.comboBox_card.Size = new System.Drawing.Size(230, 20);
            this.comboBox_card.TabIndex = 15;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(14, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 16);
            this.label1.TabIndex = 14;
            this.label1.Text = "Card Index:";
            // 
            // HDV62_TriggerIO
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(522, 216);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.comboBox_card);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "HDV62_TriggerIO";
            this.Text = "Trigger I/O";
            this.Load += new System.EventHandler(this.HDV62_TriggerIO_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TriggerIO_FormClosing);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
