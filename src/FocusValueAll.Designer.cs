using System;
using System.Collections.Generic;

using System.ComponentModel;
using System.Windows.Forms;

namespace ViewCreatorPro
{
    partial class FocusValueAll
    {
        public System.Windows.Forms.ToolStripButton ToolButtonFocusValuePart;
        public System.Windows.Forms.ToolStripButton ToolButtonFocusValueDifference;
        System.Windows.Forms.ToolStrip toolStrip1;
        System.Windows.Forms.Panel pictureBox1;
        public System.Windows.Forms.ToolStripButton ToolButtonFocusValueR;
        public System.Windows.Forms.ToolStripButton ToolButtonFocusValueG;
        public System.Windows.Forms.ToolStripButton ToolButtonFocusValueB;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FocusValueAll));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.ToolButtonFocusValuePart = new System.Windows.Forms.ToolStripButton();
            this.ToolButtonFocusValueDifference = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolButtonFocusValueR = new System.Windows.Forms.ToolStripButton();
            this.ToolButtonFocusValueG = new System.Windows.Forms.ToolStripButton();
            this.ToolButtonFocusValueB = new System.Windows.Forms.ToolStripButton();
            this.pictureBox1 = new System.Windows.Forms.Panel();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(29, 29);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolButtonFocusValuePart,
            this.ToolButtonFocusValueDifference,
            this.toolStripSeparator1,
            this.toolStripSeparator2,
            this.ToolButtonFocusValueR,
            this.ToolButtonFocusValueG,
            this.ToolButtonFocusValueB});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.toolStrip1.Size = new System.Drawing.Size(377, 36);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // ToolButtonFocusValuePart
            // 
            this.ToolButtonFocusValuePart.CheckOnClick = true;
            this.ToolButtonFocusValuePart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ToolButtonFocusValuePart.Image = ((System.Drawing.Image)(resources.GetObject("ToolButtonFocusValuePart.Image")));
            this.ToolButtonFocusValuePart.ImageTransparentColor = System.Drawing.Color.Lime;
            this.ToolButtonFocusValuePart.Name = "ToolButtonFocusValuePart";
            this.ToolButtonFocusValuePart.Size = new System.Drawing.Size(33, 33);
            this.ToolButtonFocusValuePart.Text = "Zoom In";
            this.ToolButtonFocusValuePart.Click += new System.EventHandler(this.ToolButtonFocusValuePart_Click);
            // 
            // ToolButtonFocusValueDifference
            // 
            this.ToolButtonFocusValueDifference.CheckOnClick = true;
            this.ToolButtonFocusValueDifference.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ToolButtonFocusValueDifference.Image = ((System.Drawing.Image)(resources.GetObject("ToolButtonFocusValueDifference.Image")));
            this.ToolButtonFocusValueDifference.ImageTransparentColor = System.Drawing.Color.Lime;
            this.ToolButtonFocusValueDifference.Name = "ToolButtonFocusValueDifference";
            this.ToolButtonFocusValueDifference.Size = new System.Drawing.Size(33, 33);
            this.ToolButtonFocusValueDifference.Text = "Differential";
            this.ToolButtonFocusValueDifference.Click += new System.EventHandler(this.ToolButtonFocusValueDifference_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 36);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 36);
            // 
            // ToolButtonFocusValueR
            // 
            this.ToolButtonFocusValueR.Checked = true;
            this.ToolButtonFocusValueR.CheckOnClick = true;
            this.ToolButtonFocusValueR.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ToolButtonFocusValueR.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ToolButtonFocusValueR.Image = global::ViewCreatorPro.Properties.Resources.R;
            this.ToolButtonFocusValueR.ImageTransparentColor = System.Drawing.Color.Purple;
            this.ToolButtonFocusValueR.Name = "ToolButtonFocusValueR";
            this.ToolButtonFocusValueR.Size = new System.Drawing.Size(33, 33);
            this.ToolButtonFocusValueR.Text = "Show/Hide Red Values";
            this.ToolButtonFocusValueR.Click += new System.EventHandler(this.ToolButtonFocusValueRGB_Click);
            // 
            // ToolButtonFocusValueG
            // 
            this.ToolButtonFocusValueG.Checked = true;
            this.ToolButtonFocusValueG.CheckOnClick = true;
            this.ToolButtonFocusValueG.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ToolButtonFocusValueG.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ToolButtonFocusValueG.Image = global::ViewCreatorPro.Properties.Resources.G;
            this.ToolButtonFocusValueG.ImageTransparentColor = System.Drawing.Color.Purple;
            this.ToolButtonFocusValueG.Name = "ToolButtonFocusValueG";
            this.ToolButtonFocusValueG.Size = new System.Drawing.Size(33, 33);
            this.ToolButtonFocusValueG.Text = "Show/Hide Green Values";
            this.ToolButtonFocusValueG.Click += new System.EventHandler(this.ToolButtonFocusValueRGB_Click);
            // 
            // ToolButtonFocusValueB
            // 
            this.ToolButtonFocusValueB.Checked = true;
            this.ToolButtonFocusValueB.CheckOnClick = true;
            this.ToolButtonFocusValueB.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ToolButtonFocusValueB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ToolButtonFocusValueB.Image = global::ViewCreatorPro.Properties.Resources.B;
            this.ToolButtonFocusValueB.ImageTransparentColor = System.Drawing.Color.Purple;
            this.ToolButtonFocusValueB.Name = "ToolButtonFocusValueB";
            this.ToolButtonFocusValueB.Size = new System.Drawing.Size(33, 33);
            this.ToolButtonFocusValueB.Text = "Show/Hide Blue Values";
            this.ToolButtonFocusValueB.Click += new System.EventHandler(this.ToolButtonFocusValueRGB_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.ForeColor = System.Drawing.Color.White;
            this.pictureBox1.Location = new System.Drawing.Point(0, 36);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(377, 255);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDown);
            this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
            this.pictureBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox1_Paint);
            this.pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseUp);
            // 
            // FocusValueAll
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(377, 291);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.toolStrip1);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(385, 325);
            this.Name = "FocusValueAll";
            this.Text = "FocusValueAll";
            this.ResizeBegin += new System.EventHandler(this.FocusValueAll_ResizeBegin);
            this.Resize += new System.EventHandler(this.FocusValueAll_Resize);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FocusValueAll_FormClosing);
            this.Load += new System.EventHandler(this.FocusValueAll_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
