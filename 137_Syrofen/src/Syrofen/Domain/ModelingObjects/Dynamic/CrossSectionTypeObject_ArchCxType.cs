/*
 * Represents the arch variant of a cross-section type, exposing rise and span as editable doubles.
 * After the base constructor, the constructor calls AssignFields, which fetches both
 * support-element fields by name from the manager. The properties then read and write those fields
 * at this object's Id.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class CrossSectionTypeObject_ArchCxType : CrossSectionTypeObject 
	{
		private IEditField archcxtype_archrisefield = null;
		private IEditField archcxtype_archspanfield = null;

		public CrossSectionTypeObject_ArchCxType(ISupportElementManager manager, IEnumeratedMember member, int id)
			: base(manager, member, id)
		{
			AssignFields();
		}

		public double ArchCxType_ArchRise
		{
			get
			{
				// Unboxes to double; a null stored value throws NullReferenceException.
				return (double)(archcxtype_archrisefield.GetValue(Id));
			}

			set
			{
				archcxtype_archrisefield.SetValue(Id, value);
			}
		}

		public double ArchCxType_ArchSpan
		{
			get
			{
				return (double)(archcxtype_archspanfield.GetValue(Id));
			}

			set
			{
				archcxtype_archspanfield.SetValue(Id, value);
			}
		}

		protected override void AssignFields()
		{
			// Support-element fields are looked up by name alone, with no second key as the
			// domain-element lookups use.
			this.archcxtype_archrisefield = (IEditField)((ISupportElementManager)Manager).SupportElementField("ArchCxType_ArchRise");
			this.archcxtype_archspanfield = (IEditField)((ISupportElementManager)Manager).SupportElementField("ArchCxType_ArchSpan");
		}
	}
}
