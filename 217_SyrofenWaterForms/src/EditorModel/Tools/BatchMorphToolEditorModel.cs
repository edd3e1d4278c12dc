/*
 * Builds the editor for a BatchMorphToolSingleElement with two fields. One is a boolean for
 * including inactive elements; the other is an integer target element type picked from a list
 * given to the constructor. Both fields read and write the element properties of the same names.
 */
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.Tools
{
    public class BatchMorphToolEditorModel : SingleElementEditorModelBase
    {
        #region Initialization / Disposing Members
        /// <summary>
        /// The node type list is kept by reference and returned as the choices for every field and
        /// id.
        /// </summary>
        public BatchMorphToolEditorModel(BatchMorphToolSingleElement aoElement, IList nodeTypesList)
            : base("BatchMorphToolEditorModel", aoElement)
        {
            m_nodeTypesList = nodeTypesList;
        }
        #endregion


        #region Choices
        public IList GetElementTypes(IFieldDefinition aifd, int aintId)
        {
            return m_nodeTypesList;
        }
        #endregion

        #region Virtual Members
        protected override string[] ElementProperties
        {
            get
            {
                return new string[]
                           {
                               "IncludeInactiveElements",
                               "TargetElementType"
                           };
            }
        }
        protected override void InitializeFieldDefinitions()
        {

            // Clearing first means repeated calls rebuild the two definitions instead of appending
            // copies.
            FieldDefinitions.Clear();
            IField field = new ObjectAttributeModel(
                IncludeInactiveElementsAttributeDefinition(),
                this.Element, "IncludeInactiveElements");

            this.FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field));

            field = new ObjectAttributeModel(
                TargetElementTypeAttributeDefinition(),
                this.Element, "TargetElementType");

            // The target type is a choice field whose choices come from GetElementTypes, using the
            // entries' "Value" and "Key" members.
            FieldDefinitions.Add(
                ChoiceFieldDefinitionFactory.New(
                field.Name, this, field, GetElementTypes, true, "Value", "Key"));
        }
        #endregion


        #region Private Members
        private IAttributeDefinition IncludeInactiveElementsAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("IncludeInactiveElements", typeof(bool));
        }
        private IAttributeDefinition TargetElementTypeAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("TargetElementType", typeof(int));
        }
        #endregion

        #region IDataMembers
        private IList m_nodeTypesList;
        #endregion
    }
}
