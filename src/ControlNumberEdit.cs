/*
 * A user control that wraps one docked TextBox and accepts only numeric and control characters,
 * passing Text, MaxLength and ReadOnly straight through to that box. Key downs in the box are
 * routed to this control's OnKeyDown, where Ctrl+Tab flips interceptTabKey, and ProcessTabKey
 * reads that flag to decide whether Tab moves focus.
 */
namespace WindowsControlLibrary1 {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class ControlNumberEdit : System.Windows.Forms.UserControl {
        // custom text box that only allows
        // numbers to be entered
        private System.Windows.Forms.TextBox txtControlNumberEdit;
        /// <summary>
        /// Starts true, so Tab does not move focus until Ctrl+Tab is pressed once.
        /// </summary>
        private bool interceptTabKey = true;
        

        private System.ComponentModel.IContainer components = null;

        public ControlNumberEdit() {
            InitializeComponent();
        }

        public override string Text {
            get {
                return txtControlNumberEdit.Text;
            }
            set {
                txtControlNumberEdit.Text = value;
            }
        }

        /// <summary>
        /// The designer sets the inner box to 15 characters.
        /// </summary>
        public int MaxLength {
            get {
                return txtControlNumberEdit.MaxLength;
            }
            set {
                txtControlNumberEdit.MaxLength = value;
            }
        }

        public bool ReadOnly {
            get {
                return txtControlNumberEdit.ReadOnly;
            }
            set {
                txtControlNumberEdit.ReadOnly = value;
            }
        }
        
        private void txtControlNumberEdit_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
			// Control characters such as Backspace pass. Char.IsNumber accepts any Unicode numeric
			// character, not only 0 to 9. Setting Handled stops the character from being inserted.
			if (!Char.IsControl(e.KeyChar) && !Char.IsNumber(e.KeyChar)) {
                    e.Handled = true;
			}
            
            // Raises this control's own KeyPress event with the same arguments, so subscribers see
            // whether the key was rejected.
            base.OnKeyPress(e);
        }

        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs args)
        {
            // An exact modifier match, so Ctrl+Shift+Tab does not toggle the flag.
            if (args.Modifiers == Keys.Control && args.KeyCode == Keys.Tab) {
                this.interceptTabKey = ! this.interceptTabKey;
            }
            
            base.OnKeyDown(args);
        }

        protected override bool ProcessTabKey(bool forward)
        {
            // While true, returning true reports Tab as handled, so it is not used for moving focus between fields.
            if (this.interceptTabKey) {
                return true;
            }
            else {    
                return base.ProcessTabKey(forward);
            }
        
        }
        
        private void txtControlNumberEdit_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Without this forwarding, key downs typed into the inner box would never reach the
            // Ctrl+Tab toggle.
            this.OnKeyDown(e);
        }

        protected override void Dispose( bool disposing ) {
            if( disposing ) {
                if (components != null) {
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
        private void InitializeComponent() {
            this.txtControlNumberEdit = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // txtControlNumberEdit
            // 
            this.txtControlNumberEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtControlNumberEdit.Location = new System.Drawing.Point(0, 0);
            this.txtControlNumberEdit.MaxLength = 15;
            this.txtControlNumberEdit.Name = "txtControlNumberEdit";
            this.txtControlNumberEdit.Size = new System.Drawing.Size(118, 20);
            this.txtControlNumberEdit.TabIndex = 0;
            this.txtControlNumberEdit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtControlNumberEdit_KeyPress);
            this.txtControlNumberEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtControlNumberEdit_KeyDown);
            // 
            // ControlNumberEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.txtControlNumberEdit);
            this.Name = "ControlNumberEdit";
            this.Size = new System.Drawing.Size(118, 21);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
