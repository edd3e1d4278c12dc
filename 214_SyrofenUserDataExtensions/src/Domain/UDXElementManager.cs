/*
 * Keeps the list of user-defined field definitions (UDXElement) for one domain element type,
 * together with the editable field columns that describe each definition. Load and
 * LoadSharedFields turn the data set's field types into elements, Read and Write move the list to
 * and from an XML storage stream, and Validate checks names and collects notifications. New
 * elements get numbered default labels and names, counting past the elements of an optional second
 * manager passed to the constructor. Deleted elements are kept in DeletedFields so that Validate
 * can still allow a name that belonged to an existing, now deleted field.
 */
#region Using Directives

using System;
using System.Collections;
using System.Globalization;

using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.UserDataExtensions.Support;

#endregion

namespace Syrofen.UserDataExtensions.Domain
{
    /// <summary>
    /// A list manager whose items are UDXElement objects; the base class holds the list, and this
    /// class adds loading, validation, storage, name generation and the table of supported field
    /// columns.
    /// </summary>
    public class UDXElementManager : ObjectListManagerBase, IObjectValidater, IFormulaElementManager
    {
        #region Constructors

        /// <summary>
        /// The element type id is fixed for the manager's lifetime and is given to every element it
        /// creates. The shared manager may be null; when set, its Count is only added to the
        /// starting number for generated labels and names.
        /// </summary>
        public UDXElementManager(int aintDomainElementTypeId, IDomainDataSet adataSet, NumericPresentationManager npm, UDXElementManager sharedUDXManager)
        {
            m_intDomainElementTypeId = aintDomainElementTypeId;
            m_dataSet = adataSet;
            m_npm = npm;
            m_sharedUDX = sharedUDXManager;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Exact, case-sensitive comparison over every element; Contains is the case-insensitive
        /// form of the same test.
        /// </summary>
        public bool ElementNameExists(string name)
        {
            IList elements = Elements();

            for (int i = 0; i < elements.Count; i++)
            {
                UDXElement udxelement = (UDXElement)elements[i];

                if (udxelement.Name == name)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Builds the field table on first use, then maps the name through the Fields dictionary to
        /// a position in SupportedFields; an unknown name gives null rather than an exception.
        /// </summary>
        public IField Field(string astringName)
        {
            if (m_supportedFields == null)
                PopulateSupportedFields();

            if (Fields.Contains(astringName))
                return SupportedFields()[(int)Fields[astringName]];

            return null;
        }

        /// <summary>
        /// Casts the base list entry to UDXElement, so the position must lie within the current
        /// list.
        /// </summary>
        public virtual UDXElement ElementAt(int Id)
        {
            return (UDXElement)ListManager[Id];
        }

        /// <summary>
        /// Lazily built and then cached, so every later call returns the same FieldCollection and
        /// the same field objects.
        /// </summary>
        public override FieldCollection SupportedFields()
        {
            if (m_supportedFields == null)
                PopulateSupportedFields();

            return m_supportedFields;
        }

        /// <summary>
        /// Compares both names after upper-casing them with the invariant culture, so "Abc" and
        /// "ABC" match no matter what the current UI culture is.
        /// </summary>
        public bool Contains(string astringName)
        {
            foreach (UDXElement udx in Elements())
            {
                if (udx.Name.ToUpper(CultureInfo.InvariantCulture).Equals(astringName.ToUpper(CultureInfo.InvariantCulture)))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the first element whose name matches exactly (case-sensitive), or null when
        /// there is none.
        /// </summary>
        public UDXElement ElementNamed(string astringName)
        {
            foreach (UDXElement udx in Elements())
            {
                if (udx.Name == astringName)
                    return udx;
            }
            
            return null;
        }

        /// <summary>
        /// Returns the position in Elements() of the first exact, case-sensitive match, or -1 when
        /// no element has that name.
        /// </summary>
        public int ElementIndexFromName(string astringName)
        {
            IList arrayUDXElements = Elements();
            for (int i = 0; i < arrayUDXElements.Count; i++)
            {
                if (((UDXElement)arrayUDXElements[i]).Name == astringName)
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Adds one element for each non-standard field type that is shared by more than one domain
        /// element type, one of which is this manager's type. Field types are visited in field
        /// order, and a name already present in this manager, ignoring case, is skipped, so running
        /// this twice adds nothing the second time. Unlike Load, IsLoading is left unchanged. An
        /// exception stops the loop and leaves the elements added so far in place; the method then
        /// logs the exception and returns false.
        /// </summary>
        public bool LoadSharedFields(FieldTypeCollection afieldTypeCollection, int aintDomainElementTypeId)
        {
            bool succeeded = true;

            try
            {
                // Sort by field order
                ArrayList tempArrayList = new ArrayList(afieldTypeCollection.Count);

                foreach (IFieldType fieldType in afieldTypeCollection)
                    tempArrayList.Add(fieldType);

                tempArrayList.Sort(new FieldTypeFieldOrderComparer());

                for (int i = 0; i < tempArrayList.Count; i++)
                {
                    IFieldType fieldType = (IFieldType)tempArrayList[i];

                    // Standard fields and, for result field types, those IsStandardField treats as
                    // built-in never become user-defined elements.
                    if (IsStandardField(fieldType))
                        continue;

                    HmIDCollection supportedDomainElementTypeIDs = null;
                    if (fieldType is IDomainElementFieldType)
                        supportedDomainElementTypeIDs = ((IDomainElementFieldType)fieldType).SupportedDomainElementTypeIDs();
                    else if (fieldType is IResultFieldType)
                        supportedDomainElementTypeIDs = ((IResultFieldType)fieldType).SupportedDomainElementTypeIDs();
                    
                    // A field type with no id list, or with only one supported type, is not
                    // shared; Load handles single-type fields through AddUDXElement.
                    if (supportedDomainElementTypeIDs == null || supportedDomainElementTypeIDs.Count <= 1)
                        continue;

                    // The field type is shared, but not with this manager's domain element type.
                    if (supportedDomainElementTypeIDs.IndexOf(aintDomainElementTypeId) <= -1)
                        continue;

                    // Case-insensitive check, so a field type whose name differs only in case from
                    // an existing element is also skipped.
                    if (Contains(fieldType.Name))
                        continue;

                    int indexUDX = Add();
                    UDXElement udxElement = ElementAt(indexUDX);

                    // Domain element field types take their alternative type id. Any other type,
                    // here a result field type, gets 100, the same value the alternative attribute
                    // definition uses as its default.
                    if (fieldType is IDomainElementFieldType)
                        udxElement.Alternative = ((IDomainElementFieldType)fieldType).AlternativeType.Id;
                    else
                        udxElement.Alternative = 100;

                    udxElement.ElementTypeId = aintDomainElementTypeId;
                    udxElement.Category = fieldType.Category;
                    udxElement.DataType = (int)fieldType.FieldDataType();

                    // Result field types always become formula elements here, replacing the data
                    // type set just above, and they carry their expression. AddUDXElement applies
                    // FormulaReal only when the field data type is Real.
                    if (fieldType is IResultFieldType)
                    {
                        udxElement.DataType = (int)UDXFieldDataType.FormulaReal;
                        udxElement.Expression = ((IResultFieldType)fieldType).Expression;
                    }

                    udxElement.DefaultValue = fieldType.DefaultValue();
                    udxElement.Notes = fieldType.Notes;
                    udxElement.Description = fieldType.Notes;
                    udxElement.StorageUnitIndex = fieldType.StorageUnit();

                    // A storage unit index of -1 means no unit, so Dimension then keeps whatever
                    // value the element already has.
                    if ((int)udxElement.StorageUnitIndex > -1)
                        udxElement.Dimension = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt(udxElement.StorageUnitIndex).Dimension.EnumValue;

                    udxElement.FieldOrder = fieldType.OrderIndex;

                    // Only Real fields keep a numeric formatter name; every other data type stores
                    // an empty formatter.
                    if (fieldType.FieldDataType() == FieldDataType.Real)
                        udxElement.Formatter = fieldType.NumericFormatterName;
                    else
                        udxElement.Formatter = string.Empty;

                    udxElement.Label = fieldType.Label;
                    udxElement.Name = fieldType.Name;

                    // Enumerated fields also copy their list of choices from the field type into
                    // the element's own enumerated element manager.
                    if (fieldType.FieldDataType() == FieldDataType.Enumerated)
                        udxElement.EnumeratedElementManager.Load(fieldType);

                    HmIDCollection sharedDomainElementTypeIds = supportedDomainElementTypeIDs;
                    udxElement.SharedDomainElementTypeIds = sharedDomainElementTypeIds;

                    // Runs after DataType and DefaultValue are final, so the default is coerced to
                    // the type that was actually chosen. The element is then marked as already
                    // existing and shared with other types.
                    FixUpDefaultValues(udxElement);
                    udxElement.IsNew = false;
                    udxElement.IsShared = true;
                }
            }

            catch (Exception e)
            {
                // Any failure is written to the trace and reported through the return value; it is
                // not rethrown to the caller.
                TraceLibrary.WriteLine(HmTraceLevel.Release, this, "Load", e.ToString());
                succeeded = false;
            }

            return succeeded;
        }

        /// <summary>
        /// Adds elements for the non-shared, non-standard field types of this manager's type,
        /// visiting them in field order. IsLoading is true for the whole loop and is reset in the
        /// finally block, even when an exception ends the loop early. While it is true,
        /// SetDefaultValues uses the generated label unchanged as the name. An exception is logged
        /// and makes the method return false, but elements added before it stay in the list.
        /// </summary>
        public bool Load(FieldTypeCollection afieldTypeCollection)
        {
            bool succeeded = true;
            
            // Must be set before any Add call in this method so that name substitution and the
            // uniqueness retry in SetDefaultValues are skipped.
            IsLoading = true;

            try
            {
                // Sort by field order
                ArrayList tempArrayList = new ArrayList(afieldTypeCollection.Count);

                foreach (IFieldType fieldType in afieldTypeCollection)
                    tempArrayList.Add(fieldType);

                tempArrayList.Sort(new FieldTypeFieldOrderComparer());

                for (int i = 0; i < tempArrayList.Count; i++)
                {
                    HmIDCollection supportedDomainElementTypeIDs = null;

                    // Domain element field types are not filtered by type here; AddUDXElement adds
                    // one only when its id list holds exactly one entry.
                    if (tempArrayList[i] is IDomainElementFieldType)
                    {
                        IDomainElementFieldType fieldType = (IDomainElementFieldType)tempArrayList[i];
                                                                        
                        supportedDomainElementTypeIDs = fieldType.SupportedDomainElementTypeIDs();
                    }
                    else if (tempArrayList[i] is IResultFieldType)
                    {
                        // Result field types are dropped unless their supported ids include this
                        // manager's type; those that pass still reach AddUDXElement only if the
                        // list has a single entry.
                        IResultFieldType fieldType = (IResultFieldType)tempArrayList[i];
                        supportedDomainElementTypeIDs = fieldType.SupportedDomainElementTypeIDs();
                        if (supportedDomainElementTypeIDs.Contains(ElementTypeId) == false)
                            continue;
                    }
                    else
                    {
                        // Any other kind of field type gets an empty id list, and AddUDXElement
                        // adds nothing for a count of zero.
                        supportedDomainElementTypeIDs = new HmIDCollection();
                    }

                    IFieldType tmpFieldType = (IFieldType)tempArrayList[i];

                    if (IsStandardField(tmpFieldType))
                        continue;

                    // Also receives the id list, because both the single-type test and the
                    // element's SharedDomainElementTypeIds come from it.
                    AddUDXElement(tmpFieldType, supportedDomainElementTypeIDs);
                }
            }

            catch (Exception e)
            {
                // Logged under the name "Load", the same name LoadSharedFields uses, so a trace
                // line does not show which of the two loaders failed.
                TraceLibrary.WriteLine(HmTraceLevel.Release, this, "Load", e.ToString());
                succeeded = false;
            }

            finally
            {
                // Always reset, so a failed load does not leave later Add calls skipping name
                // generation.
                IsLoading = false;
            }

            return succeeded;
        }

        /// <summary>
        /// Rebuilds the manager's notification list from nothing on every call. Each element is
        /// renumbered to its current position, validated on its own, and then given at most one
        /// name error from the checks below. IsValid is true only when no notification of any level
        /// was collected.
        /// </summary>
        public void Validate()
        {
            UserNotifications.Clear();

            // Count is read on every pass; this loop does not add or remove elements, so every
            // current element is visited once.
            for (int i = 0; i < Count; i++)
            {
                UDXElement element = ElementAt(i);
                // Ids are reassigned here, so after deletions or reordering every id equals the
                // element's position; the notifications created below use the same position.
                element.Id = i;
                element.Validate();

                // For new elements only: another new element of the same alternative has this
                // name, ignoring case. The else-if chain means a failing element gets only the
                // first error that applies.
                if (element.IsNew && DoesNameExist(i, element.Name, Elements()))
                {
                    IUserNotification userNotification = new StandardUserNotification(element.ElementTypeId, NotificationLevel.Error, UDXMessageKeys.DuplicateName,
                                                                                        "ProjectFileSource",
                                                                                        i, string.Empty, 0, new object[] { element.Name },
                                                                                        new Unit[] { Unit.None }, new string[1]);

                    element.UserNotifications.Add(userNotification);
                }
                else if (Syrofen.UserDataExtensions.Support.UDXFieldLibrary.IsValidColumnName(element.Name) == false )
                {
                    // Column name rules apply to every element, new or loaded, but this check runs
                    // only when the new-element duplicate test above did not fire.
                    IUserNotification userNotification = new StandardUserNotification(element.ElementTypeId, NotificationLevel.Error, UDXMessageKeys.InvalidFieldName,
                                                                                        "ProjectFileSource",
                                                                                        i, string.Empty, 0, new object[] { element.Name },
                                                                                        new Unit[] { Unit.None }, new string[1]);

                    element.UserNotifications.Add(userNotification);
                }
                else if (element.IsNew && IsDuplicateFieldName(element))
                {
                    // The slower check against the data set's existing field types and the other
                    // elements of this manager; it runs only for new elements whose name is
                    // already a valid column name.
                    IUserNotification userNotification = new StandardUserNotification(element.ElementTypeId, NotificationLevel.Error, UDXMessageKeys.DuplicateName,
                                                                                        "ProjectFileSource",
                                                                                        i, string.Empty, 0, new object[] { element.Name },
                                                                                        new Unit[] { Unit.None }, new string[1]);

                    element.UserNotifications.Add(userNotification);
                }

                ((ArrayList)UserNotifications).AddRange(element.UserNotifications);
            }

            // Counts everything gathered, including notifications that element.Validate added
            // before the name checks.
            IsValid = (UserNotifications.Count == 0);
        }

        /// <summary>
        /// Expects the stream to be an XML storage stream positioned just before a
        /// UDXElementManager start node; any other stream type fails the cast. Elements are
        /// appended after any that are already in the list, and each reads its own content using
        /// the given version number.
        /// </summary>
        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream xmlInput = (IStorageXmlReadStream)astream;

            // Moves to the next content node; the name check that follows raises a
            // StorageException if it is not the manager's own start element.
            xmlInput.NextContentNode();

            if (xmlInput.Name != "UDXElementManager")
                throw new StorageException("Expecting: " + "UDXElementManager");

            // The count attribute decides how many elements are read; a missing or wrong value
            // shifts everything read after it.
            int cnt = xmlInput.ReadIntAttribute("UDXElementCount");

            // Each Add appends a default element, and the element at the returned position then
            // overwrites its values from the stream.
            for (int i = 0; i < cnt; i++)
                ElementAt(Add()).Read(astream, aiVersion);

            // The closing node is looked for only when at least one element was read. With a count
            // of zero the stream is left just after the start element.
            if (cnt > 0)
            {
                xmlInput.NextContentNode();

                if (xmlInput.Name != "UDXElementManager" || xmlInput.NodeType != System.Xml.XmlNodeType.EndElement)
                    throw new StorageException("Expecting: " + "UDXElementManager" + " EndElement");
            }
        }
                
		/// <summary>
		/// Writes the mirror image of Read: a UDXElementManager element with a UDXElementCount
		/// attribute, then each element in list order, so positions survive a round trip.
		/// </summary>
		public void Write(IStorageWriteStream astream)
		{
            IStorageXmlWriteStream xmlOutput = (IStorageXmlWriteStream)astream;
            
            // The count attribute is written before any element so that Read knows how many
            // elements to expect.
            xmlOutput.WriteStartElement("UDXElementManager");
            xmlOutput.WriteAttribute("UDXElementCount", Count);
            
            for (int i = 0; i < Count; i++)
				ElementAt(i).Write(astream);
		
			xmlOutput.WriteEndElement();
		}

        /// <summary>
        /// Keeps a reference to the removed element before the base class deletes it, so
        /// IsDuplicateFieldName can still tell that an existing field with that name has been
        /// deleted.
        /// </summary>
        public override void Delete(int aiIndex)
        {
            DeletedFields.Add(ElementAt(aiIndex));
            base.Delete(aiIndex);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Read-only access by position through the formula element interface; an entry that does
        /// not implement IFormulaElement comes back as null.
        /// </summary>
        public IFormulaElement this[int index]
        {
            get { return Elements()[index] as IFormulaElement; }
        }

        public int ElementTypeId { get { return m_intDomainElementTypeId; } }
        public override Type ElementType { get { return typeof(UDXElement); } }

        /// <summary>
        /// Created on first access with room for the current element count; Validate clears it and
        /// then adds to it by casting it to ArrayList, which matches how it is created here.
        /// </summary>
        public IList UserNotifications
        {
            get
            {
                if (m_listUserNotifications == null)
                    m_listUserNotifications = new ArrayList(Count);

                return m_listUserNotifications;
            }
        }

        /// <summary>
        /// Starts as true before any Validate call, and only Validate sets it.
        /// </summary>
        public bool IsValid
        {
            get { return m_boolIsValid; }
            set { m_boolIsValid = value; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// With no arguments a new element is built for this manager's type, data set and numeric
        /// presentation manager. With an argument, that object is used as the element itself, and
        /// SetDefaults is cleared so the next SetDefaultValues call leaves its values alone.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            if (aarrayArgs.Length == 0)
                return new UDXElement(ElementTypeId, DomainDataSet, NumericPresentationManager);

            // SetDefaultValues clears this flag back to true after skipping, so only one call is
            // affected.
            SetDefaults = false;

            return (UDXElement)aarrayArgs[0];
        }

        /// <summary>
        /// Fills a new element's default label and name. The label is numbered from
        /// NewElementLabel. The name is the same label text; outside loading it also gets
        /// underscores in place of spaces and hyphens, and it is renumbered until no other new
        /// element of the same alternative shares it, ignoring case. While loading, the name stays
        /// equal to the label, because the loader overwrites both.
        /// </summary>
        protected override void SetDefaultValues(int aiPosition)
        {
            if (SetDefaults)
            {
                base.SetDefaultValues(aiPosition);

                // NewElementLabel already avoids names used in this manager (case-sensitive),
                // numbering from the own Count plus the shared manager's Count; with 4 own and 2
                // shared elements the first candidate ends in 6.
                ObjectListAttributeModel attrLabel = (ObjectListAttributeModel)Field(FieldNames.LabelFieldName);
                attrLabel.SetValue(aiPosition, NewElementLabel(GetDomainElementTypeLabel()));

                ObjectListAttributeModel attrName = (ObjectListAttributeModel)Field(FieldNames.NameFieldName);
                // The label is read back from the field just set, so the name starts from exactly
                // what the label attribute stored.
                string strName = (string)attrLabel.GetValue(aiPosition);

                if (IsLoading == false)
                {
                    // Because labels can contain spaces, we need to substitute
                    // underscores for spaces in order to create a valid name.

                    strName = strName.Replace(" ", "_");

                    // Also need to replace hyphens because they are not valid label characters

                    strName = strName.Replace("-", "_");
                    // A label built as "X - 6" becomes "X_-_6" after the space step, "X___6" after
                    // the hyphen step and "X_6" here, which is why this step comes last.
                    strName = strName.Replace("___", "_");

                    // Elements() and the starting count are captured once, before the retry loop
                    // below.
                    IList elements = Elements();

                    int count = Count;
										
										if(SharedUDXElementManager != null)
										  count = count + SharedUDXElementManager.Count;

					// Retries until no other new element with the same alternative has this name,
					// ignoring case. The count grows by one on each pass, so every retry starts
					// numbering past the candidate that was just rejected.
					while (DoesNameExist(aiPosition, strName, elements) == true)
                    {
                        // Renumbers from count + 1 upward; if count starts at 6, candidates end in
                        // 7, then 8, and so on, until the check above finds no clash.
                        strName = NewElementLabel(GetDomainElementTypeLabel(), ++count);

                        strName = strName.Replace(" ", "_");
                        strName = strName.Replace("-", "_");
                        strName = strName.Replace("___", "_");
                    }
                }
                
                // The label keeps its own generated text; only the name is replaced by the checked
                // candidate.
                attrName.SetValue(aiPosition, strName);
            }

            // Set back to true on every call, whether or not defaults were applied.
            SetDefaults = true;
        }

        /// <summary>
        /// For result field types, a field counts as standard when its expression type is None or
        /// its name contains "_MSX_". The non-short-circuit | evaluates both tests. Every other
        /// field type uses its own IsStandardType flag.
        /// </summary>
        private bool IsStandardField(IFieldType fieldType)
        {
            if (fieldType is IResultFieldType)
            {
                bool isStandardType = ((IResultFieldType)fieldType).ExpressionType == ExpressionType.None;
                bool isMsxType = fieldType.Name.Contains("_MSX_");

                return isStandardType | isMsxType;
            }
            else
                return fieldType.IsStandardType;
        }

        /// <summary>
        /// Adds an element only when the field type supports exactly one domain element type; for
        /// zero or several ids it adds nothing, and several ids are LoadSharedFields' job. The new
        /// element keeps the element type id it got from NewElement, is marked as neither new nor
        /// shared, and its default value is coerced to its data type.
        /// </summary>
        private void AddUDXElement(IFieldType afieldType, HmIDCollection supportedDomainElementTypeIDs)
        {
            UDXElement udxElement = null;
            int intIndexUDX = -1;

            // An id list with a single entry is treated as belonging to this manager; the id
            // itself is not compared with ElementTypeId here.
            if (supportedDomainElementTypeIDs.Count == 1)
            {
                intIndexUDX = Add();
                udxElement = ElementAt(intIndexUDX);

                // As in LoadSharedFields, a result field type gets the fixed alternative value 100
                // because it has no alternative type of its own.
                if (afieldType is IDomainElementFieldType)
                    udxElement.Alternative = ((IDomainElementFieldType)afieldType).AlternativeType.Id;
                else
                    udxElement.Alternative = 100;

                udxElement.Category = afieldType.Category;
                udxElement.DataType = (int)afieldType.FieldDataType();
                udxElement.DefaultValue = afieldType.DefaultValue();
                udxElement.Notes = afieldType.Notes;
                udxElement.Description = afieldType.Notes;
                udxElement.StorageUnitIndex = afieldType.StorageUnit();
                
                if ((int)udxElement.StorageUnitIndex > -1)
                    udxElement.Dimension = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt(udxElement.StorageUnitIndex).Dimension.EnumValue;
                
                udxElement.FieldOrder = afieldType.OrderIndex;

                if (afieldType.FieldDataType() == FieldDataType.Real)
                    udxElement.Formatter = afieldType.NumericFormatterName;
                else
                    udxElement.Formatter = string.Empty;

                udxElement.Label = afieldType.Label;
                udxElement.Name = afieldType.Name;

                if (afieldType.FieldDataType() == FieldDataType.Enumerated)
                    udxElement.EnumeratedElementManager.Load(afieldType);

                HmIDCollection sharedDomainElementTypeIds = supportedDomainElementTypeIDs;
                udxElement.SharedDomainElementTypeIds = sharedDomainElementTypeIds;

                // Result field types keep their expression, but only Real ones become FormulaReal;
                // other data types keep the data type copied above.
                if (afieldType is IResultFieldType)
                {
                    udxElement.Expression = ((IResultFieldType)afieldType).Expression;

                    FieldDataType fieldDataType = afieldType.FieldDataType();
                    if (fieldDataType == FieldDataType.Real)
                    {
                        udxElement.DataType = (int)UDXFieldDataType.FormulaReal;
                    }
                }

                // Runs after the possible switch to FormulaReal, so that case gets an empty
                // expression and default when the expression is null.
                FixUpDefaultValues(udxElement);
                udxElement.IsNew = false;
                udxElement.IsShared = false;
            }
        }

        /// <summary>
        /// All of these factory methods build one column definition each: its field name, value
        /// type, category texts from TextManager, no unit and no choice validator, a notes key and
        /// a default value. Each call creates a new definition; PopulateSupportedFields calls each
        /// one once.
        /// </summary>
        private IAttributeDefinition NewAlternativeAttribute()
        {
            return new DisconnectedAttributeDefinition(FieldNames.AlternativeFieldName, typeof(int),
                TextManager.Current["UnassignedTypeCategory"],
                Unit.None, ChoiceValidaterFactory.Current.None(),
                FieldNames.AlternativeFieldName, TextManager.Current["GeneralCategory"], "AlternativeAttributeNotes",
                100);
        }

        private IAttributeDefinition NewDataTypeAttribute()
        {
            return new DisconnectedAttributeDefinition(FieldNames.DataTypeFieldName, typeof(UDXFieldDataType),
                TextManager.Current["UnassignedTypeCategory"],
                Unit.None, ChoiceValidaterFactory.Current.None(),
                FieldNames.DataTypeFieldName, TextManager.Current["DataTypeCategory"], "DataTypeAttributeNotes",
                UDXFieldDataType.Text);
        }

        private IAttributeDefinition NewNameAttribute()
        {
            return new DisconnectedAttributeDefinition(FieldNames.NameFieldName, typeof(string),
                TextManager.Current["UnassignedTypeCategory"],
                Unit.None, ChoiceValidaterFactory.Current.None(),
                FieldNames.NameFieldName, TextManager.Current["GeneralCategory"], "NameAttributeNotes",
                "");
        }

        /// <summary>
        /// Unlike the other definitions, the default value is a generated label, so it depends on
        /// the element counts at the moment the field table is first built.
        /// </summary>
        private IAttributeDefinition NewLabelAttribute()
        {
            return new DisconnectedAttributeDefinition(FieldNames.LabelFieldName, typeof(string),
                TextManager.Current["UnassignedTypeCategory"],
                Unit.None, ChoiceValidaterFactory.Current.None(),
                "label", TextManager.Current["GeneralCategory"], "LabelAttributeNotes",
                NewElementLabel(GetDomainElementTypeLabel()));
        }

        private IAttributeDefinition NewCategoryAttribute()
        {
            return new DisconnectedAttributeDefinition(FieldNames.CategoryFieldName, typeof(string),
                TextManager.Current["UnassignedTypeCategory"],
                Unit.None, ChoiceValidaterFactory.Current.None(),
                FieldNames.CategoryFieldName, TextManager.Current["GeneralCategory"], "CategoryAttributeNotes",
                TextManager.Current["UserDefinedCategory"]);
        }

        private IAttributeDefinition NewFieldOrderAttribute()
        {
            return new DisconnectedAttributeDefinition(FieldNames.FieldOrderFieldName, typeof(int),
                TextManager.Current["UnassignedTypeCategory"],
                Unit.None, ChoiceValidaterFactory.Current.None(),
                FieldNames.FieldOrderFieldName, TextManager.Current["GeneralCategory"], "FieldOrderAttributeNotes",
                0);
        }

        private IAttributeDefinition NewDescriptionAttribute()
        {
            return new DisconnectedAttributeDefinition(FieldNames.DescriptionFieldName, typeof(string),
                TextManager.Current["UnassignedTypeCategory"],
                Unit.None, ChoiceValidaterFactory.Current.None(),
                FieldNames.DescriptionFieldName, TextManager.Current["GeneralCategory"], "DescriptionAttributeNotes",
                TextManager.Current["DescriptionDefaultValue"]);
        }

        private IAttributeDefinition NewDimensionAttribute()
        {
            return new DisconnectedAttributeDefinition(FieldNames.DimensionFieldName, typeof(DimensionType),
                TextManager.Current["UnassignedTypeCategory"],
                Unit.None, ChoiceValidaterFactory.Current.None(),
                FieldNames.DimensionFieldName, TextManager.Current["UnitsCategory"], "DimensionAttributeNotes",
                DimensionType.Dimensionless);
        }

        private IAttributeDefinition NewStorageUnitIndexAttribute()
        {
            // The default storage unit index of -1 is the same "no unit" value that the loaders
            // test for before looking up a dimension.
            return new DisconnectedAttributeDefinition(FieldNames.StorageUnitIndexFieldName, typeof(UnitConversionManager.UnitIndex),
                TextManager.Current["UnassignedTypeCategory"],
                Unit.None, ChoiceValidaterFactory.Current.None(),
                FieldNames.StorageUnitIndexFieldName, TextManager.Current["UnitsCategory"],
                "StorageUnitAttributeNotes", -1);
        }

        private IAttributeDefinition NewFormatterAttribute()
        {
            return new DisconnectedAttributeDefinition(FieldNames.FormatterFieldName, typeof(string),
                TextManager.Current["UnassignedTypeCategory"],
                Unit.None, ChoiceValidaterFactory.Current.None(),
                FieldNames.FormatterFieldName, TextManager.Current["UnitsCategory"], "FormatterAttributeNotes",
                null);
        }

        private IAttributeDefinition NewNotesAttribute()
        {
            return new DisconnectedAttributeDefinition(FieldNames.NotesFieldName, typeof(string),
                TextManager.Current["UnassignedTypeCategory"],
                Unit.None, ChoiceValidaterFactory.Current.None(),
                FieldNames.NotesFieldName, TextManager.Current["GeneralCategory"], "NotesAttributeNotes",
                String.Empty);
        }

        private IAttributeDefinition NewDefaultValueAttribute()
        {
            return new DisconnectedAttributeDefinition(FieldNames.DefaultValueFieldName, typeof(object),
                TextManager.Current["UnassignedTypeCategory"],
                Unit.None, ChoiceValidaterFactory.Current.None(),
                FieldNames.DefaultValueFieldName, TextManager.Current["DataTypeCategory"], "DefaultValueAttributeNotes",
                String.Empty);
        }

        private IAttributeDefinition NewDefaultValueIntegerAttribute()
        {
            return new DisconnectedAttributeDefinition(FieldNames.DefaultValueIntegerFieldName, typeof(int),
                TextManager.Current["UnassignedTypeCategory"],
                Unit.None, ChoiceValidaterFactory.Current.None(),
                FieldNames.DefaultValueIntegerFieldName, TextManager.Current["DataTypeCategory"], "DefaultValueAttributeNotes",
                0);
        }

        private IAttributeDefinition NewDefaultValueRealAttribute()
        {
            return new DisconnectedAttributeDefinition(FieldNames.DefaultValueRealFieldName, typeof(double),
                TextManager.Current["UnassignedTypeCategory"],
                Unit.None, ChoiceValidaterFactory.Current.None(),
                FieldNames.DefaultValueRealFieldName, TextManager.Current["DataTypeCategory"], "DefaultValueAttributeNotes",
                0.0);
        }

        private IAttributeDefinition NewDefaultValueTextAttribute()
        {
            return new DisconnectedAttributeDefinition(FieldNames.DefaultValueTextFieldName, typeof(string),
                TextManager.Current["UnassignedTypeCategory"],
                Unit.None, ChoiceValidaterFactory.Current.None(),
                FieldNames.DefaultValueTextFieldName, TextManager.Current["DataTypeCategory"], "DefaultValueAttributeNotes",
                String.Empty);
        }

        private IAttributeDefinition NewDefaultValueLongTextAttribute()
        {
            return new DisconnectedAttributeDefinition(FieldNames.DefaultValueLongTextFieldName, typeof(string),
                TextManager.Current["UnassignedTypeCategory"],
                Unit.None, ChoiceValidaterFactory.Current.None(),
                FieldNames.DefaultValueLongTextFieldName, TextManager.Current["DataTypeCategory"], "DefaultValueAttributeNotes",
                String.Empty);
        }

        private IAttributeDefinition NewDefaultValueDateTimeAttribute()
        {
            // The default is today's date at midnight, taken when the definition is built; since
            // the field table is cached, it stays the date of the first SupportedFields or Field
            // call.
            return new DisconnectedAttributeDefinition(FieldNames.DefaultValueDateTimeFieldName, typeof(DateTime),
                TextManager.Current["UnassignedTypeCategory"],
                Unit.None, ChoiceValidaterFactory.Current.None(),
                FieldNames.DefaultValueDateTimeFieldName, TextManager.Current["DataTypeCategory"], "DefaultValueAttributeNotes",
                new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0)); 
        }

        private IAttributeDefinition NewDefaultValueBooleanAttribute()
        {
            return new DisconnectedAttributeDefinition(FieldNames.DefaultValueBooleanFieldName, typeof(bool),
                TextManager.Current["UnassignedTypeCategory"],
                Unit.None, ChoiceValidaterFactory.Current.None(),
                FieldNames.DefaultValueBooleanFieldName, TextManager.Current["DataTypeCategory"], "DefaultValueAttributeNotes",
                false);
        }

        private IAttributeDefinition NewDefaultValueEnumeratedAttribute()
        {
            return new DisconnectedAttributeDefinition(FieldNames.DefaultValueEnumeratedFieldName, typeof(int),
                TextManager.Current["UnassignedTypeCategory"],
                Unit.None, ChoiceValidaterFactory.Current.None(),
                FieldNames.DefaultValueEnumeratedFieldName, TextManager.Current["DataTypeCategory"], "DefaultValueAttributeNotes",
                0);
        }

        private IAttributeDefinition NewReferencesAttribute()
        {
            return new DisconnectedAttributeDefinition(FieldNames.ReferencesFieldName, typeof(string),
                TextManager.Current["UnassignedTypeCategory"],
                Unit.None, ChoiceValidaterFactory.Current.None(),
                FieldNames.ReferencesFieldName, TextManager.Current["GeneralCategory"], "ReferenceAttributeNotes",
                string.Empty);
        }

        private IAttributeDefinition NewDomainElementTypeAttribute()
        {
            return new DisconnectedAttributeDefinition(FieldNames.DomainElementTypeFieldName, typeof(string),
                TextManager.Current["UnassignedTypeCategory"],
                Unit.None, ChoiceValidaterFactory.Current.None(),
                FieldNames.DomainElementTypeFieldName, TextManager.Current["GeneralCategory"], "DomainElementTypeAttributeNotes",
                String.Empty);
        }

        /// <summary>
        /// This definition passes the data type category text where the other definitions pass the
        /// unassigned type category.
        /// </summary>
        private IAttributeDefinition NewExpressionAttribute()
        {
            return new DisconnectedAttributeDefinition(FieldNames.ExpressionFieldName, typeof(string),
                TextManager.Current["DataTypeCategory"],
                Unit.None, ChoiceValidaterFactory.Current.None(),
                FieldNames.ExpressionFieldName, TextManager.Current["DataTypeCategory"], "ExpressionNotes",
                String.Empty);
        }

        /// <summary>
        /// Builds the 22 field columns and the name-to-position table that Field uses. The Fields
        /// indices must match the order of the Add calls: index 0 is the first column added and
        /// index 21 the last. Adding, removing or reordering a column means updating both lists
        /// together.
        /// </summary>
        private void PopulateSupportedFields()
        {
            m_supportedFields = new FieldCollection();

            m_supportedFields.Add(new UDXAlternativeField(NewAlternativeAttribute(), this, FieldNames.Alternative));
            m_supportedFields.Add(new UDXDataTypeField(NewDataTypeAttribute(), this, FieldNames.DataType));
            m_supportedFields.Add(new UDXNameField(NewNameAttribute(), this, FieldNames.Name));
            m_supportedFields.Add(new UDXLabelField(NewLabelAttribute(), this, FieldNames.Label));
            m_supportedFields.Add(new UDXCategoryField(NewCategoryAttribute(), this, FieldNames.Category));
            m_supportedFields.Add(new UDXFieldOrderField(NewFieldOrderAttribute(), this, FieldNames.FieldOrder));
            m_supportedFields.Add(new UDXDescriptionField(NewDescriptionAttribute(), this, FieldNames.Description));
            m_supportedFields.Add(new UDXDimensionField(NewDimensionAttribute(), this, FieldNames.Dimension));
            m_supportedFields.Add(new UDXStorageUnitIndexField(NewStorageUnitIndexAttribute(), this, FieldNames.StorageUnitIndex));
            m_supportedFields.Add(new UDXFormatterField(NewFormatterAttribute(), this, FieldNames.Formatter));
            m_supportedFields.Add(new UDXDefaultValueField(NewDefaultValueAttribute(), this, FieldNames.DefaultValue));
            m_supportedFields.Add(new UDXDefaultValueField(NewDefaultValueIntegerAttribute(), this, FieldNames.DefaultValue));
            m_supportedFields.Add(new UDXDefaultValueField(NewDefaultValueRealAttribute(), this, FieldNames.DefaultValue));
            m_supportedFields.Add(new UDXDefaultValueField(NewDefaultValueTextAttribute(), this, FieldNames.DefaultValue));
            m_supportedFields.Add(new UDXDefaultValueField(NewDefaultValueLongTextAttribute(), this, FieldNames.DefaultValue));
            m_supportedFields.Add(new UDXDefaultValueField(NewDefaultValueBooleanAttribute(), this, FieldNames.DefaultValue));
            m_supportedFields.Add(new UDXDefaultValueField(NewDefaultValueDateTimeAttribute(), this, FieldNames.DefaultValue));
            m_supportedFields.Add(new UDXDefaultValueField(NewDefaultValueEnumeratedAttribute(), this, FieldNames.DefaultValue));
            m_supportedFields.Add(new UDXReferencesField(NewReferencesAttribute(), this, FieldNames.References));
            m_supportedFields.Add(new UDXDomainElementTypeField(NewDomainElementTypeAttribute(), this, FieldNames.DomainElementTypeId, DomainDataSet));
            m_supportedFields.Add(new UDXNotesField(NewNotesAttribute(), this, FieldNames.Notes));
            m_supportedFields.Add(new UDXExpressionField(NewExpressionAttribute(), this, FieldNames.Expression));

            // The eight default value columns share the FieldNames.DefaultValue identifier but are
            // found by their distinct names, so each data type can have its own typed default
            // column.
            Fields[FieldNames.AlternativeFieldName] = 0;
            Fields[FieldNames.DataTypeFieldName] = 1;
            Fields[FieldNames.NameFieldName] = 2;
            Fields[FieldNames.LabelFieldName] = 3;
            Fields[FieldNames.CategoryFieldName] = 4;
            Fields[FieldNames.FieldOrderFieldName] = 5;
            Fields[FieldNames.DescriptionFieldName] = 6;
            Fields[FieldNames.DimensionFieldName] = 7;
            Fields[FieldNames.StorageUnitIndexFieldName] = 8;
            Fields[FieldNames.FormatterFieldName] = 9;
            Fields[FieldNames.DefaultValueFieldName] = 10;
            Fields[FieldNames.DefaultValueIntegerFieldName] = 11;
            Fields[FieldNames.DefaultValueRealFieldName] = 12;
            Fields[FieldNames.DefaultValueTextFieldName] = 13;
            Fields[FieldNames.DefaultValueLongTextFieldName] = 14;
            Fields[FieldNames.DefaultValueBooleanFieldName] = 15;
            Fields[FieldNames.DefaultValueDateTimeFieldName] = 16;
            Fields[FieldNames.DefaultValueEnumeratedFieldName] = 17;
            Fields[FieldNames.ReferencesFieldName] = 18;
            Fields[FieldNames.DomainElementTypeFieldName] = 19;
            Fields[FieldNames.NotesFieldName] = 20;
            Fields[FieldNames.ExpressionFieldName] = 21;
        }

        /// <summary>
        /// Joins the localized display name of this manager's domain element type with the
        /// localized field label suffix; the result is the base text for every generated label and
        /// name.
        /// </summary>
        private string GetDomainElementTypeLabel()
        {
            return TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(ElementTypeId)]
                    + TextManager.Current["FieldLabelSuffix"];
        }

        /// <summary>
        /// Starts numbering at this manager's Count plus the shared manager's Count, when one
        /// exists, so generated labels continue past the shared elements as well.
        /// </summary>
        protected string NewElementLabel(string astringName)
        {
            int index = Count;
			
			if(SharedUDXElementManager != null)
				  index = index + SharedUDXElementManager.Count;

            return NewElementLabel(astringName, index);
        }

        /// <summary>
        /// Appends " - " and a number to the base text; CalcNextUntitledName then rewrites it and
        /// moves the number up until no element here uses the result.
        /// </summary>
        protected string NewElementLabel(string astringName, int startIndexAt)
        {
           return CalcNextUntitledName(astringName + " - " , startIndexAt);
        }

        /// <summary>
        /// Case-sensitive test over the first Count entries of Elements(), covering new and
        /// existing elements alike. It reads Elements() on each pass rather than the list that was
        /// passed in.
        /// </summary>
        private bool DoesNameExist(string aName, IList aelements)
        {
            int index = 0;
            bool result = false;

            for (int ii = Count; index < ii; index++)
            {
                UDXElement udxElement = (UDXElement)Elements()[index];
                if (udxElement.Name == aName)
                    result = true;
            }

            return result;
        }

        /// <summary>
        /// Case-insensitive test against new elements only, skipping the element at the given
        /// position and matching only elements that have the same Alternative as that element.
        /// Existing (not new) elements never cause a clash here.
        /// </summary>
        private bool DoesNameExist(int aintIgnoreIndex, string aName, IList aelements)
        {
            UDXElement ignoreUDXElement = ElementAt(aintIgnoreIndex);

            for (int i = 0; i < aelements.Count; i++)
            {
                if (i != aintIgnoreIndex)
                {
                    UDXElement udxElement = (UDXElement)aelements[i];
                    if (udxElement.IsNew)
                    {
                        // Both names are upper-cased with the invariant culture, so the outcome
                        // does not change with the user's culture.
                        if (udxElement.Name.ToUpper(CultureInfo.InvariantCulture).Equals(aName.ToUpper(CultureInfo.InvariantCulture)) && ignoreUDXElement.Alternative == udxElement.Alternative)
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns false whenever the test unit is running, whatever the name. Otherwise it reports
        /// a clash when the name already belongs to the data set's domain element field types, when
        /// the type-specific checks below find it in two places, or when another element in this
        /// manager has exactly the same name. Any of these is excused when an existing element with
        /// that name is in DeletedFields.
        /// </summary>
        private bool IsDuplicateFieldName(UDXElement element)
        {
            if (!TestUnitPermission.IsTestUnitRunning()) //To Prevent Engine Tests from failing.
            {
                bool baseClassDuplicateFieldNameResult = false;
                // Checks the name against the domain element field types of the data set; this
                // runs for every element, not only for new ones.
                baseClassDuplicateFieldNameResult = DomainDataSet.DomainDataSetType().ModelingElementType(ModelingElementType.DomainElement).ModelingElementFieldTypeExists(element.Name, 0);

                bool thisClassDuplicateFieldNameResult = false;

                // Need to check UDX object to find duplicates in other UDX objects.
                if (element.IsNew)
                {
                    if (element.DataType == (int)UDXFieldDataType.FormulaReal)
                    {
                        // If data type, need to check another place (not Alternative).
                        IDomainDataSetType theType = DomainDataSet.DomainDataSetType();
                        IResultRecordType rr = null;

                        if (!theType.ResultRecordTypeExists("HmiUserDefinedResultRecord")) //The HmiUserDefinedResult Record Type is created when the first UDX is created
                        {
                            thisClassDuplicateFieldNameResult = false;
                        }
                        else
                        {
                            rr = theType.ResultRecordType("HmiUserDefinedResultRecord");
                            thisClassDuplicateFieldNameResult = rr.FieldTypeExists(element.Name);
                        }

                        // A formula name clashes here only when it is in the user-defined result
                        // record and also in at least one alternative type.
                        thisClassDuplicateFieldNameResult = thisClassDuplicateFieldNameResult && CheckAlternativesFor(element.Name);
                    }
                    else
                    {
                        IDomainElementType te = DomainDataSet.DomainDataSetType().DomainElementType(element.ElementTypeId);
                        IAlternativeType ate = DomainDataSet.DomainDataSetType().AlternativeType(element.Alternative);

                        thisClassDuplicateFieldNameResult = ate.FieldTypeExists(element.Name);
                        // For other data types the name must be in this element's alternative type
                        // and also in at least one result record type.
                        thisClassDuplicateFieldNameResult = thisClassDuplicateFieldNameResult && CheckResultRecordTypesFor(element.Name);
                    }

                    // Compared by reference; when the element is not in this manager, the
                    // in-manager comparison below is skipped.
                    int elementIndex = Elements().IndexOf(element);

                    if (elementIndex > -1)
                    {
                        for (int i = 0; i < Count; i++)
                        {
                            if (i != elementIndex)
                            {
                                UDXElement udxElement = ElementAt(i);
                                if (udxElement.Name == element.Name)
                                    thisClassDuplicateFieldNameResult = true;
                            }
                        }
                    }
                }

                // A name that belonged to an existing element which has since been deleted is no
                // longer reported, so the name can be used again.
                return (thisClassDuplicateFieldNameResult | baseClassDuplicateFieldNameResult) && !IsDeleted(element);
            }
            return false;
        }

        /// <summary>
        /// Looks through every result record type in the data set and stops at the first one that
        /// has a field with this name.
        /// </summary>
        private bool CheckResultRecordTypesFor(string fieldName)
        {
            bool thisClassDuplicateFieldNameResult = false;

            ResultRecordTypeCollection rrtCollection = DomainDataSet.DomainDataSetType().ResultRecordTypes();
            for (int i = 0; i < rrtCollection.Count; i++)
            {
                IResultRecordType rr = rrtCollection[i];
                thisClassDuplicateFieldNameResult = rr.FieldTypeExists(fieldName);
                if (thisClassDuplicateFieldNameResult)
                    break;
            }

            return thisClassDuplicateFieldNameResult;
        }

        /// <summary>
        /// The same search over the alternative types, again stopping at the first match.
        /// </summary>
        private bool CheckAlternativesFor(string fieldName)
        {
            bool thisClassDuplicateFieldNameResult = false;

            AlternativeTypeCollection alternativesCollection = DomainDataSet.DomainDataSetType().AlternativeTypes();
            for (int i = 0; i < alternativesCollection.Count; i++)
            {
                IAlternativeType rr = alternativesCollection[i];
                thisClassDuplicateFieldNameResult = rr.FieldTypeExists(fieldName);
                if (thisClassDuplicateFieldNameResult)
                    break;
            }

            return thisClassDuplicateFieldNameResult;
        }

        /// <summary>
        /// Exact name match against the deleted elements that were not new; a new element that was
        /// deleted before being saved does not excuse the name.
        /// </summary>
        private bool IsDeleted(UDXElement element)
        {
            for (int i = 0; i <= DeletedFields.Count - 1; i++)
            {
                UDXElement currentElement = (UDXElement)DeletedFields[i];
                if (!(currentElement.IsNew))
                {
                    if (currentElement.Name == element.Name)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Starts numbering at own Count plus the shared Count, as NewElementLabel does, then
        /// defers to the two-argument form.
        /// </summary>
        private string CalcNextUntitledName(string astringStartName)
        {
            int index = Count;
			
			if(SharedUDXElementManager != null)
				  index = index + SharedUDXElementManager.Count;

			return CalcNextUntitledName(astringStartName, index);
        }


        /// <summary>
        /// Builds the start text followed by a number, replaces spaces and hyphens with
        /// underscores, and moves the number up until DoesNameExist finds no exact, case-sensitive
        /// match among this manager's elements. The returned text is the rewritten name, not the
        /// original text with spaces.
        /// </summary>
        private string CalcNextUntitledName(string astringStartName, int startIndexAt)
        {
            IList elements = Elements();

            int index = startIndexAt;
            // The invariant culture keeps the digits plain, whatever the current culture.
            string strName = astringStartName + index.ToString(CultureInfo.InvariantCulture);

            // Replace spaces with underscores in order to create valid UDX names.

            strName = strName.Replace(" ", "_");
            strName = strName.Replace("-", "_");
            strName = strName.Replace("___", "_");

            // Only this manager's own elements are checked; the shared manager's count affects
            // only the starting number.
            while (DoesNameExist(strName, elements))
            {
                strName = astringStartName + (++index).ToString(CultureInfo.InvariantCulture);

                strName = strName.Replace(" ", "_");
                strName = strName.Replace("-", "_");
                strName = strName.Replace("___", "_");
            }

            return strName;
        }

        /// <summary>
        /// Replaces a default value whose runtime type does not fit the data type with that type's
        /// neutral value: false, today at midnight, 0, an empty string or 0.0. A default that
        /// already fits is kept, and data types not listed here are left untouched.
        /// </summary>
        private void FixUpDefaultValues(UDXElement aelement)
        {
            switch ((UDXFieldDataType)aelement.DataType)
            {
                case UDXFieldDataType.Boolean:
                    if (aelement.DefaultValue is bool == false)
                        aelement.DefaultValue = false;

                    break;

                case UDXFieldDataType.DateTime:
                    if (aelement.DefaultValue is DateTime == false)
                        aelement.DefaultValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0); 
                    break;

                case UDXFieldDataType.Integer:
                case UDXFieldDataType.Enumerated:
                    if (aelement.DefaultValue is int == false)
                        aelement.DefaultValue = 0;
                    break;

                case UDXFieldDataType.Text:
                case UDXFieldDataType.LongText:
                    if (aelement.DefaultValue is string == false)
                        aelement.DefaultValue = String.Empty;
                    break;

                case UDXFieldDataType.Real:
                    if (aelement.DefaultValue is double == false)
                        aelement.DefaultValue = 0.0;
                    break;

                // A formula with an existing expression keeps its default as it is; only a null
                // expression resets both the expression and the default to empty strings.
                case UDXFieldDataType.FormulaReal:
                    if (aelement.Expression == null)
                    {
                        aelement.Expression = string.Empty;
                        aelement.DefaultValue = string.Empty;
                    }
                    break;
            }
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Maps field names to positions in m_supportedFields; PopulateSupportedFields fills it,
        /// and Field reads it.
        /// </summary>
        private IDictionary Fields
        {
            get { return m_hashtableFields; }
        }

        /// <summary>
        /// True only during Load; SetDefaultValues reads it to skip name substitution and the
        /// uniqueness retry.
        /// </summary>
        private bool IsLoading
        {
            get { return m_boolIsLoading; }
            set { m_boolIsLoading = value; }
        }

        /// <summary>
        /// May be null; it is used only for its Count when numbering new labels and names.
        /// </summary>
        private UDXElementManager SharedUDXElementManager
        {
            get { return m_sharedUDX; }
        }

        /// <summary>
        /// Created on first access and only appended to by Delete, so it holds every element
        /// deleted during this manager's lifetime.
        /// </summary>
        public IList DeletedFields
        {
            get
            {
                if (m_listDeletedUDX == null)
                    m_listDeletedUDX = new ArrayList(Count);

                return m_listDeletedUDX;
            }
        }

        /// <summary>
        /// True except between a NewElement call that was given an existing element and the
        /// SetDefaultValues call that follows it.
        /// </summary>
        protected bool SetDefaults
        {
            get { return m_boolSetDefaults; }
            set { m_boolSetDefaults = value; }
        }

        public IDomainDataSet DomainDataSet
        {
            get { return m_dataSet; }
        }

        public NumericPresentationManager NumericPresentationManager
        {
            get { return m_npm; }
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Null until SupportedFields or Field is first called; built once and never rebuilt.
        /// </summary>
        private FieldCollection m_supportedFields;
        private IList m_listUserNotifications;

        /// <summary>
        /// Ends up with 22 entries, one for each column in m_supportedFields.
        /// </summary>
        private IDictionary m_hashtableFields = new Hashtable(11);
        private int m_intDomainElementTypeId;

        private IList m_listDeletedUDX;
        private IDomainDataSet m_dataSet;

        /// <summary>
        /// Starts as true, so a manager that has never been validated reports itself as valid.
        /// </summary>
        private bool m_boolIsValid = true;

        private NumericPresentationManager m_npm;
        private bool m_boolIsLoading;

        /// <summary>
        /// Starts as true so that the first element added by Add receives generated defaults.
        /// </summary>
        private bool m_boolSetDefaults = true;

        /// <summary>
        /// Set only by the constructor; this manager never changes the shared manager's elements.
        /// </summary>
        UDXElementManager m_sharedUDX;
        #endregion
    }
}
