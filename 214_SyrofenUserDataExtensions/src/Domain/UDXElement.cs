/*
 * Holds the definition of one user-defined data field and saves it to and loads it from an XML
 * storage stream. Write emits a UDXElement node with attributes, then the enumerated values, then
 * the list of shared element type ids, then a NumericFormatter child. Read consumes the same nodes
 * in the same order and throws StorageException when a node is out of place. Validate checks the
 * definition, fills UserNotifications and sets IsValid from whether any were added. DefaultValue
 * holds a boxed value whose type follows DataType, and an optional domain data set supplies
 * alternative types, element type labels and formatter registration.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Domain;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.UserDataExtensions.Domain
{
	/// <summary>
	/// Serializable UDX element.
	/// </summary>
	public class UDXElement : IObjectValidater , IFormulaElement
	{
		#region	fields
		private int m_intAlternative = 100;
		private string m_stringAlternativeTypeName = string.Empty;
		private int m_intDataType = 3;
		private int m_intPreviousDataType;
		private string m_stringName = "";
		private string m_stringLabel = "";
		private string m_stringCategory = " User Defined";
		private int m_intFieldOrder;
		private string m_stringDescription = "[Field Description]";
		private int m_intDimension;
		private UnitConversionManager.UnitIndex m_intStorageUnitIndex;
		/// <summary>
		/// Name of a formatter that Write looks up in the NumericPresentationManager; null means no
		/// formatter.
		/// </summary>
		private string m_stringFormatter= null;
		private object m_objectDefaultValue = string.Empty;
		private string m_stringReferences = string.Empty;
		private UDXEnumeratedElementManager m_managerEnumeratedElements;
		private IList m_listUserNotifications;
		private bool m_boolIsNew = true;
		private bool m_boolIsValid = true;
		private bool m_boolIsShared;
		private string m_stringNotes = string.Empty;
		private string m_stringExpression = string.Empty;
		private HmIDCollection m_listSharedDomainElementTypeIds;
		private HmIDCollection m_listNotSupportedDomainElementTypeIds;
        private IDomainDataSet m_dataSet;
		private NumericPresentationManager m_npm;
		private int m_intDomainElementTypeId;
		private bool m_boolIsImported;
		private int m_intElementId;
		#endregion

		#region  constructor
        /// <summary>
        /// The element's own type id goes into the shared list first, so SharedDomainElementTypeIds
        /// starts with one entry that Read will not duplicate. The data set may be null, which
        /// Read, Write and GetReferences test for. The presentation manager is used without such a
        /// check.
        /// </summary>
        public UDXElement(int aintDomainElementTypeId, IDomainDataSet adataSet, NumericPresentationManager npm)
		{
			this.SharedDomainElementTypeIds.Add(aintDomainElementTypeId);
			m_intDomainElementTypeId = aintDomainElementTypeId;
			m_dataSet = adataSet;
			m_npm = npm;
		}
		#endregion 

		#region properties

		public int Alternative
		{
			get{return m_intAlternative;}
			set{m_intAlternative = value;}
		}

		public string AlternativeTypeName
		{
			get{ return m_stringAlternativeTypeName;}
			set{m_stringAlternativeTypeName = value;}
		}

		public int DataType
		{
			get{return m_intDataType;}
			set{m_intDataType = value;}
		}

		public int PreviousDataType
		{
			get{return m_intPreviousDataType;}
			set{m_intPreviousDataType = value;}
		}

		public string Name
		{
			get{return m_stringName;}
			set{m_stringName = value;}
		}

		public string Label
		{
			get{return m_stringLabel;}
			set{m_stringLabel = value;}
		}

		public string Category
		{
			get{return m_stringCategory;}
			set{m_stringCategory = value;}
		}

		public int FieldOrder
		{
			get{return m_intFieldOrder;}
			set{m_intFieldOrder = value;}
		}

		public string Description
		{
			get{return m_stringDescription;}
			set{m_stringDescription = value;}
		}

		public int Dimension
		{
			get{return m_intDimension;}
			set{m_intDimension = value;}
		}

		public void HandleDimensionChanged()
		{
			// use None, which will result in Formatter not being stored
			// also, formatter must get nulled out, or message will still show
			m_intStorageUnitIndex = 0;
			m_stringFormatter = null;
		}

		public UnitConversionManager.UnitIndex StorageUnitIndex
		{
			get{return m_intStorageUnitIndex;}
			set{m_intStorageUnitIndex = value;}
		}

		public string Formatter
		{
			get{return m_stringFormatter;}
			set{m_stringFormatter = value;}
		}

		/// <summary>
		/// The boxed type must match DataType: bool for Boolean, DateTime for DateTime, int for
		/// Integer and Enumerated, string for both text types and double for Real. Write and
		/// EnumeratedDefaultValueValid cast it directly. FormulaReal keeps its value in Expression
		/// instead.
		/// </summary>
		public object DefaultValue
		{
			get{return m_objectDefaultValue;}
			set{m_objectDefaultValue = value;}
		}

		public string References
		{
			// The getter rebuilds the text from the data set through GetReferences on every call.
			get{return GetReferences();}
			set{m_stringReferences =value;}
		}

		public string Expression
		{
			get
			{
				return m_stringExpression;
			}
			set
			{
				m_stringExpression = value;
			}
		}


		/// <summary>
		/// Gets the list of user notifications.
		/// </summary>
		public IList UserNotifications
		{
			get
			{
				// Created on first access with room for ten entries, so callers never see null.
				if (m_listUserNotifications == null)
				{
					m_listUserNotifications = new ArrayList(10);
				}
				return m_listUserNotifications;
			}
		}


		/// <summary>
		/// Used by the validate method of a custom add in. If the validation fails
		/// then set this wizard to false otherwise set to true.
		/// </summary>
		public bool IsValid
		{
			get{return m_boolIsValid;}
			set{m_boolIsValid = value;}
		}
		#endregion

		#region methods

		/// <summary>
		/// Reads the UDX Element from an XML stream.
		/// </summary>
		public void Read(IStorageReadStream astream, int aversion)
		{
			// The cast requires an XML stream; any other IStorageReadStream makes it throw
			// InvalidCastException.
			IStorageXmlReadStream storageStream = (IStorageXmlReadStream)astream;

			// Moves onto the UDXElement start node whose attributes are read below; attributes are
			// fetched by name, so their order in the file does not matter.
			storageStream.NextContentNode();

			Alternative = storageStream.ReadIntAttribute(FieldNames.Alternative);
			DataType = storageStream.ReadIntAttribute(FieldNames.DataType);
			Name = storageStream.ReadStringAttribute(FieldNames.Name, string.Empty);
			Label = storageStream.ReadStringAttribute(FieldNames.Label, string.Empty);
			Notes = storageStream.ReadStringAttribute(FieldNames.Notes, string.Empty);
			Category = storageStream.ReadStringAttribute(FieldNames.Category, string.Empty);
			FieldOrder = storageStream.ReadIntAttribute(FieldNames.FieldOrder);
			Description = storageStream.ReadStringAttribute(FieldNames.Description, string.Empty);
			Dimension = storageStream.ReadIntAttribute(FieldNames.Dimension);
			Formatter = storageStream.ReadStringAttribute(FieldNames.Formatter);

			string defaultValue = storageStream.ReadStringAttribute(FieldNames.DefaultValue);
			bool isStandardAlternativeType = storageStream.ReadBooleanAttribute(FieldNames.IsStandardAlternativeType, false);
			AlternativeTypeName = storageStream.ReadStringAttribute(FieldNames.AlternativeTypeName, string.Empty);

			// An unknown alternative is rejected only when the file marks it non-standard, gives
			// no type name and a data set is there to check against; with a name present the
			// lookup is skipped.
			if (!isStandardAlternativeType && string.IsNullOrEmpty(AlternativeTypeName) && DomainDataSet != null)
			{
				if (!DomainDataSet.DomainDataSetType().AlternativeTypeExists(Alternative))
				{
					throw new StorageException(TextManager.Current["ImportUDX_UnknownAlternativeType"]);
				}
			}
			
            // Each type parses the stored text with the invariant culture, matching what Write
            // produced. For example, a Real stored as "1.5" becomes the double 1.5 and a Boolean
            // stored as "True" becomes true. Text that does not parse makes the Parse call throw
            // FormatException. FormulaReal reads its Expression attribute instead and leaves
            // DefaultValue unchanged.
            switch((UDXFieldDataType)DataType)
            {
				case UDXFieldDataType.Boolean:
					DefaultValue = bool.Parse(defaultValue);
					break;

				case UDXFieldDataType.DateTime:
					DefaultValue = DateTime.Parse(defaultValue,CultureInfo.InvariantCulture);
					break;

				case UDXFieldDataType.Integer:
				case UDXFieldDataType.Enumerated:
					DefaultValue = int.Parse(defaultValue,CultureInfo.InvariantCulture);
					break;

				case UDXFieldDataType.Text:
				case UDXFieldDataType.LongText:
					DefaultValue = defaultValue;
					break;

				case UDXFieldDataType.Real:
					DefaultValue = double.Parse(defaultValue,CultureInfo.InvariantCulture);
					break;

				case UDXFieldDataType.FormulaReal:				
					Expression = storageStream.ReadStringAttribute(FieldNames.Expression);
					break;
            }

			StorageUnitIndex = (UnitConversionManager.UnitIndex)storageStream.ReadIntAttribute(FieldNames.StorageUnitIndex);
			// Loaded elements are marked both imported and new.
			IsImported = true;
			IsNew = true;

			// The enumerated values are read between the element's attributes and the shared id
			// list, the same position Write gives them.
			EnumeratedElementManager.Read(astream, aversion);

			storageStream.NextContentNode();
			if (storageStream.Name != "SharedDomainElementTypeIds")
			{
				throw new StorageException("Expecting: SharedDomainElementTypeIds");
			}

			// Each shared id sits in its own child node with a Value attribute. Ids already in the
			// list, such as the one the constructor added, are skipped so the list holds no
			// duplicates. Example: constructor id 5 and file ids 5 and 7 give the list 5, 7.
			int sharedElementCount  = storageStream.ReadIntAttribute("SharedDomainElementTypeIdsCount");
			for (int ii = 0; ii < sharedElementCount; ii++)
			{
				storageStream.NextContentNode();
				int sharedElementTypeId = storageStream.ReadIntAttribute("Value");
				if (!this.SharedDomainElementTypeIds.Contains(sharedElementTypeId)) 
				{
					this.SharedDomainElementTypeIds.Add(sharedElementTypeId);
				}
			}
			// Only a non-empty list is followed by an end node to consume here; with a count of
			// zero the next node read is taken as the one after the list.
			if (sharedElementCount > 0)
			{
				storageStream.NextContentNode();
				if (storageStream.Name != "SharedDomainElementTypeIds" || storageStream.NodeType != System.Xml.XmlNodeType.EndElement)
				{
					throw new StorageException("Expecting: SharedDomainElementTypeIds EndElement");
				}
			}

			// When the next node is not a NumericFormatter start, this block is skipped and that
			// node must already be the UDXElement end.
			storageStream.NextContentNode();
			if (storageStream.Name == "NumericFormatter" && storageStream.NodeType != System.Xml.XmlNodeType.EndElement)
			{
				bool hasFormatter = storageStream.ReadBooleanAttribute("HasFormatter", false);
				if (hasFormatter)
				{
					bool isStandardFormatter = storageStream.ReadBooleanAttribute("IsStandardFormatter", true);
					int numericFormatterId = storageStream.ReadIntAttribute("NumericFormatterId", 0);
					string numericFormatName = storageStream.ReadStringAttribute("Name", string.Empty);
					// The fallbacks (2 digits, format code "f") apply when an attribute is
					// missing. This is the case for standard formatters, which Write saves with
					// only HasFormatter, IsStandardFormatter and Name.
					int decimalDigits = storageStream.ReadIntAttribute("DecimalDigits", 2);
					string formatCode = storageStream.ReadStringAttribute("FormatCode", "f");
					string editLabel = storageStream.ReadStringAttribute("Label", string.Empty);
					string editLabelKey = storageStream.ReadStringAttribute("LabelKey", string.Empty);
					int places = storageStream.ReadIntAttribute("Places", 0);
					string shortLabel = storageStream.ReadStringAttribute("ShortLabel", string.Empty);
               
                    // The formatter is rebuilt with the storage unit for all three of its unit
                    // arguments, so StorageUnitIndex must already have been read above.
                    var eUnit = UnitConversionManager.Current.UnitAt(this.StorageUnitIndex);
					var numericFormatter = new NumericFormatter(numericFormatterId, numericFormatName,  eUnit, formatCode, decimalDigits, eUnit, eUnit, isStandardFormatter, editLabel);
					
					
					// A formatter already registered under the same name is kept and the one just
					// built is discarded. A new one is added to the manager and, when there is a
					// data set, its name is also registered with the data set type.
					if (NumericPresentationManager[numericFormatName] == null)
					{
                        NumericPresentationManager.AddFormatter(numericFormatter);
						if (DomainDataSet != null)
						{
							DomainDataSet.DomainDataSetType().AddNumericFormatter(numericFormatName);
						}
					}
				}
				// Steps past the NumericFormatter node so the check below sees the UDXElement end.
				storageStream.NextContentNode();
			}
			if (storageStream.Name != "UDXElement" || storageStream.NodeType != System.Xml.XmlNodeType.EndElement)
			{
				throw new StorageException("Expecting: UDXElement EndElement");
			}
		}

		/// <summary>
		/// Writes the UDX element to a specified XML stream.
		/// </summary>
		public void Write(IStorageWriteStream astream)
		{
			// Needs an XML stream, just as Read does.
			IStorageXmlWriteStream storageStream = (IStorageXmlWriteStream)astream;

			storageStream.WriteStartElement("UDXElement");
			storageStream.WriteAttribute(FieldNames.Alternative, Alternative);
			// Without a data set the alternative is written as standard with an empty type name.
			// With one, only a non-standard type has its name written.
			bool isStandardAlternativeType = true;
			string alternativeTypeName = string.Empty;
			if (DomainDataSet != null)
			{
				IAlternativeType altType = DomainDataSet.DomainDataSetType().AlternativeType(Alternative);
				isStandardAlternativeType = altType.IsStandardType;
				if (!isStandardAlternativeType)
				{
					alternativeTypeName = altType.Name;
				}
			}
			storageStream.WriteAttribute(FieldNames.IsStandardAlternativeType, isStandardAlternativeType);
			storageStream.WriteAttribute(FieldNames.AlternativeTypeName, alternativeTypeName);
			storageStream.WriteAttribute(FieldNames.DataType, DataType);
			storageStream.WriteAttribute(FieldNames.Name, Name);
			storageStream.WriteAttribute(FieldNames.Label, Label);
			storageStream.WriteAttribute(FieldNames.Notes, Notes);
			storageStream.WriteAttribute(FieldNames.Category,Category);
			storageStream.WriteAttribute(FieldNames.FieldOrder,FieldOrder);
			storageStream.WriteAttribute(FieldNames.Description,Description);
			storageStream.WriteAttribute(FieldNames.Dimension, Dimension);
			storageStream.WriteAttribute(FieldNames.Formatter,Formatter);

			// Each branch writes the value with the invariant culture so Read's Parse calls can
			// read it back. A null value is written as the type's zero: False, 0 or an empty
			// string, and for DateTime as midnight of the current day. FormulaReal writes
			// Expression and no DefaultValue attribute.
			switch((UDXFieldDataType)DataType)
			{
				case UDXFieldDataType.Boolean:
					storageStream.WriteAttribute(FieldNames.DefaultValue,
                                                 DefaultValue == null ? false.ToString(CultureInfo.InvariantCulture) : ((bool)DefaultValue).ToString(CultureInfo.InvariantCulture));
					break;

				case UDXFieldDataType.DateTime:
					storageStream.WriteAttribute(FieldNames.DefaultValue,
                                                     DefaultValue == null ? new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0).ToString(CultureInfo.InvariantCulture) : ((DateTime)DefaultValue).ToString(CultureInfo.InvariantCulture));
					break;

				case UDXFieldDataType.Integer:
				case UDXFieldDataType.Enumerated:
					storageStream.WriteAttribute(FieldNames.DefaultValue,
                                                     DefaultValue == null ? (0).ToString(CultureInfo.InvariantCulture) : ((int)DefaultValue).ToString(CultureInfo.InvariantCulture));
					break;

				case UDXFieldDataType.Text:
				case UDXFieldDataType.LongText:
					storageStream.WriteAttribute(FieldNames.DefaultValue, DefaultValue == null ? string.Empty : ((string)DefaultValue).ToString(CultureInfo.InvariantCulture));
					break;

				case UDXFieldDataType.Real:
					storageStream.WriteAttribute(FieldNames.DefaultValue,
                                                     DefaultValue == null ? ((double)0).ToString(CultureInfo.InvariantCulture) : ((double)DefaultValue).ToString(CultureInfo.InvariantCulture));
					break;

				case UDXFieldDataType.FormulaReal:				
					storageStream.WriteAttribute(FieldNames.Expression, Expression);
					break;
			}
			
			storageStream.WriteAttribute(FieldNames.StorageUnitIndex, (int)StorageUnitIndex);

			// Must stay between the attributes and the shared id list, in the position Read
			// expects it.
			EnumeratedElementManager.Write(astream);

			int sharedElementCount  = this.SharedDomainElementTypeIds.Count;
			storageStream.WriteStartElement("SharedDomainElementTypeIds");
			// The count is written as an attribute so Read knows how many child nodes to consume
			// before the end node.
			storageStream.WriteAttribute("SharedDomainElementTypeIdsCount", this.SharedDomainElementTypeIds.Count);
			for (int ii = 0; ii < sharedElementCount; ii++)
			{
				storageStream.WriteStartElement("SharedDomainElementTypeId");
				storageStream.WriteAttribute("Value", this.SharedDomainElementTypeIds[ii]);
				storageStream.WriteEndElement();	//End of SharedDomainElementTypeId element
			}
			storageStream.WriteEndElement();	//End of SharedDomainElementTypeIds element
            storageStream.WriteStartElement("NumericFormatter");
			// A formatter name not found in the presentation manager writes HasFormatter false, so
			// Read rebuilds nothing. Standard formatters are written with only their flag and
			// name, while non-standard ones also write the settings Read needs to rebuild them.
			if (this.Formatter != null)
			{
                var NumericFormatter = NumericPresentationManager[this.Formatter];
				storageStream.WriteAttribute("HasFormatter", NumericFormatter != null);
				if (NumericFormatter != null)
				{
										storageStream.WriteAttribute("IsStandardFormatter", NumericFormatter.IsStandardFormatter);
					storageStream.WriteAttribute("Name", NumericFormatter.Name);
					if (!NumericFormatter.IsStandardFormatter)
					{
					storageStream.WriteAttribute("NumericFormatterId", NumericFormatter.NumericFormatterId);
					storageStream.WriteAttribute("DecimalDigits", NumericFormatter.DecimalDigits);
					storageStream.WriteAttribute("FormatCode", NumericFormatter.FormatCode);
					storageStream.WriteAttribute("Label", NumericFormatter.Label);
					storageStream.WriteAttribute("LabelKey", NumericFormatter.LabelKey);
					storageStream.WriteAttribute("Places", NumericFormatter.Places);
					storageStream.WriteAttribute("ShortLabel", NumericFormatter.ShortLabel);
					}
				}
			}
			else
			{
				storageStream.WriteAttribute("HasFormatter", false);
			}
			storageStream.WriteEndElement();		//NumericFormatter

			storageStream.WriteEndElement();	//UDXElement
		}
	
	
		/// <summary>
		/// Called Validate on on this UDXelement..
		/// </summary>
		public void Validate()
		{
			// Cleared first so a repeated call reports only the current problems.
			UserNotifications.Clear();
			
			IUserNotification notification = null;

			// A null or empty Name is an error; its notification carries References as the single
			// message argument.
			if (Name == null || Name == "" || (Name != null && Name.Length == 0))
			{
				notification = new StandardUserNotification(this.ElementTypeId,
					NotificationLevel.Error, UDXMessageKeys.InvalidName,
					"ProjectFileSource", this.Id, string.Empty, 0,
					new object[]{References}, new[]{Unit.None}, new string[1]);
				UserNotifications.Add(notification);
			}
			// Every type except FormulaReal needs a nonzero Alternative.
			if (DataType != (int)UDXFieldDataType.FormulaReal && Alternative == 0)
			{
				notification = new StandardUserNotification(this.ElementTypeId,
					NotificationLevel.Error, UDXMessageKeys.InvalidAlternativeId,
					"ProjectFileSource", this.Id, string.Empty, 0,
					new object[]{Name, References}, new[]{Unit.None, Unit.None}, new string[2]);
				UserNotifications.Add(notification);
			}

			// For Integer and FormulaReal with a zero Dimension, a storage unit index of -1 or 0
			// together with a non-empty Formatter resets the index to 0 and skips the unit checks.
			// In every other case for these two types, a zero Dimension, an index of 0 or less and
			// a missing Formatter each add their own error. Example: Dimension 0, index 0 and
			// Formatter null skip the reset and add all three errors.
			bool checkUnits = true;
			if (DataType == (int)UDXFieldDataType.Integer || DataType==(int)UDXFieldDataType.FormulaReal)
			{
				if (Dimension == 0)
				{
					if (StorageUnitIndex==((UnitConversionManager.UnitIndex)(-1)) || StorageUnitIndex == 0)
					{
						//force the client's hand. They shouldn't have a fromatter if there is no dimension.
						if (Formatter != string.Empty && Formatter!=null)
						{
							StorageUnitIndex =0;
							checkUnits = false;
						}
					}
				}
				if (checkUnits)
				{
					if (Dimension == 0)
					{
						notification = new StandardUserNotification(this.ElementTypeId,
                                                                    NotificationLevel.Error, UDXMessageKeys.InvalidDimension,
                                                                    "ProjectFileSource", this.Id, string.Empty, 0,
                                                                    new object[] { Name, References }, new[] { Unit.None, Unit.None }, new string[2]);
						UserNotifications.Add(notification);
					}

					if ((int)StorageUnitIndex <= 0)
                    {
                        notification = new StandardUserNotification(this.ElementTypeId,
                                                                    NotificationLevel.Error, UDXMessageKeys.InvalidStorageUnit,
                                                                    "ProjectFileSource", Id, string.Empty, 0,
                                                                    new object[] { Name, References }, new[] { Unit.None, Unit.None }, new string[2]);
						UserNotifications.Add(notification);
					}

					if (Formatter == string.Empty || Formatter == null)
					{
						notification = new StandardUserNotification(this.ElementTypeId,
							NotificationLevel.Error, UDXMessageKeys.InvalidFormatter,
							"ProjectFileSource", this.Id, string.Empty, 0,
							new object[]{Name, References}, new[]{Unit.None, Unit.None}, new string[2]);
						UserNotifications.Add(notification);
					}
				}
			}
			
			// Only Enumerated types check that DefaultValue equals one of the enumerated values.
			if (DataType == (int)UDXFieldDataType.Enumerated && !EnumeratedDefaultValueValid())
			{
				notification = new StandardUserNotification(this.ElementTypeId,
					NotificationLevel.Error, UDXMessageKeys.InvalidEnumerationDefaultValue,
					"ProjectFileSource", this.Id, string.Empty, 0,
					new object[]{Name, References, DefaultValue}, new[]{Unit.None, Unit.None,Unit.None}, new string[3]);
				UserNotifications.Add(notification);
			}
			
			// The element is valid only when no notification at all was added.
			IsValid = (UserNotifications.Count == 0);
		}

		
		#endregion

		#region  helper methods

		/// <summary>
		/// Validate Enumerated default value.
		/// </summary>
		public bool EnumeratedDefaultValueValid()
		{
			// DefaultValue must hold a boxed int here. The loop stops at the first enumerated
			// element whose EnumerationValue matches, and the method returns false when the list
			// is empty or nothing matches.
			int intValue = (int)DefaultValue;
			bool isValid = false;
			for (int index = 0; index < EnumeratedElementManager.Count; index++)
			{
				UDXEnumeratedElement element = EnumeratedElementManager.ElementAt(index);
				if (isValid = element.EnumerationValue == intValue) break;
			}
			return isValid;
		}
		

		/// <summary>
		/// Gets the control manger used by UDXPageControl.
		/// </summary>
		public UDXEnumeratedElementManager EnumeratedElementManager
		{
			get
			{
				// Created on first access with this element as its owner.
				if (m_managerEnumeratedElements == null)
				{
					m_managerEnumeratedElements = new UDXEnumeratedElementManager(this);
				}
				return m_managerEnumeratedElements;
			}
			set{m_managerEnumeratedElements = value;}
		}
		
		
		public bool IsNew
		{
			get{return m_boolIsNew;}
			set{m_boolIsNew=value;}
		}

		public bool IsImported
		{
			get{return m_boolIsImported;}
			set{m_boolIsImported=value;}
		}

		/// <summary>
		/// Gets or sets IsShared.
		/// </summary>
		public bool IsShared
		{
			get{return m_boolIsShared;}
			set{m_boolIsShared = value;}
		}

		public bool IsFormulaBased
		{
			// Derived from DataType alone; no separate flag is stored.
			get{return (DataType == (int)UDXFieldDataType.FormulaReal);}
		}

		public HmIDCollection SharedDomainElementTypeIds
		{
			get
			{
				// Created lazily with capacity ten. The setter can replace the whole list,
				// including the id the constructor added.
				if (m_listSharedDomainElementTypeIds == null) m_listSharedDomainElementTypeIds = new HmIDCollection(10);
				return m_listSharedDomainElementTypeIds;
			}
			set{m_listSharedDomainElementTypeIds = value;}
		}

		public HmIDCollection NotSupportedDomainElementTypeIds
		{
			get
			{
				// Created lazily with capacity ten, so callers never see null.
				if (m_listNotSupportedDomainElementTypeIds == null) m_listNotSupportedDomainElementTypeIds = new HmIDCollection(10);
				return m_listNotSupportedDomainElementTypeIds;
			}
		}

			/// <summary>
		/// Gets the domain data set.
		/// </summary>
        public IDomainDataSet DomainDataSet
		{
			get{return m_dataSet;}
		}

		
		
		
		
		/// <summary>
		/// Gets the element type id.
		/// </summary>
		public int ElementTypeId
		{
			get{return m_intDomainElementTypeId;}
			set{m_intDomainElementTypeId = value;}
		}

		/// <summary>
		/// Gets the element id.
		/// </summary>
		public int Id
		{
			get{return m_intElementId;}
			set{m_intElementId = value;}
		}

		public string Notes
		{
			get{return m_stringNotes;}
			set{m_stringNotes = value;}
		}

		private string GetReferences()
		{
			// With no data set the references text is empty.
			if (DomainDataSet == null)
			{
				return string.Empty;
			}

			int ctr = 0;
			string elementReferences = string.Empty;

			// Each shared id whose type exists in the data set contributes its label followed by
			// ", ", and ids without a type are skipped. Example: ids 5 and 7 labelled Pipe and
			// Pump give "Pipe, Pump, ", which the trim and trailing-comma step below turn into
			// "Pipe, Pump".
			foreach (int domainElementTypeId in SharedDomainElementTypeIds)
			{
				if (DomainDataSet.DomainDataSetType().DomainElementTypeExists(domainElementTypeId))
				{
					IDomainElementType eMan = this.DomainDataSet.DomainDataSetType().DomainElementType(domainElementTypeId);
					if(ctr < SharedDomainElementTypeIds.Count)
					{
						elementReferences = elementReferences + eMan.Label + ", " ;
					}
					else
					{
						elementReferences = elementReferences + eMan.Label;
					}

				}

				ctr++;
			}
			//Check to see if the UDXDomain element id is in the shared list
			int ind = SharedDomainElementTypeIds.IndexOf(ElementTypeId);

			// The element's own type label is appended only when its id is absent from the shared
			// list but the type exists in the data set.
			if ( ind == -1 && DomainDataSet.DomainDataSetType().DomainElementTypeExists(ElementTypeId))
			{
				IDomainElementType eMan = this.DomainDataSet.DomainDataSetType().DomainElementType(ElementTypeId);
				elementReferences = elementReferences + ", " + eMan.Label;
			}
			// Trim removes the final space, and the check below drops one trailing comma left by
			// the loop.
			elementReferences = elementReferences.Trim();
            if (elementReferences.EndsWith(","))
            {
            elementReferences = elementReferences.Substring(0, elementReferences.Length -1);
	}
			return elementReferences;
		}

		public NumericPresentationManager NumericPresentationManager
		{
			get
			{
				return m_npm;
			}
		}
		#endregion
	}
}
