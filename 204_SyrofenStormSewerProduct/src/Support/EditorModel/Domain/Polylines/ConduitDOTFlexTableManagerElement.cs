/*
 * Supplies the column choices and the field restoration for a conduit flex table.
 * GetAvailableFields first lists ten combined upstream/downstream columns with ids -1 to -10. It
 * then adds every field and result field the conduit element manager supports, except object
 * references. When a saved table is reloaded, FieldFor parses the stored type text and
 * GetFieldFromPersistantData rebuilds the column. Combined columns are recognised by name and
 * recreated, and other fields are fetched from FieldLibrary or the domain data set's field
 * manager. The table type is pinned to 3 on both read and write.
 */
using System;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polylines
{
	/// <summary>
	/// Flex table element whose table type is fixed at 3 and whose columns come from the conduit
	/// element manager plus the combined columns built in GetAvailableFields.
	/// </summary>
	public class ConduitDOTFlexTableManagerElement:FlexTableManagerElement
	{
		/// <summary>
		/// Held for callers through Tag; nothing in this class reads it or m_project.
		/// </summary>
		private object m_tag;
		private IProject m_project;

		#region Constructors and Destructors
		public ConduitDOTFlexTableManagerElement(IDomainDataSet domainDataSet, IElementListManager manager, FlexTableManagerCache.FlexTableElementRow flexTableElementRow, IElementListManagerElement parentElement)
			: base(domainDataSet, manager, flexTableElementRow, parentElement, true) { }
		#endregion

		#region Public Methods
		/// <summary>
		/// The tableTypeID argument is not consulted, so the same list is built on every call. Each
		/// column is 15 wide and headed by its field's label.
		/// </summary>
		public override FlexTableColumnDefinitionCollection GetAvailableFields(int tableTypeID)
		{
			FieldCollection fieldCollection = new FieldCollection();
			FlexTableColumnDefinitionCollection flexColumnDefinitionCollection = new FlexTableColumnDefinitionCollection(100);
			IDomainElementManager domainElementManager = DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
			IField fieldToAdd = null;
			// These two names are the engine and result set that the combined Depth, EGL and RENDATIA
			// columns read from.
			const string conduitResults = "GVFEngine";
			const string conduitResultSetName = "GVFGravityNodeResults";

			//Depth
			fieldToAdd = new ComboResultField(-1, FieldDataType.Text, "DepthUpstreamDownstream", TextManager.Current["DepthUpstreamDownstream"], conduitResults, conduitResultSetName);
			flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

			//EnergyGradeLine
			fieldToAdd = new ComboResultField(-2, FieldDataType.Text, "EGLUpstreamDownstream", TextManager.Current["EGLUpstreamDownstream"], conduitResults, conduitResultSetName);
			flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

			//Ground Elevation
			fieldToAdd = new ComboDomainElementField(-3, FieldDataType.Text, "GroundElevationUpstreamDownstream", TextManager.Current["GroundElevationUpstreamDownstream"], "Physical", "GravityNode");
			flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

			//RENDATIA
			fieldToAdd = new ComboResultField(-4, FieldDataType.Text, "RENDATIAUpstreamDownstream", TextManager.Current["RENDATIAUpstreamDownstream"], conduitResults, conduitResultSetName);
			flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

			//Invert
			fieldToAdd = new ComboDomainElementField(-5, FieldDataType.Text, "InvertUpstreamDownstream", TextManager.Current["InvertUpstreamDownstream"], "Physical", "BaseNode");
			flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

			//Node
			fieldToAdd = new ComboDomainElementField(-6, FieldDataType.Referenced, "NodeUpstreamDownstream", TextManager.Current["NodeUpstreamDownstream"], "HMIDataSetTopology", "BaseNode");
			flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

			//X
			fieldToAdd = new ComboDomainElementField(-7, FieldDataType.Text, "XUpstreamDownstream", TextManager.Current["XUpstreamDownstream"], "HmiDataSetGeometry", "BaseNode");
			flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

			//Y
			fieldToAdd = new ComboDomainElementField(-8, FieldDataType.Text, "YUpstreamDownstream", TextManager.Current["YUpstreamDownstream"], "HmiDataSetGeometry", "BaseNode");
			flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

			//Section Discharge Capacity
			fieldToAdd = new ComboResultField(-9, FieldDataType.Text, "SectionDischargeCapacity", TextManager.Current["SectionDischargeCapacity"], "GravityDerivedEngine", "GravityDerivedConduitResults");
			flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

			//ConduitInvert
			fieldToAdd = new ComboDomainElementField(-10, FieldDataType.Text, "ConduitInvertUpstreamDownstream", TextManager.Current["ConduitInvertUpstreamDownstream"], "Physical", "Conduit");
			flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

			// This replaces the empty collection built at the top. Supported result fields are
			// appended after the plain ones, so their columns follow them.
			fieldCollection = domainElementManager.SupportedFields();
			fieldCollection.AddRange(domainElementManager.SupportedResultFields());

			for (int i = 0; i < fieldCollection.Count; i++)
			{
				fieldToAdd = fieldCollection[i];

				// Object reference fields are left out of the column choices; every other data
				// type is offered.
				if (fieldToAdd.FieldDataType != FieldDataType.ObjectReference)
				{
					flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));
				}
			}

			return flexColumnDefinitionCollection;
		}

		/// <summary>
		/// Constant 3, the same value SetTableType writes.
		/// </summary>
		public override int GetTableType()
		{
			return 3;
		}

		/// <summary>
		/// tableTypeId is ignored. The definition row is always given DomainElementTypeID 3, so
		/// reading it back agrees with GetTableType.
		/// </summary>
		public override void SetTableType(int tableTypeId)
		{
			FlexTableDefinitionRow.DomainElementTypeID = 3;
		}

		/// <summary>
		/// An empty collection, so this table names no domain element types.
		/// </summary>
		public override DomainElementTypeCollection GetDomainElementTypes()
		{
			return new DomainElementTypeCollection();
		}
		#endregion
		#region Properties
		/// <summary>
		/// This serves as custom data to live with the element.
		/// </summary>
		public object Tag
		{
			get { return m_tag; }
			set { m_tag = value; }
		}

		public IProject Project
		{
			get { return m_project; }
			set { m_project = value; }
		}
		#endregion
		#region Non-Public Methods
		/// <summary>
		/// Enum.Parse is case-sensitive here. It throws ArgumentException if the stored type text
		/// is not a DomainFieldType name.
		/// </summary>
		protected override IField FieldFor(FlexTableManagerCache.TableFieldRow fieldRow)
		{
			DomainFieldType fieldType = (DomainFieldType)Enum.Parse(typeof(DomainFieldType), fieldRow.Type);
			return GetFieldFromPersistantData(DomainDataSet, fieldType, fieldRow.Name, fieldRow.Descriptor1, fieldRow.Descriptor2);
		}

		private IField GetFieldFromPersistantData(IDomainDataSet dataSet, DomainFieldType type, string name, string descriptor1, string descriptor2)
		{
			// Every path inside the three cases returns, so only a type outside them reaches the
			// NotSupportedException at the end.
			switch (type)
			{
				case DomainFieldType.ModelingElementField:
					return FieldLibrary.GetFieldFromPersistantData(dataSet, type, name, descriptor1, descriptor2);
				case DomainFieldType.DomainElementField:
					switch (name)
					{
						// Combined columns are rebuilt with id 0 rather than the negative ids
						// GetAvailableFields assigns, and their label is looked up again from the
						// name.
						case "NodeUpstreamDownstream":
							return new ComboDomainElementField(0, FieldDataType.Referenced, name, TextManager.Current[name, new string[0]], descriptor1, descriptor2);
						case "InvertUpstreamDownstream":
						case "GroundElevationUpstreamDownstream":
						case "XUpstreamDownstream":
						case "YUpstreamDownstream":
						case "ConduitInvertUpstreamDownstream":
							return new ComboDomainElementField(0, FieldDataType.Text, name, TextManager.Current[name, new string[0]], descriptor1, descriptor2);
						default:
							// descriptor1 is resolved as an alternative type name and descriptor2
							// as a domain element type name, giving the two ids the field manager
							// needs.
							IDomainField domainField = (IDomainField)dataSet.FieldManager.DomainElementField(name, dataSet.DomainDataSetType().AlternativeType(descriptor1).Id, dataSet.DomainDataSetType().DomainElementType(descriptor2).Id);

							// A standard-type field is returned as found. A custom field type is
							// returned only if the alternative still defines a field type with
							// this name and the element type supports it. Otherwise the column
							// restores as null.
							if (domainField.FieldType.IsStandardType == false)
							{
								IDomainDataSetType domainDataSetType = dataSet.DomainDataSetType();
								IAlternativeType alternativeType = domainDataSetType.AlternativeType(descriptor1);

								if (alternativeType.FieldTypeExists(name))
								{
									IDomainElementType domainElementType = domainDataSetType.DomainElementType(descriptor2);
									IFieldType fieldType = alternativeType.FieldType(name);

									if (domainElementType.SupportsFieldType(fieldType.Id))
									{
										return dataSet.FieldManager.DomainElementField(name, dataSet.DomainDataSetType().AlternativeType(descriptor1).Id, dataSet.DomainDataSetType().DomainElementType(descriptor2).Id);
									}
								}

								return null;
							}

							return domainField;
					}
				case DomainFieldType.ResultField:
					// These four names match the combined result columns; descriptor1 and
					// descriptor2 go back in as the engine and result set names.
					if (name == "DepthUpstreamDownstream" || name == "EGLUpstreamDownstream" || name == "RENDATIAUpstreamDownstream" || name == "SectionDischargeCapacity")
					{
						return new ComboResultField(0, FieldDataType.Text, name, TextManager.Current[name, new string[0]], descriptor1, descriptor2);
					}

					IScenario activeScenario = (IScenario)dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID);
					string computeOptionsName = descriptor2;

					// Any other result field is looked up by name and descriptor1, with
					// descriptor2 passed as the compute options name.
					return dataSet.FieldManager.ResultField(name, descriptor1, computeOptionsName);
			}

			throw new NotSupportedException();
		}
		#endregion
	}
}
