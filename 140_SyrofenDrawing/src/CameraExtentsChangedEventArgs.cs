/*
 * Carries an extents rectangle and a zoom percentage to handlers of an event, both set once in the
 * constructor and then only readable through properties.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
	public class CameraExtentsChangedEventArgs : EventArgs 
    {
		#region Private members

        private GeometryRectangle m_extents;
        private double m_zoomPercent;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public CameraExtentsChangedEventArgs(GeometryRectangle extents, double zoomPercent)
        {
            m_extents = extents;
            // Stored as given with no range check, so any double reaches handlers unchanged.
            m_zoomPercent = zoomPercent;
        }

        #endregion

        #region Properties

        public GeometryRectangle Extents
        {
            get { return m_extents; }
        }

        public double ZoomPercent
        {
            get { return m_zoomPercent; }
        }

        #endregion
    }

}
