#region Using directives

using System.Collections;
using System.Data;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Domain.ModelingObjects
{
    /// <summary>
    ///  This class is responsible for abstracting conecction relations for HAMMER
    /// </summary>
    public class NetworkConnectionHelper
    {
        /// <summary>
        /// Returns the node a tap node should connect to. Links of type 3, 4, 14 and 24 resolve
        /// through their start node. Any other element id comes back unchanged. The result is 0
        /// when a needed start or stop entry is missing.
        /// </summary>
        public static int GetTapNodeReferencedNode(IDomainDataSet dataSet , int tapNodeReferencedId,
            IDictionary startIdDic, IDictionary stopIdDic)
        {
            int domainElementTypeId = dataSet.DomainElementTypeID(tapNodeReferencedId);

            if (
                // list the types that are linked to a headwall
                (domainElementTypeId == 3) ||   //Channel
                (domainElementTypeId == 4) ||   //ClosedCondu
                (domainElementTypeId == 14) ||  //Weir
                (domainElementTypeId == 24))     //Orifice
            {
                object startId = startIdDic[tapNodeReferencedId];
                if ( startId == null )
                    return 0;

                int correspondingHwNode = (int)startId;
                int correpondingHwNodeDomainElementTypeId =
                    dataSet.DomainElementTypeID(correspondingHwNode);


                // If the start node is a junction or outfall, the link's stop node is used.
                if (
                    (correpondingHwNodeDomainElementTypeId == (int)DomainElementType.PondOutletStructureElementManager) || // Junction
                    (correpondingHwNodeDomainElementTypeId == (int)DomainElementType.OutfallElementManager))   //Outfall
                {
                    object stopId = stopIdDic[tapNodeReferencedId];
                    if ( stopId == null )
                        return 0;
                    return (int)stopId;
                }
                else if ( correpondingHwNodeDomainElementTypeId == (int)DomainElementType.Headwall )  //Headwalls
                {
                    // A headwall may link to another element that caps it, therefore we need to
                    // check if this begining hw node connects to a stop node. If this is the case then
                    // the hw tap node should tap the headwall node rather than the stop node.
                    IField field = dataSet.DomainElementManager((int)DomainElementType.Headwall).ResultField("HeadwallBoundaryType","HeadwallNodeDerivedResults");
                    // The value is cast straight to int, so the result field must hold an integer
                    // for this node.
                    int boundaryType = (int)field.GetValue(correspondingHwNode);
                    if ( boundaryType == (int)GlobalDomainEnums.HeadwallBoundaryTypes.CappedOpenEnd_All ||
                        boundaryType == (int)GlobalDomainEnums.HeadwallBoundaryTypes.CappedOpenEnd_FlowIn ||
                        boundaryType == (int)GlobalDomainEnums.HeadwallBoundaryTypes.CappedOpenEnd_FlowOut )
                    {
                        object stopId = stopIdDic[tapNodeReferencedId];
                        if ( stopId == null )
                            return 0;
                        return (int)stopId;
                    }
                }
                // Reached when the start node is a headwall that is not capped, or is of another
                // type, so the tap stays on the start node.
                return correspondingHwNode;
            }
            return tapNodeReferencedId;
        }
    }
}
