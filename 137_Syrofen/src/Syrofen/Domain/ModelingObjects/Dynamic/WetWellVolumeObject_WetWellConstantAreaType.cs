/*
 * Constant-area wet well variant with one editable double, WetWellConstantAreaType_WetWellArea.
 * AssignFields binds it from the domain element manager; the property reads or writes that field
 * for this object's Id, and a null or non-double stored value makes the getter's unboxing throw.
 */
using System.Data;
using System.Data.OleDb;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class WetWellVolumeObject_WetWellConstantAreaType : WetWellVolumeObject
	{
		private IEditField wetwellconstantareatype_wetwellareafield = null;
		public WetWellVolumeObject_WetWellConstantAreaType(IDomainElementManager manager, Syrofen.Domain.IEnumeratedMember member, int id) : base(manager, member, id)
		{
			AssignFields();
		}

        public double WetWellConstantAreaType_WetWellArea
		{
			get
			{
				return (double)wetwellconstantareatype_wetwellareafield.GetValue(Id);
			}
			set
			{
				wetwellconstantareatype_wetwellareafield.SetValue(Id, value);
			}
		}

        protected override void AssignFields()
		{
			wetwellconstantareatype_wetwellareafield = (IEditField)((IDomainElementManager)Manager).DomainElementField("WetWellConstantAreaType_WetWellArea", "Physical");
		}
	}
}
