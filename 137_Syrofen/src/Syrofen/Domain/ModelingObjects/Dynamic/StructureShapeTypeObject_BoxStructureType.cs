/*
 * Box structure shape with editable length and width. AssignFields takes both IEditField objects
 * from the domain element manager by name with "Physical" as the second argument, and the two
 * properties forward reads and writes to them for this object's Id, unboxing reads to double.
 */
using System.Data;
using System.Data.OleDb;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class StructureShapeTypeObject_BoxStructureType : StructureShapeTypeObject
	{
		private IEditField boxstructuretype_lengthfield = null;
		private IEditField boxstructuretype_widthfield = null;
		public StructureShapeTypeObject_BoxStructureType(Syrofen.Domain.IDomainElementManager manager, Syrofen.Domain.IEnumeratedMember member, int id) : base(manager, member, id)
		{
			// Repeats the lookups the base constructor already ran through the same override.
			AssignFields();
		}

        public double BoxStructureType_Length
		{
			get
			{
				return (double)boxstructuretype_lengthfield.GetValue(Id);
			}
			set
			{
				boxstructuretype_lengthfield.SetValue(Id, value);
			}
		}
        public double BoxStructureType_Width
		{
			get
			{
				return (double)boxstructuretype_widthfield.GetValue(Id);
			}
			set
			{
				boxstructuretype_widthfield.SetValue(Id, value);
			}
		}

        protected override void AssignFields()
		{
			boxstructuretype_lengthfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("BoxStructureType_Length", "Physical");
			boxstructuretype_widthfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("BoxStructureType_Width", "Physical");
		}
	}
}
