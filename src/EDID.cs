/*
 * Provides a dialog for reading and writing single bytes of a 256-byte EDID ROM on a card chosen
 * from the main window's device tree, and for loading or saving the whole ROM as a text file of
 * hex values. The constructor fills a locked combo box with matching tree nodes. Each handler
 * takes the ViewDevice from the selected node's Tag and talks to the card only when v_DeviceType
 * is odd. Reads are wrapped in access permission on/off, and writes are also wrapped in write
 * protection off/on. The file dialogs report a chosen file through two flags that their FileOk
 * handlers set and the click handlers check after ShowDialog returns. On closing, the form closes
 * ports on every listed card except ports still flagged in v_CurrentPort of the card selected in
 * the main tree.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace ViewCreatorPro
{
	/// <summary>
	/// Every ROM access goes through the ViewDevice stored in a tree node's Tag. Nothing is cached
	/// on the form between clicks, so each handler reads the selected combo item again.
	/// </summary>
	public class EDID : System.Windows.Forms.Form
	{
		/// <summary>
		/// Found through the main window's handle at construction. Its TreeViewDevice supplies the
		/// card list, and its selected node decides which ports survive closing.
		/// </summary>
		private MainForm mainForm;
		/// <summary>
		/// Set only by OpenEDIDFileDialog_FileOk and cleared just before the dialog opens, so a
		/// cancelled dialog leaves it false and no load runs. EnableButtons also reads it to choose
		/// the status text.
		/// </summary>
		private bool bOpenEDIDFile = false;
		private bool bSaveEDIDFile = false;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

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
        private System.Windows.Forms.CheckBox chk_RomReady;
        private System.Windows.Forms.OpenFileDialog OpenEDIDFileDialog;
        private System.Windows.Forms.SaveFileDialog SaveEDIDFileDialog;
        private System.Windows.Forms.Button ButtonLoadEDIDFile;
        private System.Windows.Forms.Button ButtonSaveEDIDFile;
        private System.Windows.Forms.Label lblMsg;
		public EDID()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			// The cast assumes the control behind MainformHandle is a MainForm; any other type
			// throws here and the form is never built.
			mainForm = (MainForm)MainForm.FromHandle(MainForm.MainformHandle);

			// Only the children of the first root node are scanned; deeper levels and other roots
			// are never offered.
			int DevNum = mainForm.TreeViewDevice.Nodes[0].Nodes.Count;
			if(DevNum >0) 
			{
				bool bTmp = false;
				// The combo is locked once at least one device node exists, so the card is fixed
				// by the tree selection when the form opens. With no device nodes it stays enabled
				// and empty, and every handler returns at its null check.
				comboBox_card.Enabled = false;
				for(int i=0; i<DevNum; i++)
				{
					TreeNode node_tmp = (TreeNode)mainForm.TreeViewDevice.Nodes[0].Nodes[i];
					// A node is listed when its Name contains "HDV62" anywhere. For example,
					// "HDV62-0" and "xHDV62" both match.
					if(node_tmp.Name.Contains("HDV62"))
					{						
						comboBox_card.Items.Add(mainForm.TreeViewDevice.Nodes[0].Nodes[i]);
						// If several listed nodes report IsSelected, the last one wins, because
						// each match overwrites SelectedIndex.
						if(mainForm.TreeViewDevice.Nodes[0].Nodes[i].IsSelected)
						{
							bTmp = true;
							comboBox_card.SelectedIndex = comboBox_card.Items.Count - 1;
						}
					}
				}
				// If no listed node is selected in the tree, the first match is chosen. With zero
				// matches the combo keeps SelectedIndex -1.
				if(bTmp==false && comboBox_card.Items.Count > 0)
				{
					comboBox_card.SelectedIndex = 0;
				}
			}
		}
		/// <summary>
		/// Writes one byte typed in decimal to one ROM offset, using the five-step sequence below.
		/// </summary>
		private void button_write_Click(object sender, System.EventArgs e)
		{
			uint offset = 0;
			uint value = 0;
			int Res;
			string StrErr="";
			try 
			{
				// byte.Parse accepts only decimal text from 0 to 255. For example, "300" or "1A"
				// throws and shows "Error address" instead of reaching the range check.
				offset = byte.Parse(textBox_offw.Text);
				if(offset<0x00 || offset >0xff)
				{
					MessageBox.Show("Address out of range","ViewCreatorPro EDID",MessageBoxButtons.OK);
					return;
				}
			}
			catch
			{
				MessageBox.Show("Error address","ViewCreatorPro EDID",MessageBoxButtons.OK);
				return;
			}
			
			// The value goes through the same byte.Parse, so anything outside 0..255 or any
			// non-decimal text ends in "Error value".
			try
			{
				value = byte.Parse(textBox_valw.Text);
				if(offset<0x00 || offset >0xff)
				{
					MessageBox.Show("Value out of range","ViewCreatorPro EDID",MessageBoxButtons.OK);
					return;
				}
			}
			catch
			{
				MessageBox.Show("Error value","ViewCreatorPro EDID",MessageBoxButtons.OK);
				return;
			}

			// Both text fields are validated before the card is looked up, so bad input never
			// touches the device.
			TreeNode node_dev = (TreeNode)comboBox_card.SelectedItem;
			if (node_dev == null)
				return;
			ViewDevice viewCard = (ViewDevice)node_dev.Tag;

            // For an even v_DeviceType the click passes validation and then does nothing, with no
            // message.
            if (viewCard.v_DeviceType % 2 == 1)
            {
                // The order matters: write protection off, access permission on, write, protection
                // back on, permission off. A failed ROM write puts protection back on and
                // permission off; any other failure returns at once and leaves the card in
                // whatever state the earlier steps set.
                Res = viewCard.EDID_WriteWriteProtection(0);
                if (Res != 0)
                {
                    viewCard.GetErrorMessage(Res, ref StrErr);
                    MessageBox.Show("Error : Fail to turn off write protection\n(" + StrErr + ")", "ViewCreatorPro EDID", MessageBoxButtons.OK);
                    return;
                }

                Res = viewCard.EDID_WriteAccessPermission(1);
                if (Res != 0)
                {
                    viewCard.GetErrorMessage(Res, ref StrErr);
                    MessageBox.Show("Error : Fail to turn on access permission\n(" + StrErr + ")", "ViewCreatorPro EDID", MessageBoxButtons.OK);
                    return;
                }

                Res = viewCard.EDID_WriteRom(offset, value);
                if (Res != 0)
                {
                    viewCard.EDID_WriteWriteProtection(1);
                    viewCard.EDID_WriteAccessPermission(0);
                    viewCard.GetErrorMessage(Res, ref StrErr);
                    MessageBox.Show("Error : Fail to write ROM\n(" + StrErr + ")", "ViewCreatorPro EDID", MessageBoxButtons.OK);
                    return;
                }

                Res = viewCard.EDID_WriteWriteProtection(1);
                if (Res != 0)
                {
                    viewCard.GetErrorMessage(Res, ref StrErr);
                    MessageBox.Show("Error : Fail to turn on write protection\n(" + StrErr + ")", "ViewCreatorPro EDID", MessageBoxButtons.OK);
                    return;
                }

                Res = viewCard.EDID_WriteAccessPermission(0);
                if (Res != 0)
                {
                    viewCard.GetErrorMessage(Res, ref StrErr);
                    MessageBox.Show("Error : Fail to turn off access permission\n(" + StrErr + ")", "ViewCreatorPro EDID", MessageBoxButtons.OK);
                    return;
                }
            }
		}

		/// <summary>
		/// Reads one byte from the offset typed in decimal and shows it in decimal. Unlike writing,
		/// it never changes write protection.
		/// </summary>
		private void button_read_Click(object sender, System.EventArgs e)
		{
			uint offset = 0;
			uint value = 0;
			int Res;
			
			string StrErr="";

			try 
			{
				// Same parse as writing: text outside 0..255 or non-decimal text throws into the
				// catch.
				offset = byte.Parse(textBox_offr.Text);
				if(offset<0x00 || offset >0xff)
				{
					MessageBox.Show("Address out of range","ViewCreatorPro EDID",MessageBoxButtons.OK);
					return;
				}
			}
			catch
			{
				MessageBox.Show("Error address","ViewCreatorPro EDID",MessageBoxButtons.OK);
				return;
			}

			TreeNode node_dev = (TreeNode)comboBox_card.SelectedItem;
			if (node_dev == null)
				return;
			ViewDevice viewCard = (ViewDevice)node_dev.Tag;

            if (viewCard.v_DeviceType % 2 == 1)
            {

                // If the read fails, the handler returns with access permission still on. The next
                // read or write turns it on again before using the ROM.
                Res = viewCard.EDID_WriteAccessPermission(1);
                if (Res != 0)
                {
                    viewCard.GetErrorMessage(Res, ref StrErr);
                    MessageBox.Show("Error : Fail to turn on access permission\n(" + StrErr + ")", "ViewCreatorPro EDID", MessageBoxButtons.OK);
                    return;
                }

                Res = viewCard.EDID_ReadRom(offset, out value);
                if (Res != 0)
                {
                    viewCard.GetErrorMessage(Res, ref StrErr);
                    MessageBox.Show("Error : Fail to read ROM\n(" + StrErr + ")", "ViewCreatorPro EDID", MessageBoxButtons.OK);
                    return;
                }

                // The result is shown before permission is turned off, so a failure on the last
                // step still leaves the value visible.
                textBox_valr.Text = value.ToString();

                Res = viewCard.EDID_WriteAccessPermission(0);
                if (Res != 0)
                {
                    viewCard.GetErrorMessage(Res, ref StrErr);
                    MessageBox.Show("Error : Fail to turn off access permission\n(" + StrErr + ")", "ViewCreatorPro EDID", MessageBoxButtons.OK);
                    return;
                }
            }
		}

		/// <summary>
		/// Closes ports on every listed card when the form closes. Ports the main window is
		/// currently using on its selected card are skipped.
		/// </summary>
		private void EDID_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{

			for(int i=0;i<comboBox_card.Items.Count;i++) 
			{
				ViewDevice viewCard = (ViewDevice)((TreeNode)comboBox_card.Items[i]).Tag;				
				for(int j=0; j<viewCard.PORT_NUM_OF_DEVICE;j++)
				{
					// A port j is kept open only if four things hold: the card's type is odd, the
					// main tree has a selection, that selection's Tag is this card, and bit j of
					// v_CurrentPort is set. For example, v_CurrentPort = 5 (binary 101) keeps
					// ports 0 and 2 of the selected card and closes the rest.
					if(!((viewCard.v_DeviceType%2==1) && (mainForm.TreeViewDevice.SelectedNode != null) && ( viewCard == (ViewDevice)mainForm.TreeViewDevice.SelectedNode.Tag) && ((viewCard.v_CurrentPort&(int)Math.Pow(2,j)) == (int)Math.Pow(2,j))))
					{
						viewCard.ClosePort(j);
					}
				}
			}
		}

		/// <summary>
		/// Fires on every change of the box, including changes made in code, and writes the
		/// matching ready flag to the card.
		/// </summary>
		private void chk_RomReady_CheckedChanged(object sender, System.EventArgs e)
		{
			uint rdy;
			int Res;

			TreeNode node_dev = (TreeNode)comboBox_card.SelectedItem;
			if (node_dev == null)
				return;
			ViewDevice viewCard = (ViewDevice)node_dev.Tag;

            if (viewCard.v_DeviceType % 2 == 1)
            {
                // Checked maps to 1 and unchecked to 0; there are no other values.
                if (chk_RomReady.Checked)
                    rdy = 1;
                else
                    rdy = 0;

                // A failed write only shows a message. The checkbox keeps its new state, so it can
                // differ from the card.
                Res = viewCard.EDID_WriteReadyStatus(rdy);
                if (Res != 0)
                {
                    string StrErr = "";
                    viewCard.GetErrorMessage(Res, ref StrErr);
                    MessageBox.Show("Error : Fail to write ready status\n(" + StrErr + ")", "ViewCreatorPro EDID", MessageBoxButtons.OK);
                }

            }
		}

        /// <summary>
        /// Called with false before a long load or save and with true on each exit path, so the
        /// four action buttons cannot start a second run meanwhile.
        /// </summary>
        private void EnableButtons(bool bEnable)
        {
            if (!bEnable)
            {
                // The label text changes only when disabling. On re-enable the label is just
                // hidden and keeps its old text.
                if (bOpenEDIDFile)
                    lblMsg.Text = "Loading ...";
                else if (bSaveEDIDFile)
                    lblMsg.Text = "Saving ...";
            }
            lblMsg.Visible = !bEnable;            
            // The load and save loops run on the UI thread with sleeps, so Refresh forces the
            // label to paint before the loop blocks.
            lblMsg.Refresh();

            button_read.Enabled = bEnable;
            button_write.Enabled = bEnable;
            ButtonLoadEDIDFile.Enabled = bEnable;
            ButtonSaveEDIDFile.Enabled = bEnable;
        }

        /// <summary>
        /// Loads a text file of comma-separated hex bytes into ROM addresses 0 upward, one byte per
        /// token, in file order.
        /// </summary>
        private void ButtonLoadEDIDFile_Click(object sender, EventArgs e)
        {
            if (comboBox_card.SelectedItem == null)
                return;
            OpenEDIDFileDialog.Filter = "Text files (*.txt)|*.txt";
            OpenEDIDFileDialog.Title = "Open an EDID file";
            // Cleared first so that only a FileOk during this ShowDialog call can start the load.
            bOpenEDIDFile = false;
            OpenEDIDFileDialog.ShowDialog();

            if (bOpenEDIDFile)
            {
                EnableButtons(false);
                System.IO.StreamReader reader = null;
                try
                {                    
                    
                    // Starting at 0 lets the error checks pass for even device types, whose load
                    // still parses and counts tokens but writes nothing.
                    int Res=0;
                    string StrErr = "";
                    reader = new System.IO.StreamReader(OpenEDIDFileDialog.FileName);

                    TreeNode node_dev = (TreeNode)comboBox_card.SelectedItem;
                    ViewDevice viewCard = (ViewDevice)node_dev.Tag;

                    // Protection and permission are set once for the whole file, not per byte, and
                    // are restored after the last line.
                    if (viewCard.v_DeviceType % 2 == 1)
                        Res = viewCard.EDID_WriteWriteProtection(0);
                    if (Res != 0)
                    {
                        EnableButtons(true);
                        viewCard.GetErrorMessage(Res, ref StrErr);
                        MessageBox.Show("Error : Fail to turn off write protection\n(" + StrErr + ")", "ViewCreatorPro EDID", MessageBoxButtons.OK);
                        return;
                    }

                    if (viewCard.v_DeviceType % 2 == 1)
                        Res = viewCard.EDID_WriteAccessPermission(1);
                    if (Res != 0)
                    {
                        EnableButtons(true);
                        viewCard.GetErrorMessage(Res, ref StrErr);
                        MessageBox.Show("Error : Fail to turn on access permission\n(" + StrErr + ")", "ViewCreatorPro EDID", MessageBoxButtons.OK);
                        return;
                    }

                    string strRead;
                    uint addr = 0;
                    // addr carries over between lines, so a file of 32 lines with 8 values each
                    // fills addresses 0 through 255.
                    while ((strRead = reader.ReadLine()) != null)
                    {
                        string strtok = string.Copy(strRead);
                        // Spaces, then 'x', then 'X' are removed wherever they appear after the
                        // first character. For example, "0x1A, 0x2B," becomes "01A,02B,".
                        int index = strtok.IndexOf(" ");

                        while (index > 0)
                        {
                            strtok = strtok.Remove(index, 1);
                            index = strtok.IndexOf(" ");
                        }

                        index = strtok.IndexOf("x");
                        while (index > 0)
                        {
                            strtok = strtok.Remove(index, 1);
                            index = strtok.IndexOf("x");
                        }

                        index = strtok.IndexOf("X");

                        while (index > 0)
                        {
                            strtok = strtok.Remove(index, 1);
                            index = strtok.IndexOf("X");
                        }
                        // Only text followed by a comma is parsed. In "01A,02B" the final "02B"
                        // has no comma after it and is dropped, so each value needs a trailing
                        // comma, as the save format writes.
                        index = strtok.IndexOf(",");
                        while (index > 0)
                        {
                            // pch is the text before the first remaining comma. An empty token, as
                            // in ",," or a line starting with a comma, is never reached, because
                            // the loop needs a comma index above 0.
                            string pch = strtok.Substring(0, index);
                            uint strVal = 0;

                            try
                            {

                                // Each token is parsed as hex, e.g. "1A" is 26. A token that fails
                                // to parse stops the load with a message and the ROM locked
                                // again, so no later value takes its address.
                                strVal = uint.Parse(pch, System.Globalization.NumberStyles.AllowHexSpecifier);
                                if (addr < 0 || addr > 255)
                                {
                                    EnableButtons(true);
                                    MessageBox.Show("Address out of range", "ViewCreatorPro EDID", MessageBoxButtons.OK);
                                    return;
                                }

                                if (strVal < 0 || strVal > 255)
                                {
                                    EnableButtons(true);
                                    MessageBox.Show("Value out of range", "ViewCreatorPro EDID", MessageBoxButtons.OK);
                                    return;
                                }

                                if (viewCard.v_DeviceType % 2 == 1)
                                {
                                    // Each parsed value goes to the current addr. The first token
                                    // of the file lands at address 0.
                                    Res = viewCard.EDID_WriteRom(addr, strVal);
                                    if (Res != 0)
                                    {
                                        viewCard.EDID_WriteWriteProtection(1);
                                        viewCard.EDID_WriteAccessPermission(0);
                                        EnableButtons(true);
                                        viewCard.GetErrorMessage(Res, ref StrErr);
                                        MessageBox.Show("Error : Fail to write ROM\n(" + StrErr + ")", "ViewCreatorPro EDID", MessageBoxButtons.OK);
                                        return;
                                    }
                                    // Each written byte waits 20 ms, so a full 256-byte file takes
                                    // at least about 5.1 seconds.
                                    System.Threading.Thread.Sleep(20);
                                }

                                // The address advances only after a successful parse and write, so
                                // each token maps to exactly one address.
                                addr++;

                            }
                            catch (System.Exception ex)
                            {
                                // Any exception in this token's processing, parse errors included,
                                // puts protection back on and permission off before reporting
                                // which token failed.
                                if (viewCard.v_DeviceType % 2 == 1)
                                {
                                    viewCard.EDID_WriteWriteProtection(1);
                                    viewCard.EDID_WriteAccessPermission(0);
                                }
                                EnableButtons(true);
                                MessageBox.Show("Error value " + pch + "\n(" + ex.Message + ")", "ViewCreatorPro EDID", MessageBoxButtons.OK);
                                return;
                            }

                            // Parsing of a line stops when the comma just handled is its last
                            // character, so "01A,02B," ends cleanly after two values.
                            if (addr > 256 || index == (strtok.Length - 1))
                            {
                                break;
                            }

                            // The rest of the line after the comma becomes the new text, and the
                            // next comma is searched from its start.
                            string subtok = strtok.Substring(index + 1, strtok.Length - index - 1);

                            strtok = string.Copy(subtok);

                            index = strtok.IndexOf(",");
                        }

                    }

                    // A short file only gets a warning. The bytes already written stay, and the
                    // code goes on to restore protection and permission.
                    if (addr < 256)
                    {
                        EnableButtons(true);
                        MessageBox.Show("File contains less than 256 EDIDs.", "ViewCreatorPro EDID", MessageBoxButtons.OK);
                    }

                    if (viewCard.v_DeviceType % 2 == 1)
                        Res = viewCard.EDID_WriteWriteProtection(1);
                    if (Res != 0)
                    {
                        EnableButtons(true);
                        viewCard.GetErrorMessage(Res, ref StrErr);
                        MessageBox.Show("Error : Fail to turn on write protection\n(" + StrErr + ")", "ViewCreatorPro EDID", MessageBoxButtons.OK);
                        return;
                    }

                    if (viewCard.v_DeviceType % 2 == 1)
                        Res = viewCard.EDID_WriteAccessPermission(0);
                    if (Res != 0)
                    {
                        EnableButtons(true);
                        viewCard.GetErrorMessage(Res, ref StrErr);
                        MessageBox.Show("Error : Fail to turn off access permission\n(" + StrErr + ")", "ViewCreatorPro EDID", MessageBoxButtons.OK);
                        return;
                    }
                }
                catch (System.Exception ex)
                {
                    // Catches failures outside the token loop, such as a file that cannot be
                    // opened. No protection or permission is restored here.
                    EnableButtons(true);
                    MessageBox.Show(ex.ToString(), "ViewCreatorPro EDID", MessageBoxButtons.OK);
                }
                finally
                {
                    // The reader is closed on every path, the early returns included.
                    if (reader != null)
                        reader.Close();
                }

                // Early returns inside the try skip this, which is why the flag is cleared again
                // before each dialog opens.
                EnableButtons(true);
                bOpenEDIDFile = false;
            }
        }

        /// <summary>
        /// Dumps all 256 ROM bytes to a text file as 32 lines of 8 values, in the format the load
        /// handler reads back.
        /// </summary>
        private void ButtonSaveEDIDFile_Click(object sender, EventArgs e)
        {
            if (comboBox_card.SelectedItem == null)
                return;
            SaveEDIDFileDialog.Filter = "Text files (*.txt)|*.txt";
            SaveEDIDFileDialog.Title = "Save an EDID file";
            bSaveEDIDFile = false;
            SaveEDIDFileDialog.ShowDialog();

            if (bSaveEDIDFile)
            {
                EnableButtons(false);
                System.IO.StreamWriter writer = null;
                try
                {                    
                    // Starting at 0 lets even device types pass the permission checks. For them
                    // each row string stays empty, so the file gets 32 blank lines.
                    int Res=0;
                    string StrErr="";
                    writer = new System.IO.StreamWriter(SaveEDIDFileDialog.FileName);
                    TreeNode node_dev = (TreeNode)comboBox_card.SelectedItem;
                    ViewDevice viewCard = (ViewDevice)node_dev.Tag;

                    if (viewCard.v_DeviceType % 2 == 1)
                        Res = viewCard.EDID_WriteAccessPermission(1);
                    if (Res != 0)
                    {
                        EnableButtons(true);
                        viewCard.GetErrorMessage(Res, ref StrErr);
                        MessageBox.Show("Error : Fail to turn on access permission\n(" + StrErr + ")", "ViewCreatorPro EDID", MessageBoxButtons.OK);
                        return;
                    }

                    // 32 rows × 8 columns = 256 addresses, reading in order from 0 to 255.
                    for (uint row = 0; row < 32; row++)
                    {
                        string strline = "";
                        for (uint col = 0; col < 8; col++)
                        {
                            // Row-major address. For example, row 2, column 3 gives 2 × 8 + 3 =
                            // 19.
                            uint addr = row * 8 + col;
                            uint value = 0;

                            if (viewCard.v_DeviceType % 2 == 1)
                            {
                                Res = viewCard.EDID_ReadRom(addr, out value);
                                if (Res != 0)
                                {
                                    EnableButtons(true);
                                    viewCard.GetErrorMessage(Res, ref StrErr);
                                    MessageBox.Show("Error : Fail to read ROM\n(" + StrErr + ")", "ViewCreatorPro EDID", MessageBoxButtons.OK);
                                    return;
                                }
                                // Reads are paced like writes, at 20 ms per byte, about 5.1
                                // seconds for the whole ROM.
                                System.Threading.Thread.Sleep(20);

                                // Each byte is written as "0x" plus two upper-case hex digits and
                                // ", ". For example, 26 becomes "0x1A, ", which leaves a trailing
                                // comma at the end of every line as the loader expects.
                                strline = strline + "0x" + string.Format("{0:X2}", value) + ", ";
                            }
                        }

                        // Each row is written as soon as it is read, so a failed read leaves a
                        // partial file of the rows completed so far.
                        writer.WriteLine(strline);

                    }

                    if (viewCard.v_DeviceType % 2 == 1)
                        Res = viewCard.EDID_WriteAccessPermission(0);
                    if (Res != 0)
                    {
                        EnableButtons(true);
                        viewCard.GetErrorMessage(Res, ref StrErr);
                        MessageBox.Show("Error : Fail to turn off access permission\n(" + StrErr + ")", "ViewCreatorPro EDID", MessageBoxButtons.OK);
                        return;
                    }
                }
                catch (System.Exception ex)
                {
                    EnableButtons(true);
                    MessageBox.Show(ex.ToString(), "ViewCreatorPro EDID", MessageBoxButtons.OK);
                }
                finally
                {
                    // The writer is closed, and what it holds written out, on every path.
                    if (writer != null)
                        writer.Close();
                }

                EnableButtons(true);
                bSaveEDIDFile = false;
            }
        }



        /// <summary>
        /// Runs only when the user confirms a file, so the flag tells ButtonLoadEDIDFile_Click
        /// whether to proceed after ShowDialog returns.
        /// </summary>
        private void OpenEDIDFileDialog_FileOk(object sender, CancelEventArgs e)
        {
            bOpenEDIDFile = true;
        }

        /// <summary>
        /// Same role for saving: only a confirmed file name sets the flag checked after ShowDialog.
        /// </summary>
        private void SaveEDIDFileDialog_FileOk(object sender, CancelEventArgs e)
        {
            bSaveEDIDFile = true;
        }
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on explicit disposal, not from the finalizer
			// path.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        /// <summary>
        /// Builds the designer layout. The labels name decimal input of 0~255, lblMsg starts
        /// hidden, and the handlers above are wired to their controls and dialogs here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EDID));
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
            this.chk_RomReady = new System.Windows.Forms.CheckBox();
            this.OpenEDIDFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.SaveEDIDFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.ButtonLoadEDIDFile = new System.Windows.Forms.Button();
            this.ButtonSaveEDIDFile = new System.Windows.Forms.Button();
            this.lblMsg = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // button_write
            // 
            this.button_write.Location = new System.Drawing.Point(196, 124);
            this.button_write.Name = "button_write";
            this.button_write.Size = new System.Drawing.Size(56, 24);
            this.button_write.TabIndex = 25;
            this.button_write.Text = "Write";
            this.button_write.Click += new System.EventHandler(this.button_write_Click);
            // 
            // textBox_offw
            // 
            this.textBox_offw.Location = new System.Drawing.Point(12, 124);
            this.textBox_offw.Name = "textBox_offw";
            this.textBox_offw.Size = new System.Drawing.Size(56, 22);
            this.textBox_offw.TabIndex = 23;
            this.textBox_offw.Text = "0";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(108, 84);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(63, 32);
            this.label3.TabIndex = 19;
            this.label3.Text = "Value(Dec)0~255";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 84);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 32);
            this.label2.TabIndex = 18;
            this.label2.Text = "Offset(Dec)0~255";
            // 
            // comboBox_card
            // 
            this.comboBox_card.Location = new System.Drawing.Point(80, 15);
            this.comboBox_card.Name = "comboBox_card";
            this.comboBox_card.Size = new System.Drawing.Size(220, 20);
            this.comboBox_card.TabIndex = 17;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(10, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 16);
            this.label1.TabIndex = 16;
            this.label1.Text = "Card Index:";
            // 
            // textBox_valw
            // 
            this.textBox_valw.Location = new System.Drawing.Point(108, 124);
            this.textBox_valw.Name = "textBox_valw";
            this.textBox_valw.Size = new System.Drawing.Size(56, 22);
            this.textBox_valw.TabIndex = 22;
            this.textBox_valw.Text = "0";
            // 
            // textBox_offr
            // 
            this.textBox_offr.Location = new System.Drawing.Point(12, 164);
            this.textBox_offr.Name = "textBox_offr";
            this.textBox_offr.Size = new System.Drawing.Size(56, 22);
            this.textBox_offr.TabIndex = 21;
            this.textBox_offr.Text = "0";
            // 
            // textBox_valr
            // 
            this.textBox_valr.Location = new System.Drawing.Point(108, 164);
            this.textBox_valr.Name = "textBox_valr";
            this.textBox_valr.Size = new System.Drawing.Size(56, 22);
            this.textBox_valr.TabIndex = 20;
            // 
            // button_read
            // 
            this.button_read.Location = new System.Drawing.Point(196, 164);
            this.button_read.Name = "button_read";
            this.button_read.Size = new System.Drawing.Size(56, 24);
            this.button_read.TabIndex = 24;
            this.button_read.Text = "Read";
            this.button_read.Click += new System.EventHandler(this.button_read_Click);
            // 
            // chk_RomReady
            // 
            this.chk_RomReady.AutoSize = true;
            this.chk_RomReady.Location = new System.Drawing.Point(12, 51);
            this.chk_RomReady.Name = "chk_RomReady";
            this.chk_RomReady.Size = new System.Drawing.Size(83, 16);
            this.chk_RomReady.TabIndex = 26;
            this.chk_RomReady.Text = "ROM Ready";
            this.chk_RomReady.UseVisualStyleBackColor = true;
            this.chk_RomReady.CheckedChanged += new System.EventHandler(this.chk_RomReady_CheckedChanged);
            // 
            // OpenEDIDFileDialog
            // 
            this.OpenEDIDFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.OpenEDIDFileDialog_FileOk);
            // 
            // SaveEDIDFileDialog
            // 
            this.SaveEDIDFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.SaveEDIDFileDialog_FileOk);
            // 
            // ButtonLoadEDIDFile
            // 
            this.ButtonLoadEDIDFile.Location = new System.Drawing.Point(14, 211);
            this.ButtonLoadEDIDFile.Name = "ButtonLoadEDIDFile";
            this.ButtonLoadEDIDFile.Size = new System.Drawing.Size(100, 23);
            this.ButtonLoadEDIDFile.TabIndex = 27;
            this.ButtonLoadEDIDFile.Text = "Load EDID";
            this.ButtonLoadEDIDFile.UseVisualStyleBackColor = true;
            this.ButtonLoadEDIDFile.Click += new System.EventHandler(this.ButtonLoadEDIDFile_Click);
            // 
            // ButtonSaveEDIDFile
            // 
            this.ButtonSaveEDIDFile.Location = new System.Drawing.Point(152, 211);
            this.ButtonSaveEDIDFile.Name = "ButtonSaveEDIDFile";
            this.ButtonSaveEDIDFile.Size = new System.Drawing.Size(100, 23);
            this.ButtonSaveEDIDFile.TabIndex = 28;
            this.ButtonSaveEDIDFile.Text = "Save EDID";
            this.ButtonSaveEDIDFile.UseVisualStyleBackColor = true;
            this.ButtonSaveEDIDFile.Click += new System.EventHandler(this.ButtonSaveEDIDFile_Click);
            // 
            // lblMsg
            // 
            this.lblMsg.AutoSize = true;
            this.lblMsg.Font = new System.Drawing.Font("新細明體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lblMsg.ForeColor = System.Drawing.Color.Brown;
            this.lblMsg.Location = new System.Drawing.Point(10, 245);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(0, 13);
            this.lblMsg.TabIndex = 29;
            this.lblMsg.Visible = false;
            // 
            // EDID
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(312, 266);
            this.Controls.Add(this.lblMsg);
            this.Controls.Add(this.ButtonSaveEDIDFile);
            this.Controls.Add(this.ButtonLoadEDIDFile);
            this.Controls.Add(this.chk_RomReady);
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
            this.Name = "EDID";
            this.Text = "EDID";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EDID_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
	}
}
