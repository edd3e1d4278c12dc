/*
 * Builds a Bentley Outfall from an MDX node, using the inherited node fields and a label prefixed
 * to mark it as an outfall.
 */
using Syrofen.FenleLix.Domain.MDX;
using Syrofen.FenleLix.Domain.Bentley;
using Syrofen.FenleLix.Support;
using Syrofen.Support.User;
using System;
using Syrofen.FenleLix.Domain;

namespace Syrofen.FenleLix.Maps.MDXToBentley
{

    public class MDXNodeToOutfallMapper : MDXNodeToNodeMapper
    {
        protected override ISchemaElement GetNewTarget()
        {
            return new Outfall();
        }

        protected override void InitializeFieldMaps()
        {
            base.InitializeFieldMaps();
        }

        protected override void MapLabel(ISchemaElement source, ISchemaElement target)
        {
            // A label "12" gives "Outfall-12"; a null or empty label gives plain "Outfall".
            if (!string.IsNullOrEmpty(source.Label))
            {
                target.Label = String.Format("Outfall-{0}", source.Label);
            }
            else
            {
                target.Label = "Outfall";
            }
        }
    }
}
