/*
 * Exposes one named property of the elements held by an element list manager as an editable field,
 * reading and writing that property through reflection. The constructor stores the property name
 * and data type. GetValue and SetValue ask the manager for the element at a position and act on
 * the public property whose name equals Name. DefaultValue comes from the type library for the
 * stored data type.
 */
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.LoadBuilder.Domain
{
    public class LoadBuildMethodFieldAccessor : ElementListManagerEditFieldBase
    {
        public LoadBuildMethodFieldAccessor(string propertyName, FieldDataType fieldDataType,
            IElementListManager manager)
            : base(manager)
        {
            this.propertyName = propertyName;
            this.fieldDataType = fieldDataType;
        }

        #region IField Members

        public override object GetValue(int position)
        {
            IElementListManagerElement elementAt = Manager.ElementAt(position);
            // The property is looked up on the element's runtime type each call; if that type has
            // no public property called Name, GetProperty returns null and the GetValue call
            // throws.
            return elementAt.GetType().GetProperty(Name).GetValue(elementAt, new object[0]);
        }

        public override string Name
        {
            get { return propertyName; }
        }

        public override FieldDataType FieldDataType
        {
            get { return fieldDataType; }
        }

        #endregion

        public override void SetValue(int position, object value)
        {
            IElementListManagerElement elementAt = Manager.ElementAt(position);
            // The value must be assignable to the property's type, otherwise the reflection call
            // throws ArgumentException; nothing is converted here.
            elementAt.GetType().GetProperty(Name).SetValue(elementAt, value, new object[0]);
        }

        public override object DefaultValue
        {
            get { return TypeLibrary.DefaultValueFor(FieldDataType); }
        }

        #region Private data

        private string propertyName;
        private FieldDataType fieldDataType;

        #endregion
    }
}
