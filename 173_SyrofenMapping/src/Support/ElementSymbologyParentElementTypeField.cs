/*
 * Exposes the parent element type of each child symbology element as a read-only integer list
 * field. The field reads it from the element at the given position in the manager.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.Mapping.Support
{
    public class ElementSymbologyParentElementTypeField : ElementListManagerFieldBase
    {
        #region IField implementation

        public override FieldDataType FieldDataType
        {
            get { return FieldDataType.Integer; }
        }

        public override string Name
        {
            get { return "ParentElementType"; }
        }

        public override object GetValue(int position)
        {
            object elem = Manager.ElementAt(position);
            // The cast requires every element in the manager to be an ElementSymbologyChild, and
            // any other type throws InvalidCastException.
            return ((ElementSymbologyChild)elem).ParentElementType;
        }
        #endregion IField implementation

        public ElementSymbologyParentElementTypeField(IElementListManager manager) : base(manager)
		{}
    }
}
