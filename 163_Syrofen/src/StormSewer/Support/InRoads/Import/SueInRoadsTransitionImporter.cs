/*
 * Writes each transition from the project's TransitionMap into the domain under its HMId: point
 * geometry, label, a fixed note, and invert and rim elevations.
 */
using System.Collections;
using Syrofen.StormSewer.Support.InRoads;
using Syrofen.StormSewer.Support.InRoads.Data;

namespace Syrofen.StormSewer.Support.InRoads.Import
{
	/// <summary>
	/// A transition importer from the InRoads file
	/// </summary>
	public class SueInRoadsTransitionImporter : InRoadsTransitionImporter
	{
		public SueInRoadsTransitionImporter(InRoadsProjectBase projData, InRoadsElementProcessor processor) : base(projData, processor) {}

		protected override void SetData(InRoadsElement pElement)
		{
			int newID = pElement.HMId;
			InRoadsTransition node = pElement as InRoadsTransition;
			// InitializeData runs before the null check, so pElement must already be an
			// InRoadsTransition.
			node.InitializeData();

			if (node != null)
			{
				Syrofen.Support.Support.GeometryPoint pt = new Syrofen.Support.Support.GeometryPoint();
				pt.X = node.X;
				pt.Y = node.Y;
				this.SetValue("HMIGeometry", newID, pt);
				this.SetValue("Label", newID, pElement.Name);
				this.SetValue("Notes", newID, Syrofen.Support.Support.TextManager.Current["InRoadsImportedNode"]);
				double invTemp = GetInvertValue(node, node.DepthBelowInvert);
				// A result equal to the -99999.0 missing-value marker is stored as 0 rather than
				// as that number.
				if (invTemp == -99999.0)
				{
					invTemp = 0;
				}
				double rimElev = node.RimElevation;
				this.SetValue("Physical_Elevation", newID, invTemp);
				this.SetValue("Physical_TopElevation", newID, rimElev);
			}
		}
		protected override System.Collections.IDictionaryEnumerator GetEnumerator()
		{
			return ImportProject.TransitionMap.GetEnumerator();
		}
		/// <summary>
		/// Only the upstream link decides: a transition fed by a channel is skipped; the element
		/// must be an InRoadsTransition with an UpstreamLink.
		/// </summary>
		protected override bool IsValid(InRoadsElement element)
		{
			InRoadsTransition cb = element as InRoadsTransition;
			bool upstreamIsPipe = cb.UpstreamLink.IsChannel();
			bool downstreamIsPipe = cb.DownstreamLink.IsChannel();
			return !(upstreamIsPipe);
		}
	}
}
