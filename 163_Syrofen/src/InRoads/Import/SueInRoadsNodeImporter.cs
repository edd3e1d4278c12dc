/*
 * Imports nodes of the element type it is given, reading them from the project's UtilityNodeMap
 * whatever that type is. It also offers a helper that turns a node's inverts into a base
 * elevation.
 */
using System;
using Syrofen.StormSewer.Support.InRoads;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.StormSewer.Support.InRoads.Import;
using Syrofen.Drawing;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.User;
using Syrofen.Domain;

namespace Syrofen.InRoads.Import
{
	/// <summary>
	/// A node importer from the InRoads file
	/// </summary>
	public class SueInRoadsNodeImporter : InRoadsNodeImporter
	{
		private DomainElementType m_domType;

		public SueInRoadsNodeImporter(InRoadsImportProject pProj, InRoadsElementProcessor processorData, DomainElementType domType)
			: base(pProj, processorData, domType)
		{
			m_domType = domType;
		}

		/// <summary>The utility nodes that the SUE import collected.</summary>
		protected override System.Collections.IDictionaryEnumerator GetEnumerator()
		{
			return ImportProject.UtilityNodeMap.GetEnumerator();
		}
		/// <summary>
		/// -99999.0 marks a missing invert, so the other invert is used; with both present the
		/// lower one wins. Example: in 101.2, out 100.8, depth 0.5 gives 100.3; in -99999.0, out
		/// 100.5, depth 0 gives 100.5.
		/// </summary>
		protected double GetInvertValue(InRoadsNode pNode, double depthBelowInvert)
		{
			double baseInvert;
			// Find the minimum elevation
			if (pNode.InvertIn == -99999.0)
			{
				baseInvert = pNode.InvertOut;
			}
			else if (pNode.InvertOut == -99999.0)
			{
				baseInvert = pNode.InvertIn;
			}
			else
			{
				baseInvert = System.Math.Min(pNode.InvertIn, pNode.InvertOut);
			}

			return baseInvert - depthBelowInvert;
		}

	}
}
