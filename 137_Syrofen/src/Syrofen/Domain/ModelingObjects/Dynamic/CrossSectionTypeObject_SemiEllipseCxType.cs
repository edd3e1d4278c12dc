
/*
 * Exposes the rise value of the semi-ellipse cross-section choice for one catalog pipe. It is a
 * double held in one support element field, which is fetched by name when the object is built and
 * accessed by Id.
 */
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class CrossSectionTypeObject_SemiEllipseCxType : CrossSectionTypeObject
	{
		#region Constructors

		public CrossSectionTypeObject_SemiEllipseCxType(ISupportElementManager manager, Syrofen.Domain.IEnumeratedMember member,int id) : base (manager, member,id)
		{
			AssignFields();
		}

		#endregion

		#region Properties

		public double SemiEllipseCxType_SemiEllipseRise
		{
			get
			{
				return (double)semiellipsecxtype_semiellipserisefield.GetValue(Id);
			}
			set
			{
				semiellipsecxtype_semiellipserisefield.SetValue(Id,value);
			}
		}
		#endregion

		#region Methods


		protected override void AssignFields()
		{
			// The cast to IEditField is what makes the property writable; it throws if the field
			// returned for this name is not editable.
			semiellipsecxtype_semiellipserisefield = (Syrofen.Support.Support.IEditField) ((Syrofen.Domain.ISupportElementManager)Manager).SupportElementField("SemiEllipseCxType_SemiEllipseRise");
		} 
		#endregion

		private Syrofen.Support.Support.IEditField semiellipsecxtype_semiellipserisefield = null;

	}
}
