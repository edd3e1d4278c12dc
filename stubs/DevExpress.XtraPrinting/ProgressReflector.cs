// Stand-in for DevExpress.XtraPrinting.ProgressReflector and ReflectorBar: the printing system
// reports how far document creation has got (0 to 100) through its reflector, and a ReflectorBar
// shows it on a progress bar.
using DevExpress.XtraEditors;

namespace DevExpress.XtraPrinting
{
    public class ProgressReflector
    {
        int m_position;

        public int Position
        {
            get { return m_position; }
            set
            {
                m_position = value < 0 ? 0 : (value > 100 ? 100 : value);
                OnPositionChanged();
            }
        }

        protected virtual void OnPositionChanged()
        {
        }
    }

    public class ReflectorBar : ProgressReflector
    {
        readonly ProgressBarControl m_progressBar;

        public ReflectorBar(ProgressBarControl progressBar)
        {
            m_progressBar = progressBar;
        }

        public ProgressBarControl ProgressBar { get { return m_progressBar; } }

        protected override void OnPositionChanged()
        {
            if (m_progressBar != null && !m_progressBar.IsDisposed)
            {
                m_progressBar.Position = Position;
                m_progressBar.Update();
            }
        }
    }
}
