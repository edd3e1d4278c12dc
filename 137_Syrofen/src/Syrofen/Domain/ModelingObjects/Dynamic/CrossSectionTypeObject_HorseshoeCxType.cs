
/*
 * Holds the rise value used only by the horseshoe cross section. It reads and writes a single
 * double support element field for this object's Id, resolved by name during construction.
 */
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class CrossSectionTypeObject_HorseshoeCxType : CrossSectionTypeObject
	{
		#region Constructors

		public CrossSectionTypeObject_HorseshoeCxType(ISupportElementManager manager, Syrofen.Domain.IEnumeratedMember member,int id) : base (manager, member,id)
		{
			AssignFields();
		}

		#endregion

		#region Properties

		public double HorseshoeCxType_HorseshoeRise
		{
			get
			{
				// A null or non-double value for this Id makes the unboxing cast throw
				// InvalidCastException or NullReferenceException.
				return (double)horseshoecxtype_horseshoerisefield.GetValue(Id);
			}
			set
			{
				horseshoecxtype_horseshoerisefield.SetValue(Id,value);
			}
		}
		#endregion

		#region Methods


		protected override void AssignFields()
		{
			horseshoecxtype_horseshoerisefield = (Syrofen.Support.Support.IEditField) ((Syrofen.Domain.ISupportElementManager)Manager).SupportElementField("HorseshoeCxType_HorseshoeRise");
		} 
		#endregion

		private Syrofen.Support.Support.IEditField horseshoecxtype_horseshoerisefield = null;

	}
}
