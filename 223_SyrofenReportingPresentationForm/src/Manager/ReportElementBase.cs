/*
 * Provides the shared machinery for report elements: a parent link, a child section list, lazily
 * built field metadata and a section display name. A concrete subclass supplies its section type,
 * its field collection, its copy and its context-dependent name. The base builds the Attributes
 * collection on first access and, from it, a name-keyed lookup used by Field. The NewField helpers
 * create attribute models bound to this element under a given name, with localized label, notes
 * and category keys, and the numeric variants also carry a storage unit. Section names fall back
 * to a localized default when no domain project is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using DisconnectedAttributeDefinition=Syrofen.Framework.Manager.DisconnectedAttributeDefinition;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Support.Storage;
using Syrofen.Reporting.Presentation.Forms.Manager;

namespace Syrofen.Reporting.Presentation.Forms.Manager
{
    public abstract class ReportElementBase : IReportElement, INamable 
    {
        public abstract SectionType SectionType { get; }

        protected abstract FieldCollection InitializeAttributes();
        protected abstract IReportElement NewCopy();
        protected abstract String GetSectionName();

        public ReportElementBase(IReportElement parent, IDomainProject domainProject) 
        {
            Parent = parent;
            Sections = new List<IReportDefinitionSectionElement>();
            Expanded = true;
            DomainProject = domainProject;
        }

        #region IElement Implementatoin
        public IReportElement Duplicate() 
        {
            return NewCopy();
        }

        FieldCollection m_fields;
        public FieldCollection Attributes 
        { 
            get 
            {
                // Built once on first read; later reads return the same cached collection.
                if (m_fields == null)
                    m_fields = InitializeAttributes();

                return m_fields;
            }
        }

        IDictionary<String,IField> m_fieldMap;

        public IField Field(String field) 
        {
            IField returnField = null;
            // Returns null when no field has that name; the default Dictionary comparer makes the
            // lookup case-sensitive.
            FieldMap.TryGetValue(field, out returnField);
            return returnField; 
        }

        protected IDictionary<String, IField> InitializeFieldMap() 
        {
            IDictionary<String, IField> fieldMap = new Dictionary<String, IField>(Attributes.Count);
            for (int i = 0; i < Attributes.Count; i++) 
            {
                // Dictionary.Add throws if two attributes share a name, so field names within one
                // element must be unique.
                fieldMap.Add(Attributes[i].Name, Attributes[i]);
            }

            return fieldMap;
        }
        #endregion

        #region IReportDefinitionSectionElement Implementation
        public IList<IReportDefinitionSectionElement> Sections { get; private set; }

        public String SectionName
        {
            get
            {
                // Without a domain project there is no context to describe, so the localized
                // default for the section type is used instead of the subclass's name.
                if (DomainProject == null)
                    return DefaultSectionName;

                return GetSectionName();
            }
            // Assignments are discarded; the name is always computed.
            set
            {
            }
        }

        string INamable.Name
        {
            get { return SectionName; }
        }

        public IReportElement Parent { get; private set; }
        
        public bool Expanded { get; set; }

        #endregion IReportDefinitionSectionElement Implementation

        /// <summary>
        /// Section Name Attribute
        /// </summary>
        protected IField NewSectionNameField()
        {
            // Unlike the NewField helpers, this field is placed under the general category text,
            // with an empty default value.
            return new ObjectAttributeModel
            (
                new DisconnectedAttributeDefinition
                (
                    "SectionName", typeof(String), String.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
                    "SectionNameLabel", TextManager.Current["GeneralCategory"], "SectionNameNotes", String.Empty
                ),
                this,
                "SectionName"
            );
        }

        protected IField NewField(String name, String notesKey, Type dataType, object defaultValue)
        {
            // The label key is derived from the name, so a field named "Title" looks up
            // "TitleLabel".
            return NewField(name, name + "Label", notesKey, dataType, defaultValue);
        }

        protected IField NewField(String name,
                                  string labelKey,
                                  String notesKey,
                                  Type dataType, 
                                  object defaultValue)
        {
            return new ObjectAttributeModel
                       (
                            new DisconnectedAttributeDefinition
                            (
                                name, dataType, String.Empty, 
                                Unit.None, ChoiceValidaterFactory.Current.None(), 
                                labelKey, TextManager.Current["AttributeCategory"], 
                                notesKey, defaultValue
                            ),
                            this, 
                            name
                       );
        }

        protected IField NewField(String name, 
                                  String notesKey, 
                                  String typeCategory, 
                                  Unit storageUnit, 
                                  double defaultValue)
        {
            return NewField(name, name + "Label", notesKey, typeCategory, storageUnit, defaultValue);
        }

        protected IField NewField(String name,
                                  string labelKey,
                                  String notesKey, 
                                  String typeCategory,
                                  Unit storageUnit, 
                                  double defaultValue)
        {
            // The double overloads use the unitized model and pass the type category and storage
            // unit through, whereas the other overloads pass an empty category and Unit.None.
            return new UnitizedObjectAttributeModel
                       (
                            new DisconnectedAttributeDefinition
                            (
                                name, typeof(double), typeCategory, 
                                storageUnit, ChoiceValidaterFactory.Current.None(), 
                                labelKey, TextManager.Current["AttributeCategory"], 
                                notesKey, defaultValue
                            ),
                            this, 
                            name
                       );
        }

        protected string GetSectionNameWithParameters(string sectionName, string context)
        {
            // With a non-empty context the localized pattern combines the section name and the
            // context; with a null or empty context the given sectionName is ignored and the
            // type's default name is returned.
            if (String.IsNullOrEmpty(context) == false)
                return TextManager.Current["SectionNameWithContext", sectionName, context];

            return DefaultSectionName;
        }

        protected IDomainDataSet DomainDataSet
        {
            // Requires a non-null DomainProject; unlike SectionName there is no fallback here.
            get { return this.DomainProject.DomainDataSet; }
        } 
        protected IDomainProject DomainProject { get; private set; }
        protected String DefaultSectionName
        {
            // The text key is the section type name plus "NodeLabel", so SectionType.SectionTitle
            // looks up "SectionTitleNodeLabel".
            get { return TextManager.Current[this.SectionType.ToString() + "NodeLabel"]; }
        }
        /// <summary>
        /// Built lazily on first use from Attributes, which it forces to initialize as well.
        /// </summary>
        protected IDictionary<String,IField> FieldMap { get { if (m_fieldMap == null) m_fieldMap = InitializeFieldMap(); return m_fieldMap; } }
    }
}
