/*
 * Gathers solver results into one writer per output section and saves them as a single binary
 * results file. The constructor registers a writer for each OutputSectionType. AddResults sends an
 * output element to the writer for its section and records the element's section definition in the
 * header section, and GetOutput fetches an element back by section and header key.
 * StoreHydrographs and StoreGraphs read hydrograph and calculation-table data from Engine.Current
 * into the time-variant results output, so their data reaches the file only if they run before
 * WriteResults. WriteResults writes the sections in a fixed order to a temporary file, copies it
 * to Filename and reports success as a bool.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output.Common;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Domain;
using Syrofen.Support.Library;

namespace Syrofen.Calculations.HHSolver.Output
{
	public class HHResultsFileWriter : IHHResultsFileWriter
	{
		/// <summary>
		/// Sections is assigned before CreateFileSections fills it, and every section writer is
		/// created up front, so AddResults and GetOutput find their section from the start.
		/// </summary>
		public HHResultsFileWriter(string filename)
		{
		    Filename = filename;
            Sections =  new Dictionary<OutputSectionType, IFileSectionWriter>();
            CreateFileSections();
		}

		/// <summary>
		/// Element 0 of the hydrograph table holds the count in nArrayElements, and the hydrographs
		/// sit at 1 through that count, so the loop is 1-based and inclusive. With a count of 0
		/// nothing is read and ProcessOutput is not called.
		/// </summary>
		public void StoreHydrographs()
		{
            // Loop through each hydrograph and calls StoreHydrograph
            HygTableType[] HYG = Engine.Current.HYGpointer;

            if (HYG[0].nArrayElements > 0) {
                TimeVariantHeaderOutput summary = Engine.Current.GetOutput( OutputSectionType.TimeVariantHeader, Engine.Current.CurrentHeader ) as TimeVariantHeaderOutput;
                TimeVariantOutput tvOutput = Engine.Current.GetOutput( OutputSectionType.TimeVariantResults, Engine.Current.CurrentHeader ) as TimeVariantOutput;
                
                for ( int i = 1; i <= HYG[ 0 ].nArrayElements; i++ ) {
                    StoreHydrograph( tvOutput, i, HYG[ i ], Engine.Current.Network.nNodes );
                }
                
                // Called once, after every hydrograph has been added to the time-variant results
                // output.
                tvOutput.ProcessOutput();
            }

		}

		/// <summary>
		/// Uses the same layout as the hydrograph table: element 0 of CALCpointer carries the
		/// count, and the tables are at indices 1 through that count.
		/// </summary>
		public void StoreGraphs()
		{
            // Loop through each calc table and saves its graph data
			CalcTableType[] CALC = Engine.Current.CALCpointer;
			ppkSetupType ppk = Engine.Current.ppk;

		    if (CALC[0].nArrayElements > 0) {
                
                TimeVariantHeaderOutput summary = Engine.Current.GetOutput( OutputSectionType.TimeVariantHeader, Engine.Current.CurrentHeader ) as TimeVariantHeaderOutput;
		        TimeVariantOutput tvOutput = Engine.Current.GetOutput( OutputSectionType.TimeVariantResults, Engine.Current.CurrentHeader ) as TimeVariantOutput;
                
                for ( int i = 1; i <= CALC[ 0 ].nArrayElements; i++ ) {
		            // A table is saved when ComputeNet is anything but -1, when its trimmed tag is
		            // blank, or when its trimmed tag equals the current storm's trimmed queue tag.
		            // For example, with ComputeNet -1 and tag "A", it is saved only if
		            // QueTags[StormNumber] trims to "A".
		            if ( ppk.ComputeNet != -1 || CALC[ i ].Tag.Trim().Length <= 0 || CALC[ i ].Tag.Trim() == Engine.Current.QueTags[ ppk.StormNumber ].Trim() ) {
		                // Each dimension is one larger than its count, so indices up to nGroups,
		                // nRows and nCols fit. ReadCalcTable fills this buffer in place before it
		                // is saved.
		                double[ , , ] data = new double[ CALC[ i ].nGroups + 1, CALC[ i ].nRows + 1, CALC[ i ].nCols + 1 ];
		                Engine.Current.CalcTableData.ReadCalcTable( i, data );
		                tvOutput.SaveGraphData( ppk.StormNumber, CALC[ i ], data );
		            }
		        }
            }

		}

        /// <summary>
        /// The element's section definition is registered with the header section before the
        /// element goes to its own section. A section type with no writer in Sections makes the
        /// dictionary lookup throw KeyNotFoundException.
        /// </summary>
        public void AddResults(IHHOutputElement output)
        {
            ((IHeaderFileSectionWriter)Sections[OutputSectionType.Header]).AddSectionDefinition(output.FileSectionDefinition);
            Sections[output.SectionType].AddOutput(output);
        }

        /// <summary>
        /// Looks up the element inside the section's writer by the key from header.GetKey(). An
        /// unregistered section type throws KeyNotFoundException.
        /// </summary>
        public IHHOutputElement GetOutput( OutputSectionType section, IDataHeader header )
        {
            return Sections[section].GetOutput( header.GetKey());
        }

        /// <summary>
        /// Returns false, without raising any persist events, when the target's directory does not
        /// exist. Otherwise it writes every section to a temporary file first, so Filename is
        /// replaced only after all sections were written.
        /// </summary>
        public bool WriteResults()
        {
            string directory = Path.GetDirectoryName( Filename );

            if ( !Directory.Exists( directory ) )
            {
                return false;
            }

            BinaryWriter output = null;
            string tempFile = null;
            bool success = false;
            
            // Paired with OnEngineResultsPersistFinished in the finally block, which is raised on
            // success and failure alike.
            Engine.Current.EngineFeedback.OnEngineResultsPersistStarted();

			try
		    {
			    // GetTempFileName already creates an empty file, so FileMode.Create below
			    // truncates that file rather than making a new one.
			    tempFile = Path.GetTempFileName();
		        FileStream stream = new FileStream( tempFile, FileMode.Create, FileAccess.Write, FileShare.Write );
                output = new BinaryWriter( stream );

                //This list must be in proper order for the output file we're writing
                IList<OutputSectionType> outputSectionTypes = new List<OutputSectionType>( 16 )
                {
                    OutputSectionType.Header, 
                    OutputSectionType.CalculationMessages, 
                    OutputSectionType.TimeVariantHeader, 
                    OutputSectionType.TimeVariantResults, 
                    OutputSectionType.StormEvents, 
                    OutputSectionType.Hydrographs, 
                    OutputSectionType.Network, 
                    OutputSectionType.Nodes, 
                    OutputSectionType.Reaches,
                    OutputSectionType.Ponds,
                    OutputSectionType.ReportBuilder,
                    OutputSectionType.Catchments,
					OutputSectionType.Volumes,
                    OutputSectionType.Channels,
					OutputSectionType.OutletStructures,
                    OutputSectionType.Worksheets,
                    OutputSectionType.Footer
                };

                // Status text template, filled below with each section's localized name.
                string header = Engine.Current.FastGetResourceStringForKey ( "SectionTypeStatus", true );

                // The index and the list count (17) go to UpdateStatus as progress position and
                // total.
                for ( int i = 0 ; i < outputSectionTypes.Count ; i++ )
                {
                    OutputSectionType sectionType = outputSectionTypes[i];
                    string sectionTypeText = Engine.Current.FastGetResourceStringForKey ( "OutputSection_" + sectionType.ToString() );
                    string statusMessage = Syrofen.Support.Support.TextManager.MessageFromParms ( header , new string[] { sectionTypeText } );
                    
                    Engine.Current.UpdateStatus( statusMessage , true , i , outputSectionTypes.Count);
                    WriteSection( sectionType, output );
                }

                // close file
                output.Close();
		        // Cleared after closing so the finally block does not close the writer a second
		        // time.
		        output = null;

		    
				//Copy the final output to the target file location
                File.Copy( tempFile, Filename, true);
				File.Delete(tempFile);
		        
                success = true;
            }
			catch
			{
				// Any exception from a section writer, a status call or the copy is swallowed and
				// reported only as a false return.
				success = false;
			}
			finally
            {
                // Cleanup errors are ignored so they cannot change the result or stop the finished
                // event. The temp file is deleted here when the write failed before the delete in
                // the try block.
                try
                {
                    if ( output != null )
                    {
                        output.Close();
                    }
                    if ( tempFile != null && File.Exists( tempFile ) )
                    {
                        File.Delete( tempFile );
                    }
                }
                catch
                {
                }

                Engine.Current.EngineFeedback.OnEngineResultsPersistFinished();
            }

			return success;
		}


        /// <summary>
        /// discharge starts as a one-element placeholder that ReadHYGfromHYGpointer replaces by
        /// reference. The hydrograph is added only when the returned array has more than one
        /// element.
        /// </summary>
        private void StoreHydrograph( TimeVariantOutput output, int ArrayNum, HygTableType HYG, int nNodes )
        {
            // Read in discharge for each node
            double[] discharge = new double[ 1 ];
            Engine.Current.HygTableData.ReadHYGfromHYGpointer(ArrayNum, ref discharge);

            if ( discharge.Length > 1)
            {
                output.AddHydrograph(HYG, discharge);
            }
        }

        /// <summary>
        /// OnCalculationStepFinished is raised in finally, so each started step is finished even
        /// when Write throws.
        /// </summary>
        private void WriteSection( OutputSectionType sectionType, BinaryWriter writer )
        {
            Engine.Current.EngineFeedback.OnCalculationStepStarted();
            
            CalculationStepProgressEventArgs eventArgs = NewCalculationStepProgressEventArgs( ( int )sectionType );

            try
            {
                Sections[sectionType].Write( writer );
                Engine.Current.EngineFeedback.OnCalculationProgress( eventArgs );
                // Cancel is read after the progress event, so a listener that sets it on eventArgs
                // has that value passed to CheckCancel.
                Engine.Current.CheckCancel( eventArgs.Cancel );
            }
            finally
            {
                Engine.Current.EngineFeedback.OnCalculationStepFinished();
            }
        }
        
		/// <summary>
		/// The section type's integer enum value serves as the count, and Sections.Count (18
		/// registered writers) as the total for ComputePercentage.
		/// </summary>
		private CalculationStepProgressEventArgs NewCalculationStepProgressEventArgs( int count )
		{
			string message = Engine.Current.FastGetResourceStringForKey( "WritingResults" );
			int percentComplete = MathLibrary.ComputePercentage( count, Sections.Count );
			return new CalculationStepProgressEventArgs( percentComplete, message, false );
		}
		
		/// <summary>
		/// Registers one writer per section type; Dictionary.Add throws if a type were added twice.
		/// Insertion order here does not set the file order, which WriteResults defines in its own
		/// list.
		/// </summary>
		private void CreateFileSections()
		{
            Sections.Add(OutputSectionType.Header, SectionWriterFactory.NewSection(OutputSectionType.Header));
            Sections.Add(OutputSectionType.CalculationMessages, SectionWriterFactory.NewSection(OutputSectionType.CalculationMessages));
            Sections.Add(OutputSectionType.TimeVariantHeader, SectionWriterFactory.NewSection(OutputSectionType.TimeVariantHeader));
            Sections.Add(OutputSectionType.TimeVariantResults, SectionWriterFactory.NewSection(OutputSectionType.TimeVariantResults));
            Sections.Add(OutputSectionType.StormEvents, SectionWriterFactory.NewSection(OutputSectionType.StormEvents));
            Sections.Add(OutputSectionType.Hydrographs, SectionWriterFactory.NewSection(OutputSectionType.Hydrographs));
            Sections.Add(OutputSectionType.Network, SectionWriterFactory.NewSection(OutputSectionType.Network));
            Sections.Add(OutputSectionType.Nodes, SectionWriterFactory.NewSection(OutputSectionType.Nodes));
            Sections.Add(OutputSectionType.Reaches, SectionWriterFactory.NewSection(OutputSectionType.Reaches));
            Sections.Add(OutputSectionType.Ponds, SectionWriterFactory.NewSection(OutputSectionType.Ponds));
            Sections.Add(OutputSectionType.ReportBuilder, SectionWriterFactory.NewSection(OutputSectionType.ReportBuilder));
            Sections.Add(OutputSectionType.Catchments, SectionWriterFactory.NewSection(OutputSectionType.Catchments));
		    Sections.Add(OutputSectionType.Volumes, SectionWriterFactory.NewSection(OutputSectionType.Volumes));
		    Sections.Add(OutputSectionType.Channels, SectionWriterFactory.NewSection(OutputSectionType.Channels));
		    Sections.Add(OutputSectionType.OutletStructures, SectionWriterFactory.NewSection(OutputSectionType.OutletStructures));
            Sections.Add(OutputSectionType.Worksheets, SectionWriterFactory.NewSection(OutputSectionType.Worksheets));
            Sections.Add(OutputSectionType.NullSection, SectionWriterFactory.NewSection(OutputSectionType.NullSection));
		    Sections.Add(OutputSectionType.Footer, SectionWriterFactory.NewSection(OutputSectionType.Footer));
        }

        /// <summary>
        /// Target path given to the constructor; WriteResults requires its directory to exist
        /// already.
        /// </summary>
        private string Filename { get; set; }
        
        /// <summary>
        /// Writers keyed by section type, filled once by CreateFileSections and shared by
        /// AddResults, GetOutput and WriteSection.
        /// </summary>
        private IDictionary<OutputSectionType, IFileSectionWriter> Sections { get; set; }
	}
}
