/*
 * Shows three stacked image buttons that display and change the filter type of one bound lmEQ
 * object: peaking, low shelf or high shelf. BindingEQ stores the EQ and repaints the buttons. A
 * click maps the button to a type and writes it through the type property, which updates the EQ
 * and repaints. Registered handlers run only when the EQ's type actually changes. The button
 * handlers are attached in the Load event, so they are not active before the control loads.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using lmUtility;
using lmEQ;
using renbeRen.Properties;

namespace renbeRen.lmUI
{
	public class lmEQTypeSelect : System.Windows.Forms.UserControl
	{
		private static Color selectedColor = Color.LightGreen;
		private static Color normalColor = Color.LightGray;
		/// <summary>
		/// Until BindingEQ sets this, type reads as Peaking and writes to it are dropped.
		/// </summary>
		private lmEQ.lmEQ _eq = null;
		/// <summary>
		/// Built up by RegisterEQTypeChangedHandler and invoked only when a click changes the bound
		/// EQ's type.
		/// </summary>
		private EventHandler EQTypeChangedHandler = null;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button buttonP;
		private System.Windows.Forms.Button buttonLS;
		private System.Windows.Forms.Button buttonHS;

		public lmEQTypeSelect()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

		}

		/// <summary>
		/// All three buttons share each handler, and the handler tells them apart by sender.
		/// </summary>
		private void lmEQTypeSelect_Load(object sender, System.EventArgs e)
		{
			this.buttonP.Click += new System.EventHandler(this.button_Click);
			this.buttonLS.Click += new System.EventHandler(this.button_Click);
			this.buttonHS.Click += new System.EventHandler(this.button_Click);

			this.buttonP.MouseEnter += new System.EventHandler(this.button_MouseEnter);
			this.buttonLS.MouseEnter += new System.EventHandler(this.button_MouseEnter);
			this.buttonHS.MouseEnter += new System.EventHandler(this.button_MouseEnter);

			this.buttonP.MouseLeave += new System.EventHandler(this.button_MouseLeave);
			this.buttonLS.MouseLeave += new System.EventHandler(this.button_MouseLeave);
			this.buttonHS.MouseLeave += new System.EventHandler(this.button_MouseLeave);

			this.buttonP.MouseMove += new MouseEventHandler(this.button_MouseMove);
			this.buttonLS.MouseMove += new MouseEventHandler(this.button_MouseMove);
			this.buttonHS.MouseMove += new MouseEventHandler(this.button_MouseMove);

			this.buttonP.MouseDown += new MouseEventHandler(this.button_MouseDown);
			this.buttonLS.MouseDown += new MouseEventHandler(this.button_MouseDown);
			this.buttonHS.MouseDown += new MouseEventHandler(this.button_MouseDown);
		}

		private void button_MouseLeave(object sender, System.EventArgs e)
		{
			// do nothing
		}

		private void button_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// do nothing
		}

		private void button_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			//do nothing
		}

		private void button_MouseEnter(object sender, System.EventArgs e)
		{
			// do nothing
		}

		/// <summary>
		/// The repaint reads eq.type, so eq must be non-null.
		/// </summary>
		public void BindingEQ( lmEQ.lmEQ eq )
		{
			_eq = eq;

			UpdateBtnBackgroundImage();
		}

		/// <summary>
		/// Handlers accumulate with +=, so a handler registered twice fires twice per change.
		/// </summary>
		public void RegisterEQTypeChangedHandler(EventHandler handler)
		{
			EQTypeChangedHandler += handler;
		}

		/// <summary>
		/// One handler is attached to all three buttons, so it fires whichever button takes focus.
		/// RemoveGotFocusHandler needs an equal delegate to detach it.
		/// </summary>
		public void RegisterGotFocusHandler(EventHandler handler)
		{
			buttonP.GotFocus += handler;
			buttonLS.GotFocus += handler;
			buttonHS.GotFocus += handler;
		}

		public void RemoveGotFocusHandler(EventHandler handler)
		{
			buttonP.GotFocus -= handler;
			buttonLS.GotFocus -= handler;
			buttonHS.GotFocus -= handler;
		}

		/// <summary>
		/// An unknown sender defaults to Peaking. Unbound, a click on LS yields LowShelf, but the
		/// setter ignores it, so type still reads Peaking and no event fires. Bound to a Peaking
		/// EQ, the same click changes the type, repaints and raises the event once.
		/// </summary>
		private void button_Click(object sender, System.EventArgs e)
		{
			lmEQType newType = lmEQType.Peaking;

			if( Object.Equals(sender, buttonP) )
			{
				newType = lmEQType.Peaking;
			}
			else if( Object.Equals(sender, buttonLS) )
			{
				newType = lmEQType.LowShelf;
			}
			else if( Object.Equals(sender, buttonHS) )
			{
				newType = lmEQType.HighShelf;
			}

			// The old value is read first so that clicking the already selected button raises no
			// event.
			lmEQType oldType = this.type;
			this.type = newType;

			if(oldType != this.type)
			{
				if( EQTypeChangedHandler != null )
				{
					EQTypeChangedHandler(this, EventArgs.Empty);
				}
			}
		}

		

		/// <summary>
		/// Reads and writes go straight through to the bound EQ, so the control keeps no type of
		/// its own.
		/// </summary>
		public lmEQType type
		{
			get
			{
				if( _eq != null )
					return _eq.type;
				else
					return lmEQType.Peaking;
			}
			set
			{
				if( _eq != null )
				{
					_eq.type = value;
					UpdateBtnBackgroundImage();
				}
			}
		}

		/// <summary>
		/// One button gets its Checked image and the other two get Unchecked. A type other than
		/// these three leaves the images as they are.
		/// </summary>
		private void UpdateBtnBackgroundImage()
		{
            if( _eq.type == lmEQType.Peaking ) {
                buttonP.BackgroundImage = Resources.PeakChecked;
                buttonLS.BackgroundImage = Resources.LowShelfUnchecked;
                buttonHS.BackgroundImage = Resources.HighShelfUnchecked;
            } else if (_eq.type == lmEQType.LowShelf) {
                buttonP.BackgroundImage = Resources.PeakUnchecked;
                buttonLS.BackgroundImage = Resources.LowShelfChecked;
                buttonHS.BackgroundImage = Resources.HighShelfUnchecked;
            } else if (_eq.type == lmEQType.HighShelf) {
                buttonP.BackgroundImage = Resources.PeakUnchecked;
                buttonLS.BackgroundImage = Resources.LowShelfUnchecked;
                buttonHS.BackgroundImage = Resources.HighShelfChecked;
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
            this.buttonHS = new System.Windows.Forms.Button();
            this.buttonLS = new System.Windows.Forms.Button();
            this.buttonP = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonHS
            // 
            this.buttonHS.BackColor = System.Drawing.Color.Transparent;
            this.buttonHS.BackgroundImage = global::renbeRen.Properties.Resources.HighShelfUnchecked;
            this.buttonHS.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonHS.FlatAppearance.BorderSize = 0;
            this.buttonHS.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonHS.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.buttonHS.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonHS.Font = new System.Drawing.Font("Consolas", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.buttonHS.Location = new System.Drawing.Point(0, 31);
            this.buttonHS.Margin = new System.Windows.Forms.Padding(0);
            this.buttonHS.Name = "buttonHS";
            this.buttonHS.Size = new System.Drawing.Size(20, 13);
            this.buttonHS.TabIndex = 15;
            this.buttonHS.UseVisualStyleBackColor = false;
            // 
            // buttonLS
            // 
            this.buttonLS.BackColor = System.Drawing.Color.Transparent;
            this.buttonLS.BackgroundImage = global::renbeRen.Properties.Resources.LowShelfUnchecked;
            this.buttonLS.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonLS.FlatAppearance.BorderSize = 0;
            this.buttonLS.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonLS.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.buttonLS.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonLS.Font = new System.Drawing.Font("Consolas", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.buttonLS.Location = new System.Drawing.Point(0, 15);
            this.buttonLS.Margin = new System.Windows.Forms.Padding(0);
            this.buttonLS.Name = "buttonLS";
            this.buttonLS.Size = new System.Drawing.Size(20, 13);
            this.buttonLS.TabIndex = 15;
            this.buttonLS.UseVisualStyleBackColor = false;
            // 
            // buttonP
            // 
            this.buttonP.BackColor = System.Drawing.Color.Transparent;
            this.buttonP.BackgroundImage = global::renbeRen.Properties.Resources.PeakUnchecked;
            this.buttonP.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonP.FlatAppearance.BorderSize = 0;
            this.buttonP.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonP.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.buttonP.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonP.Font = new System.Drawing.Font("Consolas", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.buttonP.Location = new System.Drawing.Point(0, 0);
            this.buttonP.Margin = new System.Windows.Forms.Padding(0);
            this.buttonP.Name = "buttonP";
            this.buttonP.Size = new System.Drawing.Size(20, 13);
            this.buttonP.TabIndex = 15;
            this.buttonP.UseVisualStyleBackColor = false;
            // 
            // lmEQTypeSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.buttonHS);
            this.Controls.Add(this.buttonLS);
            this.Controls.Add(this.buttonP);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "lmEQTypeSelect";
            this.Size = new System.Drawing.Size(20, 45);
            this.Load += new System.EventHandler(this.lmEQTypeSelect_Load);
            this.ResumeLayout(false);

		}
		#endregion

	}
}
