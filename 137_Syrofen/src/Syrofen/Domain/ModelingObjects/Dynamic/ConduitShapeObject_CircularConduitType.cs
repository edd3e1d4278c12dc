/*
 * Wraps one conduit element's circular-shape data as two editable doubles, diameter and fill
 * depth. The constructor calls AssignFields after the base constructor, and AssignFields resolves
 * both fields by name under the "Physical" key. Each property then reads or writes its field at
 * this object's Id.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;



namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class ConduitShapeObject_CircularConduitType : ConduitShapeObject 
	{
		private IEditField circularconduittype_circulardiameterfield = null;
		private IEditField circularconduittype_circularfilldepthfield = null;

		public ConduitShapeObject_CircularConduitType(IDomainElementManager manager, IEnumeratedMember member, int id)
			: base(manager, member, id)
		{
			AssignFields();
		}

		public double CircularConduitType_CircularDiameter
		{
			get
			{
				// Unboxing to double throws if the stored value is null or not a double.
				return (double)(circularconduittype_circulardiameterfield.GetValue(Id));
			}

			set
			{
				circularconduittype_circulardiameterfield.SetValue(Id, value);
			}
		}

		public double CircularConduitType_CircularFillDepth
		{
			get
			{
				return (double)(circularconduittype_circularfilldepthfield.GetValue(Id));
			}

			set
			{
				circularconduittype_circularfilldepthfield.SetValue(Id, value);
			}
		}

		protected override void AssignFields()
		{
			// The direct IEditField cast means a field object of another type throws
			// InvalidCastException here, at construction, rather than at first use.
			this.circularconduittype_circulardiameterfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("CircularConduitType_CircularDiameter", "Physical");
			this.circularconduittype_circularfilldepthfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("CircularConduitType_CircularFillDepth", "Physical");
		}
	}
}
