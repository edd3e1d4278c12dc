/*
 * Manages the manhole element type: it keeps one field object per manhole attribute, returns
 * dictionaries of stored values per attribute, and creates ManholeElement instances bound to
 * itself. Each field property fetches its field by name and category through DomainElementField on
 * first read and reuses it afterwards. ManholeElement routes all of its getters and setters
 * through these properties. The manager also supplies a dedicated cross-element list manager for
 * the InflowList field type and leaves other types to the base class.
 */
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class ManholeElementManager: DomainElementManagerBase
	{
		/// <summary>
		/// Each starts null and is filled by its property on first read.
		/// </summary>
		private IGeometryPointField geometryfield;
		private IEditField headlossmethodtypefield;
		private IEditField hmiactivetopologyisactivefield;
		private IEditField inflowlistfield;
		private IEditField physical_groundelevationfield;
		private IEditField physical_invertelevationfield;
		private IEditField physical_isboltedfield;
		private IEditField physical_rimelevationfield;
		private IEditField physical_setrimtogroundelevationfield;
		private IEditField gravitystructuretypefield;
		private IEditField surfacedeptharealistfield;
		private IEditField surfacestoragetypefield;
		private IEditField waterquality_applytreatmentfield;
		private IEditField waterquality_treatmentfield;
		

		public ManholeElementManager(Syrofen.Domain.IDomainDataSet domainDataSet, int domainElementTypeID, Syrofen.Domain.DataObjects.IDomainElementManagerDataBroker domainElementManagerDataBroker)
			: base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
		{
			// AssignFields has an empty body, so no field is fetched here; each is resolved lazily
			// by its property.
			AssignFields();
		}
		
		/// <summary>
		/// Each of these methods forwards to GetValues on the matching field property, which
		/// triggers that field's lookup if it has not happened yet.
		/// </summary>
		public System.Collections.IDictionary HeadlossMethodTypes()
		{
			return HeadlossMethodTypeField.GetValues();
		}

		public System.Collections.IDictionary HMIActiveTopologyIsActives()
		{
			return HMIActiveTopologyIsActiveField.GetValues();
		}

		public System.Collections.IDictionary Geometrys()
		{
			return GeometryField.GetValues();
		}

		public System.Collections.IDictionary Physical_GroundElevations()
		{
			return Physical_GroundElevationField.GetValues();
		}

		public System.Collections.IDictionary Physical_InvertElevations()
		{
			return Physical_InvertElevationField.GetValues();
		}

		public System.Collections.IDictionary Physical_IsBolteds()
		{
			return Physical_IsBoltedField.GetValues();
		}

		public System.Collections.IDictionary Physical_RimElevations()
		{
			return Physical_RimElevationField.GetValues();
		}

		public System.Collections.IDictionary Physical_SetRimToGroundElevations()
		{
			return Physical_SetRimToGroundElevationField.GetValues();
		}

		public System.Collections.IDictionary GravityStructureTypes()
		{
			return GravityStructureTypeField.GetValues();
		}
		
		public System.Collections.IDictionary SurfaceStorageTypes()
		{
			return SurfaceStorageTypeField.GetValues();
		}
		
		public System.Collections.IDictionary WaterQuality_ApplyTreatments()
		{
			return WaterQuality_ApplyTreatmentField.GetValues();
		}

		public System.Collections.IDictionary WaterQuality_Treatments()
		{
			return WaterQuality_TreatmentField.GetValues();
		}

		/// <summary>
		/// Read-only, unlike the other field properties, and typed as IGeometryPointField so that
		/// ManholeElement can get and set whole points.
		/// </summary>
		public IGeometryPointField GeometryField
		{
			get
			{
				// A failed lookup or a result of the wrong type leaves the cache null, so the
				// lookup is tried again on the next read.
				if(geometryfield==null)
				{
					geometryfield=(DomainElementField("HMIGeometry","HmiDataSetGeometry") as IGeometryPointField);
				}
				return geometryfield;
			}
		}

		public IEditField HeadlossMethodTypeField
		{
			get
			{
				if(headlossmethodtypefield==null)
				{
					// The looked-up name is HeadlossMethod in category Headloss, not the
					// property's own name.
					headlossmethodtypefield=(DomainElementField("HeadlossMethod","Headloss") as IEditField);
				}
				return headlossmethodtypefield;
			}
			// Assigning replaces the cached field; assigning null makes the next read fetch it
			// again by name.
			set { headlossmethodtypefield = value; }
		}

		public IEditField HMIActiveTopologyIsActiveField
		{
			get
			{
				if(hmiactivetopologyisactivefield==null)
				{
					hmiactivetopologyisactivefield=(DomainElementField("HMIActiveTopologyIsActive","HMIActiveTopology") as IEditField);
				}
				return hmiactivetopologyisactivefield;
			}
			set { hmiactivetopologyisactivefield = value; }
		}

		public IEditField InflowListField
		{
			get
			{
				if(inflowlistfield==null)
				{
					// Looked up in the InfiltrationAndInflow category rather than Physical; the
					// same InflowList name is what selects the custom list manager in
					// NewCrossElementFieldListManager.
					inflowlistfield=(DomainElementField("InflowList","InfiltrationAndInflow") as IEditField);
				}
				return inflowlistfield;
			}
			set { inflowlistfield = value; }
		}

		public IEditField Physical_GroundElevationField
		{
			get
			{
				if(physical_groundelevationfield==null)
				{
					physical_groundelevationfield=(DomainElementField("Physical_GroundElevation","Physical") as IEditField);
				}
				return physical_groundelevationfield;
			}
			set { physical_groundelevationfield = value; }
		}

		public IEditField Physical_InvertElevationField
		{
			get
			{
				if(physical_invertelevationfield==null)
				{
					physical_invertelevationfield=(DomainElementField("Physical_InvertElevation","Physical") as IEditField);
				}
				return physical_invertelevationfield;
			}
			set { physical_invertelevationfield = value; }
		}

		public IEditField Physical_IsBoltedField
		{
			get
			{
				if(physical_isboltedfield==null)
				{
					physical_isboltedfield=(DomainElementField("Physical_IsBolted","Physical") as IEditField);
				}
				return physical_isboltedfield;
			}
			set { physical_isboltedfield = value; }
		}

		public IEditField Physical_RimElevationField
		{
			get
			{
				if(physical_rimelevationfield==null)
				{
					physical_rimelevationfield=(DomainElementField("Physical_RimElevation","Physical") as IEditField);
				}
				return physical_rimelevationfield;
			}
			set { physical_rimelevationfield = value; }
		}

		public IEditField Physical_SetRimToGroundElevationField
		{
			get
			{
				if(physical_setrimtogroundelevationfield==null)
				{
					physical_setrimtogroundelevationfield=(DomainElementField("Physical_SetRimToGroundElevation","Physical") as IEditField);
				}
				return physical_setrimtogroundelevationfield;
			}
			set { physical_setrimtogroundelevationfield = value; }
		}

		public IEditField GravityStructureTypeField
		{
			get
			{
				if(gravitystructuretypefield==null)
				{
					gravitystructuretypefield=(DomainElementField("GravityStructureType","Physical") as IEditField);
				}
				return gravitystructuretypefield;
			}
			set { gravitystructuretypefield = value; }
		}

		public IEditField SurfaceDepthAreaListField
		{
			get
			{
				if(surfacedeptharealistfield==null)
				{
					surfacedeptharealistfield=(DomainElementField("SurfaceDepthAreaList","Physical") as IEditField);
				}
				return surfacedeptharealistfield;
			}
			set { surfacedeptharealistfield = value; }
		}

		public IEditField SurfaceStorageTypeField
		{
			get
			{
				if(surfacestoragetypefield==null)
				{
					surfacestoragetypefield=(DomainElementField("SurfaceStorageType","Physical") as IEditField);
				}
				return surfacestoragetypefield;
			}
			set { surfacestoragetypefield = value; }
		}

		public IEditField WaterQuality_ApplyTreatmentField
		{
			get
			{
				if(waterquality_applytreatmentfield==null)
				{
					waterquality_applytreatmentfield=(DomainElementField("WaterQuality_ApplyTreatment","WaterQuality") as IEditField);
				}
				return waterquality_applytreatmentfield;
			}
			set { waterquality_applytreatmentfield = value; }
		}

		public IEditField WaterQuality_TreatmentField
		{
			get
			{
				if(waterquality_treatmentfield==null)
				{
					waterquality_treatmentfield=(DomainElementField("WaterQuality_Treatment","WaterQuality") as IEditField);
				}
				return waterquality_treatmentfield;
			}
			set { waterquality_treatmentfield = value; }
		}

		/// <summary>
		/// Used to create ModelingElement when calling the DomainElementManagerBase.GetModelingElement(int
		/// Id) factory method.
		/// </summary>
		///<param name="aid">Id of the IModelingElement to be created</param>
		protected override IModelingElement NewModelingElement(int aid)
		{
			// Passes this manager, so the new element's ManholeElementManager cast succeeds,
			// together with this manager's DomainElementManagerDataBroker.
			return new ManholeElement(aid, this, DomainElementManagerDataBroker);
		}

		/// <summary>
		/// Generates a custom CrossElementFieldListManager for each known IFieldType, otherwise calls the base (DomainManagerElementBase) to generate a default CrossElementFieldListManager.
		/// </summary>
		protected override ICrossElementFieldListManager NewCrossElementFieldListManager(IFieldType fieldType, ICrossElementFieldListManagerDataBroker broker)
		{
			// Matching below is exact, case-sensitive string equality on the field type's name.
			string fieldTypeName = fieldType.Name;

			if(fieldTypeName=="InflowList") 
			{
				// The extra field type comes from the ElementID modeling field of the data set's
				// field manager; the element type id is passed along as well.
				return new InflowListCrossElementFieldListManager(DomainDataSet,fieldType,(DomainDataSet.FieldManager.ModelingElementField("ElementID",0,0) as IDomainField).FieldType,broker,ElementTypeID);
			}
			else
			{
				// Any other field type name gets the base class's default list manager.
				return base.NewCrossElementFieldListManager(fieldType, broker);
			}
		}
		
		private void AssignFields()
		{
		}
	}
}
