/*
 * Graph viewer form model whose control model factory returns a HydrographViewerControlModel on
 * the shared application model; constructor arguments go unchanged to the base class.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.StormSewerProduct.Application.Graphing
{
	public class HydrographViewerFormModel : StormSewerProductGraphViewerFormModel
	{
		public HydrographViewerFormModel(IApplicationModel applicationmodel, GraphRequestedEventArgs eventargs) 
			: base(applicationmodel, eventargs)
		{

		}

		public override Framework.Application.GraphViewerControlModelBase NewGraphViewerControlModel()
		{
			return new HydrographViewerControlModel(ApplicationModel);
		}
	}
}
