/*
 * Gives a link's downstream invert. When the downstream node is a wet well or an air valve, the
 * value comes from that node's own elevation field. Other node types use the base class rule.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Adapting.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Adapting
{
    public class StormSewerDownstreamInvertWrapperUnitizedDomainFieldDefinition : DownstreamInvertWrapperUnitizedDomainFieldDefinition
    {
        public StormSewerDownstreamInvertWrapperUnitizedDomainFieldDefinition(IElementEditorModel aeditormodelParent, IField afieldLocal, string astringLocalFieldName, object avalueDefault, NumericFormatter aformatter, IDomainDataSet adomaindataset)
            : base(aeditormodelParent, afieldLocal, astringLocalFieldName, avalueDefault, aformatter, adomaindataset)
        {
        }

        protected override object DownstreamNodeInvertFieldValue(int aintId)
        {
            int downstreamNodeId = GetDownstreamNodeId(aintId);

            // Id 0 means no downstream node was found, and the invert is then reported as 0.
            if (downstreamNodeId == 0)
            {
                return 0d;
            }

            // Wet wells report their tank base elevation and air valves their valve elevation,
            // each read through the node's element manager for that id.
            switch ((DomainElementType)DomainDataset.DomainElementTypeID(downstreamNodeId))
            {
                case DomainElementType.WetWellElementManager:
                    return GetDomainElementManager(downstreamNodeId).DomainElementField("Physical_TankBaseElevation", "Physical").GetValue(downstreamNodeId);
                case DomainElementType.AirValveElementManager:
                    return GetDomainElementManager(downstreamNodeId).DomainElementField("Physical_AirValveElevation", "Physical").GetValue(downstreamNodeId);
                default:
                    return base.DownstreamNodeInvertFieldValue(aintId);
            }
        }
    }
}
