// The base of the water model's link placement tools (PipeCommand and LateralCommand). It is the GIS
// host's link tool with the water model's link and end node types.
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
	public class IdahoLinkToolBase : LinkToolBase
	{
		public IdahoLinkToolBase(int linkTypeId, int nodeTypeId)
			: base(linkTypeId, nodeTypeId)
		{
		}
	}
}
