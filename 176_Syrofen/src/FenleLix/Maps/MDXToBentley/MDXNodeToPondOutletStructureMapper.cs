/*
 * Converts an MDX node into a Bentley PondOutletStructure placed at the node's coordinates. The
 * label gets a PO- prefix, the upstream pond comes from the shared factory, and the cover level
 * becomes the ground elevation. A composite outlet structure is linked only when the node has an
 * online control.
 */
using System;


using Syrofen.FenleLix.Domain.Bentley;
using Syrofen.FenleLix.Domain.MDX;

namespace Syrofen.FenleLix.Maps.MDXToBentley
{
    public class MDXNodeToPondOutletStructureMapper : MDXNodeToPointElementMapper
    {
        #region Fields

        private MDXToBentleyMappersFactory _Factory;

        #endregion

        #region Constructors

        public MDXNodeToPondOutletStructureMapper(MDXToBentleyMappersFactory factory)
        {
            _Factory = factory;
        }
        #endregion

        #region Overridden Methods

        protected override void InitializeFieldMaps()
        {
            base.InitializeFieldMaps();

            AddFieldMap(MapUpstreamPond);
            AddFieldMap(MapOutletStructure);
            AddFieldMap("CoverLevel", "Physical_GroundElevation", null);
        }

        private void MapUpstreamPond(ISchemaElement source, ISchemaElement target)
        {
            target["Physical_UpstreamPondID"] = _Factory.ConvertElement("Pond", source);
        }

        private void MapOutletStructure(ISchemaElement source, ISchemaElement target)
        {
            // Without an online control, the outlet data type and the composite structure link are
            // left unset.
            if ((source as MDXNode).HasAnOnlineControl())
            {
                target["PondOutletDataType"] = 0;
                target["PondCompositeOutletType_CompositeOutletStrucuteID"] = _Factory.ConvertElement("CompositeOutletStructure", source);
            }
        }

        protected override void MapLabel(ISchemaElement source, ISchemaElement target)
        {
            // For example, a node labelled S3 becomes PO-S3.
            target.Label = String.Format("PO-{0}", source.Label);
        }
        #endregion
        #region Implemented Methods
        protected override ISchemaElement GetNewTarget()
        {
            return new PondOutletStructure();
        }
        #endregion
    }
}
