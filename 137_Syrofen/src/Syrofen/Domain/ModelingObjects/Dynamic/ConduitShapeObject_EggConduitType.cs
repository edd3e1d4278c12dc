
/*
 * Represents the egg conduit shape choice, which adds no values of its own: AssignFields is empty,
 * so the class holds nothing beyond its base state.
 */
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class ConduitShapeObject_EggConduitType : ConduitShapeObject
	{
		#region Constructors

		public ConduitShapeObject_EggConduitType(IDomainElementManager manager, Syrofen.Domain.IEnumeratedMember member,int id) : base (manager, member,id)
		{
			AssignFields();
		}

		#endregion

		#region Properties


		#endregion

		#region Methods


		protected override void AssignFields()
		{
		} 
		#endregion


	}
}
