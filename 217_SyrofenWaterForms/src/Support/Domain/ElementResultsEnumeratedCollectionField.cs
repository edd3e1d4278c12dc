/*
 * Column wrapper for enumerated fields that are not results. Values go through the base
 * row-to-element translation, and the enumerated members come from the wrapped field.
 */
using System.Data;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Domain
{
    public class ElementResultsEnumeratedCollectionField : ElementResultsCollectionFieldBase, IEnumeratedField
    {
        #region constructors
        public ElementResultsEnumeratedCollectionField(DataTable parentTable, IField field, int columnWidth)
            : base(parentTable, field, columnWidth)
        {}
        #endregion

        #region IEnumeratedField Members

        public IEnumeratedMember[] GetEnumeratedMembers()
        {
            // The cast throws InvalidCastException if the wrapped field does not implement
            // IEnumeratedField.
            return ((IEnumeratedField)Field).GetEnumeratedMembers();
        }

        #endregion
    }
}
