/*
 * Holds the edit fields for all outfall elements of one element type in a domain data set, which
 * store their values by element id, and creates OutfallElement objects for single ids. The first
 * time a field property is read, it looks the field up by name and group through
 * DomainElementField and caches it in a private member. A setter can overwrite that cache.
 * OutfallElement reaches these fields through its Manager, one id at a time, while the plural
 * methods return a whole field's values through GetValues. The manager also picks a dedicated
 * cross-element list manager for the InflowList field type and leaves every other type to the base
 * class.
 */
using System.Collections;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class OutfallElementManager : DomainElementManagerBase
	{
		/// <summary>
		/// One cache slot per field, filled by the matching property on first access; null means
		/// the field has not been looked up yet.
		/// </summary>
		private Syrofen.Support.Support.IEditField boundarycondition_hastidalgatefield;
		private Syrofen.Support.Support.IEditField boundaryconditiontypefield;
		private Syrofen.Support.Support.IEditField cyclictimeelevationcurvefield;
		private Syrofen.Support.Support.IEditField elevationflowcurvelistfield;
		private Syrofen.Domain.IGeometryPointField geometryfield;
		private Syrofen.Support.Support.IEditField hmiactivetopologyisactivefield;
		private Syrofen.Support.Support.IEditField inflowlistfield;
		private Syrofen.Support.Support.IEditField physical_groundelevationfield;
		private Syrofen.Support.Support.IEditField physical_outfallinvertelevationfield;
		private Syrofen.Support.Support.IEditField physical_setrimtogroundelevationfield;
		private Syrofen.Support.Support.IEditField physical_rimelevationfield;
		private Syrofen.Support.Support.IEditField timeelevationcurvefield;
		private Syrofen.Support.Support.IEditField waterquality_applytreatmentfield;
		private Syrofen.Support.Support.IEditField waterquality_treatmentfield;
		public OutfallElementManager(Syrofen.Domain.IDomainDataSet domainDataSet, int domainElementTypeID, Syrofen.Domain.DataObjects.IDomainElementManagerDataBroker domainElementManagerDataBroker)
			: base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
		{
			this.AssignFields();
		}
		/// <summary>
		/// These plural accessors return one field's values as an IDictionary from GetValues,
		/// covering the field as a whole rather than one id. Going through the property means the
		/// first call also triggers the field lookup.
		/// </summary>
		public System.Collections.IDictionary BoundaryCondition_HasTidalGates()
		{
			return this.BoundaryCondition_HasTidalGateField.GetValues();
		}
		public System.Collections.IDictionary BoundaryConditionTypes()
		{
			return this.BoundaryConditionTypeField.GetValues();
		}
		public System.Collections.IDictionary HMIActiveTopologyIsActives()
		{
			return this.HMIActiveTopologyIsActiveField.GetValues();
		}
		public System.Collections.IDictionary Geometrys()
		{
			return this.GeometryField.GetValues();
		}
		public System.Collections.IDictionary Physical_GroundElevations()
		{
			return this.Physical_GroundElevationField.GetValues();
		}
		public System.Collections.IDictionary Physical_OutfallInvertElevations()
		{
			return this.Physical_OutfallInvertElevationField.GetValues();
		}
		public System.Collections.IDictionary Physical_SetRimToGroundElevations()
		{
			return this.Physical_SetRimToGroundElevationField.GetValues();
		}
		public System.Collections.IDictionary Physical_RimElevations()
		{
			return this.Physical_RimElevationField.GetValues();
		}
		public System.Collections.IDictionary WaterQuality_ApplyTreatments()
		{
			return this.WaterQuality_ApplyTreatmentField.GetValues();
		}
		public System.Collections.IDictionary WaterQuality_Treatments()
		{
			return this.WaterQuality_TreatmentField.GetValues();
		}
		/// <summary>
		/// Each field property follows the same lazy pattern. The first get calls
		/// DomainElementField with the field's stored name and its group, casts the result and
		/// caches it. Later gets return the cached object without another lookup.
		/// </summary>
		public Syrofen.Support.Support.IEditField BoundaryCondition_HasTidalGateField
		{
			get
			{
				if (this.boundarycondition_hastidalgatefield == null)
				{
					// The cast throws InvalidCastException if the named field is not an
					// IEditField. A null result is cached as null, so the lookup is simply
					// repeated on the next read.
					this.boundarycondition_hastidalgatefield = (Syrofen.Support.Support.IEditField)this.DomainElementField("BoundaryCondition_HasTidalGate", "BoundaryCondition");
				}
				return this.boundarycondition_hastidalgatefield;
			}
			// Assigning replaces the cached field for all later reads; assigning null makes the
			// next get look the field up again by name.
			set
			{
				this.boundarycondition_hastidalgatefield = value;
			}
		}
		public Syrofen.Support.Support.IEditField BoundaryConditionTypeField
		{
			get
			{
				if (this.boundaryconditiontypefield == null)
				{
					// OutfallElement also casts this field to IEnumeratedField, so whatever is
					// cached here must implement that interface for BoundaryConditionTypeObject to
					// work.
					this.boundaryconditiontypefield = (Syrofen.Support.Support.IEditField)this.DomainElementField("BoundaryConditionType", "BoundaryCondition");
				}
				return this.boundaryconditiontypefield;
			}
			set
			{
				this.boundaryconditiontypefield = value;
			}
		}
		public Syrofen.Support.Support.IEditField CyclicTimeElevationCurveField
		{
			get
			{
				if (this.cyclictimeelevationcurvefield == null)
				{
					this.cyclictimeelevationcurvefield = (Syrofen.Support.Support.IEditField)this.DomainElementField("CyclicTimeElevationCurve", "BoundaryCondition");
				}
				return this.cyclictimeelevationcurvefield;
			}
			set
			{
				this.cyclictimeelevationcurvefield = value;
			}
		}
		public Syrofen.Support.Support.IEditField ElevationFlowCurveListField
		{
			get
			{
				if (this.elevationflowcurvelistfield == null)
				{
					this.elevationflowcurvelistfield = (Syrofen.Support.Support.IEditField)this.DomainElementField("ElevationFlowCurveList", "BoundaryCondition");
				}
				return this.elevationflowcurvelistfield;
			}
			set
			{
				this.elevationflowcurvelistfield = value;
			}
		}
		/// <summary>
		/// Unlike the others, this property has no setter and casts to IGeometryPointField, whose
		/// GetPoint and SetPoint back OutfallElement's X and Y. The field is read from the
		/// HmiDataSetGeometry group under the name HMIGeometry.
		/// </summary>
		public Syrofen.Domain.IGeometryPointField GeometryField
		{
			get
			{
				if (this.geometryfield == null)
				{
					this.geometryfield = (Syrofen.Domain.IGeometryPointField)this.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
				}
				return this.geometryfield;
			}
		}
		public Syrofen.Support.Support.IEditField HMIActiveTopologyIsActiveField
		{
			get
			{
				if (this.hmiactivetopologyisactivefield == null)
				{
					this.hmiactivetopologyisactivefield = (Syrofen.Support.Support.IEditField)this.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
				}
				return this.hmiactivetopologyisactivefield;
			}
			set
			{
				this.hmiactivetopologyisactivefield = value;
			}
		}
		public Syrofen.Support.Support.IEditField InflowListField
		{
			get
			{
				if (this.inflowlistfield == null)
				{
					this.inflowlistfield = (Syrofen.Support.Support.IEditField)this.DomainElementField("InflowList", "InfiltrationAndInflow");
				}
				return this.inflowlistfield;
			}
			set
			{
				this.inflowlistfield = value;
			}
		}
		public Syrofen.Support.Support.IEditField Physical_GroundElevationField
		{
			get
			{
				if (this.physical_groundelevationfield == null)
				{
					this.physical_groundelevationfield = (Syrofen.Support.Support.IEditField)this.DomainElementField("Physical_GroundElevation", "Physical");
				}
				return this.physical_groundelevationfield;
			}
			set
			{
				this.physical_groundelevationfield = value;
			}
		}
		public Syrofen.Support.Support.IEditField Physical_OutfallInvertElevationField
		{
			get
			{
				if (this.physical_outfallinvertelevationfield == null)
				{
					// The stored field name is Physical_InvertElevation, not the property's name,
					// so renaming the property must leave this string unchanged.
					this.physical_outfallinvertelevationfield = (Syrofen.Support.Support.IEditField)this.DomainElementField("Physical_InvertElevation", "Physical");
				}
				return this.physical_outfallinvertelevationfield;
			}
			set
			{
				this.physical_outfallinvertelevationfield = value;
			}
		}
		public Syrofen.Support.Support.IEditField Physical_SetRimToGroundElevationField
		{
			get
			{
				if (this.physical_setrimtogroundelevationfield == null)
				{
					this.physical_setrimtogroundelevationfield = (Syrofen.Support.Support.IEditField)this.DomainElementField("Physical_SetRimToGroundElevation", "Physical");
				}
				return this.physical_setrimtogroundelevationfield;
			}
			set
			{
				this.physical_setrimtogroundelevationfield = value;
			}
		}
		public Syrofen.Support.Support.IEditField Physical_RimElevationField
		{
			get
			{
				if (this.physical_rimelevationfield == null)
				{
					this.physical_rimelevationfield = (Syrofen.Support.Support.IEditField)this.DomainElementField("Physical_RimElevation", "Physical");
				}
				return this.physical_rimelevationfield;
			}
			set
			{
				this.physical_rimelevationfield = value;
			}
		}
		public Syrofen.Support.Support.IEditField TimeElevationCurveField
		{
			get
			{
				if (this.timeelevationcurvefield == null)
				{
					this.timeelevationcurvefield = (Syrofen.Support.Support.IEditField)this.DomainElementField("TimeElevationCurve", "BoundaryCondition");
				}
				return this.timeelevationcurvefield;
			}
			set
			{
				this.timeelevationcurvefield = value;
			}
		}
		public Syrofen.Support.Support.IEditField WaterQuality_ApplyTreatmentField
		{
			get
			{
				if (this.waterquality_applytreatmentfield == null)
				{
					this.waterquality_applytreatmentfield = (Syrofen.Support.Support.IEditField)this.DomainElementField("WaterQuality_ApplyTreatment", "WaterQuality");
				}
				return this.waterquality_applytreatmentfield;
			}
			set
			{
				this.waterquality_applytreatmentfield = value;
			}
		}
		public Syrofen.Support.Support.IEditField WaterQuality_TreatmentField
		{
			get
			{
				if (this.waterquality_treatmentfield == null)
				{
					this.waterquality_treatmentfield = (Syrofen.Support.Support.IEditField)this.DomainElementField("WaterQuality_Treatment", "WaterQuality");
				}
				return this.waterquality_treatmentfield;
			}
			set
			{
				this.waterquality_treatmentfield = value;
			}
		}
		/// <summary>
		/// Builds the element object for id aid. Passing this as the manager is what lets
		/// OutfallElement cast its Manager back to OutfallElementManager.
		/// </summary>
		protected override Syrofen.Domain.IModelingElement NewModelingElement(int aid)
		{
			return new OutfallElement(aid, this, this.DomainElementManagerDataBroker);
		}
		protected override Syrofen.Domain.ICrossElementFieldListManager NewCrossElementFieldListManager(Syrofen.Domain.IFieldType fieldType, Syrofen.Domain.DataObjects.ICrossElementFieldListManagerDataBroker broker)
		{
			// A null fieldType throws here, before any matching is done.
			string stringValue = fieldType.Name;
			// Matching is an exact, case-sensitive string comparison. Only InflowList gets
			// InflowListCrossElementFieldListManager, and every other name falls through to the
			// base implementation.
			if (stringValue == "InflowList")
			{
				// The extra arguments are the FieldType of the ElementID field, fetched from the
				// data set's FieldManager for ModelingElementType.All, and this manager's
				// ElementTypeID. The cast to IDomainField throws if that lookup returns another
				// kind of field.
				return new Syrofen.Domain.StormSewer.InflowListCrossElementFieldListManager(this.DomainDataSet, fieldType, ((Syrofen.Domain.IDomainField)this.DomainDataSet.FieldManager.ModelingElementField("ElementID",
					Syrofen.Domain.ModelingElementType.All, 0)).FieldType, broker, this.ElementTypeID);
			}
			return base.NewCrossElementFieldListManager(fieldType, broker);
		}
		private void AssignFields()
		{
		}
	}
}
