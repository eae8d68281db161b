// Stand-in for the IPAddressControlLib library, which is not to be had here: an IPv4 address
// control with the members SystemLog uses, compiled into the program.
namespace IPAddressControlLib
{
    using System;
    using System.Linq;
    using System.Windows.Forms;

    public class IPAddressControl : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.TextBox[] fields = new System.Windows.Forms.TextBox[4];

        public IPAddressControl()
        {
            for (int i = 0; i < 4; i++)
            {
                fields[i] = new System.Windows.Forms.TextBox();
                fields[i].BorderStyle = System.Windows.Forms.BorderStyle.None;
                fields[i].MaxLength = 3;
                fields[i].TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
                fields[i].KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.field_KeyPress);
                fields[i].KeyDown += new System.Windows.Forms.KeyEventHandler(this.field_KeyDown);
            }
            this.Controls.AddRange(fields);
        }

        public bool AllowInternalTab { get; set; }

        public bool AutoHeight { get; set; }

        public bool ReadOnly
        {
            get { return fields[0].ReadOnly; }
            set
            {
                foreach (System.Windows.Forms.TextBox field in fields)
                {
                    field.ReadOnly = value;
                }
            }
        }

        /// <summary>
        /// The four fields joined by "." ("..." when nothing is typed). Setting it fills the
        /// fields from the dotted parts.
        /// </summary>
        public override string Text
        {
            get { return string.Join(".", fields.Select(f => f.Text)); }
            set
            {
                string[] parts = (value ?? "").Split('.');
                for (int i = 0; i < 4; i++)
                {
                    fields[i].Text = i < parts.Length ? parts[i] : "";
                }
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int width = this.ClientSize.Width / 4;
            for (int i = 0; i < 4; i++)
            {
                fields[i].SetBounds(i * width, 2, width - 4, this.ClientSize.Height - 4);
            }
        }

        private void field_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Digits only; control keys such as Backspace pass.
            e.Handled = !char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar);
        }

        private void field_KeyDown(object sender, KeyEventArgs e)
        {
            this.OnKeyDown(e);
        }
    }
}
