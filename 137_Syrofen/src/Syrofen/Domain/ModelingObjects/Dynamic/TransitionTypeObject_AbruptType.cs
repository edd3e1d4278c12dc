
/*
 * Exposes the transition length that only the abrupt transition choice carries. It is stored as a
 * double in a domain element field that is resolved by name with "Physical" and read or written by
 * Id.
 */
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class TransitionTypeObject_AbruptType : TransitionTypeObject
	{
		#region Constructors

		public TransitionTypeObject_AbruptType(Syrofen.Domain.IDomainElementManager manager, Syrofen.Domain.IEnumeratedMember member,int id) : base (manager, member,id)
		{
			AssignFields();
		}

		#endregion

		#region Properties

		public double AbruptType_TransitionLength
		{
			get
			{
				// If the stored value is null or not a boxed double, this cast throws.
				return (double)abrupttype_transitionlengthfield.GetValue(Id);
			}
			set
			{
				abrupttype_transitionlengthfield.SetValue(Id,value);
			}
		}
		#endregion

		#region Methods


		protected override void AssignFields()
		{
			abrupttype_transitionlengthfield = (Syrofen.Support.Support.IEditField) ((Syrofen.Domain.IDomainElementManager)Manager).DomainElementField("AbruptType_TransitionLength", "Physical");
		} 
		#endregion

		private Syrofen.Support.Support.IEditField abrupttype_transitionlengthfield = null;

	}
}
