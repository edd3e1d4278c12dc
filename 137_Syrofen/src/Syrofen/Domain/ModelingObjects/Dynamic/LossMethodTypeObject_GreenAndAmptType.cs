/*
 * Gives read and write access to three Hydrologic double values of one element, each through a
 * field fetched by name in AssignFields and addressed by the inherited Id.
 */
using System;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class LossMethodTypeObject_GreenAndAmptType: LossMethodTypeObject
	{
		Syrofen.Support.Support.IEditField greenandampttype_capillarysuctionfield;
		Syrofen.Support.Support.IEditField greenandampttype_ksfield;
		Syrofen.Support.Support.IEditField greenandampttype_moisturedeficitfield;
		
		public LossMethodTypeObject_GreenAndAmptType(IDomainElementManager manager, IEnumeratedMember member, int id)
			:base(manager,member,id)
		{
			// Repeats the lookups that the base constructor already triggered through the virtual
			// AssignFields.
			AssignFields();
		}

		public Double GreenAndAmptType_CapillarySuction
		{
			// A null or non-double stored value makes the unboxing cast throw.
			get { return (System.Double)greenandampttype_capillarysuctionfield.GetValue(Id); }
			set { greenandampttype_capillarysuctionfield.SetValue(Id,value);}
		}
		
		public Double GreenAndAmptType_Ks
		{
			get { return (System.Double)greenandampttype_ksfield.GetValue(Id); }
			set { greenandampttype_ksfield.SetValue(Id,value);}
		}
		
		public Double GreenAndAmptType_MoistureDeficit
		{
			get { return (System.Double)greenandampttype_moisturedeficitfield.GetValue(Id); }
			set { greenandampttype_moisturedeficitfield.SetValue(Id,value);}
		}
		
		protected override void AssignFields()
		{
			// Lookup order has no effect here, because each name resolves on its own against the
			// same manager and category.
			greenandampttype_moisturedeficitfield=((Manager as IDomainElementManager).DomainElementField("GreenAndAmptType_MoistureDeficit","Hydrologic") as Syrofen.Support.Support.IEditField);
			greenandampttype_capillarysuctionfield=((Manager as IDomainElementManager).DomainElementField("GreenAndAmptType_CapillarySuction","Hydrologic") as Syrofen.Support.Support.IEditField);
			greenandampttype_ksfield=((Manager as IDomainElementManager).DomainElementField("GreenAndAmptType_Ks","Hydrologic") as Syrofen.Support.Support.IEditField);
		}
	}
}
