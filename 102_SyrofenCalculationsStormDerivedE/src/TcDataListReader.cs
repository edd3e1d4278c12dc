/*
 * Builds time-of-concentration (Tc) values for a catchment. It reads a collection field list in
 * which each row names one Tc method and holds that method's inputs, and turns each row into a
 * configured method object. The five-argument Compute is the core: it fills one
 * TimeOfConcentrationCollection from every row, runs it and returns the composite Tc in hours. If
 * the list is null or empty, it falls back to a stored single Tc or zero. The other Compute
 * overloads choose the list or convert the hours result into a working unit, and GetTcMethodFor
 * builds the method for a single row. Field objects carry a WorkingUnitIndex that decides the unit
 * GetDoubleValue returns, so cases that switch a unit put it back in a finally block. Bransby rows
 * also need the catchment area, which GetCatchmentArea picks from one of several sources depending
 * on the alternative and the hydrologic settings.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration;
using Syrofen.Calculations.HHSolver.Domain.Library.Rainfall;

using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.StormDerivedEngine
{
	/// <summary>
	/// Holds no state of its own; everything it changes, such as field working units, lives on
	/// field objects owned by the domain data set.
	/// </summary>
	public static class TcDataListReader
	{
		/// <summary>
		/// Return the calculated time of concentration from the tc methods.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="domainDataSet"></param>
        /// <param name="rainfallCurve"></param>
        /// <param name="workingUnitIndex"></param>
		static public double Compute(int id, IDomainDataSet domainDataSet, IIntensityRainfallCurve rainfallCurve, UnitConversionManager.UnitIndex workingUnitIndex)
		{
			// The list and the compute type are read as base catchment fields, not alternative
			// fields, so this overload never looks at an alternative.
			IField value = domainDataSet.FieldManager.DomainElementField("TcDataList", "Hydrologic", "Catchment");
            // The empty manager is the default, so a catchment whose compute type is not Advanced
            // reaches the core Compute with zero rows and takes its stored-value branch.
            ICollectionFieldListManager cflm = ((ICollectionField)value).GetEmptyCollectionFieldListManager();

            IField field = domainDataSet.FieldManager.DomainElementField("TcComputeType", "Hydrologic", "Catchment");
            // Only the Advanced compute type swaps in the stored list of Tc rows for this element.
            if ((TCInputTypeEnum)field.GetValue(id) == TCInputTypeEnum.Advanced)
            {
                cflm = (ICollectionFieldListManager)value.GetValue(id);
            }

            // Passing alternative 0 makes the core read base element fields when it falls back,
            // and makes GetCatchmentArea use the unified area for Bransby rows.
            double result = TcDataListReader.Compute(id, 0, cflm, domainDataSet, rainfallCurve);
            // The core works in hours, so a real result is converted into the requested working
            // unit; for example, 0.5 hours with a minutes working unit becomes 30. NaN is returned
            // unchanged.
            if (!double.IsNaN(result))
            {
                Unit unit = UnitConversionManager.Current.UnitAt(workingUnitIndex);
                result = unit.ConvertFrom(result, Unit.Hours);
            }

            return result;
		}
        
        /// <summary>
        /// Passes no rainfall curve, so Hec22Sheet and Kinematic rows get a null Rainfall. The
        /// result stays in hours because no conversion step follows.
        /// </summary>
        public static double Compute(int id, int alternativeId, ICollectionFieldListManager cflm, IDomainDataSet domainDataSet)
        {
            return TcDataListReader.Compute(id, alternativeId, cflm, domainDataSet, null);
        }

        /// <summary>
        /// Same as the core Compute, except that a real result is converted from hours into the
        /// unit at workingUnitIndex; NaN passes through as is.
        /// </summary>
        public static double Compute(int id, int alternativeId, ICollectionFieldListManager cflm, IDomainDataSet domainDataSet, IIntensityRainfallCurve rainfallCurve, UnitConversionManager.UnitIndex workingUnitIndex)
        {
            double result = TcDataListReader.Compute(id, alternativeId, cflm, domainDataSet, rainfallCurve);
            if (!double.IsNaN(result))
            {
                Unit unit = UnitConversionManager.Current.UnitAt(workingUnitIndex);
                result = unit.ConvertFrom(result, Unit.Hours);
            }

            return result;
        }

        /// <summary>
        /// Builds the tc method for a single row of the tc data list.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="cflm"></param>
        /// <param name="i"></param>
        /// <param name="rainfallCurve">IIntensityRainfallCurve or TypeRainfallCurve as HEC-22 method needs the intensity curve, though it will convert the type curve into an intensity if this argument is set, not a rainfallCurveManager.</param>
        ///  <returns>null out for methods without timing so ITcCollection.Compute() can skip them.</returns>
        static public ITcMethod GetTcMethodFor(int id, ICollectionFieldListManager cflm, int i, IIntensityRainfallCurve rainfallCurve, IDomainDataSet domainDataSet, int alternativeId)
        {                       
            // Each field's working unit fixes the unit in which GetDoubleValue returns its value,
            // so every length below is in feet, every slope in feet per foot, a user-defined Tc in hours
            // (the unit of 086's Tc methods) and the additional time in minutes unless a case changes it.
            IUnitizedField hydraulicLengthField = cflm.Field("TcMethodType_HydraulicLength") as IUnitizedField;
            hydraulicLengthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            IUnitizedField slopeField = cflm.Field("TcMethodType_Slope") as IUnitizedField;
            slopeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;

            // Fields whose working unit is not set here are read in whatever unit the field object
            // already carries.
            IUnitizedField manningsNField = cflm.Field("TcMethodType_ManningsN") as IUnitizedField;

            IUnitizedField userDefinedTcField = cflm.Field("SubareaCollection_TcValue") as IUnitizedField;
            userDefinedTcField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;

            IUnitizedField hydraulicRadiusField = cflm.Field("TcMethodType_HydraulicRadius") as IUnitizedField;

            IUnitizedField overlandQLengthField = cflm.Field("FaaType_OverlandQLength") as IUnitizedField;

            IUnitizedField rationalMethodCField = cflm.Field("FaaType_RationalMethodC") as IUnitizedField;

            IUnitizedField Hec22InterceptCoeffField = cflm.Field("Hec22ShallowConcType_InterceptCoefficient") as IUnitizedField;
            
            IUnitizedField tcMultiplier = cflm.Field("TcMethodType_TcMultiplier") as IUnitizedField;

            IUnitizedField velocityField = cflm.Field("LengthAndVelocityType_Velocity") as IUnitizedField;

            IUnitizedField CNField = cflm.Field("ScsLagType_ScsCN") as IUnitizedField;

            IUnitizedField precipField = cflm.Field("Tr55SheetFlowType_TwoYearTwentyFourHourPrecip") as IUnitizedField;

            // isPavedField stays null in this method, so the TR55ShallowConc case below always
            // reads the flow type and k coefficient from the list.
            IField isPavedField = null;
            IField flowTypeField = cflm.Field("ShallowConcFlowType");
            IUnitizedField kCoeffField = cflm.Field("OtherType_KCoefficient") as IUnitizedField;

            IUnitizedField flowAreaField = cflm.Field("TcMethodType_FlowArea") as IUnitizedField;

            IUnitizedField wettedPerimeterField = cflm.Field("TcMethodType_WettedPerimeter") as IUnitizedField;

            IUnitizedField channelFactor = cflm.Field("EspeyWinslowType_ChannelFactor") as IUnitizedField;

            IUnitizedField impervious = cflm.Field("EspeyWinslowType_PercentImpervious") as IUnitizedField;

            IUnitizedField additionalTimeField = cflm.Field("TcMethodType_AdditionalTime") as IUnitizedField;
            additionalTimeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;
            
            IEnumeratedField tcMethodField = cflm.Field("TcMethodType") as IEnumeratedField;

            IUnitizedField hortonsRoughness = cflm.Field("FriendsType_HortonsRoughness") as IUnitizedField;

            // A new collection receives at most one method, because only row i is examined.
            ITimeOfConcentrationCollection factory = new TimeOfConcentrationCollection();

            // Only row i decides the case; every other row of the list is ignored here.
            TcMethodTypeEnum tcMethod = (TcMethodTypeEnum)tcMethodField.GetValue(i);
            switch (tcMethod)
            {
                // A global-method row adds nothing, so Count stays zero and the method returns
                // null.
                case TcMethodTypeEnum.GlobalTcMethod:
                    {

                        break;
                    }


                case TcMethodTypeEnum.Carter:
                    {
                        Carter(factory.AddTcMethod(TcMethodTypeEnum.Carter) as ICarterTcMethod, hydraulicLengthField.GetDoubleValue(i), slopeField.GetDoubleValue(i));
                        break;
                    }

                case TcMethodTypeEnum.Eagleson:
                    {
                        Eagleson(factory.AddTcMethod(TcMethodTypeEnum.Eagleson) as IEaglesonTcMethod, hydraulicLengthField.GetDoubleValue(i), manningsNField.GetDoubleValue(i), hydraulicRadiusField.GetDoubleValue(i), slopeField.GetDoubleValue(i));
                        break;
                    }

                case TcMethodTypeEnum.EspeyWinslow:
                    {
                        EspeyWinslow(factory.AddTcMethod(TcMethodTypeEnum.EspeyWinslow) as IEspeyWinslowTcMethod, channelFactor.GetDoubleValue(i), hydraulicLengthField.GetDoubleValue(i), slopeField.GetDoubleValue(i), impervious.GetDoubleValue(i));
                        break;
                    }
                case TcMethodTypeEnum.FAA:
                    {
                        // Multiplying by 100 turns the slope from feet per foot into percent
                        // before it is stored; for example, 0.02 becomes 2.
                        FAA(factory.AddTcMethod(TcMethodTypeEnum.FAA) as IFAATcMethod, rationalMethodCField.GetDoubleValue(i), overlandQLengthField.GetDoubleValue(i), slopeField.GetDoubleValue(i) * 100);
                        break;
                    }

                case TcMethodTypeEnum.Hec22ShallowConc:
                    {
                        // The HEC-22 shallow concentrated method also receives its slope in
                        // percent, computed the same way as in the FAA case.
                        Hec22Conc(factory.AddTcMethod(TcMethodTypeEnum.Hec22ShallowConc) as IHec22ShallowConcTcMethod, Hec22InterceptCoeffField.GetDoubleValue(i), hydraulicLengthField.GetDoubleValue(i), slopeField.GetDoubleValue(i) * 100);
                        break;
                    }

                case TcMethodTypeEnum.Hec22Sheet:
                    {
                        // The rainfall curve is passed on, and Hec22Sheet converts a
                        // distribution-type curve to intensity before storing it.
                        Hec22Sheet(factory.AddTcMethod(TcMethodTypeEnum.Hec22Sheet) as IHec22SheetTcMethod, manningsNField.GetDoubleValue(i), hydraulicLengthField.GetDoubleValue(i), slopeField.GetDoubleValue(i), rainfallCurve);
                        break;
                    }

                case TcMethodTypeEnum.KerbyHathaway:
                    {
                        KerbyHathaway(factory.AddTcMethod(TcMethodTypeEnum.KerbyHathaway) as IKerbyHathawayTcMethod, hydraulicLengthField.GetDoubleValue(i), manningsNField.GetDoubleValue(i), slopeField.GetDoubleValue(i));
                        break;
                    }

                case TcMethodTypeEnum.KirpichPA:
                    {
                        KirpichPA(factory.AddTcMethod(TcMethodTypeEnum.KirpichPA) as IKirpichTcMethod, hydraulicLengthField.GetDoubleValue(i), slopeField.GetDoubleValue(i), tcMultiplier.GetDoubleValue(i));
                        break;
                    }

                case TcMethodTypeEnum.KirpichTN:
                    {
                        KirpichTN(factory.AddTcMethod(TcMethodTypeEnum.KirpichTN) as IKirpichTcMethod, hydraulicLengthField.GetDoubleValue(i), slopeField.GetDoubleValue(i), tcMultiplier.GetDoubleValue(i));
                        break;
                    }

                case TcMethodTypeEnum.LengthVelocity:
                    {
                        LengthVelocity(factory.AddTcMethod(TcMethodTypeEnum.LengthVelocity) as ILengthAndVelocityTcMethod, hydraulicLengthField.GetDoubleValue(i), velocityField.GetDoubleValue(i));
                        break;
                    }

                case TcMethodTypeEnum.SCSLag:
                    {
                        SCSLag(factory.AddTcMethod(TcMethodTypeEnum.SCSLag) as ISCSLagTcMethod, hydraulicLengthField.GetDoubleValue(i), CNField.GetDoubleValue(i), slopeField.GetDoubleValue(i));
                        break;
                    }
                
                case TcMethodTypeEnum.TR55ChannelFlow:
                    {
                        TR55ChannelFlow(factory.AddTcMethod(TcMethodTypeEnum.TR55ChannelFlow) as ITR55ChannelFlowTcMethod, hydraulicLengthField.GetDoubleValue(i), flowAreaField.GetDoubleValue(i), wettedPerimeterField.GetDoubleValue(i), slopeField.GetDoubleValue(i), manningsNField.GetDoubleValue(i));
                        break;
                    }
                
                case TcMethodTypeEnum.Hec22ChannelFlow:
                    {
                        // The HEC-22 channel row is added under its own method type but is filled
                        // through the same five-input setter as the TR55 channel row.
                        TR55ChannelFlow(factory.AddTcMethod(TcMethodTypeEnum.Hec22ChannelFlow) as ITR55ChannelFlowTcMethod, hydraulicLengthField.GetDoubleValue(i), flowAreaField.GetDoubleValue(i), wettedPerimeterField.GetDoubleValue(i), slopeField.GetDoubleValue(i), manningsNField.GetDoubleValue(i));
                        break;
                    }

                case TcMethodTypeEnum.TR55ShallowConc:
                    {
                        // The defaults apply when neither field is present: unpaved flow with a k
                        // coefficient of zero.
                        bool isPaved = false;
                        ShallowConcFlowType flowType = ShallowConcFlowType.Unpaved;
                        double kCoeff = 0;

                        // With an isPaved field, true selects ShallowPaved while false keeps
                        // Unpaved, and kCoeff stays zero.
                        if (isPavedField != null)
                        {
                            isPaved = (bool)isPavedField.GetValue(i);
                            if (isPaved)
                            {
                                flowType = ShallowConcFlowType.ShallowPaved;
                            }
                        }
                        else if (flowTypeField != null)
                        {
                            // With a flow-type field, the flow type and k coefficient both come
                            // from the row, and isPaved stays false.
                            flowType = (ShallowConcFlowType)flowTypeField.GetValue(i);
                            kCoeff = kCoeffField.GetDoubleValue(i);
                        }
                        TR55ShallowConcentrated(factory.AddTcMethod(TcMethodTypeEnum.TR55ShallowConc) as ITR55ShallowConcTcMethod, hydraulicLengthField.GetDoubleValue(i), slopeField.GetDoubleValue(i), isPaved, flowType, kCoeff);

                        break;
                    }
                
                case TcMethodTypeEnum.TR55SheetFlow:
                    {
                        TR55SheetFlow(factory.AddTcMethod(TcMethodTypeEnum.TR55SheetFlow) as ITR55SheetFlowTcMethod, manningsNField.GetDoubleValue(i), hydraulicLengthField.GetDoubleValue(i), precipField.GetDoubleValue(i), slopeField.GetDoubleValue(i));
                        break;
                    }

                case TcMethodTypeEnum.UserDefined:
                    {
                        UserDefined(factory.AddTcMethod(TcMethodTypeEnum.UserDefined) as IUserDefinedTcMethod, userDefinedTcField.GetDoubleValue(i));
                        break;
                    }

                case TcMethodTypeEnum.Wallingford:
                    {
                        // Sets the default units explicitly before the read and restores them in
                        // finally, so the field leaves this case in feet and feet per foot even if
                        // the setter throws.
                        hydraulicLengthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                        slopeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
                        try
                        {
                            WallingfordTc(factory.AddTcMethod(TcMethodTypeEnum.Wallingford) as IWallingfordTcMethod, hydraulicLengthField.GetDoubleValue(i), slopeField.GetDoubleValue(i));
                        }
                        finally
                        {
                            hydraulicLengthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                            slopeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
                        }
                        break;
                    }

                case TcMethodTypeEnum.Friends:
                    {
                        // Reads the overland length in feet for the Friends method; finally leaves
                        // the shared field in feet for the rest of the reads.
                        overlandQLengthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                        try
                        {
                            Friends(factory.AddTcMethod(TcMethodTypeEnum.Friends) as IFriendsTcMethod, overlandQLengthField.GetDoubleValue(i), slopeField.GetDoubleValue(i), hortonsRoughness.GetDoubleValue(i));
                        }
                        finally
                        {
                            overlandQLengthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                        }
                        break;
                    }

                case TcMethodTypeEnum.Kinematic:
                    {
                        try
                        {
                            overlandQLengthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                            // This path passes the row's additional time, read in minutes, whereas
                            // the core Compute passes zero for Kinematic rows.
                            Kinematic(factory.AddTcMethod(TcMethodTypeEnum.Kinematic) as IKinematicTcMethod, overlandQLengthField.GetDoubleValue(i), slopeField.GetDoubleValue(i), manningsNField.GetDoubleValue(i), rainfallCurve, additionalTimeField.GetDoubleValue(i));
                        }
                        finally
                        {
                            overlandQLengthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                        }
                        break;
                    }

                case TcMethodTypeEnum.Bransby:
                    {
                        try
                        {
                            // Bransby takes the hydraulic length in yards. The finally block puts
                            // the field back to feet so later reads through this field object are
                            // not in yards.
                            hydraulicLengthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Yards;
                            double catchmentArea = GetCatchmentArea(domainDataSet, alternativeId, id);
                            // The area comes back in acres and the method takes hectares; for
                            // example, 10 acres gives about 4.05 hectares.
                            double catchmentAreaHa = Unit.Hectares.ConvertFrom(catchmentArea, Unit.Acres);
                            Bransby(factory.AddTcMethod(TcMethodTypeEnum.Bransby) as IBransbyWilliamsTcMethod, hydraulicLengthField.GetDoubleValue(i), slopeField.GetDoubleValue(i), catchmentAreaHa);
                        }
                        finally
                        {
                            hydraulicLengthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                        }
                        break;
                    }
            }

            // Exactly one method means row i had a timed method type. A global row, or a type with
            // no case, leaves the collection empty and yields null.
            if (factory.Count == 1)
            {
                return factory[0];
            }

            return null;
		}

        /// <summary>
        /// Calculate the time of concentration from the tc methods in the TcDataList
        /// </summary>
        /// <param name="id"></param>
        /// <param name="alternativeId"></param>
        /// <param name="cflm"></param>
        /// <param name="domainDataSet"></param>
        /// <param name="rainfallCurve"></param>
        static public double Compute(int id, int alternativeId, ICollectionFieldListManager cflm, IDomainDataSet domainDataSet, IIntensityRainfallCurve rainfallCurve)
        {
            // A list with rows is combined row by row; a null or empty list takes the stored-value
            // branch further down.
            if (cflm != null && cflm.Count > 0)
            {
                IUnitizedField hydraulicLengthField = null;
                IUnitizedField slopeField = null;
                IUnitizedField manningsNField = null;
                IUnitizedField userDefinedTcField = null;
                IUnitizedField hydraulicRadiusField = null;
                IUnitizedField overlandQLengthField = null;
                IUnitizedField rationalMethodCField = null;
                IUnitizedField tcMultiplier = null;
                IUnitizedField velocityField = null;
                IUnitizedField CNField = null;
                IUnitizedField precipField = null;
                IField isPavedField = null;
                IUnitizedField flowAreaField = null;
                IUnitizedField wettedPerimeterField = null;
                IUnitizedField channelFactor = null;
                IUnitizedField impervious = null;
                IEnumeratedField tcMethodField = null;
                IUnitizedField hortonsRoughness = null;
                IUnitizedField additionalTimeField = null;
                IUnitizedField Hec22InterceptCoeffField = null;
                IField flowTypeField = null;
                IUnitizedField kCoeffField = null;

                // The out parameters hold either the isPaved field or the flow-type and
                // k-coefficient fields, depending on whether the method enumeration is the newer
                // one; the others stay null.
                GetTcFields(cflm, out hydraulicLengthField, out slopeField, out manningsNField, out userDefinedTcField, out hydraulicRadiusField, out overlandQLengthField, out rationalMethodCField, out tcMultiplier, out velocityField, out CNField, out precipField, out isPavedField, out flowAreaField, out wettedPerimeterField, out channelFactor, out impervious, out tcMethodField, out hortonsRoughness, out additionalTimeField, out Hec22InterceptCoeffField, out flowTypeField, out kCoeffField);

                // These defaults are set again after GetTcFields, and every case that changes a
                // unit restores these same values, so each row starts from feet, feet per
                // foot and a user-defined Tc in hours.
                hydraulicLengthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                slopeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
                userDefinedTcField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;

               

                double tcValue = 0;

                // One collection gathers every row: each AddTcMethod call appends a method object,
                // which the matching setter then fills.
                ITimeOfConcentrationCollection factory = new TimeOfConcentrationCollection();
                // Rows are visited in list order. A global-method row, or a type with no case,
                // adds nothing to the collection.
                for (int i = 0; i < cflm.Count; i++)
                {
                    TcMethodTypeEnum tcMethod = (TcMethodTypeEnum)tcMethodField.GetValue(i);
                    switch (tcMethod)
                    {
                        case TcMethodTypeEnum.GlobalTcMethod:
                            {

                                break;
                            }


                        case TcMethodTypeEnum.Carter:
                            {
                                Carter(factory.AddTcMethod(TcMethodTypeEnum.Carter) as ICarterTcMethod, hydraulicLengthField.GetDoubleValue(i), slopeField.GetDoubleValue(i));
                                break;
                            }

                        case TcMethodTypeEnum.Eagleson:
                            {
                                Eagleson(factory.AddTcMethod(TcMethodTypeEnum.Eagleson) as IEaglesonTcMethod, hydraulicLengthField.GetDoubleValue(i), manningsNField.GetDoubleValue(i), hydraulicRadiusField.GetDoubleValue(i), slopeField.GetDoubleValue(i));
                                break;
                            }

                        case TcMethodTypeEnum.EspeyWinslow:
                            {
                                EspeyWinslow(factory.AddTcMethod(TcMethodTypeEnum.EspeyWinslow) as IEspeyWinslowTcMethod, channelFactor.GetDoubleValue(i), hydraulicLengthField.GetDoubleValue(i), slopeField.GetDoubleValue(i), impervious.GetDoubleValue(i));
                                break;
                            }
                        case TcMethodTypeEnum.FAA:
                            {
                                // FAA takes its length from the overland length field, and its
                                // slope in percent; for example, 0.015 feet per foot becomes 1.5.
                                FAA(factory.AddTcMethod(TcMethodTypeEnum.FAA) as IFAATcMethod, rationalMethodCField.GetDoubleValue(i), overlandQLengthField.GetDoubleValue(i), slopeField.GetDoubleValue(i) * 100);
                                break;
                            }

                        case TcMethodTypeEnum.Hec22ShallowConc:
                            {
                                Hec22Conc(factory.AddTcMethod(TcMethodTypeEnum.Hec22ShallowConc) as IHec22ShallowConcTcMethod, Hec22InterceptCoeffField.GetDoubleValue(i), hydraulicLengthField.GetDoubleValue(i), slopeField.GetDoubleValue(i) * 100);
                                break;
                            }

                        case TcMethodTypeEnum.Hec22Sheet:
                            {
                                Hec22Sheet(factory.AddTcMethod(TcMethodTypeEnum.Hec22Sheet) as IHec22SheetTcMethod, manningsNField.GetDoubleValue(i), hydraulicLengthField.GetDoubleValue(i), slopeField.GetDoubleValue(i), rainfallCurve);
                                break;
                            }

                        case TcMethodTypeEnum.KerbyHathaway:
                            {
                                KerbyHathaway(factory.AddTcMethod(TcMethodTypeEnum.KerbyHathaway) as IKerbyHathawayTcMethod, hydraulicLengthField.GetDoubleValue(i), manningsNField.GetDoubleValue(i), slopeField.GetDoubleValue(i));
                                break;
                            }

                        case TcMethodTypeEnum.KirpichPA:
                            {
                                KirpichPA(factory.AddTcMethod(TcMethodTypeEnum.KirpichPA) as IKirpichTcMethod, hydraulicLengthField.GetDoubleValue(i), slopeField.GetDoubleValue(i), tcMultiplier.GetDoubleValue(i));
                                break;
                            }

                        case TcMethodTypeEnum.KirpichTN:
                            {
                                KirpichTN(factory.AddTcMethod(TcMethodTypeEnum.KirpichTN) as IKirpichTcMethod, hydraulicLengthField.GetDoubleValue(i), slopeField.GetDoubleValue(i), tcMultiplier.GetDoubleValue(i));
                                break;
                            }

                        case TcMethodTypeEnum.LengthVelocity:
                            {
                                LengthVelocity(factory.AddTcMethod(TcMethodTypeEnum.LengthVelocity) as ILengthAndVelocityTcMethod, hydraulicLengthField.GetDoubleValue(i), velocityField.GetDoubleValue(i));
                                break;
                            }

                        case TcMethodTypeEnum.SCSLag:
                            {
                                SCSLag(factory.AddTcMethod(TcMethodTypeEnum.SCSLag) as ISCSLagTcMethod, hydraulicLengthField.GetDoubleValue(i), CNField.GetDoubleValue(i), slopeField.GetDoubleValue(i));
                                break;
                            }


                        case TcMethodTypeEnum.TR55ChannelFlow:
                            {
                                TR55ChannelFlow(factory.AddTcMethod(TcMethodTypeEnum.TR55ChannelFlow) as ITR55ChannelFlowTcMethod, hydraulicLengthField.GetDoubleValue(i), flowAreaField.GetDoubleValue(i), wettedPerimeterField.GetDoubleValue(i), slopeField.GetDoubleValue(i), manningsNField.GetDoubleValue(i));
                                break;
                            }
                        case TcMethodTypeEnum.Hec22ChannelFlow:
                            {
                                TR55ChannelFlow(factory.AddTcMethod(TcMethodTypeEnum.Hec22ChannelFlow) as ITR55ChannelFlowTcMethod, hydraulicLengthField.GetDoubleValue(i), flowAreaField.GetDoubleValue(i), wettedPerimeterField.GetDoubleValue(i), slopeField.GetDoubleValue(i), manningsNField.GetDoubleValue(i));
                                break;
                            }
                        case TcMethodTypeEnum.TR55ShallowConc:
                            {
                                bool isPaved = false;
                                ShallowConcFlowType flowType = ShallowConcFlowType.Unpaved;
                                double kCoeff = 0;

                                if (isPavedField != null)
                                {
                                    isPaved = (bool)isPavedField.GetValue(i);
                                    if (isPaved)
                                    {
                                        flowType = ShallowConcFlowType.ShallowPaved;
                                    }
                                }
                                else if (flowTypeField != null)
                                {
                                    flowType = (ShallowConcFlowType)flowTypeField.GetValue(i);
                                    kCoeff = kCoeffField.GetDoubleValue(i);
                                }
                                // The paved flag and the flow type both reach the setter,
                                // whichever branch above chose them.
                                TR55ShallowConcentrated(factory.AddTcMethod(TcMethodTypeEnum.TR55ShallowConc) as ITR55ShallowConcTcMethod, hydraulicLengthField.GetDoubleValue(i), slopeField.GetDoubleValue(i), isPaved, flowType, kCoeff);
                                break;
                            }

                        case TcMethodTypeEnum.TR55SheetFlow:
                            {
                                TR55SheetFlow(factory.AddTcMethod(TcMethodTypeEnum.TR55SheetFlow) as ITR55SheetFlowTcMethod, manningsNField.GetDoubleValue(i), hydraulicLengthField.GetDoubleValue(i), precipField.GetDoubleValue(i), slopeField.GetDoubleValue(i));
                                break;
                            }

                        case TcMethodTypeEnum.UserDefined:
                            {
                                // Reads the user-defined Tc in hours, the unit the collection and
                                // the callers' conversions expect.
                                UserDefined(factory.AddTcMethod(TcMethodTypeEnum.UserDefined) as IUserDefinedTcMethod, userDefinedTcField.GetDoubleValue(i));
                                break;
                            }
                        case TcMethodTypeEnum.Wallingford:
                            {
                                hydraulicLengthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                                slopeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
                                try
                                {
                                    WallingfordTc(factory.AddTcMethod(TcMethodTypeEnum.Wallingford) as IWallingfordTcMethod, hydraulicLengthField.GetDoubleValue(i), slopeField.GetDoubleValue(i));
                                }
                                finally
                                {
                                    hydraulicLengthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                                    slopeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
                                }
                                break;
                            }

                        case TcMethodTypeEnum.Friends:
                            {
                                overlandQLengthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                                try
                                {
                                    Friends(factory.AddTcMethod(TcMethodTypeEnum.Friends) as IFriendsTcMethod, overlandQLengthField.GetDoubleValue(i), slopeField.GetDoubleValue(i), hortonsRoughness.GetDoubleValue(i));
                                }
                                finally
                                {
                                    overlandQLengthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                                }
                                break;
                            }

                        case TcMethodTypeEnum.Kinematic:
                            {
                                try
                                {
                                    overlandQLengthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                                    // The additional time is fixed at zero on this path instead of
                                    // being read from the row.
                                    Kinematic(factory.AddTcMethod(TcMethodTypeEnum.Kinematic) as IKinematicTcMethod, overlandQLengthField.GetDoubleValue(i), slopeField.GetDoubleValue(i), manningsNField.GetDoubleValue(i), rainfallCurve, 0);
                                }
                                finally
                                {
                                    overlandQLengthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                                }
                                break;
                            }

                        case TcMethodTypeEnum.Bransby:
                            {
                                try
                                {
                                    hydraulicLengthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Yards;
                                    // GetCatchmentArea uses alternativeId to choose between the
                                    // unified area and the alternative's area sources.
                                    double catchmentArea = GetCatchmentArea(domainDataSet, alternativeId, id);
                                    double catchmentAreaHa = Unit.Hectares.ConvertFrom(catchmentArea, Unit.Acres);
                                    Bransby(factory.AddTcMethod(TcMethodTypeEnum.Bransby) as IBransbyWilliamsTcMethod, hydraulicLengthField.GetDoubleValue(i), slopeField.GetDoubleValue(i), catchmentAreaHa);
                                }
                                finally
                                {
                                    hydraulicLengthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                                }
                                break;
                            }
                    }
                }

                // CompositeTc is read only after Compute(0.0) has run over all the methods added
                // above.
                factory.Compute(0.0);

                tcValue = factory.CompositeTc;

                return tcValue;
            }

            double result;
            // Alternative 0 reads the base catchment fields, and any other id reads that
            // alternative's fields, with the same rule applied in each branch.
            if (alternativeId == 0)
            {
                IField field = domainDataSet.FieldManager.DomainElementField("TcComputeType", "Hydrologic", "Catchment");
                // Compute type zero means a single stored time is used, read in hours as the list
                // path returns it (the overloads convert from hours). Any other type with no list
                // rows gives zero.
                if ((int)field.GetValue(id) == 0)
                {
                    IUnitizedField unitField = domainDataSet.FieldManager.DomainElementField("Hydrologic_TimeOfConcentration", "Hydrologic", "Catchment") as IUnitizedField;
                    // The stored Tc is read in hours so that this branch returns the same unit as
                    // the list branch.
                    unitField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
                    result = unitField.GetDoubleValue(id);
                }
                else
                {
                    result = 0;
                }
            }
            else
            {
                // Applies the same rule as the base branch, but reads the compute type and the
                // stored Tc from the given hydrologic alternative.
                IField field = domainDataSet.FieldManager.AlternativeField("TcComputeType", "Hydrologic", "Catchment", alternativeId);
                if ((int)field.GetValue(id) == 0)
                {
                    IUnitizedField unitField = domainDataSet.FieldManager.AlternativeField("Hydrologic_TimeOfConcentration", "Hydrologic", "Catchment", alternativeId) as IUnitizedField;
                    unitField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
                    result = unitField.GetDoubleValue(id);
                }
                else
                {
                    result = 0;
                }
            }

            return result;
        }

        /// <summary>
        /// Fetches every Tc input field from the list manager by name, sets the default units on
        /// the length, slope and user-defined Tc fields, and chooses the shallow-flow field set by
        /// inspecting the method enumeration.
        /// </summary>
        static private void GetTcFields(ICollectionFieldListManager cflm, out IUnitizedField hydraulicLengthField, out IUnitizedField slopeField, out IUnitizedField manningsNField, out IUnitizedField userDefinedTcField, out IUnitizedField hydraulicRadiusField, out IUnitizedField overlandQLengthField, out IUnitizedField rationalMethodCField, out IUnitizedField tcMultiplier, out IUnitizedField velocityField, out IUnitizedField scsCNField, out IUnitizedField precipField, out IField isPavedField, out IUnitizedField flowAreaField, out IUnitizedField wettedPerimeterField, out IUnitizedField channelFactorField, out IUnitizedField imperviousField, out IEnumeratedField tcMethodField, out IUnitizedField hortonsRoughnessField, out IUnitizedField additionalTimeField, out IUnitizedField interceptCoeffField, out IField flowTypeField, out IUnitizedField kCoeffField)
        {
            hydraulicLengthField = cflm.Field("TcMethodType_HydraulicLength") as IUnitizedField;
            hydraulicLengthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            slopeField = cflm.Field("TcMethodType_Slope") as IUnitizedField;
            slopeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;

            manningsNField = cflm.Field("TcMethodType_ManningsN") as IUnitizedField;

            // The user-defined Tc is read from the UserDefinedTcType_TcValue column on this path.
            userDefinedTcField = cflm.Field("UserDefinedTcType_TcValue") as IUnitizedField;
            userDefinedTcField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;

            hydraulicRadiusField = cflm.Field("TcMethodType_HydraulicRadius") as IUnitizedField;

            overlandQLengthField = cflm.Field("FaaType_OverlandQLength") as IUnitizedField;

            rationalMethodCField = cflm.Field("FaaType_RationalMethodC") as IUnitizedField;

            tcMultiplier = cflm.Field("TcMethodType_TcMultiplier") as IUnitizedField;

            velocityField = cflm.Field("LengthAndVelocityType_Velocity") as IUnitizedField;

            scsCNField = cflm.Field("ScsLagType_ScsCN") as IUnitizedField;

            precipField = cflm.Field("Tr55SheetFlowType_TwoYearTwentyFourHourPrecip") as IUnitizedField;

            flowAreaField = cflm.Field("TcMethodType_FlowArea") as IUnitizedField;

            wettedPerimeterField = cflm.Field("TcMethodType_WettedPerimeter") as IUnitizedField;

            channelFactorField = cflm.Field("EspeyWinslowType_ChannelFactor") as IUnitizedField;

            imperviousField = cflm.Field("EspeyWinslowType_PercentImpervious") as IUnitizedField;
            // These fields exist in only one of the two list layouts, so they start as null and
            // are filled below only for the matching layout.
            isPavedField = null;
            flowTypeField = null;
            kCoeffField = null;

            tcMethodField = cflm.Field("TcMethodType") as IEnumeratedField;
            // The list counts as the newer layout as soon as any enumeration member's value
            // exceeds 12. If no member does, for example values 0 to 12, isModern stays false.
            IEnumeratedMember[] enumeratedMembers = tcMethodField.GetEnumeratedMembers();
            bool isModern = false;
            foreach (IEnumeratedMember member in enumeratedMembers) 
            {
                //This is the first modern method
                if (member.EnumerationValue > 12)
                {
                    isModern = true;
                    break;
                }
            }

            // The Friends roughness, additional-time and intercept fields start null.
            // additionalTimeField is never assigned here, so it reaches the caller as null.
            hortonsRoughnessField = null;
            additionalTimeField = null;
            interceptCoeffField = null;

            // Newer lists supply the Friends, HEC-22 intercept and shallow-flow type fields, while
            // older lists supply only the isPaved flag.
            if (isModern)
            {
                hortonsRoughnessField = cflm.Field("FriendsType_HortonsRoughness") as IUnitizedField;
                
                interceptCoeffField = cflm.Field("Hec22ShallowConcType_InterceptCoefficient") as IUnitizedField;

                // Shallow Concentrated Flow propoerties
                flowTypeField = cflm.Field("ShallowConcFlowType");
                kCoeffField = cflm.Field("OtherType_KCoefficient") as IUnitizedField;
            }
            else
            {
                isPavedField = cflm.Field("Tr55ShallowConcentratedFlowType_isPaved");
            }
        }

        /// <summary>
        /// Each setter below copies values onto its method object without checking them, so the
        /// units are whatever the caller read the fields in.
        /// </summary>
        static private void Carter(ICarterTcMethod carter, double hydraulicLength, double slope)
        {
            carter.HydraulicLength = hydraulicLength;
            carter.Slope = slope;
        }

        static private void Eagleson(IEaglesonTcMethod eagleson, double hydraulicLength, double manningsN, double hydraulicRadius, double slope)
        {
            eagleson.HydraulicLength = hydraulicLength;
            eagleson.ManningsN = manningsN;
            eagleson.HydraulicRadius = hydraulicRadius;
            eagleson.Slope = slope;
        }

        static private void EspeyWinslow(IEspeyWinslowTcMethod espey, double channelFactor, double hydraulicLength, double slope, double impervious)
        {
            espey.ChannelFactor = channelFactor;
            espey.HydraulicLength = hydraulicLength;
            espey.Slope = slope;
            espey.Impervious = impervious;
        }
        static private void FAA(IFAATcMethod faa, double rationalC, double hydraulicLength, double slope)
        {
            faa.RationalC = rationalC;
            faa.OverlandQLength = hydraulicLength;
            // The slope arrives here already in percent, because both callers multiply the
            // feet-per-foot value by 100.
            faa.Slope = slope;
        }
        static private void Hec22Conc(IHec22ShallowConcTcMethod hec22Conc, double interceptCoeff, double hydraulicLength, double slope)
        {
            hec22Conc.InterceptCoeff = interceptCoeff;
            hec22Conc.HydraulicLength = hydraulicLength;
            // The slope is already in percent, multiplied by 100 in the callers, while the length
            // is in feet.
            hec22Conc.Slope = slope;
        }

        static private void Hec22Sheet(IHec22SheetTcMethod hec22Sheet, double manningsN, double hydraulicLength, double slope, IIntensityRainfallCurve rainfallCurve)
        {
            // A distribution-type curve is translated into an intensity curve through the library
            // before it is stored. A null curve, or one of any other group type, is stored as
            // given.
            if (rainfallCurve != null && rainfallCurve.StormEventGroupType == StormEventGroupTypeEnum.Distribution)
            {
                rainfallCurve = RainfallCurveLibrary.TranslateCurveToIntensity(rainfallCurve as IFixedStepRainfallCurve);
            }
            hec22Sheet.ManningsN = manningsN;
            hec22Sheet.HydraulicLength = hydraulicLength;
            hec22Sheet.Slope = slope;
            hec22Sheet.Rainfall = rainfallCurve;
        }

        static private void KerbyHathaway(IKerbyHathawayTcMethod kerby, double hydraulicLength, double manningsN, double slope)
        {
            kerby.HydraulicLength = hydraulicLength;
            kerby.ManningsN = manningsN;
            kerby.Slope = slope;
        }

        static private void KirpichPA(IKirpichTcMethod kirpich, double hydraulicLength, double slope, double tcMultiplier)
        {
            kirpich.HydraulicLength = hydraulicLength;
            kirpich.Slope = slope;
            kirpich.TcMultiplier = tcMultiplier;
        }

        static private void KirpichTN(IKirpichTcMethod kirpich, double hydraulicLength, double slope, double tcMultiplier)
        {
            kirpich.HydraulicLength = hydraulicLength;
            kirpich.Slope = slope;
            kirpich.TcMultiplier = tcMultiplier;
        }

        static private void LengthVelocity(ILengthAndVelocityTcMethod lv, double hydraulicLength, double velocity)
        {
            lv.HydraulicLength = hydraulicLength;
            lv.Velocity = velocity;
        }

        static private void SCSLag(ISCSLagTcMethod scs, double hydraulicLength, double CN, double slope)
        {
            scs.HydraulicLength = hydraulicLength;
            scs.CN = CN;
            scs.Slope = slope;
        }

        static private void TR55ChannelFlow(ITR55ChannelFlowTcMethod channel, double hydraulicLength, double flowArea, double wettedPerimeter, double slope, double manningsN)
        {
            channel.HydraulicLength = hydraulicLength;
            channel.FlowArea = flowArea;
            channel.WettedPerimeter = wettedPerimeter;
            channel.Slope = slope;
            channel.ManningsN = manningsN;
        }
        
        static private void TR55ShallowConcentrated(ITR55ShallowConcTcMethod shallow, double hydraulicLength, double slope, bool paved, ShallowConcFlowType flowType, double kCoeff)
        {
            shallow.HydraulicLength = hydraulicLength;
            shallow.Slope = slope;
            // Paved and FlowType are set together. On the newer-layout path Paved stays false and
            // FlowType carries the choice.
            shallow.Paved = paved;
            shallow.FlowType = flowType;
            shallow.KCoeff = kCoeff;
        }

        static private void TR55SheetFlow(ITR55SheetFlowTcMethod sheet, double manningsN, double hydraulicLength, double P, double slope)
        {
            sheet.ManningsN = manningsN;
            sheet.HydraulicLength = hydraulicLength;
            // P is the value of the Tr55SheetFlowType_TwoYearTwentyFourHourPrecip field, read in
            // that field's current working unit.
            sheet.RainfallDepth = P;
            sheet.Slope = slope;
        }

        static private void UserDefined(IUserDefinedTcMethod ud, double tc)
        {
            // The value is in hours, because both callers set the user-defined Tc field to hours
            // before reading it.
            ud.Tc = tc;
        }

        static private void WallingfordTc(IWallingfordTcMethod wallingford, double hydraulicLength, double slope)
        {
            wallingford.HydraulicLength = hydraulicLength;
            wallingford.Slope = slope;
        }

        static private void Friends(IFriendsTcMethod friends, double hydraulicLength, double slope, double horton)
        {
            friends.HydraulicLength = hydraulicLength;
            friends.Slope = slope;
            // The Horton value comes from the FriendsType_HortonsRoughness field, which exists
            // only in the newer list layout.
            friends.HortonFrictionCoefficient = horton;
        }

        static private void Kinematic(IKinematicTcMethod kinematic, double hydraulicLength, double slope, double friction, IIntensityRainfallCurve rainfallCurve, double additionalTime)
        {
            // Uses the same translation as Hec22Sheet, so a distribution curve is stored as an
            // intensity curve.
            if (rainfallCurve != null && rainfallCurve.StormEventGroupType == StormEventGroupTypeEnum.Distribution)
            {
                rainfallCurve = RainfallCurveLibrary.TranslateCurveToIntensity(rainfallCurve as IFixedStepRainfallCurve);
            }
            kinematic.HydraulicLength = hydraulicLength;
            kinematic.Slope = slope;
            kinematic.ManningsN = friction;
            kinematic.Rainfall = rainfallCurve;
            // The additional time is in minutes when it comes from GetTcMethodFor, and is zero
            // when it comes from the core Compute.
            kinematic.AdditionalTime = additionalTime;
        }
        static private void Bransby(IBransbyWilliamsTcMethod bransby, double hydraulicLength, double slope, double area)
        {
            bransby.HydraulicLength = hydraulicLength;
            bransby.Slope = slope;
            // The area is in hectares, converted from acres by the Bransby cases.
            bransby.Area = area;
        }

        /// <summary>
        /// Answers the Unified Catchment Area if is used, or the Area from Alternatives if the value from the Unified is not used.
        /// </summary>
        /// <param name="domainDataSet"></param>
        /// <param name="hydrologicAlternativeID"></param>
        /// <param name="elementID"></param>
        /// <returns></returns>
        static private double GetCatchmentArea(IDomainDataSet domainDataSet, int hydrologicAlternativeID, int elementID)
        {
            // The catchment element manager provides the unified-area result field used when no
            // alternative is given.
            IDomainElementManager dem = domainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);

            IUnitizedField unitField = null;
            // Alternative 0 takes the unified area result; any other alternative chooses between
            // the scaled area, a composite CN area and the plain hydrologic area.
            if (hydrologicAlternativeID == 0)
            {
                unitField = dem.ResultField("GravityDerivedPolygonResults_UnifiedArea", "GravityDerivedEngine", "GravityDerivedPolygonResults") as IUnitizedField;
            }
            else
            {
                IField scaleAreaField = domainDataSet.FieldManager.AlternativeField("Hydrologic_UseScaledArea", (int)AlternativeType.HydrologicAlternative, (int)DomainElementType.CatchmentElementManager, hydrologicAlternativeID);
                if ((bool)scaleAreaField.GetValue(elementID))
                {
                    IAlternativeManager alternativesManager = domainDataSet.AlternativeManager(1);
                    // The scaled area is read from the first element ID of AlternativeManager(1),
                    // not from the hydrologic alternative passed in.
                    int alternativeManagerID = alternativesManager.ElementIDs()[0];
                    unitField = domainDataSet.FieldManager.AlternativeField("HMIGeometryScaledArea", 1, 22, alternativeManagerID) as IUnitizedField;
                }
                else
                {
                    IField runoffMethodField = domainDataSet.FieldManager.AlternativeField("RunoffMethodType", "Hydrologic", "Catchment", hydrologicAlternativeID);
                    IField lossMethodTypeField = domainDataSet.FieldManager.AlternativeField("LossMethodType", "Hydrologic", "Catchment", hydrologicAlternativeID);
                    RunoffMethodTypeEnum runoffMethod = (RunoffMethodTypeEnum)runoffMethodField.GetValue(elementID);
                    // A composite area is used only when all of these hold: the runoff method is
                    // rational or unit hydrograph, the loss method is SCS curve number, and the CN
                    // input type is Advanced. Any other combination falls through to
                    // Hydrologic_Area.
                    if (runoffMethod == RunoffMethodTypeEnum.Rational || runoffMethod == RunoffMethodTypeEnum.Unit_Hydrograph)
                    {
                        LossMethodTypeEnum lossMethodType = (LossMethodTypeEnum)lossMethodTypeField.GetValue(elementID);
                        if (lossMethodType == LossMethodTypeEnum.ScsCurveNumber)
                        {
                            IField cnInputTypeField = domainDataSet.FieldManager.AlternativeField("CNInputType", "Hydrologic", "Catchment", hydrologicAlternativeID);
                            if ((CNInputTypeEnum)cnInputTypeField.GetValue(elementID) == CNInputTypeEnum.Advanced)
                            {
                                // This early return skips the acres setting below, but
                                // GetCnCompositeArea already sums its rows in acres.
                                return GetCnCompositeArea(domainDataSet, elementID, hydrologicAlternativeID);
                            }
                        }
                    }
                    unitField = domainDataSet.FieldManager.AlternativeField("Hydrologic_Area", (int)AlternativeType.HydrologicAlternative, (int)DomainElementType.CatchmentElementManager, hydrologicAlternativeID) as IUnitizedField;
                }
            }

            // Every field chosen above is read in acres, the unit the Bransby cases convert to
            // hectares.
            unitField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Acres;
            return unitField.GetDoubleValue(elementID);

        }

        /// <summary>
        /// Sums the Area column of the alternative's CN area list in acres; for example, rows of
        /// 2.5 and 1.5 acres give 4, and a list with no rows gives 0.
        /// </summary>
        static private double GetCnCompositeArea(IDomainDataSet domainDataSet, int elementID, int hydrologicAlternativeID)
        {
            IField cnAreaListField = domainDataSet.FieldManager.AlternativeField("CnAreaList", "Hydrologic", "Catchment", hydrologicAlternativeID);
            ICollectionFieldListManager clfm = (ICollectionFieldListManager)cnAreaListField.GetValue(elementID);
            IUnitizedField areaField = clfm.Field("CnAreaList_Area") as IUnitizedField;
            areaField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Acres;
            double area = 0.0;
            for (int row = 0; row < clfm.Count; row++) 
            {
                area += areaField.GetDoubleValue(row);
            }
            return area;
        }
        
	}		
}
