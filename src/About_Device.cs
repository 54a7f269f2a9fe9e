//----------------------------------------------------------------------------
// About_Device.cs
//
// DESCRIPTION
//  Show the version information of the selected card
//----------------------------------------------------------------------------
using System;
using System.Collections;
using System.Windows.Forms;

namespace ViewCreatorPro
{
	/// <summary>
	/// Dialog listing the title and version pairs that the card selected in the main window
	/// reports through ReadDeviceInfo, one row each.
	/// </summary>
	public class About_Device : System.Windows.Forms.Form
	{
		private MainForm mainForm;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.ListView listView_info;
		private System.Windows.Forms.ColumnHeader columnHeader_title;
		private System.Windows.Forms.ColumnHeader columnHeader_version;
		private System.Windows.Forms.Button button_OK;

		public About_Device()
		{
			InitializeComponent();

			// Finds the running main window through its stored handle to read its current device.
			mainForm = (MainForm)Control.FromHandle(MainForm.MainformHandle);
		}

		/// <summary>
		/// Before any card is selected, the current device is the main window's Local device. It
		/// reports nothing, so the list stays empty, as it does for a WDM card.
		/// </summary>
		private void About_Device_Load(object sender, System.EventArgs e)
		{
			ViewDevice viewdevice = mainForm.CurrentDevice;

			ArrayList deviceinfo = new ArrayList();
			int return_value = viewdevice.ReadDeviceInfo(deviceinfo);

			if (return_value != ViewDevice.VP_SUCCESS)
			{
				string err_msg = "";
				viewdevice.GetErrorMessage(return_value, ref err_msg);
				MessageBox.Show("Error : Fail to read device information\n(" + err_msg + ")", "ViewCreatorPro", MessageBoxButtons.OK);
				return;
			}

			for (int i = 0; i < deviceinfo.Count; i++)
			{
				AboutDeviceInfo info = (AboutDeviceInfo)deviceinfo[i];
				listView_info.Items.Add(new ListViewItem(new string[] { info.ad_title, info.ad_version }));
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
			this.listView_info = new System.Windows.Forms.ListView();
			this.columnHeader_title = new System.Windows.Forms.ColumnHeader();
			this.columnHeader_version = new System.Windows.Forms.ColumnHeader();
			this.button_OK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// listView_info
			// 
			this.listView_info.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeader_title,
			this.columnHeader_version});
			this.listView_info.FullRowSelect = true;
			this.listView_info.Location = new System.Drawing.Point(12, 12);
			this.listView_info.Name = "listView_info";
			this.listView_info.Size = new System.Drawing.Size(300, 120);
			this.listView_info.TabIndex = 0;
			this.listView_info.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader_title
			// 
			this.columnHeader_title.Text = "Item";
			this.columnHeader_title.Width = 130;
			// 
			// columnHeader_version
			// 
			this.columnHeader_version.Text = "Version";
			this.columnHeader_version.Width = 160;
			// 
			// button_OK
			// 
			this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button_OK.Location = new System.Drawing.Point(237, 142);
			this.button_OK.Name = "button_OK";
			this.button_OK.Size = new System.Drawing.Size(75, 24);
			this.button_OK.TabIndex = 1;
			this.button_OK.Text = "OK";
			// 
			// About_Device
			// 
			this.AcceptButton = this.button_OK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(324, 178);
			this.Controls.Add(this.listView_info);
			this.Controls.Add(this.button_OK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "About_Device";
			this.Text = "About Device";
			this.Load += new System.EventHandler(this.About_Device_Load);
			this.ResumeLayout(false);

		}
		#endregion

	}
}
