/*
 * Rule checks for model elements, each one a subclass of Validator that hands the base constructor
 * a message key and an error level. Each subclass tests the current ValidatorArgs in IsValidImpl
 * and builds its user notification in GetNotification. Most checks read a single boxed TestValue
 * and cast it straight to the type they expect (double, int, bool, an enum or a Pair), so callers
 * must box exactly that type or the cast throws. Checks that need several inputs define a nested
 * ValidatorArgs subclass to carry the extra values, and override ValidArgsType to name it. The two
 * HH subclasses override Validate: they store the args and set IsValid without calling
 * GetNotification.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework;
using Syrofen.Domain;
using Syrofen.Calculations.SWMM5.InputBuilder;
using Syrofen.Domain.StormSewer;
using Syrofen.SwmmInputBuilder;
using System.Data;
using System.Collections;

using SupportInletTypeEnum = Syrofen.Domain.LibraryObjects.InletType;
namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation
{
	#region TrapGutterMustBePairedWithDitchOrGrate

	/// <summary>
	/// Fails only when the gutter is trapezoidal and the inlet is neither a storm grate nor a
	/// ditch. For example, trapezoid with StormGrate passes, trapezoid with any other inlet fails,
	/// and any non-trapezoidal shape passes whatever the inlet.
	/// </summary>
	public class TrapGutterMustBePairedWithDitchOrGrate : Validator
	{
		public TrapGutterMustBePairedWithDitchOrGrate() : base(MessageKeys.CannotUseTrapGutterShapeWithGivenInletType, NotificationLevel.Error) { }
		
		protected override bool IsValidImpl()
		{
			// The cast assumes the caller passed TrapGutterMustBePairedArgs, the type named by
			// ValidArgsType.
			TrapGutterMustBePairedWithDitchOrGrate.TrapGutterMustBePairedArgs trapGutterMustBePairedArgs = (TrapGutterMustBePairedWithDitchOrGrate.TrapGutterMustBePairedArgs)ValidatorArgs;

			return (trapGutterMustBePairedArgs.GutterShape != GutterShapeTypeEnum.TrapezoidalGutter ||
					(trapGutterMustBePairedArgs.InletType == SupportInletTypeEnum.StormGrate || trapGutterMustBePairedArgs.InletType == SupportInletTypeEnum.Ditch));
		}

		protected override IUserNotification GetNotification()
		{
			return NewUserNotificationWithNoParameters(ValidatorArgs.ElementType, ValidatorArgs.ElementID);
		}

		#region Validator Args Class

		public class TrapGutterMustBePairedArgs : ValidatorArgs
		{
			private SupportInletTypeEnum _InletType;

			/// <summary>
			/// The gutter shape travels as the base TestValue and the inlet type is held
			/// separately. The source field is left empty, which is why the notification carries no
			/// parameters.
			/// </summary>
			public TrapGutterMustBePairedArgs(int elementID, GutterShapeTypeEnum gutterShape, SupportInletTypeEnum supportInletType)
				: base(string.Empty, elementID, 2, gutterShape)
			{
				_InletType = supportInletType;
			}
			
			public SupportInletTypeEnum InletType
			{
				get { return _InletType; }
			}

			public GutterShapeTypeEnum GutterShape
			{
				get { return (GutterShapeTypeEnum)this.TestValue; }
			}
		}

		#endregion //end Validator Args Class

		protected override Type ValidArgsType
		{
			get { return typeof(TrapGutterMustBePairedArgs); }
		}
	}

	#endregion
	
	#region CollectionFieldValidator
	
	/// <summary>
	/// IsValidImpl always returns true, so this class only supplies the notification format for
	/// CurveRowValidatorArgs: the source field and the collection label, in that order.
	/// </summary>
	public class CollectionFieldGenericValidator : Validator
	{
		public CollectionFieldGenericValidator(MessageKeys key, NotificationLevel level, bool allowDuplicates)
			: base(key, level, allowDuplicates) { }

		protected override Type ValidArgsType
		{
			get { return typeof(CurveRowValidatorArgs); }
		}

		protected override IUserNotification GetNotification()
		{
			CurveRowValidatorArgs args = (CurveRowValidatorArgs)this.ValidatorArgs;
			// The parameter order must match the placeholders of the message key passed to the
			// constructor.
			return NewUserNotificationWithMultipleParameters(args.ElementType, args.ElementID, new string[] { args.SourceField, args.CollectionLabel });
		}

		protected override bool IsValidImpl()
		{
			return true;
		}
	}

	#endregion

	#region CollectionFieldCompareValidator
	
	public class CollectionFieldCompareGenericValidator : Validator
	{
		public CollectionFieldCompareGenericValidator(MessageKeys key, NotificationLevel level, bool allowDuplicates)
			: base(key, level, allowDuplicates) { }

		protected override Type ValidArgsType
		{
			get { return typeof(CurveRowCompareValidatorArgs); }
		}

		protected override IUserNotification GetNotification()
		{
			CurveRowCompareValidatorArgs args = (CurveRowCompareValidatorArgs)this.ValidatorArgs;
			// The Y field comes before the X field here, followed by the collection label. The
			// message text for this key depends on that order.
			return NewUserNotificationWithMultipleParameters(args.ElementType, args.ElementID, new string[] { args.YField, args.XField, args.CollectionLabel });
		}

		protected override bool IsValidImpl()
		{
			return true;
		}
	}
	#endregion

	#region CannotBeNegativeValidator
	/// <summary>
	/// Accepts zero. A boxed double is checked as a double, and every other TestValue is unboxed as
	/// an int.
	/// </summary>
	public class CannotBeNegativeValidator : Validator
	{

		public CannotBeNegativeValidator() : base(MessageKeys.CannotBeNegativeValueAtElement, NotificationLevel.Error, true) {}
		protected override bool IsValidImpl()
		{
			if (ValidatorArgs.TestValue is double)
			{
				return (double)ValidatorArgs.TestValue >= 0;
			}
			else //Is integer
			{
				// Any TestValue that is neither a double nor a boxed int (for example a float or a
				// long) throws InvalidCastException here instead of failing validation.
				return (int)ValidatorArgs.TestValue >= 0;
			}
		}

		protected override IUserNotification GetNotification()
		{
			return NewUserNotificationWithSingleParameter(ValidatorArgs.ElementType, ValidatorArgs.ElementID, ValidatorArgs.SourceField);
		}
	}
	#endregion

	#region TopWidthOverlandFlowValidator
	public class TopWidthOverlandFlowValidator : Validator
	{
		public TopWidthOverlandFlowValidator() : base (MessageKeys.TopWidthValueTooLargeForOverlapFlow, NotificationLevel.Error, false) {}

		protected override bool IsValidImpl()
		{
			// Valid for any TestValue of zero or more. TestValue must be a boxed double.
			return (double)ValidatorArgs.TestValue >= 0;
		}

		protected override IUserNotification GetNotification()
		{
			return NewUserNotificationWithSingleParameter(ValidatorArgs.ElementType, ValidatorArgs.ElementID, 
				ValidatorArgs.SourceField);
		}
	}
	#endregion

	#region TopWidthOverlandFlowGreaterZeroValidator
	public class TopWidthOverlandFlowGreaterZeroValidator : Validator
	{
		public TopWidthOverlandFlowGreaterZeroValidator() : base (MessageKeys.TopWidthMustBeGreaterThanZeroForOverlapFlow, NotificationLevel.Error, false) {}

		protected override bool IsValidImpl()
		{
			// This is stricter than TopWidthOverlandFlowValidator: zero fails here but passes
			// there.
			return (double)ValidatorArgs.TestValue > 0;
		}

		protected override IUserNotification GetNotification()
		{
			return this.NewUserNotificationWithSingleParameter(ValidatorArgs.ElementType, ValidatorArgs.ElementID, ValidatorArgs.SourceField);
		}
	}
	#endregion

	#region MustBeGreaterThanZeroValidator

	public class MustBeGreaterThanZeroValidator : Validator
	{
		public MustBeGreaterThanZeroValidator() : base(MessageKeys.CannotBeLessThanOrEqualToZero, NotificationLevel.Error, true) { }
		
		protected override bool IsValidImpl()
		{
			return Convert.ToDouble(ValidatorArgs.TestValue) > 0;
		}

		protected override IUserNotification GetNotification()
		{
			return NewUserNotificationWithSingleParameter(ValidatorArgs.ElementType, 
				ValidatorArgs.ElementID, ValidatorArgs.SourceField);
		}
	}

	#endregion

	#region SwmmSurfaceStorageNotDefinedForInletValidator
	
	public class SwmmSurfaceStorageNotDefinedForInletValidator : Validator
	{
		public SwmmSurfaceStorageNotDefinedForInletValidator() : base(MessageKeys.SurfaceStorageNotDefinedForInletValidator, NotificationLevel.Error) {}
		protected override bool IsValidImpl()
		{
			// Fails only for NotInlet, so every other surface storage value passes.
			return (SurfaceStorageTypeEnum)ValidatorArgs.TestValue != SurfaceStorageTypeEnum.NotInlet;
		}

		protected override IUserNotification GetNotification()
		{
			return NewUserNotificationWithNoParameters(ValidatorArgs.ElementType, ValidatorArgs.ElementID);
		}
	}
	#endregion

	#region SwmmDitchMustHaveTrapezoidValidator
	
	public class SwmmDitchMustHaveTrapezoidValidator : Validator
	{
		public SwmmDitchMustHaveTrapezoidValidator() : base(MessageKeys.DitchMustBeTrapezoidShape, NotificationLevel.Error) { }

		protected override bool IsValidImpl()
		{
			// Only TrapezoidalGutter passes. Every other gutter shape fails.
			return (GutterShapeTypeEnum)ValidatorArgs.TestValue == GutterShapeTypeEnum.TrapezoidalGutter;
		}

		protected override IUserNotification GetNotification()
		{
			return NewUserNotificationWithNoParameters(ValidatorArgs.ElementType, ValidatorArgs.ElementID);
		}
	}
	#endregion

	#region SwmmDoesNotServiceIrrecgularValidator
	
	public class SwmmDoesNotIrregularInterceptGuttersValidator : Validator
	{
		public SwmmDoesNotIrregularInterceptGuttersValidator() : base(MessageKeys.IncompatibleGutterTypeAndInlet, NotificationLevel.Error) {}
		
		protected override bool IsValidImpl()
		{
			// Irregular gutter shapes need an inlet type that services them. Irregular shape with
			// IrregularGutter passes, irregular shape with any other inlet fails, and a
			// non-irregular shape passes with any inlet.
			bool servicesIrregular = (IrregularGutterArgs.InletType == SupportInletTypeEnum.IrregularGrateAndGutter ||
									  IrregularGutterArgs.InletType == SupportInletTypeEnum.IrregularGutter);
			bool isShapeIrregular = (IrregularGutterArgs.GutterShape == GutterShapeTypeEnum.IrregularGutter);

			return servicesIrregular || (!isShapeIrregular);  //servicesIrregular || not isShapeIrregular
		}

		protected override IUserNotification GetNotification()
		{
			return NewUserNotificationWithNoParameters(ValidatorArgs.ElementType, ValidatorArgs.ElementID);
		}

		#region SwmmIrregularGutterArgs

		public class SwmmIrregularGutterArgs : ValidatorArgs
		{
			private SupportInletTypeEnum _InletType;

			public SwmmIrregularGutterArgs(int elementID, GutterShapeTypeEnum gutterShape, SupportInletTypeEnum supportInletType)
				: base(string.Empty, elementID, 2, gutterShape)
			{
				_InletType = supportInletType;
			}

			/// <summary>
			/// Reads the same boxed TestValue that GutterShape reads, cast to int instead.
			/// </summary>
			public int TestCount
			{
				get { return (int)this.TestValue; }
			}

			public SupportInletTypeEnum InletType
			{
				get { return _InletType; }
			}
			
			public GutterShapeTypeEnum GutterShape
			{
				get { return (GutterShapeTypeEnum)this.TestValue; }
			}			
		}
		#endregion

		protected override Type ValidArgsType
		{
			get { return typeof(SwmmIrregularGutterArgs); }
		}

		/// <summary>
		/// Gives typed access to the stored args. It relies on the caller having supplied
		/// SwmmIrregularGutterArgs.
		/// </summary>
		private SwmmDoesNotIrregularInterceptGuttersValidator.SwmmIrregularGutterArgs IrregularGutterArgs
		{
			get { return (SwmmIrregularGutterArgs)this.ValidatorArgs; }
		}
	}
	#endregion

	#region SwmmInvalidReferenceValidator
	public class SwmmInvalidReferenceValidator : Validator
	{
		public SwmmInvalidReferenceValidator()
			: this(MessageKeys.InvalidDependency) { }

		public SwmmInvalidReferenceValidator(MessageKeys message)
			: base(message, NotificationLevel.Error, true)
		{

		}
		
		protected override bool IsValidImpl()
		{
			// TestValue must be a boxed int or null. A null reference, zero or a negative ID falls
			// through to false.
			int? testID = (int?)ValidatorArgs.TestValue;
			if (testID != null && testID > 0)
			{
				// The element kind decides the check: domain elements must both exist and be
				// active, while every other kind only needs to exist in the data set.
				ModelingElementType elementType = SwmmValidatorLibrary.Instance.DataSet.ModelingElementType(testID.GetValueOrDefault());

				if (elementType == ModelingElementType.DomainElement)
				{
					// If Exists is false the && short-circuits, so IsDomainElementActive is never
					// asked about an element that is not present.
					return SwmmValidatorLibrary.Instance.DataSet.Exists(testID.GetValueOrDefault())
						&& SwmmDataHelper.Instance.IsDomainElementActive(testID.GetValueOrDefault());
				}
				else
				{
					return SwmmValidatorLibrary.Instance.DataSet.Exists(testID.GetValueOrDefault());
				}

			}
			return false;
		}

		protected override IUserNotification GetNotification()
		{
			return NewUserNotificationWithSingleParameter(ValidatorArgs.ElementType, ValidatorArgs.ElementID, ValidatorArgs.SourceField);
		}
	}
	#endregion

	#region CatalogConduitReferenceValidator
	/// <summary>
	/// Runs exactly the same reference test as its base class. Only the message key differs, and
	/// the notification is built without the source field.
	/// </summary>
	public class CatalogConduitReferenceValidator : SwmmInvalidReferenceValidator
	{
		public CatalogConduitReferenceValidator() : base(MessageKeys.ConduitTypeSetToCatalog) {}
		protected override IUserNotification GetNotification()
		{
            return NewUserNotificationWithNoParameters(ValidatorArgs.ElementType, ValidatorArgs.ElementID);
		}
	}
	#endregion

	#region SwmmColllectionCountMustBeGreaterThanZero
	
	public class SwmmColllectionCountMustBeGreaterThanZero : Validator
	{
		public SwmmColllectionCountMustBeGreaterThanZero()
			: base(MessageKeys.CollectionCountCannotBeLessThanTwo, NotificationLevel.Error, true) { }

		protected override bool IsValidImpl()
		{
			// Passes only for a count of 2 or more: a count of 1 fails, as does 0. TestValue must
			// be a boxed int.
			return (int)ValidatorArgs.TestValue > 1;
		}

		protected override IUserNotification GetNotification()
		{
			// The label is everything in SourceField before the first "Count". For example,
			// "PointsCount" gives "Points". SourceField must contain "Count", otherwise IndexOf
			// returns -1 and Remove throws ArgumentOutOfRangeException.
			int count = ValidatorArgs.SourceField.IndexOf("Count");
			string field = ValidatorArgs.SourceField.Remove(count);

			return NewUserNotificationWithSingleParameter(ValidatorArgs.ElementType, 
				ValidatorArgs.ElementID, field);
		}

	}
	#endregion

	#region SwmmPumpLinkConvertedToVirtual
	
	public class SwmmPumpLinkConvertedToVirtual : Validator
	{
		public SwmmPumpLinkConvertedToVirtual() : base(MessageKeys.PhysicalPumpLinkConvertedToVirtual, NotificationLevel.Error) {}
		
		protected override IUserNotification GetNotification()
		{
			return NewUserNotificationWithNoParameters(ValidatorArgs.ElementType, ValidatorArgs.ElementID);
		}

		protected override bool IsValidImpl()
		{
			// Always fails, so every element this check is run against gets the notification. The
			// caller decides when the check applies.
			return false;
		}
	}
	#endregion

	#region SwmmLIDAreaExceedsCatchmentArea

	public class SwmmLIDAreaExceedsCatchmentArea : Validator
	{
		/// <summary>
		/// Tolerance added to the catchment area before comparing, so a tiny floating-point excess
		/// is not reported.
		/// </summary>
		private const double FUZZY = 0.01;

		public SwmmLIDAreaExceedsCatchmentArea() : base(MessageKeys.LIDAreaExceedsSubcatchmentArea, NotificationLevel.Error) {}
		
		protected override bool IsValidImpl()
		{
			// With a catchment area of 10: an LID area of 10.005 passes (less than 10.01), and an
			// LID area of 10.01 fails because the comparison is strict.
			return LIDAreaExceedsAreaArgs.LIDArea < LIDAreaExceedsAreaArgs.CatchmentArea + FUZZY;
		}

		protected LIDAreaExceedsSubcatchmentAreaArgs LIDAreaExceedsAreaArgs
		{
			get { return (LIDAreaExceedsSubcatchmentAreaArgs)this.ValidatorArgs; }
		}

		#region LIDAreaExceedsSubcatchmentAreaArgs

		public class LIDAreaExceedsSubcatchmentAreaArgs : ValidatorArgs
		{
			private double _CatchmentArea;

			/// <summary>
			/// The LID area is stored as the base TestValue and read back as a double, so it must
			/// stay a double. The catchment area is kept in its own field.
			/// </summary>
			public LIDAreaExceedsSubcatchmentAreaArgs(string sourceField, int elementID, int elementType, 
				double LIDArea, double catchmentArea)
				: base(sourceField, elementID, elementType, LIDArea)
			{
				_CatchmentArea = catchmentArea;
			}

			public double LIDArea
			{
				get { return (double)this.TestValue;}
			}

			public double CatchmentArea
			{
				get { return _CatchmentArea; }
			}
		}
		#endregion

		protected override IUserNotification GetNotification()
		{
			return NewUserNotificationWithNoParameters(ValidatorArgs.ElementType, ValidatorArgs.ElementID);
		}

		protected override Type ValidArgsType
		{
			get { return typeof(LIDAreaExceedsSubcatchmentAreaArgs); }
		}
	}
	#endregion

	#region SwmmLIDAreaExceedsCatchmentArea

	/// <summary>
	/// Runs the same area comparison as its base class through a different Validate path.
	/// </summary>
	public class HHSwmmLIDAreaExceedsCatchmentArea : SwmmLIDAreaExceedsCatchmentArea
	{
		public HHSwmmLIDAreaExceedsCatchmentArea() : base() { }

		/// <summary>
		/// Takes the place of the base Validate. It records args and result only, and this body
		/// never calls GetNotification.
		/// </summary>
		public override bool Validate(ValidatorArgs args)
		{
			// Creates the notifications list lazily so that later code reading UserNotifications
			// does not meet null.
			if (UserNotifications == null)
			{
				UserNotifications = new ArrayList();
			}

			// The args must be stored before AssertValidatorArgsType and IsValidImpl run, because
			// both work on the stored ValidatorArgs, and IsValidImpl casts it to
			// LIDAreaExceedsSubcatchmentAreaArgs.
			_ValidatorArgs = args;
			AssertValidatorArgsType();

			this.IsValid = this.IsValidImpl();

			return IsValid;
		}
	}

	#endregion

	#region SwmmKerbInletAnglesValidator

	public class SwmmKerbInletAnglesValidator : Validator
	{
		public SwmmKerbInletAnglesValidator() : base(MessageKeys.KerbInletNegativeOrSumOfAnglesGreaterThan90Degrees, NotificationLevel.Error) {}

		/// <summary>
		/// Negative angles fail. Both angles at zero pass. Exactly one angle at zero fails.
		/// Otherwise the sum may be at most 90. For example: 30 and 60 pass (sum 90), 50 and 50
		/// fail (sum 100), and 0 and 10 fail.
		/// </summary>
		protected override bool IsValidImpl()
		{
			if (KerbAnglesArgs.AngleAlphaDegrees < 0)
			{
				return false;
			}
			else if (KerbAnglesArgs.AngleBetaDegrees < 0)
			{
				return false;
			}
			else if (KerbAnglesArgs.AngleAlphaDegrees == 0 && KerbAnglesArgs.AngleBetaDegrees == 0)
			{
				return true;
			}
			else if (KerbAnglesArgs.AngleAlphaDegrees == 0 && KerbAnglesArgs.AngleBetaDegrees > 0)
			{
				return false;
			}
			else if (KerbAnglesArgs.AngleBetaDegrees == 0 && KerbAnglesArgs.AngleAlphaDegrees > 0)
			{
				return false;
			}
			else if (KerbAnglesArgs.AngleAlphaDegrees + KerbAnglesArgs.AngleBetaDegrees > 90)
			{
				return false;
			}
			else if (KerbAnglesArgs.AngleAlphaDegrees + KerbAnglesArgs.AngleBetaDegrees < 0)
			{
				return false;
			}

			return true;
		}

		protected SwmmKerbInletAnglesValidator.KerbInletAnglesValidatorArgs KerbAnglesArgs
		{
			get { return (SwmmKerbInletAnglesValidator.KerbInletAnglesValidatorArgs)this.ValidatorArgs; }
		}

		protected override IUserNotification GetNotification()
		{
			return this.NewUserNotificationWithNoParameters(ValidatorArgs.ElementType, ValidatorArgs.ElementID);
		}

		protected override Type ValidArgsType
		{
			get { return typeof(KerbInletAnglesValidatorArgs); }
		}

		#region KerbInletAnglesValidatorArgs

		public class KerbInletAnglesValidatorArgs : ValidatorArgs
		{
			private double _AngleBetaDegrees;

			/// <summary>
			/// Alpha arrives as an object and becomes the base TestValue. AngleAlphaDegrees unboxes
			/// it as a double, so callers must pass a boxed double and not an int.
			/// </summary>
			public KerbInletAnglesValidatorArgs(string sourceField, int elementID, int elementType, object angleAlphaInDegrees, double angleBetaInDegrees)
				: base(sourceField, elementID, elementType, angleAlphaInDegrees)
			{
				_AngleBetaDegrees = angleBetaInDegrees;
			}

			public double AngleAlphaDegrees
			{
				get { return (double)this.TestValue; }
			}

			public double AngleBetaDegrees
			{
				get { return _AngleBetaDegrees; }
			}
		}
		#endregion
	}
	#endregion

	#region SwmmInvalidPercentValueValidator

	public class SwmmInvalidPercentValueValidator : Validator
	{
		public SwmmInvalidPercentValueValidator() : base(MessageKeys.InvalidLIDPercentValue, NotificationLevel.Error, true) { }

		protected override bool IsValidImpl()
		{
			double testValue = (double)this.ValidatorArgs.TestValue;

			// Both ends are inclusive, so 0 and 100 pass while 100.5 and -1 fail. NaN fails both
			// comparisons.
			return testValue >= 0 && testValue <= 100;
		}

		protected override IUserNotification GetNotification()
		{
			return NewUserNotificationWithSingleParameter(ValidatorArgs.ElementType, ValidatorArgs.ElementID,
				ValidatorArgs.SourceField);
		}
	}
	#endregion

	#region SwmmLIDImperviousExceed100Percent
	
	public class SwmmLIDImperviousExceed100Percent : Validator
	{
		public SwmmLIDImperviousExceed100Percent() : base(MessageKeys.LIDImperviousAreaExceed100Percent, NotificationLevel.Error) {}
		
		protected override bool IsValidImpl()
		{
			double testValue = (double)this.ValidatorArgs.TestValue;
			// Only the upper bound is checked, so a negative value passes this validator.
			return testValue <= 100;
		}
		
		protected override IUserNotification GetNotification()
		{
			return NewUserNotificationWithNoParameters(ValidatorArgs.ElementType, ValidatorArgs.ElementID);
		}
	}
	#endregion

	#region HHSwmmLIDImperviousExceed100Percent

	public class HHSwmmLIDImperviousExceed100Percent : SwmmLIDImperviousExceed100Percent
	{
		public HHSwmmLIDImperviousExceed100Percent() : base() { }

		/// <summary>
		/// Same lazy-list, store-args, assert-type and compute sequence as
		/// HHSwmmLIDAreaExceedsCatchmentArea.Validate. It also sets IsValid without building a
		/// notification.
		/// </summary>
		public override bool Validate(ValidatorArgs args)
		{
			if (UserNotifications == null)
			{
				UserNotifications = new ArrayList();
			}

			_ValidatorArgs = args;
			AssertValidatorArgsType();

			this.IsValid = this.IsValidImpl();

			return IsValid;
		}
	}
	#endregion

	#region SwmmGenericLessThan

	public class SwmmGenericLessThan : Validator
	{
		private bool _IsInclusive;

		/// <summary>
		/// The parameterless form compares inclusively (test &lt;= compare). The other constructor
		/// lets the caller choose the message key and whether equality passes.
		/// </summary>
		public SwmmGenericLessThan() : base(MessageKeys.ValueSmallerOrEqualToValue, NotificationLevel.Error, true) { _IsInclusive = true; }

		public SwmmGenericLessThan(MessageKeys key, bool isInclusive) : base(key, NotificationLevel.Error, true) { _IsInclusive = isInclusive; }

		/// <summary>
		/// With a test value of 5 and a compare value of 5, the inclusive mode passes and the
		/// strict mode fails. A test value of 4 passes in both.
		/// </summary>
		protected override bool IsValidImpl()
		{
			if (_IsInclusive)
			{
				return LessThanArgs.TestDoubleValue <= LessThanArgs.CompareValue;
			}
			else
			{
				return LessThanArgs.TestDoubleValue < LessThanArgs.CompareValue;
			}
		}

		protected override IUserNotification GetNotification()
		{
			// The notification names the tested field first and the field it was compared against
			// second.
			return NewUserNotificationWithMultipleParameters(ValidatorArgs.ElementType, ValidatorArgs.ElementID,
				new string[] { LessThanArgs.SourceField, LessThanArgs.CompareField });
		}

		private SwmmGenericLessThan.SwmmGenericLessThanArgs LessThanArgs
		{
			get { return (SwmmGenericLessThan.SwmmGenericLessThanArgs)this.ValidatorArgs; }
		}

		protected override Type ValidArgsType
		{
			get { return typeof(SwmmGenericLessThanArgs); }
		}


		#region SwmmGenericLessThanArgs
		public class SwmmGenericLessThanArgs : ValidatorArgs
		{
			private string _CompareField;
			private double _CompareVal;

			/// <summary>
			/// The compare value is held as a plain double. The test value goes into the base
			/// TestValue and is read back through TestDoubleValue, so it must be a boxed double.
			/// </summary>
			public SwmmGenericLessThanArgs(string sourceField, int elementID, int elementType, object testValue, string compareField, double compareVal)
				: base(sourceField, elementID, elementType, testValue)
			{
				_CompareField = compareField;
				_CompareVal = compareVal;
			}

			public double TestDoubleValue
			{
				get { return (double)this.TestValue; }
			}

			public string CompareField
			{
				get { return _CompareField; }
			}

			public double CompareValue
			{
				get { return _CompareVal; }
			}

		}
		#endregion

	}
	#endregion

	#region SwmmInvalidFractionValueValidator

	public class SwmmInvalidFractionValueValidator : Validator
	{
		public SwmmInvalidFractionValueValidator() : base(MessageKeys.InvalidVolumeFractionValue, NotificationLevel.Error, true) { }

		protected override bool IsValidImpl()
		{
			double testValue = (double)this.ValidatorArgs.TestValue;

			// Inclusive range 0 to 1, so 0 and 1 both pass and 1.2 fails.
			return testValue >= 0 && testValue <= 1;
		}

		protected override IUserNotification GetNotification()
		{
			return NewUserNotificationWithSingleParameter(ValidatorArgs.ElementType, ValidatorArgs.ElementID,
				ValidatorArgs.SourceField);
		}
	}
	#endregion

	#region SwmmInvalidHorton

	public class SwmmInvalidHorton : Validator
	{
		public SwmmInvalidHorton() : base(MessageKeys.HortonDryTimeMustBeLargerThanRecoveryTime, NotificationLevel.Error) { }

		protected override bool IsValidImpl()
		{
			// TestValue must be a Pair whose First holds the recovery time and whose Second holds
			// the dry time, both as boxed doubles.
			Pair timeSpans = (Pair)this.ValidatorArgs.TestValue;
			double recoveryTime = (double)timeSpans.First;
			double dryTime = (double)timeSpans.Second;

			// Strict comparison: equal times fail, so the dry time must be larger.
			return recoveryTime < dryTime;
		}

		protected override IUserNotification GetNotification()
		{
			return NewUserNotificationWithNoParameters(ValidatorArgs.ElementType, ValidatorArgs.ElementID);
		}
	}
	#endregion

	#region SwmmLinkHasStopStructure

	public class SwmmLinkHasStopStructure : Validator
	{
		public SwmmLinkHasStopStructure() : base(MessageKeys.StopStructureTargetLinksNotUsed, NotificationLevel.Error) { }

		protected override bool IsValidImpl()
		{
			// Passes when the flag is false. A true flag, carried as a boxed bool, fails.
			return !(bool)this.ValidatorArgs.TestValue;
		}

		protected override IUserNotification GetNotification()
		{
			return NewUserNotificationWithNoParameters(ValidatorArgs.ElementType, ValidatorArgs.ElementID);
		}
	}
	#endregion

	#region SwmmValidatePressureFrictionMethod
	public class SwmmValidatePressureFrictionMethod : Validator
	{
		public SwmmValidatePressureFrictionMethod() : base(MessageKeys.BarnesFrictionMethodNotValid, NotificationLevel.Error) { }

		protected override bool IsValidImpl()
		{
			// Every pressure friction method passes except Barnes friction.
			return (CivilStormDynamicEngine_PressureFrictionMethodEnum)this.ValidatorArgs.TestValue !=
			CivilStormDynamicEngine_PressureFrictionMethodEnum.CivilStormDynamicEngine_PressureFrictionMethodEnum_BarnesFriction;
		}

		protected override IUserNotification GetNotification()
		{
			return NewUserNotificationWithNoParameters(ValidatorArgs.ElementType, ValidatorArgs.ElementID);
		}
	}
	#endregion

	#region SwmmInvalidRoughnessMethods

	public class SwmmInvalidRoughnessMethods : Validator
	{
		public SwmmInvalidRoughnessMethods() : base(MessageKeys.InvalidRoughnessMethod, NotificationLevel.Error) { }

		protected override bool IsValidImpl()
		{
			RoughnessTypeEnum roughnessMethod = (RoughnessTypeEnum)this.ValidatorArgs.TestValue;

			// Only Manning, Darcy-Weisbach and Hazen-Williams are accepted. Any other roughness
			// type fails.
			if (roughnessMethod == RoughnessTypeEnum.Manning || roughnessMethod == RoughnessTypeEnum.DarcyWeisbach
				|| roughnessMethod == RoughnessTypeEnum.HazenWilliams)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		protected override IUserNotification GetNotification()
		{
			return NewUserNotificationWithNoParameters(ValidatorArgs.ElementType, ValidatorArgs.ElementID);
		}
	}
	#endregion

	#region ThroatAngleValidator
	
	public class ThroatAngleValidator : Validator
	{
		public ThroatAngleValidator() : base(MessageKeys.ThroatAngleMustBeValid, NotificationLevel.Error) {}

		protected override bool IsValidImpl()
		{
			double throatAngle = (double)this.ValidatorArgs.TestValue;
			// Inclusive range: 0 and 90 degrees pass, 90.5 fails. TestValue must be a boxed
			// double.
			return throatAngle >= 0 && throatAngle <= 90;
		}
		
		protected override IUserNotification GetNotification()
		{
			return NewUserNotificationWithNoParameters(ValidatorArgs.ElementType, ValidatorArgs.ElementID);			
		}
	}
	#endregion

	#region SurfaceStorageTypeValidator

	public class SurfaceStorageTypeValidator : Validator
	{
		public SurfaceStorageTypeValidator() : base(MessageKeys.InvalidToChangeSurfaceStorageInlet, NotificationLevel.Error) { }

		protected override bool IsValidImpl()
		{
			SurfaceStorageTypeEnum surfStorageType = (SurfaceStorageTypeEnum)this.ValidatorArgs.TestValue;
			// Only Inlet and NotInlet pass. Any other surface storage value fails.
			return surfStorageType == SurfaceStorageTypeEnum.Inlet || surfStorageType == SurfaceStorageTypeEnum.NotInlet;
		}

		protected override IUserNotification GetNotification()
		{
			return NewUserNotificationWithNoParameters(ValidatorArgs.ElementType, ValidatorArgs.ElementID);
		}
	}
	#endregion

	#region DepressedGutterValidatior

	public class DepressedGutterValidatior : Validator
	{
		public DepressedGutterValidatior() : base(MessageKeys.CrossSlopeDepressedExceptionMessage, NotificationLevel.Error) { }

		protected override bool IsValidImpl()
		{
			// Equal slopes pass. For example, a road cross slope of 0.02 with a gutter cross slope
			// of 0.02 passes, but with 0.015 it fails.
			return DepressedGutterArgs.GutterCrossSlope >= DepressedGutterArgs.RoadCrossSlope;
		}

		protected override IUserNotification GetNotification()
		{
			return NewUserNotificationWithNoParameters(ValidatorArgs.ElementType, ValidatorArgs.ElementID);
		}

		private DepressedGutterValidatior.DepressedGutterValidatorArgs DepressedGutterArgs
		{
		 get {return (DepressedGutterValidatorArgs)this.ValidatorArgs;}
		}
		
		protected override Type ValidArgsType
		{
			get { return typeof(DepressedGutterValidatorArgs); }
		}


		#region DepressedGutterValidatorArgs

		public class DepressedGutterValidatorArgs : ValidatorArgs
		{
			private double _GutterCrossSlope;

			/// <summary>
			/// The road cross slope is stored as the base TestValue and the gutter cross slope in
			/// its own field. The argument order is road first, gutter second, unlike the order in
			/// which they are compared.
			/// </summary>
			public DepressedGutterValidatorArgs(int elementID, int elementType, double roadCrossSlope, double gutterCrossSlope)
				: base(string.Empty, elementID, elementType, roadCrossSlope)
			{
				_GutterCrossSlope = gutterCrossSlope;
			}

			public double RoadCrossSlope
			{
				get { return (double)this.TestValue; }
			}

			public double GutterCrossSlope
			{
				get { return _GutterCrossSlope; }
			}
		}
		#endregion
	}
	#endregion

	#region PondSeepageMethodValidator

	public class PondSeepageMethodValidator: Validator
	{
		public PondSeepageMethodValidator() : base(MessageKeys.UnsupportedPondMethodInSWMM, NotificationLevel.Error) {}
		
		protected override bool IsValidImpl()
		{
			// Always fails, so being run on an element is enough to produce the notification.
			return false;
		}
		
		protected override IUserNotification GetNotification()
		{
			return NewUserNotificationWithNoParameters(ValidatorArgs.ElementType, ValidatorArgs.ElementID);
		}


	}
	#endregion

	#region GutterStartNodeTypeValidator

	public class GutterStartNodeTypeValidator : Validator
	{
		public GutterStartNodeTypeValidator() : base (MessageKeys.MustUseSwmmDomainInletHGLocation, NotificationLevel.Error) {}

		protected override bool IsValidImpl()
		{
			DomainElementType elementType = (DomainElementType)this.ValidatorArgs.TestValue;

			// Only CatchBasinElementManager is accepted as a start node. TestValue must be a boxed
			// DomainElementType.
			return elementType == DomainElementType.CatchBasinElementManager;
		}

		protected override IUserNotification GetNotification()
		{
			return NewUserNotificationWithNoParameters(ValidatorArgs.ElementType, ValidatorArgs.ElementID);
		}
	}
	#endregion

	#region GutterStopNodeTypeValidator

	public class GutterStopNodeTypeValidator : Validator
	{
		public GutterStopNodeTypeValidator() : base(MessageKeys.MustUseSwmmDomainOutfallOrInletHGLocation, NotificationLevel.Error) {}

		protected override bool IsValidImpl()
		{
			DomainElementType elementType = (DomainElementType)this.ValidatorArgs.TestValue;
			
			// A stop node may be a catch basin or an outfall. Every other element type fails.
			return (elementType == DomainElementType.CatchBasinElementManager || elementType == DomainElementType.OutfallElementManager);
		}

		protected override IUserNotification GetNotification()
		{
			return NewUserNotificationWithNoParameters(ValidatorArgs.ElementType, ValidatorArgs.ElementID);
		}
	}
	#endregion

	#region ChannelStartStopNodeTypeValidator

	public class ChannelStartStopNodeTypeValidator : Validator
	{
		public ChannelStartStopNodeTypeValidator() : base(MessageKeys.MustHaveConstantDownstreamFlow, NotificationLevel.Error) {}
		
		protected override bool IsValidImpl()
		{
			// The result is the boxed bool itself: true passes and false fails.
			return (bool)this.ValidatorArgs.TestValue;
		}

		protected override IUserNotification GetNotification()
		{
			return NewUserNotificationWithNoParameters(ValidatorArgs.ElementType, ValidatorArgs.ElementID);
		}
	}
	#endregion

	#region TrapezoidalChannelAreaTooSmall

	public class TrapezoidalChannelAreaTooSmall : Validator
	{
		public TrapezoidalChannelAreaTooSmall() : base(MessageKeys.TrapezoidalCases16, NotificationLevel.Error, false) {}
	
		protected override bool IsValidImpl()
		{
			TrapezoidalChannelAreaTooSmall.TrapezoidalChannelAreaToSmallArgs args = (TrapezoidalChannelAreaTooSmall.TrapezoidalChannelAreaToSmallArgs)this.ValidatorArgs;
			
			// Fails only when all three values are below their thresholds at once. For example, a
			// bottom width of 0.001 with both slopes at 0.0005 fails, while the same width with a
			// left slope of 0.5 passes.
			return !(args.BottomWidth < .002 && args.LeftSideSlope < .001 && args.RightSideSlope < .001);
		}

		protected override IUserNotification GetNotification()
		{
			return NewUserNotificationWithNoParameters(ValidatorArgs.ElementType, ValidatorArgs.ElementID);
		}

		protected override Type ValidArgsType
		{
			get { return typeof(TrapezoidalChannelAreaTooSmall.TrapezoidalChannelAreaToSmallArgs); }
		}

		#region TrapezoidalChannelAreaToSmallArgs

		public class TrapezoidalChannelAreaToSmallArgs : ValidatorArgs
		{
			private double _RightSideSlope;
			private double _LeftSideSlope;
			private double _BottomWidth;

			/// <summary>
			/// The base TestValue is null, and the three geometry values live only in this class's
			/// fields, so IsValidImpl reads them through the properties and never through
			/// TestValue.
			/// </summary>
			public TrapezoidalChannelAreaToSmallArgs(int elementID, int elementType, double rightSideSlope, double leftSideSlope, double bottomWidth)
				: base(string.Empty, elementID, elementType, null)
			{
				_RightSideSlope = rightSideSlope;
				_LeftSideSlope = leftSideSlope;
				_BottomWidth = bottomWidth;
			}
			
			public double RightSideSlope
			{
				get { return _RightSideSlope; }
			}
			public double LeftSideSlope
			{
				get { return _LeftSideSlope; }
			}
			public double BottomWidth
			{
				get { return _BottomWidth; }
			}
		}

		#endregion //end TrapezoidalChannelAreaToSmallArgs
	}
	#endregion  //end TrapezoidalChannelAreaTooSmall
}
