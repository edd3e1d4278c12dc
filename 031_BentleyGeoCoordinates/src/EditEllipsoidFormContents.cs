/*
 * Fills a caller-supplied form with an ellipsoid properties panel docked to fill and a bottom
 * strip holding an OK button and, only when editing, a Cancel button. The OK button is created
 * first and handed to the panel, so the panel's status logic can enable or disable it.
 */
using System.Drawing;
using System.Windows.Forms;
using Bentley.ECObjects.UI;

namespace Bentley.GeoCoordinates
{
    /// <summary>
    /// Contains the layout of the Show Ellipsoid/Edit Ellipsoid form.
    /// </summary>
    public class EditEllipsoidFormContents
    {
        /*** CONSTANTS ***/
        private static int PANELWIDTH = 300;
        private static int PANELHEIGHT = 40;
        private static int BTN_Y = 12;

        private Button                      m_okButton;
        private Button                      m_cancelButton;
        private Panel                       m_bottomPanel;
        private GeoEllipsoidPropertiesPanel m_propertiesPanel;

        /// <summary>
        /// Constructor.  Just create the dialog.
        /// </summary>
        public EditEllipsoidFormContents(Form form, GeoEllipsoid ellipsoid, bool forEditing)
            {
            // The controls go straight onto the given form; when it is shown modally, OK and
            // Cancel close it through their DialogResult values.
            InitializeComponent(form, ellipsoid, forEditing);

            return;
            }

        /// <summary>
        /// Helper function to initialize the properties panel and the ok and cancel buttons.
        /// </summary>
        private void InitializeComponent(Form form, GeoEllipsoid ellipsoid, bool forEditing)
            {
            //
            // m_propertiesPanel
            //
            m_okButton = new Button();
            m_propertiesPanel = new GeoEllipsoidPropertiesPanel (ellipsoid, forEditing, m_okButton);
            m_propertiesPanel.Dock = DockStyle.Fill;

            //
            // m_okButton
            //
            m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            m_okButton.Location = new System.Drawing.Point (20, BTN_Y);
            m_okButton.Size = new System.Drawing.Size(96, 24);
            m_okButton.TabIndex = 10;
            m_okButton.Text = GeoCoordinateLocalization.GetLocalizedString ("Ok");

            //
            // m_cancelButton
            //
            if (forEditing)
                {
                m_cancelButton = new Button();
                m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                m_cancelButton.Location = new System.Drawing.Point (130, BTN_Y);
                m_cancelButton.Size = new System.Drawing.Size(96, 24);
                m_cancelButton.TabIndex = 11;
                m_cancelButton.Text = GeoCoordinateLocalization.GetLocalizedString ("Cancel");
                }

            //
            // m_bottomPanel
            //

            m_bottomPanel = new Panel();
            m_bottomPanel.Size = new Size(PANELWIDTH, PANELHEIGHT);
            m_bottomPanel.Dock = DockStyle.Bottom;
            m_bottomPanel.SuspendLayout();
            m_bottomPanel.Controls.Add(m_okButton);
            if (forEditing)
                {
                m_bottomPanel.Controls.Add(m_cancelButton);
                }
            m_bottomPanel.ResumeLayout();

            //
            // form
            //
            form.SuspendLayout();
            form.Controls.Add(m_propertiesPanel);
            form.Controls.Add(m_bottomPanel);
            form.ResumeLayout();
            }
        }
    }
