/*
 * Computes and stores per-scenario results: tap node elevations and, separately, conduit cover
 * data read from a terrain surface. RunImpl walks the scenarios, wrapping any plain scenario in a
 * TapScenario that asks for all elevations. UpdateTapData then either loads every tap node or
 * takes the scenario's own list of taps to update. When taps were written through the results file
 * writer, the result data connection is reopened for that scenario. RunConduitCoverCalculation is
 * a separate entry point that writes cover results only when a surface reader with valid data is
 * set, and both loops swallow any exception.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Calculations.GravityDerived.Support.ResultsPersistence;
using Syrofen.Domain.StormSewer.Library.TapNode;
using Syrofen.Calculations.GravityDerived.Support.TerrainModel;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.GravityDerived
{
    public class GravityDerivedNumericalEngine : NumericalEngineBase, INumericalEngineDTM
    {
        #region Data
        
        /// <summary>
        /// When true, ComputeAllElevations treats every scenario as having no taps, so nothing is
        /// written or reopened for it; manual elevation updates are not affected.
        /// </summary>
        private bool _RunConduitCoverCalculationOnly = false;

        #endregion

        #region Constructors

        public GravityDerivedNumericalEngine(IDomainDataSet domainDataSet, String numericEngineTypeName)
            : base(domainDataSet, numericEngineTypeName)
        {
        }

        #endregion

        #region Public Methods

        public bool HasPersistedTapDataForScenario(int scenarioID)
        {
            return GravityDerivedResultDataConnection.HasPersistedTapdResults(scenarioID);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Casts the base connection to the type that NewResultDataConnection creates.
        /// </summary>
        public GravityDerivedResultDataConnection GravityDerivedResultDataConnection
        {
            get { return (GravityDerivedResultDataConnection)ResultDataConnection; }
        }


        /// <summary>
        /// Write-only; the flag is only read inside ComputeAllElevations.
        /// </summary>
        public bool RunConduitCoverCalculationOnly
        {
            set { _RunConduitCoverCalculationOnly = value; }
        }

        #endregion

        #region calculation engine

        public void RunConduitCoverCalculation(IList<int> scenarioIds)
        {
            try
            {
                // An exception in any scenario ends the whole loop, so later scenarios get no
                // cover results.
                for (int index = 0; index < scenarioIds.Count; index++)
                {
                    int scenarioID = scenarioIds[index];

                    DataLoaderFactory factory = new DataLoaderFactory(DomainDataSet, scenarioID, LoaderReadMethod.All);

                    ConduitDataLoader conduitDataLoader = factory.GetConduitDataLoader(DTMSurfaceReader);

                    IList<IConduitCoverData> coverDatas = new List<IConduitCoverData>(0);

                    // Without a reader or valid surface data the scenario is skipped entirely, and
                    // the empty coverDatas list is never used.
                    if (DTMSurfaceReader != null && DTMSurfaceReader.HasValidDTMData)
                    {
                        // Covers are requested for every ID the conduit element manager returns.
                        HmIDCollection conduitToComputeCoverCollection = DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).ElementIDs();
                        coverDatas = conduitDataLoader.GetConduitCoverDatas(conduitToComputeCoverCollection);

                        WriteConduitCoverResults(scenarioID, coverDatas);
                        // Opened after the write so the connection reads the cover file just
                        // produced for this scenario.
                        GravityDerivedResultDataConnection.OpenConduitCoverFile(scenarioID);
                    }
                }
            }
            catch (Exception)
            {
                // do nothing
            }
        }
 
        protected override void RunImpl(ModelingElementCollection scenarios)
        {
            try
            {
                // As in the cover loop, one failing scenario stops the rest from being processed.
                for (int scenarioIndex = 0; scenarioIndex < scenarios.Count; scenarioIndex++)
                {
                    IModelingElement scenario = scenarios[scenarioIndex];

                    TapScenario tapScenario = scenario as TapScenario;
                    if (tapScenario != null)
                    {
                        UpdateTapData(tapScenario);
                    }
                    else
                    {
                        // A scenario that is not a TapScenario is treated as a full recompute,
                        // keyed by its Id.
                        UpdateTapData(new TapScenario(scenario.Id, TapScenario.TapScenarioUpdateType.ComputeAllElevations));
                    }
                }
            }
            catch (Exception)
            {
                // if something goes bad in here, just don't attempt to display the results.
            }
        }

        private void UpdateTapData(TapScenario scen)
        {
            bool reopenData = false;

            // Any other update type falls to the default branch, so nothing is written and the
            // connection is not reopened.
            switch (scen.UpdateType)
            {
                case TapScenario.TapScenarioUpdateType.ComputeAllElevations:
                    reopenData = ComputeAllElevations(scen);
                    break;
                case TapScenario.TapScenarioUpdateType.ManuallyUpdateElevations:
                    reopenData = ManuallyUpdateElevations(scen);
                    break;
                default:
                    //do nothing
                    break;
            }

            // Reopening only after a write keeps the connection from reloading results that did
            // not change.
            if (reopenData)
            {
                ResultDataConnection.Open(scen.ScenarioID);
            }
        }

        private bool ComputeAllElevations(TapScenario scen)
        {
            DataLoaderFactory factory = new DataLoaderFactory(DomainDataSet, scen.ScenarioID, LoaderReadMethod.All);

            TapNodeDataLoader tapNodeDataLoader = factory.GetTapNodeDataLoader();

            // With the cover-only flag set the list is empty, so the count check below returns
            // false with no write.
            IList<ITapNodeData> taps = _RunConduitCoverCalculationOnly ? new List<ITapNodeData>(0) : tapNodeDataLoader.GetElements();

            if (taps.Count > 0)
            {
                // The writer is built fresh for each call and is scoped to this scenario ID.
                WriteTapData(scen.ScenarioID, taps);
                return true;
            }

            return false;
        }

        private void WriteTapData(int scenarioID, IList<ITapNodeData> taps)
        {
            GravityDerivedResultsFileWriter resultFileWriter = new GravityDerivedResultsFileWriter(scenarioID, DomainDataSet);
            resultFileWriter.Write(taps);
        }

        private bool ManuallyUpdateElevations(TapScenario scen)
        {
            // The taps come from the scenario itself rather than the loader; an empty list means
            // nothing is written and false is returned.
            List<ITapNodeData> tapNodesToUpdate = scen.GetTapsToUpdate();

            if (tapNodesToUpdate.Count > 0)
            {
                WriteTapData(scen.ScenarioID, tapNodesToUpdate);
                return true;
            }

            return false;
        }


        private void WriteConduitCoverResults(int scenarioID, IList<IConduitCoverData> coverDatas)
        {
            ConduitCoverResultFileWriter resultFilerWriter = new ConduitCoverResultFileWriter(scenarioID, DomainDataSet);
            resultFilerWriter.Write(coverDatas);

        }

        private void UpdateConduitCovers(int scenarioID, IList<IConduitCoverData> conduitCoversToUpdate)
        { }

        protected override IResultDataConnection NewResultDataConnection()
        {
            GravityDerivedResultDataConnection dataConnection = new GravityDerivedResultDataConnection(DomainDataSet, this);
            return dataConnection;
        }

        #region INumericalEngineDTM Members

        /// <summary>
        /// Explicit interface implementation that forwards to the base DTMSurfaceReader, the same
        /// reader RunConduitCoverCalculation checks for valid data.
        /// </summary>
        IDTMSurfaceReader INumericalEngineDTM.DTMSurfaceReader
        {
            get { return DTMSurfaceReader; }
            set { DTMSurfaceReader = value; }
        }

        #endregion
  
        #endregion
    }

}
