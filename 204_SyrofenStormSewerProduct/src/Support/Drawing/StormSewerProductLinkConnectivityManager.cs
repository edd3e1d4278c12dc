/*
 * Decides whether a link of a given element type may join two given nodes in the storm sewer
 * model, in place of the base link connectivity manager's check. A few same-type node pairs are
 * refused for every link type first. Then one rule set per link type (conduit, weir, orifice,
 * channel, groundwater influence) refuses or accepts the pair by the element types at each end.
 * For conduits and channels, a storm sewer junction end can also be refused by counting the links
 * already attached to it. That count goes through the element manager the base class's GetManager
 * returns for the project. Any other link type throws.
 */
#region Using Directives
using System;

using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
#endregion

namespace Syrofen.StormSewerProduct.Support.Drawing
{
    /// <summary>
    /// Responsible for managing the connectivity between Storm Sewer model elements
    /// </summary>
    public class StormSewerProductLinkConnectivityManager : Syrofen.Drawing.Domain.LinkConnectivityManager
    {
        #region Constructors

        public StormSewerProductLinkConnectivityManager()
            : base()
        {
        }
        #endregion // Constructors

        #region Overridden Methods

        /// <summary>
        /// Each rule tests both ends alike, so swapping start and stop (with their IDs) gives the
        /// same answer; the element IDs and the project are only read by the junction link-count
        /// test.
        /// </summary>
        protected override bool IsLinkConnectionValidImpl(int linkElementTypeID, 
            int startElementTypeID, int startElementID, 
            int stopElementTypeID, int stopElementID, 
            bool includeLinkCountTest, ILabeledElementDomainProject project)
        {
            // They must be different types for now
            if ((int)DomainElementType.Tailwater == startElementTypeID &&
                (int)DomainElementType.Tailwater == stopElementTypeID)
            {
                return false;
            }

            // Like the tailwater pair above, a pond linked to a pond is refused whatever the link
            // type.
            if ((int)DomainElementType.PondElementManager == startElementTypeID &&
                (int)DomainElementType.PondElementManager == stopElementTypeID)
            {
                return false;
            }

            // They must be different types for now
            if ((int)DomainElementType.PollutantLoadDefault == startElementTypeID &&
                (int)DomainElementType.PollutantLoadDefault == stopElementTypeID)
            {
                return false;
            }

            // These four same-type refusals run before the switch, so they hold for every link
            // type and no case below repeats them.
            if ((int)DomainElementType.AccumDefault == startElementTypeID &&
                (int)DomainElementType.AccumDefault == stopElementTypeID)
            {
                return false;
            }

            // The link type picks the rule set, and each case returns at the first rule that
            // matches, so the order of checks inside a case decides the outcome.
            switch (linkElementTypeID)
            {
                // Conduits refuse pollutant load, accumulation, water quality treatment, storm
                // inlet and pump ends, and a pair of storm sewer junctions; any pair that gets
                // past those and the junction link count is accepted.
                case (int)DomainElementType.ConduitElementManager:
                {
                    if ((int)DomainElementType.PollutantLoadDefault == startElementTypeID || (int)DomainElementType.PollutantLoadDefault == stopElementTypeID)
                    {
                        return false;
                    }

                    if ((int)DomainElementType.AccumDefault == startElementTypeID || (int)DomainElementType.AccumDefault == stopElementTypeID)
                    {
                        return false;
                    }

                    if ((int)DomainElementType.StormWQTreatment == startElementTypeID ||
                        (int)DomainElementType.StormWQTreatment == stopElementTypeID)
                    {
                        return false;
                    }

                    if ((int)DomainElementType.StormInlet == startElementTypeID || 
                        (int)DomainElementType.StormInlet == stopElementTypeID)
                    {
                        return false;
                    }

                    if ((int)DomainElementType.PumpElementManager == startElementTypeID || 
                        (int)DomainElementType.PumpElementManager == stopElementTypeID)
                    {
                        return false;
                    }

                    // Ignore support element links
                    if ((int)DomainElementType.StormSewerJunction == startElementTypeID &&
                       (int)DomainElementType.StormSewerJunction == stopElementTypeID)
                    {
                        return false;
                    }

                    // A storm sewer junction at the start end may only take the new conduit while
                    // it holds fewer than two links in total. Example: one incoming and no
                    // outgoing gives 1, so the check passes; one of each gives 2 and the conduit
                    // is refused.
                    if ((int)DomainElementType.StormSewerJunction == startElementTypeID)
                    {
                        // When the caller passes false, the count is skipped and a junction end is
                        // judged by type alone.
                        if (includeLinkCountTest)
                        {
                            IDomainElementManager manager = GetManager(startElementTypeID, project);

                            HmIDCollection incomingLinkIDs = ((IDomainDataSetSearch)manager.DomainDataSet).GetIncomingLinkIDsToNode(startElementID);
                            // A null collection counts as zero links rather than failing.
                            int linkCount = incomingLinkIDs == null ? 0 : incomingLinkIDs.Count;
                            
                            // Outgoing links are added to the same total, so the limit applies to
                            // the sum and not to either direction alone.
                            HmIDCollection outcomingLinkIDs = ((IDomainDataSetSearch)manager.DomainDataSet).GetOutcomingLinkIDsFromNode(startElementID);
                            linkCount = linkCount + (outcomingLinkIDs == null ? 0 : outcomingLinkIDs.Count);

                            if (linkCount >= 2)
                            {
                                return false;
                            }
                        }
                    }

                    // Same two-link limit for the stop end, counted on the stop element's ID.
                    if ((int)DomainElementType.StormSewerJunction == stopElementTypeID)
                    {
                        if (includeLinkCountTest)
                        {
                            IDomainElementManager manager = GetManager(stopElementTypeID, project);

                            HmIDCollection incomingLinkIDs = ((IDomainDataSetSearch)manager.DomainDataSet).GetIncomingLinkIDsToNode(stopElementID);
                            int linkCount = incomingLinkIDs == null ? 0 : incomingLinkIDs.Count;

                            HmIDCollection outcomingLinkIDs = ((IDomainDataSetSearch)manager.DomainDataSet).GetOutcomingLinkIDsFromNode(stopElementID);
                            linkCount = linkCount + (outcomingLinkIDs == null ? 0 : outcomingLinkIDs.Count);
                            
                            if (linkCount >= 2)
                            {
                                return false;
                            }
                        }
                    }
                    // Reached only after every refusal, so any other pair of node types, such as
                    // two ordinary junctions, is accepted.
                    return true;
                }
                // Weirs refuse pollutant load and accumulation ends, then accept only pairs that
                // have an inlet or an outlet at one end.
                case (int)DomainElementType.Weir:
                {
                    if ((int)DomainElementType.PollutantLoadDefault == startElementTypeID || (int)DomainElementType.PollutantLoadDefault == stopElementTypeID)
                    {
                        return false;
                    }

                    if ((int)DomainElementType.AccumDefault == startElementTypeID || (int)DomainElementType.AccumDefault == stopElementTypeID)
                    {
                        return false;
                    }

                    // the following element types require support elements
                    if ((int)DomainElementType.Outlet == startElementTypeID &&
                        (int)DomainElementType.Outlet == stopElementTypeID)
                    {
                        return true;
                    }

                    // With an outlet at either end, the outlet test inside this block always
                    // matches, so any weir touching an outlet is accepted. An inlet end is
                    // accepted when the other end is a junction, base node, outlet, tailwater,
                    // pond, outfall or another inlet. Example: inlet to junction is accepted,
                    // while inlet to catchment falls through to false.
                    if ((int)DomainElementType.Inlet == startElementTypeID ||
                        (int)DomainElementType.Inlet == stopElementTypeID ||
                        (int)DomainElementType.Outlet == startElementTypeID ||
                        (int)DomainElementType.Outlet == stopElementTypeID)
                    {
                        if ((int)DomainElementType.Junction == startElementTypeID ||
                            (int)DomainElementType.Junction == stopElementTypeID)
                        {
                            return true;
                        }
                        if ((int)DomainElementType.BaseNodeElementManager == startElementTypeID ||
                            (int)DomainElementType.BaseNodeElementManager == stopElementTypeID)
                        {
                            return true;
                        }
                        if ((int)DomainElementType.Outlet == startElementTypeID ||
                            (int)DomainElementType.Outlet == stopElementTypeID)
                        {
                            return true;
                        }
                        if ((int)DomainElementType.Tailwater == startElementTypeID ||
                            (int)DomainElementType.Tailwater == stopElementTypeID)
                        {
                            return true;
                        }
                        if ((int)DomainElementType.PondElementManager == startElementTypeID ||
                            (int)DomainElementType.PondElementManager == stopElementTypeID)
                        {
                            return true;
                        }
                        if ((int)DomainElementType.OutfallElementManager == startElementTypeID ||
                            (int)DomainElementType.OutfallElementManager == stopElementTypeID)
                        {
                            return true;
                        }
                        if ((int)DomainElementType.Inlet == startElementTypeID &&
                            (int)DomainElementType.Inlet == stopElementTypeID)
                        {
                            return true;
                        }
                    }
                   

                    // A weir with neither an inlet nor an outlet at either end, for example
                    // junction to junction, is refused.
                    return false;
                }
                // Orifices refuse pollutant load and accumulation ends and accept only a junction
                // paired with a junction, inlet or tailwater, in either direction.
                case (int)DomainElementType.BaseOrifice:
                {
                    if ((int)DomainElementType.PollutantLoadDefault == startElementTypeID || (int)DomainElementType.PollutantLoadDefault == stopElementTypeID)
                    {
                        return false;
                    }

                    if ((int)DomainElementType.AccumDefault == startElementTypeID || (int)DomainElementType.AccumDefault == stopElementTypeID)
                    {
                        return false;
                    }

                    if ((int)DomainElementType.Junction == startElementTypeID)
                    {
                        if ((int)DomainElementType.Junction == stopElementTypeID)
                        {
                            return true;
                        }
                        if ((int)DomainElementType.Inlet == stopElementTypeID)
                        {
                            return true;
                        }
                        if ((int)DomainElementType.Tailwater == stopElementTypeID)
                        {
                            return true;
                        }
                    }
                    // Mirror of the block above for a junction at the stop end, so inlet to
                    // junction passes just as junction to inlet does.
                    if ((int)DomainElementType.Junction == stopElementTypeID)
                    {
                        if ((int)DomainElementType.Junction == startElementTypeID)
                        {
                            return true;
                        }
                        if ((int)DomainElementType.Inlet == startElementTypeID)
                        {
                            return true;
                        }
                        if ((int)DomainElementType.Tailwater == startElementTypeID)
                        {
                            return true;
                        }
                    }

                    // Any pair without such a junction partner is refused, for example junction to
                    // outlet.
                    return false;
                }
                // Channels refuse pollutant load, accumulation, outlet and inlet ends and apply
                // the same two-link limit to storm sewer junction ends as conduits. They then
                // accept only pairs with a storm sewer junction, water quality treatment, pump or
                // storm inlet end.
                case (int)DomainElementType.ChannelElementManager:
                {
                    if ((int)DomainElementType.PollutantLoadDefault == startElementTypeID || (int)DomainElementType.PollutantLoadDefault == stopElementTypeID)
                    {
                        return false;
                    }
                    if ((int)DomainElementType.AccumDefault == startElementTypeID || (int)DomainElementType.AccumDefault == stopElementTypeID)
                    {
                        return false;
                    }
                    if ((int)DomainElementType.Outlet == startElementTypeID || (int)DomainElementType.Outlet == stopElementTypeID)
                    {
                        return false;
                    }
                    if ((int)DomainElementType.Inlet == startElementTypeID || (int)DomainElementType.Inlet == stopElementTypeID)
                    {
                        return false;
                    }

                    // Unlike the conduit case, a channel between two storm sewer junctions is not
                    // refused by type; each end only has to pass its own link count.
                    if ((int)DomainElementType.StormSewerJunction == startElementTypeID)
                    {
                        if (includeLinkCountTest)
                        {
                            IDomainElementManager manager = GetManager(startElementTypeID, project);

                            HmIDCollection incomingLinkIDs = ((IDomainDataSetSearch)manager.DomainDataSet).GetIncomingLinkIDsToNode(startElementID);
                            int linkCount = incomingLinkIDs == null ? 0 : incomingLinkIDs.Count;

                            HmIDCollection outcomingLinkIDs = ((IDomainDataSetSearch)manager.DomainDataSet).GetOutcomingLinkIDsFromNode(startElementID);
                            linkCount = linkCount + (outcomingLinkIDs == null ? 0 : outcomingLinkIDs.Count);

                            if (linkCount >= 2)
                            {
                                return false;
                            }
                        }
                    }

                    if ((int)DomainElementType.StormSewerJunction == stopElementTypeID)
                    {
                        if (includeLinkCountTest)
                        {
                            IDomainElementManager manager = GetManager(stopElementTypeID, project);

                            HmIDCollection incomingLinkIDs = ((IDomainDataSetSearch)manager.DomainDataSet).GetIncomingLinkIDsToNode(stopElementID);
                            int linkCount = incomingLinkIDs == null ? 0 : incomingLinkIDs.Count;

                            HmIDCollection outcomingLinkIDs = ((IDomainDataSetSearch)manager.DomainDataSet).GetOutcomingLinkIDsFromNode(stopElementID);
                            linkCount = linkCount + (outcomingLinkIDs == null ? 0 : outcomingLinkIDs.Count);

                            if (linkCount >= 2)
                            {
                                return false;
                            }
                        }
                    }

                    // This test accepts on either end, so a storm sewer junction that passed its
                    // count is enough even when the other end is, for example, an ordinary
                    // junction.
                    if ((int)DomainElementType.StormSewerJunction == startElementTypeID ||
                        (int)DomainElementType.StormWQTreatment == startElementTypeID ||
                        (int)DomainElementType.StormSewerJunction == stopElementTypeID ||
                        (int)DomainElementType.StormWQTreatment == stopElementTypeID)
                    {
                        return true;
                    }
                    if ((int)DomainElementType.PumpElementManager == startElementTypeID || (int)DomainElementType.PumpElementManager == stopElementTypeID)
                    {
                        return true;
                    }
                    if ((int)DomainElementType.StormInlet == startElementTypeID || (int)DomainElementType.StormInlet == stopElementTypeID)
                    {
                        return true;
                    }
                    // Channels with none of these end types, such as junction to junction, are
                    // refused.
                    return false;
                }

                // Groundwater influence links refuse any end that is a tailwater, pond, storm
                // sewer junction, outfall, water quality treatment, catchment, pump or storm
                // inlet. Every other pair is accepted, including element types no other case
                // names.
                case (int)DomainElementType.GroundwaterInfluence:
                {
                    if ((int)DomainElementType.Tailwater == startElementTypeID || 
                        (int)DomainElementType.Tailwater == stopElementTypeID)
                    {
                        return false;
                    }

                    if ((int)DomainElementType.PondElementManager == startElementTypeID || 
                        (int)DomainElementType.PondElementManager == stopElementTypeID)
                    {
                        return false;
                    }

                    if ((int)DomainElementType.StormSewerJunction == startElementTypeID || 
                        (int)DomainElementType.StormSewerJunction == stopElementTypeID)
                    {
                        return false;
                    }
                    
                    if ((int)DomainElementType.OutfallElementManager == startElementTypeID || 
                        (int)DomainElementType.OutfallElementManager == stopElementTypeID)
                    {
                        return false;
                    }

                    if ((int)DomainElementType.StormWQTreatment == startElementTypeID || 
                        (int)DomainElementType.StormWQTreatment == stopElementTypeID)
                    {
                        return false;
                    }

                    if ((int)DomainElementType.CatchmentElementManager == startElementTypeID || 
                        (int)DomainElementType.CatchmentElementManager == stopElementTypeID)
                    {
                        return false;
                    }

                    if ((int)DomainElementType.PumpElementManager == startElementTypeID || 
                        (int)DomainElementType.PumpElementManager == stopElementTypeID)
                    {
                        return false;
                    }

                    if ((int)DomainElementType.StormInlet == startElementTypeID || 
                        (int)DomainElementType.StormInlet == stopElementTypeID)
                    {
                        return false;
                    }

                    return true;
                }
                
                // Only the five link types above are handled; any other link type throws here
                // instead of returning false, so callers must not ask about other link types.
                default:
                {
                    throw new InvalidOperationException("Unrecognized link type"); 
                }
            }
        }

        #endregion // Overridden Methods
    }
}
