using System;
using System.Drawing;
using System.Windows.Forms;

using AltaNex.NET.CustomExtensions;
using AltaNex.NET.DataStructure;

namespace AltaNex.NET.PropertyEditors
{
    /// <summary>
    /// An editor control that exteds the <see cref="ColorEditorControl"/> by supporting an additional <see cref="Transparent"/> property.
    /// </summary>
    public class BackgroundEditorControl : ColorEditorControl
    {
        /// <summary>
        /// The only control this class adds to the inherited colour editor layout.
        /// </summary>
        protected System.Windows.Forms.CheckBox chkTransparent;

        /// <summary>
        /// The actual <see cref="Transparent"/> flag for the Document.
        /// </summary>
        private bool _transparent;

        /// <summary>
        /// Flag <see cref="Transparent"/> for the old Document.
        /// </summary>
        private bool _oldTransparent;

        /// <summary>
        /// An delegate that is raised if the user changes the transparency state of the background.
        /// </summary>
        /// <param name="Transparent">The new transparency state.</param>
        public delegate void TransparencyChangedHandler(bool Transparent);

        /// <summary>
        /// The actual <see cref="TransparencyChangedHandler"/> that notifies about a new transparency state.
        /// </summary>
        public event TransparencyChangedHandler TransparencyChanged;

        /// <summary>
        /// Store the user's choice temporary while switching between pickers.
        /// </summary>
        private bool _temporaryTransparent = false;

        /// <summary>
        /// Set by BackgroundEditor before each dialog; OK and Cancel close this form, so it must be
        /// set before either is clicked.
        /// </summary>
        public Form parentForm = null;

        /// <summary>
        /// Set by BackgroundEditor to the Background being edited; Cancel reads its colour back.
        /// </summary>
        public object _oldValue = null;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public BackgroundEditorControl()
        {
            // The inherited colour controls are used in InitializeComponent; they already exist
            // because the base constructor runs before this one.
            InitializeComponent();
            colorPicker.ColorPicked += colorPicker_ColorPicked;
            colorPicker.ColorPickedTransparent += colorPicker_ColorPicked;
        }

        /// <summary>
        /// Takes the colour only and leaves the transparency unchanged.
        /// </summary>
        private void colorPicker_ColorPicked(SelectableColor SelectableColor)
        {
            Color = SelectableColor.Color;
        }

        /// <summary>
        /// Takes both the colour and the transparency from the picker.
        /// </summary>
        private void colorPicker_ColorPicked(SelectableColor SelectableColor, bool Transparent)
        {
            Color = SelectableColor.Color;
            this.Transparent = Transparent;
        }

        /// <summary>
        /// Gets or sets whether this color is transparent.
        /// </summary>
        /// <remarks>
        /// Whenever the value changes, the event <see cref="TransparencyChanged"/> occurs, even if we're
        /// loading an image list file or setting the background through one of the predefined setting buttons.
        /// Rather than checking a <see cref="Background"/> object equality in the surrounding environment, we do it here.
        /// </remarks>
        public bool Transparent
        {
            get
            {
                // The pending choice becomes the committed value only once Result is OK; before
                // that the getter returns the last committed value, not what the checkbox shows.
                if (Result == DialogResult.OK) _transparent = _temporaryTransparent;
                return _transparent;
            }
            set
            {
                // The event fires only when the pending value actually changes, so setting the
                // same value twice raises it once.
                bool raise = (_temporaryTransparent != value);
                _temporaryTransparent = value;
                if (raise && TransparencyChanged != null) TransparencyChanged(_temporaryTransparent);

                // The controls are refreshed even when the value did not change.
                RefreshControlValues();
            }
        }

        /// <summary>
        /// Adds the checkbox and wires the OK and Cancel buttons of the inherited layout.
        /// SetChildIndex(…, 0) is called last for the checkbox, so it ends at the front of the
        /// z-order.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkTransparent = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.trkRed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkGreen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkBlue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGreen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBlue)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 

            this.btnOK1.Click += new System.EventHandler(this.btnOK1_Click);
            // 
            // btnCancel
            // 

            this.btnCancel1.Click += new System.EventHandler(this.btnCancel1_Click);
            // 
            // chkTransparent
            // 
            this.chkTransparent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkTransparent.AutoSize = true;
            this.chkTransparent.Location = new System.Drawing.Point(9, 153);
            this.chkTransparent.Name = "chkTransparent";
            this.chkTransparent.Size = new System.Drawing.Size(83, 17);
            this.chkTransparent.TabIndex = 14;
            this.chkTransparent.Text = "Transparant";
            this.chkTransparent.UseVisualStyleBackColor = true;
            this.chkTransparent.CheckedChanged += new System.EventHandler(this.chkTransparent_CheckedChanged);
            // 
            // BackgroundEditorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.chkTransparent);
            this.Name = "BackgroundEditorControl";
            this.Controls.SetChildIndex(this.pnlPreview, 0);
            this.Controls.SetChildIndex(this.trkRed, 0);
            this.Controls.SetChildIndex(this.trkGreen, 0);
            this.Controls.SetChildIndex(this.trkBlue, 0);
            this.Controls.SetChildIndex(this.numRed, 0);
            this.Controls.SetChildIndex(this.numGreen, 0);
            this.Controls.SetChildIndex(this.numBlue, 0);
            this.Controls.SetChildIndex(this.lblRed, 0);
            this.Controls.SetChildIndex(this.lblGreen, 0);
            this.Controls.SetChildIndex(this.lblBlue, 0);
            this.Controls.SetChildIndex(this.btnOK1, 0);
            this.Controls.SetChildIndex(this.btnCancel1, 0);
            this.Controls.SetChildIndex(this.colorPicker, 0);
            this.Controls.SetChildIndex(this.lblPreview, 0);
            this.Controls.SetChildIndex(this.chkTransparent, 0);
            ((System.ComponentModel.ISupportInitialize)(this.trkRed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkGreen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkBlue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGreen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBlue)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void chkTransparent_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the value from before this change; Cancel restores it.
            _oldTransparent = Transparent;
            Transparent = chkTransparent.Checked;
        }

        /// <summary>
        /// Update the transparency state in the inherited GUI.
        /// </summary>
        public override void BeforeRefresh()
        {
            // Shows the pending value; assigning Checked raises CheckedChanged only when it
            // differs from the current state.
            chkTransparent.Checked = _temporaryTransparent;
        }

        /// <summary>
        /// Paint to <see cref="Graphics"/> object on the given <see cref="Rectangle"/> (paintit!).
        /// </summary>
        /// <param name="Rectangle">The area on which to paint.</param>
        /// <param name="Graphics">The graphical object to paint to.</param>
        protected override void PaintPreview(Rectangle Rectangle, Graphics Graphics)
        {
            // An empty rectangle or a null Graphics skips painting altogether.
            if ((Rectangle != Rectangle.Empty) && (Graphics != null))
            {
                //We'll paint a "transparent" background first - later (if desired) we'll paint the color on top of it
                Graphics.FillRectangle(DataStructure.Common.BackgroundTransparencyBrush, Rectangle);
                // The checker pattern stays visible only when transparent; otherwise the colour is
                // filled over it.
                if (!Transparent)
                {
                    //If it's not transparent, we'll paint the color to the given Graphics object
                    using (var br = Color.ToBrush()) Graphics.FillRectangle(br, Rectangle);
                }
            }
        }

        private void btnOK1_Click(object sender, System.EventArgs e)
        {
            parentForm.Close();
        }

        private void btnCancel1_Click(object sender, EventArgs e)
        {
            
            // Cancel only acts when an old value was given; with none, the dialog stays open.
            if(_oldValue != null)
            {
                // _oldValue must be a Background; the cast throws for any other type.
                Color = ((Background)_oldValue).Color;
                _transparent = _oldTransparent;
                parentForm.Close();
            }
        }
    }
}
