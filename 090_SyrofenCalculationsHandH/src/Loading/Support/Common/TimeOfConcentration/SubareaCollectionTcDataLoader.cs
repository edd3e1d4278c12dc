/*
 * Supplies the time-of-concentration input fields for a subarea collection by overriding
 * GetTcFields. Each out parameter gets a field looked up by name from the collection field list
 * manager and cast to a unitized or enumerated field. Length, slope, user-defined Tc and
 * additional time also get a working unit. Which of the optional fields are fetched depends on
 * whether the Tc method enumeration has any member valued above 12.
 */
using Syrofen.Support.Support;
using Syrofen.Calculations.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Common.TimeOfConcentration;

namespace Syrofen.Calculations.HandH.Loading.Support.Common.TimeOfConcentration
{
	public class SubareaCollectionTcDataLoader : TimeOfConcentrationDataLoader
	{
		/// <summary>
		/// Passes both arguments straight to the base loader and keeps no state of its own.
		/// </summary>
		public SubareaCollectionTcDataLoader(IDomainDataSet domainDataSet, INumericalEngineInput engineInput) : base(domainDataSet, engineInput)
		{
		}


        /// <summary>
        /// Every out parameter must be assigned on every path, so fields that do not apply are set
        /// to null. Callers must therefore expect null for the paved flag, flow type, K
        /// coefficient, Horton roughness, additional time and intercept coefficient.
        /// </summary>
        protected override void GetTcFields(ICollectionFieldListManager cflm, out IUnitizedField hydraulicLengthField, out IUnitizedField slopeField, out IUnitizedField manningsNField,
                                                    out IUnitizedField userDefinedTcField, out IUnitizedField hydraulicRadiusField, out IUnitizedField overlandQLengthField, out IUnitizedField rationalMethodCField,
                                                    out IUnitizedField tcMultiplier, out IUnitizedField velocityField, out IUnitizedField scsCNField, out IUnitizedField precipField,
                                                    out IField isPavedField, out IUnitizedField flowAreaField, out IUnitizedField wettedPerimeterField,
                                                    out IUnitizedField channelFactorField, out IUnitizedField imperviousField, out IEnumeratedField tcMethodField,
                                                    out IUnitizedField hortonsRoughnessField, out IUnitizedField additionalTimeField, out IUnitizedField interceptCoeffField, 
                                                    out IField flowTypeField, out IUnitizedField kCoeffField)
        {
            // If the named field is missing or not unitized, the `as` cast gives null and setting
            // its working unit on the next line throws a NullReferenceException.
            hydraulicLengthField = cflm.Field("TcMethodType_HydraulicLength") as IUnitizedField;
            hydraulicLengthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            slopeField = cflm.Field("TcMethodType_Slope") as IUnitizedField;
            slopeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;

            // Manning's n and most of the fields below get no working unit here.
            manningsNField = cflm.Field("TcMethodType_ManningsN") as IUnitizedField;

            userDefinedTcField = cflm.Field("SubareaCollection_TcValue") as IUnitizedField;
            // In hours, the unit of 086's user-defined Tc method (the composite Tc is in hours).
            userDefinedTcField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;

            hydraulicRadiusField = cflm.Field("TcMethodType_HydraulicRadius") as IUnitizedField;
            overlandQLengthField = cflm.Field("FaaType_OverlandQLength") as IUnitizedField;
            rationalMethodCField = cflm.Field("FaaType_RationalMethodC") as IUnitizedField;
            tcMultiplier = cflm.Field("TcMethodType_TcMultiplier") as IUnitizedField;
            velocityField = cflm.Field("LengthAndVelocityType_Velocity") as IUnitizedField;
            scsCNField = cflm.Field("ScsLagType_ScsCN") as IUnitizedField;
            precipField = cflm.Field("Tr55SheetFlowType_TwoYearTwentyFourHourPrecip") as IUnitizedField;
            // These are placeholders; the branch at the end may reassign them.
            isPavedField = null;
            flowTypeField = null;
            kCoeffField = null;
            flowAreaField = cflm.Field("TcMethodType_FlowArea") as IUnitizedField;
            wettedPerimeterField = cflm.Field("TcMethodType_WettedPerimeter") as IUnitizedField;
            channelFactorField = cflm.Field("EspeyWinslowType_ChannelFactor") as IUnitizedField;
            imperviousField = cflm.Field("EspeyWinslowType_PercentImpervious") as IUnitizedField;
            tcMethodField = cflm.Field("TcMethodType") as IEnumeratedField;
            
            //New TC method types Ver 10.
            const int _firstNewMethod = 12;
            // Newer methods are detected from the enumeration's own members. For example, members
            // valued 1 to 12 leave the flag false, while any member valued 13 sets it true and
            // ends the loop. A member equal to 12 does not count because the test is strictly
            // greater than.
            IEnumeratedMember[] members = tcMethodField.GetEnumeratedMembers();
            bool newTcMethod = false;
            foreach (IEnumeratedMember member in members)
            {
                if (member.EnumerationValue > _firstNewMethod)
                {
                    newTcMethod = true;
                    break;
                }
            }
            
            // Assigned up front so these are defined even when the new-method branch is skipped.
            hortonsRoughnessField = null;
            additionalTimeField = null;
            interceptCoeffField = null;

            if (newTcMethod)
            {
                hortonsRoughnessField = cflm.Field("FriendsType_HortonsRoughness") as IUnitizedField;
                interceptCoeffField = cflm.Field("Hec22ShallowConcType_InterceptCoefficient") as IUnitizedField;
                additionalTimeField = cflm.Field("TcMethodType_AdditionalTime") as IUnitizedField;
                // Additional time is read in minutes, while the user-defined Tc above is read in
                // hours.
                additionalTimeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;

                // Flow type is kept as a plain field, like the paved flag, rather than a unitized
                // one.
                flowTypeField = (IField)cflm.Field("ShallowConcFlowType");
                kCoeffField = cflm.Field("OtherType_KCoefficient") as IUnitizedField;
            }
            else
                isPavedField = cflm.Field("Tr55ShallowConcentratedFlowType_isPaved");
        }
    }
}
