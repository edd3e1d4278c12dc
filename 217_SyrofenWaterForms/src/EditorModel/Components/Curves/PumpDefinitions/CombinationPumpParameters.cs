/*
 * Describes one pump definition, repeated a given number of times and run at a relative speed.
 * Heads, flows and efficiency curves are derived from the fields that the support element manager
 * holds for the definition id. The pump definition calculator, the pump efficiency calculator and
 * the motor efficiency curve are each built on first read and then cached. Setting a different
 * PumpDefinitionId clears all three, so they are rebuilt from the new id's fields on the next
 * read. GetPumpHeadFlowRange and GetFlowPoints read the computed calculator's head and flow fields
 * and scale them by the speed factor: flow by the factor, head by its square.
 */
using System;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions;

namespace Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions
{
	public class CombinationPumpParameters
   {
      #region Fields (8) 

      /// <summary>
      /// Number of intervals used by GetFlowPoints; the array it returns has one more slot than
      /// this, so 201 slots with the default of 200.
      /// </summary>
      private int m_intNumberOfPoints = 200;
      private int m_pumpDefinitionId;
      private int m_numberOfPumps;
      /// <summary>
      /// Multiplier for flows; its square is the multiplier for heads. A value of 1.0 leaves stored
      /// values unchanged.
      /// </summary>
      private double m_relativeSpeedFactor;
      /// <summary>
      /// The three cached objects stay null until their property is first read, and go back to null
      /// when PumpDefinitionId changes.
      /// </summary>
      private MotorEfficiencyCurve m_motorEfficiencyCurveCalculator = null;

      private ISupportElementManager m_pumpDefinitionManager = null;
      private IPumpDefinitionCalculator m_pumpDefinitionCalculator = null;
      private IEfficiencyCurveCalculator m_efficiencyCurveCalculator = null;

      #endregion Fields 
      
      #region Constructors (2) 

      /// <summary>
      /// Sets the speed factor to 1.0, so results are unscaled. No calculator is built here; the
      /// properties create them lazily from the id.
      /// </summary>
      public CombinationPumpParameters(ISupportElementManager pumpDefinitionManager, int pumpDefinitionId, int numberOfPumps)
		{
			m_pumpDefinitionManager = pumpDefinitionManager;
			m_pumpDefinitionId = pumpDefinitionId;
			NumberOfPumps = numberOfPumps;
			m_relativeSpeedFactor = 1.0;
		}
      
      public CombinationPumpParameters (ISupportElementManager pumpDefinitionManager, int pumpDefinitionId, int numberOfPumps, double relativeSpeedFactor)
      {
         m_pumpDefinitionManager = pumpDefinitionManager;
         m_pumpDefinitionId = pumpDefinitionId;
         NumberOfPumps = numberOfPumps;
         m_relativeSpeedFactor = relativeSpeedFactor;
      }
		#endregion Constructors 

		#region Properties (8) 

		/// <summary>
		/// get the underlying calculator for the pump definition - this can be used to get the maximum and minimum ranges
		/// </summary>
      public IPumpDefinitionCalculator PumpDefinitionCalculator
      {
         get 
         { 
            // The calculator is built and computed on first access from the current
            // PumpDefinitionId. Changing that id clears it so it is rebuilt.
            if(m_pumpDefinitionCalculator == null)
            {
               // Compute runs once, before the calculator is returned, so GetPumpHeadFlowRange and
               // GetFlowPoints read the head and flow fields of an already computed calculator.
               m_pumpDefinitionCalculator = NewPumpDefinitionCalculator();
               m_pumpDefinitionCalculator.Compute(m_pumpDefinitionId, false, null);
            }
            return m_pumpDefinitionCalculator; 
         }
      }
      public MotorEfficiencyCurve MotorEfficiencyCurveCalculator
      {
         get 
         {
            // The motor efficiency curve is cached after the first read until it is replaced
            // through the setter or PumpDefinitionId changes.
            if( m_motorEfficiencyCurveCalculator == null )
               m_motorEfficiencyCurveCalculator = NewMotorEfficiencyCurve(m_pumpDefinitionId);
            return m_motorEfficiencyCurveCalculator;
         }
         set { m_motorEfficiencyCurveCalculator = value; }
      }

      public IEfficiencyCurveCalculator PumpEfficiencyCurveCalculator
      {
         get 
         {
            if( m_efficiencyCurveCalculator == null )
            {
               // Reads the PumpEfficiencyType stored for the current id and lets the factory
               // choose the calculator class; unlike PumpDefinitionCalculator, no Compute call is
               // made here.
               IField @field = m_pumpDefinitionManager.SupportElementField("PumpEfficiencyType");
               PumpEfficiencyTypeEnum pumpData = (PumpEfficiencyTypeEnum)@field.GetValue(m_pumpDefinitionId);
               m_efficiencyCurveCalculator = EfficiencyCurveCalculatorBase.NewEfficiencyCalculator(pumpData, m_pumpDefinitionManager);
            }
            return m_efficiencyCurveCalculator; 
         }
      }
		
		public int PumpDefinitionId
		{
			get { return m_pumpDefinitionId; }
			set
			{
				// Only a real change clears the caches, so assigning the same id again keeps the
				// objects already built.
				if(m_pumpDefinitionId != value)
            {
				   m_pumpDefinitionId = value;
				   // Each cached object was built from the old id's fields, so all three must be
				   // dropped; the next read of each property rebuilds it for the new id.
				   m_pumpDefinitionCalculator = null;
				   m_efficiencyCurveCalculator = null;
				   m_motorEfficiencyCurveCalculator = null;
            }
			}
		}

      /// <summary>
      /// The number of pumps. The curves are generated for N number of pumps in parallel.
      /// </summary>
			public int NumberOfPumps
			{
				set 
				{
					int intNew = value;
					// An equal value leaves the field as it is. There is no range check, so zero
					// or negative counts are stored as given.
					if (NumberOfPumps != intNew)
                  m_numberOfPumps = value;
				}
				get { return m_numberOfPumps; }
			}
		/// <summary>
		/// Simface for a multiplication of the relative speed factor.
		/// </summary>

      public double RelativeSpeedFactor 
      {
         get { return m_relativeSpeedFactor; }
         set { m_relativeSpeedFactor = value; }
      }

      protected ISupportElementManager PumpDefinitionManager
      {
          get { return m_pumpDefinitionManager; }
      }
      protected int NumberOfPoints
      {
         get { return m_intNumberOfPoints;}
         set { m_intNumberOfPoints = value;}
      }
		#endregion Properties 

      #region Methods (4) 

      // Public Methods (2) 

      public void GetPumpHeadFlowRange(out double minHead, out double maxHead, out double minFlow, out double maxFlow)
      {
         // Minima start at double.MaxValue and maxima at 0. With empty maps all four come back
         // unchanged, and if every value is negative the maxima stay 0.
         minHead = double.MaxValue;
         maxHead = 0;
         minFlow = double.MaxValue;
         maxFlow = 0;

         System.Collections.IDictionary headMap = PumpDefinitionCalculator.GetHeadField().GetValues();
         System.Collections.IDictionaryEnumerator headEnumerator = headMap.GetEnumerator();
         System.Collections.IDictionary flowMap = PumpDefinitionCalculator.GetFlowField().GetValues();
         System.Collections.IDictionaryEnumerator flowEnumerator = flowMap.GetEnumerator();

         // Steps through the head and flow maps together and stops at the end of the shorter one;
         // extremes are tracked separately, so the pairing only decides how many values are seen.
         while (headEnumerator.MoveNext() && flowEnumerator.MoveNext())
         {
				// correct to do to square calc first - because speed factors should be totally independent
				double head = ((double)headEnumerator.Value) * System.Math.Pow(RelativeSpeedFactor,2);
            // Example: with a speed factor of 0.8, a stored head of 100 becomes 64 (100 × 0.64)
            // and a stored flow of 50 becomes 40.
            double flow = ((double)flowEnumerator.Value) * RelativeSpeedFactor;

            if (flow > maxFlow)
               maxFlow = flow;
            if (flow < minFlow)
               minFlow = flow;
            if (head > maxHead)
               maxHead = head;
            if (head < minHead)
               minHead = head;
         }
      }

      public double[] GetFlowPoints()
		{
         // Slots past the number of flow values stay 0.
         double[] retVal = new double[NumberOfPoints + 1];
         System.Collections.IDictionary flowMap = PumpDefinitionCalculator.GetFlowField().GetValues();
         System.Collections.IDictionaryEnumerator flowEnumerator = flowMap.GetEnumerator();
         
         int iCtr = 0;
         while (flowEnumerator.MoveNext())
         {
            double flow = ((double)flowEnumerator.Value)  * RelativeSpeedFactor;
            // Negative scaled flows are clamped to 0, so -5 becomes 0 here; GetPumpHeadFlowRange
            // does not clamp, so its minFlow can still be negative.
            if( flow < 0 )
               flow = 0;
            retVal[iCtr] = flow;
            iCtr++;
         }
         return retVal;
      }

      // Private Methods (2) 

      private IPumpDefinitionCalculator NewPumpDefinitionCalculator()
      {
         IField field = m_pumpDefinitionManager.SupportElementField("PumpDefinitionType");
         PumpDefinitionTypeEnum pumpDefinitionType = (PumpDefinitionTypeEnum)field.GetValue(m_pumpDefinitionId);
         // StandardType and DesignPointType share one calculator class. Both extended types share
         // another, told apart by the ExtendedPumpDefinitionType passed in.
         switch (pumpDefinitionType)
         {
            case PumpDefinitionTypeEnum.ConstantPowerType:
               return new PumpDefinitionConstantPowerCalculator(m_pumpDefinitionManager);
            case PumpDefinitionTypeEnum.StandardType:
            case PumpDefinitionTypeEnum.DesignPointType:
               return new PumpDefinitionDesignPointCalculator(m_pumpDefinitionManager);
            case PumpDefinitionTypeEnum.StandardExtendedType:
               return new PumpDefinitionDesignPointExtendedCalculator(m_pumpDefinitionManager, ExtendedPumpDefinitionType.Standard);
            case PumpDefinitionTypeEnum.DesignPointExtendedWellDrawdown:
               return new PumpDefinitionDesignPointExtendedCalculator(m_pumpDefinitionManager, ExtendedPumpDefinitionType.ExtendedWellDrawdown);
            case PumpDefinitionTypeEnum.MultiplePointType:
               return new PumpDefinitionMultiplePointCalculator(m_pumpDefinitionManager);
            default:
               // Any other type asserts in debug builds and then falls through to return null.
               System.Diagnostics.Debug.Assert(false, "can't convert pump definition to a combination pump type");
               break;
         }
         return null;
      }
      
      private MotorEfficiencyCurve NewMotorEfficiencyCurve(int pumpDefinitionId)
      {
         IField isVariableSpeedFeild = m_pumpDefinitionManager.SupportElementField("IdahoPumpDefinition_IsVariableSpeedDrive");
         bool isVariable = (bool)isVariableSpeedFeild.GetValue(pumpDefinitionId);

         // Constant-speed drive: one motor efficiency value, read in percent, gives a flat curve.
         if (!isVariable)
         {
            IUnitizedField IdahoPumpDefinition_MotorEfficiency = (IUnitizedField)m_pumpDefinitionManager.SupportElementField("IdahoPumpDefinition_MotorEfficiency");
            // The working unit is set before reading, so GetDoubleValue returns percent whatever
            // unit the field is stored in.
            IdahoPumpDefinition_MotorEfficiency.WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;
            double basePumpDefinitionMotorEfficiency = IdahoPumpDefinition_MotorEfficiency.GetDoubleValue(pumpDefinitionId);
            return new MotorEfficiencyCurve(basePumpDefinitionMotorEfficiency);
         }
         else
         {
            IField countOfSpeedEfficiencyCurveFeild = m_pumpDefinitionManager.SupportElementField("SpeedEfficiencyCurveCount");
            int count = (int)countOfSpeedEfficiencyCurveFeild.GetValue(pumpDefinitionId);

            // With no speed/efficiency rows, the curve falls back to the constant 1.0.
            if (count < 1)
            {
               return new MotorEfficiencyCurve(1.0);
            }

            ICollectionFieldListManager SpeedEfficiencyCurve = (ICollectionFieldListManager)
                  m_pumpDefinitionManager.SupportElementField("SpeedEfficiencyCurve").GetValue(pumpDefinitionId);
            IUnitizedField SpeedEfficiencyCurve_Speed = (IUnitizedField)SpeedEfficiencyCurve.Field("SpeedEfficiencyCurve_Speed");
            // Speeds are read in RPM and efficiencies in percent, because the working units are
            // set on the row fields before the curve reads them.
            SpeedEfficiencyCurve_Speed.WorkingUnitIndex = UnitConversionManager.UnitIndex.RPM;
            IUnitizedField SpeedEfficiencyCurve_Efficiency = (IUnitizedField)SpeedEfficiencyCurve.Field("SpeedEfficiencyCurve_Efficiency");
            SpeedEfficiencyCurve_Efficiency.WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;

            // A single row gives a flat curve from row 0's efficiency; two or more rows give a
            // curve over all count rows of speed and efficiency.
            if (count == 1)
            {
               double motorEfficiency = SpeedEfficiencyCurve_Efficiency.GetDoubleValue(0);
               return new MotorEfficiencyCurve(motorEfficiency);
            }
            else
            {
               return new MotorEfficiencyCurve(count, SpeedEfficiencyCurve_Speed, SpeedEfficiencyCurve_Efficiency);
            }
         }
      }



      #endregion Methods 
   }
}
