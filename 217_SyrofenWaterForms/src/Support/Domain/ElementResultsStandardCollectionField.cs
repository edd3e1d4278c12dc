/*
 * Column wrapper with no interfaces beyond the base class, used for plain fields and for result
 * fields that are neither unitized nor enumerated.
 */
using System.Data;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Domain
{
    public class ElementResultsStandardCollectionField : ElementResultsCollectionFieldBase
    {
        #region constructors
        public ElementResultsStandardCollectionField(DataTable parentTable, IField field, int columnWidth)
            : base(parentTable, field, columnWidth)
        {}
        #endregion
    }
}
