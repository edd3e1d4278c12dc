/*
 * Extends a pump curve below its max operating point with a straight line whose slope is
 * -b·c·Q^(c-1) at the max operating flow, and finds the flow where that line reaches zero head.
 * Head and flow values come in through one of the InitializeData overloads, from design point
 * elements, unitized fields or the pump definition manager. The public entry points then call
 * ComputeCoefficients, because ComputeMaxExtendedFlowImpl returns 0 unless CoefficientsComputed is
 * true. For the Custom type, ComputePumpCurveImpl instead builds the curve from the max operating
 * head upward and ends it at a zero-head point whose flow is read from the custom max extended
 * discharge field.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects.Water.Support;
using Syrofen.Domain;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions
{
	public class PumpDefinitionDesignPointExtendedCalculator : PumpDefinitionDesignPointThreeCalculator, IPumpDefinitionDesignPointExtendedCalculator
	{
		#region Data Members

		/// <summary>
		/// Set in the constructor and never changed. It picks between Standard, which uses the
		/// tangent-line extension, and Custom, which uses a stored zero-head flow, for curve
		/// building and maximum flow.
		/// </summary>
		ExtendedPumpDefinitionType m_extendedType;

        /// <summary>
        /// Flow at zero head on the extended curve, in cubic feet per second. The design point
        /// overloads of InitializeData reset it to 0, and Validate compares it with
        /// MaxOperatingFlow.
        /// </summary>
        private double m_doubleExtMaxOperatingFlow;

        /// <summary>
        /// Cached by ExtMaxOperatingFlowField on first use, so the field lookup and unit setup run
        /// once per calculator.
        /// </summary>
        private IUnitizedField m_fieldCustomMaxOperatingFlow = null; 

		#endregion Data Members

		#region Constructors

		public PumpDefinitionDesignPointExtendedCalculator(ISupportElementManager pumpDefinitionManager, ExtendedPumpDefinitionType extendedType)
			: base(pumpDefinitionManager)
		{
			m_extendedType = extendedType;
		}

		#endregion Constructors

        /// <summary>
        /// Order matters: the data is loaded first, then coefficients are computed from it, then
        /// the zero-head flow is derived. The result is 0 if the coefficients could not be
        /// computed.
        /// </summary>
        public double ComputeMaxExtendedFlow(PumpDesignPointElement shutoffPoint, PumpDesignPointElement designPoint, PumpDesignPointElement maxOperatingPoint)
		{
            InitializeData(shutoffPoint, designPoint, maxOperatingPoint);

            ComputeCoefficients();

            return ComputeMaxExtendedFlowImpl();
		}

        /// <summary>
        /// Same sequence as the element overload. Each field is read at the given id.
        /// </summary>
        public double ComputeMaxExtendedFlow(int id, IUnitizedField shutoffHead, IUnitizedField designHead, IUnitizedField designFlow, IUnitizedField maxOperatingHead, IUnitizedField maxOperatingFlow)
		{
            InitializeData(id, shutoffHead, designHead, designFlow, maxOperatingHead, maxOperatingFlow);

            ComputeCoefficients();

            return ComputeMaxExtendedFlowImpl();
		}
 
		#region Helper Methods

        public double ExtMaxOperatingFlow
        {
            get
            {
                return m_doubleExtMaxOperatingFlow;
            }
            set
            {
                m_doubleExtMaxOperatingFlow = value;
            }
        }

        /// <summary>
        /// Reads the stored custom value before base initialization. It replaces that value with
        /// the computed tangent-line flow only for the standard extended type and only when
        /// AutoComputeFields is on.
        /// </summary>
        protected override void InitializeData(int id, ICollectionFieldListManager cflm)
        {
            // The field's working unit is fixed to cubic feet per second when it is first fetched, so
            // this value needs no conversion.
            ExtMaxOperatingFlow = ExtMaxOperatingFlowField.GetDoubleValue(id); // No need to convert because the Units are In lps

            base.InitializeData(id, cflm);

            // Only compute if values are not specified
            if ((PumpDefinitionTypeEnum)PumpDefinitionTypeField.GetValue(id) == PumpDefinitionTypeEnum.StandardExtendedType && AutoComputeFields)
            {	
                ComputeCoefficients();
                ExtMaxOperatingFlow = ComputeMaxExtendedFlowImpl();
            }

            if (ExtendedPumpDefinitionType == ExtendedPumpDefinitionType.Custom && IsDataValid && ExtMaxOperatingFlow > MaxOperatingFlow)
            {
                m_boolIsDataValid = true;
            }
        }

		/// <summary>
		/// Resets the extended flow to 0 and copies the heads and flows of the three points. Only
		/// the head is taken from the shutoff point.
		/// </summary>
		protected override void InitializeData(PumpDesignPointElement shutoffPoint,	PumpDesignPointElement designPoint, PumpDesignPointElement maxOperatingPoint)
		{
		    ExtMaxOperatingFlow = 0;
            ShutoffHead         = shutoffPoint.Head;
            DesignHead          = designPoint.Head;
            DesignFlow          = designPoint.Flow;
            MaxOperatingHead    = maxOperatingPoint.Head;
            MaxOperatingFlow    = maxOperatingPoint.Flow;
		}

        /// <summary>
        /// Expects at least five fields in this order: shutoff head, design head, design flow, max
        /// operating head, max operating flow. Fewer fields throw IndexOutOfRangeException, and any
        /// extra fields are ignored.
        /// </summary>
        protected void InitializeData(int id, params IUnitizedField[] fields)
        {
            ExtMaxOperatingFlow = 0;
            ShutoffHead         = fields[0].GetDoubleValue(id);
            DesignHead          = fields[1].GetDoubleValue(id);
            DesignFlow          = fields[2].GetDoubleValue(id);
            MaxOperatingHead    = fields[3].GetDoubleValue(id);
            MaxOperatingFlow    = fields[4].GetDoubleValue(id); 
        }

		/// <summary>
		/// Adds one rule to the base check: the extended flow must be strictly greater than
		/// MaxOperatingFlow, so equal values fail. A base failure is returned unchanged.
		/// </summary>
		protected override bool Validate(int id)
		{
            bool boolValid = base.Validate(id);

            if (boolValid)
            {
                if (ExtMaxOperatingFlow > MaxOperatingFlow)
                {
                    boolValid = true;
                }
                else
                {
                    boolValid = false;
                }
            }

            return boolValid;
		}

        /// <summary>
        /// The default head range runs from 0 up to the shutoff head.
        /// </summary>
        protected override bool ComputePumpCurveImpl(int id, bool invert, ICollectionFieldListManager cflm)
        {
            return ComputePumpCurveImpl(id, invert, 0, ShutoffHead ,cflm);
        }

        protected override bool ComputePumpCurveImpl(int id, bool invert, double minHead, double maxHead, ICollectionFieldListManager cflm)
        {
            bool boolRet = false;
            double minHeadTemp = minHead;
            // Example: a maxHead of 100 with NumberOfPoints of 10 gives a head step of 10.
            double dblBump = maxHead / NumberOfPoints;
          
                                       
            ComputeCoefficients();

            if (CoefficientsComputed)
            {
                // Custom curves start at the max operating head, so the step covers only the
                // remaining range. For example, maxHead 100, MaxOperatingHead 40 and 10 points
                // give a step of 6.
                if (ExtendedPumpDefinitionType == ExtendedPumpDefinitionType.Custom)
                {
                    minHeadTemp = MaxOperatingHead;
                    dblBump = (maxHead - minHeadTemp)/NumberOfPoints;
                }
                boolRet = ComputeGenericPumpCurve(minHeadTemp, maxHead, dblBump, NumberOfPoints, invert);
            }
            else
            {
                boolRet = false;
            }

            // For Custom, the generated curve ends at a zero-head point whose flow is the custom
            // max extended discharge. A stored value within 1e-6 of zero makes the whole
            // computation return false.
            if (boolRet && ExtendedPumpDefinitionType == ExtendedPumpDefinitionType.Custom)
            {
                //Need ability to edit ExtMaxOperating Flow
                IUnitizedField fieldCustomMaxOperatingFlow = (IUnitizedField)PumpDefinitionManager.SupportElementField("CustomExtendedType_MaxExtendedDischarge");
                fieldCustomMaxOperatingFlow.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

                double[] doubleFlow = FlowField.GetFlow();
                double[] doubleHead = HeadField.GetHead();

                if (!Syrofen.Support.Library.MathLibrary.EqualsWithinAbsoluteTolerance(fieldCustomMaxOperatingFlow.GetDoubleValue(id), 0.0, 1e-06))
                {
                    // If the generated curve stops short of the custom flow, it is rebuilt with
                    // one point fewer over the same head range, and its last entry is replaced by
                    // the zero-head point.
                    if (doubleFlow[doubleFlow.Length - 1] < fieldCustomMaxOperatingFlow.GetDoubleValue(id))
                    {
                        int PointCountReduce = 1;
                        minHeadTemp = MaxOperatingHead;
                        dblBump = (maxHead - minHeadTemp)/(NumberOfPoints - PointCountReduce);
                        boolRet = ComputeGenericPumpCurve(minHeadTemp, maxHead, dblBump, NumberOfPoints - PointCountReduce, invert);

                        doubleFlow = FlowField.GetFlow();
                        doubleHead = HeadField.GetHead();

                        doubleHead[doubleHead.Length - 1] = 0;
                        doubleFlow[doubleFlow.Length - 1] = fieldCustomMaxOperatingFlow.GetDoubleValue(id);

                        // Sorting the heads in ascending order, with the flows carried along,
                        // moves the zero-head point to index 0 and keeps each head paired with its
                        // flow.
                        Array.Sort(doubleHead, doubleFlow);

                        // SetValues with Modify stores the arrays and empties the id-keyed values,
                        // so the loops below refill them using array indexes as ids.
                        HeadField.SetValues(SetValuesOperation.Modify, doubleHead);
                        FlowField.SetValues(SetValuesOperation.Modify, doubleFlow);
                        for (int i = 0; i < doubleFlow.Length; i++)
                        {
                            FlowField.SetValue(i, doubleFlow[i]);
                        }
                        for (int i = 0; i < doubleHead.Length; i++)
                        {
                            HeadField.SetValue(i, doubleHead[i]);
                        }
                    }
                    else
                    {
                        // Otherwise the last entry of the arrays returned by GetFlow and GetHead
                        // is overwritten with no re-sort and no per-id update.
                        doubleFlow[doubleFlow.Length - 1] = fieldCustomMaxOperatingFlow.GetDoubleValue(id);
                        doubleHead[doubleHead.Length - 1] = 0;
                    }

                    boolRet = true;
                }
                else if (
                    Syrofen.Support.Library.MathLibrary.EqualsWithinAbsoluteTolerance(fieldCustomMaxOperatingFlow.GetDoubleValue(id), 0.0, 1e-06))
                {
                    boolRet = false;
                }
                else
                {
                    boolRet = true;
                }
            }

            return boolRet;
        }

		/// <summary>
		/// Above the max operating head the base curve applies. At or below it, flow follows the
		/// straight line through the max operating point with slope CurveSlopeExtended. Example:
		/// MaxOperatingFlow 10, MaxOperatingHead 50, slope -10 and H 25 give 10 - (-0.1)(25) =
		/// 12.5.
		/// </summary>
		protected override double ComputeQatH(double H)
		{
			if (H > MaxOperatingHead)
			{
				return base.ComputeQatH(H);
			}
			return Math.Abs(MaxOperatingFlow - (1/CurveSlopeExtended())*(MaxOperatingHead - H));
		}

		/// <summary>
		/// Standard derives the zero-head flow from the tangent line, Custom reads the stored field
		/// value for id, and any other type gives 0.
		/// </summary>
		protected override double ComputeMaximumFlow(int id)
		{
			switch (ExtendedPumpDefinitionType)
			{
				case ExtendedPumpDefinitionType.Standard:
                    return ComputeMaxExtendedFlowImpl();
				case ExtendedPumpDefinitionType.Custom:

                    return ExtMaxOperatingFlowField.GetDoubleValue(id);

			}
			return 0;
		}

        /// <summary>
        /// Finds where the tangent line crosses zero head. With MaxOperatingFlow 10,
        /// MaxOperatingHead 50 and slope -10, the result is 10 - (-0.1)(50) = 15.
        /// </summary>
        private double ComputeMaxExtendedFlowImpl()
        {
            if (CoefficientsComputed)
            {
                double dblSlope = CurveSlopeExtended();

                return MaxOperatingFlow - (1 / dblSlope) * MaxOperatingHead;

            }

            return 0;
        }

        /// <summary>
        /// Evaluates -b·c·Q^(c-1) at Q = MaxOperatingFlow. For example, b 0.5, c 2 and
        /// MaxOperatingFlow 10 give -10.
        /// </summary>
        private double CurveSlopeExtended()
        {
            return -b * c * Math.Pow(MaxOperatingFlow, (c - 1));
        }
		#endregion Helper Methods

        #region Properties

        private ExtendedPumpDefinitionType ExtendedPumpDefinitionType
        {
            get
            {
                return m_extendedType;
            }
        }

        /// <summary>
        /// Fetched on first use and its working unit fixed to cubic feet per second, so
        /// GetDoubleValue returns values in that unit.
        /// </summary>
        private IUnitizedField ExtMaxOperatingFlowField
        {
            get
            {
                if (m_fieldCustomMaxOperatingFlow == null)
                {
                    m_fieldCustomMaxOperatingFlow = (IUnitizedField)PumpDefinitionManager.SupportElementField("CustomExtendedType_MaxExtendedDischarge");
                    m_fieldCustomMaxOperatingFlow.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
                }

                return m_fieldCustomMaxOperatingFlow;
            }
        }
        #endregion Properties
		
	}
}
