/*
 * Maps a closed link's cross-section into conduit fields. After the base link data is written, the
 * link's shape string picks a conduit shape and decides whether its width and height become a
 * diameter or a rise and span. The class is abstract; subclasses such as the culvert importer
 * choose which elements are enumerated.
 */
using System;
using Syrofen.StormSewer.Support.InRoads.Data;



using Syrofen.Framework;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewer.Support.InRoads.Import
{
    public abstract class InRoadsClosedLinkImporter : InRoadsLinkImporter
	{
        // InRoadsImporter builds this one with the import
        // project and its conduit processor.
        public InRoadsClosedLinkImporter(InRoadsImportProject pProj, InRoadsElementProcessor processorData)
            : base(pProj, processorData, Syrofen.Domain.DomainElementType.ConduitElementManager)
        {
        }

		/// <summary>
		/// Circular uses Width alone as the diameter. Every other matched shape writes Height as
		/// rise and Width as span, so Width 1.2 and Height 0.9 give span 1.2 and rise 0.9. A shape
		/// matching none of the five constants gets no shape or size fields here, only what
		/// base.SetData wrote.
		/// </summary>
		protected override void SetData(InRoadsElement pElement)
		{
            base.SetData(pElement);
            InRoadsClosedLink pLink = pElement as InRoadsClosedLink;

            if (pLink.Shape.Equals(InRoadsClosedLink.SHAPE_CIRCULAR))
            {
                Processor.SetValue("ConduitDiameter", CurrentId, pLink.Width);
                Processor.SetValue("ConduitShape", CurrentId, ConduitShapeType.CircularPipeType);
            }
            else if (pLink.Shape.Equals(InRoadsClosedLink.SHAPE_ELLIPTICAL))
            {
                Processor.SetValue("ConduitRise", CurrentId, pLink.Height);
                Processor.SetValue("ConduitSpan", CurrentId, pLink.Width);
                Processor.SetValue("ConduitShape", CurrentId, ConduitShapeType.EllipticalPipeType);
            }
            else if (pLink.Shape.Equals(InRoadsClosedLink.SHAPE_RECTANGULAR))
            {
                Processor.SetValue("ConduitRise", CurrentId, pLink.Height);
                Processor.SetValue("ConduitSpan", CurrentId, pLink.Width);
                Processor.SetValue("ConduitShape", CurrentId, ConduitShapeType.BoxPipeType);
            }
            else if (pLink.Shape.Equals(InRoadsClosedLink.SHAPE_BOX))
            {
                Processor.SetValue("ConduitRise", CurrentId, pLink.Height);
                Processor.SetValue("ConduitSpan", CurrentId, pLink.Width);
                Processor.SetValue("ConduitShape", CurrentId, ConduitShapeType.BoxPipeType);                
            }
            else if (pLink.Shape.Equals(InRoadsClosedLink.SHAPE_PIPE_ARCH))
            {
                Processor.SetValue("ConduitRise", CurrentId, pLink.Height);
                Processor.SetValue("ConduitSpan", CurrentId, pLink.Width);
                Processor.SetValue("ConduitShape", CurrentId, ConduitShapeType.PipeArchType);
            }

		}
    }
}
