/*
 * Exposes the Index of each child symbology element as a read-only integer list field named
 * "Index". The field looks up the element by position through its manager.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.Mapping.Support
{
    public class ElementSymbologyIndexField : ElementListManagerFieldBase
    {
        #region IField implementation

        public override FieldDataType FieldDataType
        {
            get { return FieldDataType.Integer; }
        }

        public override string Name
        {
            get { return "Index"; }
        }

        public override object GetValue(int position)
        {
            object elem = Manager.ElementAt(position);
            // The cast throws InvalidCastException if the manager holds anything other than an
            // ElementSymbologyChild at this position.
            return ((ElementSymbologyChild)elem).Index;
        }
        #endregion IField implementation

        public ElementSymbologyIndexField(IElementListManager manager)
            : base(manager)
        { }
    }
}
