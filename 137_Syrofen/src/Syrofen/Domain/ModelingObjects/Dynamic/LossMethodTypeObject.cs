/*
 * Base for typed views over one element's loss-method values, addressed by Id; subclasses fetch
 * their field objects in AssignFields.
 */
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public abstract class LossMethodTypeObject
	{
		private int id=-1;
		private IModelingElementManager manager;
		private IEnumeratedMember member;
		
		public LossMethodTypeObject(IModelingElementManager manager, IEnumeratedMember member, int id)
		{
			this.member=member;
			this.id=id;
			this.manager=manager;
			// Runs last so the override already sees manager, member and id set; virtual dispatch
			// reaches the subclass override before the subclass constructor body runs.
			AssignFields();
		}

		public int Id
		{
			get { return id; }
		}
		
		protected IModelingElementManager Manager
		{
			get { return manager; }
		}
		
		protected IEnumeratedMember Member
		{
			get { return member; }
		}
		
		protected abstract void AssignFields();
	}
}
