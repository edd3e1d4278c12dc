using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Application {
	/// <summary>
	/// This is the base level class used as the FormModel for any Generic Graph Viewers with which an application will
	/// be equipped.  This class may be used alone, or may be subclassed and then used.  Default implementations are provided 
	/// for all necessary methods, although various useful overrides are provided as well.
	/// </summary>
	public class GenericGraphViewerFormModel : PreInitializedSyrofenFormModel {
		#region Fields
		private Syrofen.Framework.Adapting.CollectionElementTableEditorModelBase m_collectionEditorModel;
		private System.String m_stringHelpId = string.Empty;
		private System.String m_stringLabel;
		private Syrofen.Framework.Adapting.GraphModelBase m_graphModel;
		/// <summary>
		/// The legend is hidden by default until ShowLegend is set.
		/// </summary>
		private bool m_boolShowLegend;
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor.  Uses the <see cref="Syrofen.Framework.Adapting.CollectionElementTableEditorModelBase">Collection Editor Model</see>
		/// to determine the Graph Model to provide to the Graph Viewer.
		/// </summary>
		/// <param name="astringName">Name of the Form Model.</param>
		/// <param name="astringLabel">Label of the Form Model, usually the Collection Editor Collection Field Definition Label.</param>
		/// <param name="acollectionEditorModel">The <see cref="Syrofen.Framework.Adapting.CollectionElementTableEditorModelBase">Collection Editor Model</see> for this
		/// FormModel.</param>
		public GenericGraphViewerFormModel( System.String astringName, System.String astringLabel, Syrofen.Framework.Adapting.CollectionElementTableEditorModelBase acollectionEditorModel ) : base( astringName ) {
			// This constructor leaves the help id at its empty-string default.
			m_collectionEditorModel = acollectionEditorModel;
			m_stringLabel = astringLabel;
			// The graph model is taken from the collection editor once, here. Later changes to the
			// editor's graph model are not picked up, and a null editor model throws at this
			// point.
			m_graphModel = (Syrofen.Framework.Adapting.GraphModelBase)acollectionEditorModel.GraphModel();

		}

		/// <summary>
		/// Delegates with an empty help id; the graph model is used as given and no collection
		/// editor model is stored.
		/// </summary>
		public GenericGraphViewerFormModel( System.String astringName, System.String astringLabel, Syrofen.Framework.Adapting.GraphModelBase agraphModel )
			: this( astringName, astringLabel, agraphModel, string.Empty ) {
		}


		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="astringName">Name of the Form Model.</param>
		/// <param name="astringLabel">Label of the Form Model, usually the Collection Editor Collection Field Definition Label.</param>
		/// <param name="agraphModel">The <see cref="Syrofen.Framework.Adapting.GraphModelBase">Graph Model</see> for this Form Model.</param>
		/// <param name="astringHelpId">HelpId for this graph viewer.</param>
		public GenericGraphViewerFormModel( System.String astringName, System.String astringLabel, Syrofen.Framework.Adapting.GraphModelBase agraphModel, System.String astringHelpId )
			: base( astringName ) {
			m_stringLabel = astringLabel;
			m_graphModel = agraphModel;
			// A null help id is stored as an empty string, so HelpId never returns null from this
			// constructor.
			m_stringHelpId = astringHelpId ?? string.Empty;
		}

		#endregion


		/// <summary>
		/// Returns the current Graph Model from the Collection Editor.
		/// </summary>
		public Syrofen.Framework.Adapting.GraphModelBase GraphModel {
			get {
				return m_graphModel;
			}
		}


		/// <summary>
		/// Read-only accessor method for the label associated with this Generic Graph Viewer
		/// </summary>
		public override System.String Label {
			get {
				return m_stringLabel;
			}
		}


		/// <summary>
		/// Read-only accessor method for the HelpId associated with this Graph Viewer
		/// </summary>
		public override System.String HelpId {
			get {
				return m_stringHelpId;
			}
		}

		public System.Boolean ShowLegend {
			get {
				return m_boolShowLegend;
			}
			set {
				m_boolShowLegend = value;
			}
		}
	}
}
