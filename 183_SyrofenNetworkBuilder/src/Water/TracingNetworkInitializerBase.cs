/*
 * Shared tracing setup for network initializers, run through `InitializeNetwork` in a fixed order.
 * Subclasses set closable valve statuses first, then the check-valve and isolation-valve pipe
 * steps run. It also sets the defaults those steps use: edges have no closable default, and
 * isolation valves default to status 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Network;
using Syrofen.Support.Support;

namespace Syrofen.NetworkBuilder.Water
{
    public abstract class TracingNetworkInitializerBase : NetworkInitializerBase
    {
        public TracingNetworkInitializerBase( IDomainDataSet dataSet, HmiIdahoNetwork network,
                                              NetworkBuilderAppContextBase appContext,
                                              HmIDCollection excludedValveIds )
            : base( dataSet, network, appContext, excludedValveIds )
        {
        }

        public override void InitializeNetwork()
        {
            // The subclass hook runs first, before either pipe-status step.
            InitializeClosableDirectedNodesStatusForTracing();
            InitializePipeStatusForCheckValvesWithWyeDirection();
            InitializePipeStatusForIsolationValves();
        }

        public override DefaultIsClosable GetDefaultEdgeIsClosable()
        {
            //
            // pipe whose status is undefined will be assumed to be open, hence not use DefaultIsClosable.Closable
            //
            return DefaultIsClosable.NoDefault;
        }

        protected override int GetDefaultIsolationValveStatus()
        {
            return 0;
        }

        protected override bool ShouldExcludeIsolationValve( int isoStatus, int valveId,
                                                             IDictionary isoValveSettingDic,
                                                             HmIDCollection overrideUseInTraceIsoValveList )
        {
            // Status 2 excludes the valve, and so does status 1 when its setting is 0. The
            // override list cancels both. For example, status 1 with setting 0 is excluded unless
            // the ID is listed, while status 0 is never excluded.
            return ( ( isoStatus == 2 )
                   || ( isoStatus == 1 && (int)isoValveSettingDic[ valveId ] == 0 ) )
                   && ( !overrideUseInTraceIsoValveList.Contains( valveId ) );
        }

        /// <summary>
        /// Each subclass passes its own valve managers here.
        /// </summary>
        protected abstract void InitializeClosableDirectedNodesStatusForTracing();
    }
}
