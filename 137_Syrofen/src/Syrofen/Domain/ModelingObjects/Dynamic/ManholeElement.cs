/*
 * Presents one manhole element, identified by Id, as typed properties whose getters and setters go
 * straight to field objects held by its ManholeElementManager, so the element stores no values
 * itself. Three methods read an enum-valued property and build the matching method-type object,
 * passing the same manager and Id so that object edits the same element's data. The enumerated
 * member handed to each is picked by position in the field's member list, which ties every case to
 * that list's order. Each call builds a fresh object; nothing is cached.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class ManholeElement:DomainElementBase
	{
		public ManholeElement(int id, IDomainElementManager manager, Syrofen.Domain.DataObjects.IDomainElementManagerDataBroker domainElementDataBroker):base(id, manager, domainElementDataBroker)
		{
		}
		
		public HeadlossMethodTypeEnum HeadlossMethodType
		{
			// Each getter unboxes to the property's type; a null or differently typed stored value
			// throws.
			get { return (HeadlossMethodTypeEnum)ManholeElementManager.HeadlossMethodTypeField.GetValue(Id); }
			set { ManholeElementManager.HeadlossMethodTypeField.SetValue(Id, value); }
		}

		public bool HMIActiveTopologyIsActive
		{
			get { return (bool)ManholeElementManager.HMIActiveTopologyIsActiveField.GetValue(Id); }
			set { ManholeElementManager.HMIActiveTopologyIsActiveField.SetValue(Id, value); }
		}

		public ICollectionFieldListManager InflowList
		{
			get { return (ICollectionFieldListManager)ManholeElementManager.InflowListField.GetValue(Id); }
			set { ManholeElementManager.InflowListField.SetValue(Id, value); }
		}

		public double Physical_GroundElevation
		{
			get { return (double)ManholeElementManager.Physical_GroundElevationField.GetValue(Id); }
			set { ManholeElementManager.Physical_GroundElevationField.SetValue(Id, value); }
		}

		public double Physical_InvertElevation
		{
			get { return (double)ManholeElementManager.Physical_InvertElevationField.GetValue(Id); }
			set { ManholeElementManager.Physical_InvertElevationField.SetValue(Id, value); }
		}

		public bool Physical_IsBolted
		{
			get { return (bool)ManholeElementManager.Physical_IsBoltedField.GetValue(Id); }
			set { ManholeElementManager.Physical_IsBoltedField.SetValue(Id, value); }
		}

		public double Physical_RimElevation
		{
			get { return (double)ManholeElementManager.Physical_RimElevationField.GetValue(Id); }
			set { ManholeElementManager.Physical_RimElevationField.SetValue(Id, value); }
		}

		public bool Physical_SetRimToGroundElevation
		{
			get { return (bool)ManholeElementManager.Physical_SetRimToGroundElevationField.GetValue(Id); }
			set { ManholeElementManager.Physical_SetRimToGroundElevationField.SetValue(Id, value); }
		}
		
		public GravityStructureType GravityStructureType
		{
			get { return (GravityStructureType)ManholeElementManager.GravityStructureTypeField.GetValue(Id); }
			set { ManholeElementManager.GravityStructureTypeField.SetValue(Id, value); }
		}

		public ICollectionFieldListManager SurfaceDepthAreaList
		{
			get { return (ICollectionFieldListManager)ManholeElementManager.SurfaceDepthAreaListField.GetValue(Id); }
			set { ManholeElementManager.SurfaceDepthAreaListField.SetValue(Id, value); }
		}

		public SurfaceStorageTypeEnum SurfaceStorageType
		{
			get { return (SurfaceStorageTypeEnum)ManholeElementManager.SurfaceStorageTypeField.GetValue(Id); }
			set { ManholeElementManager.SurfaceStorageTypeField.SetValue(Id, value); }
		}

		public bool WaterQuality_ApplyTreatment
		{
			get { return (bool)ManholeElementManager.WaterQuality_ApplyTreatmentField.GetValue(Id); }
			set { ManholeElementManager.WaterQuality_ApplyTreatmentField.SetValue(Id, value); }
		}

		public string WaterQuality_Treatment
		{
			get { return (string)ManholeElementManager.WaterQuality_TreatmentField.GetValue(Id); }
			set { ManholeElementManager.WaterQuality_TreatmentField.SetValue(Id, value); }
		}
		
		public double X
		{
			// Reads the whole stored point and keeps only its X.
			get { return (double)ManholeElementManager.GeometryField.GetPoint(Id).X; }
			// Points are replaced whole: the setter reads the current Y first, so with a stored
			// point (10, 20), setting X to 15 stores (15, 20).
			set { ManholeElementManager.GeometryField.SetPoint(Id, new GeometryPoint(value, Y)); }
		}

		public double Y
		{
			get { return (double)ManholeElementManager.GeometryField.GetPoint(Id).Y; }
			// Mirror of X: setting Y to 5 on (10, 20) reads X and stores (10, 5).
			set { ManholeElementManager.GeometryField.SetPoint(Id, new GeometryPoint(X, value)); }
		}

		/// <summary>
		/// Builds a view of the headloss parameters for the current HeadlossMethodType; changing
		/// the type later does not change an object already returned.
		/// </summary>
		public HeadlossMethodTypeObject HeadlossMethodTypeObject()
		{
			switch(HeadlossMethodType)
			{
			case HeadlossMethodTypeEnum.AbsoluteHeadlossTypeType:
				// Indices 0 to 3 choose the enumerated member for each case, so reordering the
				// field's members changes which member each object receives.
				return new HeadlossMethodTypeObject_AbsoluteHeadlossTypeType(Manager as IDomainElementManager, (ManholeElementManager.HeadlossMethodTypeField as IEnumeratedField).GetEnumeratedMembers()[0],Id);
			case HeadlossMethodTypeEnum.HEC22HeadlossTypeType:
				return new HeadlossMethodTypeObject_HEC22HeadlossTypeType(Manager as IDomainElementManager, (ManholeElementManager.HeadlossMethodTypeField as IEnumeratedField).GetEnumeratedMembers()[1],Id);
			case HeadlossMethodTypeEnum.GenericHeadlossTypeType:
				return new HeadlossMethodTypeObject_GenericHeadlossTypeType(Manager as IDomainElementManager, (ManholeElementManager.HeadlossMethodTypeField as IEnumeratedField).GetEnumeratedMembers()[2],Id);
			case HeadlossMethodTypeEnum.StandardHeadlossType:
				return new HeadlossMethodTypeObject_StandardHeadlossType(Manager as IDomainElementManager, (ManholeElementManager.HeadlossMethodTypeField as IEnumeratedField).GetEnumeratedMembers()[3],Id);
			}
			// Reached for any enum value the switch does not list, so callers must handle null.
			return null;
		}
		
		/// <summary>
		/// Circular and Box give structure objects with members 0 and 1; NoStructureType and any
		/// unlisted value give null.
		/// </summary>
		public GravityStructureTypeObject GravityStructureTypeObject()
		{
			switch(GravityStructureType)
			{
			case GravityStructureType.Circular:
				return new GravityStructureTypeObject_CircularStructureType(Manager as IDomainElementManager, (ManholeElementManager.GravityStructureTypeField as IEnumeratedField).GetEnumeratedMembers()[0],Id);
			case GravityStructureType.Box:
				return new GravityStructureTypeObject_BoxStructureType(Manager as IDomainElementManager, (ManholeElementManager.GravityStructureTypeField as IEnumeratedField).GetEnumeratedMembers()[1],Id);
			case GravityStructureType.NoStructureType:
				return null;
			}
			return null;
		}
		
		/// <summary>
		/// Unlike gravity structures, NoStorageType yields an object (member 2) rather than null;
		/// only unlisted values fall through to null.
		/// </summary>
		public SurfaceStorageTypeObject SurfaceStorageTypeObject()
		{
			switch(SurfaceStorageType)
			{
			case SurfaceStorageTypeEnum.DefaultStorageEquationType:
				return new SurfaceStorageTypeObject_DefaultStorageEquationType(Manager as IDomainElementManager, (ManholeElementManager.SurfaceStorageTypeField as IEnumeratedField).GetEnumeratedMembers()[0],Id);
			case SurfaceStorageTypeEnum.SurfaceDepthAreaType:
				return new SurfaceStorageTypeObject_SurfaceDepthAreaType(Manager as IDomainElementManager, (ManholeElementManager.SurfaceStorageTypeField as IEnumeratedField).GetEnumeratedMembers()[1],Id);
			case SurfaceStorageTypeEnum.NoStorageType:
				return new SurfaceStorageTypeObject_NoStorageType(Manager as IDomainElementManager, (ManholeElementManager.SurfaceStorageTypeField as IEnumeratedField).GetEnumeratedMembers()[2],Id);
			case SurfaceStorageTypeEnum.SurfaceConstantAreaType:
				return new SurfaceStorageTypeObject_SurfaceConstantAreaType(Manager as IDomainElementManager, (ManholeElementManager.SurfaceStorageTypeField as IEnumeratedField).GetEnumeratedMembers()[3],Id);
			}
			return null;
		}

		private ManholeElementManager ManholeElementManager
		{
			// Null if the element was built with a manager of another type, and then every
			// property above throws; NewModelingElement in ManholeElementManager passes itself, so
			// elements made there get a ManholeElementManager.
			get { return (Manager as ManholeElementManager); }
		}
	}
}
