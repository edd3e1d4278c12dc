/*
 * Box variant of a cross-section type. The constructor runs AssignFields to fetch the
 * BoxCxType_BoxRise and BoxCxType_BoxSpan support-element fields by name, and the two double
 * properties then read and write those fields at this object's Id.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class CrossSectionTypeObject_BoxCxType : CrossSectionTypeObject 
	{
		private IEditField boxcxtype_boxrisefield = null;
		private IEditField boxcxtype_boxspanfield = null;

		public CrossSectionTypeObject_BoxCxType(ISupportElementManager manager, IEnumeratedMember member, int id)
			: base(manager, member, id)
		{
			AssignFields();
		}

		public double BoxCxType_BoxRise
		{
			get
			{
				// Getter unboxes the stored object as double; a null value throws
				// NullReferenceException.
				return (double)(boxcxtype_boxrisefield.GetValue(Id));
			}

			set
			{
				boxcxtype_boxrisefield.SetValue(Id, value);
			}
		}

		public double BoxCxType_BoxSpan
		{
			get
			{
				return (double)(boxcxtype_boxspanfield.GetValue(Id));
			}

			set
			{
				boxcxtype_boxspanfield.SetValue(Id, value);
			}
		}

		protected override void AssignFields()
		{
			// A name unknown to the manager leaves the field unusable for the property that needs
			// it.
			this.boxcxtype_boxrisefield = (IEditField)((ISupportElementManager)Manager).SupportElementField("BoxCxType_BoxRise");
			this.boxcxtype_boxspanfield = (IEditField)((ISupportElementManager)Manager).SupportElementField("BoxCxType_BoxSpan");
		}
	}
}
