//----------------------------------------------------------------------------
// About.cs
//
// DESCRIPTION
//  Show the program's name and version
//----------------------------------------------------------------------------
using System;
using System.Windows.Forms;

namespace ViewCreatorPro
{
	/// <summary>
	/// Dialog showing the program's name and its version, MainForm.v_informationversion.
	/// </summary>
	public class About : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label label_name;
		private System.Windows.Forms.Label label_version;
		private System.Windows.Forms.Button button_OK;

		public About()
		{
			// InitializeComponent creates the labels, so label_version can only be written after
			// this call; before it the field is null.
			InitializeComponent();

			// The designer leaves the version label empty, and it is filled here from MainForm's
			// static field as it stands when the dialog is built.
			label_version.Text = "Version " + MainForm.v_informationversion;
		}

		/// <summary>
		/// InitializeComponent here never assigns components, so it stays null; base.Dispose still
		/// disposes the labels and button held in Controls.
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label_name = new System.Windows.Forms.Label();
			this.label_version = new System.Windows.Forms.Label();
			this.button_OK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label_name
			// 
			this.label_name.Location = new System.Drawing.Point(12, 14);
			this.label_name.Name = "label_name";
			this.label_name.Size = new System.Drawing.Size(200, 16);
			this.label_name.TabIndex = 0;
			this.label_name.Text = "ViewCreatorPro";
			// 
			// label_version
			// 
			this.label_version.Location = new System.Drawing.Point(12, 38);
			this.label_version.Name = "label_version";
			this.label_version.Size = new System.Drawing.Size(200, 16);
			this.label_version.TabIndex = 1;
			// 
			// button_OK
			// 
			this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button_OK.Location = new System.Drawing.Point(137, 66);
			this.button_OK.Name = "button_OK";
			this.button_OK.Size = new System.Drawing.Size(75, 24);
			this.button_OK.TabIndex = 2;
			this.button_OK.Text = "OK";
			// 
			// About
			// 
			this.AcceptButton = this.button_OK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(224, 102);
			this.Controls.Add(this.label_name);
			this.Controls.Add(this.label_version);
			this.Controls.Add(this.button_OK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "About";
			this.Text = "About ViewCreatorPro";
			this.ResumeLayout(false);

		}
		#endregion

	}
}
