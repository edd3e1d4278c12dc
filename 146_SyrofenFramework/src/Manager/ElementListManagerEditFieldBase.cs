/*
 * Adds the editing members of IEditField to the read-only field base. Subclasses must supply
 * SetValue and DefaultValue, and SetValues throws NotImplementedException unless a subclass
 * overrides it.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{
    public abstract class ElementListManagerEditFieldBase : ElementListManagerFieldBase, IEditField
    {
        public ElementListManagerEditFieldBase(IElementListManager manager)
            : base(manager)
        {

        }
        #region IEditField Members

        public virtual void SetValues(SetValuesOperation operation, object value)
        {
            throw new NotImplementedException("To be overriden by subclass");
        }

        public abstract void SetValue(int id, object value);

        public abstract object DefaultValue
        {
            get;
        }

        #endregion
    }
}
