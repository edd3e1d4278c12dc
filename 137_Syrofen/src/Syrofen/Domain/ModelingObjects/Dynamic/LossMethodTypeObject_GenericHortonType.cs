/*
 * Exposes five Hydrologic double values of one element as properties. AssignFields looks up each
 * field by name from the manager, and every getter and setter passes the inherited Id to that
 * field. The object holds no values itself, so several instances with the same Id read and write
 * the same data.
 */
using System;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class LossMethodTypeObject_GenericHortonType: LossMethodTypeObject
	{
		Syrofen.Support.Support.IEditField generichortontype_fcfield;
		Syrofen.Support.Support.IEditField generichortontype_fofield;
		Syrofen.Support.Support.IEditField generichortontype_initialabstractionfield;
		Syrofen.Support.Support.IEditField generichortontype_kfield;
		Syrofen.Support.Support.IEditField generichortontype_maxvolumefield;
		
		public LossMethodTypeObject_GenericHortonType(IDomainElementManager manager, IEnumeratedMember member, int id)
			:base(manager,member,id)
		{
			// The base constructor has already run AssignFields through virtual dispatch; this
			// call repeats the five lookups and reassigns the fields.
			AssignFields();
		}

		public Double GenericHortonType_fc
		{
			// Unboxes the stored object as Double; a null or non-double stored value throws
			// instead of giving a default.
			get { return (System.Double)(generichortontype_fcfield as Syrofen.Support.Support.IField).GetValue(Id); }
			set { generichortontype_fcfield.SetValue(Id,value);}
		}
		
		public Double GenericHortonType_fo
		{
			get { return (System.Double)generichortontype_fofield.GetValue(Id); }
			set { generichortontype_fofield.SetValue(Id,value);}
		}
		
		public Double GenericHortonType_InitialAbstraction
		{
			get { return (System.Double)generichortontype_initialabstractionfield.GetValue(Id); }
			set { generichortontype_initialabstractionfield.SetValue(Id,value);}
		}
		
		public Double GenericHortonType_K
		{
			get { return (System.Double)generichortontype_kfield.GetValue(Id); }
			set { generichortontype_kfield.SetValue(Id,value);}
		}
		
		public Double GenericHortonType_MaxVolume
		{
			get { return (System.Double)generichortontype_maxvolumefield.GetValue(Id); }
			set { generichortontype_maxvolumefield.SetValue(Id,value);}
		}
		
		protected override void AssignFields()
		{
			// Casts back to the IDomainElementManager the constructor received; if a name does not
			// resolve to an IEditField, the field stays null and the matching property throws on
			// first use.
			generichortontype_fcfield=((Manager as IDomainElementManager).DomainElementField("GenericHortonType_fc","Hydrologic") as Syrofen.Support.Support.IEditField);
			generichortontype_fofield=((Manager as IDomainElementManager).DomainElementField("GenericHortonType_fo","Hydrologic") as Syrofen.Support.Support.IEditField);
			generichortontype_kfield=((Manager as IDomainElementManager).DomainElementField("GenericHortonType_K","Hydrologic") as Syrofen.Support.Support.IEditField);
			generichortontype_initialabstractionfield=((Manager as IDomainElementManager).DomainElementField("GenericHortonType_InitialAbstraction","Hydrologic") as Syrofen.Support.Support.IEditField);
			generichortontype_maxvolumefield=((Manager as IDomainElementManager).DomainElementField("GenericHortonType_MaxVolume","Hydrologic") as Syrofen.Support.Support.IEditField);
		}
	}
}
