/*
 * Gives typed access to the fields of a GenericConduitType conduit shape: the bank stations, the
 * station and elevation modifiers, and a curve held as a collection. The constructor calls
 * AssignFields, which looks up each field by name from the domain element manager with the
 * category "Physical". Every property then reads or writes its field at this object's Id, so
 * AssignFields must have run before any property is used.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;


namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class ConduitShapeObject_GenericConduitType : ConduitShapeObject
	{
		/// <summary>
		/// Kept as a plain IField. The count property only reads it and has no setter.
		/// </summary>
		private IField genericconduitcurvecountfield = null;
		private IEditField genericconduitcurvefield = null;
		private IEditField genericconduittype_elevationsmodifierfield = null;
		private IEditField genericconduittype_leftbankstationfield = null;
		private IEditField genericconduittype_rightbankstationfield = null;
		private IEditField genericconduittype_stationsmodifierfield = null;

		public ConduitShapeObject_GenericConduitType(IDomainElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id)
		{
			this.AssignFields();
		}

		/// <summary>
		/// Returns the list manager stored in the curve field for this Id. The setter writes a
		/// replacement list manager back into the same field.
		/// </summary>
		public ICollectionFieldListManager GenericConduitCurve
		{
			get
			{
				return (ICollectionFieldListManager) this.genericconduitcurvefield.GetValue(this.Id);
			}
			set
			{
				this.genericconduitcurvefield.SetValue(this.Id, value);
			}
		}

		/// <summary>
		/// Reads the count field for this Id. The cast to int requires the field to hold a boxed
		/// int.
		/// </summary>
		public int GenericConduitCurveCount
		{
			get
			{
				return (int) this.genericconduitcurvecountfield.GetValue(this.Id);
			}
		}

		public double GenericConduitType_ElevationsModifier
		{
			get
			{
				return (double) this.genericconduittype_elevationsmodifierfield.GetValue(this.Id);
			}
			set
			{
				this.genericconduittype_elevationsmodifierfield.SetValue(this.Id, value);
			}
		}

		public double GenericConduitType_LeftBankStation
		{
			get
			{
				return (double) this.genericconduittype_leftbankstationfield.GetValue(this.Id);
			}
			set
			{
				this.genericconduittype_leftbankstationfield.SetValue(this.Id, value);
			}
		}

		public double GenericConduitType_RightBankStation
		{
			get
			{
				return (double) this.genericconduittype_rightbankstationfield.GetValue(this.Id);
			}
			set
			{
				this.genericconduittype_rightbankstationfield.SetValue(this.Id, value);
			}
		}

		public double GenericConduitType_StationsModifier
		{
			get
			{
				return (double) this.genericconduittype_stationsmodifierfield.GetValue(this.Id);
			}
			set
			{
				this.genericconduittype_stationsmodifierfield.SetValue(this.Id, value);
			}
		}

		/// <summary>
		/// Looks up each field by name. The five edit fields are cast to IEditField, so a field
		/// that is not editable raises InvalidCastException here rather than on a later set.
		/// </summary>
		protected override void AssignFields()
		{
			this.genericconduittype_leftbankstationfield = (IEditField) ((IDomainElementManager) this.Manager).DomainElementField("GenericConduitType_LeftBankStation", "Physical");
			this.genericconduittype_rightbankstationfield = (IEditField) ((IDomainElementManager) this.Manager).DomainElementField("GenericConduitType_RightBankStation", "Physical");
			this.genericconduittype_stationsmodifierfield = (IEditField) ((IDomainElementManager) this.Manager).DomainElementField("GenericConduitType_StationsModifier", "Physical");
			this.genericconduittype_elevationsmodifierfield = (IEditField) ((IDomainElementManager) this.Manager).DomainElementField("GenericConduitType_ElevationsModifier", "Physical");
			this.genericconduitcurvefield = (IEditField) ((IDomainElementManager) this.Manager).DomainElementField("GenericConduitCurve", "Physical");
			this.genericconduitcurvecountfield = ((IDomainElementManager) this.Manager).DomainElementField("GenericConduitCurveCount", "Physical");
		}
	}
}
