/*
 * Exposes the domain element type ID of each row in an IModelPublishingElementTypeManager as a
 * grid field. Reads and writes go through the owning manager by row position, while the bulk
 * SetValues operations and the Label setter do nothing. The remaining members return fixed
 * answers: text data type, no unit, no default value, an empty type category and a validater that
 * imposes no choices.
 */
using Syrofen.Domain.DataExchange.IModel.Forms;
using Syrofen.Domain.DataExchange.IModel.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System;

namespace Syrofen.Domain.DataExchange.IModel.Forms.Support
{
    class IModelPublishingElementTypeField : ElementListManagerFieldBase, IAttributeDefinition, ISelectableField
    {
        #region Constructors
        public IModelPublishingElementTypeField(IElementListManager manager)
            : base(manager)
        {
        }
        #endregion

        #region ElementListManagerFieldBase
        /// <summary>
        /// Looks up the element at the given position through the manager, so the position must lie
        /// between zero and the manager's Count minus one.
        /// </summary>
        public override object GetValue(int position)
        {
            return IModelPublishingElementTypeManager.GetDomainElementTypeId(position);
        }

        /// <summary>
        /// The value is unboxed to int, so anything other than a boxed int throws
        /// InvalidCastException.
        /// </summary>
        public void SetValue(int id, object value)
        {
            IModelPublishingElementTypeManager.SetDomainElementTypeId(id, (int)value);
        }
        #endregion

        #region IEditField Members
        public void SetValues(SetValuesOperation operation, object value)
        {
        }

        public void SetValues(SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
        {
        }
        #endregion

        #region IField Members
        public object DefaultValue
        {
            get
            {
                return null;
            }
        }

        public override FieldDataType FieldDataType
        {
            get
            {
                return FieldDataType.Text;
            }
        }

        #endregion

        #region INamable Members

        public override string Name
        {
            get
            {
                return "IModelPublishingElementTypeField";
            }
        }

        #endregion

        #region IEditLabeled Members

        public override string Label
        {
            get
            {
                // The label is fetched from the current TextManager on every read, so it follows
                // the active localized text table.
                return TextManager.Current["IModelPublishingElementTypeLabel"];
            }
            set
            {
            }
        }
        #endregion

        #region ILabeled Members

        public Unit StorageUnit
        {
            get
            {
                return Unit.None;
            }
        }

        #endregion

        #region ISelectableField Members
        public Type Type
        {
            get
            {
                return typeof(string);
            }
        }
        #endregion

        /// <summary>
        /// i-model field validation classing
        /// </summary>
        public string TypeCategory
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// i-model field validation classing
        /// </summary>
        public IChoiceValidater Validater
        {
            get
            {
                return ChoiceValidaterFactory.Current.None();
            }
        }

        /// <summary>
        /// Casts the manager handed to the constructor; a manager of any other type throws
        /// InvalidCastException on the first value access.
        /// </summary>
        private IModelPublishingElementTypeManager IModelPublishingElementTypeManager
        {
            get { return (IModelPublishingElementTypeManager)m_manager; }
        }
    }
}
