/*
 * Holds the state every background layer shares: label, notes, visibility, active flag, parent id
 * and index. Each is a plain get/set property with no validation.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Domain
{
    public abstract class BackgroundLayerBase : IBackgoundLayer, IEditLabeled
    {
        #region Fields
        private string m_label;
        private string m_notes;
        /// <summary>
        /// Layers start visible and active; Visible and Active are virtual so subclasses can react
        /// when they change.
        /// </summary>
        private bool m_visible = true;
        private bool m_active = true;
        /// <summary>
        /// -1 is the default parent; the folder manager resolves id -1 to its root folder.
        /// </summary>
        private int m_parentID = -1;
        private int m_index;

        #endregion

        public string Label
        {
            get { return m_label; }
            set { m_label = value; }
        }

        public string Notes
        {
            get { return m_notes; }
            set { m_notes = value; }
        }

        public virtual bool Visible
        {
            get { return m_visible; }
            set { m_visible = value; }
        }

        public virtual bool Active
        {
            get { return m_active; }
            set { m_active = value; }
        }

        public int ParentID
        {
            get { return m_parentID; }
            set { m_parentID = value; }
        }

        public int Index
        {
            get { return m_index; }
            set { m_index = value; }
        }

    }
}
