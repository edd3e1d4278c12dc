/*
 * Cross-section variant with one editable value, EggCxType_EggRise. Unlike the domain-element
 * variants, it looks its field up with SupportElementField on an ISupportElementManager, passing
 * only a name, and reads or writes it for this object's Id.
 */
using System.Data;
using System.Data.OleDb;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class CrossSectionTypeObject_EggCxType : CrossSectionTypeObject 
	{
		private IEditField eggcxtype_eggrisefield = null;
		public CrossSectionTypeObject_EggCxType(Syrofen.Domain.ISupportElementManager manager, Syrofen.Domain.IEnumeratedMember member, int id) : base(manager, member, id)
		{
			AssignFields();
		}

        public double EggCxType_EggRise
		{
			get
			{
				return (double)eggcxtype_eggrisefield.GetValue(Id);
			}
			set
			{
				eggcxtype_eggrisefield.SetValue(Id, value);
			}
		}

        protected override void AssignFields()
		{
			eggcxtype_eggrisefield = (IEditField)((ISupportElementManager)Manager).SupportElementField("EggCxType_EggRise");
		}
	}
}
