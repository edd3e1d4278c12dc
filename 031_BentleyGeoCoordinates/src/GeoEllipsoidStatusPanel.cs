using System;
using System.Drawing;
using System.Windows.Forms;
using Bentley.ECObjects.Instance;
using Bentley.Collections;


namespace Bentley.GeoCoordinates
{
    /// <summary>
    /// Panel to display name exists/does not exist, and Select another ellipsoid name.
    /// </summary>
    class GeoEllipsoidStatusPanel : Panel
    {
        /** CONSTANTS ***/
        const int NUMLINES = 2;
        const int LINE_Y = 0;
        const int LINE_W = 400;
        const int LINE_H = 14;
        const int LINE_X = 2;

        /*** M_ VARIABLES ***/
        Label[] m_lines;
        Font m_font;
        Size m_size;
        Color m_bgColor;
        GeoEllipsoid m_ellipsoid;
        ECInstanceList m_instanceList;
        Button m_okButton;
        /// <summary>
        /// This is the name the ellipsoid had when the panel was created; keeping it is never
        /// reported as a clash.
        /// </summary>
        string m_originalName;
        /*** CONSTRUCTOR ***/

        /// <summary>
        /// Constructor.  Initialize everything, also create a StatusLabel to show on the editor
        /// </summary>
        /// <param name="ellipsoid"></param>
        public GeoEllipsoidStatusPanel (GeoEllipsoid ellipsoid, Button okButton)
            {
            bool success = false;

            try
                {
                // Initialize current ellispoid
                m_ellipsoid = ellipsoid;
                m_instanceList = null;
                m_okButton = okButton;
                // ellipsoid must not be null, because it is dereferenced here.
                m_originalName = ellipsoid.Name;

                SuspendLayout ();

                Dock = DockStyle.Fill;
                Size = new Size (LINE_W, 25);

                int yPosition = 0;

                m_size = new Size (400, 14);
                m_font = new Font ("Microsoft Sans Serif", 12, FontStyle.Regular, GraphicsUnit.Pixel, ((System.Byte)(0)));
                m_bgColor = Color.FromArgb (255, 245, 245, 245); // white-smoke (whitesmoke)

                m_lines = new Label[NUMLINES];

                for (int i=0; i < NUMLINES; i++)
                    {
                    m_lines[i] = CreateLine (yPosition);
                    yPosition += LINE_H;        // move down for next line
                    }

                Controls.AddRange (m_lines);

                ResumeLayout ();

                success = true;
                }
             finally
                {
                // Releases the partly built controls if construction fails.
                if (!success)
                    Dispose(true);
                }
            }

        /*** PUBLIC METHODS ***/

        /// <summary>
        /// Add ellipsoid name listener to listen for any changes to ellipsoid name
        /// </summary>
        public void SetListeners (ECInstanceList instanceList)
            {
            // Calling this twice on the same list attaches the handler twice; SetInstanceList
            // avoids that by detaching the old list first.
            foreach (IECInstance instance in instanceList)
                instance.ECPropertyValueChanged += new ECPropertyValueChangedHandler (this.PropertyValueChangedHandler);
            }

        /// <summary>
        /// Remove previous ellipsoid name listener
        /// </summary>
        public void RemoveListeners(ECInstanceList instanceList)
            {
            // A new delegate can remove the old one because delegates with the same target and
            // method compare equal.
            foreach (IECInstance instance in instanceList)
                instance.ECPropertyValueChanged -= new ECPropertyValueChangedHandler (this.PropertyValueChangedHandler);
            }

        /// <summary>
        /// Set the instance list for this panel
        /// </summary>
        /// <param name="instanceList"></param>
        public void SetInstanceList (ECInstanceList instanceList)
            {
            // The previous list is detached before the new one is attached, so replaced instances
            // stop notifying this panel. Passing null only detaches.
            ECInstanceList previousList = m_instanceList;

            if (null != previousList)
                RemoveListeners (previousList);

            if (null != instanceList)
                SetListeners (instanceList);

            m_instanceList = instanceList;
            }

        /// <summary>
        /// Handle the event when there is any change to ellipsoid name
        /// </summary>
        public void PropertyValueChangedHandler (object sender,  ECPropertyValueChangedEventArgs args)
            {
            // Any property change rechecks the name, whichever property changed. OK is enabled
            // only when the name is accepted, and both lines are blanked in that case.
            bool isNewEllipsoid = false;
            bool existsInSystemLibrary = false;
            
            // The comparison ignores case. A name equal to the original skips the library lookup,
            // so editing other properties of an existing ellipsoid is allowed.
            if (null != m_originalName && 0 == String.Compare (m_ellipsoid.Name, m_originalName, true))
                {
                isNewEllipsoid = true;
                }
            else
                {
                // existsInSystemLibrary is set by NameUnique and is read only when the name is not
                // unique.
                isNewEllipsoid = m_ellipsoid.NameUnique (out existsInSystemLibrary);
                }

            // show if ellipsoid is new to the library or new to user file. 
            if (isNewEllipsoid) 
                {
                m_lines[0].Text = String.Empty;
                m_lines[1].Text = String.Empty;
                }
            else
                {
                string text;

                if (existsInSystemLibrary)
                    {
                    text = "EllipsoidInSystemLibrary";
                    }
                else
                    {
                    text = "EllipsoidInUserLibrary";
                    }

                m_lines[0].Text = GeoCoordinateLocalization.GetLocalizedString(text);
                m_lines[1].Text = GeoCoordinateLocalization.GetLocalizedString("SelectAnotherEllipsoidName");
                }

            // If the user selects another ellipsoid name that does not exist enable ok, otherwise disable the ok button 
            // on the editor
            if (null != m_okButton)
                m_okButton.Enabled = isNewEllipsoid;        
            }

        /*** PRIVATE METHODS ***/

        /// <summary>
        /// Create the labels and set the position of the origin
        /// </summary>
        private Label CreateLine(int yPosition)
            {
            Label line = new Label ();

            line.Font = m_font;
            line.Size = m_size;

            System.Drawing.Point labelPos = new Point (LINE_X,yPosition);

            line.Location = labelPos;

            line.BackColor = m_bgColor;         // gray
            line.Anchor  = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);

            return line;
            }
        }
    }
