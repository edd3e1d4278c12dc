using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using NetType = Syrofen.Support.Support.FieldDataType;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	using Support = Syrofen.Support.Support;

	/// <summary>
	/// Manager for pump elements; each field is fetched once by name and alternative type, then
	/// cached.
	/// </summary>
	public class PumpElementManager : DomainElementManagerBase
	{
		public PumpElementManager(IDomainDataSet domainDataSet, int domainElementTypeID, IDomainElementManagerDataBroker domainElementManagerDataBroker) : base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
		{
			AssignFields();
		}

		#region Private Member Variables

		/// <summary>
		/// Fields are null until their property is first read.
		/// </summary>
		private IGeometryPointField geometryfield = null;
		private Support.IEditField hmiactivetopologyisactivefield = null;
		private Support.IEditField hmitopologydownstreamlinkidfield = null;
		private Support.IEditField physical_pumpelevationfield = null;
		private Support.IEditField Physical_SuctionElementIDfield = null;
		private Support.IEditField pumpcollectionfield = null;


		#endregion

		/// <summary>
		/// Returns the values of the modeling field HMIActiveTopologyIsActive.
		/// </summary>
		/// <returns>The values of the modeling field HMIActiveTopologyIsActive from the alternative type HMIActiveTopology.</returns>
		public IDictionary HMIActiveTopologyIsActives()
		{
			return HMIActiveTopologyIsActiveField.GetValues();
		}

		/// <summary>
		/// Returns the values of the modeling field HMIGeometry.
		/// </summary>
		/// <returns>The values of the modeling field HMIGeometry from the alternative type HmiDataSetGeometry.</returns>
		public IDictionary Geometrys()
		{
			return GeometryField.GetValues();
		}

		/// <summary>
		/// Returns the values of the modeling field HMITopologyDownstreamLinkID.
		/// </summary>
		/// <returns>The values of the modeling field HMITopologyDownstreamLinkID from the alternative type HMIDataSetTopology.</returns>
		public IDictionary HMITopologyDownstreamLinkIDs()
		{
			return HMITopologyDownstreamLinkIDField.GetValues();
		}

		/// <summary>
		/// Returns the values of the modeling field Physical_PumpElevation.
		/// </summary>
		/// <returns>The values of the modeling field Physical_PumpElevation from the alternative type Physical.</returns>
		public IDictionary Physical_PumpElevations()
		{
			return Physical_PumpElevationField.GetValues();
		}

		/// <summary>
		/// Returns the values of the modeling field Physical_SuctionElementID.
		/// </summary>
		/// <returns>The values of the modeling field Physical_SuctionElementID from the alternative type Physical.</returns>
		public IDictionary Physical_SuctionElementIDs()
		{
			return Physical_SuctionElementIDField.GetValues();
		}

		/// <summary>
		/// Unlike the other fields this one has no setter, so it is always loaded from HMIGeometry
		/// under HmiDataSetGeometry.
		/// </summary>
		public IGeometryPointField GeometryField
		{
			get
			{
				// A direct cast, so a field of any other kind throws InvalidCastException.
				if (geometryfield == null) geometryfield =(IGeometryPointField) DomainElementField("HMIGeometry", "HmiDataSetGeometry");
				return geometryfield;
			}
		}

		public Support.IEditField HMIActiveTopologyIsActiveField
		{
			get
			{
				// The alternative type name must match the one the field is stored under, or the
				// lookup fails.
				if (hmiactivetopologyisactivefield == null) hmiactivetopologyisactivefield = (Support.IEditField)DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
				return hmiactivetopologyisactivefield;
			}
			set
			{
				hmiactivetopologyisactivefield = value;
			}
		}

		public Support.IEditField HMITopologyDownstreamLinkIDField
		{
			get
			{
				if (hmitopologydownstreamlinkidfield == null) hmitopologydownstreamlinkidfield = (Support.IEditField)DomainElementField("HMITopologyDownstreamLinkID", "HMIDataSetTopology");
				return hmitopologydownstreamlinkidfield;
			}
			set
			{
				hmitopologydownstreamlinkidfield = value;
			}
		}

		public Support.IEditField Physical_PumpElevationField
		{
			get
			{
				if (physical_pumpelevationfield == null) physical_pumpelevationfield = (Support.IEditField)DomainElementField("Physical_PumpElevation", "Physical");
				return physical_pumpelevationfield;
			}
			set
			{
				physical_pumpelevationfield = value;
			}
		}

		public Support.IEditField Physical_SuctionElementIDField
		{
			get
			{
				// This backing field's name is cased differently from the others; it is still used
				// only through this property.
				if (Physical_SuctionElementIDfield == null) Physical_SuctionElementIDfield = (Support.IEditField)DomainElementField("Physical_SuctionElementID", "Physical");
				return Physical_SuctionElementIDfield;
			}
			set
			{
				Physical_SuctionElementIDfield = value;
			}
		}

		public Support.IEditField PumpCollectionField
		{
			get
			{
				// PumpCollection is read from the Physical alternative, like the elevation and
				// suction fields.
				if (pumpcollectionfield == null) pumpcollectionfield = (Support.IEditField)DomainElementField("PumpCollection", "Physical");
				return pumpcollectionfield;
			}
			set
			{
				pumpcollectionfield = value;
			}
		}

		/// <summary>
		/// The element is built with this manager and the broker from the base class.
		/// </summary>
		protected override IModelingElement NewModelingElement(int aid)
		{
			return new PumpElement(aid, this, DomainElementManagerDataBroker);
		}

		private void AssignFields()
		{
		    
		}
	}
}
