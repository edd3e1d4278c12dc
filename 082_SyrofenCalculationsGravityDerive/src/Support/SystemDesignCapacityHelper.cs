/*
 * Finds the design percent full allowed for a given rise from system-level design alternative
 * fields. The constraint type field selects either one stored percentage or a rise-versus-percent
 * table. For the table, the rows are copied into _Rises and _PercentFulls on every call and then
 * searched as steps. The array constructor fills those arrays directly and leaves the fields
 * unset, so with it only GetPercentFullFromCurve(double) can be used.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.GravityDerived.Support
{
	public class SystemDesignCapacityHelper
	{
		#region Fields (5)

		private IField _SystemIsPartFullDesignField;
		private IField _SystemPercentFullConstraintTypeField;
		private IField _SystemRisePercentTableCountField;
		private IField _SystemRisePercentTableField;
		private IField _SystemPercentFullField;

		private IDomainDataSet _DataSet;

		private double[] _Rises;
		private double[] _PercentFulls;

		#endregion Fields 

		#region Constants (2) 

		/// <summary>
		/// These are compared against the value stored in the constraint type field.
		/// </summary>
		private const int TABLE = 1;
		private const int SIMPLE = 0;

		#endregion Constants 

		#region Constructors (2) 

		public SystemDesignCapacityHelper(IDomainDataSet dataSet)
		{
			_DataSet = dataSet;
			InitializeFields();
		}

		public SystemDesignCapacityHelper(double[] rises, double[] percentFulls)
		{
			_Rises = rises;
			_PercentFulls = percentFulls;
		}

		#endregion Constructors 

		#region Methods (5) 

		// Public Methods (1) 

		public double GetPercentFullForRise(double rise, int designAlternativeID)
		{
			int percentFullConstraintType = (int)_SystemPercentFullConstraintTypeField.GetValue(designAlternativeID);

			switch (percentFullConstraintType)
			{
				case SIMPLE:
					return (double)_SystemPercentFullField.GetValue(designAlternativeID);
				case TABLE:
					return GetPercentFullFromCurve(rise, designAlternativeID);
				default:
					return 100.0; //should never get here, if we do then how can we proceed.
			}
		}

		// Private Methods (4) 

		private double GetPercentFullFromCurve(double riseInFeet, int designAlternativeID)
		{
			int pointCount = InitializeCurvesReturningCurveCount(designAlternativeID);
			// An empty table gives 100 percent instead of searching empty arrays.
			if (pointCount == 0)
				return 100.0;

			return GetPercentFullFromCurve(riseInFeet);
		}

		/// <summary>
		/// A step lookup without interpolation that relies on rises being ascending. A rise in
		/// [rise i-1, rise i) gets percent i-1; below the first rise it gets the first percent, and
		/// at or above the last rise it gets the last. Example: rises 0, 1, 2 with 50, 60, 70 give
		/// 60 for 1.5, 50 for -1 and 70 for 2.
		/// </summary>
		public double GetPercentFullFromCurve(double riseInFeet)
		{
			// A single point applies to every rise.
			if (_Rises.Length == 1)
			{
				return _PercentFulls[0];
			}

			double leftRise = _Rises[0];
			double rightRise;

			if (riseInFeet < leftRise)
			{
				return _PercentFulls[0];
			}

			for (int i = 1; i < _Rises.Length; i++)
			{
				leftRise = _Rises[i - 1];
				rightRise = _Rises[i];

				if (riseInFeet >= leftRise && riseInFeet < rightRise)
				{
					// [0] == 0,1
					// [1] == 1,2
					// [2] == 2,3
					return (_PercentFulls[i - 1]);
				}
			}

			// It is above value in the table
			return _PercentFulls[_PercentFulls.Length - 1];
		}

		private int InitializeCurvesReturningCurveCount(int designAlternativeID)
		{
			// When the count is zero the arrays are left as they were.
			int numPoints = (int)_SystemRisePercentTableCountField.GetValue(designAlternativeID);
			if (numPoints != 0)
			{
				ICollectionFieldListManager cflManager = (ICollectionFieldListManager)_SystemRisePercentTableField.GetValue(designAlternativeID);
				IField percentFullField = cflManager.Field("SystemPercentFullVersusRiseTable_PercentFull");
				IField riseField = cflManager.Field("SystemPercentFullVersusRiseTable_Rise");

				_Rises = new double[numPoints];
				_PercentFulls = new double[numPoints];

				for (int i = 0; i < numPoints; i++)
				{
					// The loop index is passed as the row ID of each table row.
					_Rises[i] = (double)(riseField.GetValue(i));
					_PercentFulls[i] = (double)(percentFullField.GetValue(i));
				}
			}
			return numPoints;
		}

		private void InitializeFields()
		{
			_SystemIsPartFullDesignField = GetField("Design_SystemIsPartFullDesign");

			_SystemPercentFullField = GetField("Design_SystemPercentageFull");
         ((IUnitizedField)_SystemPercentFullField).WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;

			_SystemPercentFullConstraintTypeField = GetField("SystemPercentFullConstraintType");

			_SystemRisePercentTableField = GetField("SystemPercentFullVersusRiseTable");

			_SystemRisePercentTableCountField = GetField("SystemPercentFullVersusRiseTableCount");
		}

		private IField GetField(string field)
		{
			// All fields here are system record fields read against design alternatives.
			return _DataSet.FieldManager.SystemRecordField(field, (int)AlternativeType.DesignAlternative);
		}

		#endregion Methods 
	}
}
