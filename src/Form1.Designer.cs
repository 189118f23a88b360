namespace Music_Writer
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        private void InitializeComponent()
        {
            this.buttonLearn = new System.Windows.Forms.Button();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.buttonTrain = new System.Windows.Forms.Button();
            this.textBoxOut = new System.Windows.Forms.TextBox();
            this.labelOut = new System.Windows.Forms.Label();
            this.buttonCompose = new System.Windows.Forms.Button();
            this.comboBoxChord = new System.Windows.Forms.ComboBox();
            this.labelMarkov = new System.Windows.Forms.Label();
            this.labelChord = new System.Windows.Forms.Label();
            this.labelRhythm = new System.Windows.Forms.Label();
            this.labelPitch = new System.Windows.Forms.Label();
            this.labelOctave = new System.Windows.Forms.Label();
            this.comboBoxOctave = new System.Windows.Forms.ComboBox();
            this.comboBoxPitch = new System.Windows.Forms.ComboBox();
            this.comboBoxRhythm = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // buttonLearn
            // 
            this.buttonLearn.Location = new System.Drawing.Point(150, 202);
            this.buttonLearn.Name = "buttonLearn";
            this.buttonLearn.Size = new System.Drawing.Size(130, 23);
            this.buttonLearn.TabIndex = 4;
            this.buttonLearn.Text = "Learn";
            this.buttonLearn.UseVisualStyleBackColor = true;
            this.buttonLearn.Click += new System.EventHandler(this.buttonLearn_Click);
            // 
            // buttonTrain
            // 
            this.buttonTrain.Location = new System.Drawing.Point(12, 202);
            this.buttonTrain.Name = "buttonTrain";
            this.buttonTrain.Size = new System.Drawing.Size(132, 23);
            this.buttonTrain.TabIndex = 3;
            this.buttonTrain.Text = "Select Training Songs...";
            this.buttonTrain.UseVisualStyleBackColor = true;
            this.buttonTrain.Click += new System.EventHandler(this.buttonTrain_Click);
            // 
            // textBoxOut
            // 
            this.textBoxOut.Location = new System.Drawing.Point(114, 168);
            this.textBoxOut.Name = "textBoxOut";
            this.textBoxOut.Size = new System.Drawing.Size(166, 20);
            this.textBoxOut.TabIndex = 2;
            // 
            // labelOut
            // 
            this.labelOut.AutoSize = true;
            this.labelOut.Location = new System.Drawing.Point(12, 171);
            this.labelOut.Name = "labelOut";
            this.labelOut.Size = new System.Drawing.Size(96, 13);
            this.labelOut.TabIndex = 3;
            this.labelOut.Text = "Output destination:";
            // 
            // buttonCompose
            // 
            this.buttonCompose.Location = new System.Drawing.Point(150, 231);
            this.buttonCompose.Name = "buttonCompose";
            this.buttonCompose.Size = new System.Drawing.Size(130, 23);
            this.buttonCompose.TabIndex = 5;
            this.buttonCompose.Text = "Compose";
            this.buttonCompose.UseVisualStyleBackColor = true;
            this.buttonCompose.Click += new System.EventHandler(this.buttonCompose_Click);
            // 
            // comboBoxChord
            // 
            this.comboBoxChord.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxChord.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10"});
            this.comboBoxChord.Location = new System.Drawing.Point(114, 46);
            this.comboBoxChord.Name = "comboBoxChord";
            this.comboBoxChord.Size = new System.Drawing.Size(121, 21);
            this.comboBoxChord.TabIndex = 0;
            this.comboBoxChord.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBoxChord_KeyPress);
            // 
            // labelMarkov
            // 
            this.labelMarkov.AutoSize = true;
            this.labelMarkov.Location = new System.Drawing.Point(89, 18);
            this.labelMarkov.Name = "labelMarkov";
            this.labelMarkov.Size = new System.Drawing.Size(119, 13);
            this.labelMarkov.TabIndex = 0;
            this.labelMarkov.Text = "Order of Markov Chains";
            // 
            // labelChord
            // 
            this.labelChord.AutoSize = true;
            this.labelChord.Location = new System.Drawing.Point(70, 49);
            this.labelChord.Name = "labelChord";
            this.labelChord.Size = new System.Drawing.Size(38, 13);
            this.labelChord.TabIndex = 6;
            this.labelChord.Text = "Chord:";
            // 
            // labelRhythm
            // 
            this.labelRhythm.AutoSize = true;
            this.labelRhythm.Location = new System.Drawing.Point(62, 76);
            this.labelRhythm.Name = "labelRhythm";
            this.labelRhythm.Size = new System.Drawing.Size(46, 13);
            this.labelRhythm.TabIndex = 7;
            this.labelRhythm.Text = "Rhythm:";
            // 
            // labelPitch
            // 
            this.labelPitch.AutoSize = true;
            this.labelPitch.Location = new System.Drawing.Point(74, 103);
            this.labelPitch.Name = "labelPitch";
            this.labelPitch.Size = new System.Drawing.Size(34, 13);
            this.labelPitch.TabIndex = 8;
            this.labelPitch.Text = "Pitch:";
            // 
            // labelOctave
            // 
            this.labelOctave.AutoSize = true;
            this.labelOctave.Location = new System.Drawing.Point(63, 130);
            this.labelOctave.Name = "labelOctave";
            this.labelOctave.Size = new System.Drawing.Size(45, 13);
            this.labelOctave.TabIndex = 9;
            this.labelOctave.Text = "Octave:";
            // 
            // comboBoxOctave
            // 
            this.comboBoxOctave.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOctave.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10"});
            this.comboBoxOctave.Location = new System.Drawing.Point(114, 127);
            this.comboBoxOctave.Name = "comboBoxOctave";
            this.comboBoxOctave.Size = new System.Drawing.Size(121, 21);
            this.comboBoxOctave.TabIndex = 10;
            this.comboBoxOctave.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBoxChord_KeyPress);
            // 
            // comboBoxPitch
            // 
            this.comboBoxPitch.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPitch.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10"});
            this.comboBoxPitch.Location = new System.Drawing.Point(114, 100);
            this.comboBoxPitch.Name = "comboBoxPitch";
            this.comboBoxPitch.Size = new System.Drawing.Size(121, 21);
            this.comboBoxPitch.TabIndex = 11;
            this.comboBoxPitch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBoxChord_KeyPress);
            // 
            // comboBoxRhythm
            // 
            this.comboBoxRhythm.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRhythm.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10"});
            this.comboBoxRhythm.Location = new System.Drawing.Point(114, 73);
            this.comboBoxRhythm.Name = "comboBoxRhythm";
            this.comboBoxRhythm.Size = new System.Drawing.Size(121, 21);
            this.comboBoxRhythm.TabIndex = 12;
            this.comboBoxRhythm.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBoxChord_KeyPress);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Controls.Add(this.comboBoxRhythm);
            this.Controls.Add(this.comboBoxPitch);
            this.Controls.Add(this.comboBoxOctave);
            this.Controls.Add(this.labelOctave);
            this.Controls.Add(this.labelPitch);
            this.Controls.Add(this.labelRhythm);
            this.Controls.Add(this.labelChord);
            this.Controls.Add(this.labelMarkov);
            this.Controls.Add(this.comboBoxChord);
            this.Controls.Add(this.buttonCompose);
            this.Controls.Add(this.labelOut);
            this.Controls.Add(this.textBoxOut);
            this.Controls.Add(this.buttonTrain);
            this.Controls.Add(this.buttonLearn);
            this.Name = "Form1";
            this.Text = "MusicWriter";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonLearn;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.Button buttonTrain;
        private System.Windows.Forms.TextBox textBoxOut;
        private System.Windows.Forms.Label labelOut;
        private System.Windows.Forms.Button buttonCompose;
        private System.Windows.Forms.ComboBox comboBoxChord;
        private System.Windows.Forms.Label labelMarkov;
        private System.Windows.Forms.Label labelChord;
        private System.Windows.Forms.Label labelRhythm;
        private System.Windows.Forms.Label labelPitch;
        private System.Windows.Forms.Label labelOctave;
        private System.Windows.Forms.ComboBox comboBoxOctave;
        private System.Windows.Forms.ComboBox comboBoxPitch;
        private System.Windows.Forms.ComboBox comboBoxRhythm;
    }
}
