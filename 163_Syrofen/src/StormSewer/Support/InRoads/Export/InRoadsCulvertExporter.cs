/*
 * Exports closed conduits as InRoads culvert records in the "Culverts" table. CreateElement builds
 * each culvert and registers it by label in the project's culvert map. SetData first lets the base
 * link exporter fill geometry, inverts and node ties. It then reads the shape code together with
 * rise, span and diameter, and turns them into an InRoads shape name with a width and height.
 * Last, it copies the barrel count and writes user-defined data under the conduit manager type.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.DataObjects;

using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.StormSewer.Support.InRoads.Data;

namespace Syrofen.StormSewer.Support.InRoads.Export
{
    public class InRoadsCulvertExporter : InRoadsLinkExporter
    {
        public InRoadsCulvertExporter(InRoadsExporterProject proj, InRoadsElementProcessor processor, IDomainDataSet dataSet, InRoadsElementProcessor nodeProcessor,
            bool syncMode)
            : base(proj, processor, dataSet, nodeProcessor, syncMode)
        {
        }

        protected override InRoadsElement CreateElement(string label)
        {
            InRoadsCulvert culvert = new InRoadsCulvert();
            culvert.Name = label;
            
            // Culverts are kept in their own map, separate from the maps used for pipes and
            // channels.
            ProjectData.CulvertMap.Add(culvert.Name, culvert);

            return culvert;
        }

        protected override string GetElementTable()
        {
            return "Culverts";
        }

        protected override void SetData()
        {
            base.SetData();

            InRoadsCulvert culvert = CurrentInRoadsElement as InRoadsCulvert;
            // All four values are read for every culvert, although each shape below uses only some
            // of them.
            int shapeField = (int)Processor.GetValue("ConduitShape", CurrentId);
            double height = (double)Processor.GetValue("ConduitRise", CurrentId);
            double width = (double)Processor.GetValue("ConduitSpan", CurrentId);
            double diameter = (double)Processor.GetValue("ConduitDiameter", CurrentId);

            // A shape code outside these four cases leaves Shape, Width and Height as the new
            // InRoadsCulvert holds them.
            switch (shapeField)
            {
                // Box, elliptical and pipe-arch sections take their width from the span and their
                // height from the rise.
                case (int)Syrofen.Framework.Support.ConduitShapeType.BoxPipeType:

                    culvert.Shape = InRoadsPipe.SHAPE_BOX;
                    culvert.Shape = InRoadsPipe.SHAPE_BOX;
                    culvert.Width = width;
                    culvert.Height = height;

                    break;

                
                // A circular section has no separate rise or span, so the diameter serves as both:
                // a diameter of 0.9 gives a 0.9 by 0.9 culvert.
                case (int)Syrofen.Framework.Support.ConduitShapeType.CircularPipeType:

                    culvert.Shape = InRoadsPipe.SHAPE_CIRCLE;
                    culvert.Shape = InRoadsPipe.SHAPE_CIRCLE;
                    culvert.Width = diameter;
                    culvert.Height = diameter;

                    break;

                case (int)Syrofen.Framework.Support.ConduitShapeType.EllipticalPipeType:

                    culvert.Shape = InRoadsClosedLink.SHAPE_ELLIPTICAL;
                    culvert.Shape = InRoadsClosedLink.SHAPE_ELLIPTICAL;
                    culvert.Width = width;
                    culvert.Height = height;

                    break;

                case (int)Syrofen.Framework.Support.ConduitShapeType.PipeArchType:

                    culvert.Shape = InRoadsClosedLink.SHAPE_PIPE_ARCH;
                    culvert.Shape = InRoadsClosedLink.SHAPE_PIPE_ARCH;
                    culvert.Width = width;
                    culvert.Height = height;

                    break;
            }
             
            // The barrel count is copied as is. base.SetData has already logged the multi-barrel
            // warning when the count is above one.
            culvert.NumBarrels = (int)Processor.GetValue("Physical_NumberOfBarrels", CurrentId);


            SetUDXData((int)DomainElementType.ConduitElementManager);
        }
    } 
}
