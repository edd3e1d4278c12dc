/*
 * Presents the user-defined fields kept by a UDXElementManager as editable rows, each built from a
 * field the manager looks up by name. The constructor stores the alternative-type delegate and,
 * outside unit tests, three command items, and then builds every field definition, so those fields
 * must be set before the build runs. Choice fields fill their lists on demand through private
 * handlers that return DictionaryEntryEx pairs. The storage unit and formatter lists read the
 * Dimension value stored for the same element. Several fields can be edited only while the element
 * is new, and label or dimension edits are passed on as notifications.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Components;

using DictionaryEntryEx = Syrofen.Support.Support.DictionaryEntryEx;
using DictionaryEntryExStringType = Syrofen.Support.Support.DictionaryEntryExStringType;
using Dimension = Syrofen.Support.Units.Dimension;
using DimensionType = Syrofen.Support.Units.DimensionType;
using FieldNames = Syrofen.UserDataExtensions.Domain.FieldNames;
using IField = Syrofen.Support.Support.IField;
using ICommandItem = Syrofen.Framework.Support.ICommandItem;
using NumericFormatter = Syrofen.Support.Units.NumericFormatter;
using StringKeyDictionaryEntryExComparer = Syrofen.UserDataExtensions.Application.StringKeyDictionaryEntryExComparer;
using TestUnitPermission = Syrofen.Support.Support.TestUnitPermission;
using Unit = Syrofen.Support.Units.Unit;
using UnitConversionManager = Syrofen.Support.Units.UnitConversionManager;
using UDXElement = Syrofen.UserDataExtensions.Domain.UDXElement;
using UDXElementManager = Syrofen.UserDataExtensions.Domain.UDXElementManager;
using UDXFieldDataType = Syrofen.UserDataExtensions.Domain.UDXFieldDataType;


namespace Syrofen.UserDataExtensions.EditorModel
{
	/// <summary>
	/// Editor Model for UDXElement is a implementation of a 
	/// IDomainElementEditorModel.
	/// </summary>
	/// <remarks>
	/// This is a complex editor model in terms of the features it has.
	/// It supports creation via the manager and round trips to the 
	/// database.
	/// </remarks>
	[TypeConverter(typeof(ElementEditorModelTypeConverter))]
	public class UDXElementEditorModel : DisconnectedElementEditorModelBase,
								IDomainElementEditorModel
	{
		#region LifeCycle
		/// <summary>
		/// Primary constructor.
		/// </summary>
		public UDXElementEditorModel(
				IDisconnectedElementManager amanager,
				NumericPresentationManager anpm,
				ChoicesDelegate adelegateAlternativeType,
				ICommandItem acommandCategories,
				ICommandItem acommandEnumeratedField,
				ICommandItem acommandExpression)
			: base("UDXElementEditorModel", amanager, anpm)
		{
			// Stored before the field definitions are built, because the Alternative choice field
			// reads it through AlternativeTypeChoicesDelegate.
			m_delegateAlternativeType = adelegateAlternativeType;

			// While a unit test is running the command items stay null, so no extra edit commands
			// are attached to Category, Default Value Enumerated or Expression.
			if (!TestUnitPermission.IsTestUnitRunning())
			{
				m_commandCategories = acommandCategories;
				m_commandEnumeratedField	= acommandEnumeratedField;
				m_commandExpression			= acommandExpression;
			}
			
			// Called here because InitializeFieldDefinitions is overridden to do nothing; it has
			// to come after the fields above are assigned.
			InitializeFieldDefinitionsImpl();
				
		}

		#endregion

		#region Abstract Method Implementations
		/// <summary>
		/// Returned the Element at a particular position, if it exists. 
		/// </summary>
		protected override object ElementAt(int aiIndex)
		{
			// Indexes straight into the manager, so an index is a position in the manager's
			// element list.
			return(UDXElementManager.ElementAt(aiIndex));
		}
		#endregion

		#region Public Methods and Properties
		/// <summary>
		/// Element ID.
		/// </summary>
		public int ElementIdAt(int aiPosition)
		{
			// The position itself is used as the ID, so position 3 gives ID 3.
			return (aiPosition);
		}

		/// <summary>
		/// Element Type ID.
		/// </summary>
		public int ElementTypeID
		{
			get 
			{
				// Every element reports type 0.
				return(0);
			}
		}

		/// <summary>
		/// Element Id.
		/// </summary>
		public int ElementId
		{
			get
			{
				// Follows the current Position, so the value changes as the editor moves between
				// rows.
				return(Position);
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Initialize field definitions.
		/// </summary>
		/// <remarks>
		/// The base class <see cref="ElementEditorModelBase"/> implementation
		/// is overridden and made virtual, to provide the subclasses the option 
		/// of bypassing the base class implementation.
		/// </remarks>
		protected override void InitializeFieldDefinitions()
		{
		}

		/// <summary>
		/// Initialized field definitions with the element value for each of the
		/// fields.
		/// </summary>
		protected virtual void InitializeFieldDefinitionsImpl()
		{
			// Each field is fetched by name, appended, and then set up through
			// FieldDefinitions[Count-1], the entry just added; that setup must stay directly after
			// its Add. The order of the Adds is the order of the definitions.
			IField						ifield = null;
			// Alternative
			ifield = UDXElementManager.Field(FieldNames.AlternativeFieldName);
			// The choice list comes from the delegate given to the constructor. Key is shown and
			// Value is stored, and the read-only delegate locks the field once the element is no
			// longer new.
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(
											ifield.Name,
											(DisconnectedElementEditorModelBase)this,
											ifield,
											AlternativeTypeChoicesDelegate,
											true));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoiceValueMember = "Value";
			((FieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnlyDelegate = HandleIsNewAttributeReadOnly;

			// Category
			ifield = UDXElementManager.Field(FieldNames.CategoryFieldName);
			FieldDefinitions.Add(
				FieldDefinition.NewFieldDefinition(this, ifield, ifield.Name));

			// The category command is attached only when one was supplied.
			if (null != CategoryCommandItem)
			{
				((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ExtraEditCommands.Add(
					CategoryCommandItem);
			}

			// Data Type
			ifield = UDXElementManager.Field(FieldNames.DataTypeFieldName);
			// Choices are built from the UDXFieldDataType enum and are locked for existing
			// elements, like Alternative.
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(
											ifield.Name,
											(DisconnectedElementEditorModelBase)this,
											ifield,
											HandleDataTypeList,
											true));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoiceValueMember = "Value";
			((FieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnlyDelegate = HandleIsNewAttributeReadOnly;

			// Default Value Integer
			ifield = UDXElementManager.Field(FieldNames.DefaultValueIntegerFieldName);
			// Each data type has its own default-value field, added as a plain definition.
			FieldDefinitions.Add(
				FieldDefinition.NewFieldDefinition(this, ifield, ifield.Name));

			// Default Value Real
			ifield = UDXElementManager.Field(FieldNames.DefaultValueRealFieldName);
			FieldDefinitions.Add(
				FieldDefinition.NewFieldDefinition(this, ifield, ifield.Name));

			// Default Value Text
			ifield = UDXElementManager.Field(FieldNames.DefaultValueTextFieldName);
			FieldDefinitions.Add(
				FieldDefinition.NewFieldDefinition(this, ifield, ifield.Name));

			// Default Value Long Text
			ifield = UDXElementManager.Field(FieldNames.DefaultValueLongTextFieldName);
			FieldDefinitions.Add(
				FieldDefinition.NewFieldDefinition(this, ifield, ifield.Name));

			// Default Value Boolean
			ifield = UDXElementManager.Field(FieldNames.DefaultValueBooleanFieldName);
			FieldDefinitions.Add(
				FieldDefinition.NewFieldDefinition(this, ifield, ifield.Name));

			// Default Value DateTime
			ifield = UDXElementManager.Field(FieldNames.DefaultValueDateTimeFieldName);
			// The cast expects NewFieldDefinition to return a DateTimeFieldDefinition for this
			// field. Under en-US the format becomes "M/d/yyyy h:mm:ss tt".
			FieldDefinitions.Add(
				FieldDefinition.NewFieldDefinition(this, ifield, ifield.Name));
			((DateTimeFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).Format = DateTimeFormat.Custom;
			((DateTimeFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).CustomFormat = 
				CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern+
				" "+
				CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;

			// Default Value Enumerated
			ifield = UDXElementManager.Field(FieldNames.DefaultValueEnumeratedFieldName);
			FieldDefinitions.Add(
				FieldDefinition.NewFieldDefinition(this, ifield, ifield.Name));

			// The command is attached only outside unit tests and only when one was supplied.
			if (!TestUnitPermission.IsTestUnitRunning() && (null != EnumeratedFieldCommandItem))
			{
				((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ExtraEditCommands.Add(
					EnumeratedFieldCommandItem);
			}
			
			// Dimension
			ifield = UDXElementManager.Field(FieldNames.DimensionFieldName);
			// Kept in a local so its ValueSet event can be hooked. The storage unit and formatter
			// lists later read this field's value for the same element.
			IFieldDefinition ifdDimension = ChoiceFieldDefinitionFactory.New(
											ifield.Name,
											(DisconnectedElementEditorModelBase)this,
											ifield,
											HandleDimensionList,
											true);
			FieldDefinitions.Add(ifdDimension);
			((FieldDefinitionBase)ifdDimension).ValueSet +=
				new EventHandler(HandleDimension_ValueSet);
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoiceValueMember = "Value";
			((FieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnlyDelegate = HandleIsNewAttributeReadOnly;
			
			// Storage Unit
			ifield = UDXElementManager.Field(FieldNames.StorageUnitIndexFieldName);
			// The unit choices depend on the element's current Dimension value, so the list is
			// rebuilt per element rather than fixed.
			FieldDefinitions.Add(
				ChoiceFieldDefinitionFactory.New(
						ifield.Name,
						(DisconnectedElementEditorModelBase)this,
						ifield,
						HandleUnitList,
						true)
			);
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoiceValueMember = "Value";
			((FieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnlyDelegate = HandleIsNewAttributeReadOnly;
			
			// Field Order
			ifield = UDXElementManager.Field(FieldNames.FieldOrderFieldName);
			// Field Order is added as a plain definition.
			FieldDefinitions.Add(
				FieldDefinition.NewFieldDefinition(this, ifield, ifield.Name));

			// Formatter
			ifield = UDXElementManager.Field(FieldNames.FormatterFieldName);
			// Unlike the other choice fields, no read-only delegate is set, so the formatter can
			// still change on existing elements.
			FieldDefinitions.Add(
				ChoiceFieldDefinitionFactory.New(
						ifield.Name,
						(DisconnectedElementEditorModelBase)this,
						ifield,
						HandleFormatterList,
						true));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoiceValueMember = "Value";
			
			// Label
			ifield = UDXElementManager.Field(FieldNames.LabelFieldName);
			// Label edits raise an items-changed notification through
			// UDXElementEditorModel_ValueSet.
			FieldDefinitions.Add(
				FieldDefinition.NewFieldDefinition(this, ifield, ifield.Name));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ValueSet +=
				new EventHandler(UDXElementEditorModel_ValueSet);

			// Name
			// Name may only be set on new Attributes and should be read only elsewhere.
			ifield = UDXElementManager.Field(FieldNames.NameFieldName);
			// The same new-element check used for the choice fields makes Name fixed once the
			// element exists.
			FieldDefinitions.Add(
				FieldDefinition.NewFieldDefinition(this, ifield, ifield.Name));
			((FieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnlyDelegate =
				HandleIsNewAttributeReadOnly;

			// References
			ifield = UDXElementManager.Field(FieldNames.ReferencesFieldName);
			// References is always read-only here.
			FieldDefinitions.Add(
				FieldDefinition.NewFieldDefinition(this, ifield, ifield.Name));
			((FieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnly = true;

			// Notes
			ifield = UDXElementManager.Field(FieldNames.NotesFieldName);
			FieldDefinitions.Add(
				FieldDefinition.NewFieldDefinition(this, ifield, ifield.Name));
			// Expression
			ifield = UDXElementManager.Field(FieldNames.ExpressionFieldName);
			// Expression is read-only in place and can be changed only through the expression
			// command, if one is attached.
			FieldDefinitions.Add(
				FieldDefinition.NewFieldDefinition(this, ifield, ifield.Name));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnly = true;

			if (!TestUnitPermission.IsTestUnitRunning() && (null != ExpressionCommandItem))
			{
				((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ExtraEditCommands.Add(
					ExpressionCommandItem);
			}
		}
		#endregion

		#region Event Handling
		/// <summary>
		/// Tells the current element that its dimension changed, so it can react to the new value.
		/// ElementId is the Position, so this targets the row being edited.
		/// </summary>
		private void HandleDimension_ValueSet(object sender, EventArgs e)
		{
			// When the user deletes the last element, this occurs at 
			// that point, without an element, but the position is 0.
			// This bypasses the problem.
			if (-1 == Position)
			{
				return;
			}
			UDXElementManager.ElementAt(ElementId).HandleDimensionChanged();
		}

		/// <summary>
		/// The list is the same for every element; it is built from the UDXFieldDataType enum
		/// alone.
		/// </summary>
		private IList HandleDataTypeList(IFieldDefinition afd, int aintId)
		{
			UDXElement uelement = ElementAt(aintId) as UDXElement;
			return ChoiceFieldDefinitionFactory.NewFactoryChoiceList(typeof(UDXFieldDataType));
		}

		/// <summary>
		/// The choices are the dimensions known to UnitConversionManager, filtered and sorted by
		/// NewDimensionChoiceList.
		/// </summary>
		private IList HandleDimensionList(IFieldDefinition afd, int aintId)
		{
			return NewDimensionChoiceList(typeof(DimensionType));
		}

		private IList HandleUnitList(IFieldDefinition afd, int aintId)
		{
			// Reads the DimensionType stored for this element and maps it to a Dimension. Each of
			// its sorted units becomes a label-to-index pair, so the stored value is the unit's
			// index in UnitConversionManager.
			FieldDefinition         fdDimension = (FieldDefinition)FieldDefinitionNamed(FieldNames.DimensionFieldName);
			DimensionType           dimensionType   = (DimensionType)fdDimension.GetValueAt(aintId);
			Dimension				dimDimension	= Dimension.FromEnum(dimensionType);
			IList                   unitArray       = dimDimension.AvailableUnitsSorted;
			IList                   unitsForList    = new System.Collections.ArrayList(unitArray.Count);
			for (int i = 0; i < unitArray.Count; i++)
			{
				unitsForList.Add(NewFactoryChoiceListElement(
					((Unit)unitArray[i]).Label,
					UnitConversionManager.Current.UnitIndexFor((Unit)unitArray[i])));
			}
			return unitsForList;
		}

		private IList HandleFormatterList(IFieldDefinition afd, int aintId)
		{
			// A formatter is offered when its dimension name matches the element's dimension name,
			// ignoring case.
			FieldDefinition         fdDimension = (FieldDefinition)FieldDefinitionNamed(FieldNames.DimensionFieldName);
			DimensionType           dimensionType   = (DimensionType)fdDimension.GetValueAt(aintId);
			Dimension				dimDimension	= Dimension.FromEnum(dimensionType);
			IList               formatters  = NumericPresentationManager.Elements();
			IList               fclistFormattersAsChoiceList = new ArrayList(formatters.Count);
			foreach (NumericFormatter formatter in formatters)
			{
				// Both names are lowercased with the invariant culture, so "Length" and "LENGTH"
				// match.
				if (formatter.Dimension.Name.ToLower(CultureInfo.InvariantCulture) == dimDimension.Name.ToLower(CultureInfo.InvariantCulture))
				{
					// The stored value is the lowercased formatter name, so a formatter named
					// "MetricLength" is saved as "metriclength".
					fclistFormattersAsChoiceList.Add(NewFactoryChoiceListElement(
						formatter.Label,
						formatter.Name.ToLower(CultureInfo.InvariantCulture)
					));
				}
			}

			return fclistFormattersAsChoiceList;
		}


		private IList NewDimensionChoiceList(Type atypeEnum)
		{
			// Only dimensions with at least one formatter are listed, so the Formatter field
			// always has a choice for the chosen dimension.
			IList              dcdesArray = UnitConversionManager.Current.AvailableDimensions();
			IList              idtcList   = new ArrayList(dcdesArray.Count);

			for (int i = 0; i < dcdesArray.Count; i++)
			{
				Dimension dd = (Dimension)dcdesArray[i];
				if (HasFormatter(dd))
				{
					idtcList.Add(NewFactoryChoiceListElement(
						dd.Label,
						dd.EnumValue));
				}
			}

			((ArrayList)idtcList).Sort(new StringKeyDictionaryEntryExComparer());
			return idtcList;
		}

		/// <summary>
		/// Builds every choice entry in this class, with the key as display text and the value as
		/// what gets stored. This matches ChoiceDisplayMember "Key" and ChoiceValueMember "Value".
		/// </summary>
		private object NewFactoryChoiceListElement(
							object  aoKey,
							object  aoValue)
		{
			// Want the list to be sorted by value (display label), not key (value)
			return new DictionaryEntryEx(aoKey, aoValue, DictionaryEntryExStringType.Value);
		}

		// Returns whether the attribute that is the data source is new.
		// Used to disable select items.
		private bool HandleIsNewAttributeReadOnly(IFieldDefinition afd, int aintId)
		{
			// Returns true, meaning read-only, for any element whose IsNew is false. The cast
			// expects every element to be a UDXElement.
			return ! ((UDXElement)ElementAt(aintId)).IsNew;
		}

		private bool HasFormatter(Dimension adimension)
		{
			// Scans the formatters in order and returns at the first one whose Dimension equals
			// the argument; an empty list gives false.
			IList      formatters  = NumericPresentationManager.Elements();
			for (int i = 0; i < formatters.Count; i++)
			{
				if (((NumericFormatter)formatters[i]).Dimension == adimension)
					return true;
			}
			return false;
		}
		#endregion

		#region Properties
		protected UDXElementManager UDXElementManager 
		{	
			get
			{
				// The manager passed to the constructor is expected to be a UDXElementManager;
				// every field lookup goes through this cast.
				return ((UDXElementManager)ElementManager);
			}
		}

		private ChoicesDelegate AlternativeTypeChoicesDelegate
		{
			get
			{
				return(m_delegateAlternativeType);
			}
		}

		private ICommandItem CategoryCommandItem
		{
			get
			{
				return(m_commandCategories);
			}
		}

		private ICommandItem EnumeratedFieldCommandItem
		{
			get
			{
				return(m_commandEnumeratedField);
			}
		}

		private ICommandItem ExpressionCommandItem
		{
			get
			{
				return(m_commandExpression);
			}
		}
		#endregion
		#region Related Events
		/// <summary>
		/// Runs when the label changes. It returns early when Position is negative or past the end,
		/// which also covers a position left behind after a delete.
		/// </summary>
		private void UDXElementEditorModel_ValueSet(object sender, EventArgs e)
		{
			if (Position < 0 || Position >= Count)
			{
				return;
			}
			UDXElement uelement = (UDXElement)ElementAt(Position);
			// Copies the element's shared type IDs into a new list, which travels with the
			// notification.
			IList      ilist	= new ArrayList(uelement.SharedDomainElementTypeIds.Count);
			for (int	intct = 0; intct < uelement.SharedDomainElementTypeIds.Count; intct++)
			{
				ilist.Add(uelement.SharedDomainElementTypeIds[intct]);
			}
			// A shared element raises a Sort change so its dependents can reorder. Otherwise
			// ItemChangedNoAffect is raised with the same ID list.
			if (uelement.IsShared)
			{
				OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.Sort, ilist));
			}
			else
			{
				OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemChangedNoAffect, ilist));
			}
		}

		#endregion

		#region Related Variables
		/// <summary>
		/// Set once in the constructor. The three command items remain null while a unit test is
		/// running.
		/// </summary>
		private ChoicesDelegate	m_delegateAlternativeType;
		private ICommandItem	m_commandCategories;
		private ICommandItem	m_commandEnumeratedField;
		private ICommandItem	m_commandExpression;
		#endregion
	}
}
