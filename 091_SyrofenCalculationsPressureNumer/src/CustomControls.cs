/*
 * Records custom controls, each holding a user ID, a priority and a pair of then/else action IDs.
 * The factory creates each control, appends it to a list in creation order and returns it, so the
 * caller can attach actions afterwards with AddActions. Every control created is reachable later
 * through Controls.
 */
using System;
using System.Collections.Generic;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
    public class CustomControl
    {
        private Int32 m_thenActionID;
        private Int32 m_elseActionID;
        private string m_userID;
        private Int32 m_priority;

        public CustomControl(string userID, Int32 priority)
        {
            m_userID = userID;
            // Both action IDs start at 0, which HasElseAction reads as having no else action until
            // AddActions supplies a positive one.
            m_thenActionID = 0;
            m_elseActionID = 0;
            m_priority = priority;
        }

        /// <summary>
        /// Overwrites both IDs together, so setting only a then action means passing 0 (or a
        /// negative value) for the else ID, which keeps HasElseAction false.
        /// </summary>
        public void AddActions(Int32 thenActionID, Int32 elseActionID)
        {
            m_thenActionID = thenActionID;
            m_elseActionID = elseActionID;
        }

        public Int32 ThenActionID
        {
            get { return m_thenActionID; }
        }

        public Int32 ElseActionID
        {
            get { return m_elseActionID; }
        }

        public bool HasElseAction
        {
            // Only IDs above zero count as present, so 0 and negative values both mean there is no
            // else action.
            get { return (m_elseActionID > 0); }
        }

        public string UserID
        {
            get { return m_userID; }
        }

        public Int32 Priority
        {
            get { return m_priority; }
        }
    }

    public partial class CustomControlFactory
    {
        private IList<CustomControl> m_controls;
        private Int32 m_maximumControls;
        private Int32 m_controlCount;

        public CustomControlFactory(Int32 controlCount)
        {
            m_controls = new List<CustomControl>();
            m_maximumControls = controlCount;
            m_controlCount = 0;
        }

        /// <summary>
        /// Adds a control with the default priority of 0.
        /// </summary>
        public CustomControl AddNewControl(string userID)
        {
            CustomControl control;

            control = this.AddNewControl(userID, 0);
            return control;
        }

        public CustomControl AddNewControl(string userID, Int32 priority)
        {
            CustomControl control = new CustomControl(userID, priority);
            // Controls returns this same list object, so callers see each new control immediately
            // and can also change the list directly.
            m_controls.Add(control);
            m_controlCount++;
            return control;
        }

        public IList<CustomControl> Controls
        {
            get { return m_controls; }
        }
    }
}
