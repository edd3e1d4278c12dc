/*
 * Reads and writes calculation-options elements for one numerical engine type. Each element has a
 * row in HMIModelingElement, handled by the base, and a row in HMICalculationOptions holding its
 * engine type, data set and IsDeleted flag. It may also have rows in a table named after the
 * engine type, in enumerated-member tables, and in collection tables. The two main recordsets open
 * lazily and are closed in Dispose. Delete and Restore only toggle IsDeleted after the base
 * succeeds, and every query is filtered by engine type, data set and that flag.
 */
using System;
using System.Linq;
using System.Text;
using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Dao
{
	public abstract class DaoCalculationOptionsManagerDataBrokerBase : DaoModelingElementManagerDataBrokerBase, ICalculationOptionsManagerDataBroker
	{
		/// <summary>
		/// Fixed at construction. It also serves as ElementTypeID, so every query's engine filter
		/// uses this value.
		/// </summary>
		private int numericalEngineTypeID;

		/// <summary>
		/// Engine-specific table named after the engine type. Opened on first use and closed in
		/// Dispose.
		/// </summary>
		private DaoRecordset calculationOptionsSpecificTable;
		private DaoRecordset calculationOptionsTable;

		public DaoCalculationOptionsManagerDataBrokerBase(IDaoDataConnection dataConnection, int numericalEngineTypeID)
			: base(dataConnection)
		{
			this.numericalEngineTypeID = numericalEngineTypeID;
		}

		public int NumericalEngineTypeID
		{
			get { return numericalEngineTypeID; }
		}

		#region ModelingElementManagerDataBrokerBase Overrides

		/// <summary>
		/// The base creates the modeling-element row and its id. The shared row and a key-only
		/// engine-specific row are then added with the same id.
		/// </summary>
		public override int Add(string label, int domainDataSetID, int classID)
		{
			int id = base.Add(label, domainDataSetID, classID);

			CalculationOptionsTable.AddNew();
			CalculationOptionsTable.SetFieldValue("CalculationOptionsID", id);
			CalculationOptionsTable.SetFieldValue("NumericalEngineTypeID", NumericalEngineTypeID);
			CalculationOptionsTable.SetFieldValue("DomainDataSetID", domainDataSetID);
			CalculationOptionsTable.Update();

			/* workaround for 'No Current Record FIX*/
			CalculationOptionsSpecificTable.AddNew();
			CalculationOptionsSpecificTable.SetFieldValue("CalculationOptionsID", id);
			CalculationOptionsSpecificTable.Update();
		

			return id;
		}

		/// <summary>
		/// Reads the source row's DomainDataSetID so the copy stays in the same data set. The copy
		/// is tagged with the numericalEngineTypeID argument, not this broker's own engine type.
		/// </summary>
		public override int Copy(int id, int numericalEngineTypeID)
		{
			int copiedID = base.Copy(id, numericalEngineTypeID);
			CalculationOptionsTable.Seek(id);
			object domainDataSetID = CalculationOptionsTable.GetFieldValue("DomainDataSetID");

			CalculationOptionsTable.AddNew();
			CalculationOptionsTable.SetFieldValue("CalculationOptionsID", copiedID);
			CalculationOptionsTable.SetFieldValue("NumericalEngineTypeID", numericalEngineTypeID);
			CalculationOptionsTable.SetFieldValue("DomainDataSetID", domainDataSetID);
			CalculationOptionsTable.Update();

			// Field values are copied only after the new HMICalculationOptions row exists.
			CopyModelingElementFields(id, copiedID);

			return copiedID;
		}

		/// <summary>
		/// Deletion is soft: the row remains and is only flagged IsDeleted, which the queries below
		/// exclude. Restore clears the flag.
		/// </summary>
		public override bool Delete(int id, int typeID)
		{
			if (base.Delete(id, typeID))
			{
				CalculationOptionsTable.Seek(id);
				CalculationOptionsTable.Edit();
				CalculationOptionsTable.SetFieldValue("IsDeleted", true);
				CalculationOptionsTable.Update();
				return true;
			}
			return false;
		}

		public override bool Restore(int id, int typeID)
		{
			if (base.Restore(id, typeID))
			{
				CalculationOptionsTable.Seek(id);
				CalculationOptionsTable.Edit();
				CalculationOptionsTable.SetFieldValue("IsDeleted", false);
				CalculationOptionsTable.Update();
				return true;
			}
			return false;
		}

		/// <summary>
		/// The base is disposed first, then both lazily opened recordsets are closed. The fields
		/// are set to null so they could reopen.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (calculationOptionsTable != null)
			{
				calculationOptionsTable.Close();
				calculationOptionsTable = null;
			}
			if (calculationOptionsSpecificTable != null)
			{
				calculationOptionsSpecificTable.Close();
				calculationOptionsSpecificTable = null;
			}
		}

		/// <summary>
		/// Used only when the base finds no table for the field. Fields whose enumerated parent is
		/// the null member live in the engine-specific table. All others live in the table named
		/// after their enumerated member.
		/// </summary>
		protected override DaoRecordset TableForFieldType(int attributeTypeID, string attributeTypeName)
		{
			DaoRecordset handle = base.TableForFieldType(attributeTypeID, attributeTypeName);

			if (handle == null)
			{
				int calcOpsEnumId = DataConnection.ModelingElementEnumeratedTypeMemberDataBroker(Syrofen.Domain.ModelingElementType.CalculationOptions).NullEnumeratedTypeMemberID;
				if (DataConnection.NumericalEngineFieldTypeDataBroker.GetEnumeratedTypeMemberParentID(attributeTypeID) == calcOpsEnumId)
				{
					handle = CalculationOptionsSpecificTable;
				}
				else
				{
					string enumTableName =
						DataConnection.ModelingElementEnumeratedTypeMemberDataBroker(
							Syrofen.Domain.ModelingElementType.CalculationOptions).GetName(
								DataConnection.NumericalEngineFieldTypeDataBroker.GetEnumeratedTypeMemberParentID(
									attributeTypeID));
					handle = OpenTable(enumTableName);
				}
			}
			return handle;
		}
		/// <summary>
		/// Label, ElementID and Notes are left to the base. For any other field, a row keyed by
		/// elementId is inserted and saved, and the value read from it before saving is the field's
		/// default.
		/// </summary>
		protected override object GetValueForNoRecord(DaoRecordset table, int elementId, string fieldName)
		{
			if(fieldName=="ElementID" || fieldName=="Label" || fieldName=="Notes")
				return base.GetValueForNoRecord(table, elementId, fieldName);

			table.AddNew();
			table.SetFieldValue("CalculationOptionsID", elementId);
			object value = table.GetFieldValue(fieldName);
			table.Update();

			return value;
		}
		/// <summary>
		/// When the base cannot handle a missing record, a new row keyed by elementID is started.
		/// The caller can then write into it. The method always reports the case as handled.
		/// </summary>
		protected override bool HandleSetValueNotFound(DaoRecordset table, string accessorName, int elementID)
		{
			if (!base.HandleSetValueNotFound(table, accessorName, elementID))
			{
				table.AddNew();
				table.SetFieldValue("CalculationOptionsID", elementID);
			}
			return true;
		}

		#endregion
		#region DaoInfoManagerDataBrokerBase Overrides

		/// <summary>
		/// A numerical engine type id gives "&lt;engine&gt;_&lt;field&gt;" collection table names.
		/// Any other id falls back to the base.
		/// </summary>
		protected override string GetCollectionTableName(int elementTypeID, int attributeTypeID)
		{
			// There are at least 2 reasons this is overridden here.
			// 1. The Manager element type actually can be a numerical engine type.
			// 2. CalculationOptions Specific Type Members can be CollectionTables.
			if (DataConnection.NumericalEngineTypeDataBroker.Exists(elementTypeID))
			{
				string elementName = DataConnection.NumericalEngineTypeDataBroker.GetName(elementTypeID);
				string attributeName = DataConnection.ModelingElementFieldTypeDataBroker(ModelingElementTypeImpl).GetName(attributeTypeID);
				return DaoSupportElementFieldTypeDataBrokerBase.GetCollectionAttributeTableName(elementName, attributeName);
			}
			return base.GetCollectionTableName(elementTypeID, attributeTypeID);
		}
		/// <summary>
		/// Looks the name up first among CalculationOptions fields of this engine type, then among
		/// fields shared by all element types with engine type 0. The result is 0 when neither has
		/// it.
		/// </summary>
		protected override int FieldTypeId(string attributeName)
		{
			int attributeTypeID = DataConnection.ModelingElementFieldTypeDataBroker(ModelingElementTypeImpl).GetId(attributeName, NumericalEngineTypeID, ModelingElementTypeImpl);
			if (attributeTypeID == 0)
			{
				attributeTypeID = DataConnection.ModelingElementFieldTypeDataBroker(Syrofen.Domain.ModelingElementType.All).GetId(attributeName, 0, Syrofen.Domain.ModelingElementType.All);
			}
			return attributeTypeID;
		}

		protected override void AssignGetValuesQueryParameters(int domainDataSetID, DaoQueryDef command)
		{
			base.AssignGetValuesQueryParameters(domainDataSetID, command);
			// Adds the engine type to the base parameters, and IsDeleted false so only live
			// elements are returned.
			command.SetParameterValue("[@NumericalEngineTypeID]", ElementTypeID);
			command.SetParameterValue("[@IsDeleted]", false);
		}

		protected override void AssignSelectElementIDsQueryParameters(int domainDataSetID, DaoQueryDef command)
		{
			base.AssignSelectElementIDsQueryParameters(domainDataSetID, command);
			command.SetParameterValue("[@NumericalEngineTypeID]", ElementTypeID);
		}

		protected override void AssignSelectElementCountQueryParameters(int domainDataSetID, DaoQueryDef command)
		{
			base.AssignSelectElementCountQueryParameters(domainDataSetID, command);
			command.SetParameterValue("[@NumericalEngineTypeID]", ElementTypeID);
		}

		/// <summary>
		/// Restricts rows to the data set, live elements and this engine type before the base adds
		/// its filter text.
		/// </summary>
		protected override void AddWhereClauseQueryText(Syrofen.Support.Support.FilterContextCollection filterContextCollection, StringBuilder sb)
		{
			sb.Append("WHERE HMICalculationOptions.DomainDataSetID=[@DomainDataSetID] AND HMICalculationOptions.IsDeleted = False AND ");
			sb.Append("NumericalEngineTypeID = [@NumericalEngineTypeID] ");
			base.AddWhereClauseQueryText(filterContextCollection, sb);
		}

		protected override int ElementTypeID
		{
			get { return NumericalEngineTypeID; }
		}
		protected override string ElementTypeName
		{
			get { return DataConnection.NumericalEngineTypeDataBroker.GetName(ElementTypeID); }
		}

		protected override ModelingElementType ModelingElementTypeImpl
		{
			get { return Syrofen.Domain.ModelingElementType.CalculationOptions; }
		}

		/// <summary>
		/// Opened on first use from the engine type's name, for example table "Solver" for engine
		/// type "Solver".
		/// </summary>
		protected DaoRecordset CalculationOptionsSpecificTable
		{
			get
			{
				if (calculationOptionsSpecificTable == null)
				{
					string calculationOptionsTypeName = DataConnection.NumericalEngineTypeDataBroker.GetName(NumericalEngineTypeID);
					calculationOptionsSpecificTable = OpenTable(calculationOptionsTypeName);
				}
				return calculationOptionsSpecificTable;
			}
		}

		/// <summary>
		/// Opened on first use. Shared by Add, Copy, Delete and Restore.
		/// </summary>
		protected DaoRecordset CalculationOptionsTable
		{
			get
			{
				if (calculationOptionsTable == null)
				{
					calculationOptionsTable = OpenTable("HMICalculationOptions");
				}
				return calculationOptionsTable;
			}
		}



		protected override string MainModelingElementTypeTableName
		{
			get
			{
				return "HMICalculationOptions";
			}
		}
		/// <summary>
		/// Jet SQL with declared parameters. It joins the modeling-element labels to
		/// HMICalculationOptions to filter by engine type, data set and deleted flag.
		/// </summary>
		protected override string SelectAllLabelsQueryText
		{
			get
			{
				return
					"PARAMETERS [@NumericalEngineTypeID] Long, [@ElementType] Long, [@DomainDataSetID] Long, [@IsDeleted] Bit; "
					+ "SELECT CalculationOptionsID AS ElementID, Label AS AttributeValue FROM HMIModelingElement "
					+ "INNER JOIN HMICalculationOptions ON HMIModelingElement.ElementID = HMICalculationOptions.CalculationOptionsID "
					+ "WHERE HMICalculationOptions.NumericalEngineTypeID=[@NumericalEngineTypeID] "
					+ "AND HMICalculationOptions.DomainDataSetID=[@DomainDataSetID] AND HMICalculationOptions.IsDeleted = [@IsDeleted];";
			}
		}
		/// <summary>
		/// Same filter as the label query, applied to HMIModelingElementNotes rows.
		/// </summary>
		protected override string SelectAllNotesQueryText
		{
			get
			{
				return
					"PARAMETERS [@NumericalEngineTypeID] Long, [@ElementType] Long, [@DomainDataSetID] Long, [@IsDeleted] Bit; "
					+ "SELECT HMIModelingElementNotes.ElementID, Notes AS AttributeValue FROM "
					+ "HMIModelingElementNotes INNER JOIN HMICalculationOptions ON "
					+ "HMIModelingElementNotes.ElementID = HMICalculationOptions.CalculationOptionsID WHERE "
					+ "HMICalculationOptions.NumericalEngineTypeID=[@NumericalEngineTypeID] "
					+ "AND DomainDataSetID=[@DomainDataSetID] AND IsDeleted = [@IsDeleted];";
			}
		}

		/// <summary>
		/// Returns each matching id as both ElementID and AttributeValue.
		/// </summary>
		protected override string SelectAllElementIDsQueryText
		{
			get
			{
				return "PARAMETERS [@DomainDataSetID] Long, [@ElementType] Long, [@NumericalEngineTypeID] Long,[@IsDeleted] Bit; "
					+ "SELECT CalculationOptionsID AS ElementID, CalculationOptionsID AS AttributeValue FROM HMICalculationOptions "
					+ "WHERE DomainDataSetID=[@DomainDataSetID] "
					+ "AND NumericalEngineTypeID=[@NumericalEngineTypeID] AND IsDeleted = [@IsDeleted]";
			}
		}

		/// <summary>
		/// Counts matching rows under the same data set, deleted and engine-type filter.
		/// </summary>
		protected override string SelectElementCountQueryText
		{
			get
			{
				return
					"PARAMETERS [@NumericalEngineTypeID] Long, [@ElementType] Long, [@DomainDataSetID] Long, [@IsDeleted] Bit; "
					+ "SELECT COUNT(*) FROM HMICalculationOptions WHERE DomainDataSetID=[@DomainDataSetID] AND IsDeleted = [@IsDeleted] AND NumericalEngineTypeID=[@NumericalEngineTypeID];";
			}
		}
		#endregion
	}
}
