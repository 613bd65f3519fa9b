namespace renbeRen
{
    partial class FormMIC
    {
        private System.ComponentModel.IContainer components = null;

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
            this.panelEQs = new renbeRen.lmUI.Controls.lmPanelWithLabel();
            this.panelEQ = new System.Windows.Forms.Panel();
            this.lmEQParamLabel = new renbeRen.lmUI.lmEQParamLabel();
            this.panelMICHPF = new renbeRen.lmUI.Controls.lmPanelWithLabel();
            this.labelHPF = new System.Windows.Forms.Label();
            this.lmSliderFreq = new renbeRen.lmUI.lmSliderFreq();
            this.panelFrequenceShift = new renbeRen.lmUI.Controls.lmPanelWithLabel();
            this.rdoFBE3 = new renbeRen.lmUI.Controls.lmRdoButton();
            this.rdoFBE2 = new renbeRen.lmUI.Controls.lmRdoButton();
            this.rdoFBE1 = new renbeRen.lmUI.Controls.lmRdoButton();
            this.rdoFBEOff = new renbeRen.lmUI.Controls.lmRdoButton();
            this.audioRTAPanel = new renbeRen.AudioAnalysis.AudioRTAPanel();
            this.EQOption = new renbeRen.lmUI.lmEQOption();
            this.panelCompressor = new renbeRen.lmUI.Controls.lmPanelWithLabel();
            this.labelAL = new System.Windows.Forms.Label();
            this.lmSliderTL1 = new renbeRen.lmUI.lmSliderTL();
            this.lmSliderRatio1 = new renbeRen.lmUI.lmSliderRatio();
            this.labelRT = new System.Windows.Forms.Label();
            this.labelAT = new System.Windows.Forms.Label();
            this.lmSliderAT1 = new renbeRen.lmUI.lmSliderAT();
            this.lmSliderRT1 = new renbeRen.lmUI.lmSliderRT();
            this.labelLR = new System.Windows.Forms.Label();
            this.panelEQs.SuspendLayout();
            this.panelMICHPF.SuspendLayout();
            this.panelFrequenceShift.SuspendLayout();
            this.panelCompressor.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelEQs
            // 
            this.panelEQs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelEQs.Controls.Add(this.panelEQ);
            this.panelEQs.Controls.Add(this.lmEQParamLabel);
            this.panelEQs.LabelLayout = renbeRen.lmUI.Controls.lmLabelLayout.TopLeft;
            this.panelEQs.Location = new System.Drawing.Point(378, 3);
            this.panelEQs.Name = "panelEQs";
            this.panelEQs.Size = new System.Drawing.Size(844, 219);
            this.panelEQs.TabIndex = 7;
            this.panelEQs.Text = "15段EQ";
            // 
            // panelEQ
            // 
            this.panelEQ.AutoScroll = true;
            this.panelEQ.BackColor = System.Drawing.Color.Transparent;
            this.panelEQ.Location = new System.Drawing.Point(93, 4);
            this.panelEQ.Margin = new System.Windows.Forms.Padding(0);
            this.panelEQ.Name = "panelEQ";
            this.panelEQ.Size = new System.Drawing.Size(738, 211);
            this.panelEQ.TabIndex = 1;
            // 
            // lmEQParamLabel
            // 
            this.lmEQParamLabel.Location = new System.Drawing.Point(37, 24);
            this.lmEQParamLabel.Name = "lmEQParamLabel";
            this.lmEQParamLabel.Size = new System.Drawing.Size(53, 166);
            this.lmEQParamLabel.TabIndex = 0;
            // 
            // panelMICHPF
            // 
            this.panelMICHPF.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelMICHPF.Controls.Add(this.labelHPF);
            this.panelMICHPF.Controls.Add(this.lmSliderFreq);
            this.panelMICHPF.LabelLayout = renbeRen.lmUI.Controls.lmLabelLayout.TopCenter;
            this.panelMICHPF.Location = new System.Drawing.Point(7, 83);
            this.panelMICHPF.Name = "panelMICHPF";
            this.panelMICHPF.Size = new System.Drawing.Size(362, 60);
            this.panelMICHPF.TabIndex = 6;
            // 
            // labelHPF
            // 
            this.labelHPF.AutoSize = true;
            this.labelHPF.Location = new System.Drawing.Point(16, 24);
            this.labelHPF.Name = "labelHPF";
            this.labelHPF.Size = new System.Drawing.Size(65, 12);
            this.labelHPF.TabIndex = 1;
            this.labelHPF.Text = "麦克风高通";
            // 
            // lmSliderFreq
            // 
            this.lmSliderFreq.currIndex = -1;
            this.lmSliderFreq.Location = new System.Drawing.Point(82, 19);
            this.lmSliderFreq.Name = "lmSliderFreq";
            this.lmSliderFreq.Size = new System.Drawing.Size(262, 23);
            this.lmSliderFreq.TabIndex = 0;
            // 
            // panelFrequenceShift
            // 
            this.panelFrequenceShift.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelFrequenceShift.Controls.Add(this.rdoFBE3);
            this.panelFrequenceShift.Controls.Add(this.rdoFBE2);
            this.panelFrequenceShift.Controls.Add(this.rdoFBE1);
            this.panelFrequenceShift.Controls.Add(this.rdoFBEOff);
            this.panelFrequenceShift.LabelLayout = renbeRen.lmUI.Controls.lmLabelLayout.TopCenter;
            this.panelFrequenceShift.Location = new System.Drawing.Point(7, 4);
            this.panelFrequenceShift.Name = "panelFrequenceShift";
            this.panelFrequenceShift.Size = new System.Drawing.Size(362, 72);
            this.panelFrequenceShift.TabIndex = 5;
            this.panelFrequenceShift.Text = "麦克风移频";
            // 
            // rdoFBE3
            // 
            this.rdoFBE3.AutoSize = true;
            this.rdoFBE3.DisplayOrder = renbeRen.lmUI.Controls.DisplayOrder.TextBox;
            this.rdoFBE3.Font = new System.Drawing.Font("宋体", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.rdoFBE3.Location = new System.Drawing.Point(252, 33);
            this.rdoFBE3.MaxRadius = 8;
            this.rdoFBE3.MinimumSize = new System.Drawing.Size(22, 22);
            this.rdoFBE3.MinRadius = 4;
            this.rdoFBE3.Name = "rdoFBE3";
            this.rdoFBE3.Size = new System.Drawing.Size(32, 22);
            this.rdoFBE3.TabIndex = 7;
            this.rdoFBE3.TabStop = true;
            this.rdoFBE3.Text = "3";
            this.rdoFBE3.UseVisualStyleBackColor = true;
            // 
            // rdoFBE2
            // 
            this.rdoFBE2.AutoSize = true;
            this.rdoFBE2.DisplayOrder = renbeRen.lmUI.Controls.DisplayOrder.TextBox;
            this.rdoFBE2.Font = new System.Drawing.Font("宋体", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.rdoFBE2.Location = new System.Drawing.Point(198, 33);
            this.rdoFBE2.MaxRadius = 8;
            this.rdoFBE2.MinimumSize = new System.Drawing.Size(22, 22);
            this.rdoFBE2.MinRadius = 4;
            this.rdoFBE2.Name = "rdoFBE2";
            this.rdoFBE2.Size = new System.Drawing.Size(32, 22);
            this.rdoFBE2.TabIndex = 7;
            this.rdoFBE2.TabStop = true;
            this.rdoFBE2.Text = "2";
            this.rdoFBE2.UseVisualStyleBackColor = true;
            // 
            // rdoFBE1
            // 
            this.rdoFBE1.AutoSize = true;
            this.rdoFBE1.DisplayOrder = renbeRen.lmUI.Controls.DisplayOrder.TextBox;
            this.rdoFBE1.Font = new System.Drawing.Font("宋体", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.rdoFBE1.Location = new System.Drawing.Point(144, 33);
            this.rdoFBE1.MaxRadius = 8;
            this.rdoFBE1.MinimumSize = new System.Drawing.Size(22, 22);
            this.rdoFBE1.MinRadius = 4;
            this.rdoFBE1.Name = "rdoFBE1";
            this.rdoFBE1.Size = new System.Drawing.Size(32, 22);
            this.rdoFBE1.TabIndex = 7;
            this.rdoFBE1.TabStop = true;
            this.rdoFBE1.Text = "1";
            this.rdoFBE1.UseVisualStyleBackColor = true;
            // 
            // rdoFBEOff
            // 
            this.rdoFBEOff.AutoSize = true;
            this.rdoFBEOff.DisplayOrder = renbeRen.lmUI.Controls.DisplayOrder.TextBox;
            this.rdoFBEOff.Font = new System.Drawing.Font("宋体", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.rdoFBEOff.Location = new System.Drawing.Point(76, 33);
            this.rdoFBEOff.MaxRadius = 8;
            this.rdoFBEOff.MinimumSize = new System.Drawing.Size(22, 22);
            this.rdoFBEOff.MinRadius = 4;
            this.rdoFBEOff.Name = "rdoFBEOff";
            this.rdoFBEOff.Size = new System.Drawing.Size(46, 22);
            this.rdoFBEOff.TabIndex = 8;
            this.rdoFBEOff.TabStop = true;
            this.rdoFBEOff.Text = "OFF";
            this.rdoFBEOff.UseVisualStyleBackColor = true;
            // 
            // audioRTAPanel
            // 
            this.audioRTAPanel.BackColor = System.Drawing.Color.Transparent;
            this.audioRTAPanel.Location = new System.Drawing.Point(1041, 228);
            this.audioRTAPanel.Name = "audioRTAPanel";
            this.audioRTAPanel.Size = new System.Drawing.Size(169, 24);
            this.audioRTAPanel.TabIndex = 6;
            // 
            // EQOption
            // 
            this.EQOption.isPass = false;
            this.EQOption.Location = new System.Drawing.Point(378, 227);
            this.EQOption.Name = "EQOption";
            this.EQOption.Size = new System.Drawing.Size(502, 29);
            this.EQOption.TabIndex = 1;
            this.EQOption.workMode = lmCore.lmWorkMode.Manual;
            this.EQOption.workSelect = lmCore.lmWorkSelect.Sing;
            // 
            // panelCompressor
            // 
            this.panelCompressor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelCompressor.Controls.Add(this.labelAL);
            this.panelCompressor.Controls.Add(this.lmSliderTL1);
            this.panelCompressor.Controls.Add(this.lmSliderRatio1);
            this.panelCompressor.Controls.Add(this.labelRT);
            this.panelCompressor.Controls.Add(this.labelAT);
            this.panelCompressor.Controls.Add(this.lmSliderAT1);
            this.panelCompressor.Controls.Add(this.lmSliderRT1);
            this.panelCompressor.Controls.Add(this.labelLR);
            this.panelCompressor.LabelLayout = renbeRen.lmUI.Controls.lmLabelLayout.TopCenter;
            this.panelCompressor.Location = new System.Drawing.Point(7, 149);
            this.panelCompressor.Name = "panelCompressor";
            this.panelCompressor.Size = new System.Drawing.Size(362, 106);
            this.panelCompressor.TabIndex = 8;
            // 
            // labelAL
            // 
            this.labelAL.AutoSize = true;
            this.labelAL.Location = new System.Drawing.Point(7, 11);
            this.labelAL.Name = "labelAL";
            this.labelAL.Size = new System.Drawing.Size(95, 12);
            this.labelAL.TabIndex = 8;
            this.labelAL.Text = "Threshold level";
            // 
            // lmSliderTL1
            // 
            this.lmSliderTL1.currIndex = 0;
            this.lmSliderTL1.Location = new System.Drawing.Point(95, 5);
            this.lmSliderTL1.Name = "lmSliderTL1";
            this.lmSliderTL1.Size = new System.Drawing.Size(254, 23);
            this.lmSliderTL1.TabIndex = 12;
            // 
            // lmSliderRatio1
            // 
            this.lmSliderRatio1.currIndex = 0;
            this.lmSliderRatio1.Location = new System.Drawing.Point(95, 77);
            this.lmSliderRatio1.Name = "lmSliderRatio1";
            this.lmSliderRatio1.Size = new System.Drawing.Size(254, 23);
            this.lmSliderRatio1.TabIndex = 15;
            // 
            // labelRT
            // 
            this.labelRT.AutoSize = true;
            this.labelRT.Location = new System.Drawing.Point(7, 59);
            this.labelRT.Name = "labelRT";
            this.labelRT.Size = new System.Drawing.Size(77, 12);
            this.labelRT.TabIndex = 11;
            this.labelRT.Text = "Release Time";
            // 
            // labelAT
            // 
            this.labelAT.AutoSize = true;
            this.labelAT.Location = new System.Drawing.Point(7, 34);
            this.labelAT.Name = "labelAT";
            this.labelAT.Size = new System.Drawing.Size(71, 12);
            this.labelAT.TabIndex = 9;
            this.labelAT.Text = "Attack Time";
            // 
            // lmSliderAT1
            // 
            this.lmSliderAT1.currIndex = 0;
            this.lmSliderAT1.Location = new System.Drawing.Point(95, 29);
            this.lmSliderAT1.Name = "lmSliderAT1";
            this.lmSliderAT1.Size = new System.Drawing.Size(254, 23);
            this.lmSliderAT1.TabIndex = 13;
            // 
            // lmSliderRT1
            // 
            this.lmSliderRT1.currIndex = 0;
            this.lmSliderRT1.Location = new System.Drawing.Point(95, 54);
            this.lmSliderRT1.Name = "lmSliderRT1";
            this.lmSliderRT1.Size = new System.Drawing.Size(262, 23);
            this.lmSliderRT1.TabIndex = 14;
            // 
            // labelLR
            // 
            this.labelLR.AutoSize = true;
            this.labelLR.Location = new System.Drawing.Point(7, 81);
            this.labelLR.Name = "labelLR";
            this.labelLR.Size = new System.Drawing.Size(35, 12);
            this.labelLR.TabIndex = 10;
            this.labelLR.Text = "Ratio";
            // 
            // FormMIC
            // 
            this.activeEQIndex = 0;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1427, 263);
            this.Controls.Add(this.panelCompressor);
            this.Controls.Add(this.panelEQs);
            this.Controls.Add(this.panelMICHPF);
            this.Controls.Add(this.panelFrequenceShift);
            this.Controls.Add(this.audioRTAPanel);
            this.Controls.Add(this.EQOption);
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.Name = "FormMIC";
            this.Text = "FormMIC";
            this.Load += new System.EventHandler(this.FormMIC_Load);
            this.panelEQs.ResumeLayout(false);
            this.panelMICHPF.ResumeLayout(false);
            this.panelMICHPF.PerformLayout();
            this.panelFrequenceShift.ResumeLayout(false);
            this.panelFrequenceShift.PerformLayout();
            this.panelCompressor.ResumeLayout(false);
            this.panelCompressor.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private renbeRen.lmUI.lmEQParamLabel lmEQParamLabel;
        private System.Windows.Forms.Panel panelEQ;
        private renbeRen.lmUI.lmEQOption EQOption;
        private renbeRen.AudioAnalysis.AudioRTAPanel audioRTAPanel;
        private renbeRen.lmUI.Controls.lmPanelWithLabel panelFrequenceShift;
        private renbeRen.lmUI.Controls.lmPanelWithLabel panelMICHPF;
        private renbeRen.lmUI.Controls.lmPanelWithLabel panelEQs;
        private renbeRen.lmUI.lmSliderFreq lmSliderFreq;
        private System.Windows.Forms.Label labelHPF;
        private renbeRen.lmUI.Controls.lmRdoButton rdoFBE3;
        private renbeRen.lmUI.Controls.lmRdoButton rdoFBE2;
        private renbeRen.lmUI.Controls.lmRdoButton rdoFBE1;
        private renbeRen.lmUI.Controls.lmRdoButton rdoFBEOff;
        private renbeRen.lmUI.Controls.lmPanelWithLabel panelCompressor;
        private System.Windows.Forms.Label labelAL;
        public renbeRen.lmUI.lmSliderTL lmSliderTL1;
        public renbeRen.lmUI.lmSliderRatio lmSliderRatio1;
        private System.Windows.Forms.Label labelRT;
        private System.Windows.Forms.Label labelAT;
        public renbeRen.lmUI.lmSliderAT lmSliderAT1;
        public renbeRen.lmUI.lmSliderRT lmSliderRT1;
        private System.Windows.Forms.Label labelLR;
    }
}
