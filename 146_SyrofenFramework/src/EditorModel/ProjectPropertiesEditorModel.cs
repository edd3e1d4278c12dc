/*
 * Builds the editable fields of a single project-properties element. The fields are Title,
 * Engineer, Company, Date and Notes. Each field is made in three layers: a
 * DisconnectedAttributeDefinition with a value type, Unit.None and a lowercase key; an
 * ObjectAttributeModel that binds that definition to Element under the field's name; and a
 * FieldDefinition owned by this model, which is added to FieldDefinitions. ElementProperties
 * returns the same five names in the same order as the fields are added.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using System;

namespace Syrofen.Framework.EditorModel
{
    public class ProjectPropertiesEditorModel : SingleElementEditorModelBase
    {
        /// <summary>
        /// The model's name is fixed to the class name, and the project options are passed on to
        /// the base class.
        /// </summary>
        public ProjectPropertiesEditorModel(IProjectOptions projectoptions)
            : base("ProjectPropertiesEditorModel", projectoptions)
        {

        }

        /// <summary>
        /// The three locals are reused for every field, so each block overwrites the previous
        /// values only after they have been added to FieldDefinitions. The name titleField is kept
        /// even though it holds each field in turn.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IAttributeDefinition attributeDefinition;
            IField titleField;
            FieldDefinition titleFieldDefinition;
            // The final argument is an empty string for the text fields.
            attributeDefinition = new DisconnectedAttributeDefinition("Title", typeof (string), null, Syrofen.Support.Units.Unit.None,
                                                                      null, "title", null, null, "");
            titleField = new ObjectAttributeModel(attributeDefinition, Element, "Title");
            titleFieldDefinition = FieldDefinition.NewFieldDefinition(this, titleField);
            FieldDefinitions.Add(titleFieldDefinition);

            attributeDefinition = new DisconnectedAttributeDefinition("Engineer", typeof(string), null, Syrofen.Support.Units.Unit.None,
                                                                null, "engineer", null, null, "");
            titleField = new ObjectAttributeModel(attributeDefinition, Element, "Engineer");
            titleFieldDefinition = FieldDefinition.NewFieldDefinition(this, titleField);
            FieldDefinitions.Add(titleFieldDefinition);

            attributeDefinition = new DisconnectedAttributeDefinition("Company", typeof(string), null, Syrofen.Support.Units.Unit.None,
                                                                null, "company", null, null, "");
            titleField = new ObjectAttributeModel(attributeDefinition, Element, "Company");
            titleFieldDefinition = FieldDefinition.NewFieldDefinition(this, titleField);
            FieldDefinitions.Add(titleFieldDefinition);

            // Date is the only field that is not a string. Its final argument is DateTime.Now,
            // read at the moment this method runs, not when the value is later shown.
            attributeDefinition = new DisconnectedAttributeDefinition("Date", typeof(DateTime), null, Syrofen.Support.Units.Unit.None,
                                                                null, "date", null, null, DateTime.Now);
            titleField = new ObjectAttributeModel(attributeDefinition, Element, "Date");
            titleFieldDefinition = FieldDefinition.NewFieldDefinition(this, titleField);
            FieldDefinitions.Add(titleFieldDefinition);

            attributeDefinition = new DisconnectedAttributeDefinition("Notes", typeof(string), null, Syrofen.Support.Units.Unit.None,
                                                                null, "notes", null, null, "");
            titleField = new ObjectAttributeModel(attributeDefinition, Element, "Notes");
            titleFieldDefinition = FieldDefinition.NewFieldDefinition(this, titleField);
            FieldDefinitions.Add(titleFieldDefinition);
        }

        /// <summary>
        /// A new array is built on each get. Adding a field here without a matching block in
        /// InitializeFieldDefinitions, or the reverse, makes the two lists disagree.
        /// </summary>
        protected override string[] ElementProperties
        {
            get { return new[] { "Title", "Engineer", "Company", "Date", "Notes" }; }
        }
    }
}
