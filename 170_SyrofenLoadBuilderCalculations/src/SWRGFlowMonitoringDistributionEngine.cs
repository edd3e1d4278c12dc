/*
 * Builds a network parser from the active scenario of the domain data set held by the base class.
 * ParseNetwork creates input factories and an input data set, maps pumps to suction nodes, then
 * hands these to a network builder that returns the parser and a result status. Validation
 * failures surface as an application exception with localized text. Dispose only forwards to the
 * base class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.Dynamic;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.DWNetworkParserBuilder;
using Syrofen.Framework.Manager;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.SewerGEMS.Calculations.Dynamic.InputCreator;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects.Dynamic;




namespace Syrofen.LoadBuilder.Calculations
{
    #region FlowMonitoringDistributionEngine

    public class SWRGFlowMonitoringDistributionEngine : FlowMonitoringDistributionEngineBase, ILoadBuildEngineMethod 
    {
        
        #region Public Methods
        public SWRGFlowMonitoringDistributionEngine()
        {
        }
        #endregion

        #region Protected Methods

        protected override DWNetworkParserBuilder.ParsingResultTypeEnum ParseNetwork(out IHFLDNetworkParser parser)
        {
          IDictionary pressureZones = null;
            IxsalioDomainNetworkElementInput inputFactory = new IxsalioDomainNetworkElementInput(m_mpDomainDataSet);
            SupportElementElementInput supportFactory = new SupportElementElementInput(this.m_mpDomainDataSet); 
            SWGInputData dataSet = new SWGInputData(m_mpDomainDataSet.ScenarioManager.ActiveScenarioID, inputFactory, supportFactory, new ArrayList(), pressureZones); 
            FlowmeterData flowmeterData =null;
          
            IUserNotificationManager notificationManager =null;
            // The pump-to-suction-node map is built before the network builder is constructed, so
            // it is already in the data set the builder receives.
            dataSet.PumpData.CreatePumpIdSuctionNodeIdMap();
            SWGNetworkBuilder netWorkBuilder = new SWGNetworkBuilder(inputFactory, dataSet, notificationManager, pressureZones, flowmeterData);
            // CriticalError is only replaced when CreateNetworkParser returns, because a
            // ValidationException leaves the method by rethrowing.
            var parserResult = ParsingResultTypeEnum.CriticalError; try
            {
                parserResult = netWorkBuilder.CreateNetworkParser(m_mpProgressIndicator, out parser);
            }
            catch (ValidationException)
            {
                // The new exception carries only the localized parsing error text; the
                // ValidationException is not attached as its inner exception.
                throw new ApplicationException(TextManager.Current["hlcs.error.NetworkParsingError"]);
            }
            return parserResult;
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Both try blocks are empty, so each branch only passes its disposing flag on to
        /// base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
        #endregion

    }
    #endregion

   }
