/*
 * Manages cross-section node elements: it creates CrossSectionNodeElement instances, resolves
 * field handles by name and category through DomainElementField, and picks a list manager for
 * cross-element fields. Each field property looks up its handle on first read and caches it in a
 * private field, so the constructor's AssignFields call has nothing to do. The value-dictionary
 * methods read through those properties, so calling one also resolves and caches its field. A
 * setter replaces the cached handle, and setting null makes the next read look it up again.
 */
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	using Syrofen.Support.Support;
	using System.Collections;
	using System.Data.SqlTypes;

#region CrossSectionNodeElementManager
	public class CrossSectionNodeElementManager : DomainElementManagerBase 
	{

		public CrossSectionNodeElementManager( IDomainDataSet domainDataSet, int domainElementTypeID, DataObjects.IDomainElementManagerDataBroker domainElementManagerDataBroker )
			: base( domainDataSet, domainElementTypeID, domainElementManagerDataBroker ) 
		{
			AssignFields();
		}

		/// <summary>
		/// Each handle starts null and is filled by its property on first read. The lookup names
		/// differ from these field names; for example, RoughnessDepthCurve backs the ManningsNDepth
		/// list.
		/// </summary>
		IEditField cxdatatypefield;
		IEditField cxphys_manningsndepthlistfield;
		IEditField cxphys_manningsnflowlistfield;
		IEditField cxphys_roughnesstypefield;
		IEditField genericcxlistfield;
		IGeometryPointField geometryfield;
		IEditField hmiactivetopologyisactivefield;
		IEditField inflowlistfield;
		IEditField physical_cxmaterialfield;
		IEditField transitiontypefield;

		public IDictionary CxDataTypes() 
		{
			return CxDataTypeField.GetValues();
		}

		public IDictionary CxPhys_RoughnessTypes() 
		{
			return CxPhys_RoughnessTypeField.GetValues();
		}

		public IDictionary HMIActiveTopologyIsActives() 
		{
			return HMIActiveTopologyIsActiveField.GetValues();
		}

		public IDictionary Geometrys() 
		{
			return GeometryField.GetValues();
		}

		public IDictionary Physical_CxMaterials() 
		{
			return Physical_CxMaterialField.GetValues();
		}

		public IDictionary TransitionTypes() 
		{
			return TransitionTypeField.GetValues();
		}

		public IEditField CxDataTypeField 
		{
			get 
			{
				if (cxdatatypefield == null) 
				{
					// The direct cast throws InvalidCastException if the handle returned for
					// CxDataType in Physical is not an IEditField. The same holds for every lookup
					// below.
					cxdatatypefield = (IEditField) DomainElementField( "CxDataType", "Physical" );
				}
				return cxdatatypefield;
			}
			set 
			{
				cxdatatypefield = value;
			}
		}

		public IEditField CxPhys_ManningsNDepthListField 
		{
			get 
			{
				if (cxphys_manningsndepthlistfield == null) 
				{
					cxphys_manningsndepthlistfield = (IEditField) DomainElementField( "RoughnessDepthCurve", "Physical" );
				}
				return cxphys_manningsndepthlistfield;
			}
			set 
			{
				cxphys_manningsndepthlistfield = value;
			}
		}

		public IEditField CxPhys_ManningsNFlowListField 
		{
			get 
			{
				if (cxphys_manningsnflowlistfield == null) 
				{
					cxphys_manningsnflowlistfield = (IEditField) DomainElementField( "RoughnessFlowCurve", "Physical" );
				}
				return cxphys_manningsnflowlistfield;
			}
			set 
			{
				cxphys_manningsnflowlistfield = value;
			}
		}

		public IEditField CxPhys_RoughnessTypeField 
		{
			get 
			{
				if (cxphys_roughnesstypefield == null) 
				{
					cxphys_roughnesstypefield = (IEditField) DomainElementField( "RoughnessType", "Physical" );
				}
				return cxphys_roughnesstypefield;
			}
			set 
			{
				cxphys_roughnesstypefield = value;
			}
		}

		public IEditField GenericCxListField 
		{
			get 
			{
				if (genericcxlistfield == null) 
				{
					genericcxlistfield = (IEditField) DomainElementField( "IrregularChannelCollection", "Physical" );
				}
				return genericcxlistfield;
			}
			set 
			{
				genericcxlistfield = value;
			}
		}

		/// <summary>
		/// GeometryField has no setter, so its cached handle can only come from the HMIGeometry
		/// lookup in HmiDataSetGeometry.
		/// </summary>
		public IGeometryPointField GeometryField 
		{
			get 
			{
				if (geometryfield == null) 
				{
					geometryfield = (IGeometryPointField) DomainElementField( "HMIGeometry", "HmiDataSetGeometry" );
				}
				return geometryfield;
			}
		}

		public IEditField HMIActiveTopologyIsActiveField 
		{
			get 
			{
				if (hmiactivetopologyisactivefield == null) 
				{
					hmiactivetopologyisactivefield = (IEditField) DomainElementField( "HMIActiveTopologyIsActive", "HMIActiveTopology" );
				}
				return hmiactivetopologyisactivefield;
			}
			set 
			{
				hmiactivetopologyisactivefield = value;
			}
		}

		public IEditField InflowListField 
		{
			get 
			{
				if (inflowlistfield == null) 
				{
					inflowlistfield = (IEditField) DomainElementField( "InflowList", "InfiltrationAndInflow" );
				}
				return inflowlistfield;
			}
			set 
			{
				inflowlistfield = value;
			}
		}

		public IEditField Physical_CxMaterialField 
		{
			get 
			{
				if (physical_cxmaterialfield == null) 
				{
					physical_cxmaterialfield = (IEditField) DomainElementField( "Physical_Material", "Physical" );
				}
				return physical_cxmaterialfield;
			}
			set 
			{
				physical_cxmaterialfield = value;
			}
		}

		public IEditField TransitionTypeField 
		{
			get 
			{
				if (transitiontypefield == null) 
				{
					transitiontypefield = (IEditField) DomainElementField( "TransitionType", "Physical" );
				}
				return transitiontypefield;
			}
			set 
			{
				transitiontypefield = value;
			}
		}

		/// <summary>
		/// Builds the element object for id aid and hands it this manager and the same data broker
		/// the manager was constructed with.
		/// </summary>
		protected override IModelingElement NewModelingElement( int aid ) 
		{
			return new CrossSectionNodeElement( aid, this, this.DomainElementManagerDataBroker );
		}

		/// <summary>
		/// Chooses by field type name. Only InflowList gets a special manager; every other name
		/// goes to the base implementation with the same arguments.
		/// </summary>
		protected override ICrossElementFieldListManager NewCrossElementFieldListManager( IFieldType fieldType, DataObjects.ICrossElementFieldListManagerDataBroker broker ) 
		{
			string fieldName = fieldType.Name;

			switch( fieldName ) 
			{
				case "InflowList":
					// The InflowList manager also receives the field type of the ElementID
					// modeling field, looked up for ModelingElementType.All with 0, plus this
					// manager's element type id. The cast to IDomainField throws if that lookup
					// returns another kind of field.
					return new Syrofen.Domain.StormSewer.InflowListCrossElementFieldListManager( this.DomainDataSet, fieldType, ((IDomainField) this.DomainDataSet.FieldManager.ModelingElementField("ElementID", ModelingElementType.All, 0)).FieldType, broker, this.ElementTypeID);
				default:
					return base.NewCrossElementFieldListManager( fieldType, broker );
			}
		}

		/// <summary>
		/// Empty: every field handle here is resolved lazily by its property instead.
		/// </summary>
		void AssignFields() 
		{
		}
	}
#endregion
}
