/*
 * Ellipse variant of a cross-section type, giving rise and span as editable doubles. This object
 * caches nothing beyond two field references. AssignFields, called from the constructor, resolves
 * them from the support-element manager by name, and each get or set goes straight to the field at
 * this object's Id.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class CrossSectionTypeObject_EllipseCxType : CrossSectionTypeObject 
	{
		private IEditField ellipsecxtype_ellipserisefield = null;
		private IEditField ellipsecxtype_ellipsespanfield = null;

		public CrossSectionTypeObject_EllipseCxType(ISupportElementManager manager, IEnumeratedMember member, int id)
			: base(manager, member, id)
		{
			AssignFields();
		}

		public double EllipseCxType_EllipseRise
		{
			get
			{
				// Unboxes to double, so the field must hold a boxed double for this Id.
				return (double)(ellipsecxtype_ellipserisefield.GetValue(Id));
			}

			set
			{
				ellipsecxtype_ellipserisefield.SetValue(Id, value);
			}
		}

		public double EllipseCxType_EllipseSpan
		{
			get
			{
				return (double)(ellipsecxtype_ellipsespanfield.GetValue(Id));
			}

			set
			{
				ellipsecxtype_ellipsespanfield.SetValue(Id, value);
			}
		}

		protected override void AssignFields()
		{
			// Names must match the manager's field names exactly.
			this.ellipsecxtype_ellipserisefield = (IEditField)((ISupportElementManager)Manager).SupportElementField("EllipseCxType_EllipseRise");
			this.ellipsecxtype_ellipsespanfield = (IEditField)((ISupportElementManager)Manager).SupportElementField("EllipseCxType_EllipseSpan");
		}
	}
}
