using System.Windows.Forms;
using Bentley.ECObjects.Instance;
using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;

using Bentley.UI;
using Bentley.UI.Controls.WinForms.GroupPanel;


namespace Bentley.GeoCoordinates
{
    /// <summary>
    /// Ellipsoid property pane
    /// </summary>
    class GeoEllipsoidPropertyPane : ECPropertyPane
    {
		/** M_ VARIABLES */
        private GeoEllipsoid m_ellipsoid;
        private GCSECObjectModel m_gcsECObjectModel;
        private GeoEllipsoidStatusPanel m_statusPanel;

        /// <summary>
        /// constructor. call the ECPropertyPane constructor. Initialize variables
        /// </summary>
        public GeoEllipsoidPropertyPane (GeoEllipsoid ellipsoid, GCSECObjectModel gcsECObjectModel, string stateFileName) :
                                        base (null, null, null, "EllipsoidProps", false, false, true, stateFileName, 1000)
            {
            // If construction fails, the base pane is disposed.
            bool success = false;
            
            try
                {
                m_ellipsoid = ellipsoid;
                m_gcsECObjectModel = gcsECObjectModel;
                m_statusPanel = null;
    
                success = true;
                }
            finally
                {
                if (!success)
                    base.Dispose (true);
                }
            }

        /// <summary>
        /// Create the instance list according to the selected ellipsoid
        /// and pass the instance list to set to the property pane
        /// </summary>
        protected override void ReloadInstanceLists()
            {         
            // With no ellipsoid, the list stays null and the set is empty; the status panel then
            // only detaches its old listeners.
            ECInstanceList instanceList = null;

            ECInstanceListSet instanceListSet = new ECInstanceListSet();   
            
            GeoEllipsoid ellipsoid = m_ellipsoid;
            
            if (null != ellipsoid)
                {
                instanceList = m_gcsECObjectModel.GetEllipsoidProperties (ellipsoid);        
                instanceListSet.Add (instanceList);
                } 
            
            // The pane gets the new set before the status panel is rewired to the same instance
            // list.
            SetInstanceListSet (instanceListSet);

            //set the instance list on the edit panel status window. this will add/remove listeners and display button
            GeoEllipsoidStatusPanel statusPanel = m_statusPanel;
            
            if ( null != statusPanel )
                {
                statusPanel.SetInstanceList(instanceList);
                }
            }

        /*** PUBLIC METHODS ***/
        /// <summary>
        /// Get Ellipsoid
        /// </summary>
        public GeoEllipsoid Ellipsoid
            {
            get
                {
                return m_ellipsoid;
                }
            set
                {
                // Setting the ellipsoid reloads at once, and only then does the current
                // StatusPanel receive the instance list.
                m_ellipsoid = value;
                ReloadInstanceLists ();
                }
            }

        /// <summary>
        /// Get or set status panel on ellipsoid Edit. Default value is null
        /// </summary>
        public GeoEllipsoidStatusPanel StatusPanel
            {
            get
                {
                return m_statusPanel;
                }
            // Assign this before Ellipsoid, otherwise the status panel gets no listeners until the
            // next reload.
            set
                {
                m_statusPanel = value;
                }
            }
        }
    }
