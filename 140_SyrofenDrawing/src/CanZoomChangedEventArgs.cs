/*
 * Passes one flag to event handlers telling whether zooming is possible; the constructor sets it
 * and the property only reads it afterwards.
 */
using System;

namespace Syrofen.Drawing
{
	public class CanZoomChangedEventArgs : EventArgs 
    {
		#region Private members

        private bool m_canZoom;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public CanZoomChangedEventArgs(bool canZoom)
        {
            m_canZoom = canZoom;
        }

        #endregion

        #region Properties

        public bool CanZoom
        {
            get { return m_canZoom; }
        }

        #endregion
    }
}
