/*
 * Builds a table from link ID to one double for a single time step and result field, using the
 * per-section result array. For each link it picks the section value for the requested position,
 * or averages two sections for the middle of a two-section link. It then passes the value through
 * the direction adjustment before storing it.
 */
using System;

using Syrofen.Support.Support;

namespace Syrofen.Calculations.Dynamic.OutputReader
{
	/// <summary>
	/// Retrieves link results from output files version #102 and beyond.
	/// </summary>
	public class DWLinkResults102 : DWLinkResults
	{
		/// <summary>
		/// Gets link results.
		/// </summary>
		public override IHmIDToDoubleDictionary GetDoubleLinkResults( int timeIndex, HmIDCollection linkIds, SectionResultFields resultField, SectionPositions sectionPosition )
		{
			// Sized for one entry per requested ID; every ID gets exactly one Add, in input order,
			// whether or not it has results.
			IHmIDToDoubleDictionary linkResults = new HmIDToDoubleHashtable( linkIds.Count );
			// The section result array is read once per call and then indexed for every link, so
			// all values come from the same time step.
			double[] results = OutputReader.DynamicResults.GetDoubleSectionResults( timeIndex, resultField );

			for( int i = 0; i < linkIds.Count; i++ )
			{
				int linkId = linkIds[i];
				double resultValue;
				// Only links with a section map entry have results here; other IDs, gutters among
				// them, get NaN.
				if( OutputReader.ElementIDIndexMap.LinkIdFirstSectionIndexMap.Contains( linkId ) )
				{
					bool isForwardInUI;
					int resultIndex, startSectionIndex, endSectionIndex, sectionCount, endSectionResultIndex;
					// The out values give the result index of the requested section, plus the end
					// section's result index and the section count, which the middle-of-two case
					// below needs.
					int startSectionResultIndex = GetSectionIndexOfLinkResult( linkId, sectionPosition, out isForwardInUI, 
						out resultIndex, out sectionCount, out endSectionResultIndex,
						out startSectionIndex, out endSectionIndex );

					// With exactly two sections a middle value is the mean of both ends; for
					// example, 1.2 and 1.6 give 1.4. Any other count uses the single index chosen
					// above.
					if (sectionPosition == SectionPositions.MiddleSection && sectionCount == 2)
					{
						double startSectionDs = results[startSectionResultIndex];
						double endSectionDs = results[endSectionResultIndex];
						resultValue = ( startSectionDs + endSectionDs ) / 2.0;
					}
					else
					{
						resultValue = results[startSectionResultIndex];
					}
					// Both branches pass through here, so every found value is adjusted with the
					// link's UI direction flag; NaN entries skip it.
					resultValue = GetDoubleLinkDirectionResult( linkId, resultValue, resultField, isForwardInUI );
				}
				else
				{
					resultValue = Double.NaN;
				}
				linkResults.Add( linkId, resultValue );
			}
			return linkResults;
		}

		public DWLinkResults102( DWOutputReader reader )
			: base( reader ) { }
	}
}
