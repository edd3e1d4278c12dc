/*
 * Builds a pump head-flow curve for one pump definition element, and from it derives speed-scaled
 * curves and an efficiency curve. Each Compute overload resets the shared state, lets the subclass
 * load and check its inputs, and then calls the subclass curve routine. That routine usually sets
 * coefficients a, b and c through ComputeCoefficients and samples the curve with
 * ComputeGenericPumpCurve. ComputeAffinity and ComputeMaximumBEPFlow compute the curve themselves
 * when needed, while ComputeEfficiencyCurve reads whatever FlowField already holds. All results
 * live in instance fields, so an instance holds the curve of the last element computed.
 */
using System;
using System.Data;
using System.Collections;

using Syrofen.Support.Library;
using Syrofen.Support.Support;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions;
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions
{
	/// <summary>
	/// Subclasses supply Validate, the three coefficient steps, both ComputePumpCurveImpl overloads
	/// and ComputeMaximumFlow. They may override InitializeData and IsDataValid to load inputs
	/// before Validate runs.
	/// </summary>
	public abstract class PumpDefinitionCalculatorBase : IPumpDefinitionCalculator
	{
		#region Pump Curve Graph Fields

		//"Pump Curve" fields.
		private PumpDefinitionFlowGraphField	m_fieldDischarge;
		/// <summary>
		/// HeadField and FlowField hold the sampled curve as parallel arrays, so entry i of each is
		/// one curve point.
		/// </summary>
		private PumpDefinitionHeadGraphField	m_fieldHead;

		//Fields to be filled for affinity curves.
		private PumpCurveFlowGraphField m_fieldAffinityDischarge;
		/// <summary>
		/// These are filled only by the multi-speed ComputeAffinity, with one set of values per
		/// speed factor.
		/// </summary>
		private PumpCurveHeadGraphField m_fieldAffinityHead;

		#endregion

		#region Efficiency Curve (Graph) Fields

		//Efficiency fields.

		private EfficiencyFlowGraphField	m_fieldEfficiencyFlow;
		/// <summary>
		/// ComputeEfficiencyCurve sets these from the efficiency calculator, and sets them to null
		/// when that calculator fails.
		/// </summary>
		private EfficiencyGraphField		m_fieldEfficiency;

		#endregion

		#region Fields

		private Syrofen.Domain.ISupportElementManager		m_pumpDefinitionManager;
		private bool				m_boolPumpCurveComputed = false;

		private IField				m_fieldLabel					= null;
		private IField				m_fieldPumpDefinitionType		= null;
		
		/// <summary>
		/// Holds the element passed to the last Compute or ComputeMaximumBEPFlow call, and is
		/// exposed to subclasses as ElementId.
		/// </summary>
		private int					m_intCurrentElementId = 0;
		/// <summary>
		/// Holds the element the current curve was built for; ComputeMaximumBEPFlow compares it
		/// with the requested id to decide whether to recompute.
		/// </summary>
		private int					m_intPumpCurveElementId = 0;
		/// <summary>
		/// With a nonzero, the curve is H = a - b·Q^c; with a zero, it is H = b·Q^c, as inverted in
		/// ComputeQatH.
		/// </summary>
		private double				m_doubleACoefficient = 0;
		private double				m_doubleBCoefficient = 0;
		private double				m_doubleCCoefficient = 0;
		private bool				m_boolCoefficientsComputed = false;

		/// <summary>
		/// When true, subclasses may replace stored input values with derived ones while loading
		/// data, as the design point calculator does.
		/// </summary>
		public bool AutoComputeFields			{get {return m_boolAutoComputeFields;}			set {m_boolAutoComputeFields=value;}}
		private bool				m_boolAutoComputeFields = true;

		private bool				m_boolEfficiencyCurveComputed;
		private string				m_stringErrorMessage;
		/// <summary>
		/// This value is used both as the number of head increments and as the count passed to
		/// ComputeGenericPumpCurve by the shown subclasses.
		/// </summary>
		private int					m_intNumberOfPoints = 200; // Default number of points to 200.

		#endregion

		public PumpDefinitionCalculatorBase(ISupportElementManager pumpDefinitionManager)
		{
			m_pumpDefinitionManager = pumpDefinitionManager;
		}

		public bool Compute(int id, ICollectionFieldListManager cflm)
		{
			return Compute(id,false,cflm);
		}

		/// <summary>
		/// Reset runs first so that a failed run reports false rather than an earlier element's
		/// state. The curve counts as computed only when the subclass routine succeeds and both
		/// curve fields are set.
		/// </summary>
		public bool Compute(int id, bool invert, ICollectionFieldListManager cflm)
		{
			Reset();
			m_intCurrentElementId = id;
			m_intPumpCurveElementId = id;
			
			InitializeData(id, cflm);
	
			if(IsDataValid && Validate(id))
			{
				m_boolPumpCurveComputed = ComputePumpCurveImpl(id, invert, cflm) && HeadField!=null && FlowField!=null;
			}
			else
			{
				m_boolPumpCurveComputed = false;			
			}

			return PumpCurveComputed;
		}

		/// <summary>
		/// Follows the same sequence as the overload above, except that the subclass samples
		/// between the given heads instead of its default range.
		/// </summary>
		public bool Compute(int id,  bool invert, double minHead, double maxHead, ICollectionFieldListManager cflm)
		{
			Reset();
			m_intCurrentElementId = id;
			m_intPumpCurveElementId = id;

			InitializeData(id, cflm);
	
			if(IsDataValid && Validate(id))
			{
				m_boolPumpCurveComputed = ComputePumpCurveImpl(id, invert, minHead, maxHead, cflm) && HeadField!=null && FlowField!=null;
			}
			else
			{
				m_boolPumpCurveComputed = false;
			}

			return PumpCurveComputed;
		}


		/// <summary>
		/// Computes the maximum flow of the pump curve, used as the best efficiency point flow.
		/// </summary>
		public double ComputeMaximumBEPFlow(int id)
		{
			m_intCurrentElementId = id;
			// InitializeData runs before the computed check so IsDataValid reflects this id;
			// a curve left over from another element is computed again.
			InitializeData(id, null);

			if(IsDataValid)
			{
				// Recomputes when no curve exists or when the stored curve belongs to another
				// element. The method returns 0 when the data is invalid or the curve cannot be
				// built.
				if(!PumpCurveComputed || m_intPumpCurveElementId != id)
				{
					Compute(id, null);
				}
				
				if(PumpCurveComputed)
				{
					// ComputeMaximumFlow is defined by the subclass and may return a user-defined
					// flow instead of a value from the curve.
					return ComputeMaximumFlow(id);
				}
			}

			return 0;
		}

		/// <summary>
		/// Applies the pump affinity laws to the curve of id: flow scales with the speed factor and
		/// head with its square, and a factor of 0 is treated as 1. For example, a factor of 0.5
		/// turns head 100 at flow 2 into head 25 at flow 1.
		/// </summary>
		public bool ComputeAffinity(int id, double rSF, bool invert)
		{
			if(Compute(id, invert, null))
			{
				IDictionary dictHead		= HeadField.GetValues();
				IDictionary dictDischarge	= FlowField.GetValues();

				IDictionaryEnumerator enumHead		= dictHead.GetEnumerator();
				IDictionaryEnumerator enumDischarge	= dictDischarge.GetEnumerator();

				double[] dHead		= new double[dictHead.Count];
				double[] dDischarge	= new double[dictDischarge.Count];

				int count = 0;

				// Walks the two dictionaries in step; if their counts differ, the walk stops at
				// the shorter one and the remaining array entries stay 0.
				while(enumHead.MoveNext() && enumDischarge.MoveNext())
				{
					double adjRSF = rSF == 0 ? 1 : rSF;

					dHead[count]		= (double)enumHead.Value		* Math.Pow(adjRSF,2);
					dDischarge[count]   = (double)enumDischarge.Value	* adjRSF;

					count++;
				}
				
				// The scaled arrays replace HeadField and FlowField, so later calls such as
				// ComputeEfficiencyCurve see the scaled curve.
				FlowField = new PumpDefinitionFlowGraphField(dDischarge.Length);
				FlowField.SetValues(SetValuesOperation.SetEntireArray, dDischarge);
				HeadField = new PumpDefinitionHeadGraphField(dHead.Length);
				HeadField.SetValues(SetValuesOperation.SetEntireArray, dHead);

				for(int ii=0;ii<dDischarge.Length;ii++)
				{
					FlowField.SetValue(ii, dDischarge[ii]);
					HeadField.SetValue(ii, dHead[ii]);
				}

				return true;
			}
			return false;
		}

		/// <summary>
		/// Builds one scaled copy of the curve for each speed factor without changing HeadField and
		/// FlowField, and stores the copies in the affinity graph fields. numLagPumpsOnOverTime
		/// must be at least as long as relativeSpeedFactors.
		/// </summary>
		public bool ComputeAffinity(int domainElementId, int id, double[] relativeSpeedFactors, int[] numLagPumpsOnOverTime, IScenario activeScenario)
		{
			if(Compute(id, null))
			{
				IDictionary dictHead		= HeadField.GetValues();
				IDictionary dictDischarge	= FlowField.GetValues();

				IDictionary[] dictHeadAffinity = new IDictionary[relativeSpeedFactors.Length];
				IDictionary[] dictFlowAffinity = new IDictionary[relativeSpeedFactors.Length];


				IDictionary dictIHead;
				IDictionary dictIDischarge;


				if(relativeSpeedFactors.Length > 0)
				{
					for (int jj=0;jj<relativeSpeedFactors.Length;jj++)
					{
						dictIHead = new Hashtable(dictHead.Count);
						dictIDischarge = new Hashtable(dictDischarge.Count);

						IDictionaryEnumerator enumHead		= dictHead.GetEnumerator();
						IDictionaryEnumerator enumDischarge	= dictDischarge.GetEnumerator();

						while(enumHead.MoveNext() && enumDischarge.MoveNext())
						{
							double adjRSF = relativeSpeedFactors[jj] == 0 ? 1 : relativeSpeedFactors[jj];

							dictIHead[enumHead.Key]			= (double)enumHead.Value		* Math.Pow(adjRSF,2);
							// Flow is also multiplied by the pump count for this step. For
							// example, factor 0.8 with 2 pumps turns head 100, flow 3 into head
							// 64, flow 4.8, and a count of 0 gives zero flow.
							dictIDischarge[enumDischarge.Key]   = (double)enumDischarge.Value	* adjRSF * numLagPumpsOnOverTime[jj];
						}

						dictHeadAffinity[jj] = dictIHead;
						dictFlowAffinity[jj] = dictIDischarge;
					}
				}
				else //default behavior
				{
					// With no speed factors, a single unscaled copy of the curve is used.
					IDictionaryEnumerator enumHead		= dictHead.GetEnumerator();
					IDictionaryEnumerator enumDischarge	= dictDischarge.GetEnumerator();

					dictIHead			= new Hashtable(1);
					dictIDischarge		= new Hashtable(1);

					while(enumHead.MoveNext() && enumDischarge.MoveNext())
					{
							dictIHead[enumHead.Key]			= (double)enumHead.Value;
							dictIDischarge[enumDischarge.Key]   = (double)enumDischarge.Value;
					}

					dictHeadAffinity = new IDictionary[1];
					dictFlowAffinity = new IDictionary[1];

					dictHeadAffinity[0] = dictIHead;
					dictFlowAffinity[0] = dictIDischarge;

				}

				// The virtual factories copy the name and label from the base curve fields, and
				// subclasses can override them to build other field types.
				m_fieldAffinityHead		= NewPumpCurveHeadGraphField(domainElementId, HeadField, dictHeadAffinity, activeScenario);
				m_fieldAffinityDischarge= NewPumpCurveFlowGraphField(domainElementId, FlowField, dictFlowAffinity, activeScenario);
				return true;
			}
			return false;
		}


		/// <summary>
		/// ComputeEfficiencyCurve.
		/// </summary>
		public bool ComputeEfficiencyCurve(int id)
		{
			// Requires a computed pump curve, because the flow range is read from FlowField.
			m_boolEfficiencyCurveComputed=ComputeEfficiencyCurveImpl(id);
			return EfficiencyCurveComputed;
		}

		#region Getters

		public PumpDefinitionHeadGraphField GetHeadField()
		{
			return HeadField;
		}

		public PumpDefinitionFlowGraphField GetFlowField()
		{
			return FlowField;
		}

		public PumpCurveHeadGraphField GetHeadAffinityField()
		{
			return HeadAffinityField;
		}

		public PumpCurveFlowGraphField GetFlowAffinityField()
		{
			return FlowAffinityField;
		}

		public EfficiencyFlowGraphField GetEfficiencyFlowField()
		{
			return EfficiencyFlowField;
		}

		public EfficiencyGraphField GetEfficiencyField()
		{
			return EfficiencyField;
		}

		public bool PumpCurveComputed	{get {return m_boolPumpCurveComputed;}}
		#endregion


		public double a				{get {return m_doubleACoefficient;}			set {m_doubleACoefficient=value;}}
		public double b				{get {return m_doubleBCoefficient;}			set {m_doubleBCoefficient=value;}}
		public double c				{get {return m_doubleCCoefficient;}			set {m_doubleCCoefficient=value;}}

		public bool EfficiencyCurveComputed	{get {return m_boolEfficiencyCurveComputed;}}
		public string ErrorMessage	{get {return m_stringErrorMessage;}			set {m_stringErrorMessage=value;}}
		public bool CoefficientsComputed {get {return m_boolCoefficientsComputed;}}

		public int NumberOfPoints
		{
			set 
			{ 
				m_intNumberOfPoints = value;
			}
			get
			{
				return m_intNumberOfPoints;
			}
		}

		/// <summary>
		/// Validate.
		/// </summary>
		protected abstract bool Validate(int id);

		protected virtual void InitializeData(int id, ICollectionFieldListManager cflm)
		{

		}

		protected virtual void InitializeData(PumpDesignPointElement shutoffPoint, PumpDesignPointElement designPoint, PumpDesignPointElement maxOperatingPoint)
		{
		}


		/// <summary>
		/// ComputePumpCurveImpl.
		/// </summary>
		protected abstract bool ComputePumpCurveImpl(int id, bool invert, ICollectionFieldListManager cflm);

		protected abstract bool ComputePumpCurveImpl(int id, bool invert, double minHead, double maxHead, ICollectionFieldListManager cflm);


		protected virtual PumpCurveHeadGraphField NewPumpCurveHeadGraphField(int domainElementId , IField headField, IDictionary[] headAffinityValues, IScenario activeScenario)
					{
						return new PumpCurveHeadGraphField(domainElementId, headField.Name, headField.Label, headAffinityValues, activeScenario);
					}

		protected virtual PumpCurveFlowGraphField NewPumpCurveFlowGraphField(int domainElementId, IField flowField, IDictionary[] flowAffinityValues, IScenario activeScenario)
					{
						return new PumpCurveFlowGraphField(domainElementId, flowField.Name, flowField.Label, flowAffinityValues, activeScenario);
					}
		
		/// <summary>
		/// ComputeGenericPumpCurve.
		/// </summary>
		protected bool ComputeGenericPumpCurve(double minHead, double maxHead, double increment, int count, bool invert)
		{
			// Samples the curve from maxHead down to minHead in steps of increment and computes
			// each flow with ComputeQatH; count increments ideally give count+1 points. For
			// example, heads 0 to 120 with 200 points give an increment of 0.6 and heads 120,
			// 119.4, …, 0.
			FlowField = new PumpDefinitionFlowGraphField(count);
			HeadField = new PumpDefinitionHeadGraphField(count);

			ArrayList alHead = new ArrayList(count+1);
			ArrayList alFlow = new ArrayList(count+1);

			double head = maxHead;
						
			int jj=0;

			// Repeated subtraction can leave head slightly below minHead after the last intended
			// step, so this loop may stop one point short.
			while(head >= minHead)
			{
				alHead.Add(head);
				alFlow.Add(ComputeQatH(head));
				head -= increment;
				jj++;
			}
			
			//Before returning to the user, make sure to add the min head point, if it was not encountered above.
			if(head+increment>0 &&
				alHead.Count == NumberOfPoints)
			{
				// Runs when exactly NumberOfPoints points were collected, and adds the minHead
				// point that rounding skipped.
				alHead.Add(minHead);
				alFlow.Add(ComputeQatH(minHead));				
				jj++;
			}

			//Trim possible array size errors.
			if(alHead.Count > 0 && alFlow.Count > 0 && alHead.Count > count + 1)
			{
				// Drops at most one extra point, bringing the list back to count+1 when rounding
				// produced one point too many.
				alHead.RemoveAt(alHead.Count-1);
				alFlow.RemoveAt(alFlow.Count-1);
			}

			//change any possible non-values to 0.
			int pos = alHead.IndexOf (Double.NaN);
			// A boxed NaN compares equal to NaN through Equals, so IndexOf finds each one.
			// Math.Pow yields NaN for a negative base with a fractional exponent.
			while(pos > -1)
			{
				alHead[pos] = 0.0;
				pos=alHead.IndexOf (Double.NaN);
			}
			pos = alFlow.IndexOf (Double.NaN);
			while(pos > -1)
			{
				alFlow[pos] = 0.0;
				pos=alFlow.IndexOf (Double.NaN);
			}
			// Inverting orders the points from the lowest head to the highest.
			if(invert)
			{
				alHead.Reverse();
				alFlow.Reverse();				
			}
			// jj counts the points added; when it is short of count+1, the last point is repeated
			// once to lengthen the arrays.
			if(jj < count + 1)
			{
				if(alHead.Count > 0 && alFlow.Count >0)
				{
					alHead.Add(alHead[alHead.Count-1]);
					alFlow.Add(alFlow[alFlow.Count-1]);
				}
			}
			
	
			// Each point is written by index, and then the whole array is set again.
			for(int ii=0;ii<alHead.Count;ii++)
			{
				HeadField.SetValue(ii, alHead[ii]);
				FlowField.SetValue(ii, alFlow[ii]);
			}
			
			HeadField.SetValues(SetValuesOperation.SetEntireArray,  (double[])alHead.ToArray(typeof(double)));
			FlowField.SetValues(SetValuesOperation.SetEntireArray,  (double[])alFlow.ToArray(typeof(double)));

			return true;
		}





		/// <summary>
		/// ComputeCoefficients.
		/// </summary>
		protected void ComputeCoefficients()
		{
			// The order matters, because the C step uses a and the B step uses both a and c. An
			// exception from any step leaves CoefficientsComputed false.
			try
			{
				ComputeACoefficient();
				ComputeCCoefficient();
				ComputeBCoefficient();
			
				m_boolCoefficientsComputed = true;
			}
			catch
			{
				m_boolCoefficientsComputed = false;
			}
		}


		/// <summary>
		/// ComputeQatH.
		/// </summary>
		protected virtual double ComputeQatH(double H)
		{
			// Inverts the curve to give the flow at head H. With a zero and c = -1 this reduces to
			// Q = b/H. Otherwise heads above a give 0; for example, a=120, b=7.5, c=2 at H=90
			// gives sqrt(30/7.5) = 2.
			double dischargeValue = 0;

			if(a == 0)
			{
				dischargeValue = Math.Pow((H-a)/b, 1/c);
			}
			else
			{
				if(H > a)
				{
					dischargeValue = 0;
				}
				else
				{
					dischargeValue = Math.Pow((a-H)/b, 1/c);
				}
			}

			return dischargeValue;
		}



		/// <summary>
		/// ComputeACoefficient.
		/// </summary>
		protected abstract void ComputeACoefficient();

			/// <summary>
		/// ComputeBCoefficient.
		/// </summary>
		protected abstract void ComputeBCoefficient();

			
		/// <summary>
		/// ComputeCCoefficient.
		/// </summary>
		protected abstract void ComputeCCoefficient();


		protected abstract double ComputeMaximumFlow(int id);

		
		/// <summary>
		/// Reset.
		/// </summary>
		protected virtual void Reset()
		{
			// Clears the message, the flags and the coefficients, but leaves the curve, affinity
			// and efficiency fields in place.
			m_stringErrorMessage = null;

			//Reset computed values.
			m_boolCoefficientsComputed=false;
			m_boolEfficiencyCurveComputed=false;
			m_boolPumpCurveComputed=false;

			m_doubleACoefficient=0;
			m_doubleBCoefficient=0;
			m_doubleCCoefficient=0;
		}

		/// <summary>
		/// SetHasCoefficients.
		/// </summary>
		protected void SetHasCoefficients(bool hasCoefficients)
		{
			// Lets a subclass mark the coefficients as known without running ComputeCoefficients.
			m_boolCoefficientsComputed = hasCoefficients;
		}

		
		#region Efficiency Calculation


		private bool ComputeEfficiencyCurveImpl(int id)
		{
			// Chooses the efficiency calculator by the element's efficiency type, and evaluates it
			// between the smallest curve flow and ComputeMaximumFlow.
			IField fieldEfficiencyType = PumpDefinitionManager.SupportElementField("PumpEfficiencyType");
			PumpEfficiencyTypeEnum efficiencyType = (PumpEfficiencyTypeEnum)fieldEfficiencyType.GetValue(id);

			IEfficiencyCurveCalculator calculator=EfficiencyCurveCalculatorBase.NewEfficiencyCalculator(efficiencyType, PumpDefinitionManager);

			double[] dischargeValues = FlowField.GetFlow();
			// An empty curve returns false and leaves the efficiency fields unchanged.
			if(dischargeValues.Length==0)
			{
				return false;
			}
			double minX=MathLibrary.Min(dischargeValues);
		
			double maxX = ComputeMaximumFlow(id);

			bool success=calculator.Compute(id, minX, maxX);
			if(success)
			{
				EfficiencyFlowField = calculator.GetEfficiencyFlowField();
				EfficiencyField = calculator.GetEfficiencyField();
			}
			else
			{
				EfficiencyFlowField = null;
				EfficiencyField = null;
			}

			return success;
		}

		#endregion



		#region Properties

		protected ISupportElementManager PumpDefinitionManager
		{
			get
			{
				return m_pumpDefinitionManager;
			}
		}

		protected IField LabelField
		{
			get
			{
				// The field is looked up once and then cached for the life of the instance.
				if(m_fieldLabel == null)
				{
					m_fieldLabel = PumpDefinitionManager.ModelingElementField("Label");
				}
				return m_fieldLabel;
			}
		}

		protected IField PumpDefinitionType
		{
			get
			{
				if(m_fieldPumpDefinitionType == null)
				{
					m_fieldPumpDefinitionType = PumpDefinitionManager.SupportElementField("PumpDefinitionType");
				}
				return m_fieldPumpDefinitionType;
			}
		}
		
		protected int ElementId
		{
			get
			{
				return m_intCurrentElementId;
			}
		}

		protected virtual bool IsDataValid
		{
			get
			{
				// The base data is always valid; subclasses that load data override this.
				return true;
			}
		}


		protected PumpDefinitionHeadGraphField HeadField
		{
			get {return m_fieldHead;}
			set {m_fieldHead = value;}
		}

		protected PumpDefinitionFlowGraphField FlowField
		{
			get {return m_fieldDischarge;}
			set {m_fieldDischarge = value;}
		}

		protected PumpCurveHeadGraphField HeadAffinityField
		{
			get {return m_fieldAffinityHead;}
			set {m_fieldAffinityHead = value;}
		}

		protected PumpCurveFlowGraphField FlowAffinityField
		{
			get {return m_fieldAffinityDischarge;}
			set {m_fieldAffinityDischarge = value;}
		}


		private EfficiencyFlowGraphField EfficiencyFlowField
		{
			get {return m_fieldEfficiencyFlow;}
			set {m_fieldEfficiencyFlow = value;}
		}
		
		private EfficiencyGraphField EfficiencyField
		{
			get {return m_fieldEfficiency;}
			set {m_fieldEfficiency = value;}
		}
		#endregion
	}
}
