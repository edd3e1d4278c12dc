
/*
 * Represents the pipe-arch conduit shape choice, which carries no extra fields of its own because
 * AssignFields is empty.
 */
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class ConduitShapeObject_PipeArchConduitType : ConduitShapeObject
	{
		#region Constructors

		public ConduitShapeObject_PipeArchConduitType(IDomainElementManager manager, Syrofen.Domain.IEnumeratedMember member,int id) : base (manager, member,id)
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
