/*
 * Variant object for the CircularCxType cross-section. The constructor resolves the
 * CircularCxType_Diameter field by name from the support element manager. The diameter property
 * reads and writes that field as a double at this object's Id.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;


namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class CrossSectionTypeObject_CircularCxType : CrossSectionTypeObject
	{
		private IEditField circularcxtype_diameterfield = null;


		public CrossSectionTypeObject_CircularCxType(ISupportElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id)
		{
			this.AssignFields();
		}

		public double CircularCxType_Diameter
		{
			get
			{
				return (double) this.circularcxtype_diameterfield.GetValue(this.Id);
			}
			set
			{
				this.circularcxtype_diameterfield.SetValue(this.Id, value);
			}
		}

		protected override void AssignFields()
		{
			this.circularcxtype_diameterfield = (IEditField) ((ISupportElementManager) this.Manager).SupportElementField("CircularCxType_Diameter");
		}
	}
}
