/*
 * Holds one curb-inlet-on-grade worksheet and works out its gutter-flow and interception results.
 * Input values are read on demand from per-id fields held by the element's manager and cached in
 * backing fields that start as NaN. Results are computed on first read by a gutter section
 * calculator and a curb inlet calculator, then written to both the cache and the manager field
 * through each property's setter. Each getter pulls its own inputs, so any read can set off a
 * chain of calculations. WorksheetSolveFor decides whether Efficiency or CurbOpeningLength is
 * computed or read as stored input.
 */
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Hydraulics.InletElements;
using Syrofen.Support.Support;
using System;
using System.Collections;

namespace Syrofen.FlowMaster.Domain.Inlets
{
    #region CurbInletOnGradeWorksheetElement

    public class CurbInletOnGradeWorksheetElement : WorksheetElement
    {
        #region Fields
        
        /// <summary>
        /// Every cache starts as NaN, which means "not loaded or not computed yet". The getters
        /// test this with Equals, because double.Equals treats NaN as equal to NaN while == would
        /// always be false. Nothing in this class sets a cache back to NaN, so a cached value stays
        /// until its setter is called.
        /// </summary>
        double m_Discharge = double.NaN;
        double m_Slope = double.NaN;
        double m_GutterWidth = double.NaN;
        double m_GutterCrossSlope = double.NaN;
        double m_RoadCrossSlope = double.NaN;
        double m_RoughnessCoefficient = double.NaN;
        double m_Efficiency = double.NaN;
        double m_CurbOpeningLength = double.NaN;
        double m_LocalDepression = double.NaN;
        double m_LocalDepressionWidth = double.NaN;
        double m_InterceptedFlow = double.NaN;
        double m_BypassFlow = double.NaN;
        double m_Spread = double.NaN;
        double m_Depth = double.NaN;
        double m_FlowArea = double.NaN;
        double m_GutterDepression = double.NaN;
        double m_TotalDepression = double.NaN;
        double m_Velocity = double.NaN;
        double m_EquivalentCrossSlope = double.NaN;
        double m_LengthFactor = double.NaN;
        double m_TotalInterceptionLength = double.NaN;
        /// <summary>
        /// This one list instance is refilled by the RatingTableSetupCollection getter on every
        /// read, unless the setter replaces it with the caller's list.
        /// </summary>
        ArrayList m_RatingTableSetupCollection = new ArrayList();

        /// <summary>
        /// Computes spread, depth, flow area, gutter depression and velocity from the gutter
        /// geometry.
        /// </summary>
        ConventionalGutterSection m_GutterCalculator = new ConventionalGutterSection();
        /// <summary>
        /// Computes the inlet-specific values: equivalent cross slope, interception length, length
        /// factor, efficiency, opening length, intercepted and bypass flow, and total depression.
        /// </summary>
        CurbInletOnGrade m_CurbInletOnGradeCalculator = new CurbInletOnGrade();

        #endregion


        #region Constructors
        
        /// <summary>
        /// All state is passed to the base element. The calculators and caches are set up by the
        /// field initializers.
        /// </summary>
        public CurbInletOnGradeWorksheetElement(int id, IModelingElementManager manager, ISupportElementManagerDataBroker dataBroker)
            : base(id, manager, dataBroker)
        { }

        #endregion


        #region Public Methods

        /// <summary>
        /// Reads every result property once so that each cached value is computed and written back
        /// to the manager. The order does not change the results, because each getter pulls its own
        /// dependencies first. A value already computed by an earlier read is just returned from
        /// its cache, so later reads in this list cost little.
        /// </summary>
        public override void Solve()
        {
            //force calculators to solve
            double dummyResult = Efficiency;
            dummyResult = CurbOpeningLength;
            dummyResult = InterceptedFlow;
            dummyResult = BypassFlow;
            dummyResult = Spread;
            dummyResult = Depth;
            dummyResult = FlowArea;
            dummyResult = GutterDepression;
            dummyResult = TotalDepression;
            dummyResult = Velocity;
            dummyResult = EquivalentCrossSlope;
            dummyResult = LengthFactor;
            dummyResult = TotalInterceptionLength;
        }

        #endregion


        #region Public Properties

        /// <summary>
        /// Input pattern: read from the manager on the first get and cached, then written through
        /// to both places on set. Setting an input does not clear results that are already cached
        /// in this class.
        /// </summary>
        public double Discharge
        {
            get
            {
                if (m_Discharge.Equals(double.NaN))
                    m_Discharge = (double)((CurbInletOnGradeWorksheetElementManager)Manager).DischargeField.GetValue(Id);
                return m_Discharge;
            }
            set
            {
                m_Discharge = value;
                ((CurbInletOnGradeWorksheetElementManager)Manager).DischargeField.SetValue(Id, value);
            }
        }

        /// <summary>
        /// Longitudinal slope, used by the spread and total interception length calculations.
        /// </summary>
        public double Slope
        {
            get
            {
                if (m_Slope.Equals(double.NaN))
                    m_Slope = (double)((CurbInletOnGradeWorksheetElementManager)Manager).SlopeField.GetValue(Id);
                return m_Slope;
            }
            set
            {
                m_Slope = value;
                ((CurbInletOnGradeWorksheetElementManager)Manager).SlopeField.SetValue(Id, value);
            }
        }
       
        /// <summary>
        /// Gutter width input, used by the spread, depth, flow area, gutter depression and
        /// equivalent cross slope calculations.
        /// </summary>
        public double GutterWidth
        {
            get
            {
                if (m_GutterWidth.Equals(double.NaN))
                    m_GutterWidth = (double)((CurbInletOnGradeWorksheetElementManager)Manager).GutterWidthField.GetValue(Id);
                return m_GutterWidth;
            }
            set
            {
                m_GutterWidth = value;
                ((CurbInletOnGradeWorksheetElementManager)Manager).GutterWidthField.SetValue(Id, value);
            }
        }

        public double GutterCrossSlope
        {
            get
            {
                if (m_GutterCrossSlope.Equals(double.NaN))
                    m_GutterCrossSlope = (double)((CurbInletOnGradeWorksheetElementManager)Manager).GutterCrossSlopeField.GetValue(Id);
                return m_GutterCrossSlope;
            }
            set
            {
                m_GutterCrossSlope = value;
                ((CurbInletOnGradeWorksheetElementManager)Manager).GutterCrossSlopeField.SetValue(Id, value);
            }
        }

        /// <summary>
        /// Road cross slope input. Together with GutterCrossSlope and GutterWidth, it sets the
        /// gutter section shape.
        /// </summary>
        public double RoadCrossSlope
        {
            get
            {
                if (m_RoadCrossSlope.Equals(double.NaN))
                    m_RoadCrossSlope = (double)((CurbInletOnGradeWorksheetElementManager)Manager).RoadCrossSlopeField.GetValue(Id);
                return m_RoadCrossSlope;
            }
            set
            {
                m_RoadCrossSlope = value;
                ((CurbInletOnGradeWorksheetElementManager)Manager).RoadCrossSlopeField.SetValue(Id, value);
            }
        }

        /// <summary>
        /// Roughness input, passed to both the spread and interception length calculations.
        /// SelectedFrictionMethod is fixed to Manning's for this element.
        /// </summary>
        public double RoughnessCoefficient
        {
            get
            {
                if (m_RoughnessCoefficient.Equals(double.NaN))
                    m_RoughnessCoefficient = (double)((CurbInletOnGradeWorksheetElementManager)Manager).RoughnessCoefficientField.GetValue(Id);
                return m_RoughnessCoefficient;
            }
            set
            {
                m_RoughnessCoefficient = value;
                ((CurbInletOnGradeWorksheetElementManager)Manager).RoughnessCoefficientField.SetValue(Id, value);
            }
        }

        /// <summary>
        /// Efficiency is computed only when the worksheet solves for it. Otherwise it is an input
        /// read from the manager.
        /// </summary>
        public double Efficiency
        {
            get
            {
                if (m_Efficiency.Equals(double.NaN))
                {
                    if (WorksheetSolveFor == WorksheetSolveFor.Efficiency)
                    {
                        // Validation runs before any calculation. Reading CurbOpeningLength here
                        // loads the stored input, because in this mode CurbOpeningLength is not
                        // the value being solved for.
                        if (CurbOpeningLength < 0)
                            throw new Exception(TextManager.Current["fmCurbOpeningLengthMustBeEqualToOrGreaterThanZero"]);
                        // A negative depression is rejected only when the width, rounded to 8
                        // decimals, is nonzero. For example, depression -0.5 with width 0 passes
                        // this check, but then fails the next one, because width ≤ 0 while the
                        // depression rounds to -0.5. Depression 0 with width 0 passes both checks.
                        if (LocalDepression < 0 && Math.Round(LocalDepressionWidth, 8) != 0)
                            throw new Exception(TextManager.Current["fmLocalDepressionMustBeEqualToOrGreaterThanZero"]);
                        if (LocalDepressionWidth <= 0 && Math.Round(LocalDepression, 8) != 0)
                            throw new Exception(TextManager.Current["fmLocalDepressionWidthMustBeGreaterThanZero"]);
                        // Assigning the property rather than the field stores the result in the
                        // manager as well. LengthFactor pulls CurbOpeningLength and
                        // TotalInterceptionLength, and through them EquivalentCrossSlope, Spread
                        // and GutterDepression.
                        Efficiency = m_CurbInletOnGradeCalculator.CalculateEfficiency(LengthFactor);
                    }
                    else
                        m_Efficiency = (double)((CurbInletOnGradeWorksheetElementManager)Manager).EfficiencyField.GetValue(Id);
                }
                return m_Efficiency;
            }
            set
            {
                m_Efficiency = value;
                ((CurbInletOnGradeWorksheetElementManager)Manager).EfficiencyField.SetValue(Id, value);
            }
        }

        /// <summary>
        /// This mirrors Efficiency: the opening length is computed only when it is the solve-for
        /// value. Otherwise it is loaded as an input.
        /// </summary>
        public double CurbOpeningLength
        {
            get
            {
                if (m_CurbOpeningLength.Equals(double.NaN))
                {
                    if (WorksheetSolveFor == WorksheetSolveFor.CurbOpeningLength)
                    {
                        // Same pair of depression checks as in Efficiency, with the same 8-decimal
                        // rounding. There is no length check here because the length is the value
                        // being produced.
                        if (LocalDepression < 0 && Math.Round(LocalDepressionWidth, 8) != 0)
                            throw new Exception(TextManager.Current["fmLocalDepressionMustBeEqualToOrGreaterThanZero"]);
                        if (LocalDepressionWidth <= 0 && Math.Round(LocalDepression, 8) != 0)
                            throw new Exception(TextManager.Current["fmLocalDepressionWidthMustBeGreaterThanZero"]);
                        // Efficiency is read from the manager here, because the solve-for mode is
                        // not Efficiency. This is what keeps Efficiency and CurbOpeningLength from
                        // calling each other without end.
                        CurbOpeningLength = m_CurbInletOnGradeCalculator.CalculateLength(TotalInterceptionLength, Efficiency);
                    }
                    else
                        m_CurbOpeningLength = (double)((CurbInletOnGradeWorksheetElementManager)Manager).CurbOpeningLengthField.GetValue(Id);
                }
                return m_CurbOpeningLength;
            }
            set
            {
                m_CurbOpeningLength = value;
                ((CurbInletOnGradeWorksheetElementManager)Manager).CurbOpeningLengthField.SetValue(Id, value);
            }
        }

        /// <summary>
        /// Local depression at the inlet. It feeds TotalDepression and EquivalentCrossSlope and is
        /// checked together with LocalDepressionWidth.
        /// </summary>
        public double LocalDepression
        {
            get
            {
                if (m_LocalDepression.Equals(double.NaN))
                    m_LocalDepression = (double)((CurbInletOnGradeWorksheetElementManager)Manager).LocalDepressionField.GetValue(Id);
                return m_LocalDepression;
            }
            set
            {
                m_LocalDepression = value;
                ((CurbInletOnGradeWorksheetElementManager)Manager).LocalDepressionField.SetValue(Id, value);
            }
        }

        public double LocalDepressionWidth
        {
            get
            {
                if (m_LocalDepressionWidth.Equals(double.NaN))
                    m_LocalDepressionWidth = (double)((CurbInletOnGradeWorksheetElementManager)Manager).LocalDepressionWidthField.GetValue(Id);
                return m_LocalDepressionWidth;
            }
            set
            {
                m_LocalDepressionWidth = value;
                ((CurbInletOnGradeWorksheetElementManager)Manager).LocalDepressionWidthField.SetValue(Id, value);
            }
        }

        /// <summary>
        /// Intercepted flow is always derived, from Efficiency and Discharge, so reading it can
        /// trigger the whole efficiency chain.
        /// </summary>
        public double InterceptedFlow
        {
            get
            {
                if (m_InterceptedFlow.Equals(double.NaN))
                    InterceptedFlow = m_CurbInletOnGradeCalculator.CalculateInterceptedFlow(Efficiency, Discharge);
                return m_InterceptedFlow;
            }
            set
            {
                m_InterceptedFlow = value;
                ((CurbInletOnGradeWorksheetElementManager)Manager).InterceptedFlowField.SetValue(Id, value);
            }
        }

        /// <summary>
        /// Bypass flow is derived from Discharge and InterceptedFlow, so it depends on the
        /// intercepted value being computed first.
        /// </summary>
        public double BypassFlow
        {
            get
            {
                if (m_BypassFlow.Equals(double.NaN))
                    BypassFlow = m_CurbInletOnGradeCalculator.CalculateBypassFlow(Discharge, InterceptedFlow);
                return m_BypassFlow;
            }
            set
            {
                m_BypassFlow = value;
                ((CurbInletOnGradeWorksheetElementManager)Manager).BypassFlowField.SetValue(Id, value);
            }
        }

        /// <summary>
        /// Spread is the root of the gutter calculations. Depth, FlowArea, EquivalentCrossSlope and
        /// therefore the interception length all rely on it.
        /// </summary>
        public double Spread
        {
            get
            {
                if (m_Spread.Equals(double.NaN))
                    Spread = m_GutterCalculator.CalculateSpread(GutterWidth, RoadCrossSlope, GutterCrossSlope, RoughnessCoefficient, Discharge, Slope);
                return m_Spread;
            }
            set
            {
                m_Spread = value;
                ((CurbInletOnGradeWorksheetElementManager)Manager).SpreadField.SetValue(Id, value);
            }
        }

        /// <summary>
        /// Depth needs Spread, so the first read of Depth also computes and stores Spread.
        /// </summary>
        public double Depth
        {
            get
            {
                if (m_Depth.Equals(double.NaN))
                    Depth = m_GutterCalculator.CalculateGutterDepth(Spread, GutterWidth, RoadCrossSlope, GutterCrossSlope);
                return m_Depth;
            }
            set
            {
                m_Depth = value;
                ((CurbInletOnGradeWorksheetElementManager)Manager).DepthField.SetValue(Id, value);
            }
        }

        /// <summary>
        /// Flow area uses both Depth and Spread, pulling in those two caches if they are still NaN.
        /// </summary>
        public double FlowArea
        {
            get
            {
                if (m_FlowArea.Equals(double.NaN))
                    FlowArea = m_GutterCalculator.CalculateFlowArea(Depth, Spread, GutterWidth, RoadCrossSlope, GutterCrossSlope);
                return m_FlowArea;
            }
            set
            {
                m_FlowArea = value;
                ((CurbInletOnGradeWorksheetElementManager)Manager).FlowAreaField.SetValue(Id, value);
            }
        }

        /// <summary>
        /// Depends only on the gutter geometry inputs, not on the discharge.
        /// </summary>
        public double GutterDepression
        {
            get
            {
                if (m_GutterDepression.Equals(double.NaN))
                    GutterDepression = m_GutterCalculator.CalculateGutterDepression(GutterCrossSlope, RoadCrossSlope, GutterWidth);
                return m_GutterDepression;
            }
            set
            {
                m_GutterDepression = value;
                ((CurbInletOnGradeWorksheetElementManager)Manager).GutterDepressionField.SetValue(Id, value);
            }
        }

        /// <summary>
        /// Combines the LocalDepression input with the computed GutterDepression.
        /// </summary>
        public double TotalDepression
        {
            get
            {
                if (m_TotalDepression.Equals(double.NaN))
                    TotalDepression = m_CurbInletOnGradeCalculator.CalculateTotalDepression(LocalDepression, GutterDepression);
                return m_TotalDepression;
            }
            set
            {
                m_TotalDepression = value;
                ((CurbInletOnGradeWorksheetElementManager)Manager).TotalDepressionField.SetValue(Id, value);
            }
        }

        /// <summary>
        /// Velocity is derived from Discharge and FlowArea, so it follows the Spread → Depth →
        /// FlowArea chain.
        /// </summary>
        public double Velocity
        {
            get
            {
                if (m_Velocity.Equals(double.NaN))
                    Velocity = m_GutterCalculator.CalculateVelocityGivenDischarge(Discharge, FlowArea);
                return m_Velocity;
            }
            set
            {
                m_Velocity = value;
                ((CurbInletOnGradeWorksheetElementManager)Manager).VelocityField.SetValue(Id, value);
            }
        }

        /// <summary>
        /// The equivalent cross slope takes seven values, including the computed GutterDepression
        /// and Spread. It is the only path by which the local depression inputs reach the
        /// interception length.
        /// </summary>
        public double EquivalentCrossSlope
        {
            get
            {
                if (m_EquivalentCrossSlope.Equals(double.NaN))
                    EquivalentCrossSlope = m_CurbInletOnGradeCalculator.CalculateEquivalentCrossSlope(GutterWidth,
                        RoadCrossSlope, GutterCrossSlope, GutterDepression, LocalDepression, LocalDepressionWidth, Spread);
                return m_EquivalentCrossSlope;
            }
            set
            {
                m_EquivalentCrossSlope = value;
                ((CurbInletOnGradeWorksheetElementManager)Manager).EquivalentCrossSlopeField.SetValue(Id, value);
            }
        }

        /// <summary>
        /// Length factor relates the opening length to the total interception length. Efficiency is
        /// derived from it when Efficiency is the solve-for value.
        /// </summary>
        public double LengthFactor
        {
            get
            {
                if (m_LengthFactor.Equals(double.NaN))
                    LengthFactor = m_CurbInletOnGradeCalculator.CalculateLengthFactor(CurbOpeningLength, TotalInterceptionLength);
                return m_LengthFactor;
            }
            set
            {
                m_LengthFactor = value;
                ((CurbInletOnGradeWorksheetElementManager)Manager).LengthFactorField.SetValue(Id, value);
            }
        }

        /// <summary>
        /// Total interception length is derived from Discharge, Slope, RoughnessCoefficient and
        /// EquivalentCrossSlope. Both solve modes use it.
        /// </summary>
        public double TotalInterceptionLength
        {
            get
            {
                if (m_TotalInterceptionLength.Equals(double.NaN))
                    TotalInterceptionLength = m_CurbInletOnGradeCalculator.CalculateTotalInterceptionLength(Discharge, Slope, RoughnessCoefficient, EquivalentCrossSlope);
                return m_TotalInterceptionLength;
            }
            set
            {
                m_TotalInterceptionLength = value;
                ((CurbInletOnGradeWorksheetElementManager)Manager).TotalInterceptionLengthField.SetValue(Id, value);
            }
        }

        /// <summary>
        /// Always reports Manning's. The setter ignores the value it is given, so the friction
        /// method cannot be changed for this element.
        /// </summary>
        public override SelectedFrictionMethod SelectedFrictionMethod
        {
            get
            {
                return SelectedFrictionMethod.Mannings;
            }
            set
            {
            }
        }

        /// <summary>
        /// Rebuilds the list from the manager's collection field on each read. It clears and
        /// refills the same ArrayList instance, so a list obtained from an earlier read changes
        /// when this is read again.
        /// </summary>
        public override ArrayList RatingTableSetupCollection
        {
            get
            {
                m_RatingTableSetupCollection.Clear();
                // The field value is a row-based list. Each row holds the FieldID, Minimum,
                // Maximum and Increment columns, read back as doubles.
                ICollectionFieldListManager ratingTableSetupList = (ICollectionFieldListManager)((CurbInletOnGradeWorksheetElementManager)Manager).RatingTableSetupField.GetValue(Id);
                for (int i = 0; i < ratingTableSetupList.Count; i++)
                {
                    RatingTableSetupElement ratingTableSetupElement = new RatingTableSetupElement();
                    ratingTableSetupElement.FieldID = (double)ratingTableSetupList.Field("FieldID").GetValue(i);
                    ratingTableSetupElement.Minimum = (double)ratingTableSetupList.Field("Minimum").GetValue(i);
                    ratingTableSetupElement.Maximum = (double)ratingTableSetupList.Field("Maximum").GetValue(i);
                    ratingTableSetupElement.Increment = (double)ratingTableSetupList.Field("Increment").GetValue(i);
                    m_RatingTableSetupCollection.Add(ratingTableSetupElement);
                }
                return m_RatingTableSetupCollection;
            }
            set
            {
                // The value must be non-null and contain only RatingTableSetupElement items,
                // because each item is cast when it is written. The caller's list is kept by
                // reference as the cache.
                m_RatingTableSetupCollection = value;
                ICollectionFieldListManager ratingTableSetupList = (ICollectionFieldListManager)((CurbInletOnGradeWorksheetElementManager)Manager).RatingTableSetupField.GetValue(Id);
                // Deletes rows from index 0 until none are left, which empties the stored
                // collection before the new rows are added.
                while (ratingTableSetupList.Count != 0)
                {
                    ratingTableSetupList.Delete(0);
                }
                IEditField fieldIdField = (IEditField)ratingTableSetupList.Field("FieldID");
                IEditField minimumField = (IEditField)ratingTableSetupList.Field("Minimum");
                IEditField maximumField = (IEditField)ratingTableSetupList.Field("Maximum");
                IEditField incrementField = (IEditField)ratingTableSetupList.Field("Increment");
                for (int i = 0; i < m_RatingTableSetupCollection.Count; i++)
                {
                    // Add returns the index of the new row. That index addresses the row in each
                    // column field, so the four values land in the same row.
                    int index = ratingTableSetupList.Add();
                    fieldIdField.SetValue(index, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).FieldID);
                    minimumField.SetValue(index, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Minimum);
                    maximumField.SetValue(index, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Maximum);
                    incrementField.SetValue(index, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Increment);
                }
                ((CurbInletOnGradeWorksheetElementManager)Manager).RatingTableSetupField.SetValue(Id, ratingTableSetupList);
            }
        }

        #endregion


        #region Protected Properties

        /// <summary>
        /// A new worksheet solves for Efficiency unless told otherwise. In that mode
        /// CurbOpeningLength is an input and Efficiency is computed.
        /// </summary>
        protected override WorksheetSolveFor DefaultworksheetSolveFor
        {
            get
            {
                return WorksheetSolveFor.Efficiency;
            }
        }

        #endregion
    }

    #endregion
}
