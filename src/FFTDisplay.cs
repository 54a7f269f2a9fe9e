/*
 * Shows the bitmap passed to Draw in a topmost window, stretched to fill it; closing the window
 * unchecks the main form's Fourier transform button and clears the FFT flag for the main form's
 * current port and channel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ViewCreatorPro;

public class FFTDisplay : Form
{
	public static IntPtr handle;

	private IContainer components;

	private PictureBox pictureBoxFFT;

	public FFTDisplay()
	{
		InitializeComponent();
		TopMost = true;
		// The handle is kept in a static field, so only the most recently created instance's
		// handle is held there.
		handle = base.Handle;
	}

	public void Draw(Bitmap bitmap)
	{
		pictureBoxFFT.Image = bitmap;
	}

	private void FFTDisplay_FormClosing(object sender, FormClosingEventArgs e)
	{
		MainForm main = (MainForm)Control.FromHandle(MainForm.MainformHandle);
		main.ToolButtonFourierTransform.Checked = false;
		main.CurrentDevice.v_IsFFT[main.Para_Depend_Port, main.Para_Depend_Channel] = false;
	}

	private void FFTDisplay_SizeChanged(object sender, EventArgs e)
	{
		// The picture box fills the form's client area, and StretchImage scales the bitmap to fit
		// it.
		pictureBoxFFT.Width = base.ClientSize.Width;
		pictureBoxFFT.Height = base.ClientSize.Height;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FFTDisplay));
		pictureBoxFFT = new PictureBox();
		((System.ComponentModel.ISupportInitialize)pictureBoxFFT).BeginInit();
		SuspendLayout();
		pictureBoxFFT.Location = new System.Drawing.Point(0, 0);
		pictureBoxFFT.Name = "pictureBoxFFT";
		pictureBoxFFT.Size = new System.Drawing.Size(640, 480);
		pictureBoxFFT.SizeMode = PictureBoxSizeMode.StretchImage;
		pictureBoxFFT.TabIndex = 0;
		pictureBoxFFT.TabStop = false;
		base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.ClientSize = new System.Drawing.Size(640, 480);
		base.Controls.Add(pictureBoxFFT);
		base.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
		base.Location = new System.Drawing.Point(350, 220);
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = "FFTDisplay";
		base.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		Text = "FFT Display";
		base.SizeChanged += new System.EventHandler(FFTDisplay_SizeChanged);
		base.FormClosing += new System.Windows.Forms.FormClosingEventHandler(FFTDisplay_FormClosing);
		((System.ComponentModel.ISupportInitialize)pictureBoxFFT).EndInit();
		ResumeLayout(false);
	}
}
