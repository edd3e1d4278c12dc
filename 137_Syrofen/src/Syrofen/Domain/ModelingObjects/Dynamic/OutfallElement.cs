/*
 * Gives one outfall in the model a typed view over values that OutfallElementManager stores per
 * element id. Each property forwards to one field of that manager. It passes this element's Id to
 * GetValue or SetValue and casts the returned object to bool, double, string, an enum or a
 * collection list manager. Coordinates go through the manager's point geometry field instead.
 * BoundaryConditionTypeObject turns the stored boundary condition enum into an object for that
 * case. The element keeps no values of its own, so every read goes back to the manager.
 */
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class OutfallElement : DomainElementBase
	{
		/// <summary>
		/// The manager passed here must be an OutfallElementManager, because every property later
		/// casts Manager to that type.
		/// </summary>
		public OutfallElement(int id, Syrofen.Domain.IDomainElementManager manager, Syrofen.Domain.DataObjects.IDomainElementManagerDataBroker domainElementDataBroker)
			: base(id, manager, domainElementDataBroker)
		{
		}
		/// <summary>
		/// Reads BoundaryConditionType, takes the matching enumerated member of
		/// BoundaryConditionTypeField and wraps it, with the manager and this Id, in the subclass
		/// for that case; a new object is built on every call.
		/// </summary>
		public BoundaryConditionTypeObject BoundaryConditionTypeObject()
		{
			switch (this.BoundaryConditionType)
			{
				case BoundaryConditionTypeEnum.FreeOutfallType:
					// The member index follows the case order: FreeOutfallType takes member 0,
					// TimeElevationType 1, and so on up to BoundaryTidalType at 6. This relies on
					// the field listing its members in that same order, and on
					// BoundaryConditionTypeField implementing IEnumeratedField, or the cast
					// throws.
					return new BoundaryConditionTypeObject_FreeOutfallType((Syrofen.Domain.IDomainElementManager)this.Manager, ((Syrofen.Domain.IEnumeratedField)this.OutfallElementManager.BoundaryConditionTypeField).GetEnumeratedMembers()[0],
						this.Id);

				case BoundaryConditionTypeEnum.TimeElevationType:
					return new BoundaryConditionTypeObject_TimeElevationType((Syrofen.Domain.IDomainElementManager)this.Manager, ((Syrofen.Domain.IEnumeratedField)this.OutfallElementManager.BoundaryConditionTypeField).GetEnumeratedMembers()[1],
						this.Id);

				case BoundaryConditionTypeEnum.UserDefinedTwType:
					return new BoundaryConditionTypeObject_UserDefinedTwType((Syrofen.Domain.IDomainElementManager)this.Manager, ((Syrofen.Domain.IEnumeratedField)this.OutfallElementManager.BoundaryConditionTypeField).GetEnumeratedMembers()[2],
						this.Id);

				case BoundaryConditionTypeEnum.ElevationFlowCurveType:
					return new BoundaryConditionTypeObject_ElevationFlowCurveType((Syrofen.Domain.IDomainElementManager)this.Manager, ((Syrofen.Domain.IEnumeratedField)this.OutfallElementManager.BoundaryConditionTypeField).GetEnumeratedMembers()[3],
						this.Id);

				case BoundaryConditionTypeEnum.BoundaryElementType:
					return new BoundaryConditionTypeObject_BoundaryElementType((Syrofen.Domain.IDomainElementManager)this.Manager, ((Syrofen.Domain.IEnumeratedField)this.OutfallElementManager.BoundaryConditionTypeField).GetEnumeratedMembers()[4],
						this.Id);

				case BoundaryConditionTypeEnum.BoundaryNormalType:
					return new BoundaryConditionTypeObject_BoundaryNormalType((Syrofen.Domain.IDomainElementManager)this.Manager, ((Syrofen.Domain.IEnumeratedField)this.OutfallElementManager.BoundaryConditionTypeField).GetEnumeratedMembers()[5],
						this.Id);

				case BoundaryConditionTypeEnum.BoundaryTidalType:
					return new BoundaryConditionTypeObject_BoundaryTidalType((Syrofen.Domain.IDomainElementManager)this.Manager, ((Syrofen.Domain.IEnumeratedField)this.OutfallElementManager.BoundaryConditionTypeField).GetEnumeratedMembers()[6],
						this.Id);


				// Any enum value not listed above gives null rather than an exception, so callers
				// must check the result.
				default:
					return null;
			}
		}
		/// <summary>
		/// Unboxing the stored object to bool means a null value from GetValue throws instead of
		/// reading as false.
		/// </summary>
		public bool BoundaryCondition_HasTidalGate
		{
			get
			{
				return (bool)this.OutfallElementManager.BoundaryCondition_HasTidalGateField.GetValue(this.Id);
			}
			set
			{
				this.OutfallElementManager.BoundaryCondition_HasTidalGateField.SetValue(this.Id, value);
			}
		}
		/// <summary>
		/// This is the value BoundaryConditionTypeObject switches on, so setting it changes which
		/// object that method builds on its next call.
		/// </summary>
		public BoundaryConditionTypeEnum BoundaryConditionType
		{
			get
			{
				return (BoundaryConditionTypeEnum)this.OutfallElementManager.BoundaryConditionTypeField.GetValue(this.Id);
			}
			set
			{
				this.OutfallElementManager.BoundaryConditionTypeField.SetValue(this.Id, value);
			}
		}
		public Syrofen.Domain.ICollectionFieldListManager CyclicTimeElevationCurve
		{
			get
			{
				return (Syrofen.Domain.ICollectionFieldListManager)this.OutfallElementManager.CyclicTimeElevationCurveField.GetValue(this.Id);
			}
			set
			{
				this.OutfallElementManager.CyclicTimeElevationCurveField.SetValue(this.Id, value);
			}
		}
		public Syrofen.Domain.ICollectionFieldListManager ElevationFlowCurveList
		{
			get
			{
				return (Syrofen.Domain.ICollectionFieldListManager)this.OutfallElementManager.ElevationFlowCurveListField.GetValue(this.Id);
			}
			set
			{
				this.OutfallElementManager.ElevationFlowCurveListField.SetValue(this.Id, value);
			}
		}
		public bool HMIActiveTopologyIsActive
		{
			get
			{
				return (bool)this.OutfallElementManager.HMIActiveTopologyIsActiveField.GetValue(this.Id);
			}
			set
			{
				this.OutfallElementManager.HMIActiveTopologyIsActiveField.SetValue(this.Id, value);
			}
		}
		public Syrofen.Domain.ICollectionFieldListManager InflowList
		{
			get
			{
				return (Syrofen.Domain.ICollectionFieldListManager)this.OutfallElementManager.InflowListField.GetValue(this.Id);
			}
			set
			{
				this.OutfallElementManager.InflowListField.SetValue(this.Id, value);
			}
		}
		public double Physical_GroundElevation
		{
			get
			{
				return (double)this.OutfallElementManager.Physical_GroundElevationField.GetValue(this.Id);
			}
			set
			{
				this.OutfallElementManager.Physical_GroundElevationField.SetValue(this.Id, value);
			}
		}
		public double Physical_OutfallInvertElevation
		{
			get
			{
				return (double)this.OutfallElementManager.Physical_OutfallInvertElevationField.GetValue(this.Id);
			}
			set
			{
				this.OutfallElementManager.Physical_OutfallInvertElevationField.SetValue(this.Id, value);
			}
		}
		/// <summary>
		/// Backed by Physical_SetRimToGroundElevationField, so it reads and writes the value stored
		/// under Physical_SetRimToGroundElevation in the Physical group.
		/// </summary>
		public bool Physical_SetInvertToGroundElevation
		{
			get
			{
				return (bool)this.OutfallElementManager.Physical_SetRimToGroundElevationField.GetValue(this.Id);
			}
			set
			{
				this.OutfallElementManager.Physical_SetRimToGroundElevationField.SetValue(this.Id, value);
			}
		}
		public Syrofen.Domain.ICollectionFieldListManager TimeElevationCurve
		{
			get
			{
				return (Syrofen.Domain.ICollectionFieldListManager)this.OutfallElementManager.TimeElevationCurveField.GetValue(this.Id);
			}
			set
			{
				this.OutfallElementManager.TimeElevationCurveField.SetValue(this.Id, value);
			}
		}
		public bool WaterQuality_ApplyTreatment
		{
			get
			{
				return (bool)this.OutfallElementManager.WaterQuality_ApplyTreatmentField.GetValue(this.Id);
			}
			set
			{
				this.OutfallElementManager.WaterQuality_ApplyTreatmentField.SetValue(this.Id, value);
			}
		}
		public string WaterQuality_Treatment
		{
			get
			{
				return (string)this.OutfallElementManager.WaterQuality_TreatmentField.GetValue(this.Id);
			}
			set
			{
				this.OutfallElementManager.WaterQuality_TreatmentField.SetValue(this.Id, value);
			}
		}
		/// <summary>
		/// X and Y are the two halves of one stored point, and reading either one fetches the whole
		/// point from GeometryField.
		/// </summary>
		public double X
		{
			get
			{
				return this.OutfallElementManager.GeometryField.GetPoint(this.Id).X;
			}
			set
			{
				// The point is written as a whole, so the current Y is read first and kept: with a
				// stored point (10, 20), setting X to 5 writes (5, 20).
				this.OutfallElementManager.GeometryField.SetPoint(this.Id, new Syrofen.Support.Support.GeometryPoint((double)value, this.Y));
			}
		}
		public double Y
		{
			get
			{
				return this.OutfallElementManager.GeometryField.GetPoint(this.Id).Y;
			}
			set
			{
				// Mirror of the X setter: with (10, 20) stored, setting Y to 7 writes (10, 7).
				this.OutfallElementManager.GeometryField.SetPoint(this.Id, new Syrofen.Support.Support.GeometryPoint(this.X, (double)value));
			}
		}
		/// <summary>
		/// Every property goes through this cast, which throws InvalidCastException if the element
		/// was built with a manager of another type.
		/// </summary>
		private OutfallElementManager OutfallElementManager
		{
			get
			{
				return (OutfallElementManager)this.Manager;
			}
		}
	}
}
