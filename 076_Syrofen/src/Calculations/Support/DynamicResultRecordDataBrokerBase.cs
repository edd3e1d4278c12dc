/*
 * Provides shared helpers for result data brokers. They build arrays with one slot per time step
 * of a scenario and compute a link's slope by element type through lazily created slope result
 * objects. They also find the minimum and maximum of a field over time across a set of elements. A
 * single 1.5-second timer calls the HandleTimerElapsed hook once each time EnableTimer is set to
 * true, because the timer disables itself before calling it.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.StormSewer.Support;
using Syrofen.Support.Support;
using Timer = System.Timers.Timer;

namespace Syrofen.Calculations.Support
{	
	/// <summary>
	/// DynamicResultRecordDataBrokerBase is a base clase for all the stormwater result data brokers. This class
	///  provides methods needed by all of its derivatives for that purpose
	/// </summary>
	public abstract class DynamicResultRecordDataBrokerBase : ResultRecordDataBrokerBase
	{

		#region Constructor
		public DynamicResultRecordDataBrokerBase (IResultDataConnection resultDataConnection, string resultRecordTypeName): base(resultDataConnection, resultRecordTypeName)
		{
			m_FieldCache = new FieldCache(resultDataConnection.DomainDataSet.FieldManager);
		}
		#endregion

		#region Protected Properties

        /// <summary>
        /// The length equals the scenario's number of time steps, and every slot starts at 0.
        /// </summary>
        protected double[] EmptyDoubleArray(int scenarioID)
        {
            return new double[ResultDataConnection.TimeStepsInSeconds(scenarioID).Length];
        }

		/// <summary>
		/// This is the same time-step-sized array, filled with NaN so that slots never written can
		/// be told apart from real zeros.
		/// </summary>
		protected double[] NaNDoubleArray(int scenarioID)
		{
            double[] a = EmptyDoubleArray(scenarioID);
			for (int i=0; i<a.Length; i++)
				a[i] = double.NaN;
			return a;
		}

		protected virtual void HandleTimerElapsed()
		{}
	
		/// <summary>
		/// Gutter links get the gutter slope calculator, and every other link type gets the dynamic
		/// link calculator for that type. The method is virtual so subclasses can supply other
		/// calculators.
		/// </summary>
		protected virtual CalculatedSlopeResult NewSlopeResultObject(DomainElementType linkType)
		{
			CalculatedSlopeResult result;
			if (linkType == DomainElementType.GutterLinkElementManager)
				result = new CalculatedGutterSlopeResult(ResultDataConnection.DomainDataSet);
			else
				result = new CalculatedDynLinkResult(ResultDataConnection.DomainDataSet, linkType);
			return result;
		}

		protected double CalculateLinkSlope(int elementID, int scenarioID)
		{
			// The element's type is looked up from its ID, so callers only need the ID.
			DomainElementType elementType = (DomainElementType) ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
			CalculatedSlopeResult result = null;
			switch (elementType)
			{
				case DomainElementType.ConduitElementManager:
					result = ConduitSlopeResult;
					break;

				case DomainElementType.ChannelElementManager:
					result = ChannelSlopeResult;
                    break;
				case DomainElementType.PressurePipeElementManager:
					result = PressurePipeSlopeResult;
					break;
				case DomainElementType.GutterLinkElementManager:
					result = GutterSlopeResult;
					break;
					
				// Element types without a slope calculator return a slope of 0 and create no
				// result object.
				default:
					return 0;
			}
			
			// The cast expects GetResults to return a boxed double.
			return (double)result.GetResults(elementID, scenarioID);
		}

		#endregion

		#region Protected Fields

		protected FieldCache FieldCache
		{
			get
			{
				return m_FieldCache;
			}
		}	
	
		private FieldCache m_FieldCache;

		/// <summary>
		/// Reading this reports whether the timer is running. Setting it to true creates the timer
		/// on first use and starts it.
		/// </summary>
		protected bool EnableTimer 
		{
			get
			{
				return ResultRecordDataBrokerCacheTimer.Enabled;
			}
			set
			{
				ResultRecordDataBrokerCacheTimer.Enabled = value;
			}
		}

		#endregion

		#region Private Properties

		/// <summary>
		/// Each link type's calculator is created once through NewSlopeResultObject and reused for
		/// all later slope requests.
		/// </summary>
		protected CalculatedSlopeResult ChannelSlopeResult
		{
			get 
			{
				if (m_ChannelSlopeResult == null )
					m_ChannelSlopeResult = NewSlopeResultObject(DomainElementType.ChannelElementManager);
				return m_ChannelSlopeResult;
			}
		}

		protected CalculatedSlopeResult ConduitSlopeResult
		{
			get 
			{
				if (m_ConduitSlopeResult == null )
					m_ConduitSlopeResult = NewSlopeResultObject(DomainElementType.ConduitElementManager);	
				return m_ConduitSlopeResult;
			}
		}

		protected CalculatedSlopeResult GutterSlopeResult
		{
			get 
			{
				if (m_GutterSlopeResult == null )
					m_GutterSlopeResult = NewSlopeResultObject(DomainElementType.GutterLinkElementManager);	
				return m_GutterSlopeResult;
			}
		}

		protected CalculatedSlopeResult PressurePipeSlopeResult
		{
			get 
			{
				if (m_PressurePipeSlopeResult == null )
					m_PressurePipeSlopeResult = NewSlopeResultObject(DomainElementType.PressurePipeElementManager);	
				return m_PressurePipeSlopeResult;
			}
		}

		

		#endregion

		#region Private Field declaration

		private CalculatedSlopeResult m_ChannelSlopeResult = null;
		private CalculatedSlopeResult m_ConduitSlopeResult = null;
		private CalculatedSlopeResult m_PressurePipeSlopeResult = null;
		private CalculatedSlopeResult m_GutterSlopeResult = null;

		#endregion

		#region Statistics methods
		
		/// <summary>
		/// This fills ids with every element of the given types. The return value reports whether
		/// simple min/max statistics were requested.
		/// </summary>
		protected virtual bool PreProcessStatistics(HmIDCollection domainElementTypes,
			StatisticType[] statTypes, int scenarioID, out HmIDCollection ids)
		{
			ids = ((ResultDataConnectionBase)ResultDataConnection).ElementIDs(domainElementTypes);
			return AreMinMaxSimpleStatisticsRequested(domainElementTypes, statTypes);
		}

		protected bool GetMinMaxFromOverTimeMethods(int scenarioID, HmIDCollection ids,
			string fieldTypeName, out double max, out double min)
		{
			int maxTimeIndex, minTimeIndex;
			return GetMinMaxFromOverTimeMethods(scenarioID, ids, fieldTypeName, out max, out min, out maxTimeIndex, out minTimeIndex);
		}

		/// <summary>
		/// This scans each element's series and skips NaN. The time indices record where the
		/// overall max and min first occurred, but not in which element. Example: series [3, NaN,
		/// 7] and [7, 1] give max 7 at index 2 and min 1 at index 1.
		/// </summary>
		protected bool GetMinMaxFromOverTimeMethods(int scenarioID, HmIDCollection ids,
			string fieldTypeName, out double max, out double min, out int maxTimeIndex, out int minTimeIndex)
		{
			max = double.MinValue;
			min = double.MaxValue;
			maxTimeIndex = 0;
			minTimeIndex = 0;
			
			for(int i = 0; i < ids.Count; i++)
			{
				double[] timeVarientData = (double[])GetValuesOverTime(ids[i], scenarioID, fieldTypeName);

				for(int j = 0; j < timeVarientData.Length; j++)
				{
					double cur = timeVarientData[j];
					if(!double.IsNaN(cur))
					{
						if(cur > max)
						{
							max = cur;
							maxTimeIndex = j;
						}
						if(cur < min)
						{
							min = cur;
							minTimeIndex = j;
						}
					}
				}
			}

			// If no non-NaN value was seen, max and min both become 0 and the indices stay 0. The
			// method returns true in every case.
			if(max == double.MinValue)
				max = min = 0;
			return true;
		}
		
		
		#endregion

		#region Timer

		/// <summary>
		/// This runs on the timer's callback, and only while the timer is enabled. Disabling the
		/// timer before calling the hook means the hook fires once per enable.
		/// </summary>
		private void HandleTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			if (EnableTimer)
			{
				ResultRecordDataBrokerCacheTimer.Enabled = false;
				HandleTimerElapsed();
			}
		}

		private Timer m_Timer;
		
		private Timer ResultRecordDataBrokerCacheTimer 
		{
			get
			{
				if (m_Timer == null)
				{
					// The interval is 1500 milliseconds. The timer is created and wired to its
					// handler only when first needed.
					m_Timer = new Timer(CACHE_TIMER_INTERVAL);
					m_Timer.Elapsed += new System.Timers.ElapsedEventHandler(HandleTimerElapsed);
				}
				return m_Timer;	
			}
		}

		private const double CACHE_TIMER_INTERVAL = 1500;

		#endregion

	}
}
