/*
 * Reads and writes a single Hydrologic double for one element, through a field fetched by name in
 * AssignFields and addressed by the inherited Id.
 */
using System;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class LossMethodTypeObject_fLossType: LossMethodTypeObject
	{
		Syrofen.Support.Support.IEditField flosstype_flossfield;
		
		public LossMethodTypeObject_fLossType(IDomainElementManager manager, IEnumeratedMember member, int id)
			:base(manager,member,id)
		{
			AssignFields();
		}

		public Double fLossType_fLoss
		{
			// Unboxing throws if the stored value is null or not a Double.
			get { return (System.Double)flosstype_flossfield.GetValue(Id); }
			set { flosstype_flossfield.SetValue(Id,value);}
		}
		
		protected override void AssignFields()
		{
			flosstype_flossfield=((Manager as IDomainElementManager).DomainElementField("fLossType_fLoss","Hydrologic") as Syrofen.Support.Support.IEditField);
		}
	}
}
