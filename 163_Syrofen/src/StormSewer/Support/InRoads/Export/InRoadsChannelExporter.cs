/*
 * Exports each storm-sewer conduit with an open-channel shape as an InRoads channel record in the
 * "Channels" table. The base link exporter does most of the work: CreateElement builds the channel
 * and registers it by label, and base.SetData fills geometry, inverts and node ties. This class
 * then maps the conduit's shape code to an InRoads shape name. When the project has results, the
 * constructor also adds a SumCA result field on top of the base link result fields.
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
    public class InRoadsChannelExporter : InRoadsLinkExporter
    {
        public InRoadsChannelExporter(InRoadsExporterProject proj, InRoadsElementProcessor processor, IDomainDataSet dataSet, InRoadsElementProcessor nodeProcessor,
            bool syncMode)
            : base(proj, processor, dataSet, nodeProcessor, syncMode)
        {
            // The results fields read values that exist only when the project carries results, so
            // a project without results never builds them.
            if (proj.HasResults)
            {
                InitializeResultsFields();
            }
        }

        protected override InRoadsElement CreateElement(string label)
        {
            InRoadsChannel chan = new InRoadsChannel();
            chan.Name = label;
            
            // Registers the channel under its label in the project's channel map, kept apart from
            // the pipe and culvert maps.
            ProjectData.ChannelMap.Add(chan.Name, chan);

            return chan;
        }

        protected override string GetElementTable()
        {
            return "Channels";
        }

        protected override void SetData()
        {
            base.SetData();

            InRoadsChannel chan = CurrentInRoadsElement as InRoadsChannel;
            // The shape code is an integer compared against the enum cases below; a code that
            // matches none of them leaves chan.Shape as the new channel holds it.
            int shapeField = (int)Processor.GetValue("ConduitShape", CurrentId);

            switch (shapeField)
            {
                // Irregular sections are exported as trapezoidal channels, and a warning for this
                // conduit is recorded so the user knows the shape changed.
                case (int)ConduitShapeType.Irregular:
                    ProjectData.AddNotification(
                        (int)DomainElementType.ConduitElementManager,
                        CurrentId,
                        NotificationLevel.Warning,
                        "InRoadsIrregularChannelExport",
                        "InRoads");

                    chan.Shape = "Trapezoidal";
                    break;

                case (int)Syrofen.Framework.Support.ConduitShapeType.TrapezoidalChannel:
                    chan.Shape = "Trapezoidal";
                    break;

                case (int)Syrofen.Framework.Support.ConduitShapeType.TriangularChannel:
                    chan.Shape = "V-Shaped";
                    break;

                case (int)Syrofen.Framework.Support.ConduitShapeType.RectangularChannel:
                    chan.Shape = "Rectangular";
                    break;
            }

            // User-defined data is written after the shape is set, and always under the conduit
            // manager type.
            SetUDXData((int)DomainElementType.ConduitElementManager);
        }

        protected override void InitializeResultsFields()
        {
            base.InitializeResultsFields();

            IDomainElementManager manager = ProjectData.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);

            // Added after the base fields, so a channel carries every link result field plus
            // SumCA, in the project's area unit.
            ResultsFields.Add("SumCA", manager.ResultField("GVFSystemFlowResults_SystemCA", "GVFSystemFlowResults"));
            SetResultFieldUnit("SumCA", ProjectData.Units.AreaUnit);

        }


    } 
}
