/*
 * Exposes the CatalogPipe_SingleNType_CatalogPipe_ManningsN value of a catalog pipe roughness
 * setting as a double. The constructor calls AssignFields, which resolves that field by name from
 * the support element manager. The property then reads and writes the field at this object's Id.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class CatalogPipe_RoughnessTypeObject_CatalogPipe_SingleNType : CatalogPipe_RoughnessTypeObject
	{
		private IEditField catalogpipe_singlentype_catalogpipe_manningsnfield = null;

		public CatalogPipe_RoughnessTypeObject_CatalogPipe_SingleNType(ISupportElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id)
		{
			this.AssignFields();
		}

		public double CatalogPipe_SingleNType_CatalogPipe_ManningsN
		{
			get
			{
				return (double) this.catalogpipe_singlentype_catalogpipe_manningsnfield.GetValue(this.Id);
			}
			set
			{
				this.catalogpipe_singlentype_catalogpipe_manningsnfield.SetValue(this.Id, value);
			}
		}

		protected override void AssignFields()
		{
			this.catalogpipe_singlentype_catalogpipe_manningsnfield = (IEditField) ((ISupportElementManager) this.Manager).SupportElementField("CatalogPipe_SingleNType_CatalogPipe_ManningsN");
		}
	}
}
