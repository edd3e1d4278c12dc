/*
 * Hosts the property grid for one ellipsoid. In edit mode it also adds a status strip beneath the
 * grid that watches the ellipsoid name and enables or disables the form's OK button. Init builds a
 * fresh object model and property pane and links the status panel to the pane before assigning the
 * ellipsoid, then adds the controls. The constructor runs Init and disposes the panel if that
 * throws.
 */
using System.Drawing;
using System.Windows.Forms;
using Bentley.ECObjects.UI;

namespace Bentley.GeoCoordinates
{
/// <summary>
/// Panel for editing ellipsoids.  navigating and reviewing ellipsoids.
/// </summary>
    public class GeoEllipsoidPropertiesPanel : Panel
    {
        /* CONSTANTS */
        const int TOPPANEL_W = 400;
        const int TOPPANEL_H = 400;
        /// <summary>
        /// Height of the status strip; in edit mode the grid gets TOPPANEL_H minus this, 365
        /// pixels, and the strip starts at y = 365.
        /// </summary>
        const int STATUS_H = 35;

        private GeoEllipsoidPropertyPane m_propertyPane;
        private GeoEllipsoidStatusPanel m_statusPanel;
        /// <summary>
        /// constructor. initialize private variables
        /// </summary>
        /// <param name="ellipsoid"></param>
        public GeoEllipsoidPropertiesPanel (GeoEllipsoid ellipsoid, bool forEditing, Button okButton)
            {
            bool success = false;

            try
                {
                Init (ellipsoid, forEditing, okButton);

                success = true;
                }
            finally
                {
                // Dispose releases whatever Init created before failing, and the exception still
                // propagates to the caller.
                if (!success)
                    Dispose(true);
                }
            }

        /// <summary>
        /// Initialize the panel depending on editmode.
        /// </summary>
        /// <param name="ellipsoid">GeoEllipsoid</param>
        /// <param name="editData">true to show the panel for editing</param>
        /// <param name="okButton"> ok button on the editor</param>
        public void Init (GeoEllipsoid ellipsoid, bool editData, Button okButton)
            {
            GCSECObjectModel gcsECObjectModel = new GCSECObjectModel (false, false);

            // property grid
            //
            m_propertyPane = new GeoEllipsoidPropertyPane (null, gcsECObjectModel, "GCSProperty");
            m_propertyPane.LayoutPreset = Bentley.UI.Controls.WinForms.GroupPanel.GroupLayoutPreset.Flat;

            // View mode: the grid fills the panel and no status panel is created, so m_statusPanel
            // stays null.
            if (false == editData)
                {
                m_propertyPane.Dock = DockStyle.Fill;
                }
            else
                {
                Size = new Size( TOPPANEL_W, TOPPANEL_H );
                m_propertyPane.Size = new System.Drawing.Size(TOPPANEL_W, TOPPANEL_H - STATUS_H);
                m_propertyPane.Location = new System.Drawing.Point(0, 0);
                m_propertyPane.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);

                // status panel
                m_statusPanel = new GeoEllipsoidStatusPanel (ellipsoid, okButton);
                m_statusPanel.Location = new Point (0, TOPPANEL_H - STATUS_H);
                m_statusPanel.Size = new Size(TOPPANEL_W, STATUS_H);
                m_statusPanel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);

                // Must precede the Ellipsoid assignment, because that setter reloads the instance
                // lists and only then passes them to the status panel, which hooks its name-change
                // listeners.
                m_propertyPane.StatusPanel = m_statusPanel;
                }

            m_propertyPane.Ellipsoid = ellipsoid;

            SuspendLayout ();
            Controls.Add (m_propertyPane);

            if (editData)
                {
                Controls.Add (m_statusPanel);
                }

            ResumeLayout ();
            }
        }
    }
