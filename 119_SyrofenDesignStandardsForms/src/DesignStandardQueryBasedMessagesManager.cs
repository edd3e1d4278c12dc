using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Storage;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.DesignStandards.Calculations;

namespace Syrofen.DesignStandards.Forms
{
	/// <summary>
	/// Collections of design standards messages
	/// </summary>
	public partial class DesignStandardQueryBasedMessagesManager : SelectableObjectListManagerBase, IUserNotificationManager , IDesignStandardQueryMessageManager, IDesignStandardMessageManager
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DesignStandardQueryBasedMessagesManager"/> class.
		/// </summary>
		public DesignStandardQueryBasedMessagesManager()
		{
			// The list is created before InitializeFields so fields built there that hold this
			// manager never see a null message list.
			m_designStandardMessages = new List<IDesignStandardMessage>();
			InitializeFields();
		}

		/// <summary>
		/// Gets the message at the specified index location.
		/// </summary>
		/// <param name="aintIndex">Index of the message requested.</param>
		/// <returns>Message builded from message key at specified index location.</returns>
		public string GetMessageFor(int aintIndex)
		{
			// Indexes into the base element list, not DesignStandardMessages; the two lists only
			// match while every add goes through Add or Add(List).
			return GetMessageFor((IDesignStandardMessage)(Elements()[aintIndex]));
		}

		/// <summary>
		/// Gets the message corresponding to specified design standard message.
		/// </summary>
		/// <param name="amessage">The design standard message whose corresponding message needs to be returned.</param>
		/// <returns>Message corresponding to specified design standard message. For example, "Velocity is greater than 10 ft/s" if design standard is velocity greater than 10 and working unit is ft/s.</returns>
		public string GetMessageFor(IDesignStandardMessage amessage)
		{
			// The parameters fill the placeholders of the text resource named by MessageKey, so
			// their order must match the order the resource expects.
			return TextManager.Current[amessage.MessageKey, GetStringParameters(amessage)];
		}

		/// <summary>
		/// Gets the parameters as a string, used to build the message.
		/// </summary>
		/// <param name="amessage">The design standard message needs to be analyzed to get the relevant parameters.</param>
		/// <returns>A string consisting of design standard message information in a string.</returns>
		private string[] GetStringParameters(IDesignStandardMessage amessage)
		{
			// With no data set attached there is nothing to resolve fields or display units
			// against, so the message is built with no parameters.
			if (DomainDataSet == null)
			{
				return (new string[0]);
			}
			// Refreshes the target field name from the data set before the loop, so a renamed
			// field shows its current name.
			amessage.UpdateTargetFieldName(DesignStandardLibrary.GetField(DomainDataSet, amessage.ElementType, amessage.TargetFieldName, amessage.TargetAlternativeName));

			// The result is sized by Parameters but filled by WorkingUnits; parameters beyond the
			// last working unit stay null.
			string[] stringParameters = new string[amessage.Parameters.Length];
			for (int i = 0; i < amessage.WorkingUnits.Length; i++)
			{
				Unit unit = amessage.WorkingUnits[i];
				// Unitless parameters are shown as given, with no conversion or unit label.
				if (unit == null || unit == Unit.None || unit == Unit.UnitlessUnit)
				{
					stringParameters[i] = amessage.Parameters[i].ToString();
				}
				else
				{
					IField field = DesignStandardLibrary.GetField(DomainDataSet, amessage.ElementType, amessage.TargetFieldName, amessage.TargetAlternativeName);
					// Parameters hold values in the working (storage) unit; Double.Parse throws if
					// the text is not a number in the current culture.
					double storedValue = Double.Parse(amessage.Parameters[i].ToString());
					Unit storageUnit = amessage.WorkingUnits[i];
					// The display unit starts as the storage unit, so a field with no formatter
					// name shows the value unconverted.
					Unit displayUnit = storageUnit;
					if (((IDomainField)field).FieldType.NumericFormatterName != null)
					{
						displayUnit = (DomainDataSet as DomainDataSetBase).PresentationUnitManager.GetDisplayUnitFor(((IDomainField)field).FieldType.NumericFormatterName);
					}
					// Converts only between units of the same dimension; for example 3.048 stored
					// in m/s shows as 10 when the display unit is ft/s.
					if (displayUnit.Dimension == storageUnit.Dimension && displayUnit != storageUnit)
					{
						storedValue = displayUnit.ConvertFrom(storedValue, storageUnit);
					}

					// The formatter looked up by name applies the user's precision; without one
					// the raw double and the long unit label are used.
					Support.Units.NumericFormatter numericFormatter = NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName];
					if (numericFormatter != null)
					{
						NumericConversionHandler numericConversionHandler = new NumericConversionHandler(numericFormatter.DisplayUnit, numericFormatter);
						string storedStringValue = numericConversionHandler.ViewStringFromStorageDouble(storedValue);
						// Trim drops the trailing space when the unit label is empty.
						stringParameters[i] = string.Concat(storedStringValue, " ", displayUnit.ShortLabel).Trim();
					}
					else
					{
						stringParameters[i] = string.Concat(storedValue, " ", displayUnit.Label).Trim();
					}
				}
			}
			return stringParameters;
		}

		/// <summary>
		/// Adds the specified design standard message to the list manager.
		/// </summary>
		/// <param name="aarrayArgs">Represents an array of objects consisting of the relevant information about the design standard message.</param>
		/// <returns>Addded object.</returns>
		public override object Add(object[] aarrayArgs)
		{
			// The base list and DesignStandardMessages are kept in step so both hold the new
			// element.
			IDesignStandardMessage newElement = (IDesignStandardMessage)base.Add(aarrayArgs);
			DesignStandardMessages.Add(newElement);
			return newElement;
		}

		/// <summary>
		/// Adds the specified messages to the list manager.
		/// </summary>
		/// <param name="messages">The messages to be added.</param>
		public void Add(List<IDesignStandardMessage> messages)
		{
			// UnalteredListManager is pointed at the same list, so later filtering starts from the
			// full set of messages.
			ListManager.AddRange(messages);
			UnalteredListManager = ListManager;
			SetDefaultValues(-1);

			DesignStandardMessages.AddRange(messages);
			// Raised after both lists hold the new messages, so listeners read a complete set.
			DesignStandardsChecked();
		}

		/// <summary>
		/// Clears all the messages from the list manager.
		/// </summary>
		public void Clear()
		{
			m_designStandardMessages.Clear();
			Elements().Clear();
			// Listeners are told about the empty state as well, so views showing old messages can
			// refresh.
			DesignStandardsChecked();
		}

		/// <summary>
		/// Fires the event "DesignStandardsCheckedHandler" through DesignStandardsCheckedEvent of this instance.
		/// </summary>
		public void DesignStandardsChecked()
		{
			DesignStandardsCheckedEvent(new EventArgs());
		}

		#region IObjectListManager Members

		/// <summary>
		/// Gets the type of the element.
		/// </summary>
		/// <value>The type of the element.</value>
		public override Type ElementType
		{
			get
			{
				return typeof(IDesignStandardMessage);
			}
		} //TD: ElementType

		/// <summary>
		/// Gets the supported fields.
		/// </summary>
		/// <returns></returns>
		public override FieldCollection SupportedFields()
		{
			// Fields are rebuilt on every call, so each caller gets new field instances rather
			// than ones shared with earlier callers.
			InitializeFields();
			return Fields;
		}

		/// <summary>
		/// Gets the field.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns></returns>
		public IField Field(string name)
		{
			if (FieldMap.ContainsKey(name))
			{
				return FieldMap[name];
			}
			else
			{
				return null;
			}
		}

		#endregion

		#region IStorageElement Members

		/// <summary>
		/// Writes the specified astream.
		/// </summary>
		/// <param name="astream">The astream.</param>
		public void Write(IStorageWriteStream astream)
		{
		}

		/// <summary>
		/// Reads the specified astream.
		/// </summary>
		/// <param name="astream">The astream.</param>
		/// <param name="version">The version.</param>
		public void Read(IStorageReadStream astream, int version)
		{
		}

		/// <summary>
		/// Posts the read.
		/// </summary>
		public void PostRead()
		{
		}

		#endregion

		#region SelectableObjectListManagerBase Members
		/// <summary>
		/// Creates elements for the list manager.
		/// </summary>
		/// <param name="aarrayArgs">An array of parameters for an element.</param>
		/// <returns>An array of parameters for an element.</returns>
		protected override object NewElement(object[] aarrayArgs)
		{
			// A placeholder message used when no arguments are given or the design standard type
			// is not recognised.
			NumericalDesignStandardMessage defaultElement = new NumericalDesignStandardMessage("Default Message", NotificationLevel.Error, 1, 1, "Default", string.Empty, string.Empty, string.Empty,
				ComparisonOperator.LessThan, "0", Unit.None, "default value");

			if (aarrayArgs == null || aarrayArgs.Length == 0)
			{
				return defaultElement;
			}

			// The element at index 11 is both the type selector and the last constructor argument.
			DesignStandardType inputDesignStandardType = (DesignStandardType)aarrayArgs[11];
			switch (inputDesignStandardType)
			{
				case DesignStandardType.Numerical:
					return new NumericalDesignStandardMessage(
						aarrayArgs[0].ToString(), (NotificationLevel)aarrayArgs[1], (int)aarrayArgs[2],
						(int)aarrayArgs[3], aarrayArgs[4].ToString(), (string)aarrayArgs[5],
						(string)aarrayArgs[6], (string)aarrayArgs[7], (ComparisonOperator)aarrayArgs[8],
						aarrayArgs[9].ToString(), (Unit)aarrayArgs[10], aarrayArgs[11]);
				case DesignStandardType.Range:
					return new NumericalRangeDesignStandardMessage(
						aarrayArgs[0].ToString(), (NotificationLevel)aarrayArgs[1], (int)aarrayArgs[2],
						(int)aarrayArgs[3], aarrayArgs[4].ToString(), (string)aarrayArgs[5],
						(string)aarrayArgs[6], (string)aarrayArgs[7], (ComparisonOperator)aarrayArgs[8],
						aarrayArgs[9].ToString(), (Unit)aarrayArgs[10], aarrayArgs[11]);
				case DesignStandardType.Nonnumerical:
					return new NonNumericalDesignStandardMessage(
						aarrayArgs[0].ToString(), (NotificationLevel)aarrayArgs[1], (int)aarrayArgs[2],
						(int)aarrayArgs[3], aarrayArgs[4].ToString(), (string)aarrayArgs[5],
						(string)aarrayArgs[6], (string)aarrayArgs[7], (ComparisonOperator)aarrayArgs[8],
						aarrayArgs[9].ToString(), (Unit)aarrayArgs[10], aarrayArgs[11]);
				case DesignStandardType.Enumerated:
					// Enumerated messages take no unit, so element 10 is skipped.
					return new EnumeratedDesignStandardMessage(
						aarrayArgs[0].ToString(), (NotificationLevel)aarrayArgs[1], (int)aarrayArgs[2],
						(int)aarrayArgs[3], aarrayArgs[4].ToString(), (string)aarrayArgs[5],
						(string)aarrayArgs[6], (string)aarrayArgs[7], (ComparisonOperator)aarrayArgs[8],
						aarrayArgs[9].ToString(), aarrayArgs[11]);
				default:
					return defaultElement;
			}
		}

		/// <summary>
		/// Sets the default values. Messages have no default values to set.
		/// </summary>
		/// <param name="aiPosition">The position.</param>
		protected override void SetDefaultValues(int aiPosition)
		{
		}

		/// <summary>
		/// Initializes the fields.
		/// </summary>
		private void InitializeFields()
		{
			// Capacity matches the ten fields added below.
			int intSize = 10;
			m_fields = new FieldCollection(intSize);
			m_fieldMap = new Dictionary<string, IField>(intSize);
			IField objField = null;

			objField = new ObjectListAttributeModel(
				new DisconnectedAttributeDefinition("MessageId", typeof(int), "MessageId", Unit.None,
					ChoiceValidaterFactory.Current.None(), "MessageId",
					TextManager.Current["domainStandardFieldsCategory"], string.Empty, 0),
				this, "MessageId");
			Fields.Add(objField);
			FieldMap.Add(objField.Name, objField);

			objField = new ElementTypeField(this, new GetDomainDataSetDelegate(GetDomainDataSet));
			Fields.Add(objField);
			// Several fields are keyed by a literal rather than objField.Name, so Field lookups
			// depend on these literals.
			FieldMap.Add("ElementType", objField);

			objField = new ElementIDField(this);
			Fields.Add(objField);
			FieldMap.Add("ElementId", objField);

			objField = new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Label", typeof(string)), this, "Label");
			Fields.Add(objField);
			FieldMap.Add("Label", objField);

			objField = new ObjectListAttributeModel(new DisconnectedAttributeDefinition("HelpId", typeof(string), "HelpId"), this, "HelpId");
			Fields.Add(objField);
			FieldMap.Add(objField.Name, objField);

			objField = new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Level", typeof(NotificationLevel), "Level"), this, "Level");
			Fields.Add(objField);
			FieldMap.Add(objField.Name, objField);

			objField = new DesignStandardDisplayMessageField(this);
			Fields.Add(objField);
			// The displayed message text is exposed under the MessageKey column.
			FieldMap.Add("MessageKey", objField);

			objField = new ObjectListAttributeModel(new DisconnectedAttributeDefinition("SourceKey", typeof(string)), this, "SourceKey");
			Fields.Add(objField);
			FieldMap.Add(objField.Name, objField);

			objField = new LabelField(this, new GetDomainDataSetDelegate(GetDomainDataSet), "ScenarioId");
			Fields.Add(objField);
			FieldMap.Add("ScenarioId", objField);

			objField = new ObjectListAttributeModel(new DisconnectedAttributeDefinition("TimeStepIndex", typeof(string)), this, "TimeStepIndex");
			Fields.Add(objField);
			FieldMap.Add("TimeStepIndex", objField);
		}

		/// <summary>
		/// Gets the domain data set.
		/// </summary>
		/// <returns>The domain data set.</returns>
		private IDomainDataSet GetDomainDataSet()
		{
			return DomainDataSet;
		}
		#endregion
		#region Events
		/// <summary>
		/// Raises the <see cref="E:DesignStandardsCheckedHandler"/> event.
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected virtual void DesignStandardsCheckedEvent(EventArgs e)
		{
			// Copying the delegate first keeps a handler removed on another thread from leaving a
			// null call.
			EventHandler handler = DesignStandardsCheckedHandler;
			if (handler != null)
			{
				handler(this, e);
			}
		}
		/// <summary>
		/// Design Standards Checked Event Handler that is called when Design Standards have been checked
		/// </summary>
		public event EventHandler DesignStandardsCheckedHandler;
		#endregion 
		#region class contants
		/// <summary>
		/// Field type id of the unified length of derived link results.
		/// </summary>
		public const int DerivedLinkResults_UnifiedLengthFieldTypeID = 2176;

		/// <summary>
		/// Field type id of the slope of derived link results.
		/// </summary>
		public const int DerivedLinkResults_SlopeFieldTypeID = 2178;

		/// <summary>
		/// Field type id of the unified rise of derived physical link results.
		/// </summary>
		public const int DerivedPhysicalLinkResults_UnifiedRiseFieldTypeID = 2181;

		/// <summary>
		/// Field type id of the pressure pipe height of derived link results.
		/// </summary>
		public const int DerivedLinkResults_PressurePipeHeightFieldTypeID = 1202;

		#region IStorageElement
		/// <summary>
		/// Gets the unique Id for Message manager
		/// </summary>
		public int Id
		{
			get
			{
				// Persisted id of this storage element; changing it would stop stored data from
				// matching this manager.
				return 1439;
			}
		}//TD:

		/// <summary>
		/// The lazy-load flag for the given StorageElement.  If this flag is true, then the element is not
		/// required to be read in.  This is most often used in cases where the collection is automatically
		/// recreated based on the historical data.  For example, ModelingScenario is lazy-load, because it
		/// is automatically recreated based on the contents of its parent ModelingElement.
		/// </summary>
		public bool LazyRead
		{
			get
			{
				return false;
			}
		}//TD:

		/// <summary>
		/// Gets the Name of the Message Collection.
		/// </summary>
		public string Name
		{
			get
			{
				return "DesignStandardMessagesManager";
			}
		}
		#endregion

		#region IStogageAtom
		/// <summary>
		/// Gets the read/write element version.
		/// </summary>
		public int Version { get { return 3; } }
		#endregion
		#endregion

		#region Properties

		/// <summary>
		/// Backing field for the Fields collection.
		/// </summary>
		private FieldCollection m_fields;

		/// <summary>
		/// Gets the fields.
		/// </summary>
		/// <value>The fields collection.</value>
		private FieldCollection Fields
		{
			get { return m_fields; }
		}

		/// <summary>
		/// Backing field for the <see cref="FieldMap"/> property.
		/// </summary>
		private IDictionary<string, IField> m_fieldMap;

		/// <summary>
		/// Gets the map of <see cref="IField"/> instances supported by the <see cref="DesignStandardQueryBasedMessagesManager"/>
		/// with the field name as the key.
		/// </summary>
		private IDictionary<string, IField> FieldMap
		{
			get { return m_fieldMap; }
		}

		/// <summary>
		/// Backing field for DomainDataSet.
		/// </summary>
		IDomainDataSet m_domainDataSet;

		/// <summary>
		/// Gets or sets the domain data set.
		/// </summary>
		/// <value>The domain data set.</value>
		public IDomainDataSet DomainDataSet
		{
			get { return m_domainDataSet; }
			set { m_domainDataSet = value; }
		}

		/// <summary>
		/// Backing field for the element collection of design standard messages.
		/// </summary>
		private  List<IDesignStandardMessage> m_designStandardMessages;

		/// <summary>
		/// Gets the element collection of design standard messages.
		/// </summary>
		/// <value>The collection of design standard messages.</value>
		public List<IDesignStandardMessage> DesignStandardMessages
		{
			get { return m_designStandardMessages; }
		}

		/// <summary>
		/// Backing field for NumericPresentationManager.
		/// </summary>
		private NumericPresentationManager m_numericPresentationManager;

		/// <summary>
		/// Gets or sets the numeric presentation manager.
		/// </summary>
		/// <value>The numeric presentation manager.</value>
		public NumericPresentationManager NumericPresentationManager
		{
			get
			{
				if (m_numericPresentationManager == null)
				{
					// Without an assigned manager a new one is returned on every get and is not
					// kept.
					return new NumericPresentationManager();
				}
				else
				{
					return m_numericPresentationManager;
				}
			}
			set { m_numericPresentationManager = value; }
		}

		#endregion
	} //TD: DesignStandardQueryBasedMessagesManager

	/// <summary>
	///  Displayed message
	/// </summary>
	class DesignStandardDisplayMessageField : IField, IAttributeDefinition
	{
		/// <summary>
		///  Displayed message
		/// </summary>
		public DesignStandardDisplayMessageField(DesignStandardQueryBasedMessagesManager anotificationManager)
		{
			m_messageManager = anotificationManager;
		}

		/// <summary>
		///  Displayed message
		/// </summary>
		public object GetValue(int aintIndex)
		{
			// The index is passed straight through as a list position, so element ids must equal
			// list positions.
			return DesignStandardQueryBasedMessagesManager.GetMessageFor(aintIndex);
		}

		/// <summary>
		/// Gets a unique, persisted <i>id</i> associated with the object.
		/// </summary>
		/// <returns>A value of a string.</returns>
		public int Id
		{
			get { return 0; }
		}

		/// <summary>
		/// Gets the notes.
		/// </summary>
		public string Notes
		{
			get
			{
				return string.Empty;
			}
			set { }
		}

		/// <summary>
		///  Displayed message
		/// </summary>
		public IDictionary GetValues(HmIDCollection ids)
		{
			IDictionary objValues = new Hashtable(ids.Count);
			for (int i = 0; i < ids.Count; i++)
			{
				// Each id is used as a list position, so an id past the end of the list throws.
				objValues[ids[i]] = GetValue(ids[i]);
			}

			return objValues;
		}

		/// <summary>
		/// Displayed message
		/// </summary>
		public IDictionary GetValues()
		{
			IDictionary objValues = new Hashtable(DesignStandardQueryBasedMessagesManager.Count);
			for (int i = 0; i < DesignStandardQueryBasedMessagesManager.Count; i++)
			{
				objValues[i] = GetValue(i);
			}

			return objValues;
		}

		/// <summary>
		/// Gets the NAME.
		/// </summary>
		/// <value>The Name.</value>
		public string Name
		{
			get { return "MessageKey"; }
		}

		/// <summary>
		/// Gets the data type.
		/// </summary>
		public FieldDataType FieldDataType
		{
			get { return FieldDataType.Text; }
		}

		/// <summary>
		/// Gets the LABEL.
		/// </summary>
		public string Label
		{
			get { return TextManager.Current[this.Name + "Label"]; }
			set { }
		}

		/// <summary>
		/// Gets the CATEGORY.
		/// </summary>
		/// <value>The Category.</value>
		public string Category
		{
			get { return TextManager.Current["domainStandardFieldsCategory"]; }
			set { }
		}

		/// <summary>
		/// Gets the default value.
		/// </summary>
		public object DefaultValue
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// Gets the type.
		/// </summary>
		public Type Type
		{
			get { return typeof(string); }
		}

		/// <summary>
		/// Gets the type category.
		/// </summary>
		public string TypeCategory
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// Gets the storage unit label.
		/// </summary>
		public Unit StorageUnit
		{
			get { return Unit.None; }
		}

		/// <summary>
		/// Gets the validation manager.
		/// </summary>
		public Syrofen.Framework.Support.IChoiceValidater Validater
		{
			get { return null; }
		}

		#region private property
		/// <summary>
		///  Displayed message
		/// </summary>
		private DesignStandardQueryBasedMessagesManager DesignStandardQueryBasedMessagesManager
		{
			get { return m_messageManager; }
		}

		/// <summary>
		/// The messages manager.
		/// </summary>
		private DesignStandardQueryBasedMessagesManager m_messageManager;
		#endregion

	} //TD: DesignStandardDisplayMessageField
}; //TD: Syrofen.DesignStandards.Forms
