/*
 * Edits one lmOutputBase object through two panels of sliders: four level sliders with phase, and
 * limit level, attack, release and ratio sliders. After BindingOutputBase supplies the output,
 * slider events flow into SliderValueChanged and PhaseValueChanged. These match the sender by
 * reference and write the matching field of the output. InitUIFormData and UpdateLevelParams go
 * the other way and copy the stored values back into the sliders. The output must be bound before
 * any slider event or either of those methods runs, because they use it directly.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using lmUtility;

using lmCore;
using renbeRen;

namespace renbeRen.lmUI
{
	public class lmOutput1 : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private lmOutputBase _output = null;
		private bool _isHideEffectLevel = false;

		/// <summary>
		/// Shared instance from lmModules.GetInstance. anotherAUX uses it to find the sibling
		/// output.
		/// </summary>
		private lmModules modules = lmModules.GetInstance();
		private System.Windows.Forms.Label labelRT;
		private System.Windows.Forms.Label labelLL;
		private System.Windows.Forms.Label labelLR;
		private System.Windows.Forms.Label labelAT;
		private System.Windows.Forms.Label labelEchoLevel;
		private System.Windows.Forms.Label labelReverbLevel;
		private System.Windows.Forms.Label labelMICLevel;
		private System.Windows.Forms.Label labelMusicLevel;

        public lmSliderRatio lmSliderRatio1;
        public lmSliderRT lmSliderRT1;
        public lmSliderAT lmSliderAT1;
        public lmUI.lmSliderTL lmSliderTL1;
        public lmUI.lmSliderPNP lmSliderPNP4;
        public lmUI.lmSliderPNP lmSliderPNP3;
        public lmUI.lmSliderPNP lmSliderPNP2;
        public lmUI.lmSliderPNP lmSliderPNP1;

        private renbeRen.lmUI.Controls.lmPanelWithLabel panel1;
        private renbeRen.lmUI.Controls.lmPanelWithLabel panel2;

		public lmOutput1()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Runs after InitializeComponent because it configures slider objects that method
			// creates.
			Init();
		}

		private void Init()
		{
			// All four level sliders get scale 2.
			lmSliderPNP1.SetScale(2);
			lmSliderPNP2.SetScale(2);
			lmSliderPNP3.SetScale(2);
			lmSliderPNP4.SetScale(2);

			// The limit-level slider shows dBu over the range -20 to 14.
			lmSliderTL1.SetLabel("dBu");
			lmSliderTL1.SetMinAndMax(-20, 14);
		}

		public void BindingOutputBase(lmOutputBase output)
		{
			_output = output;
		}

		/// <summary>
		/// Callbacks are attached at Load. Every slider shares SliderValueChanged, and the four
		/// level sliders also share PhaseValueChanged.
		/// </summary>
		private void lmOutput1_Load(object sender, System.EventArgs e)
		{
			lmSliderPNP1.RegisterSliderValueChangedHandler(new EventHandler(SliderValueChanged));
			lmSliderPNP1.RegisterPhaseValueChangedHandler(new EventHandler(PhaseValueChanged));

			lmSliderPNP2.RegisterSliderValueChangedHandler(new EventHandler(SliderValueChanged));
			lmSliderPNP2.RegisterPhaseValueChangedHandler(new EventHandler(PhaseValueChanged));

			lmSliderPNP3.RegisterSliderValueChangedHandler(new EventHandler(SliderValueChanged));
			lmSliderPNP3.RegisterPhaseValueChangedHandler(new EventHandler(PhaseValueChanged));

			lmSliderPNP4.RegisterSliderValueChangedHandler(new EventHandler(SliderValueChanged));
			lmSliderPNP4.RegisterPhaseValueChangedHandler(new EventHandler(PhaseValueChanged));

			lmSliderTL1.RegisterEventHandler(new EventHandler(SliderValueChanged));
			lmSliderAT1.RegisterEventHandler(new EventHandler(SliderValueChanged));
			lmSliderRT1.RegisterEventHandler(new EventHandler(SliderValueChanged));
			lmSliderRatio1.RegisterEventHandler(new EventHandler(SliderValueChanged));
		}

		/// <summary>
		/// Expects ModeSelectEventArgs and copies its mode onto the bound output.
		/// </summary>
		public void ModeChanged(Object sender, EventArgs e)
		{
			ModeSelectEventArgs je = e as ModeSelectEventArgs;
			_output.mode = je.mode;
		}

		/// <summary>
		/// PNP1 to PNP4 set the music, mic, echo and reverb levels. TL sets al, AT sets at, RT sets
		/// rt and Ratio sets lr. A sender that matches none of these is ignored. For example, a TL
		/// event carrying 6 sets al to 6.
		/// </summary>
		public void SliderValueChanged(Object sender, EventArgs e)
		{
			lmSliderValueEventArgs je = e as lmSliderValueEventArgs;
			short val = je._value;
			
			if( Object.Equals(sender, lmSliderPNP1) )
			{
				_output.musicLevel = val;
			}
			else if( Object.Equals(sender, lmSliderPNP2) )
			{
				_output.micLevel = val;
			}
			else if( Object.Equals(sender, lmSliderPNP3) )
			{
				_output.echoLevel = val;
			}
			else if( Object.Equals(sender, lmSliderPNP4) )
			{
				_output.reverbLevel = val;
			}
			else if( Object.Equals(sender, lmSliderTL1) )
			{
				_output.al = val;
			}
			else if( Object.Equals(sender, lmSliderAT1) )
			{
				_output.at = val;
			}
			else if( Object.Equals(sender, lmSliderRT1) )
			{
				_output.rt = val;
			}
			else if( Object.Equals(sender, lmSliderRatio1) )
			{
				_output.lr = val;
			}
		}

		/// <summary>
		/// Same dispatch for phase flags, covering only the four level sliders because only they
		/// register for phase events.
		/// </summary>
		public void PhaseValueChanged(Object sender, EventArgs e)
		{
			lmPhaseValueEventArgs  je = e as lmPhaseValueEventArgs;
			bool phase = je._phase;

			if( Object.Equals(sender, lmSliderPNP1) )
			{
				_output.musicLevelPhase = phase;
			}
			else if( Object.Equals(sender, lmSliderPNP2) )
			{
				_output.micLevelPhase = phase;
			}
			else if( Object.Equals(sender, lmSliderPNP3) )
			{
				_output.echoLevelPhase = phase;
			}
			else if( Object.Equals(sender, lmSliderPNP4) )
			{
				_output.reverbLevelPhase = phase;
			}
		}

		/// <summary>
		/// Copies the stored values into the controls, the reverse direction of the handlers above.
		/// </summary>
		public void InitUIFormData()
		{
			UpdateLevelParams();
			lmSliderTL1.currIndex = _output.al;
			lmSliderAT1.currIndex = _output.at;
			lmSliderRT1.currIndex = _output.rt;
			lmSliderRatio1.currIndex = _output.lr;
		}

		public void UpdateLevelParams()
		{						
			// Each level slider gets its phase before its value.
			lmSliderPNP1.phase = _output.musicLevelPhase;
			lmSliderPNP1.value = _output.musicLevel;

			lmSliderPNP2.phase = _output.micLevelPhase;
			lmSliderPNP2.value = _output.micLevel;

			lmSliderPNP3.phase = _output.echoLevelPhase;
			lmSliderPNP3.value = _output.echoLevel;

			lmSliderPNP4.phase = _output.reverbLevelPhase;
			lmSliderPNP4.value = _output.reverbLevel;

			// The level sliders are enabled only when the output is not in auto mode. With
			// isAutoMode true, all four are disabled but still show the stored values.
			bool enabled = !_output.isAutoMode;
			lmSliderPNP1.Enabled = enabled;
			lmSliderPNP2.Enabled = enabled;
			lmSliderPNP3.Enabled = enabled;
			lmSliderPNP4.Enabled = enabled;
		}

		/// <summary>
		/// Pairs the sub and center outputs. Bound to subOutput it returns centerOutput, and bound
		/// to centerOutput it returns subOutput. For any other output, or none, it returns null.
		/// The test is by reference, so a distinct object with equal contents matches neither.
		/// </summary>
		public lmOutputBase anotherAUX 
		{
			get
			{
				if( Object.ReferenceEquals(_output, modules.subOutput) )
				{
					return modules.centerOutput;
				}
				else if( Object.ReferenceEquals(_output, modules.centerOutput) )
				{
					return modules.subOutput;
				}
				else
					return null;
			}
		}

		[ System.ComponentModel.Browsable(true),
		  System.ComponentModel.Localizable(true),
		  System.ComponentModel.DefaultValue( false )]
		public bool isHideEffectLevel
		{
			get
			{
				return _isHideEffectLevel;
			}
			// Hides or shows the echo and reverb rows, label and slider together. The music and
			// mic rows stay visible either way.
			set
			{
				_isHideEffectLevel = value;

				this.labelEchoLevel.Visible = !_isHideEffectLevel;
				this.lmSliderPNP3.Visible = !_isHideEffectLevel;			
				this.labelReverbLevel.Visible = !_isHideEffectLevel;
				this.lmSliderPNP4.Visible = !_isHideEffectLevel;
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.panel2 = new renbeRen.lmUI.Controls.lmPanelWithLabel();
            this.labelLL = new System.Windows.Forms.Label();
            this.lmSliderRatio1 = new renbeRen.lmUI.lmSliderRatio();
            this.labelAT = new System.Windows.Forms.Label();
            this.lmSliderRT1 = new renbeRen.lmUI.lmSliderRT();
            this.labelLR = new System.Windows.Forms.Label();
            this.lmSliderAT1 = new renbeRen.lmUI.lmSliderAT();
            this.lmSliderTL1 = new renbeRen.lmUI.lmSliderTL();
            this.labelRT = new System.Windows.Forms.Label();
            this.panel1 = new renbeRen.lmUI.Controls.lmPanelWithLabel();
            this.lmSliderPNP4 = new renbeRen.lmUI.lmSliderPNP();
            this.labelMusicLevel = new System.Windows.Forms.Label();
            this.lmSliderPNP3 = new renbeRen.lmUI.lmSliderPNP();
            this.labelMICLevel = new System.Windows.Forms.Label();
            this.lmSliderPNP2 = new renbeRen.lmUI.lmSliderPNP();
            this.labelReverbLevel = new System.Windows.Forms.Label();
            this.lmSliderPNP1 = new renbeRen.lmUI.lmSliderPNP();
            this.labelEchoLevel = new System.Windows.Forms.Label();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.Controls.Add(this.labelLL);
            this.panel2.Controls.Add(this.lmSliderRatio1);
            this.panel2.Controls.Add(this.labelAT);
            this.panel2.Controls.Add(this.lmSliderRT1);
            this.panel2.Controls.Add(this.labelLR);
            this.panel2.Controls.Add(this.lmSliderAT1);
            this.panel2.Controls.Add(this.lmSliderTL1);
            this.panel2.Controls.Add(this.labelRT);
            this.panel2.LabelLayout = renbeRen.lmUI.Controls.lmLabelLayout.TopLeft;
            this.panel2.Location = new System.Drawing.Point(1, 119);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(294, 132);
            this.panel2.TabIndex = 8;
            // 
            // labelLL
            // 
            this.labelLL.AutoSize = true;
            this.labelLL.Location = new System.Drawing.Point(4, 9);
            this.labelLL.Name = "labelLL";
            this.labelLL.Size = new System.Drawing.Size(71, 12);
            this.labelLL.TabIndex = 8;
            this.labelLL.Text = "Limit Level";
            // 
            // lmSliderRatio1
            // 
            this.lmSliderRatio1.currIndex = 0;
            this.lmSliderRatio1.Location = new System.Drawing.Point(91, 85);
            this.lmSliderRatio1.Name = "lmSliderRatio1";
            this.lmSliderRatio1.Size = new System.Drawing.Size(193, 23);
            this.lmSliderRatio1.TabIndex = 15;
            // 
            // labelAT
            // 
            this.labelAT.AutoSize = true;
            this.labelAT.Location = new System.Drawing.Point(4, 37);
            this.labelAT.Name = "labelAT";
            this.labelAT.Size = new System.Drawing.Size(71, 12);
            this.labelAT.TabIndex = 9;
            this.labelAT.Text = "Attack Time";
            // 
            // lmSliderRT1
            // 
            this.lmSliderRT1.currIndex = 0;
            this.lmSliderRT1.Location = new System.Drawing.Point(91, 58);
            this.lmSliderRT1.Name = "lmSliderRT1";
            this.lmSliderRT1.Size = new System.Drawing.Size(201, 23);
            this.lmSliderRT1.TabIndex = 14;
            // 
            // labelLR
            // 
            this.labelLR.AutoSize = true;
            this.labelLR.Location = new System.Drawing.Point(4, 91);
            this.labelLR.Name = "labelLR";
            this.labelLR.Size = new System.Drawing.Size(35, 12);
            this.labelLR.TabIndex = 10;
            this.labelLR.Text = "Ratio";
            // 
            // lmSliderAT1
            // 
            this.lmSliderAT1.currIndex = 0;
            this.lmSliderAT1.Location = new System.Drawing.Point(91, 32);
            this.lmSliderAT1.Name = "lmSliderAT1";
            this.lmSliderAT1.Size = new System.Drawing.Size(193, 23);
            this.lmSliderAT1.TabIndex = 13;
            // 
            // lmSliderTL1
            // 
            this.lmSliderTL1.currIndex = 0;
            this.lmSliderTL1.Location = new System.Drawing.Point(91, 4);
            this.lmSliderTL1.Name = "lmSliderTL1";
            this.lmSliderTL1.Size = new System.Drawing.Size(193, 23);
            this.lmSliderTL1.TabIndex = 12;
            // 
            // labelRT
            // 
            this.labelRT.AutoSize = true;
            this.labelRT.Location = new System.Drawing.Point(4, 63);
            this.labelRT.Name = "labelRT";
            this.labelRT.Size = new System.Drawing.Size(77, 12);
            this.labelRT.TabIndex = 11;
            this.labelRT.Text = "Release Time";
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.lmSliderPNP4);
            this.panel1.Controls.Add(this.labelMusicLevel);
            this.panel1.Controls.Add(this.lmSliderPNP3);
            this.panel1.Controls.Add(this.labelMICLevel);
            this.panel1.Controls.Add(this.lmSliderPNP2);
            this.panel1.Controls.Add(this.labelReverbLevel);
            this.panel1.Controls.Add(this.lmSliderPNP1);
            this.panel1.Controls.Add(this.labelEchoLevel);
            this.panel1.LabelLayout = renbeRen.lmUI.Controls.lmLabelLayout.TopLeft;
            this.panel1.Location = new System.Drawing.Point(1, 1);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(294, 115);
            this.panel1.TabIndex = 8;
            // 
            // lmSliderPNP4
            // 
            this.lmSliderPNP4.Location = new System.Drawing.Point(90, 86);
            this.lmSliderPNP4.Name = "lmSliderPNP4";
            this.lmSliderPNP4.phase = false;
            this.lmSliderPNP4.Size = new System.Drawing.Size(200, 21);
            this.lmSliderPNP4.TabIndex = 7;
            this.lmSliderPNP4.value = 0;
            // 
            // labelMusicLevel
            // 
            this.labelMusicLevel.AutoSize = true;
            this.labelMusicLevel.Location = new System.Drawing.Point(4, 13);
            this.labelMusicLevel.Name = "labelMusicLevel";
            this.labelMusicLevel.Size = new System.Drawing.Size(71, 12);
            this.labelMusicLevel.TabIndex = 0;
            this.labelMusicLevel.Text = "Music Level";
            // 
            // lmSliderPNP3
            // 
            this.lmSliderPNP3.Location = new System.Drawing.Point(90, 59);
            this.lmSliderPNP3.Name = "lmSliderPNP3";
            this.lmSliderPNP3.phase = false;
            this.lmSliderPNP3.Size = new System.Drawing.Size(200, 21);
            this.lmSliderPNP3.TabIndex = 6;
            this.lmSliderPNP3.value = 0;
            // 
            // labelMICLevel
            // 
            this.labelMICLevel.AutoSize = true;
            this.labelMICLevel.Location = new System.Drawing.Point(4, 39);
            this.labelMICLevel.Name = "labelMICLevel";
            this.labelMICLevel.Size = new System.Drawing.Size(59, 12);
            this.labelMICLevel.TabIndex = 1;
            this.labelMICLevel.Text = "MIC Level";
            // 
            // lmSliderPNP2
            // 
            this.lmSliderPNP2.Location = new System.Drawing.Point(90, 34);
            this.lmSliderPNP2.Name = "lmSliderPNP2";
            this.lmSliderPNP2.phase = false;
            this.lmSliderPNP2.Size = new System.Drawing.Size(200, 21);
            this.lmSliderPNP2.TabIndex = 5;
            this.lmSliderPNP2.value = 0;
            // 
            // labelReverbLevel
            // 
            this.labelReverbLevel.AutoSize = true;
            this.labelReverbLevel.Location = new System.Drawing.Point(4, 91);
            this.labelReverbLevel.Name = "labelReverbLevel";
            this.labelReverbLevel.Size = new System.Drawing.Size(77, 12);
            this.labelReverbLevel.TabIndex = 2;
            this.labelReverbLevel.Text = "Reverb Level";
            // 
            // lmSliderPNP1
            // 
            this.lmSliderPNP1.Location = new System.Drawing.Point(90, 9);
            this.lmSliderPNP1.Name = "lmSliderPNP1";
            this.lmSliderPNP1.phase = false;
            this.lmSliderPNP1.Size = new System.Drawing.Size(200, 21);
            this.lmSliderPNP1.TabIndex = 4;
            this.lmSliderPNP1.value = 0;
            // 
            // labelEchoLevel
            // 
            this.labelEchoLevel.AutoSize = true;
            this.labelEchoLevel.Location = new System.Drawing.Point(4, 65);
            this.labelEchoLevel.Name = "labelEchoLevel";
            this.labelEchoLevel.Size = new System.Drawing.Size(65, 12);
            this.labelEchoLevel.TabIndex = 3;
            this.labelEchoLevel.Text = "Echo Level";
            // 
            // lmOutput1
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "lmOutput1";
            this.Size = new System.Drawing.Size(296, 254);
            this.Load += new System.EventHandler(this.lmOutput1_Load);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
