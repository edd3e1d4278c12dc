/*
 * Writes a load-building result to a new text file as three bracketed sections in fixed order:
 * variable increment patterns, sanitary pattern loads, then options. Pattern labels and curve
 * points come from the domain data set's pattern support elements, and node loads come from the
 * load build result. The loads section refers to patterns by the same labels the first section
 * writes. All sections share one writer, which is flushed once at the end.
 */
using System.IO;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.LoadBuilder.Calculations;

namespace Syrofen.LoadBuilder.Sewer.Support
{
	public class SewerCADLoadingFormatExporter
	{
		private IDomainDataSet domainDataSet;
		private LoadBuildResult loadBuildResult;

		public SewerCADLoadingFormatExporter( IDomainDataSet domainDataSet, LoadBuildResult loadBuildResult )
		{
			this.domainDataSet = domainDataSet;
			this.loadBuildResult = loadBuildResult;
		}

		public void Export(string path)
		{
			// FileMode.CreateNew throws if the file already exists, so an existing file is never
			// overwritten.
			using( FileStream fs = new FileStream( path, FileMode.CreateNew ) )
			using( StreamWriter sw = new StreamWriter( fs ) )
			{
				ExportVariableIncrementPatternsSection( sw );
				ExportSanitaryPatternLoadsSection( sw );
				ExportOptionsSection( sw );

				sw.Flush();	
			}
		}

		private void ExportVariableIncrementPatternsSection(StreamWriter sw)
		{
			sw.WriteLine( "[Variable Increment Patterns]" );

			ISupportElementManager sem = DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager);

			HmIDCollection idColl = sem.ElementIDs();

			IField iFieldLabel = sem.ModelingElementField( "Label" );
			IField iFieldPatternCurve = sem.SupportElementField( "PatternCurve" );

			// Each pattern becomes one line: its quoted label, then time/multiplier pairs
			// separated by three spaces. For example, points (0, 0.8) and (6, 1.2) give "P"   0
			// 0.8   6 1.2. A pattern with no points still gets a line holding just its label.
			for( int i=0; i<idColl.Count; i++ )
			{
				sw.Write( "\"{0}\"   ", (string)iFieldLabel.GetValue( idColl[i] ) );

				ICollectionFieldListManager patternCurve = (ICollectionFieldListManager)iFieldPatternCurve.GetValue( idColl[i] );
				IField field1 = patternCurve.Field( "PatternCurve_TimeFromStart" );
				IField field2 = patternCurve.Field( "PatternCurve_Multiplier" );

				for(int j=0; j<patternCurve.Count; j++)
				{
					sw.Write( "{0} {1}", field1.GetValue( j ), field2.GetValue( j ) );

					// This skips the separator after the last pair, so no line ends in trailing
					// spaces.
					if( j != patternCurve.Count - 1)
					{
						sw.Write( "   " );
					}
				}

				sw.WriteLine( string.Empty );
			}
		}

		private void ExportSanitaryPatternLoadsSection(StreamWriter sw)
		{
			sw.WriteLine( "[Sanitary Pattern Loads]" );


			ISupportElementManager sem = DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager);

			// Node labels are also read through this pattern manager's Label field, keyed by node
			// ID.
			IField iFieldLabel = sem.ModelingElementField( "Label" );

			for( int i = 0; i < LoadBuildResult.NodeDemandResults.Length; i++ )
			{
				LoadBuildDemandResultPair loadBuildDemandResultPair = LoadBuildResult.NodeDemandResults[i];
				// The loads are written in gpm, the flow units the options section names.
				double demand = Syrofen.Support.Units.Unit.GPM.ConvertFrom( loadBuildDemandResultPair.Demand, Syrofen.Support.Units.Unit.FromIndex( LoadBuildResult.FlowUnit ) );

				// A pattern ID of zero means the node has no pattern, so its load is written with
				// "Fixed" in place of a pattern label.
				if( loadBuildDemandResultPair.PatternID != 0 )
				{
					sw.WriteLine( "\"{0}\" {1} \"{2}\"", iFieldLabel.GetValue( loadBuildDemandResultPair.NodeID ), 
					                                     demand, 
					                                     iFieldLabel.GetValue( loadBuildDemandResultPair.PatternID ) );
				}
				else
				{
					sw.WriteLine( "\"{0}\" {1} \"{2}\"", iFieldLabel.GetValue( loadBuildDemandResultPair.NodeID ), 
					                                     demand, 
					                                     "Fixed" );
				}
			}
		}

		private void ExportOptionsSection(StreamWriter sw)
		{
			sw.WriteLine( "[Options]" );
			// The loads above are converted to gpm from the units they were computed in.
			sw.WriteLine( "Flow Units = gpm" );
		}

		private IDomainDataSet DomainDataSet
		{
			get
			{
				return domainDataSet;
			}
		}

		private LoadBuildDemandResult LoadBuildResult
		{
			get
			{
				return (LoadBuildDemandResult)(object)loadBuildResult;
			}
		}
	}
}
