
/*
 * Represents the gradual transition choice, which adds no fields: AssignFields is empty, so only
 * the base state is present.
 */
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class TransitionTypeObject_GradualType : TransitionTypeObject
	{
		#region Constructors

		public TransitionTypeObject_GradualType(Syrofen.Domain.IDomainElementManager manager, Syrofen.Domain.IEnumeratedMember member,int id) : base (manager, member,id)
		{
			AssignFields();
		}

		#endregion


		#region Methods


		protected override void AssignFields()
		{
		} 
		#endregion

	}
}
