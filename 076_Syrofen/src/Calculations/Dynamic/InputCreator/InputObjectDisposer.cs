/*
 * Static cleanup steps, each given the shared network input and meant to be run after a stage of
 * engine input creation. The node, pump and cross-section steps do nothing. The gutter step
 * disposes only the gutter link input, while the Manning and engine-input steps dispose the whole
 * network input.
 */
namespace Syrofen.Calculations.Dynamic.InputCreator
{
	public class InputObjectDisposer
	{
		public InputObjectDisposer()
		{
		}
		public static void DisposeHashtablesAfterInputtingNodeData(Syrofen.Domain.ModelingObjects.Dynamic.DomainNetworkElementInput networkinput)
		{
		}
		public static void DisposeHashtablesAfterInputtingGutterData(Syrofen.Domain.ModelingObjects.Dynamic.DomainNetworkElementInput networkinput)
		{
			networkinput.GutterLinkElementInput().Dispose();
		}
		public static void DisposeHashtablesAfterInputtingPumpData(Syrofen.Domain.ModelingObjects.Dynamic.DomainNetworkElementInput networkinput)
		{
		}
		public static void DisposeHashtablesAfterInputtingCrossSectionData(Syrofen.Domain.ModelingObjects.Dynamic.DomainNetworkElementInput networkinput)
		{
		}
		public static void DisposeHashtablesAfterInputtingManningData(Syrofen.Domain.ModelingObjects.Dynamic.DomainNetworkElementInput networkinput)
		{
			networkinput.Dispose();
		}
		public static void DisposeHashtablesAfterCreatingEngineInput(Syrofen.Domain.ModelingObjects.Dynamic.DomainNetworkElementInput networkinput)
		{
			networkinput.Dispose();
		}
	}
}
