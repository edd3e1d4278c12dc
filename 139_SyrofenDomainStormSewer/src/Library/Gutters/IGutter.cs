/*
 * A gutter element with start and stop IDs, roughness, length, design spread and depth, and its
 * list of section data.
 */
using System.Collections.Generic;
using Syrofen.Domain.StormSewer.Library.DataLoaders;

namespace Syrofen.Domain.StormSewer.Library.Gutters
{
	public interface IGutter : IElementData
	{
		int StartID { get; }
		int StopID { get; }
		double Roughness { get; }
		double Length { get; }
		double DesignSpread { get; }
		double DesignDepth { get; }

		IList<IGutterSectionData> Sections { get; }
	}
}
