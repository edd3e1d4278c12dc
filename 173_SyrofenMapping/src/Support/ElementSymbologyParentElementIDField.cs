/*
 * Exposes the parent element ID of each child symbology element as a read-only integer list field.
 * The field fetches the element at the given position from its manager.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.Mapping.Support
{
    public class ElementSymbologyParentElementIDField : ElementListManagerFieldBase
    {
        #region IField implementation

        public override FieldDataType FieldDataType
        {
            get { return FieldDataType.Integer; }
        }

        public override string Name
        {
            get { return "ParentElementID"; }
        }

        public override object GetValue(int position)
        {
            object elem = Manager.ElementAt(position);
            // The cast requires every element in the manager to be an ElementSymbologyChild, and
            // any other type throws InvalidCastException.
            return ((ElementSymbologyChild)elem).ParentElementID;
        }
        #endregion IField implementation

        public ElementSymbologyParentElementIDField(IElementListManager manager)
            : base(manager)
		{}
    }
}
