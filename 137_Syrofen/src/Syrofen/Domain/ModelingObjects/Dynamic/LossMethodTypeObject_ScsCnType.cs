/*
 * Wraps one element's ScsCnType_CN value, its CnAreaList and that list's count, all read through
 * fields found by name in the Hydrologic category and addressed by the inherited Id.
 */
using System;

using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class LossMethodTypeObject_ScsCnType: LossMethodTypeObject
	{
		/// <summary>
		/// Held as a plain IField, so CnAreaListCount offers only a getter.
		/// </summary>
		Syrofen.Support.Support.IField cnarealistcountfield;
		Syrofen.Support.Support.IEditField cnarealistfield;
		Syrofen.Support.Support.IEditField scscntype_cnfield;
		
		public LossMethodTypeObject_ScsCnType(IDomainElementManager manager, IEnumeratedMember member, int id)
			:base(manager,member,id)
		{
			AssignFields();
		}

		public Syrofen.Domain.ICollectionFieldListManager CnAreaList
		{
			// A reference cast, so a null stored value comes back as null rather than throwing.
			get { return (Syrofen.Domain.ICollectionFieldListManager)cnarealistfield.GetValue(Id); }
			set { cnarealistfield.SetValue(Id,value);}
		}
		
		public System.Int32 CnAreaListCount
		{
			get { return (System.Int32)cnarealistcountfield.GetValue(Id); }
		}
		
		public Double ScsCnType_CN
		{
			get { return (System.Double)scscntype_cnfield.GetValue(Id); }
			set { scscntype_cnfield.SetValue(Id,value);}
		}
		
		protected override void AssignFields()
		{
			scscntype_cnfield=((Manager as IDomainElementManager).DomainElementField("ScsCnType_CN","Hydrologic") as Syrofen.Support.Support.IEditField);
			cnarealistfield=((Manager as IDomainElementManager).DomainElementField("CnAreaList","Hydrologic") as Syrofen.Support.Support.IEditField);
			// Kept without an IEditField cast, so the field is stored whatever its editability.
			cnarealistcountfield=(Manager as IDomainElementManager).DomainElementField("CnAreaListCount","Hydrologic");
		}
	}
}
