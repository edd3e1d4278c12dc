/*
 * Exports closed storm-sewer conduits as InRoads pipe records in the "Pipes" table, building on
 * the shared link exporter. SetData adds the section shape and size, read from the conduit's shape
 * code, rise, span and diameter. Diversion links are flagged with zero size and a warning.
 * InitializeResultsFields adds pipe-only result fields after the base ones.
 * ExportElementSpecificDesignData first writes the base design values, then adds flow regime,
 * sized dimensions and a depth-to-rise ratio, which is worked out from normal or critical depth.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.DataObjects;

using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.StormSewer.Support.InRoads.Data;

using Syrofen.Domain.DaoInterop;

namespace Syrofen.StormSewer.Support.InRoads.Export
{
    public class InRoadsPipeExporter : InRoadsLinkExporter
    {
        public InRoadsPipeExporter(InRoadsExporterProject proj, InRoadsElementProcessor processor, IDomainDataSet dataSet, InRoadsElementProcessor nodeProcessor,
            bool syncMode)
            : base(proj, processor, dataSet, nodeProcessor, syncMode)
        {
        }

        protected override InRoadsElement CreateElement(string label)
        {
            InRoadsPipe pipe = new InRoadsPipe();
            pipe.Name = label;
            
            // Pipes are registered by label in the project's LinkMap, not in a map of their own.
            ProjectData.LinkMap.Add(pipe.Name, pipe);

            return pipe;
        }

        protected override void InitializeResultsFields()
        {
            base.InitializeResultsFields();

            IDomainElementManager manager = ProjectData.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);



            ResultsFields.Add("StormFlow", manager.ResultField("GVFConduitResults_Flow", "GVFConduitResults"));
            SetResultFieldUnit("StormFlow", ProjectData.Units.DischargeUnit);

            // The Froude number and the depth-to-rise ratio are dimensionless, so no unit is set
            // for them.
            ResultsFields.Add("FroudeNumber", manager.ResultField("GVFConduitResults_FroudeNumber", "GVFConduitResults"));

            ResultsFields.Add("dOverD", manager.ResultField("StandardLinkDepthResults_StandardLinkDepthRiseRatio", "StandardLinkDepthResults"));

            ResultsFields.Add("EntranceEGL", manager.ResultField("GVFConduitResults_EnergyGradeLineIn", "GVFConduitResults"));
            SetResultFieldUnit("EntranceEGL", ProjectData.Units.LengthUnit);

            ResultsFields.Add("ExitEGL", manager.ResultField("GVFConduitResults_EnergyGradeLineOut", "GVFConduitResults"));
            SetResultFieldUnit("ExitEGL", ProjectData.Units.LengthUnit);

            ResultsFields.Add("SumCA", manager.ResultField("GVFSystemFlowResults_SystemCA", "GVFSystemFlowResults"));
            SetResultFieldUnit("SumCA", ProjectData.Units.AreaUnit);

            }



        protected override void ExportElementSpecificDesignData(DaoRecordset recordset)
        {
            // The base call writes FlowStatus, DepthOfFlow, the frequencies and Capacity before
            // the pipe-only columns.
            base.ExportElementSpecificDesignData(recordset);

            double froude = (double)ResultsFields["FroudeNumber"].GetValue(CurrentInRoadsElement.HMId);

            
            
            // Below 1 is subcritical, exactly 1 is critical, and anything else is supercritical. A
            // NaN Froude number fails both comparisons and is written as "SuperCritical".
            if (froude < 1)
            {
                recordset.SetFieldValue("FlowRegime", "Subcritical");
            }
            else if (froude == 1)
            {
                recordset.SetFieldValue("FlowRegime", "Critical");
            }
            else
            {
                recordset.SetFieldValue("FlowRegime", "SuperCritical");
            }

            InRoadsPipe pipe = CurrentInRoadsElement as InRoadsPipe;
            
            // The sized height and width are the ones SetData put on the pipe, which are 0 for a
            // diversion.
            recordset.SetFieldValue("SizedHeight", pipe.Height);
            recordset.SetFieldValue("SizedWidth", pipe.Width);
            


            double riseToUse;

            double unifiedRise = (double)ResultsFields["UnifiedRise"].GetValue(CurrentInRoadsElement.HMId);

            double normalDepth = (double)ResultsFields["NormalDepth"].GetValue(CurrentInRoadsElement.HMId);

            // The ratio uses normal depth, falling back to critical depth when normal depth is
            // NaN. For example, normal depth 0.3 over rise 0.6 gives 0.5.
            if (double.IsNaN(normalDepth))
            {
                double criticalDepth = (double)ResultsFields["CriticalDepth"].GetValue(CurrentInRoadsElement.HMId);
                riseToUse = criticalDepth / unifiedRise;
            }
            else
            {
                riseToUse = normalDepth / unifiedRise;
            }

            // The ratio is capped at 1, and NaN is also written as 1. Critical depth 0.7 over rise
            // 0.6 gives about 1.17 and is written as 1. A rise of 0 gives an infinite or NaN
            // ratio, which also ends as 1.
            if (riseToUse > 1 || double.IsNaN(riseToUse))
            {
                riseToUse = 1;
            }

            recordset.SetFieldValue("dOverD", riseToUse);
        }

        protected override string GetElementTable()
        {
            return "Pipes"; 
        }



        protected override void SetData()
        {
            base.SetData();

            InRoadsPipe pipe = CurrentInRoadsElement as InRoadsPipe;
            int shapeField = (int)Processor.GetValue("ConduitShape", CurrentId);
            double height = (double)Processor.GetValue("ConduitRise", CurrentId);
            double width = (double)Processor.GetValue("ConduitSpan", CurrentId);
            double diameter = (double)Processor.GetValue("ConduitDiameter", CurrentId);

            // A shape code outside these cases leaves Shape, Width and Height as the new
            // InRoadsPipe holds them.
            switch(shapeField)
            {
                case (int)Syrofen.Framework.Support.ConduitShapeType.BoxPipeType:

                    pipe.Shape = InRoadsPipe.SHAPE_BOX;
                    pipe.Width = width;
                    pipe.Height = height;

                    break;
                case (int)Syrofen.Framework.Support.ConduitShapeType.CircularPipeType:

                    // A circular pipe uses its diameter for both width and height.
                    pipe.Shape = InRoadsPipe.SHAPE_CIRCLE;
                    pipe.Width = diameter;
                    pipe.Height = diameter;

                    break;
                case (int)Syrofen.Framework.Support.ConduitShapeType.EllipticalPipeType:

                    pipe.Shape = InRoadsClosedLink.SHAPE_ELLIPTICAL;
                    pipe.Width = width;
                    pipe.Height = height;

                    break;
                case (int)Syrofen.Framework.Support.ConduitShapeType.PipeArchType:

                    pipe.Shape = InRoadsClosedLink.SHAPE_PIPE_ARCH;
                    pipe.Width = width;
                    pipe.Height = height;
                   
                    break;
                case (int)Syrofen.Framework.Support.ConduitShapeType.Diversion:

                    //Actually, we should dump these guys to the diversion table, not the
                    //conduit table, but for completeness, I will export them as 
                    //conduits and give a warning

                    pipe.IsDiversion = true;
                    // Diversions have no section, so both sizes are zeroed and later export as
                    // SizedHeight and SizedWidth of 0.
                    pipe.Width = 0;
                    pipe.Height = 0;

                    ProjectData.AddNotification(
                        (int)DomainElementType.ConduitElementManager,
                        CurrentId,
                        NotificationLevel.Warning,
                        "InRoadsDiversionLinkExported",
                        "InRoads");

                    break;
            }

            // User-defined data is written under the pipe's own element type rather than a fixed
            // conduit type.
            SetUDXData(pipe.DomainElementType());
        }

    } //end class 




} // end namespace
