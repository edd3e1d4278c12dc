/*
 * Owns the shared field objects that every JunctionChamberElement uses to read and write its
 * values by element Id. Each field is looked up by name and category through DomainElementField
 * the first time it is requested, then cached, and a setter can swap in a different field object.
 * Bulk methods return every element's value for one field as a dictionary. The manager also
 * creates the element wrappers and a special list manager for the "SanitaryLoads" cross-element
 * field type, and hands all other field types to the base class.
 */
using Syrofen.Domain;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
	public class JunctionChamberElementManager : DomainElementManagerBase
	{
		#region Constructor
		public JunctionChamberElementManager(IDomainDataSet domainDataSet, int domainElementTypeID, IDomainElementManagerDataBroker domainElementManagerDataBroker) : base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
		{
			// AssignFields has no body, so no field is resolved here; every field is resolved
			// lazily by its property getter.
			AssignFields();
		
		}
		#endregion
		#region Methods
		/// <summary>
		/// Each bulk method returns the field's GetValues dictionary, which holds values for all
		/// elements at once instead of one Id at a time.
		/// </summary>
		public IDictionary HeadlossMethodTypes()
		{
			return this.HeadlossMethodTypeField.GetValues();
		}
		public IDictionary HmiActiveTopologyIsActives()
		{
			return this.HmiActiveTopologyIsActiveField.GetValues();
		}
		/// <summary>
		/// Returns the "HMIGeometry" point values, which are the values behind the X and Y
		/// properties of each element.
		/// </summary>
		public IDictionary Geometrys()
		{
			return this.GeometryField.GetValues();
		}
		public IDictionary Physical_GroundElevations()
		{
			return this.Physical_GroundElevationField.GetValues();
		}
		public IDictionary Physical_InvertElevations()
		{
			return this.Physical_InvertElevationField.GetValues();
		}
		public IDictionary Physical_TransitionLength()
		{
			return this.Physical_TransitionLengthField.GetValues();
		}
		public IDictionary Physical_TopElevations()
		{
			return this.Physical_TopElevationField.GetValues();
		}
		#endregion
		#region Properties
		private IGeometryPointField geometryfield;
		/// <summary>
		/// Resolves "HMIGeometry" in the "HmiDataSetGeometry" category on first use and casts it to
		/// a point field; unlike the other fields, it has no setter, so this cached instance cannot
		/// be replaced.
		/// </summary>
		public IGeometryPointField GeometryField
		{
			get
			{
				if(this.geometryfield == null)
				{
					this.geometryfield = (IGeometryPointField)this.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
				}
				return this.geometryfield;
			}
		}
		private IEditField headlossmethodtypefield;
		/// <summary>
		/// Lazy getter that caches the field after the first lookup; if the setter is given null,
		/// the next get looks the field up again.
		/// </summary>
		public IEditField HeadlossMethodTypeField
		{
			get
			{
				if(this.headlossmethodtypefield == null)
				{
					this.headlossmethodtypefield = (IEditField)this.DomainElementField("HeadlossMethod", "Physical");
				}
				return this.headlossmethodtypefield;
			}
			set
			{
				this.headlossmethodtypefield = value;
			}
		}
		private IEditField HmiActiveTopologyisactivefield;
		public IEditField HmiActiveTopologyIsActiveField
		{
			get
			{
				if(this.HmiActiveTopologyisactivefield == null)
				{
					// This field comes from the "HMIActiveTopology" category, while the physical
					// fields below come from "Physical".
					this.HmiActiveTopologyisactivefield = (IEditField)this.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
				}
				return this.HmiActiveTopologyisactivefield;
			}
			set
			{
				this.HmiActiveTopologyisactivefield = value;
			}
		}
		private IEditField physical_groundelevationfield;
		public IEditField Physical_GroundElevationField
		{
			get
			{
				if(this.physical_groundelevationfield == null)
				{
					this.physical_groundelevationfield = (IEditField)this.DomainElementField("Physical_GroundElevation", "Physical");
				}
				return this.physical_groundelevationfield;
			}
			set
			{
				this.physical_groundelevationfield = value;
			}
		}
		private IEditField physical_invertelevationfield;
		public IEditField Physical_InvertElevationField
		{
			get
			{
				if(this.physical_invertelevationfield == null)
				{
					this.physical_invertelevationfield = (IEditField)this.DomainElementField("Physical_InvertElevation", "Physical");
				}
				return this.physical_invertelevationfield;
			}
			set
			{
				this.physical_invertelevationfield = value;
			}
		}
		private IEditField physical_transitionlengthfield;
		public IEditField Physical_TransitionLengthField
		{
			get
			{
				if(this.physical_transitionlengthfield == null)
				{
					this.physical_transitionlengthfield = (IEditField)this.DomainElementField("Physical_TransitionLength", "Physical");
				}
				return this.physical_transitionlengthfield;
			}
			set
			{
				this.physical_transitionlengthfield = value;
			}
		}
		private IEditField physical_topelevationfield;
		public IEditField Physical_TopElevationField
		{
			get
			{
				if(this.physical_topelevationfield == null)
				{
					this.physical_topelevationfield = (IEditField)this.DomainElementField("Physical_TopElevation", "Physical");
				}
				return this.physical_topelevationfield;
			}
			set
			{
				this.physical_topelevationfield = value;
			}
		}
		#endregion
		/// <summary>
		/// Factory used by the base manager to create the wrapper for an element id; it passes this
		/// manager so that the element's cast back to JunctionChamberElementManager works.
		/// </summary>
		protected override IModelingElement NewModelingElement(int aid)
		{
			return new JunctionChamberElement(aid, this, this.DomainElementManagerDataBroker);
		}
		protected override  ICrossElementFieldListManager NewCrossElementFieldListManager(IFieldType fieldType, ICrossElementFieldListManagerDataBroker broker)
		{
			// Only the "SanitaryLoads" field type gets the dedicated manager, which is given the
			// field type of the "ElementID" modeling field as its key type together with this
			// manager's element type ID.
			if (fieldType.Name == "SanitaryLoads")
			{
				return new SanitaryLoadsCrossElementFieldListManager(base.DomainDataSet, fieldType, ((IDomainField)base.DomainDataSet.FieldManager.ModelingElementField("ElementID", ModelingElementType.All, 0)).FieldType, broker, this.ElementTypeID);
			}
			// Any other field type name falls through to the default list manager of the base
			// class.
			return base.NewCrossElementFieldListManager(fieldType, broker);
		}
		
		/// <summary>
		/// Use this method to assign hard-wired fields that are known names.
		/// </summary>
		private void AssignFields()
		{
		}
	}
}
