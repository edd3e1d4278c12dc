/*
 * Exposes a pattern element's stored values as typed properties without holding any of them
 * itself. Each getter asks IdahoPatternElementManager for the field object matching the property,
 * reads the value stored under this element's Id and casts it to the property's type. Each setter
 * hands the Id and new value back to the same field object. Because nothing is cached on the
 * element, a read always reflects whatever the manager's field currently holds, including changes
 * made through another element instance with the same Id.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
	public partial class IdahoPatternElement
	{
		#region Properties

		#region IdahoPattern_AprilMultiplierField
		/// <summary>
		/// Monthly multiplier; like every multiplier below, it is read and written through its own
		/// field object on the manager, keyed by Id.
		/// </summary>
		public double IdahoPattern_AprilMultiplier
		{
			// GetValue returns an object, so the (double) cast is an unboxing: a stored value
			// boxed as any other numeric type, such as an int, throws InvalidCastException, and a
			// null throws NullReferenceException.
			get { return (double)((IField)IdahoPatternElementManager.IdahoPattern_AprilMultiplierField).GetValue(Id); }
		
			// The setter is typed double, so the value passed to SetValue is always a boxed
			// double, which is what the getter's unboxing expects.
			set { IdahoPatternElementManager.IdahoPattern_AprilMultiplierField.SetValue(Id, value);}
		}
		#endregion

		#region IdahoPattern_AugustMultiplierField
		public double IdahoPattern_AugustMultiplier
		{
			get { return (double)((IField)IdahoPatternElementManager.IdahoPattern_AugustMultiplierField).GetValue(Id); }
		
			set { IdahoPatternElementManager.IdahoPattern_AugustMultiplierField.SetValue(Id, value);}
		}
		#endregion

		#region IdahoPattern_DecemberMultiplierField
		public double IdahoPattern_DecemberMultiplier
		{
			get { return (double)((IField)IdahoPatternElementManager.IdahoPattern_DecemberMultiplierField).GetValue(Id); }
		
			set { IdahoPatternElementManager.IdahoPattern_DecemberMultiplierField.SetValue(Id, value);}
		}
		#endregion

		#region IdahoPattern_FeburaryMultiplierField
		public double IdahoPattern_FeburaryMultiplier
		{
			get { return (double)((IField)IdahoPatternElementManager.IdahoPattern_FeburaryMultiplierField).GetValue(Id); }
		
			set { IdahoPatternElementManager.IdahoPattern_FeburaryMultiplierField.SetValue(Id, value);}
		}
		#endregion

		#region IdahoPattern_FridayMultiplierField
		/// <summary>
		/// Weekday multipliers follow the same get and set path as the monthly ones; only the field
		/// object on the manager differs.
		/// </summary>
		public double IdahoPattern_FridayMultiplier
		{
			get { return (double)((IField)IdahoPatternElementManager.IdahoPattern_FridayMultiplierField).GetValue(Id); }
		
			set { IdahoPatternElementManager.IdahoPattern_FridayMultiplierField.SetValue(Id, value);}
		}
		#endregion

		#region IdahoPattern_JanuaryMultiplierField
		public double IdahoPattern_JanuaryMultiplier
		{
			get { return (double)((IField)IdahoPatternElementManager.IdahoPattern_JanuaryMultiplierField).GetValue(Id); }
		
			set { IdahoPatternElementManager.IdahoPattern_JanuaryMultiplierField.SetValue(Id, value);}
		}
		#endregion

		#region IdahoPattern_JulyMultiplierField
		public double IdahoPattern_JulyMultiplier
		{
			get { return (double)((IField)IdahoPatternElementManager.IdahoPattern_JulyMultiplierField).GetValue(Id); }
		
			set { IdahoPatternElementManager.IdahoPattern_JulyMultiplierField.SetValue(Id, value);}
		}
		#endregion

		#region IdahoPattern_JuneMultiplierField
		public double IdahoPattern_JuneMultiplier
		{
			get { return (double)((IField)IdahoPatternElementManager.IdahoPattern_JuneMultiplierField).GetValue(Id); }
		
			set { IdahoPatternElementManager.IdahoPattern_JuneMultiplierField.SetValue(Id, value);}
		}
		#endregion

		#region IdahoPattern_MarchMultiplierField
		public double IdahoPattern_MarchMultiplier
		{
			get { return (double)((IField)IdahoPatternElementManager.IdahoPattern_MarchMultiplierField).GetValue(Id); }
		
			set { IdahoPatternElementManager.IdahoPattern_MarchMultiplierField.SetValue(Id, value);}
		}
		#endregion

		#region IdahoPattern_MayMultiplierField
		public double IdahoPattern_MayMultiplier
		{
			get { return (double)((IField)IdahoPatternElementManager.IdahoPattern_MayMultiplierField).GetValue(Id); }
		
			set { IdahoPatternElementManager.IdahoPattern_MayMultiplierField.SetValue(Id, value);}
		}
		#endregion

		#region IdahoPattern_MondayMultiplierField
		public double IdahoPattern_MondayMultiplier
		{
			get { return (double)((IField)IdahoPatternElementManager.IdahoPattern_MondayMultiplierField).GetValue(Id); }
		
			set { IdahoPatternElementManager.IdahoPattern_MondayMultiplierField.SetValue(Id, value);}
		}
		#endregion

		#region IdahoPattern_NovemberMultiplierField
		public double IdahoPattern_NovemberMultiplier
		{
			get { return (double)((IField)IdahoPatternElementManager.IdahoPattern_NovemberMultiplierField).GetValue(Id); }
		
			set { IdahoPatternElementManager.IdahoPattern_NovemberMultiplierField.SetValue(Id, value);}
		}
		#endregion

		#region IdahoPattern_OctoberMultiplierField
		public double IdahoPattern_OctoberMultiplier
		{
			get { return (double)((IField)IdahoPatternElementManager.IdahoPattern_OctoberMultiplierField).GetValue(Id); }
		
			set { IdahoPatternElementManager.IdahoPattern_OctoberMultiplierField.SetValue(Id, value);}
		}
		#endregion

		#region IdahoPattern_PatternStartingGateOpeningField
		/// <summary>
		/// Starting gate opening of the pattern, stored as a double through the same manager field
		/// mechanism.
		/// </summary>
		public double IdahoPattern_PatternStartingGateOpening
		{
			get { return (double)((IField)IdahoPatternElementManager.IdahoPattern_PatternStartingGateOpeningField).GetValue(Id); }
		
			set { IdahoPatternElementManager.IdahoPattern_PatternStartingGateOpeningField.SetValue(Id, value);}
		}
		#endregion

		#region IdahoPattern_PatternStartingMultiplierField
		public double IdahoPattern_PatternStartingMultiplier
		{
			get { return (double)((IField)IdahoPatternElementManager.IdahoPattern_PatternStartingMultiplierField).GetValue(Id); }
		
			set { IdahoPatternElementManager.IdahoPattern_PatternStartingMultiplierField.SetValue(Id, value);}
		}
		#endregion

		#region IdahoPattern_PatternStartingRelativeClosureField
		/// <summary>
		/// Starting relative closure, stored and unboxed as a double exactly like the multipliers.
		/// </summary>
		public double IdahoPattern_PatternStartingRelativeClosure
		{
			get { return (double)((IField)IdahoPatternElementManager.IdahoPattern_PatternStartingRelativeClosureField).GetValue(Id); }
		
			set { IdahoPatternElementManager.IdahoPattern_PatternStartingRelativeClosureField.SetValue(Id, value);}
		}
		#endregion

		#region IdahoPattern_PatternStartTimeField
		/// <summary>
		/// The only DateTime property; the stored object must be a boxed DateTime, and a null here
		/// throws on unboxing instead of giving a default date.
		/// </summary>
		public DateTime IdahoPattern_PatternStartTime
		{
			get { return (DateTime)((IField)IdahoPatternElementManager.IdahoPattern_PatternStartTimeField).GetValue(Id); }
		
			set { IdahoPatternElementManager.IdahoPattern_PatternStartTimeField.SetValue(Id, value);}
		}
		#endregion

		#region IdahoPattern_SaturdayMultiplierField
		public double IdahoPattern_SaturdayMultiplier
		{
			get { return (double)((IField)IdahoPatternElementManager.IdahoPattern_SaturdayMultiplierField).GetValue(Id); }
		
			set { IdahoPatternElementManager.IdahoPattern_SaturdayMultiplierField.SetValue(Id, value);}
		}
		#endregion

		#region IdahoPattern_SeptemberMultiplierField
		public double IdahoPattern_SeptemberMultiplier
		{
			get { return (double)((IField)IdahoPatternElementManager.IdahoPattern_SeptemberMultiplierField).GetValue(Id); }
		
			set { IdahoPatternElementManager.IdahoPattern_SeptemberMultiplierField.SetValue(Id, value);}
		}
		#endregion

		#region IdahoPattern_SundayMultiplierField
		public double IdahoPattern_SundayMultiplier
		{
			get { return (double)((IField)IdahoPatternElementManager.IdahoPattern_SundayMultiplierField).GetValue(Id); }
		
			set { IdahoPatternElementManager.IdahoPattern_SundayMultiplierField.SetValue(Id, value);}
		}
		#endregion

		#region IdahoPattern_ThursdayMultiplierField
		public double IdahoPattern_ThursdayMultiplier
		{
			get { return (double)((IField)IdahoPatternElementManager.IdahoPattern_ThursdayMultiplierField).GetValue(Id); }
		
			set { IdahoPatternElementManager.IdahoPattern_ThursdayMultiplierField.SetValue(Id, value);}
		}
		#endregion

		#region IdahoPattern_TuesdayMultiplierField
		public double IdahoPattern_TuesdayMultiplier
		{
			get { return (double)((IField)IdahoPatternElementManager.IdahoPattern_TuesdayMultiplierField).GetValue(Id); }
		
			set { IdahoPatternElementManager.IdahoPattern_TuesdayMultiplierField.SetValue(Id, value);}
		}
		#endregion

		#region IdahoPattern_WednesdayMultiplierField
		public double IdahoPattern_WednesdayMultiplier
		{
			get { return (double)((IField)IdahoPatternElementManager.IdahoPattern_WednesdayMultiplierField).GetValue(Id); }
		
			set { IdahoPatternElementManager.IdahoPattern_WednesdayMultiplierField.SetValue(Id, value);}
		}
		#endregion

		#region PatternCategoryField
		/// <summary>
		/// Unboxing to an enum succeeds when the stored object is a boxed PatternCategoryEnum or a
		/// boxed value of its underlying integer type; any other type throws InvalidCastException.
		/// </summary>
		public PatternCategoryEnum PatternCategory
		{
			get { return (PatternCategoryEnum)((IField)IdahoPatternElementManager.PatternCategoryField).GetValue(Id); }
		
			set { IdahoPatternElementManager.PatternCategoryField.SetValue(Id, value);}
		}
		#endregion

		#region PatternCurveField
		/// <summary>
		/// A reference-type cast, so a null stored value comes back as null instead of throwing.
		/// The setter replaces the whole list manager held by the field, not individual entries.
		/// </summary>
		public ICollectionFieldListManager PatternCurve
		{
			get { return (ICollectionFieldListManager)((IField)IdahoPatternElementManager.PatternCurveField).GetValue(Id); }
		
			set { IdahoPatternElementManager.PatternCurveField.SetValue(Id, value);}
		}
		#endregion

		#region PatternCurveCountField
		/// <summary>
		/// Read-only, with no setter. Unlike the other getters it calls GetValue on the field
		/// directly without an IField cast, and the result must be a boxed int.
		/// </summary>
		public int PatternCurveCount
		{
			get { return (int)IdahoPatternElementManager.PatternCurveCountField.GetValue(Id); }
		}
		#endregion

		#region PatternFormatField
		/// <summary>
		/// Same enum unboxing rule as PatternCategory, applied to PatternFormatEnum.
		/// </summary>
		public PatternFormatEnum PatternFormat
		{
			get { return (PatternFormatEnum)((IField)IdahoPatternElementManager.PatternFormatField).GetValue(Id); }
		
			set { IdahoPatternElementManager.PatternFormatField.SetValue(Id, value);}
		}
		#endregion

		#region TransientPumpCurveField
		/// <summary>
		/// Curve collections come paired with a read-only count property; both are read through
		/// separate fields on the manager.
		/// </summary>
		public ICollectionFieldListManager TransientPumpCurve
		{
			get { return (ICollectionFieldListManager)((IField)IdahoPatternElementManager.TransientPumpCurveField).GetValue(Id); }
		
			set { IdahoPatternElementManager.TransientPumpCurveField.SetValue(Id, value);}
		}
		#endregion

		#region TransientPumpCurveCountField
		/// <summary>
		/// The count is read from its own field on the manager, not taken from the
		/// TransientPumpCurve list object.
		/// </summary>
		public int TransientPumpCurveCount
		{
			get { return (int)IdahoPatternElementManager.TransientPumpCurveCountField.GetValue(Id); }
		}
		#endregion

		#region TransientTurbineCurveField
		/// <summary>
		/// Same collection pattern as PatternCurve; a null stored value is returned as null.
		/// </summary>
		public ICollectionFieldListManager TransientTurbineCurve
		{
			get { return (ICollectionFieldListManager)((IField)IdahoPatternElementManager.TransientTurbineCurveField).GetValue(Id); }
		
			set { IdahoPatternElementManager.TransientTurbineCurveField.SetValue(Id, value);}
		}
		#endregion

		#region TransientTurbineCurveCountField
		public int TransientTurbineCurveCount
		{
			get { return (int)IdahoPatternElementManager.TransientTurbineCurveCountField.GetValue(Id); }
		}
		#endregion

		#region TransientValveCurveField
		/// <summary>
		/// Same collection pattern as PatternCurve, backed by the valve curve field.
		/// </summary>
		public ICollectionFieldListManager TransientValveCurve
		{
			get { return (ICollectionFieldListManager)((IField)IdahoPatternElementManager.TransientValveCurveField).GetValue(Id); }
		
			set { IdahoPatternElementManager.TransientValveCurveField.SetValue(Id, value);}
		}
		#endregion

		#region TransientValveCurveCountField
		public int TransientValveCurveCount
		{
			get { return (int)IdahoPatternElementManager.TransientValveCurveCountField.GetValue(Id); }
		}
		#endregion

		#region ValveRelativeClosureCurveField
		/// <summary>
		/// Same collection pattern as PatternCurve, backed by the relative closure curve field.
		/// </summary>
		public ICollectionFieldListManager ValveRelativeClosureCurve
		{
			get { return (ICollectionFieldListManager)((IField)IdahoPatternElementManager.ValveRelativeClosureCurveField).GetValue(Id); }
		
			set { IdahoPatternElementManager.ValveRelativeClosureCurveField.SetValue(Id, value);}
		}
		#endregion

		#region ValveRelativeClosureCurveCountField
		public int ValveRelativeClosureCurveCount
		{
			get { return (int)IdahoPatternElementManager.ValveRelativeClosureCurveCountField.GetValue(Id); }
		}
		#endregion

		#endregion Properties

		#region private properties

		/// <summary>
		/// Every property above goes through this cast of the base Manager. If the element was
		/// built with a manager of any other type, every property access throws
		/// InvalidCastException, not just the first one.
		/// </summary>
		private IdahoPatternElementManager IdahoPatternElementManager
		{
			get { return (IdahoPatternElementManager)this.Manager; }
		}
		
		#endregion private properties
	}
}
