/*
 * Lets a list-based manager hold embedded DGN model entries and edit them. Each entry has a label
 * and a model name, but the manager exposes only the label as a field. That one-field collection
 * is built on the first SupportedFields call and then reused. New elements are created without
 * looking at any arguments, and SetDefaultValues does nothing.
 */
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.File.DGN
{
    public class DGNEmbeddedModelElement
    {
        public DGNEmbeddedModelElement()
        {
            // The model name starts as an empty string rather than null. Label is not set here and
            // stays null until it is assigned.
            DGNModelName = string.Empty;
        }

        public string Label { get; set; }

        public string DGNModelName { get; set; }
    }

    public class DGNEmbeddedModelElementManager : ObjectListManagerBase
    {
        #region Fields

        /// <summary>
        /// Stays null until SupportedFields first runs. From then on the same collection is
        /// returned on every call.
        /// </summary>
        private FieldCollection m_fields;

        #endregion
        #region Construction

        public DGNEmbeddedModelElementManager()
        {
        }
        #endregion
        #region Methods

        public override FieldCollection SupportedFields()
        {
            if (m_fields == null)
            {
                m_fields = new FieldCollection();

                // The only field registered is Label, so DGNModelName cannot be edited through
                // this manager's field collection.
                IAttributeDefinition nameDef = new DisconnectedAttributeDefinition("Label", typeof(string));
                IField name = new ObjectListAttributeModel(nameDef, this, "Label");
                m_fields.Add(name);
            }
            return m_fields;
        }

        public override System.Type ElementType
        {
            get { return typeof(DGNEmbeddedModelElement); }
        }

        /// <summary>
        /// The constructor arguments are ignored. Every new element starts with an empty model name
        /// and a null label.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            return new DGNEmbeddedModelElement();
        }

        protected override void SetDefaultValues(int aiPosition)
        {
        }

        #endregion
    }
}
