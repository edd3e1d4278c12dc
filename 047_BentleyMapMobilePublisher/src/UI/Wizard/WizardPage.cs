/*
 * Supplies default IWizardPage behaviour for wizard steps. The page fills its host, stores a ready
 * flag and reports changes to it, and allows leaving in any direction. It declares no further
 * pages, no back-skip and an empty step description until a subclass overrides these.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.Map.Mobile.Publisher.UI.Wizard
    {
    internal class WizardPage : UserControl, IWizardPage
        {
        private bool m_ready;

        public event WizardEventHandler ReadyStateChanged;

        private IContainer components = null;

        public WizardPage()
            {
            InitializeComponent();
            // Dock is set after InitializeComponent so that every page fills the area it is placed
            // in.
            Dock = DockStyle.Fill;
            }

        public bool Ready
            {
            get
                {
                return m_ready;
                }
            protected set
                {
                m_ready = value;
                }
            }

        protected virtual void OnReadyStateChanged(WizardEventArgs e)
            {
            // Ready is updated before the handlers run, so any handler that reads it sees the new
            // value.
            Ready = e.Ready;

            // A local copy keeps an unsubscribe between the null check and the call from causing a
            // null reference.
            WizardEventHandler readyStateChanged = ReadyStateChanged;

            if (readyStateChanged != null)
                readyStateChanged(this, e);
            }

        public virtual void SetActive()
            {
            }

        public virtual bool SetInactive(DeactivationType deactivationType)
            {
            return true;
            }

        public virtual bool HasMorePages
            {
            get { return false; }
            }

        public virtual bool SkipOnBack
            {
            get { return false; }
            }

        public virtual IWizardPage NextPage
            {
            get { return null; }
            }

        public virtual string StepDescription
            {
            get
                {
                return string.Empty;
                }
            }

        protected override void Dispose(bool disposing)
            {
            if (disposing && components != null)
                {
                components.Dispose();
                }
            base.Dispose(disposing);
            }

        private void InitializeComponent()
            {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoScroll = true;
            Name = "WizardPage";
            Size = new Size(369, 262);
            ResumeLayout(false);
            }
        }
    }
