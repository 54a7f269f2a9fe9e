namespace ViewCreatorPro
{
    partial class HDV62_Cropping
    {
        /// <summary>
        /// 필수 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.TextBox textBox_Height;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textBox_Width;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBox_Y;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBox_X;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBox_SensorHeight;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox_SensorWidth;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBox_card;
        private System.Windows.Forms.Label label7;

        /// <summary>
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다. 
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HDV62_Cropping));
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.button_OK = new System.Windows.Forms.Button();
            this.textBox_Height = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textBox_Width = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBox_Y = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBox_X = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox_SensorHeight = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox_SensorWidth = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBox_card = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // richTextBox1
            // 
            this.richTextBox1.BackColor = System.Drawing.SystemColors.Control;
            this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBox1.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.richTextBox1.Location = new System.Drawing.Point(218, 51);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.richTextBox1.Size = new System.Drawing.Size(212, 171);
            this.richTextBox1.TabIndex = 29;
            this.richTextBox1.Text = "For interlaced CCD, Y must be even number.\nWidth must be multiple of 16.\nHeight m" +
                "ust be even number.\nX / Width / X + Width must be within CCD Width.\nY / Height /" +
                " Y + Height must be within CCD Height.";
            // 
            // button_OK
            // 
            this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_OK.Location = new System.Drawing.Point(101, 233);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(75, 23);
            this.button_OK.TabIndex = 27;
            this.button_OK.Text = "&OK";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // textBox_Height
            // 
            this.textBox_Height.Location = new System.Drawing.Point(101, 194);
            this.textBox_Height.Name = "textBox_Height";
            this.textBox_Height.Size = new System.Drawing.Size(100, 22);
            this.textBox_Height.TabIndex = 26;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(56, 197);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(39, 12);
            this.label6.TabIndex = 25;
            this.label6.Text = "Height:";
            // 
            // textBox_Width
            // 
            this.textBox_Width.Location = new System.Drawing.Point(101, 163);
            this.textBox_Width.Name = "textBox_Width";
            this.textBox_Width.Size = new System.Drawing.Size(100, 22);
            this.textBox_Width.TabIndex = 24;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(58, 166);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(37, 12);
            this.label5.TabIndex = 23;
            this.label5.Text = "Width:";
            // 
            // textBox_Y
            // 
            this.textBox_Y.Location = new System.Drawing.Point(101, 135);
            this.textBox_Y.Name = "textBox_Y";
            this.textBox_Y.Size = new System.Drawing.Size(100, 22);
            this.textBox_Y.TabIndex = 22;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(77, 138);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(16, 12);
            this.label4.TabIndex = 21;
            this.label4.Text = "Y:";
            // 
            // textBox_X
            // 
            this.textBox_X.Location = new System.Drawing.Point(101, 107);
            this.textBox_X.Name = "textBox_X";
            this.textBox_X.Size = new System.Drawing.Size(100, 22);
            this.textBox_X.TabIndex = 20;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(77, 110);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(16, 12);
            this.label3.TabIndex = 19;
            this.label3.Text = "X:";
            // 
            // textBox_SensorHeight
            // 
            this.textBox_SensorHeight.Location = new System.Drawing.Point(101, 79);
            this.textBox_SensorHeight.Name = "textBox_SensorHeight";
            this.textBox_SensorHeight.ReadOnly = true;
            this.textBox_SensorHeight.Size = new System.Drawing.Size(100, 22);
            this.textBox_SensorHeight.TabIndex = 18;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 82);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(73, 12);
            this.label2.TabIndex = 17;
            this.label2.Text = "Sensor Height:";
            // 
            // textBox_SensorWidth
            // 
            this.textBox_SensorWidth.Location = new System.Drawing.Point(101, 51);
            this.textBox_SensorWidth.Name = "textBox_SensorWidth";
            this.textBox_SensorWidth.ReadOnly = true;
            this.textBox_SensorWidth.Size = new System.Drawing.Size(100, 22);
            this.textBox_SensorWidth.TabIndex = 16;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(22, 54);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 12);
            this.label1.TabIndex = 15;
            this.label1.Text = "Sensor Width:";
            // 
            // comboBox_card
            // 
            this.comboBox_card.Location = new System.Drawing.Point(101, 12);
            this.comboBox_card.Name = "comboBox_card";
            this.comboBox_card.Size = new System.Drawing.Size(229, 20);
            this.comboBox_card.TabIndex = 31;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(31, 15);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(64, 16);
            this.label7.TabIndex = 30;
            this.label7.Text = "Card Index:";
            // 
            // HDV62_Cropping
            // 
            this.AcceptButton = this.button_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(442, 266);
            this.Controls.Add(this.comboBox_card);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.textBox_Height);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.textBox_Width);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.textBox_Y);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textBox_X);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textBox_SensorHeight);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox_SensorWidth);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "HDV62_Cropping";
            this.Text = "Cropping";
            this.Load += new System.EventHandler(this.HDV62_Cropping_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
