/*
 * Gives one pond in the model a typed view over values that PondElementManager stores per element
 * id. Each property forwards to a field of that manager with this element's Id and casts the
 * stored object to its .NET type. Geometry is the exception: it passes rings of points to the
 * manager's geometry field. StartingWSTypeObject and VolumeTypeObject turn the stored enum values
 * into objects for each case, built from the matching enumerated member, and return null for
 * values they do not list.
 */
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class PondElement : DomainElementBase
	{
		public PondElement(int id, Syrofen.Domain.IDomainElementManager manager, Syrofen.Domain.DataObjects.IDomainElementManagerDataBroker domainElementDataBroker)
			: base(id, manager, domainElementDataBroker)
		{
		}
		/// <summary>
		/// Each call builds a new object from the current StartingWSType. PondInvertType is paired
		/// with member 0 of StartingWSTypeField and UserDefinedWSElevationType with member 1, so
		/// the field's member order must follow this case order.
		/// </summary>
		public StartingWSTypeObject StartingWSTypeObject()
		{
			switch (this.StartingWSType)
			{
				case global::StartingWSTypeEnum.PondInvertType:
					return new StartingWSTypeObject_PondInvertType((Syrofen.Domain.IDomainElementManager)this.Manager, ((Syrofen.Domain.IEnumeratedField)this.PondElementManager.StartingWSTypeField).GetEnumeratedMembers()[0],
						this.Id);

				case global::StartingWSTypeEnum.UserDefinedWSElevationType:
					return new StartingWSTypeObject_UserDefinedWSElevationType((Syrofen.Domain.IDomainElementManager)this.Manager, ((Syrofen.Domain.IEnumeratedField)this.PondElementManager.StartingWSTypeField).GetEnumeratedMembers()[1],
						this.Id);


				default:
					return null;
			}
		}
		/// <summary>
		/// The same scheme for VolumeType: ElevationAreaType, ElevationVolumeType, PipeVolumeType
		/// and VolumeFunctionType take members 0 to 3 of VolumeTypeField, in that order.
		/// VolumeTypeField must implement IEnumeratedField or the cast throws.
		/// </summary>
		public VolumeTypeObject VolumeTypeObject()
		{
			switch (this.VolumeType)
			{
				case VolumeTypeEnum.ElevationAreaType:
					return new VolumeTypeObject_ElevationAreaType((Syrofen.Domain.IDomainElementManager)this.Manager, ((Syrofen.Domain.IEnumeratedField)this.PondElementManager.VolumeTypeField).GetEnumeratedMembers()[0],
						this.Id);

				case VolumeTypeEnum.ElevationVolumeType:
					return new VolumeTypeObject_ElevationVolumeType((Syrofen.Domain.IDomainElementManager)this.Manager, ((Syrofen.Domain.IEnumeratedField)this.PondElementManager.VolumeTypeField).GetEnumeratedMembers()[1],
						this.Id);

				case VolumeTypeEnum.PipeVolumeType:
					return new VolumeTypeObject_PipeVolumeType((Syrofen.Domain.IDomainElementManager)this.Manager, ((Syrofen.Domain.IEnumeratedField)this.PondElementManager.VolumeTypeField).GetEnumeratedMembers()[2],
						this.Id);

				case VolumeTypeEnum.VolumeFunctionType:
					return new VolumeTypeObject_VolumeFunctionType((Syrofen.Domain.IDomainElementManager)this.Manager, ((Syrofen.Domain.IEnumeratedField)this.PondElementManager.VolumeTypeField).GetEnumeratedMembers()[3],
						this.Id);


				// Unlisted values give null, so callers must check the result.
				default:
					return null;
			}
		}
		public Syrofen.Domain.ICollectionFieldListManager ElevationAreaListItem
		{
			get
			{
				return (Syrofen.Domain.ICollectionFieldListManager)this.PondElementManager.ElevationAreaListItemField.GetValue(this.Id);
			}
			set
			{
				this.PondElementManager.ElevationAreaListItemField.SetValue(this.Id, value);
			}
		}
		public Syrofen.Domain.ICollectionFieldListManager ElevationVolumeListItem
		{
			get
			{
				return (Syrofen.Domain.ICollectionFieldListManager)this.PondElementManager.ElevationVolumeListItemField.GetValue(this.Id);
			}
			set
			{
				this.PondElementManager.ElevationVolumeListItemField.SetValue(this.Id, value);
			}
		}
		/// <summary>
		/// Geometry is handled as whole ring arrays, each inner array one ring of points, through
		/// GetRings and SetRings; this class offers no access to single points.
		/// </summary>
		public Syrofen.Support.Support.GeometryPoint[][] Geometry
		{
			get
			{
				return this.PondElementManager.GeometryField.GetRings(this.Id);
			}
			set
			{
				this.PondElementManager.GeometryField.SetRings(this.Id, value);
			}
		}
		public bool HMIActiveTopologyIsActive
		{
			get
			{
				return (bool)this.PondElementManager.HMIActiveTopologyIsActiveField.GetValue(this.Id);
			}
			set
			{
				this.PondElementManager.HMIActiveTopologyIsActiveField.SetValue(this.Id, value);
			}
		}
		/// <summary>
		/// Read-only: there is no setter, and the value is unboxed to double, so a null stored
		/// value throws.
		/// </summary>
		public double HMIGeometryScaledArea
		{
			get
			{
				return (double)this.PondElementManager.HMIGeometryScaledAreaField.GetValue(this.Id);
			}
		}
		public Syrofen.Domain.ICollectionFieldListManager InflowList
		{
			get
			{
				return (Syrofen.Domain.ICollectionFieldListManager)this.PondElementManager.InflowListField.GetValue(this.Id);
			}
			set
			{
				this.PondElementManager.InflowListField.SetValue(this.Id, value);
			}
		}
		public double RainfallRunoff_EvapFactor
		{
			get
			{
				return (double)this.PondElementManager.RainfallRunoff_EvapFactorField.GetValue(this.Id);
			}
			set
			{
				this.PondElementManager.RainfallRunoff_EvapFactorField.SetValue(this.Id, value);
			}
		}
		/// <summary>
		/// The enum is referenced from the global namespace, not from Syrofen.Domain.StormSewer
		/// like VolumeTypeEnum.
		/// </summary>
		public global::StartingWSTypeEnum StartingWSType
		{
			get
			{
				// Unboxing to the global StartingWSTypeEnum needs the stored object to be that
				// enum or its underlying integer type; anything else makes the cast throw.
				return (global::StartingWSTypeEnum)this.PondElementManager.StartingWSTypeField.GetValue(this.Id);
			}
			set
			{
				this.PondElementManager.StartingWSTypeField.SetValue(this.Id, (global::StartingWSTypeEnum)value);
			}
		}
		public VolumeTypeEnum VolumeType
		{
			get
			{
				return (VolumeTypeEnum)this.PondElementManager.VolumeTypeField.GetValue(this.Id);
			}
			set
			{
				this.PondElementManager.VolumeTypeField.SetValue(this.Id, value);
			}
		}
		public bool WaterQuality_ApplyTreatment
		{
			get
			{
				return (bool)this.PondElementManager.WaterQuality_ApplyTreatmentField.GetValue(this.Id);
			}
			set
			{
				this.PondElementManager.WaterQuality_ApplyTreatmentField.SetValue(this.Id, value);
			}
		}
		public string WaterQuality_Treatment
		{
			get
			{
				return (string)this.PondElementManager.WaterQuality_TreatmentField.GetValue(this.Id);
			}
			set
			{
				this.PondElementManager.WaterQuality_TreatmentField.SetValue(this.Id, value);
			}
		}
		/// <summary>
		/// Every property relies on this cast, which throws InvalidCastException if the element was
		/// constructed with a manager that is not a PondElementManager.
		/// </summary>
		private PondElementManager PondElementManager
		{
			get
			{
				return (PondElementManager)this.Manager;
			}
		}
	}
}
