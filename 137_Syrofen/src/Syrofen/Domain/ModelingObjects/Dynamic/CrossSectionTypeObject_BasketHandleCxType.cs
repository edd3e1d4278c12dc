
/*
 * Adds the rise value specific to the basket-handle cross section of a catalog pipe. The value is
 * a double kept in a support element field, addressed by this object's Id, and the field is cached
 * by name in AssignFields.
 */
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class CrossSectionTypeObject_BasketHandleCxType : CrossSectionTypeObject
	{
		#region Constructors

		public CrossSectionTypeObject_BasketHandleCxType(ISupportElementManager manager, Syrofen.Domain.IEnumeratedMember member,int id) : base (manager, member,id)
		{
			AssignFields();
		}

		#endregion

		#region Properties

		public double BasketHandleCxType_BasketRise
		{
			get
			{
				// The getter unboxes to double, so if the field returns null for this Id, the read
				// throws instead of giving 0.
				return (double)baskethandlecxtype_basketrisefield.GetValue(Id);
			}
			set
			{
				baskethandlecxtype_basketrisefield.SetValue(Id,value);
			}
		}
		#endregion

		#region Methods


		protected override void AssignFields()
		{
			baskethandlecxtype_basketrisefield = (Syrofen.Support.Support.IEditField) ((Syrofen.Domain.ISupportElementManager)Manager).SupportElementField("BasketHandleCxType_BasketRise");
		} 
		#endregion

		private Syrofen.Support.Support.IEditField baskethandlecxtype_basketrisefield = null;

	}
}
