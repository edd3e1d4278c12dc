/*
 * Symbology entry that annotates elements of one type, either with a chosen field's value between
 * a prefix and a suffix, or with free-form text that may embed references to several fields. It
 * also holds an offset point, a height multiplier and a box flag. Its ID is tied to an annotation
 * ID, and its per-definition state lives in each SymbologyDefinition's annotation data under that
 * ID, so when ReadElement renumbers the entry it moves that data to the new ID. The same
 * properties feed a text summary, XML storage, copies from another definition, and an edit memento
 * used to apply or revert edits. Schema field renames are carried into the free-form text and its
 * field list.
 */
using System;
using System.Collections;
using Syrofen.Support.Storage;
using Syrofen.Domain;
using Syrofen.Support.Support;
using System.Collections.Generic;
using System.Text;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;

namespace Syrofen.Mapping.Support
{
    public class ElementSymbologyAnnotationDefinition : ElementSymbologyDefinition
    {
        #region Constructors

        /// <summary>
        /// Constructs a new ElementSymbologyAnnotationDefinition that annotates with free-form text by default.
        /// </summary>
        public ElementSymbologyAnnotationDefinition(int id, IElementListManager manager, string defaultLabel, SymbologyDefinitionsManager symbologyDefinitionsManager)
            : base(id, manager, defaultLabel, symbologyDefinitionsManager)
        {
            // The default field is the free-form text field, so IsFreeFormAnnotation is true for a
            // newly built definition.
            IField field = new FreeFormTextField();
            this.FieldName = new GenericFieldNameProperties(field.Name, field.Label, field.FieldDataType);

            m_existingAnnotatedElementIDs = new HmIDCollection();
        }

        #endregion

        #region ToString Methods

        public override string ToString(IDomainProject project)
        {
            // Starts from the base class summary, with an initial capacity of 100 characters.
            StringBuilder builder = new StringBuilder(base.ToString(project), 100);

            IDomainElementManager domainElementManager = project.DomainDataSet.DomainElementManager(ElementTypeID);

            FieldCollection fieldCollection = domainElementManager.SupportedFields();
            fieldCollection.AddRange(domainElementManager.SupportedResultFields());
            
            string fieldName = this.FieldName.Name;
            IField fieldToDisplay = null;

            // Matches by field name across both regular and result fields, stopping at the first
            // hit.
            foreach (IField iField in fieldCollection)
            {
                if (fieldName == iField.Name)
                {
                    fieldToDisplay = iField;
                    break;
                }
            }
            
            // Falls back to the raw field name when no supported field has that name.
            string fieldLabel = fieldToDisplay != null ? fieldToDisplay.Label : fieldName;

            builder.Append(TextManager.Current["FieldNameFieldLabel"]);
            builder.Append(": ");
            builder.AppendLine(fieldLabel);

            // Free-form entries show their text. Field-based entries show the prefix and suffix
            // instead.
            if (this.IsFreeFormAnnotation)
            {
                builder.Append(TextManager.Current["FreeFormTextFieldLabel"]);
                builder.Append(": ");
                builder.AppendLine(FreeFormText);
            }
            else
            {
                builder.Append(TextManager.Current["PrefixFieldLabel"]);
                builder.Append(": ");
                builder.AppendLine(Prefix);

                builder.Append(TextManager.Current["SuffixFieldLabel"]);
                builder.Append(": ");
                builder.AppendLine(Suffix);
            }

            // The offsets are formatted with the numeric formatter of the base link geometry
            // field, so they appear in that field's display unit with its unit label.
            IDomainElementManager manager = project.DomainDataSet.DomainElementManager((int)DomainElementType.BaseLinkElementManager);
            IDomainField domainField = (IDomainField)manager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
            NumericFormatter numericFormatter = project.NumericPresentationManager[domainField.FieldType.NumericFormatterName];

            builder.Append(TextManager.Current["HorizontalOffsetFieldLabel"]);
            builder.Append(": ");
            builder.Append(numericFormatter.StringFromDoubleUnit(this.HorizontalOffset, numericFormatter.DisplayUnit));
            builder.Append(" ");
            builder.AppendLine(numericFormatter.DisplayUnitLabel);

            builder.Append(TextManager.Current["VerticalOffsetFieldLabel"]);
            builder.Append(": ");
            builder.Append(numericFormatter.StringFromDoubleUnit(this.VerticalOffset, numericFormatter.DisplayUnit));
            builder.Append(" ");
            builder.AppendLine(numericFormatter.DisplayUnitLabel);

            builder.Append(TextManager.Current["HeightMultiplierFieldLabel"]);
            builder.Append(": ");
            // The height multiplier is appended unformatted and without a trailing line break, so
            // it ends the summary.
            builder.Append(HeightMultiplier);

            return builder.ToString();
        }

        #endregion

        #region Initialization and Copy Methods

        public override void InitializeFrom(ElementSymbologyChild child)
        {
            // Base state is copied before the type check, so the base part is already updated when
            // the exception is thrown.
            base.InitializeFrom(child);

            if (!(child is ElementSymbologyAnnotationDefinition))
            {
                throw new ArgumentException("The given parameter is not of type ElementSymbologyAnnotationDefinition.");
            }
            ElementSymbologyAnnotationDefinition annotationDefinitionSource = (ElementSymbologyAnnotationDefinition)child;
            // Takes the source's collection of already annotated element IDs.
            m_existingAnnotatedElementIDs = annotationDefinitionSource.ExistingAnnotatedElementIDs;
        }

        /// <summary>
        /// A child of any other type never collides, whatever the base result. Two free-form
        /// entries also need identical text. For field-based entries, prefix and suffix are not
        /// compared, so the base result stands.
        /// </summary>
        public override bool CollidesWith(ElementSymbologyChild child)
        {
            bool elementSymbologyChildCollides = base.CollidesWith(child);

            if (!(child is ElementSymbologyAnnotationDefinition))
            {
                return false;
            }

            ElementSymbologyAnnotationDefinition annotationDefinitionLabel = (ElementSymbologyAnnotationDefinition)child;

            if (IsFreeFormAnnotation)
            {
                elementSymbologyChildCollides = elementSymbologyChildCollides && FreeFormText == annotationDefinitionLabel.FreeFormText;
            }

            return elementSymbologyChildCollides;
        }

        /// <summary>
        /// Valid only if every field in FieldNames is supported by this element type, as a regular
        /// or a result field. A free-form entry with no referenced fields is valid.
        /// </summary>
        public override bool IsValid(IDomainProject project)
        {
            IDomainElementManager domainElementManager = project.DomainDataSet.DomainElementManager(ElementTypeID);

            FieldCollection fields = domainElementManager.SupportedFields();
            FieldCollection resultFields = domainElementManager.SupportedResultFields();

            foreach (FieldNameProperties fieldNameProperties in FieldNames)
            {
                if (!ElementSymbologyDefinition.DoesElementTypeSupportField(fieldNameProperties.Name, fields, resultFields))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region IO Methods

        public override void ReadElement(IStorageReadStream astream, int aiVersion)
        {
            base.ReadElement(astream, aiVersion);
            IStorageXmlReadStream xstream = (IStorageXmlReadStream)astream;

            // Offsets are read into locals and applied after InitialOffset, because
            // HorizontalOffset and VerticalOffset write into the point that InitialOffset
            // replaces. The separate attributes therefore override the point's coordinates.
            double horizontalOffset = astream.ReadDoubleAttribute("HorizontalOffset");
            double verticalOffset   = astream.ReadDoubleAttribute("VerticalOffset");
            this.InitialOffset      = astream.ReadGeometryPointAttribute("InitialOffset");

            this.HorizontalOffset = horizontalOffset;
            this.VerticalOffset   = verticalOffset;
        
            // The setter ignores values of zero or less, so such a stored value leaves the default
            // of 1.
            this.HeightMultiplier  = astream.ReadDoubleAttribute("HeightMultiplier");
            this.Prefix            = astream.ReadStringAttribute("Prefix");
            this.Suffix            = astream.ReadStringAttribute("Suffix");

            int oldAnnotationID = AnnotationID;
            // If the attribute is absent, the current annotation ID is kept and nothing below is
            // moved.
            AnnotationID           = xstream.ReadIntAttribute("AnnotationID", AnnotationID);

            // The constructor keyed the symbology data by the old ID, so on a change each
            // definition's data moves to the new key. Because ID returns the annotation ID, the
            // entry's ID follows too.
            if (AnnotationID != oldAnnotationID)
            {
                int newAnnotationID = AnnotationID;
                SymbologyDefinitionsManager.ForEachSymbologyDefinition(delegate(SymbologyDefinition symbologyDefinition) 
                { 
                    // Fetched before removal so its flags can be copied to the new entry.
                    SymbologyDefinitionAnnotationData symbologyDefinitionAnnotationDataOld = symbologyDefinition.GetAnnotationData(oldAnnotationID);
                    symbologyDefinition.RemoveAnnotationData(oldAnnotationID);

                    // If a definition already has data under the new ID, that data is kept and the
                    // old flags are dropped.
                    if (symbologyDefinition.GetAnnotationData(newAnnotationID) == null)
                    {
                        symbologyDefinition.AddAnnotationData(newAnnotationID);
                        SymbologyDefinitionAnnotationData symbologyAnnotationDataNew = symbologyDefinition.GetAnnotationData(newAnnotationID);

                        symbologyAnnotationDataNew.Active   = symbologyDefinitionAnnotationDataOld.Active;
                        symbologyAnnotationDataNew.Expanded = symbologyDefinitionAnnotationDataOld.Expanded;
                        symbologyAnnotationDataNew.Visible  = symbologyDefinitionAnnotationDataOld.Visible;
                    }
                });
            }

            // The FreeFormText setter strips carriage returns from the stored text.
            this.FreeFormText                           = xstream.ReadStringAttribute("FreeFormText", string.Empty);
            this.IsBoxed                                = xstream.ReadBooleanAttribute("IsBoxed", false);
            // Each referenced field is a child node. The reader steps to a node before each one
            // and once more after the last, but only when the count is positive.
            int countOfFieldNamePropertiesForFreeFormText = xstream.ReadIntAttribute("FreeFormFieldCount", 0);

            if (countOfFieldNamePropertiesForFreeFormText > 0)
            {
                for (int i = 0; i < countOfFieldNamePropertiesForFreeFormText; i++)
                {
                    xstream.NextContentNode();
                    // Duplicates, judged by Equals, are skipped when added.
                    this.AddFieldPropertiesForFreeFormText(FieldNameProperties.ReadFieldNameProperties(astream, aiVersion));
                }
                xstream.NextContentNode();
            }            
        }

        public override void WriteElement(IStorageWriteStream astream)
        {
            base.WriteElement(astream);

            IStorageXmlWriteStream xstream = (IStorageXmlWriteStream)astream;

            // InitialOffset is written alongside the separate offsets, and ReadElement lets the
            // separate values win.
            astream.WriteAttribute("InitialOffset", this.InitialOffset);
            astream.WriteAttribute("HorizontalOffset", this.HorizontalOffset);
            astream.WriteAttribute("VerticalOffset", this.VerticalOffset);
            astream.WriteAttribute("HeightMultiplier", this.HeightMultiplier);
            astream.WriteAttribute("Prefix", this.Prefix);
            astream.WriteAttribute("Suffix", this.Suffix);
            astream.WriteAttribute("AnnotationID", this.AnnotationID);
            astream.WriteAttribute("FreeFormText", this.FreeFormText);
            astream.WriteAttribute("IsBoxed", this.IsBoxed);
            // The count lets ReadElement know how many FreeFormField child elements to step
            // through.
            astream.WriteAttribute("FreeFormFieldCount", m_fieldNamePropertiesForFreeFormText.Count);

            for (int i = 0; i < m_fieldNamePropertiesForFreeFormText.Count; i++)
            {
                xstream.WriteStartElement("FreeFormField");
                ((FieldNameProperties)m_fieldNamePropertiesForFreeFormText[i]).Write(astream);
                xstream.WriteEndElement();
            }
        }

        #endregion

        #region Edit Methods

        public override void CopyProperties(ElementSymbologyDefinition asourceDefinition)
        {
            // The source must be an annotation definition, or the cast throws
            // InvalidCastException.
            ElementSymbologyAnnotationDefinition annotationDefinition = (ElementSymbologyAnnotationDefinition)asourceDefinition;
            this.Label = annotationDefinition.Label;
            this.FieldName = annotationDefinition.FieldName;
            this.Prefix = annotationDefinition.Prefix;
            this.Suffix = annotationDefinition.Suffix;
            this.SelectionSet = annotationDefinition.SelectionSet;
            this.SelectedElementIDs = annotationDefinition.SelectedElementIDs;
            this.HorizontalOffset = annotationDefinition.HorizontalOffset;
            this.VerticalOffset = annotationDefinition.VerticalOffset;
            this.HeightMultiplier = annotationDefinition.HeightMultiplier;
            this.Index = annotationDefinition.Index;
            this.FreeFormText = annotationDefinition.FreeFormText;
            this.IsBoxed = annotationDefinition.IsBoxed;

            // A shallow clone, so the two lists can change independently but share their
            // FieldNameProperties items.
            m_fieldNamePropertiesForFreeFormText = (ArrayList)annotationDefinition.m_fieldNamePropertiesForFreeFormText.Clone();

            //BaseClass Copy
            this.Active = annotationDefinition.Active;
            this.AnnotationID = annotationDefinition.AnnotationID;
            this.ElementTypeID = annotationDefinition.ElementTypeID;
            this.Expanded = annotationDefinition.Expanded;
            this.FieldName = annotationDefinition.FieldName;
            this.ParentElementID = annotationDefinition.ParentElementID;
            this.ParentElementType = annotationDefinition.ParentElementType;
            this.Visible = annotationDefinition.Visible;
        }

        /// <summary>
        /// Captures only the values the edit covers. ID, selection and the Active, Visible and
        /// Expanded flags are not part of the memento.
        /// </summary>
        public void InitializeEditMemento(ElementSymbologyAnnotationDefinitionEditMemento memento)
        {
            memento.Label = this.Label;
            memento.FieldName = this.FieldName;
            memento.Prefix = this.Prefix;
            memento.Suffix = this.Suffix;
            memento.HorizontalOffset = this.HorizontalOffset;
            memento.VerticalOffset = this.VerticalOffset;
            memento.HeightMultiplier = this.HeightMultiplier;
            memento.FreeFormText = this.FreeFormText;
            memento.IsBoxed = this.IsBoxed;
            memento.FieldNamePropertiesForFreeFormText = (ArrayList)this.m_fieldNamePropertiesForFreeFormText.Clone();
        }

        /// <summary>
        /// The field list is cloned again, so the memento can be applied more than once without
        /// sharing a list with this entry.
        /// </summary>
        public void InitializeFromEditMemento(ElementSymbologyAnnotationDefinitionEditMemento memento)
        {
            this.Label = memento.Label;
            this.FieldName = memento.FieldName;
            this.Prefix = memento.Prefix;
            this.Suffix = memento.Suffix;
            this.HorizontalOffset = memento.HorizontalOffset;
            this.VerticalOffset = memento.VerticalOffset;
            this.HeightMultiplier = memento.HeightMultiplier;
            this.FreeFormText = memento.FreeFormText;
            this.IsBoxed = memento.IsBoxed;
            m_fieldNamePropertiesForFreeFormText = (ArrayList)memento.FieldNamePropertiesForFreeFormText.Clone();
        }

        #endregion

        #region Symbology Definition Data Methods

        /// <summary>
        /// Uses ID, which here is the annotation ID.
        /// </summary>
        public override SymbologyDefinitionDataBase RemoveFromSymbologyDefinition(SymbologyDefinition symDef)
        {
            return symDef.RemoveAnnotationData(ID);
        }

        public override SymbologyDefinitionDataBase GetSymbologyDefinitionData(SymbologyDefinition symbologyDefinition, int id)
        {
            // A null definition, such as when no definition is active, yields null instead of
            // throwing.
            if (symbologyDefinition == null) { return null; }
            return symbologyDefinition.GetAnnotationData(id);
        }

        public override void SetSymbologyDefinitionData(SymbologyDefinition symbologyDefinition, SymbologyDefinitionDataBase data)
        {
            // The data must be annotation data, or the cast throws InvalidCastException.
            symbologyDefinition.SetAnnotationData(ID, (SymbologyDefinitionAnnotationData)data);
        }

        #endregion

        #region Field Update Methods

        /// <summary>
        /// For free-form entries, each referenced field whose schema update reports a Change has
        /// its enclosed token replaced in the text. For example, a rename from A to B replaces A's
        /// enclosed form with B's. The list entry becomes generic properties with the new name, an
        /// empty label and the old data type. Other update types leave the field untouched, and the
        /// base class is not consulted.
        /// </summary>
        public override void UpdatedPersistedFieldInformation(IDataSourceSchemaUpdateResults schemaUpdateResults)
        {
            if (IsFreeFormAnnotation)
            {
                for (int i = 0; i < m_fieldNamePropertiesForFreeFormText.Count; i++)
                {
                    FieldNameProperties fieldNameProperties = (FieldNameProperties)m_fieldNamePropertiesForFreeFormText[i];
                    IUpdatedFieldInformation fieldUpdateResults = schemaUpdateResults.GetUpdatedDomainFieldInformation(ElementTypeID, fieldNameProperties.Name);

                    if (fieldUpdateResults.FieldUpdateType == FieldUpdateTypeEnum.Change)
                    {
                        string enclosedFieldNameProperties  = FreeFormFieldFormatter.EnclosedFreeFormTextForField(fieldNameProperties.Name);
                        string enclosedNewFieldName         = FreeFormFieldFormatter.EnclosedFreeFormTextForField(fieldUpdateResults.NewFieldName);

                        m_freeFormText = m_freeFormText.Replace(enclosedFieldNameProperties, enclosedNewFieldName);

                        m_fieldNamePropertiesForFreeFormText[i] = new GenericFieldNameProperties(fieldUpdateResults.NewFieldName, string.Empty, fieldNameProperties.FieldDataType);
                    }
                }
                return;
            }

            base.UpdatedPersistedFieldInformation(schemaUpdateResults);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// HorizontalOffset and VerticalOffset are the X and Y of this point, so replacing it
        /// replaces both.
        /// </summary>
        public GeometryPoint InitialOffset
        {
            get
            {
                return m_initialOffset;
            }
            set 
            {
                m_initialOffset = value;
            }
        }

        public double HorizontalOffset
        {
            get
            {
                return m_initialOffset.X;
            }
            set
            {
                m_initialOffset.X = value;
            }
        }

        public double VerticalOffset
        {
            get
            {
                return m_initialOffset.Y;
            }
            set
            {
                m_initialOffset.Y = value;
            }
        }

        /// <summary>
        /// Values of zero or less, and NaN, fail the test and are ignored, so setting -2 keeps the
        /// previous multiplier.
        /// </summary>
        public double HeightMultiplier
        {
            get
            {
                return m_heightMultiplier;
            }
            set
            {
                if (value > 0)
                {
                    m_heightMultiplier = value;
                }
            }
        }

        public string Prefix
        {
            get
            {
                return m_prefix;
            }
            set
            {
                m_prefix = value;
            }
        }

        public string Suffix
        {
            get
            {
                return m_suffix;
            }
            set
            {
                m_suffix = value;
            }
        }

		/// <summary>
		/// The private setter means only this class changes the annotation ID, in ReadElement and
		/// CopyProperties.
		/// </summary>
		public int AnnotationID
		{
			get
			{
				return m_annotationID;
			}
            private set
            {
                m_annotationID = value;
            }
		}

        /// <summary>
        /// m_useAnnotationIdForId is only ever true, so ID returns the annotation ID. The setter
        /// updates both values so they stay equal until the annotation ID is changed alone.
        /// </summary>
        public override int ID
        {
            get
            {
                return m_useAnnotationIdForId ? m_annotationID : base.ID;
            }
            protected set
            {
                base.ID = value;
                m_annotationID = value;
            }
        }

        public string FreeFormText
        {
            get
            {
                return m_freeFormText;
            }
            set
            {
                // Stores text with line feeds only, so "a\r\nb" becomes "a\nb". A null value
                // throws.
                m_freeFormText = value.Replace("\r", string.Empty);
            }
        }

        public string FreeFormTextWithReturns
        {
            get
            {
                // Expands each line feed back to a CRLF pair, so "a\nb" becomes "a\r\nb".
                return FreeFormText.Replace("\n", "\r\n");
            }
            set
            {
                FreeFormText = value;
            }
        }

        public bool IsBoxed
        {
            get
            {
                return m_isBoxed;
            }
            set
            {
                m_isBoxed = value;
            } 
        }

        public void AddFieldPropertiesForFreeFormText(FieldNameProperties fieldProperties)
        {
            // Contains compares with Equals, so an equal entry already in the list is not added
            // twice.
            if (!m_fieldNamePropertiesForFreeFormText.Contains(fieldProperties))
            {
                m_fieldNamePropertiesForFreeFormText.Add(fieldProperties);
            }
        }

        public void ClearFieldPropertiesForFreeFormText()
        {
            m_fieldNamePropertiesForFreeFormText.Clear();
        }

        /// <summary>
        /// Free-form entries return their referenced fields, which may be none. Field-based entries
        /// return a single-element array with the chosen field.
        /// </summary>
        public FieldNameProperties[] FieldNames
        {
            get
            {
                if (this.IsFreeFormAnnotation)
                {
                    return (FieldNameProperties[])m_fieldNamePropertiesForFreeFormText.ToArray(typeof(FieldNameProperties));
                }
                else
                {
                    return new FieldNameProperties[] { FieldName };
                }
            }
        }

        public HmIDCollection ExistingAnnotatedElementIDs
        {
            get
            {
                return m_existingAnnotatedElementIDs;
            }
        }
        #endregion

        #region Private/Protected Member Variables

        private int m_annotationID;

        /// <summary>
        /// Starts at 0,0, and the offset properties write straight into this point.
        /// </summary>
        private GeometryPoint m_initialOffset = new GeometryPoint(0,0);
        private double m_heightMultiplier = 1;

        private string m_prefix = string.Empty;
        private string m_suffix = string.Empty;
        private bool m_isBoxed;

        private HmIDCollection m_existingAnnotatedElementIDs;

        /// <summary>
        /// Fields referenced inside the free-form text, kept without duplicates by
        /// AddFieldPropertiesForFreeFormText.
        /// </summary>
        private ArrayList m_fieldNamePropertiesForFreeFormText = new ArrayList();
        private string m_freeFormText = string.Empty;

        /// <summary>
        /// Assigned only here, so ID always follows the annotation ID.
        /// </summary>
        private bool m_useAnnotationIdForId = true;

        #endregion

        #region Support

        /// <summary>
        /// Called from the base constructor before the symbology data is added, so the annotation
        /// ID, and with it ID, already equals the constructor id when the data is keyed.
        /// </summary>
        protected override void FixupIDIfNecessary(int id)
        {
            base.FixupIDIfNecessary(id);

            m_annotationID = id;
        }

        protected override void AddSymbologyDefinitionDataToSymbologyDefinition(SymbologyDefinition symbologyDefinition)
        {
            symbologyDefinition.AddAnnotationData(ID);
        }

        #endregion

        #region FreeFormAnnotationMethods

        public bool HasNewLineCharacters
        {
            // Carriage returns are stripped on set, so searching for a line feed finds every line
            // break. Field-based entries always report false.
            get { return this.IsFreeFormAnnotation && FreeFormText.IndexOf("\n") >= 0; }
        }

        public bool IsFreeFormAnnotation
        {
            // Free-form mode depends only on the chosen field name matching the free-form text
            // field's name.
            get { return FieldName.Name == FreeFormTextField.FreeFormTextFieldName; }
        }
        #endregion FreeFormAnnotationMethods
    }
}
