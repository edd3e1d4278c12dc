// The wizard's title band (a bold title over a description).
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.Map.Mobile.Publisher.UI.Wizard
    {
    internal class WizardHeader : UserControl
        {
        private readonly Label m_title = new Label();
        private readonly Label m_description = new Label();

        /// <summary>
        /// The description is added before the title so that the title docks first at the top and
        /// the description fills the space below it.
        /// </summary>
        public WizardHeader()
            {
            BackColor = Color.White;
            m_title.Dock = DockStyle.Top;
            m_title.Height = 28;
            // The bold font is made from the header's font as it is at construction; once it is
            // set on the label, the label no longer follows later changes to the header's font.
            m_title.Font = new Font(Font, FontStyle.Bold);
            m_description.Dock = DockStyle.Fill;
            Controls.Add(m_description);
            Controls.Add(m_title);
            }

        public string HeaderTitle
            {
            get { return m_title.Text; }
            set { m_title.Text = value; }
            }

        public string HeaderDescription
            {
            get { return m_description.Text; }
            set { m_description.Text = value; }
            }
        }

    /// <summary>The list of the wizard's steps, the current one marked.</summary>
    internal class WizardProgressPane : UserControl
        {
        private readonly ListBox m_steps = new ListBox();

        public WizardProgressPane()
            {
            m_steps.Dock = DockStyle.Fill;
            m_steps.BorderStyle = BorderStyle.None;
            Controls.Add(m_steps);
            }

        public void SetPageDescriptions(string[] descriptions)
            {
            m_steps.Items.Clear();
            // A null array just clears the list.
            if (descriptions != null)
                m_steps.Items.AddRange(descriptions);
            }

        public void SelectPage(int index)
            {
            // An index outside the list is ignored and the earlier selection stays; with three
            // steps, SelectPage(3) changes nothing.
            if (index >= 0 && index < m_steps.Items.Count)
                m_steps.SelectedIndex = index;
            }
        }
    }
