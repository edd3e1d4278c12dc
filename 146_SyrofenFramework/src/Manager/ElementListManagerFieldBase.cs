/*
 * Base for read-only fields that read one value per element of an IElementListManager. Subclasses
 * supply Name, FieldDataType and GetValue. The text shown to users is looked up in TextManager
 * under keys built from Name, and both GetValues overloads collect GetValue results into a
 * Hashtable.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{
    public abstract class ElementListManagerFieldBase : IField
    {
        public ElementListManagerFieldBase(IElementListManager manager)
        {
            m_manager = manager;
        }
        #region IField Members

        public virtual System.Collections.IDictionary GetValues()
        {
            // Keys are positions 0..Count-1, not element IDs; with three elements the table holds
            // the keys 0, 1 and 2.
            System.Collections.IDictionary values = new System.Collections.Hashtable(m_manager.Count);
            for (int i = 0; i < m_manager.Count; i++)
            {
                values.Add(i, this.GetValue(i));
            }
            return values;
        }

        public virtual System.Collections.IDictionary GetValues(HmIDCollection ids)
        {
            // Keys are the given ids, and each id is passed to GetValue; a repeated id makes
            // Hashtable.Add throw ArgumentException.
            System.Collections.IDictionary values = new System.Collections.Hashtable(ids.Count);
            for (int i = 0; i < ids.Count; i++)
            {
                values.Add(ids[i], this.GetValue(ids[i]));
            }
            return values;
        }

        public virtual int Id
        {
            get { return 0; }
        }

        public abstract string Name
        {
            get;
        }

        /// <summary>
        /// Looks up Name + "FieldLabel", e.g. "SizeFieldLabel" for a field named Size. This setter
        /// always throws InvalidOperationException, as do the setters of Notes and Category.
        /// </summary>
        public virtual string Label
        {
            get
            {
                return TextManager.Current[this.Name + "FieldLabel"];
            }
            set
            {
                throw new System.InvalidOperationException("Invalid Operation");
            }
        }

        public virtual string Notes
        {
            get
            {
                return TextManager.Current[this.Name + "FieldNotes"];
            }
            set
            {
                throw new System.InvalidOperationException("Invalid Operation");
            }
        }

        public virtual string Category
        {
            get
            {
                return TextManager.Current[this.Name + "FieldCategory"];
            }
            set
            {
                throw new System.InvalidOperationException("Invalid Operation");
            }
        }

        public abstract object GetValue(int position);

        public abstract FieldDataType FieldDataType
        {
            get;
        }

        #endregion

        #region Properties

        protected IElementListManager Manager
        {
            get { return m_manager; }
        }
        #endregion

        #region Private vars

        protected IElementListManager m_manager;
        #endregion
    }
}
