/*
 * Opens a graph in its own window for the elements named by the GraphRequestedEventArgs it is
 * given. The args are kept from construction and only their element id to element type map is
 * exposed. The control model is created with the mapping application's feature manager as its
 * selection interaction.
 */
namespace Syrofen.StormSewerProduct.Application.Graphing
{
	using System.Collections.Generic;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.Windows.Forms.Components;
	using Syrofen.Mapping.Support;
	
	/// <Summary>
	/// The form model used to open a graph in a separate window.
	/// </Summary>
	/// <CreationDate>
	/// 4/28/04 8:22:36 AM
	/// </CreationDate>	
	public class StormSewerProductGraphViewerFormModel : GraphViewerFormModelBase
	{
		private GraphRequestedEventArgs eventargs;

		#region Constructors

		public StormSewerProductGraphViewerFormModel(IApplicationModel applicationmodel, GraphRequestedEventArgs eventargs)
			: base(applicationmodel)
		{
			this.eventargs = eventargs;
		}

		#endregion

		#region Overriden Public Properties

		/// <summary>
		/// Passes through the map carried by the request args. A null eventargs given at
		/// construction surfaces here as NullReferenceException.
		/// </summary>
		public override System.Collections.IDictionary SelectedElementIDsElementTypeIDs { get { return GraphRequestedEventArgs.SelectedElementIDsElementTypeIDs; } }

		/// <summary>
		/// Returns a fixed help id as a string.
		/// </summary>
		public override string HelpID { get { return (35080).ToString(); } }

		#endregion

		#region Overriden Public Methods

		public override GraphViewerControlModelBase NewGraphViewerControlModel()
		{
			// The cast result is used without a null check. The application model must implement
			// IMappingApplicationModel or the next line throws NullReferenceException.
			IMappingApplicationModel mappingApplicationModel = ApplicationModel as IMappingApplicationModel;
			ISelectionInteraction mapFeatureManager = mappingApplicationModel.FeatureManager;
			return new StormSewerProductGraphViewerControlModel(ApplicationModel, mapFeatureManager);
		}

		#endregion

        #region Properties
        private GraphRequestedEventArgs GraphRequestedEventArgs { get { return eventargs; } }
        #endregion
    }
}
