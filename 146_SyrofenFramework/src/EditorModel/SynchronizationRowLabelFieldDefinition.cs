/*
 * Serves the first column of the synchronization detail list. It is a read-only text field whose
 * value at each position is the row label stored at that index of the list it was given. The list
 * is held by reference, so its creator sets both the label order and the number of labels. A
 * position outside the list throws from the list's indexer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;


namespace Syrofen.Framework.EditorModel
{
    public class SynchronizationRowLabelFieldDefinition : Syrofen.Framework.Adapting.IFieldDefinition, Syrofen.Support.Support.ILabeled, Syrofen.Support.Support.INamable, Syrofen.Framework.Adapting.IPositioningFieldDefinition, Syrofen.Framework.Adapting.IFieldDefinitionEx
    {
        #region Construction

        /// <summary>
        /// Creates a read-only field definition that returns the given row labels by position.
        /// </summary>
        /// <param name="alistRowLabels">The row labels, one per position.</param>
        public SynchronizationRowLabelFieldDefinition(IList alistRowLabels)
        {
            // Keeps the caller's list reference, so later changes to that list show through.
            m_listRowLabels = alistRowLabels;
        }

        #endregion

        #region IFieldDefinition Implementation

        public IChoiceFieldDefinition AsChoiceFieldDefinition()
        {
            return null;
        }

        public string Notes
        {
            get { return string.Empty; }
        }

        public Syrofen.Framework.Support.CommandItemCollection ExtraEditCommands
        {
            get { return new Syrofen.Framework.Support.CommandItemCollection(); }
        }

        public object DefaultValue
        {
            get { return string.Empty; }
        }

        public Syrofen.Support.Support.FieldDataType FieldDataType
        {
            get { return FieldDataType.Text; }
        }

        public string Category
        {
            get { return string.Empty; }
        }

        public string Label
        {
            // Localized through the text table, using the Name string as the key.
            get { return TextManager.Current[Name]; }
        }

        public string Name
        {
            get { return @"SynchronizationRowLabel"; }
        }

        public string ValidateAt(int aiPosition, object aobject)
        {
            return null;
        }

        public void SetValueAt(int aiPosition, object aobject)
        {
            // Always throws. Callers are expected to check GetReadOnlyAt first, which reports true
            // for every position.
            throw new global::System.InvalidOperationException("SetValueAt invalid operation.");
        }

        public bool GetReadOnlyAt(int aiPosition)
        {
            return true;
        }

        public object GetValueAt(int aiPosition)
        {
            return RowLabelAt(aiPosition);
        }

        #endregion

        #region Private Helper Methods

        /// <summary>
        /// Casts the entry to string, so a non-string entry throws InvalidCastException and a null
        /// entry yields null.
        /// </summary>
        private string RowLabelAt(int aintIndex)
        {
            return (string)RowLabels[aintIndex];
        }

        #endregion

        #region Private Properties

        private IList RowLabels
        {
            get { return m_listRowLabels; }
        }

        #endregion

        #region Variables

        private IList m_listRowLabels;

        #endregion
    }
}
