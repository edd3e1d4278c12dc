/*
 * Gives a link's upstream invert. When the upstream node is a wet well or an air valve, the value
 * comes from that node's own elevation field. Other node types fall back to the base class rule.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Adapting
{
    public class StormSewerUpstreamInvertWrapperUnitizedDomainFieldDefinition : UpstreamInvertWrapperUnitizedDomainFieldDefinition
    {
        public StormSewerUpstreamInvertWrapperUnitizedDomainFieldDefinition(IElementEditorModel aeditormodelParent, IField afieldLocal, string astringLocalFieldName, object avalueDefault, NumericFormatter aformatter, IDomainDataSet adomaindataset)
            : base(aeditormodelParent, afieldLocal, astringLocalFieldName, avalueDefault, aformatter, adomaindataset)
        {
        }

        protected override object UpstreamNodeInvertFieldValue(int aintId)
        {
            int upstreamNodeId = GetUpstreamNodeId(aintId);

            // Id 0 means no upstream node was found, and the invert is then reported as 0.
            if (upstreamNodeId == 0)
            {
                return 0d;
            }

            // Wet wells report their tank base elevation and air valves their valve elevation,
            // each read through that node's element manager.
            switch ((DomainElementType)DomainDataset.DomainElementTypeID(upstreamNodeId))
            {
                case DomainElementType.WetWellElementManager:
                    return GetDomainElementManager(upstreamNodeId).DomainElementField("Physical_TankBaseElevation", "Physical").GetValue(upstreamNodeId);
                case DomainElementType.AirValveElementManager:
                    return GetDomainElementManager(upstreamNodeId).DomainElementField("Physical_AirValveElevation", "Physical").GetValue(upstreamNodeId);
                default:
                    return base.UpstreamNodeInvertFieldValue(aintId);
            }
        }
    }
}
