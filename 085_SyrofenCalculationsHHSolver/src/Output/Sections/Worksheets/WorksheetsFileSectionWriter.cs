using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Output.Sections.Worksheets
{
    /// <summary>
    /// Composes the worksheet section from one child writer per worksheet type, in a fixed order.
    /// </summary>
    public class WorksheetsFileSectionWriter : FileSectionWriterBase
    {
        #region Constructors

        public WorksheetsFileSectionWriter()
            :base(OutputSectionType.FileOutputWorksheets)
        {
            // Each sub-writer is created once in the constructor, and every type written in Write
            // must have been added here.
            WorksheetOutput = new Dictionary<WorksheetType,IFileSectionWriter>();
    
            InitializeSections();
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Outputs are routed to the writer for their worksheet type, and an output whose UID is
        /// already present is skipped, so duplicates are dropped.
        /// </summary>
        public override void AddOutput(IHHOutputElement output)
        {
            IWorksheetOutputElement worksheetOutput = output as IWorksheetOutputElement;
            if(null == WorksheetOutput[worksheetOutput.WorksheetType].GetOutput(output.UID))
            {
                WorksheetOutput[worksheetOutput.WorksheetType].AddOutput(output);
            }
        }

        /// <summary>
        /// A reader must consume the child sections in exactly this order, since no offsets or type
        /// tags separate them.
        /// </summary>
        public override void Write(BinaryWriter writer)
        {
            writer.Write(this.Version);
            WorksheetOutput[WorksheetType.FirstFlush].Write(writer);
            WorksheetOutput[WorksheetType.MinimumDrainTime].Write(writer);
            WorksheetOutput[WorksheetType.OverlayHydrographs].Write(writer);
            WorksheetOutput[WorksheetType.PondEstimatedStorage].Write(writer);
            WorksheetOutput[WorksheetType.RationalMethodQPeak].Write(writer);
            WorksheetOutput[WorksheetType.SCSCNVolume].Write(writer);
            WorksheetOutput[WorksheetType.TR55GraphicalPeakAndStorage].Write(writer);
            WorksheetOutput[WorksheetType.TR55TabularHydrograph].Write(writer);
        }
        #endregion

        #region Properties

        public override int Version
        {
            get { return 1; }
        }

        #endregion

        #region Implementations
        
        private void InitializeSections()
        {
            WorksheetOutput.Add(WorksheetType.FirstFlush, WorksheetSectionWriterFactory.NewSection(WorksheetType.FirstFlush));
            WorksheetOutput.Add(WorksheetType.MinimumDrainTime, WorksheetSectionWriterFactory.NewSection(WorksheetType.MinimumDrainTime));
            WorksheetOutput.Add(WorksheetType.OverlayHydrographs, WorksheetSectionWriterFactory.NewSection(WorksheetType.OverlayHydrographs));
            WorksheetOutput.Add(WorksheetType.PondEstimatedStorage, WorksheetSectionWriterFactory.NewSection(WorksheetType.PondEstimatedStorage));
            WorksheetOutput.Add(WorksheetType.RationalMethodQPeak, WorksheetSectionWriterFactory.NewSection(WorksheetType.RationalMethodQPeak));
            WorksheetOutput.Add(WorksheetType.SCSCNVolume, WorksheetSectionWriterFactory.NewSection(WorksheetType.SCSCNVolume));
            WorksheetOutput.Add(WorksheetType.TR55GraphicalPeakAndStorage, WorksheetSectionWriterFactory.NewSection(WorksheetType.TR55GraphicalPeakAndStorage));
            WorksheetOutput.Add(WorksheetType.TR55TabularHydrograph, WorksheetSectionWriterFactory.NewSection(WorksheetType.TR55TabularHydrograph));
        }

        #endregion

        #region Data members

        private IDictionary<WorksheetType, IFileSectionWriter> WorksheetOutput
        {
            get;
            set;
        }

        #endregion
    }
}
