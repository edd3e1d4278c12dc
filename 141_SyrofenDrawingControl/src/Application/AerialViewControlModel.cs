/*
 * Backs an aerial view drawing control with three view settings and a change event for each. Only
 * DynamicUpdate keeps state: it starts true, and its event is raised only when a new value differs
 * from the stored one. AutoViewport always reads true and RealtimeZoom always reads false, and
 * their setters discard the assigned value. No scenario collection is supplied to the base model.
 */
using System;
using Syrofen.Framework.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Control.Components;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Manager;


namespace Syrofen.Drawing.Control.Application
{
    public class AerialViewControlModel : GLDrawingControlModelBase
    {
        public AerialViewControlModel(string name, IDomainApplicationModel applicationModel)
            : base(name, applicationModel)
        {
            //constructor
        }

        /// <summary>
        /// Returns null, so this model supplies no available scenario collection to its base class.
        /// </summary>
        protected override IAvailableScenarioCollection NewAvailableScenarioCollection()
        {
            return null;
        }

        #region Setting properties

        private bool m_dynamicUpdate = true;

        public bool AutoViewport { get { return true; } set { } }

        public bool DynamicUpdate
        {
            get { return m_dynamicUpdate; }
            set
            {
                // Assigning the current value again does nothing, so DynamicUpdateChanged fires
                // once per real change and not once per assignment.
                if (m_dynamicUpdate != value)
                {
                    m_dynamicUpdate = value;
                    OnDynamicUpdateChanged();
                }
            }
        }

        public bool RealtimeZoom { get { return false; } set { } }
        #endregion

        #region Events
        protected void OnAutoViewportChanged()
        {
            // With no handler attached the raise is skipped, so calling it before anyone
            // subscribes does nothing.
            if (AutoViewportChanged != null)
                AutoViewportChanged(this, EventArgs.Empty);
        }
        protected void OnDynamicUpdateChanged()
        {
            if (DynamicUpdateChanged != null)
                DynamicUpdateChanged(this, EventArgs.Empty);
        }
        protected void OnRealtimeZoomChanged()
        {
            if (RealtimeZoomChanged != null)
                RealtimeZoomChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// These are public delegate fields, not events, so outside code can replace the whole
        /// handler list as well as add to it.
        /// </summary>
        public EventHandler AutoViewportChanged;
        public EventHandler DynamicUpdateChanged;
        public EventHandler RealtimeZoomChanged;
        #endregion
    }
}
