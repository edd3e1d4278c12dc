/*
 * Checks the time-of-concentration rows of a catchment's Tc list and returns error notifications
 * instead of throwing. The short Validate overload finds the active scenario's Hydrologic
 * alternative and passes it on. The full overload reads the runoff method and the Tc input type.
 * Only for Advanced input does it map the list's fields by name. For each row it uses the row's Tc
 * method to choose which fields to check, their bounds and their message keys, and ValidateFields
 * then turns out-of-range values into notifications.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HandH.Loading.Support.Common.TimeOfConcentration
{
    // The storm-sewer enumeration (139), not 137's root-namespace copy of the same name.
    using RunoffMethodTypeEnum = Syrofen.Domain.StormSewer.RunoffMethodTypeEnum;
    using TcMethodTypeEnum = Syrofen.Domain.StormSewer.TcMethodTypeEnum;
	/// <summary>
	/// The only state is the data set, and every field is read fresh on each call, so one instance
	/// can validate many catchments.
	/// </summary>
	public class TimeOfConcentrationValidater
	{
		#region Private Fields

		private IDomainDataSet m_domainDataSet;
		/// <summary>
		/// MINIMUM is an exclusive lower bound under Between and an inclusive one under
		/// GreaterThanOrEqualTo; CMAXIMUM caps fractions at 1 and CNMAXIMUM caps curve numbers at
		/// 100.
		/// </summary>
		private const double MINIMUM = 0.0;
		private const double CMAXIMUM = 1.0;
		private const double CNMAXIMUM = 100.0;

		#endregion

		#region Constructors

		public TimeOfConcentrationValidater(IDomainDataSet domainDataSet)
		{
			m_domainDataSet = domainDataSet;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Validates against whatever scenario is active in the data set at the time of the call.
		/// </summary>
		public IList<IUserNotification> Validate(int catchmentID, string tcDataListFieldName)
		{
			IScenario scenario = DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
			int alternativeID = scenario.AlternativeID("Hydrologic");

			return Validate(catchmentID, alternativeID, tcDataListFieldName);
		}

		/// <summary>
		/// Returns an empty list when the catchment's Tc input is not Advanced; returns a single
		/// "no data" error when the list is empty.
		/// </summary>
		public IList<IUserNotification> Validate(int catchmentID, int hydrologicAlternativeID, string tcDataListFieldName)
		{
			IList<IUserNotification> notifications = new List<IUserNotification>();

			IField computedTCField = DomainDataSet.FieldManager.AlternativeField("TcComputeType", "Hydrologic", "Catchment", hydrologicAlternativeID);
			bool runoff = false;

			IField runoffField = DomainDataSet.FieldManager.AlternativeField("RunoffMethodType", "Hydrologic", "Catchment", hydrologicAlternativeID);
			RunoffMethodTypeEnum runofffmethod = (RunoffMethodTypeEnum)runoffField.GetValue(catchmentID);
			// runoff ends up false exactly for these four methods; only the Kinematic rows below
			// use it.
			if (runofffmethod == RunoffMethodTypeEnum.UserDefined
				|| runofffmethod == RunoffMethodTypeEnum.Rational
				|| runofffmethod == RunoffMethodTypeEnum.ScsCurveNumber
				|| runofffmethod == RunoffMethodTypeEnum.USGS_Regression)
			{
				runoff = false;
			}
			else
			{
				runoff = true;
			}

			// Rows are checked only when the catchment's Tc comes from its Tc list (Advanced, where
			// 087, 102 and 204 keep the list); otherwise an empty list is returned.
			if ((TCInputTypeEnum)computedTCField.GetValue(catchmentID) == TCInputTypeEnum.Advanced)
			{
				IField collField = DomainDataSet.FieldManager.AlternativeField(tcDataListFieldName, "Hydrologic", "Catchment", hydrologicAlternativeID);
				// The list is per catchment, and its row index is what every GetValue(index) below
				// reads.
				ICollectionFieldListManager tcList = (ICollectionFieldListManager)collField.GetValue(catchmentID);
				// Looked up by field name, so NewFieldMap throws if two supported fields share a
				// name, and each lookup below throws KeyNotFoundException if the list lacks that
				// field.
				IDictionary<string, IField> fieldMap = NewFieldMap(tcList.SupportedFields());
				IField tcMethodField = fieldMap["TcMethodType"];

				if (tcList.Count > 0)
				{
					for (int index = 0; index < tcList.Count; index++)
					{
						// Rebuilt for every row because each row may use a different Tc method; 5
						// is only an initial capacity.
						IDictionary<IField, KeyValuePair<double, double>> validationFieldMap = new Dictionary<Syrofen.Support.Support.IField, KeyValuePair<double, double>>(5);
						IList<string> messageKeys = new List<string>();
						// Every method except UserDefined keeps Between.
						ComparisonOperator compareOperator = ComparisonOperator.Between;
						TcMethodTypeEnum theTcMethod = (TcMethodTypeEnum)tcMethodField.GetValue(index);

						switch (theTcMethod)
						{
							case TcMethodTypeEnum.Chezy:
								{
									// Each pair is (minimum, maximum), and a NaN maximum means no
									// upper bound, so here the value must simply be greater than
									// 0. Keys are matched to fields by position in ValidateFields,
									// so each case must add fields and message keys in the same
									// order and in equal numbers. Adding the same field twice
									// would throw.
									validationFieldMap.Add(fieldMap["TcMethodType_HydraulicLength"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));
									validationFieldMap.Add(fieldMap["TcMethodType_Slope"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));

									messageKeys.Add("HH_TcHydraulicLengthInvalid");
									messageKeys.Add("HH_TcSlopeInvalid");

									break;
								}
							case TcMethodTypeEnum.Bransby:
								{
									validationFieldMap.Add(fieldMap["TcMethodType_HydraulicLength"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));
									validationFieldMap.Add(fieldMap["TcMethodType_ManningsN"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));
									validationFieldMap.Add(fieldMap["TcMethodType_HydraulicRadius"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));
									validationFieldMap.Add(fieldMap["TcMethodType_Slope"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));

									messageKeys.Add("HH_TcHydraulicLengthInvalid");
									messageKeys.Add("HH_TcManningsNInvalid");
									messageKeys.Add("HH_TcHydraulicRadiusInvalid");
									messageKeys.Add("HH_TcSlopeInvalid");

									break;
								}
							case TcMethodTypeEnum.EspeyWinslow:
								{
									validationFieldMap.Add(fieldMap["EspeyWinslowType_ChannelFactor"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));
									validationFieldMap.Add(fieldMap["TcMethodType_HydraulicLength"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));
									validationFieldMap.Add(fieldMap["TcMethodType_Slope"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));
									validationFieldMap.Add(fieldMap["EspeyWinslowType_PercentImpervious"], new KeyValuePair<double, double>(MINIMUM, CMAXIMUM));
									((IUnitizedField)fieldMap["EspeyWinslowType_PercentImpervious"]).WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;

									messageKeys.Add("HH_TcChannelFactorInvalid");
									messageKeys.Add("HH_TcHydraulicLengthInvalid");
									messageKeys.Add("HH_TcSlopeInvalid");
									messageKeys.Add("HH_TcPercentImpervious");

									break;
								}
							case TcMethodTypeEnum.FAA:
								{
									validationFieldMap.Add(fieldMap["FaaType_OverlandQLength"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));
									// Under Between, C = 0 fails, C = 1.0 passes and C = 1.2
									// fails.
									validationFieldMap.Add(fieldMap["FaaType_RationalMethodC"], new KeyValuePair<double, double>(MINIMUM, CMAXIMUM));
									validationFieldMap.Add(fieldMap["TcMethodType_Slope"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));

									messageKeys.Add("HH_TcOverlandQLengthInvalid");
									messageKeys.Add("HH_TcRationalCInvalid");
									messageKeys.Add("HH_TcSlopeInvalid");

									break;
								}
							case TcMethodTypeEnum.Kirpich:
								{
									validationFieldMap.Add(fieldMap["TcMethodType_HydraulicLength"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));
									validationFieldMap.Add(fieldMap["TcMethodType_ManningsN"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));
									validationFieldMap.Add(fieldMap["TcMethodType_Slope"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));

									messageKeys.Add("HH_TcHydraulicLengthInvalid");
									messageKeys.Add("HH_TcManningsNInvalid");
									messageKeys.Add("HH_TcSlopeInvalid");

									break;
								}
							case TcMethodTypeEnum.TrackData:
							case TcMethodTypeEnum.NewYorkZch:
								{
									validationFieldMap.Add(fieldMap["TcMethodType_HydraulicLength"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));
									validationFieldMap.Add(fieldMap["TcMethodType_Slope"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));
									validationFieldMap.Add(fieldMap["TcMethodType_TcMultiplier"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));					

									messageKeys.Add("HH_TcHydraulicLengthInvalid");
									messageKeys.Add("HH_TcSlopeInvalid");
									messageKeys.Add("HH_TcMultiplierInvalid");

									break;
								}
							case TcMethodTypeEnum.Atkinson:
								{
									validationFieldMap.Add(fieldMap["TcMethodType_HydraulicLength"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));
									validationFieldMap.Add(fieldMap["LengthAndVelocityType_Velocity"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));

									messageKeys.Add("HH_TcHydraulicLengthInvalid");
									messageKeys.Add("HH_TcVelocityInvalid");

									break;
								}
							case TcMethodTypeEnum.SCSLag:
								{
									validationFieldMap.Add(fieldMap["TcMethodType_HydraulicLength"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));
									validationFieldMap.Add(fieldMap["TcMethodType_Slope"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));
									// A curve number must lie in (0, 100]: 0 fails and 100 passes.
									validationFieldMap.Add(fieldMap["ScsLagType_ScsCN"], new KeyValuePair<double, double>(MINIMUM, CNMAXIMUM));

									messageKeys.Add("HH_TcHydraulicLengthInvalid");
									messageKeys.Add("HH_TcSlopeInvalid");
									messageKeys.Add("HH_TcScsCNInvalid");

									break;
								}
							case TcMethodTypeEnum.Manning_Flume:
								{
									validationFieldMap.Add(fieldMap["TcMethodType_FlowArea"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));
									validationFieldMap.Add(fieldMap["TcMethodType_WettedPerimeter"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));
									validationFieldMap.Add(fieldMap["TcMethodType_ManningsN"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));
									validationFieldMap.Add(fieldMap["TcMethodType_HydraulicLength"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));

									messageKeys.Add("HH_TcFlowAreaInvalid");
									messageKeys.Add("HH_TcWettedPerimeterInvalid");
									messageKeys.Add("HH_TcManningsNInvalid");
									messageKeys.Add("HH_TcHydraulicLengthInvalid");

									break;
								}
							case TcMethodTypeEnum.ShallowConcentratedFlow:
								{
									validationFieldMap.Add(fieldMap["TcMethodType_HydraulicLength"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));
									validationFieldMap.Add(fieldMap["TcMethodType_Slope"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));

									messageKeys.Add("HH_TcHydraulicLengthInvalid");
									messageKeys.Add("HH_TcSlopeInvalid");

									IField shallowConcFlowTypeField = fieldMap["ShallowConcFlowType"];
									// The K coefficient is checked only when the shallow-flow type
									// on this row equals 2.
									if ((int)shallowConcFlowTypeField.GetValue(index) == 2)
									{
										validationFieldMap.Add(fieldMap["OtherType_KCoefficient"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));

										messageKeys.Add("HH_TcKCoefficientInvalid");
									}

									break;
								}
							case TcMethodTypeEnum.USBR_Method:
								{
									validationFieldMap.Add(fieldMap["TcMethodType_HydraulicLength"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));
									validationFieldMap.Add(fieldMap["TcMethodType_Slope"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));
									validationFieldMap.Add(fieldMap["TcMethodType_ManningsN"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));
									validationFieldMap.Add(fieldMap["Tr55SheetFlowType_TwoYearTwentyFourHourPrecip"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));

									messageKeys.Add("HH_TcHydraulicLengthInvalid");
									messageKeys.Add("HH_TcSlopeInvalid");
									messageKeys.Add("HH_TcManningsNInvalid");
									messageKeys.Add("HH_TcPInvalid");

									break;
								}
							case TcMethodTypeEnum.UserDefined:
								{
									validationFieldMap.Add(fieldMap["UserDefinedTcType_TcValue"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));

									// Switching to GreaterThanOrEqualTo lets a user Tc of exactly
									// 0 pass, while -1 still fails.
									compareOperator = ComparisonOperator.GreaterThanOrEqualTo;
									messageKeys.Add("HH_TcUserDefinedInvalid");
									break;
								}
							case TcMethodTypeEnum.SCS_TR20:
								{
									validationFieldMap.Add(fieldMap["TcMethodType_HydraulicLength"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));
									validationFieldMap.Add(fieldMap["TcMethodType_Slope"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));

									messageKeys.Add("HH_TcHydraulicLengthInvalid");
									messageKeys.Add("HH_TcSlopeInvalid");

									break;
								}
							case TcMethodTypeEnum.Akan:
								{
									validationFieldMap.Add(fieldMap["FaaType_OverlandQLength"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));
									validationFieldMap.Add(fieldMap["TcMethodType_Slope"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));
									validationFieldMap.Add(fieldMap["FriendsType_HortonsRoughness"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));

									messageKeys.Add("HH_TcOverlandQLengthInvalid");
									messageKeys.Add("HH_TcSlopeInvalid");
									messageKeys.Add("HH_TcHortonsRoughnessInvalid");

									break;
								}
							case TcMethodTypeEnum.Kinematic:
								{
									validationFieldMap.Add(fieldMap["FaaType_OverlandQLength"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));
									validationFieldMap.Add(fieldMap["TcMethodType_Slope"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));
									validationFieldMap.Add(fieldMap["TcMethodType_ManningsN"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));

									messageKeys.Add("HH_TcOverlandQLengthInvalid");
									messageKeys.Add("HH_TcSlopeInvalid");
									messageKeys.Add("HH_TcManningsNInvalid");                                    

									if (runoff == false)
									{
										// This adds an extra error alongside any range errors when
										// the catchment's runoff method is one of the four listed
										// above.
										notifications.Add(NewUserNotification(catchmentID, "HH_TcKinematicWaveNotSupported", new object[] { }, new Unit[] { }, new string[] { }, index));
									}

									break;
								}
							case TcMethodTypeEnum.AirfieldRunwayCulverts:
								{
									validationFieldMap.Add(fieldMap["TcMethodType_HydraulicLength"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));
									validationFieldMap.Add(fieldMap["TcMethodType_Slope"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));

									messageKeys.Add("HH_TcHydraulicLengthInvalid");
									messageKeys.Add("HH_TcSlopeInvalid");

									break;
								}
							case TcMethodTypeEnum.Kerby:
								{
									validationFieldMap.Add(fieldMap["TcMethodType_HydraulicLength"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));
									validationFieldMap.Add(fieldMap["TcMethodType_Slope"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));
									validationFieldMap.Add(fieldMap["TcMethodType_ManningsN"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));

									messageKeys.Add("HH_TcHydraulicLengthInvalid");
									messageKeys.Add("HH_TcSlopeInvalid");
									messageKeys.Add("HH_TcManningsNInvalid");

									break;
								}
							case TcMethodTypeEnum.Mockus:
								{
									validationFieldMap.Add(fieldMap["TcMethodType_HydraulicLength"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));
									validationFieldMap.Add(fieldMap["TcMethodType_Slope"], new KeyValuePair<double, double>(MINIMUM, Double.NaN));

									messageKeys.Add("HH_TcHydraulicLengthInvalid");
									messageKeys.Add("HH_TcSlopeInvalid");

									break;
								}
							case TcMethodTypeEnum.None:
							// No fields are queued, so ValidateFields returns nothing for this
							// row.
							default:
								break;
						}
						((List<IUserNotification>)notifications).AddRange(ValidateFields(catchmentID, validationFieldMap, messageKeys, compareOperator, index, (TcMethodTypeEnum)tcMethodField.GetValue(index)));
					}
				}
				else
				{
					// The single argument is the localized text for "TcDataList"; the -1 marks
					// that no row is involved.
					notifications.Add(NewUserNotification(catchmentID, "HH_TcNoTcData", new object[] { TextManager.Current["TcDataList"] }, new Unit[] { Unit.None }, new string[] { String.Empty }, -1));
				}
			}

			return notifications;
		}

		/// <summary>
		/// Walks validationFieldMap in enumeration order and uses messageKeys[count] for the n-th
		/// field. It therefore relies on that order matching the order of insertion, and it throws
		/// if there are fewer keys than fields.
		/// </summary>
		private IList<IUserNotification> ValidateFields(int catchmentID, IDictionary<IField, KeyValuePair<double, double>> validationFieldMap, IList<string> messageKeys, ComparisonOperator compareOperator, int index, TcMethodTypeEnum tcMethod)
		{
			IList<IUserNotification> validationErrors = new List<IUserNotification>(validationFieldMap.Count);
			
			// Labels come from the "TcDataList" domain field whatever list name the caller passed,
			// using an empty list manager only to reach the enumeration.
			ICollectionField collectionField = DomainDataSet.FieldManager.DomainElementField("TcDataList", "Hydrologic", "Catchment") as ICollectionField;
			ICollectionFieldListManager tcList = collectionField.GetEmptyCollectionFieldListManager();
			IEnumeratedField tcMethodField = tcList.Field("TcMethodType") as IEnumeratedField;
			IEnumeratedMember[] enumMembers = tcMethodField.GetEnumeratedMembers();
			IDictionary<int, IEnumeratedMember> tcMethodEnumMap = new Dictionary<int, IEnumeratedMember>(enumMembers.Length);
			foreach (IEnumeratedMember member in enumMembers)
			{
				tcMethodEnumMap[member.EnumerationValue] = member;
			}
			
			int count = 0;
			foreach (KeyValuePair<IField, KeyValuePair<double, double>> kp in validationFieldMap)
			{
				IField theField = kp.Key;
				double minimumValue = kp.Value.Key;
				double maximumValue = kp.Value.Value;
				// Read in the field's working unit, which is also the unit reported in the
				// message.
				double theValue = ((IUnitizedField)theField).GetDoubleValue(index);
				string userNotificationKey = messageKeys[count];
				string theTcMethod = tcMethodEnumMap[(int)tcMethod].Label;
				Unit unit = UnitConversionManager.Current.UnitAt(((IUnitizedField)theField).WorkingUnitIndex);
				string numericFormatter = ((IDomainField)theField).FieldType.NumericFormatterName;

				IUserNotification notification = null;

				if (compareOperator == ComparisonOperator.Between)
				{
					if (!Double.IsNaN(maximumValue))
					{
						// Between is exclusive at the minimum and inclusive at the maximum: with
						// (0, 1), 0 and 1.01 fail while 1 passes.
						if (theValue <= minimumValue || theValue > maximumValue)
						{
							notification = NewUserNotification(catchmentID, userNotificationKey, new object[] { theTcMethod, theValue, minimumValue, maximumValue }, new Unit[] { Unit.None, unit, unit, unit }, new string[] { String.Empty, numericFormatter, numericFormatter, numericFormatter }, index);
						}
					}
					else
					{
						// With no maximum, only values at or below the minimum fail.
						if (theValue <= minimumValue)
						{
							notification = NewUserNotification(catchmentID, userNotificationKey, new object[] { theTcMethod, theValue, minimumValue }, new Unit[] { Unit.None, unit, unit }, new string[] { String.Empty, numericFormatter, numericFormatter }, index);
						}
					}
				}
				else
				{
					// Under GreaterThanOrEqualTo the minimum itself is accepted.
					if (theValue < minimumValue)
					{
						notification = NewUserNotification(catchmentID, userNotificationKey, new object[] { theTcMethod, theValue, minimumValue }, new Unit[] { Unit.None, unit, unit }, new string[] { String.Empty, numericFormatter, numericFormatter }, index);
					}
				}

				if (notification != null)
				{
					// Flagged so that identical messages from different rows or catchments are all
					// kept.
					notification.ExcludeFromDuplicateProcessing = true;
					validationErrors.Add(notification);
				}
				
				count++;
			}

			return validationErrors;
		}

		/// <summary>
		/// The row argument is not used; every notification is an error from the pre-calculation
		/// source for the active scenario.
		/// </summary>
		private IUserNotification NewUserNotification(int catchmentID, string key, object[] parameters, Unit[] units, string[] formatters, int row)
		{
			return new CalculationUserNotification(6, NotificationLevel.Error, key, "PreCalculationSource", catchmentID, String.Empty, DomainDataSet.ScenarioManager.ActiveScenarioID, parameters, units, formatters, -1);
		}

		/// <summary>
		/// Turns the list's supported fields into a name lookup; a repeated name throws
		/// ArgumentException.
		/// </summary>
		private IDictionary<string, IField> NewFieldMap(FieldCollection fields)
		{
			IDictionary<string, IField> fieldMap = new Dictionary<string, IField>(fields.Count);

			for (int count = 0; count < fields.Count; count++)
			{
				fieldMap.Add(fields[count].Name, fields[count]);
			}

			return fieldMap;
		}	

		#endregion

		#region Private Properties

		private IDomainDataSet DomainDataSet
		{
			get { return m_domainDataSet; }
		}

		#endregion
	}
}
