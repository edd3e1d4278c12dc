
/*
 * Holds the diameter of the circular structure shape choice. It is a double in one domain element
 * field, looked up by name with "Physical" and accessed by this object's Id.
 */
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class StructureShapeTypeObject_CircularStructureType : StructureShapeTypeObject
	{
		#region Constructors

		public StructureShapeTypeObject_CircularStructureType(IDomainElementManager manager, Syrofen.Domain.IEnumeratedMember member,int id) : base (manager, member,id)
		{
			AssignFields();
		}

		#endregion

		#region Properties

		public double CircularStructureType_Diameter
		{
			get
			{
				// The getter unboxes to double, so a null or a differently typed stored value
				// throws instead of returning a default.
				return (double)circularstructuretype_diameterfield.GetValue(Id);
			}
			set
			{
				circularstructuretype_diameterfield.SetValue(Id,value);
			}
		}
		#endregion

		#region Methods


		protected override void AssignFields()
		{
			circularstructuretype_diameterfield = (Syrofen.Support.Support.IEditField) ((Syrofen.Domain.IDomainElementManager)Manager).DomainElementField("CircularStructureType_Diameter", "Physical");
		} 
		#endregion

		private Syrofen.Support.Support.IEditField circularstructuretype_diameterfield = null;

	}
}
