// Stand-in for DevExpress.XtraEditors.ProgressBarControl: a WinForms progress bar whose Position is
// its edit value; changing the position raises EditValueChanged.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class ProgressBarControl : ProgressBar
    {
        public event EventHandler EditValueChanged;

        public ProgressBarControl()
        {
            Minimum = 0;
            Maximum = 100;
        }

        public int Position
        {
            get { return Value; }
            set
            {
                int position = Math.Max(Minimum, Math.Min(Maximum, value));
                if (position == Value)
                {
                    return;
                }
                Value = position;
                EventHandler handler = EditValueChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }
    }
}
