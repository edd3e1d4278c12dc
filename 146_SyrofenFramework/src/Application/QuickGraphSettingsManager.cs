/*
 * Manages a list of QuickGraphSettings objects through ObjectListManagerBase and offers a single
 * supported field, SelectedField of type QuickGraphCommonField.
 */
namespace Syrofen.Framework.Application
{
    using Syrofen.Support.Storage;
    using Syrofen.Support.Support;
    using Syrofen.Support.Library;
    using Syrofen.Framework.Manager;
    using System;

    public class QuickGraphSettingsManager : ObjectListManagerBase
    {
        private FieldCollection m_fieldCollection;

        public QuickGraphSettingsManager()
        {
            InitializeFields();
        }

        #region Overrides of ObjectListManagerBase

        public override Type ElementType
        {
            get { return typeof(QuickGraphSettings); }
        }

        /// <summary>
        /// The first argument must be a boxed int element type id; any other type, or an empty
        /// array, throws.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            return new QuickGraphSettings((int)aarrayArgs[0]);
         
        }

        /// <summary>
        /// Builds the field list once, at construction; SupportedFields returns this same
        /// collection on every call.
        /// </summary>
        private void InitializeFields()
        {
            IAttributeDefinition definition =
                new DisconnectedAttributeDefinition("SelectedField", typeof(QuickGraphCommonField));
            IField field = new ObjectListAttributeModel(definition, this, "SelectedField");
            m_fieldCollection = new FieldCollection();
            m_fieldCollection.Add(field);
        }

        /// <summary>
        /// No defaults are applied to new items; the QuickGraphSettings constructor already fills
        /// them.
        /// </summary>
        protected override void SetDefaultValues(int aiPosition)
        {
        }

        public override FieldCollection SupportedFields()
        {
            return m_fieldCollection;
        }

        private FieldCollection FieldCollection
        {
            get
            {
                return m_fieldCollection;
            }
            set
            {
                m_fieldCollection = value;
            }
        }

        #endregion
    }
}
