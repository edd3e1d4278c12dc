/*
 * Holds the four trapezoid dimensions of one conduit element (base width, depth and the left and
 * right side slopes) as editable doubles. AssignFields runs from the constructor once the base
 * constructor has finished, and it resolves each field by name under the "Physical" key. Each
 * property then reads or writes that field at this object's Id, so the values live in the
 * manager's fields rather than in this object.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;



namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class ConduitShapeObject_TrapezoidalConduitType : ConduitShapeObject 
	{
		/// <summary>
		/// Null until AssignFields runs; every property assumes it has.
		/// </summary>
		private IEditField trapezoidalconduittype_trapbasewidthfield = null;
		private IEditField trapezoidalconduittype_trapdepthfield = null;
		private IEditField trapezoidalconduittype_trapleftsideslopefield = null;
		private IEditField trapezoidalconduittype_traprightsideslopefield = null;

		public ConduitShapeObject_TrapezoidalConduitType(IDomainElementManager manager, IEnumeratedMember member, int id)
			: base(manager, member, id)
		{
			AssignFields();
		}

		public double TrapezoidalConduitType_TrapBaseWidth
		{
			get
			{
				return (double)(trapezoidalconduittype_trapbasewidthfield.GetValue(Id));
			}

			set
			{
				trapezoidalconduittype_trapbasewidthfield.SetValue(Id, value);
			}
		}

		public double TrapezoidalConduitType_TrapDepth
		{
			get
			{
				return (double)(trapezoidalconduittype_trapdepthfield.GetValue(Id));
			}

			set
			{
				trapezoidalconduittype_trapdepthfield.SetValue(Id, value);
			}
		}

		/// <summary>
		/// Left and right slopes are separate fields, so an asymmetric section keeps two different
		/// values; neither setter checks the range.
		/// </summary>
		public double TrapezoidalConduitType_TrapLeftSideSlope
		{
			get
			{
				return (double)(trapezoidalconduittype_trapleftsideslopefield.GetValue(Id));
			}

			set
			{
				trapezoidalconduittype_trapleftsideslopefield.SetValue(Id, value);
			}
		}

		public double TrapezoidalConduitType_TrapRightSideSlope
		{
			get
			{
				return (double)(trapezoidalconduittype_traprightsideslopefield.GetValue(Id));
			}

			set
			{
				trapezoidalconduittype_traprightsideslopefield.SetValue(Id, value);
			}
		}

		protected override void AssignFields()
		{
			// Each string must match a field the manager knows under "Physical"; the name is the
			// only link between a property and its storage.
			this.trapezoidalconduittype_trapbasewidthfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("TrapezoidalConduitType_TrapBaseWidth", "Physical");
			this.trapezoidalconduittype_trapdepthfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("TrapezoidalConduitType_TrapDepth", "Physical");
			this.trapezoidalconduittype_trapleftsideslopefield = (IEditField)((IDomainElementManager)Manager).DomainElementField("TrapezoidalConduitType_TrapLeftSideSlope", "Physical");
			this.trapezoidalconduittype_traprightsideslopefield = (IEditField)((IDomainElementManager)Manager).DomainElementField("TrapezoidalConduitType_TrapRightSideSlope", "Physical");
		}
	}
}
