/*
 * Abstract holder for one constituent inflow type: it keeps an id, a manager and an enumerated
 * member. The constructor stores all three and then calls the abstract AssignFields, so overrides
 * can read Manager and Id.
 */
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public abstract class ConstituentInflowTypeObject
	{
		
		public ConstituentInflowTypeObject(IModelingElementManager manager,IEnumeratedMember member, int id)
		{	
			this.member = member;
			this.id = id;
			this.manager = manager;
			AssignFields();
		}
		
		public int Id
		{
			get
			{
				return id;
			}
		}
		
		protected IModelingElementManager Manager
		{
			get
			{
				return manager;
			}
		}
		
		protected IEnumeratedMember Member
		{
			get
			{
				return member;
			}
		}

		/// <summary>
		/// Runs from the base constructor, before the subclass constructor body runs.
		/// </summary>
		protected abstract void AssignFields();
		
		private int id=-1;		
		private IModelingElementManager manager;
		private IEnumeratedMember member;
	}
}
