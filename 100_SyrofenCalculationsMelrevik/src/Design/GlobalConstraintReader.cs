/*
 * Builds the GVF design solver's GlobalConstraint from the "Design" system record, in three
 * passes: conduit, then inlet (only when the reader was built with hasInlets), then node. Each
 * pass reads a value, stores it on the constraint object, and checks its range. Range problems
 * become user notifications through one validation helper that is created on first use and reused
 * for the reader's lifetime. Most range checks run only for the Hydraflow calculation type.
 * Conduit velocity, cover and slope limits come either as simple min/max values or as rise-indexed
 * tables, and each table is turned into aligned lists of (rise, value) points.
 */
using System;
using System.Collections.Generic;
using Syrofen.Calculations.Melrevik.Validation;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Units;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain;

namespace Syrofen.Calculations.Melrevik.Design
{
	/// <summary>
	/// Responsible for mapping input into the global constraint data structure that the GVF design solver expects.
	/// </summary>
	public class GlobalConstraintReader : MelrevikElementDataReaderBase
	{
		#region Fields

		/// <summary>
		/// Cached validation helper behind the GlobalConstraintValidation property; it stays null
		/// until the first notification is needed, and every later check reuses the same instance.
		/// </summary>
		private Syrofen.Calculations.Melrevik.Validation.ElementValidationBase m_validation = null;

		/// <summary>
		/// Fixed at construction; it decides whether ReadGlobalConstraint runs the inlet pass at
		/// all.
		/// </summary>
		private bool m_boolHasInlets;

		#endregion Fields

		#region Constructors


		/// <summary>
		/// Only stores the inlet flag; the engine reader and input are passed to the base class,
		/// which exposes them as EngineDataReader and EngineInput.
		/// </summary>
		public GlobalConstraintReader(MelrevikEngineDataReader engineDataReader, Syrofen.Calculations.Support.INumericalEngineInput engineInput, bool hasInlets)
			: base(engineDataReader, engineInput)
		{
			m_boolHasInlets = hasInlets;
		}

		#endregion Constructors


		#region Metohds

		/// <summary>
		/// Returns a new constraint object on each call, so repeated calls also repeat their
		/// notifications. When isValidating is passed on, notifications go into the same validation
		/// list for every section. Without inlets, the inlet section is left as the new object
		/// holds it.
		/// </summary>
		public Syrofen.Calculations.GVFSolver.Design.GlobalConstraint ReadGlobalConstraint(bool isValidating)
		{
			Syrofen.Calculations.GVFSolver.Design.GlobalConstraint ret = new Syrofen.Calculations.GVFSolver.Design.GlobalConstraint();

			ReadConduitGlobalConstraint(ret, isValidating);
			if (HasInlets)
			{
				ReadInletGlobalConstraint(ret, isValidating);
			}
			ReadNodeGlobalConstraint(ret, isValidating);

			return ret;
		}

		/// <summary>
		/// Drop-structure settings and pipe matching are copied without any checks. Only the
		/// matchline offset is range-checked.
		/// </summary>
		private void ReadNodeGlobalConstraint(Syrofen.Calculations.GVFSolver.Design.GlobalConstraint globalCons, bool isValidating)
		{
			globalCons.NodeGlobalConstraint.AllowDropStructure = (bool)EngineInput.GetSystemRecordValue("Design", "Design_SystemAllowDropStructure");
			globalCons.NodeGlobalConstraint.UseDropStructureToMinimizeCover = (bool)EngineInput.GetSystemRecordValue("Design", "Design_SystemUseDropStructureToMinimizeCover");
			globalCons.NodeGlobalConstraint.MinimumDropDepth = (double)EngineInput.GetSystemRecordValue("Design", "Design_SystemMinimumDropDepth");

			// The offset is read with the Feet unit index, so MatchlineOffset is stored in feet.
			double matchlineOffset = (double)EngineInput.GetSystemRecordValue("Design", "Design_SystemMatchlineOffset", UnitConversionManager.UnitIndex.Feet);

			// A negative offset is clamped to zero only for Hydraflow, and a warning is raised.
			// For example, -0.5 becomes 0.0. Other calculation types store the negative value
			// unchanged.
			if (matchlineOffset < 0.0 && 
				EngineDataReader.GvfCalculationType == GVFCalculationType.Hydraflow)
			{
				string name = TextManager.Current["DefaultDesignConstraints"] + " " + TextManager.Current["MatchingOffset"];
				GlobalConstraintValidation.CreateValueNegativeNotification(NotificationLevel.Warning, -1, name, isValidating);
				matchlineOffset = 0.0;
			}
			globalCons.NodeGlobalConstraint.MatchlineOffset = matchlineOffset;

			// This is an unboxing cast, so it throws InvalidCastException if the record holds a
			// boxed value of another type. The same holds for every bool, double and int cast in
			// this class.
			globalCons.NodeGlobalConstraint.PipeMatchType = (Syrofen.Calculations.GVFSolver.Design.ConduitMatchingType)EngineInput.GetSystemRecordValue(
			"Design",
			"SystemPipeMatching");
		}

		/// <summary>
		/// Spread and depth in sag are stored before they are checked, so an invalid value still
		/// reaches the solver alongside the error notification.
		/// </summary>
		private void ReadInletGlobalConstraint(Syrofen.Calculations.GVFSolver.Design.GlobalConstraint globalCons, bool isValidating)
		{
			double maxSpreadInSag = (double)EngineInput.GetSystemRecordValue("Design", "Design_SystemMaximumSpreadInSag", UnitConversionManager.UnitIndex.Feet);
			globalCons.InletGlobalConstraint.MaxSpreadInSag = maxSpreadInSag;
			// The test is below SMALLVALUE rather than below 0, so a zero spread counts as invalid
			// and is reported as zero-or-negative.
			if (maxSpreadInSag < SMALLVALUE
				&& EngineDataReader.GvfCalculationType == GVFCalculationType.Hydraflow)
			{
				string name = TextManager.Current["DefaultDesignConstraints"] + " " + TextManager.Current["MaximumSpreadInSag"];
				GlobalConstraintValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, -1, name, isValidating);
			}

			double maxDepthInSag = (double)EngineInput.GetSystemRecordValue("Design", "Design_SystemMaximumDepthInSag", UnitConversionManager.UnitIndex.Feet);
			globalCons.InletGlobalConstraint.MaxDepthInSag = maxDepthInSag;
			if (maxDepthInSag < SMALLVALUE
				&& EngineDataReader.GvfCalculationType == GVFCalculationType.Hydraflow)
			{
				string name = TextManager.Current["DefaultDesignConstraints"] + " " + TextManager.Current["MaximumDepthInSag"];
				GlobalConstraintValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, -1, name, isValidating);
			}

			// Efficiency is treated as a percentage and must lie in (0, 100]. For example, 120
			// triggers the second check with arguments (name, 100), and 0 triggers the first.
			double minEfficiencyOnGrade = (double)EngineInput.GetSystemRecordValue("Design", "Design_SystemMinimumEfficiencyOnGrade");
			if (minEfficiencyOnGrade < SMALLVALUE
				&& EngineDataReader.GvfCalculationType == GVFCalculationType.Hydraflow)
			{
				string name = TextManager.Current["DefaultDesignConstraints"] + " " + TextManager.Current["MinumumEfficiencyOnGrade"];
				GlobalConstraintValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, -1, name, isValidating);
			}
			if (minEfficiencyOnGrade > 100.0
				&& EngineDataReader.GvfCalculationType == GVFCalculationType.Hydraflow)
			{
				string name = TextManager.Current["DefaultDesignConstraints"] + " " + TextManager.Current["MinumumEfficiencyOnGrade"];
				GlobalConstraintValidation.CreateUserNotification(NotificationLevel.Error, -1, MessageKeys.BothFieldValuesExceedMaximum.ToString(),
					string.Empty, new object[] { name, 100 }, isValidating);
			}

			// The efficiency is stored unclamped, after both checks, whatever they found.
			globalCons.InletGlobalConstraint.MinEfficiencyOnGrade = minEfficiencyOnGrade;
		}

		/// <summary>
		/// Velocity, cover and slope each follow the same shape. A Simple constraint type reads a
		/// min and a max value; any other type reads a rise table. Part-full, barrel, rise-limit
		/// and variable-cover settings are read only for Hydraflow, while the cover measure type is
		/// read for every calculation type.
		/// </summary>
		private void ReadConduitGlobalConstraint(Syrofen.Calculations.GVFSolver.Design.GlobalConstraint globalCons, bool isValidating)
		{
			globalCons.ConduitGlobalConstraint.VelocityConstraintsType = (Syrofen.Calculations.GVFSolver.Design.ConstraintType)EngineInput.GetSystemRecordValue(
				"Design",
				"SystemVelocityConstraintsType");
			// Only the Simple branch sets MinVelocity and MaxVelocity; the table branch sets only
			// the rise lists, so the solver sees one form or the other.
			if (globalCons.ConduitGlobalConstraint.VelocityConstraintsType == Syrofen.Calculations.GVFSolver.Design.ConstraintType.Simple)
			{
				double minVelocity = (double)EngineInput.GetSystemRecordValue("Design", "Design_SystemMinVelocity", UnitConversionManager.UnitIndex.VelocityFeetPerSecond);
				globalCons.ConduitGlobalConstraint.MinVelocity = minVelocity;
				// The bound is -SMALLVALUE, so a tiny negative velocity from rounding passes.
				// Cover and slope below compare against 0.0 exactly.
				if (minVelocity < -SMALLVALUE
					&& EngineDataReader.GvfCalculationType == GVFCalculationType.Hydraflow)
				{
					string name = TextManager.Current["DefaultDesignConstraints"] + " " + TextManager.Current["MinumumVelocity"];
					GlobalConstraintValidation.CreateValueNegativeNotification(NotificationLevel.Error, -1, name, isValidating);
				}

				double maxVelocity = (double)EngineInput.GetSystemRecordValue("Design", "Design_SystemMaxVelocity", UnitConversionManager.UnitIndex.VelocityFeetPerSecond);
				globalCons.ConduitGlobalConstraint.MaxVelocity = maxVelocity;
				// This runs even after a negative minimum was reported. For example, min 12 and
				// max 10 ft/s raises one error that names both fields.
				if (minVelocity > maxVelocity
					&& EngineDataReader.GvfCalculationType == GVFCalculationType.Hydraflow)
				{
					string name_Min = TextManager.Current["DefaultDesignConstraints"] + " " + TextManager.Current["MinumumVelocity"];
					string name_Max = TextManager.Current["DefaultDesignConstraints"] + " " + TextManager.Current["MaximumVelocity"];

					GlobalConstraintValidation.CreateUserNotification(NotificationLevel.Error, -1, MessageKeys.BothFieldValuesExceedMaximum.ToString(),
						string.Empty, new object[] { name_Min, name_Max }, isValidating);
				}
			}
			else
			{
				// Any constraint type other than Simple falls here, including values that are not
				// defined in the enum.
				System.Collections.IList minValueList, maxValueList;
				ReadConduitRiseMinMaxValueLists(
					"SystemVelocityVersusRiseTable",
					"SystemVelocityVersusRiseTable_Rise",
					"SystemVelocityVersusRiseTable_MinimumVelocity",
					"SystemVelocityVersusRiseTable_MaximumVelocity",
					out minValueList, out maxValueList, isValidating);
				globalCons.ConduitGlobalConstraint.RiseMinVelocityList = minValueList;
				globalCons.ConduitGlobalConstraint.RiseMaxVelocityList = maxValueList;
			}

			#region cover

			// Cover limits are handled like velocity. The values are in feet, and a negative
			// minimum or a min above the max is an error under Hydraflow.
			globalCons.ConduitGlobalConstraint.CoverConstraintsType = (Syrofen.Calculations.GVFSolver.Design.ConstraintType)EngineInput.GetSystemRecordValue(
				"Design",
				"SystemCoverConstraintsType");
			if (globalCons.ConduitGlobalConstraint.CoverConstraintsType == Syrofen.Calculations.GVFSolver.Design.ConstraintType.Simple)
			{
				double minCover = (double)EngineInput.GetSystemRecordValue("Design", "Design_SystemMinCover", UnitConversionManager.UnitIndex.Feet);
				globalCons.ConduitGlobalConstraint.MinCover = minCover;
				if (minCover < 0.0
					&& EngineDataReader.GvfCalculationType == GVFCalculationType.Hydraflow)
				{
					string name = TextManager.Current["DefaultDesignConstraints"] + " " + TextManager.Current["MinumumCover"];
					GlobalConstraintValidation.CreateValueNegativeNotification(NotificationLevel.Error, -1, name, isValidating);
				}

				double maxCover = (double)EngineInput.GetSystemRecordValue("Design", "Design_SystemMaxCover", UnitConversionManager.UnitIndex.Feet);
				globalCons.ConduitGlobalConstraint.MaxCover = maxCover;
				if (minCover > maxCover
					&& EngineDataReader.GvfCalculationType == GVFCalculationType.Hydraflow)
				{
					string name_Min = TextManager.Current["DefaultDesignConstraints"] + " " + TextManager.Current["MinumumCover"];
					string name_Max = TextManager.Current["DefaultDesignConstraints"] + " " + TextManager.Current["MaximumCover"];

					GlobalConstraintValidation.CreateUserNotification(NotificationLevel.Error, -1, MessageKeys.BothFieldValuesExceedMaximum.ToString(),
						string.Empty, new object[] { name_Min, name_Max }, isValidating);
				}
			}
			else
			{
				System.Collections.IList minValueList, maxValueList;
				ReadConduitRiseMinMaxValueLists(
					"SystemCoverVersusRiseTable",
					"SystemCoverVersusRiseTable_Rise",
					"SystemCoverVersusRiseTable_MinimumCover",
					"SystemCoverVersusRiseTable_MaximumCover",
					out minValueList, out maxValueList, isValidating);
				globalCons.ConduitGlobalConstraint.RiseMinCoverList = minValueList;
				globalCons.ConduitGlobalConstraint.RiseMaxCoverList = maxValueList;
			}

			#endregion cover

			#region slope

			// Slope limits are read with the FootPerFoot unit index, so the min/max and the table
			// values are ratios, not percentages.
			globalCons.ConduitGlobalConstraint.SlopeConstraintsType = (Syrofen.Calculations.GVFSolver.Design.ConstraintType)EngineInput.GetSystemRecordValue(
				"Design",
				"SystemSlopeConstraintType");
			if (globalCons.ConduitGlobalConstraint.SlopeConstraintsType == Syrofen.Calculations.GVFSolver.Design.ConstraintType.Simple)
			{
				double minSlope = (double)EngineInput.GetSystemRecordValue("Design", "Design_SystemMinSlope", UnitConversionManager.UnitIndex.FootPerFoot);
				globalCons.ConduitGlobalConstraint.MinSlope = minSlope;
				if (minSlope < 0.0
					&& EngineDataReader.GvfCalculationType == GVFCalculationType.Hydraflow)
				{
					string name = TextManager.Current["DefaultDesignConstraints"] + " " + TextManager.Current["MinumumSlope"];
					GlobalConstraintValidation.CreateValueNegativeNotification(NotificationLevel.Error, -1, name, isValidating);
				}

				double maxSlope = (double)EngineInput.GetSystemRecordValue("Design", "Design_SystemMaxSlope", UnitConversionManager.UnitIndex.FootPerFoot);
				globalCons.ConduitGlobalConstraint.MaxSlope = maxSlope;
				if (minSlope > maxSlope
					&& EngineDataReader.GvfCalculationType == GVFCalculationType.Hydraflow)
				{
					string name_Min = TextManager.Current["DefaultDesignConstraints"] + " " + TextManager.Current["MinumumSlope"];
					string name_Max = TextManager.Current["DefaultDesignConstraints"] + " " + TextManager.Current["MaximumSlope"];

					GlobalConstraintValidation.CreateUserNotification(NotificationLevel.Error, -1, MessageKeys.BothFieldValuesExceedMaximum.ToString(),
						string.Empty, new object[] { name_Min, name_Max }, isValidating);
				}
			}
			else
			{
				System.Collections.IList minValueList, maxValueList;
				ReadConduitRiseMinMaxValueLists(
					"SystemSlopeVersusRiseTable",
					"SystemSlopeVersusRiseTable_Rise",
					"SystemSlopeVersusRiseTable_MinimumSlope",
					"SystemSlopeVersusRiseTable_MaximumSlope",
					out minValueList, out maxValueList, isValidating);
				globalCons.ConduitGlobalConstraint.RiseMinSlopeList = minValueList;
				globalCons.ConduitGlobalConstraint.RiseMaxSlopeList = maxValueList;
			}

			#endregion slope

			// For other calculation types, none of these properties are assigned, and they keep
			// whatever the new GlobalConstraint holds.
			if (EngineDataReader.GvfCalculationType == GVFCalculationType.Hydraflow)
			{
				bool isPartFullDesign = (bool)EngineInput.GetSystemRecordValue(
					"Design",
					"Design_SystemIsPartFullDesign");
				globalCons.ConduitGlobalConstraint.IsPartFullDesign = isPartFullDesign;

				globalCons.ConduitGlobalConstraint.PercentFullConstraintType = (Syrofen.Calculations.GVFSolver.Design.ConstraintType)EngineInput.GetSystemRecordValue(
					"Design",
					"SystemPercentFullConstraintType");
				// A Simple type reads one percentage; any other type reads a rise-to-percent-full
				// table instead.
				if (globalCons.ConduitGlobalConstraint.PercentFullConstraintType == Syrofen.Calculations.GVFSolver.Design.ConstraintType.Simple)
				{
					// Percentage full and Duplicate Ranges in Binding
					double percentageFull = (double)EngineInput.GetSystemRecordValue("Design", "Design_SystemPercentageFull");
					// The percentage must lie in (0, 100]. It is stored before the checks and is
					// not clamped.
					globalCons.ConduitGlobalConstraint.PercentageFull = percentageFull;
					if (percentageFull < SMALLVALUE
						&& EngineDataReader.GvfCalculationType == GVFCalculationType.Hydraflow)
					{
						string name = TextManager.Current["DefaultDesignConstraints"] + " " + TextManager.Current["PercentageFull"];
						GlobalConstraintValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, -1, name, isValidating);
					}
					// For example, 105 raises an error with arguments (name, 100), while exactly
					// 100 passes.
					if (percentageFull > 100.0
						&& EngineDataReader.GvfCalculationType == GVFCalculationType.Hydraflow)
					{
						string name = TextManager.Current["DefaultDesignConstraints"] + " " + TextManager.Current["PercentageFull"];
						GlobalConstraintValidation.CreateUserNotification(NotificationLevel.Error, -1, MessageKeys.BothFieldValuesExceedMaximum.ToString(),
							string.Empty, new object[] { name, 100 }, isValidating);
					}
				}
				else
				{
					ReadConduitRisePercentFullLists(globalCons, isValidating);
				}

				globalCons.ConduitGlobalConstraint.AllowMultipleBarrels = (bool)EngineInput.GetSystemRecordValue("Design", "Design_SystemAllowMultipleBarrels");
				// The barrel count is stored even when it is below 1. A value of 0 gives a
				// zero-or-negative error.
				int numOfBarrel = (int)EngineInput.GetSystemRecordValue("Design", "Design_SystemMaxBarrels");
				globalCons.ConduitGlobalConstraint.MaxNumOfBarrels = numOfBarrel;
				// The allow-multiple-barrels flag does not affect this check, so a barrel count
				// below 1 is reported even when multiple barrels are off.
				if (numOfBarrel < 1
					&& EngineDataReader.GvfCalculationType == GVFCalculationType.Hydraflow)
				{
					string name = TextManager.Current["DefaultDesignConstraints"] + " " + TextManager.Current["MaxNumOfBarrels"];
					GlobalConstraintValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, -1, name, isValidating);
				}

				bool isLimitSectionRise = (bool)EngineInput.GetSystemRecordValue("Design", "Design_SystemLimitSectionSize");
				globalCons.ConduitGlobalConstraint.LimitSectionRise = isLimitSectionRise;
				double maxSectionRise = (double)EngineInput.GetSystemRecordValue("Design", "Design_SystemMaxRise", UnitConversionManager.UnitIndex.Feet);
				globalCons.ConduitGlobalConstraint.MaxSectionRise = maxSectionRise;
				// The maximum rise is stored whatever the flag says, but it is validated only when
				// rise limiting is switched on.
				if (isLimitSectionRise == true && maxSectionRise < SMALLVALUE
					&& EngineDataReader.GvfCalculationType == GVFCalculationType.Hydraflow)
				{
					string name = TextManager.Current["DefaultDesignConstraints"] + " " + TextManager.Current["MaximumRise"];
					GlobalConstraintValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, -1, name, isValidating);
				}

				bool isVariantCover = (bool)EngineInput.GetSystemRecordValue(
					"Design",
					"Design_SystemUseVariableCover");

				globalCons.ConduitGlobalConstraint.UseVariantCover = isVariantCover;
			}
			// This is outside the Hydraflow block, so every calculation type sets the cover
			// measure type.
			Syrofen.Calculations.GVFSolver.Design.MeasureCoverType measureCoverType = (Syrofen.Calculations.GVFSolver.Design.MeasureCoverType)EngineInput.GetSystemRecordValue(
				"Design",
				"SystemMeasureCoverType");

			globalCons.ConduitGlobalConstraint.MeasureCoverType = measureCoverType;
		}

		#region ReadConduitRiseMinMaxValueLists()

		/// <summary>
		/// Reads a three-column rise table into two index-aligned point lists. minValueList[i] is
		/// (rise_i, min_i) and maxValueList[i] is (rise_i, max_i), both of length Count. The same
		/// body serves velocity, cover and slope, and listTableManagerName selects the units and
		/// display names.
		/// </summary>
		private void ReadConduitRiseMinMaxValueLists(string listTableManagerName, string riseFieldName, string minFieldName, string maxFieldName,
			out System.Collections.IList minValueList, out System.Collections.IList maxValueList, bool isValidating)
		{

			// Despite the variable names, the table may hold velocity, cover or slope, depending
			// on listTableManagerName.
			Syrofen.Domain.ICollectionFieldListManager velVsRiseListMng = (ICollectionFieldListManager)EngineInput.GetSystemRecordValue("Design", listTableManagerName);
			Syrofen.Support.Support.IField velVsRiseField_Rise = velVsRiseListMng.Field(riseFieldName);
			Syrofen.Support.Support.IField velVsRiseField_Min = velVsRiseListMng.Field(minFieldName);
			Syrofen.Support.Support.IField velVsRiseField_Max = velVsRiseListMng.Field(maxFieldName);
			int rowCount = velVsRiseListMng.Count;

			// set unit
			((IUnitizedField)velVsRiseField_Rise).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			// Working units are set on the fields before GetValues is called below, so the values
			// fetched follow these units. An unrecognised table name leaves the min/max field
			// units as they were.
			switch (listTableManagerName)
			{
				case "SystemVelocityVersusRiseTable":
					((IUnitizedField)velVsRiseField_Min).WorkingUnitIndex = UnitConversionManager.UnitIndex.VelocityFeetPerSecond;
					((IUnitizedField)velVsRiseField_Max).WorkingUnitIndex = UnitConversionManager.UnitIndex.VelocityFeetPerSecond;
					break;
				case "SystemCoverVersusRiseTable":
					((IUnitizedField)velVsRiseField_Min).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					((IUnitizedField)velVsRiseField_Max).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					break;
				case "SystemSlopeVersusRiseTable":
					((IUnitizedField)velVsRiseField_Min).WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
					((IUnitizedField)velVsRiseField_Max).WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
					break;
			}

			// lists
			System.Collections.IDictionary riseValues = velVsRiseField_Rise.GetValues();
			// Each dictionary is looked up below with the zero-based row index as its key, so all
			// three must hold entries 0 to Count-1.
			System.Collections.IDictionary minValues = velVsRiseField_Min.GetValues();
			System.Collections.IDictionary maxValues = velVsRiseField_Max.GetValues();

			// Validations --------
			string tableNameInConstraint = GetConduitDefaultConstraintTableName(listTableManagerName);
				string minFieldNameInConstraint;
				string maxFieldNameInConstraint;
			// For an unrecognised table name, both display names and the table name come back
			// null.
			GetMinMaxFieldNameInConstraintTable(listTableManagerName, out minFieldNameInConstraint, out maxFieldNameInConstraint);

			// A table with fewer than two rows raises only the row-count error. The ascending and
			// positive checks are skipped, but the loop still builds lists of zero or one point.
			if (rowCount < 2)
			{
				GlobalConstraintValidation.ValidateNumberOfItemsInTable(NotificationLevel.Error, -1, tableNameInConstraint, 2, riseValues, isValidating);
			}
			else
			{
				string riseFieldNameInConstraint = TextManager.Current["Rise"];

				// Only rise must be ascending. Min and max values may go in any order along the
				// rows, but each must be positive.
				GlobalConstraintValidation.ValidateDataInAscendingOrder(NotificationLevel.Error, -1, riseFieldNameInConstraint, tableNameInConstraint, riseValues, isValidating);
				GlobalConstraintValidation.ValidateDataPositive(NotificationLevel.Error, -1, riseFieldNameInConstraint, tableNameInConstraint, riseValues, isValidating);
				GlobalConstraintValidation.ValidateDataPositive(NotificationLevel.Error, -1, minFieldNameInConstraint, tableNameInConstraint, minValues, isValidating);
				GlobalConstraintValidation.ValidateDataPositive(NotificationLevel.Error, -1, maxFieldNameInConstraint, tableNameInConstraint, maxValues, isValidating);
			}

			// Validations end ----
			bool hasGivenNotification = false;

			minValueList = new System.Collections.ArrayList();
			maxValueList = new System.Collections.ArrayList();
			// All rows are added, including invalid ones; notifications never remove points.
			for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
			{
				double rise = (double)riseValues[rowIndex];
				double minValue = (double)minValues[rowIndex];
				double maxValue = (double)maxValues[rowIndex];


				if (EngineDataReader.GvfCalculationType == GVFCalculationType.Hydraflow)
				{
					// if user set range, give out a notification
					if (minValue > maxValue && !hasGivenNotification)
					{
						GlobalConstraintValidation.CreateUserNotification(NotificationLevel.Error, -1, MessageKeys.BothFieldValuesExceedMaximum.ToString(),
							string.Empty, new object[] { minFieldNameInConstraint, maxFieldNameInConstraint }, isValidating);
						hasGivenNotification = true;
					}
				}

				// The rise becomes the X coordinate of each point, so both lists share the same X
				// values in row order.
				Syrofen.Support.NumericalMethods.Point minPoint = new Syrofen.Support.NumericalMethods.Point(rise, minValue);
				Syrofen.Support.NumericalMethods.Point maxPoint = new Syrofen.Support.NumericalMethods.Point(rise, maxValue);

				minValueList.Add(minPoint);
				maxValueList.Add(maxPoint);
			}
		}

		/// <summary>
		/// Builds the table's display name by prefixing the shared "DefaultDesignConstraints" text.
		/// It returns null for any table name other than the three handled.
		/// </summary>
		private string GetConduitDefaultConstraintTableName(string listTableManagerName)
		{
			string tableName;
			switch (listTableManagerName)
			{
				case "SystemVelocityVersusRiseTable":
					tableName = TextManager.Current["DefaultDesignConstraints"] + " " + TextManager.Current["RiseMinMaxVelocity"];
					break;
				case "SystemCoverVersusRiseTable":
					tableName = TextManager.Current["DefaultDesignConstraints"] + " " + TextManager.Current["RiseMinMaxCover"];
					break;
				case "SystemSlopeVersusRiseTable":
					tableName = TextManager.Current["DefaultDesignConstraints"] + " " + TextManager.Current["RiseMinMaxSlope"];
					break;
				default:
					tableName = null;
					break;
			}
			return tableName;
		}

		/// <summary>
		/// Returns the localized min/max column names used in notifications, matching the three
		/// table names accepted by ReadConduitRiseMinMaxValueLists.
		/// </summary>
		private void GetMinMaxFieldNameInConstraintTable(string listTableManagerName, out string minFieldName, out string maxFieldName)
		{
			switch (listTableManagerName)
			{
				case "SystemVelocityVersusRiseTable":
					minFieldName = TextManager.Current["MinumumVelocity"];
					maxFieldName = TextManager.Current["MaximumVelocity"];
					break;
				case "SystemCoverVersusRiseTable":
					minFieldName = TextManager.Current["MinumumCover"];
					maxFieldName = TextManager.Current["MaximumCover"];
					break;
				case "SystemSlopeVersusRiseTable":
					minFieldName = TextManager.Current["MinumumSlope"];
					maxFieldName = TextManager.Current["MaximumSlope"];
					break;
				default:
					minFieldName = null;
					maxFieldName = null;
					break;
			}
		}

		#endregion ReadConduitRiseMinMaxValueLists()

		/// <summary>
		/// Builds RisePercentFullList as (rise, percent) points in row order. Unlike the min/max
		/// tables, its checks are not tied to the calculation type here, and rise order gives only
		/// a warning.
		/// </summary>
		private void ReadConduitRisePercentFullLists(Syrofen.Calculations.GVFSolver.Design.GlobalConstraint globalCons, bool isValidating)
		{
			Syrofen.Domain.ICollectionFieldListManager mng = (ICollectionFieldListManager)EngineInput.GetSystemRecordValue("Design", "SystemPercentFullVersusRiseTable");
			Syrofen.Support.Support.IField velVsRiseField_Rise = mng.Field("SystemPercentFullVersusRiseTable_Rise");
			Syrofen.Support.Support.IField velVsRiseField_PercentFull = mng.Field("SystemPercentFullVersusRiseTable_PercentFull");
			int rowCount = mng.Count;

			((IUnitizedField)velVsRiseField_Rise).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

			System.Collections.IDictionary riseValues = velVsRiseField_Rise.GetValues();
			System.Collections.IDictionary percentageFullValues = velVsRiseField_PercentFull.GetValues();

			// The table name has no "DefaultDesignConstraints" prefix, unlike the min/max tables.
			string tableName = TextManager.Current["RisePercentageFull"];
			string riseFieldName = TextManager.Current["Rise"];
			string percentageFullFieldName = TextManager.Current["PercentageFull"];

			// Validations --------
			GlobalConstraintValidation.ValidateDataInAscendingOrder(NotificationLevel.Warning, -1, riseFieldName, tableName, riseValues, isValidating);
			// Rise and percentage values must be positive; the percentage upper bound is checked
			// per row in the loop below.
			GlobalConstraintValidation.ValidateDataPositive(NotificationLevel.Error, -1, riseFieldName, tableName, riseValues, isValidating);
			GlobalConstraintValidation.ValidateDataPositive(NotificationLevel.Error, -1, percentageFullFieldName, tableName, percentageFullValues, isValidating);
			// Validations end ----

			bool hasGivenNotification = false;
			System.Collections.IList percentageFullList = new System.Collections.ArrayList();
			for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
			{
				double rise = (double)riseValues[rowIndex];
				double percentageFull = (double)percentageFullValues[rowIndex];
				// Only the first percentage above 100 is reported, and the value is kept unclamped
				// in the point list. For example, rows 80, 110 and 120 raise one error.
				if (percentageFull > 100.0 && !hasGivenNotification)
				{
					GlobalConstraintValidation.CreateUserNotification(NotificationLevel.Error, -1, MessageKeys.BothFieldValuesExceedMaximum.ToString(),
							string.Empty, new object[] { percentageFullFieldName, 100 }, isValidating);
					hasGivenNotification = true;
				}

				Syrofen.Support.NumericalMethods.Point pct = new Syrofen.Support.NumericalMethods.Point(rise, percentageFull);
				percentageFullList.Add(pct);
			}

			globalCons.ConduitGlobalConstraint.RisePercentFullList = percentageFullList;
		}

		#endregion Methods


		#region Properties

		/// <summary>
		/// Created lazily so the scenario and notification list are taken from the engine at first
		/// use. It passes null as the middle argument and writes into the engine reader's
		/// ValidationUserNotifications.
		/// </summary>
		private Syrofen.Calculations.Melrevik.Validation.ElementValidationBase GlobalConstraintValidation
		{
			get
			{
				if (m_validation == null)
				{
					m_validation = new Syrofen.Calculations.Melrevik.Validation.ElementValidationBase(this.EngineInput.ActiveScenario, null,
						this.EngineDataReader.ValidationUserNotifications);
				}
				return m_validation;
			}
		}

		/// <summary>
		/// Read-only view of the constructor flag that gates the inlet pass.
		/// </summary>
		private bool HasInlets
		{
			get
			{
				return m_boolHasInlets;
			}
		}

		#endregion properties



	}
}
