/*
 * Keeps each unit demand collection row's base flow equal to its number of loading units times the
 * unit load of its selected unit demand load, and recomputes it whenever either input is set. The
 * list manager swaps in recomputing field classes for the count and load ID columns, and it
 * recomputes every row when built. Each recomputing field looks up the count, load ID and base
 * flow fields by name from its list manager once, takes the unit load from the support element
 * field manager, and forces both flow fields to liters per second. The cross-element variants
 * repeat this for cross-element fields, and the unitized variants convert between working and
 * storage units.
 */
using System;
using System.Data;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Water
{
	public sealed class UnitDemandCollectionFieldListManager : DomainElementCollectionFieldListManager, IUnitDemandBulkReCompute
	{
		/// <summary>
		/// Both constructors finish with ReComputeAll, so stored base flows match the current
		/// counts and loads before the manager is used.
		/// </summary>
		public UnitDemandCollectionFieldListManager(IDomainDataSet domainDataSet,
			IFieldType collectionFieldType,
			DataTable dataTable,
			IDomainElementFieldTypeDataBroker attributeTypeDataBroker,
			IAlternativeType alternativeType) : base(domainDataSet, 
			collectionFieldType,
			dataTable,
			attributeTypeDataBroker,
			alternativeType)
		{
			ReComputeAll();
		}

		public UnitDemandCollectionFieldListManager(IDomainDataSet domainDataSet,
			IFieldType collectionFieldType,
			DataTable dataTable,
			IDomainElementFieldTypeDataBroker attributeTypeDataBroker,
			IAlternativeType alternativeType,
			int itemID) : base(domainDataSet, 
			collectionFieldType,
			dataTable,
			attributeTypeDataBroker,
			alternativeType, 
			itemID)
		{
			ReComputeAll();
		}

		/// <summary>
		/// Chooses the field class by field type name: the count column gets the unitized
		/// recomputing field, the load ID column gets the plain recomputing field, and every other
		/// name falls through to the base factory.
		/// </summary>
		protected override IField NewField(IFieldType fieldType) 
		{
			switch( fieldType.Name )
			{
				case "UnitDemandLoadCollection_NumberOfLoadingUnits" :
					return new UnitDemandCollectionReComputeBaseFlowUnitizedField(DomainDataSet, fieldType, DataColumn(fieldType), DataView, this);
				case  "UnitDemandLoadCollection_UnitDemandLoadID" :
					return new UnitDemandCollectionReComputeBaseFlowField(DomainDataSet, fieldType, DataColumn(fieldType), DataView, this);
			}
			return base.NewField(fieldType);
		}

		#region IUnitDemandBulkReCompute Members

		/// <summary>
		/// Walks rows 0 to Count - 1 and recomputes each one through the load ID field; the cast
		/// requires that field to be a UnitDemandCollectionReComputeBaseFlowField, which is what
		/// NewField builds for that name.
		/// </summary>
		public void ReComputeAll()
		{
			IField field = Field("UnitDemandLoadCollection_UnitDemandLoadID");
			for( int elementIndex = 0; elementIndex < Count; ++elementIndex )
			{
				((UnitDemandCollectionReComputeBaseFlowField)field).ReComputeBaseFlow(elementIndex);
			}
		}

		/// <summary>
		/// This overload is not supported and always throws NotSupportedException.
		/// </summary>
		public void ReComputeAll( bool updateAllDemandAlternatives ) 
		{
			throw new NotSupportedException();
		}

		#endregion
	}

	public class UnitDemandCollectionReComputeBaseFlowField : CollectionFieldBase
	{
		public UnitDemandCollectionReComputeBaseFlowField(IDomainDataSet domainDataSet, IFieldType fieldType, DataColumn dataColumn, DataView mainDataView, ICollectionFieldListManager collectionFieldListManager) : base(domainDataSet, fieldType, dataColumn, mainDataView, collectionFieldListManager)
		{
		}

		/// <summary>
		/// Stores the value first and then recomputes that row's base flow, so the recompute reads
		/// the new count or load ID.
		/// </summary>
		public override void SetValue(int elementID, object value)
		{
			base.SetValue(elementID, value);
			ReComputeBaseFlow(elementID);
		}

		/// <summary>
		/// After a bulk set, selects the IDs of the rows that match the same filter and recomputes
		/// each one; the using block disposes the selection.
		/// </summary>
		protected override void SetValuesImpl( SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
		{
			base.SetValuesImpl(operation, value, filterContextCollection);
			using( IHmIDDelayedCollection idc = ((ISelectableManager)CollectionFieldListManager).SelectElementIDs(new SortContextCollection(), filterContextCollection ))
			{
				foreach( int index in idc )
				{  
					ReComputeBaseFlow(index);
				}
			}
		}

		/// <summary>
		/// Base flow is count times the unit load of the referenced load. For example, 4 loading
		/// units with a load of 0.5 L/s gives 2.0 L/s. When the load ID is not a boxed int, such as
		/// null, the row's base flow is left unchanged.
		/// </summary>
		internal void ReComputeBaseFlow(int index)
		{
			object loadID = LoadIdField.GetValue(index);
			if( loadID is int )
			{
				BaseFlowField.SetValue(index, CountField.GetDoubleValue(index) * UnitDemandLoadField.GetDoubleValue((int)loadID));
			}
		}

		private IUnitizedField countField;
		/// <summary>
		/// Each helper field is looked up once and then cached; the count and unit load fields must
		/// implement IUnitizedField, or the cast throws.
		/// </summary>
		private IUnitizedField CountField 
		{ 
			get
			{
				if(countField==null)
				{
					countField = (IUnitizedField)CollectionFieldListManager.Field("UnitDemandLoadCollection_NumberOfLoadingUnits");
				}
				return countField;
			}
		} 
		private IField loadIdField;
		private IField LoadIdField 
		{ 
			get
			{
				if(loadIdField==null)
				{
					loadIdField = CollectionFieldListManager.Field("UnitDemandLoadCollection_UnitDemandLoadID");
				}
				return loadIdField;
			}
		} 

		private IUnitizedField unitDemandLoadField;
		private IUnitizedField UnitDemandLoadField 
		{ 
			get
			{
				if( unitDemandLoadField == null )
				{
					// The unit load is read from the unit demand load support elements and indexed
					// by the load ID, not by the row index.
					unitDemandLoadField = (IUnitizedField)DomainDataSet.FieldManager.SupportElementField("UnitDemandLoad_UnitLoad", (int)SupportElementType.UnitDemandLoadElementManager);
					unitDemandLoadField.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.LitersPerSecond; // Specially because the UI doesn't have this value
				}
				return unitDemandLoadField;
			}
		} 

		private IEditField baseFlowField;
		private IEditField BaseFlowField 
		{ 
			get
			{
				if( baseFlowField == null )
				{
					// Putting the base flow field in liters per second matches the unit load's
					// working unit, so the product is written in the unit it was computed in.
					baseFlowField = (IEditField)CollectionFieldListManager.Field("UnitDemandLoadCollection_UnitDemandBaseFlow");
					((IUnitizedField)baseFlowField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.LitersPerSecond; // Specially because the UI doesn't have this value
				}
				return baseFlowField;
			}
		}
	}

	/// <summary>
	/// A count field that also converts units: reads return values in the working unit, and writes
	/// convert to the storage unit before the base class stores them and recomputes base flow.
	/// </summary>
	public class UnitDemandCollectionReComputeBaseFlowUnitizedField : UnitDemandCollectionReComputeBaseFlowField, IUnitizedField
	{
		private UnitConversionManager.UnitIndex workingUnit;
		public UnitConversionManager.UnitIndex WorkingUnitIndex 
		{
			set{ workingUnit = value;}
			get{ return workingUnit; }
		}

		public UnitConversionManager.UnitIndex StorageUnitIndex
		{
			get{ return FieldType.StorageUnit(); }
		}

		public override object GetValue( int elementID )
		{
			return (UnitLibrary.GetValueInWorkingUnit(base.GetValue( elementID ),this));
		}

		public override void SetValue( int elementID, object value )
		{
			base.SetValue( elementID, (UnitLibrary.GetValueInStorageUnit(value,this)) );
		}

		/// <summary>
		/// Unboxes to double, so it throws InvalidCastException if the converted value is not a
		/// boxed double.
		/// </summary>
		public double GetDoubleValue(int id)
		{
			return (double)GetValue(id);
		}

		/// <summary>
		/// Only a double[] of unique values is converted to the working unit; any other array type
		/// is returned unchanged.
		/// </summary>
		public override Array GetUniqueValues()
		{
			Array arr = base.GetUniqueValues();
			if( arr is double[] )
			{
				double[] dArr = (double[])arr;
				arr = UnitLibrary.GetValuesInWorkingUnit(dArr,this);
			}
			return arr;
		}

		public UnitDemandCollectionReComputeBaseFlowUnitizedField(IDomainDataSet domainDataSet, IFieldType fieldType, DataColumn dataColumn, DataView mainDataView, ICollectionFieldListManager collectionFieldListManager) : base(domainDataSet, fieldType, dataColumn, mainDataView, collectionFieldListManager)
		{
			// The working unit starts equal to the storage unit, so values pass through in stored
			// units until a caller sets WorkingUnitIndex.
			WorkingUnitIndex = StorageUnitIndex;
		}
	}

	public class UnitDemandCollectionReComputeBaseFlowCrossElementField : CrossElementFieldBase
	{
		/// <summary>
		/// Returns the manager's field registered under this name instead of building a new
		/// instance.
		/// </summary>
		public override object Clone()
		{
			return CrossElementFieldListManager.Field(Name);
		}

		/// <summary>
		/// The cross-element manager is kept here because the base constructor takes only the data
		/// broker; every helper field is looked up through it.
		/// </summary>
		public UnitDemandCollectionReComputeBaseFlowCrossElementField(IDomainDataSet domainDataSet, IFieldType fieldType, ICrossElementFieldListManager crossElementManager, ICrossElementFieldListManagerDataBroker crossElementFieldListManagerDataBroker) : base(domainDataSet, fieldType, crossElementFieldListManagerDataBroker)
		{
			this.crossElementManager = crossElementManager;
		}

		public override void SetValue(int elementID, object value)
		{
			base.SetValue(elementID, value);
			ReComputeBaseFlow(elementID);
		}

		/// <summary>
		/// Unlike the collection field, this ignores the filter and recomputes every index from 0
		/// to the manager's Count - 1.
		/// </summary>
		protected override void SetValuesImpl( SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
		{
			base.SetValuesImpl(operation, value, filterContextCollection);
			for( int i = 0; i < CrossElementFieldListManager.Count; ++i )
			{
				ReComputeBaseFlow(i);
			}
		}

		private void ReComputeBaseFlow(int index)
		{
			object loadID = LoadIdField.GetValue(index);
			if( loadID is int )
			{
				BaseFlowField.SetValue(index, CountField.GetDoubleValue(index) * UnitDemandLoadField.GetDoubleValue((int)loadID));
			}
		}

		private IUnitizedField countField;
		private IUnitizedField CountField 
		{ 
			get
			{
				if(countField==null)
				{
					countField = (IUnitizedField)CrossElementFieldListManager.Field("UnitDemandLoadCollection_NumberOfLoadingUnits");
				}
				return countField;
			}
		} 
		private IField loadIdField;
		private IField LoadIdField 
		{ 
			get
			{
				if(loadIdField==null)
				{
					loadIdField = CrossElementFieldListManager.Field("UnitDemandLoadCollection_UnitDemandLoadID");
				}
				return loadIdField;
			}
		} 

		private IUnitizedField unitDemandLoadField;
		private IUnitizedField UnitDemandLoadField 
		{ 
			get
			{
				if( unitDemandLoadField == null )
				{
					unitDemandLoadField = (IUnitizedField)DomainDataSet.FieldManager.SupportElementField("UnitDemandLoad_UnitLoad", (int)SupportElementType.UnitDemandLoadElementManager);
					unitDemandLoadField.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.LitersPerSecond; // Specially because the UI doesn't have this value
				}
				return unitDemandLoadField;
			}
		} 

		private IEditField baseFlowField;
		private IEditField BaseFlowField 
		{ 
			get
			{
				if( baseFlowField == null )
				{
					baseFlowField = (IEditField)CrossElementFieldListManager.Field("UnitDemandLoadCollection_UnitDemandBaseFlow");
					((IUnitizedField)baseFlowField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.LitersPerSecond; // Specially because the UI doesn't have this value
				}
				return baseFlowField;
			}
		}

		private ICrossElementFieldListManager crossElementManager;


		private ICrossElementFieldListManager CrossElementFieldListManager
		{
			get{ return crossElementManager; }
		}
	}

	public class UnitDemandCollectionReComputeBaseFlowCrossElementUnitizedField : UnitDemandCollectionReComputeBaseFlowCrossElementField, IUnitizedField, IFieldStatistics
	{
		private UnitConversionManager.UnitIndex workingUnit;
		public UnitConversionManager.UnitIndex WorkingUnitIndex 
		{
			set{ workingUnit = value;}
			get{ return workingUnit; }
		}

		public UnitConversionManager.UnitIndex StorageUnitIndex
		{
			get{ return FieldType.StorageUnit(); }
		}

		public override object GetValue( int elementID )
		{
			return (UnitLibrary.GetValueInWorkingUnit(base.GetValue( elementID ),this));
		}

		public override void SetValue( int elementID, object value )
		{
			base.SetValue( elementID, (UnitLibrary.GetValueInStorageUnit(value,this)) );
		}

		public double GetDoubleValue(int id)
		{
			return (double)GetValue(id);
		}

		public override Array GetUniqueValues()
		{
			Array arr = base.GetUniqueValues();
			if( arr is double[] )
			{
				double[] dArr = (double[])arr;
				arr = UnitLibrary.GetValuesInWorkingUnit(dArr,this);
			}
			return arr;
		}

		public UnitDemandCollectionReComputeBaseFlowCrossElementUnitizedField(IDomainDataSet domainDataSet, IFieldType fieldType, ICrossElementFieldListManager crossElementManager, ICrossElementFieldListManagerDataBroker crossElementFieldListManagerDataBroker) : base(domainDataSet, fieldType, crossElementManager, crossElementFieldListManagerDataBroker)
		{
			WorkingUnitIndex = StorageUnitIndex;
		}

		#region IFieldStatistics Members

		/// <summary>
		/// Statistics come straight from the data broker, keyed by this field type's ID and name.
		/// </summary>
		public double[] GetStatistics( StatisticType[] statTypes )
		{
			return CrossElementFieldListManagerDataBroker.GetStatisticValues( FieldType.Id, FieldType.Name,statTypes);
		}

		#endregion
	}
}
