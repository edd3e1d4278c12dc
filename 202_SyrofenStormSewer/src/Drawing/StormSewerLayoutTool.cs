/*
 * Overrides node creation in the layout tool so that pond outlet entrance nodes are attached to a
 * pond polygon under the click point, while other node tools create their node as usual.
 */
using System.Collections;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing;
using Syrofen.Support.Support;
using Syrofen.Mapping.Support;
using Syrofen.Domain;

namespace Syrofen.StormSewer.Drawing
{
	public class StormSewerLayoutTool : LayoutTool
	{
		#region Constructors

		public StormSewerLayoutTool(string name, IList linkTools, IDictionary linkToolToStartElementToolsMap, IDictionary linkToolToStopElementToolsMap, IDomainManager domainManager, string applicationLabel):
			base(name, linkTools, linkToolToStartElementToolsMap, linkToolToStopElementToolsMap, domainManager, applicationLabel)
		{
		}

		protected override int CreateNodeWithTool(NodeTool nodeTool, IDrawingControl drawingControl, GeometryPoint worldPoint, bool noMorpth)
		{
			if (nodeTool is PondOutletEntranceNodeTool)
			{
				int pondID = 0;
				// Passed by ref, so the search may adjust worldPoint before the node is created
				// there.
				ElementIdentifier polyIdentifier = drawingControl.FindPolygon(ref worldPoint);//find a polygon under the point
				//only attach to the polygon if it is an existing pond
				if(polyIdentifier != null && polyIdentifier.ElementTypeID == (int)DomainElementType.PondElementManager)
				{
					pondID = polyIdentifier.ID;
				}
				// pondID stays 0 when no polygon is found or the polygon is not a pond, and the
				// node is then created without a pond.
				return (nodeTool as PondOutletEntranceNodeTool).CreateNodeAttachedToPolygon(nodeTool.ElementTypeID, pondID, worldPoint);
			}
			else
			{
				// Other tools create the node directly, passing noMorpth through unchanged.
				return nodeTool.CreateNode(drawingControl, worldPoint, noMorpth, 0);
			}
		}
		#endregion
	}
}
