/*
 * Wraps one junction chamber, identified by its Id, as typed properties that read and write values
 * held by the owning JunctionChamberElementManager. Each getter or setter asks the manager for a
 * shared field object and passes this element's Id, so the element stores no values of its own.
 * HeadlossMethodTypeObject turns the stored headloss method enum into a matching object built from
 * that field's enumerated members. X and Y share one geometry point field, so writing either one
 * writes the whole point.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
	public class JunctionChamberElement : DomainElementBase
	{
		public JunctionChamberElement(int id ,IDomainElementManager manager, IDomainElementManagerDataBroker domainElementDataBroker) : base(id, manager, domainElementDataBroker)
		{
		}
		#region Methods
		/// <summary>
		/// Casts the base Manager to the concrete manager type; this works because
		/// JunctionChamberElementManager.NewModelingElement passes itself as the manager.
		/// </summary>
		private JunctionChamberElementManager JunctionChamberElementManager
		{
			get
			{
				return (JunctionChamberElementManager)this.Manager;
			}
		}
		/// <summary>
		/// Picks the headloss object type from the current HeadlossMethodType and hands it the
		/// enumerated member at the matching position, so the order of the field's enumerated
		/// members must match the enum cases.
		/// </summary>
		public HeadlossMethodTypeObject HeadlossMethodTypeObject()
		{
			switch (this.HeadlossMethodType)
			{
				case HeadlossMethodTypeEnum.AbsoluteHeadlossTypeType:
					// Index 0 pairs with AbsoluteHeadlossTypeType, and the next cases use 1, 2 and
					// 3 in turn.
					return new HeadlossMethodTypeObject_AbsoluteHeadlossTypeType((IDomainElementManager)this.Manager, ((IEnumeratedField)(this.JunctionChamberElementManager.HeadlossMethodTypeField)).GetEnumeratedMembers()[0], base.Id);
				case HeadlossMethodTypeEnum.HEC22HeadlossTypeType:
					return new HeadlossMethodTypeObject_HEC22HeadlossTypeType((IDomainElementManager)this.Manager, ((IEnumeratedField)(this.JunctionChamberElementManager.HeadlossMethodTypeField)).GetEnumeratedMembers()[1], base.Id);
				case HeadlossMethodTypeEnum.GenericHeadlossTypeType:
					return new HeadlossMethodTypeObject_GenericHeadlossTypeType((IDomainElementManager)this.Manager, ((IEnumeratedField)(this.JunctionChamberElementManager.HeadlossMethodTypeField)).GetEnumeratedMembers()[2], base.Id);
				case HeadlossMethodTypeEnum.StandardHeadlossType:
					return new HeadlossMethodTypeObject_StandardHeadlossType((IDomainElementManager)this.Manager, ((IEnumeratedField)(this.JunctionChamberElementManager.HeadlossMethodTypeField)).GetEnumeratedMembers()[3], base.Id);
			}
			// Reached for any enum value outside the four cases, so callers receive null and must
			// check for it.
			return null;
		}
		#endregion
		#region Properties
		public HeadlossMethodTypeEnum HeadlossMethodType
		{
			get
			{
				// The raw field value is cast straight to the enum; a stored value of another type
				// makes the cast throw.
				return (HeadlossMethodTypeEnum)this.JunctionChamberElementManager.HeadlossMethodTypeField.GetValue(base.Id);
			}
			set
			{
				this.JunctionChamberElementManager.HeadlossMethodTypeField.SetValue(base.Id, value);
			}
		}
		public bool HmiActiveTopologyIsActive
		{
			get
			{
				return (bool)this.JunctionChamberElementManager.HmiActiveTopologyIsActiveField.GetValue(base.Id);
			}
			set
			{
				this.JunctionChamberElementManager.HmiActiveTopologyIsActiveField.SetValue(base.Id, value);
			}
		}
		public double Physical_GroundElevation
		{
			get
			{
				return (double)this.JunctionChamberElementManager.Physical_GroundElevationField.GetValue(base.Id);
			}
			set
			{
				this.JunctionChamberElementManager.Physical_GroundElevationField.SetValue(base.Id, value);
			}
		}
		public double Physical_InvertElevation
		{
			get
			{
				return (double)this.JunctionChamberElementManager.Physical_InvertElevationField.GetValue(base.Id);
			}
			set
			{
				this.JunctionChamberElementManager.Physical_InvertElevationField.SetValue(base.Id, value);
			}
		}
		public double Physical_TransitionLength
		{
			get
			{
				return (double)this.JunctionChamberElementManager.Physical_TransitionLengthField.GetValue(base.Id);
			}
			set
			{
				this.JunctionChamberElementManager.Physical_TransitionLengthField.SetValue(base.Id, value);
			}
		}
		public double Physical_TopElevation
		{
			get
			{
				return (double)this.JunctionChamberElementManager.Physical_TopElevationField.GetValue(base.Id);
			}
			set
			{
				this.JunctionChamberElementManager.Physical_TopElevationField.SetValue(base.Id, value);
			}
		}

		/// <summary>
		/// The X and Y getters each fetch the whole point and return one coordinate.
		/// </summary>
		public double X
		{
			get
			{
				return this.JunctionChamberElementManager.GeometryField.GetPoint(base.Id).X; 
			}
			set
			{ 
				// Reads the current Y first and writes a new point, so the Y coordinate is kept;
				// for example, setting X to 5 on point (2, 3) stores (5, 3).
				this.JunctionChamberElementManager.GeometryField.SetPoint(base.Id, new GeometryPoint(value, this.Y));
			}
		}
		public double Y
		{
			get
			{
				return this.JunctionChamberElementManager.GeometryField.GetPoint(base.Id).Y; 
			}
			set
			{ 
				// Mirror of the X setter: keeps the current X and replaces only Y.
				this.JunctionChamberElementManager.GeometryField.SetPoint(base.Id, new GeometryPoint(this.X,value));
			}
		}

		#endregion
	}
}
