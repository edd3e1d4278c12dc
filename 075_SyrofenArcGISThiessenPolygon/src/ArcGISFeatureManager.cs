// The GIS core's feature manager as the plug-in's select tools reach it (namespace Syrofen.ArcGIS), with
// only the members its callers use (219's SelectToolCommand, AddNodeCommand, RemoveNodeCommand, the
// rectangle select and mouse move tools). While the product runs a pick in the GIS host
// (IFeatureManager.DoSinglePick, DoMultiplePick, DoMultipleSelect), the core keeps it as its current
// picker and makes the select tool current; the tool's shortcut menu cancels a single pick or ends a
// multiple one. While the product follows the mouse (DoMouseMove), the core keeps the product's mouse
// move and makes the mouse move tool current.
using Syrofen.Drawing.Domain;
using Syrofen.Mapping.Support;

namespace Syrofen.ArcGIS
{
	/// <summary>A pick the GIS core runs for the product.</summary>
	public interface IArcGISPicker
	{
		/// <summary>Whether several elements are picked (a multiple pick) or one (a single pick).</summary>
		bool IsMultiPick { get; }

		/// <summary>Ends the pick without a selection.</summary>
		void CancelSelection();
	}

	/// <summary>A multiple pick the GIS core runs: picks on the map add or remove elements until it is done.</summary>
	public interface IArcGISMultiplePick : IArcGISPicker
	{
		MultiPickSelectionMode SelectionMode { get; set; }

		/// <summary>Ends the pick with the elements picked so far.</summary>
		void DoneSelection();
	}

	public abstract class ArcGISFeatureManager : ArcGISFeatureManagerBase
	{
		/// <summary>The pick running in the host; null while none is.</summary>
		public abstract IArcGISPicker CurrentPicker { get; }

		/// <summary>The product's mouse move the host's mouse move tool feeds; null while none runs.</summary>
		public abstract IMouseMove CurrentMouseMove { get; }
	}
}
