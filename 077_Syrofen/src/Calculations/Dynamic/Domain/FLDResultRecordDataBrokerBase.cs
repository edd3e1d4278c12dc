/*
 * Abstract base for brokers that serve dynamic-flow results from a scenario's output reader. It
 * filters requested element IDs down to those the reader holds and reports NaN for the rest.
 * Statistic and value queries go through two virtual hooks, GetMinMaxValues and
 * GetValuesForValidElementIDs. Their defaults decline, so the base broker answers unless a
 * subclass overrides them. PreProcessStatistics narrows the IDs before GetStatisticValues uses
 * them. Gutter helpers read a gutter's type through a cached physical-alternative field and reach
 * gutter results through another engine's result connection.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.Dynamic.OutputReader;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.Dynamic.Domain.Support;
using Syrofen.Calculations.Dynamic;
using Syrofen.CivilStorm.Calculations;
using Syrofen.Domain.StormSewer.Library;

namespace Syrofen.Calculations.Dynamic.Domain
{
	public abstract class FLDResultRecordDataBrokerBase : DynamicResultRecordDataBrokerBase
	{
		#region Fields

        /// <summary>
        /// Lazily created by GutterTypeField and reused by every GetGutterType call, so its
        /// ActiveAlternativeID is whatever the last scenario queried set.
        /// </summary>
        IAlternativeField _GutterTypeField = null;

		#endregion //Fields

		#region Constructors

		/// <summary>
		/// Recommended constructor
		/// </summary>
		/// <param name="resultDataConnection">The IResultDataConnection to be use</param>
		/// <param name="resultRecordTypeName">Full name of result type that this record accesses. (i.e.
		///		<c>typeof(NodeRecordDataBroker).FullName</c>.</param>
		public FLDResultRecordDataBrokerBase(FLDResultDataConnection resultDataConnection, string resultRecordTypeName)
			: base(resultDataConnection, resultRecordTypeName)
		{
		}

		#endregion //Constructors

		#region Public methods
        /// <summary>
        /// Picks one of three answers: the base statistics when preprocessing fails or
        /// GetMinMaxValues returns false (the default); BuildMinMaxValues with 0 and 0 when no IDs
        /// remain, the scenario has no results, or anything throws; otherwise the max and min the
        /// override wrote.
        /// </summary>
        public override double[] GetStatisticValues(int scenarioID, HmIDCollection domainElementTypeIDs, string fieldTypeName,
                                                      StatisticType[] statTypes, int timeStepIndex, FilterContextCollection filterContexts)
        {
            HmIDCollection ids;
            bool fallBackBehavior = false;
            double max = 0, min = 0;
            try
            {
                if (PreProcessStatistics(domainElementTypeIDs, statTypes, scenarioID, out ids))
                {
                    if (ids.Count == 0 || !FLDResultDataConnection.HasResults(scenarioID))
                        fallBackBehavior = true;
                    else 
                        fallBackBehavior = GetMinMaxValues(scenarioID, ids, fieldTypeName, domainElementTypeIDs, ref max, ref min);
                }
            }
            catch
            {
                // Any exception resets both bounds, so values partly written by an override are
                // not reported.
                max = 0;
                min = 0;
                fallBackBehavior = true;
            }

            // A true flag means max and min hold the values to report, so only a false flag defers
            // to the base computation.
            if (!fallBackBehavior)
                return base.GetStatisticValues(scenarioID, domainElementTypeIDs, fieldTypeName, statTypes, timeStepIndex, filterContexts);

            return BuildMinMaxValues(statTypes, max, min);
        }
        /// <summary>
        /// Valid IDs are answered by the GetValuesForValidElementIDs hook and IDs the output reader
        /// does not know get NaN. If the hook yields null, the whole request, invalid IDs included,
        /// goes to the base broker.
        /// </summary>
        public override IDictionary GetValuesForElementIDs(HmIDCollection elementIDs, int scenarioID, string fieldTypeName, int timeStep)
        {
            DWOutputReader outputReader = FLDResultDataConnection.OutputReader(scenarioID);
            IHmIDToDoubleDictionary values = null;

            if (FLDResultDataConnection.OutputReader(scenarioID).IsOpen() && elementIDs.Count > 0)
            {
                HmIDCollection validIDs;
                var invalidIDs = FLDResultLibrary.PurgeInvalidIDs(elementIDs, outputReader, out validIDs);

                if (validIDs.Count > 0)
                    values = GetValuesForValidElementIDs(validIDs, scenarioID, fieldTypeName, timeStep);

                if (values != null)
                {
                    AddInvalidEntries(values, invalidIDs);
                    return values;
                }

                return base.GetValuesForElementIDs(elementIDs, scenarioID, fieldTypeName, timeStep);
            }

            // Reaching here means the reader is closed or no IDs were given, so every requested ID
            // maps to NaN and an empty request yields an empty dictionary.
            values = new HmIDToDoubleHashtable();

            AddInvalidEntries(values, elementIDs);
            return values;
        }
		#endregion //Public methods

		#region Protected methods

        /// <summary>
        /// Override to fill max and min and return true; the default false sends GetStatisticValues
        /// to the base implementation.
        /// </summary>
        protected virtual bool GetMinMaxValues(int scenarioID, HmIDCollection ids, string fieldTypeName, HmIDCollection domainElementTypeIDs,
                                                        ref double max, ref double min)
        { 
            return false;
        }
        /// <summary>
        /// Returning null, the default, makes GetValuesForElementIDs fall back to the base broker.
        /// </summary>
        protected virtual  IHmIDToDoubleDictionary  GetValuesForValidElementIDs(HmIDCollection elementIDs, int scenarioID, string fieldTypeName, int timeStep)
        {
            return null;
        }
		/// <summary>
		/// All link types except gutter links get the FLD slope result; gutter links use the base
		/// object.
		/// </summary>
		protected override CalculatedSlopeResult NewSlopeResultObject(DomainElementType linkType)
        {
            if(linkType != DomainElementType.GutterLinkElementManager)
                return new CalculatedFLDSlopeResult(ResultDataConnection.DomainDataSet,
                                                             linkType, FLDResultDataConnection);
            return base.NewSlopeResultObject(linkType);
        }
		/// <summary>
		/// Asks each element of the given types for its maximum and minimum over time and keeps the
		/// extremes. For example, per-element (5, 1) and (3, -2) give max 5 and min -2. With no
		/// elements both are 0, and the return is always true.
		/// </summary>
		protected bool GetMinMaxOverTime(int scenarioID, HmIDCollection domainElementTypeIDs, string fieldTypeName, out double max, out double min)
        {
            HmIDCollection ids = FLDResultDataConnection.ElementIDs(domainElementTypeIDs);
            max = double.MinValue;
            min = double.MaxValue;

            if (ids.Count <= 0)
                max = min = 0;

            for(int i = 0; i < ids.Count; i++)
            {
                var results = GetStatisticValuesOverTime(ids[i], scenarioID, fieldTypeName, new StatisticType[] {StatisticType.Maximum,
                                                         StatisticType.Minimum});
                max = Math.Max(max, results[0]);
                min = Math.Min(min, results[1]);

            }
            return true;
        }
        /// <summary>
        /// Overwrites any existing entry for these IDs with NaN.
        /// </summary>
        protected void AddInvalidEntries(IHmIDToDoubleDictionary results, HmIDCollection invalidIDs)
        {
            for(int i = 0; i < invalidIDs.Count; i++)
                results[invalidIDs[i]] = double.NaN;
        }
		/// <summary>
		/// Only the first element type is checked, and it is read only when base preprocessing
		/// succeeded and the reader is open; inlets and outlets skip purging. The base success flag
		/// is returned unchanged, so purging may leave an empty list while true is still returned.
		/// </summary>
		protected override bool PreProcessStatistics(HmIDCollection domainElementTypes, StatisticType[] statTypes, int scenarioID, out HmIDCollection ids)
		{
		    bool success;

			success = base.PreProcessStatistics(domainElementTypes, statTypes, scenarioID, out ids);
            if (success && FLDResultDataConnection.OutputReader(scenarioID).IsOpen() && TypeInResultFile(domainElementTypes[0]))
            {
                HmIDCollection kosherIDs;
                FLDResultLibrary.PurgeInvalidIDs(ids, FLDResultDataConnection.OutputReader(scenarioID), out kosherIDs);
                ids = kosherIDs;
            }

            return success;
		}
        /// <summary>
        /// Looks up the stored step time in seconds and converts it to hours, so 5400 s gives 1.5;
        /// timeIndex must lie within the scenario's step list.
        /// </summary>
        protected double ConverResultTimeIndexToTime(int scenarioID, int timeIndex)
        {
            double dTimeInSecond = ResultDataConnection.TimeStepsInSeconds(scenarioID)[timeIndex];
            return Unit.Hours.ConvertFrom(dTimeInSecond, Unit.Seconds);
        }
        /// <summary>
        /// Uses the scenario's first physical alternative, so at least one must exist, and the
        /// stored value must cast to GutterLinkGutterType.
        /// </summary>
        protected GutterLinkGutterType GetGutterType(int scenarioID, int gutterID)
        {
            // The physical alternative of the scenario is used; the shared
            // field's active alternative is changed on each call.
            int alternativeId = StormSewerHelperLibrary.GetAlternativeIDsForScenario(ResultDataConnection.DomainDataSet, scenarioID, 
                                                AlternativeType.PhysicalAlternative)[0];
            GutterTypeField.ActiveAlternativeID = alternativeId;
            return (GutterLinkGutterType)GutterTypeField.GetValue(gutterID);
        }
        /// <summary>
        /// Gutter results come from the engine named CivilStormDynamicEngine, whose result
        /// connection must be a CSDResultDataConnection or the cast throws.
        /// </summary>
        protected GutterDetailsOutputReader GetGutterResultOutputReader(int scenarioID)
        {
           INumericalEngine engine = FLDResultDataConnection.DomainDataSet.NumericalEngine("CivilStormDynamicEngine");
           return ((CSDResultDataConnection)(engine.ResultDataConnection)).GutterOutputReader(scenarioID);
        }
		#endregion //Protected methods

        #region Properties
        /// <summary>
        /// Created on first access for the gutter-type field of gutter links in the physical
        /// alternative, then kept for the broker's lifetime.
        /// </summary>
        protected IAlternativeField GutterTypeField
        {
            get
            {
                if (_GutterTypeField == null)
                    _GutterTypeField = (IAlternativeField)ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("GutterLinkGutterType",
                                                                                                                            (int)AlternativeType.PhysicalAlternative,
                                                                                                                            (int)DomainElementType.GutterLinkElementManager,
                                                                                                                            0);
                return _GutterTypeField;
            }
        }
        /// <summary>
        /// Relies on the connection passed to the constructor, which is typed as
        /// FLDResultDataConnection.
        /// </summary>
        protected FLDResultDataConnection FLDResultDataConnection
        {
            get
            {
                return (FLDResultDataConnection)ResultDataConnection;
            }
        }
        #endregion //Properties

        #region Private methods
        /// <summary>
        /// Inlets and outlets are treated as absent from the result file, so their IDs are not
        /// purged; every other type is.
        /// </summary>
        bool TypeInResultFile(int domainType)
        {
            if(domainType == (int)DomainElementTypeConstants.Inlet || domainType ==   (int)DomainElementTypeConstants.Outlet)
                return false;
            return true;
        }
		#endregion //Private methods
	}
}
