/*
 * Presents a junction's label as a field looked up through a second field. GetValue reads an
 * integer from the id field at the given index, then returns the junction label field's value for
 * that integer. Id, Name, Label, FieldDataType, Category and Notes are all read from the junction
 * label field, and their setters discard what they are given. Both GetValues overloads return
 * null, so values come out only one index at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.DemandControlCenter
{
    public class DemandControlCenterLabelField : IField
    {
        private IField m_idField;
        private IField m_junctionLabelField;
        
        internal DemandControlCenterLabelField(IField idField, IField junctionLabelField)
        {
            m_idField = idField;
            m_junctionLabelField = junctionLabelField;
        }

        public object GetValue(Int32 index)
        {
            // The (int) unboxing cast throws InvalidCastException if the id field yields something
            // other than a boxed int, and NullReferenceException if it yields null. Example: if
            // the id field holds 42 at index 3, GetValue(3) returns the label field's value for
            // 42.
            return JunctionLabelField.GetValue((int)IDField.GetValue(index));
        }

        public System.Collections.IDictionary GetValues(HmIDCollection ids)
        {
            // No bulk lookup is done here, so callers must handle a null dictionary.
            return null;
        }

        public System.Collections.IDictionary GetValues()
        {
            return null;
        }

        public System.Int32 Id
        {
            get
            {
                return m_junctionLabelField.Id;
            }
        }

        public System.String Name
        {
            get 
            {
                return m_junctionLabelField.Name;
            }
        }

        public System.String Label
        {
            get
            {
                return m_junctionLabelField.Label;
            }
            // The assigned value is dropped, so Label keeps reporting the junction label field's
            // own label.
            set
            {}
        }

        public FieldDataType FieldDataType
        {
            get
            {
                return m_junctionLabelField.FieldDataType;
            }
        }

        public string Category
        {
            get
            {
                return m_junctionLabelField.Category;       
            }
            set
            {}
        }

        public System.String Notes
        {
            get
            {
                return m_junctionLabelField.Notes;
            }

            set
            {}
        }

        private IField JunctionLabelField
        {
            get
            {
                return m_junctionLabelField;
            }
        }

        private IField IDField
        {
            get 
            {
                return m_idField;
            }
        }
    }
}
