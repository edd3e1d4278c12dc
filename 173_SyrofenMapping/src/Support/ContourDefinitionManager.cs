/*
 * Keeps the ordered list of contour definitions, creating each entry through NewElement with the
 * shared domain-data-set delegate and giving new entries a label not yet used by any other entry.
 * Write stores the list as a Count attribute followed by one child element per entry, and Read
 * rebuilds it by adding entries and letting each one read its own child. When a data source schema
 * changes, UpdatedPersistedFieldInformation looks up each entry's field name in the update results
 * for every domain element type. A lazily built field collection describes the editable attributes
 * with their types, units and defaults.
 */
namespace Syrofen.Mapping.Support
{
    using System;
    using Syrofen.Domain;
    using Syrofen.Framework.Manager;
    using Syrofen.Framework.Support;
    using Syrofen.Support.Storage;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;
    using System.Globalization;

    /// <summary>
    /// ContourDefinitionManager - This class is the manager for all ContourDefinition
    /// objects.
    /// </summary>
    public class ContourDefinitionManager : SelectableObjectListManagerBase, IStorageAtom, IStorageElement
    {
        /// <summary>
        /// Built on the first SupportedFields call and reused afterwards; it stays null until then.
        /// </summary>
        private FieldCollection m_fields;
        /// <summary>
        /// Handed to every ContourDefinition that NewElement creates, so each entry reaches the
        /// domain data set through the same delegate.
        /// </summary>
        private GetIDomainDataSetDelegate m_domainDataSetDelegate;

        // METHODS
        // Constructor
        public ContourDefinitionManager(GetIDomainDataSetDelegate domainDataSetDelegate)
        {
            m_domainDataSetDelegate = domainDataSetDelegate;
        }

        public override Type ElementType
        {
            get { return typeof(ContourDefinition); }
        }

        /// <summary>
        /// Fixed storage identifier for this atom; it is returned as a constant, not computed.
        /// </summary>
        public int Id
        {
            get { return 24; }
        }

        /// <summary>
        /// Storage format version of this list; Read forwards the version it is given to each
        /// entry's own Read.
        /// </summary>
        public int Version
        {
            get { return 1; }
        }

        /// <summary>
        /// Returns false, so the stored contours are not marked for deferred reading.
        /// </summary>
        public bool LazyRead
        {
            get
            {
                return false;
            }
        }

        public string Name
        {
            get { return "Contours"; }
        }

        /// <summary>
        /// Linear scan in list order that returns the first entry whose ContourID matches, so a
        /// duplicate ID after it is never reached.
        /// </summary>
        public ContourDefinition getContourDefinition(int contourID)
        {
            System.Collections.IList elements = Elements();

            foreach(ContourDefinition contourDefinition in elements)
            {
                if(contourDefinition.ContourID == contourID)
                {
                    return contourDefinition;
                }
            }

            // Null when no entry has the ID, including when the list is empty; callers must check
            // for it.
            return null;
        }    
    
        public void UpdatedPersistedFieldInformation(IDomainDataSet domainDataSet, IDataSourceSchemaUpdateResults schemaUpdateResults)
        {
            // Fetched once and reused for every contour, since the inner loop queries each element
            // type for each entry.
            DomainElementTypeCollection domainElementTypes = domainDataSet.DomainDataSetType().DomainElementTypes(false);
            // Collects the list positions of entries whose field changed data type; the same
            // position is added once per matching element type.
            HmIDCollection invalidatedContourIndexes = new HmIDCollection();

            for (int i = 0; i < Elements().Count; i++ )
            {
                ContourDefinition contourDefinition = (ContourDefinition)Elements()[i];
                bool didInvalidate = false;
                bool didUpdateValues = false;
                
                // The same field name is checked against every domain element type, so one contour
                // can receive several updates within a single pass of the outer loop.
                for (int j = 0; j < domainElementTypes.Count; j++)
                {
                    // Lookup is keyed by element type ID and the contour's FieldName; a null
                    // result means that type reported no update for this field.
                    IUpdatedFieldInformation updatedFieldInfo = schemaUpdateResults.GetUpdatedDomainFieldInformation(domainElementTypes[j].Id, contourDefinition.FieldName);

                    if (updatedFieldInfo != null)
                    {
                        switch (updatedFieldInfo.FieldUpdateType)
                        {
                        // A plain field change keeps the definition and reinitializes its contour
                        // field from the update information.
                        case FieldUpdateTypeEnum.Change:
                            contourDefinition.InitializeContourField(updatedFieldInfo);
                            didUpdateValues = true;
                            break;
                        // A data type change is not applied to the definition here; only its
                        // position is recorded in invalidatedContourIndexes.
                        case FieldUpdateTypeEnum.DataTypeChange:
                            // ...invalidate contour definition..
                            invalidatedContourIndexes.Add(i);
                            didInvalidate = true;
                            break;
                        default:
                            break;
                        }
                    }
                }

                // Scanning moves on after an entry that was refreshed or recorded, so later
                // entries are also visited in this call.
                if (didInvalidate || didUpdateValues)
                {
                    continue;
                }                
            }
        }

        public override FieldCollection SupportedFields()
        {
            // The collection is built on first request, so later calls return the same instance.
            if (m_fields == null)
            {
                InitializeFieldCollection();
            }

            return Fields;
        }

        public void SwapElements(int pos1, int pos2)
        {
            object temp;
            // Holds the first element while its slot is overwritten; both positions must be valid
            // indexes or the list indexer throws.
            temp = Elements()[pos1];
            Elements()[pos1] = Elements()[pos2];
            Elements()[pos2] = temp;
        }

        public void PostRead()
        {
        }

        /// <summary>
        /// Writes self to storage stream.
        /// </summary>
        /// <param name="astream">Write stream</param>
        public void Write(IStorageWriteStream astream)
        {
            // The cast requires an XML write stream; any other stream type throws
            // InvalidCastException.
            IStorageXmlWriteStream stream = (IStorageXmlWriteStream)astream;
            System.Collections.IList list = Elements();

            // The count comes first so Read knows how many child elements to consume; with zero
            // entries only this attribute is written.
            stream.WriteAttribute("Count", Count);

            for (int i = 0; i < Count; i++)
            {
                // Each entry's Name becomes its element tag, and the entry writes its own content
                // between the start and end tags.
                stream.WriteStartElement(((INamable)list[i]).Name);
                ((IStorageAtom)list[i]).Write(astream);
                stream.WriteEndElement();
            }
        }

        /// <summary>
        /// Reads the supplied stream and loads it into self.
        /// </summary>
        /// <param name="astream">Read Stream</param>
        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream stream = (IStorageXmlReadStream)astream;
            // A missing Count attribute reads as 0, leaving the list unchanged.
            int count = stream.ReadIntAttribute("Count", 0);

            if (count > 0)
            {
                // Moves from the list element onto its first child, only when there is at least
                // one child to read.
                stream.NextContentNode();
            }

            for (int i = 0; i < count; i++)
            {
                // Add appends a fresh entry, and the entry at position i then loads its stored
                // values from the current node.
                Add();
                ((IStorageAtom)Elements()[i]).Read(astream, aiVersion);

                // Advances past the node just read so the next iteration starts on the following
                // entry.
                stream.NextContentNode();
            }
        }

        public void ResetDefaults()
        {
            // Deletes from the last index down so the indexes still to be deleted do not shift;
            // for a count of 3 it removes positions 2, 1, 0.
            for (int i = Count - 1; i >= 0; i--)
            {
                Delete(i);
            }
        }

        public void InitializeContourFields()
        {
            // Calls the parameterless InitializeContourField on every entry in list order.
            for (int i = 0; i < Elements().Count; i++ )
            {
                ((ContourDefinition)Elements()[i]).InitializeContourField();
            }
        }

        #region Implementation Methods

        // Allows us to control interaction with Manager
        protected override object NewElement(object[] aarrayArgs)
        {
            // Only three argument shapes are accepted; any other length, such as 2, throws before
            // anything is built.
            if (aarrayArgs.Length != 0 && aarrayArgs.Length != 1 && aarrayArgs.Length != 14)
            {
                throw (new System.InvalidOperationException("Parameters must have 0, 1, or 14 items."));
            }
            else if (aarrayArgs.Length == 0)
            {
                // No arguments builds a definition from the delegate alone.
                return new ContourDefinition(DomainDataSetDelegate);
            }
            else if (aarrayArgs.Length == 1)
            {
                // A single argument must be a ContourSelectionSetSpecialValues; any other type
                // fails the cast with InvalidCastException.
                return new ContourDefinition(
                    DomainDataSetDelegate, 
                    (ContourSelectionSetSpecialValues)aarrayArgs[0]);
            }
            else
            {
                // Fourteen arguments map by position onto the full constructor, and each slot must
                // hold exactly the cast type: a string, a field, an int, four doubles, two colors,
                // a bool, an int, a color type and two doubles.
                return new ContourDefinition(
                    DomainDataSetDelegate,
                    (string)aarrayArgs[0],
                    (IDomainField)aarrayArgs[1],
                    (int)aarrayArgs[2],
                    (double)aarrayArgs[3],
                    (double)aarrayArgs[4],
                    (double)aarrayArgs[5],
                    (double)aarrayArgs[6],
                    (DrawingColor)aarrayArgs[7],
                    (DrawingColor)aarrayArgs[8],
                    (bool)aarrayArgs[9],
                    (int)aarrayArgs[10],
                    (ContourDefinition.ContourColorType)aarrayArgs[11],
                    (double)aarrayArgs[12],
                    (double)aarrayArgs[13]);
            }
        }

        /// <summary>
        /// Sets the default values for a newly created ContourDefinition.
        /// </summary>
        /// <param name="aiPosition">aiPosition of the ContourDefinition to set the
        /// default values for.</param>
        protected override void SetDefaultValues(int aiPosition)
        {
            ((ContourDefinition)Elements()[aiPosition]).Label = FindNextLabel();
        }

        /// <summary>
        /// Accessor for the FieldCollection.
        /// </summary>
        protected FieldCollection Fields
        {
            get { return m_fields; }
        }

        protected GetIDomainDataSetDelegate DomainDataSetDelegate
        {
            get
            {
                return m_domainDataSetDelegate;
            }
        }

        private string FindNextLabel()
        {
            // The localized base text for new contours; the numbered suffix is added by
            // NewElementLabel.
            string name = TextManager.Current["NewContourDefinition", new string[0]];

            return NewElementLabel(name, this);
        }

        private string NewElementLabel(string typeName, IObjectListManager manager)
        {
            // Appends " - " to the base text, so with base text B the first candidate label is "B
            // - 1".
            return CalcNextUntitledName(manager, typeName + " - ");
        }

        private bool DoesNameExist(IObjectListManager aManager, string aName, System.Collections.IList elements)
        {
            bool rValue = false;

            // Compares labels with ordinal, case-sensitive string equality and stops at the first
            // match; an empty list always yields false.
            for (int i = 0; i < elements.Count; i++)
            {
                ContourDefinition cd = (ContourDefinition)elements[i];
                
                if (cd.Label == aName)
                {
                    rValue = true;
                    break;
                }
            }

            return rValue;
        }

        private string CalcNextUntitledName(IObjectListManager aManager, string aStartName)
        {
            // Numbering starts at 1 and counts up until a free label is found; digits are
            // formatted with the invariant culture so the label does not vary with locale.
            int iIndex = 1;
            string sName = aStartName + iIndex.ToString(CultureInfo.InvariantCulture);

            System.Collections.IList elements = aManager.Elements();

            // With "B - 1" and "B - 2" already in use, the loop tries 2 and then 3 and returns "B
            // - 3"; gaps are reused, so if only "B - 2" exists the result is "B - 1".
            while (DoesNameExist(aManager, sName, elements))
            {
                sName = aStartName + (++iIndex).ToString(CultureInfo.InvariantCulture);
            }

            return sName;
        }

        #endregion

        #region Attribute Definition Methods

        /// <summary>
        /// Initializes the FieldCollection.
        /// </summary>
        protected virtual void InitializeFieldCollection()
        {
            // Each attribute model binds its definition to this manager under the property name
            // given, which is how list attributes are read and written per element.
            m_fields = new FieldCollection(12);

            Fields.Add(new ObjectListAttributeModel(NewLabelAttributeDefinition(), this, "Label"));
            Fields.Add(new ObjectListAttributeModel(NewContourSelectionSetAttributeDefinition(), this, "ContourSelectionSet"));
            Fields.Add(new ObjectListAttributeModel(NewMaximumAttributeDefinition(), this, "Maximum"));
            Fields.Add(new ObjectListAttributeModel(NewMinimumAttributeDefinition(), this, "Minimum"));
            Fields.Add(new ObjectListAttributeModel(NewIncrementAttributeDefinition(), this, "Increment"));
            Fields.Add(new ObjectListAttributeModel(NewIndexIncrementAttributeDefinition(), this, "IndexIncrement"));
            Fields.Add(new ObjectListAttributeModel(NewSmoothContoursAttributeDefinition(), this, "SmoothContours"));
            Fields.Add(new ObjectListAttributeModel(NewColorAttributeDefinition(), this, "Color"));
            Fields.Add(new ObjectListAttributeModel(NewIndexColorAttributeDefinition(), this, "IndexColor"));
            Fields.Add(new ObjectListAttributeModel(NewVisibleAttributeDefinition(), this, "Visible"));
            Fields.Add(new ObjectListAttributeModel(NewContourFieldIndexAttributeDefinition(), this, "ContourFieldIndex"));
            Fields.Add(new ObjectListAttributeModel(NewLineWeightAttributeDefinition(), this, "LineWeight"));
            Fields.Add(new ObjectListAttributeModel(NewLabelHeightMultiplierAttributeDefinition(), this, "LabelHeightMultiplier"));
        }

        private IAttributeDefinition NewLabelAttributeDefinition()
        {
            // The label attribute is a plain string with no unit, formatter or choice validation,
            // defaulting to an empty string.
            return new DisconnectedAttributeDefinition("Label", typeof(string), String.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
                "ContourDefinitionLabel", String.Empty, null, String.Empty);
        }

        private IAttributeDefinition NewContourFieldIndexAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("ContourFieldIndex", typeof(int), String.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "ContourDefinitionContourFieldIndex", String.Empty, null, 0);
        }

        private IAttributeDefinition NewContourSelectionSetAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("ContourSelectionSet", typeof(int), String.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), 
                "ContourDefinitionContourSelectionSet", String.Empty, null, 0);
        }

        private IAttributeDefinition NewMaximumAttributeDefinition()
        {
            // Maximum, Minimum, Increment and IndexIncrement share the same shape: a double
            // measured in feet, formatted with the Mapping1_000 formatter, and defaulting to 0.
            IAttributeDefinition rValue = new DisconnectedAttributeDefinition("Maximum", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Mapping1_000), Unit.Feet, ChoiceValidaterFactory.Current.None(), "ContourDefinitionMaximum", String.Empty, null, (double)0);
            return rValue;
        }

        private IAttributeDefinition NewMinimumAttributeDefinition()
        {
            IAttributeDefinition rValue = new DisconnectedAttributeDefinition("Minimum", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Mapping1_000), Unit.Feet, ChoiceValidaterFactory.Current.None(), "ContourDefinitionMinimum", string.Empty, null, (double)0);
            return rValue;
        }

        private IAttributeDefinition NewIncrementAttributeDefinition()
        {
            IAttributeDefinition rValue = new DisconnectedAttributeDefinition("Increment", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Mapping1_000), Unit.Feet, ChoiceValidaterFactory.Current.None(), "ContourDefinitionIncrement", string.Empty, null, (double)0);
            return rValue;
        }

        private IAttributeDefinition NewIndexIncrementAttributeDefinition()
        {
            IAttributeDefinition rValue = new DisconnectedAttributeDefinition("IndexIncrement", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Mapping1_000), Unit.Feet, ChoiceValidaterFactory.Current.None(), "ContourDefinitionIndexIncrement", string.Empty, null, (double)0);
            return rValue;
        }

        private IAttributeDefinition NewSmoothContoursAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("SmoothContours", typeof(bool), String.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), 
                "ContourDefinitionSmoothContours", String.Empty, null, false);
        }

        private IAttributeDefinition NewColorAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("Color", typeof(int), String.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "ContourDefinitionColor", string.Empty, null, 0);
        }

        private IAttributeDefinition NewIndexColorAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("IndexColor", typeof(int), String.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "ContourDefinitionIndexColor", string.Empty, null, 0);
        }

        private IAttributeDefinition NewVisibleAttributeDefinition()
        {
            // Visible defaults to true while SmoothContours defaults to false; both are plain
            // booleans with no unit or formatter.
            return new DisconnectedAttributeDefinition("Visible", typeof(bool), String.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), 
                "ContourDefinitionVisible", String.Empty, null, true);
        }

        private IAttributeDefinition NewLineWeightAttributeDefinition()
        {
            // LineWeight and LabelHeightMultiplier are unitless doubles formatted with Basic0_0,
            // and both default to 1.
            return new DisconnectedAttributeDefinition("LineWeight", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Basic0_0), Unit.UnitlessUnit, ChoiceValidaterFactory.Current.None(), 
                "ContourDefinitionLineWeight", String.Empty, null, (double)1);
        }

        private IAttributeDefinition NewLabelHeightMultiplierAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("LabelHeightMultiplier", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Basic0_0), Unit.UnitlessUnit, ChoiceValidaterFactory.Current.None(), "ContourDefinitionLabelHeightMultiplier", String.Empty, null, (double)1);
        }

        #endregion
    }
}
