/*
 * Abstract model behind a graph viewer control: subclasses supply the graph, graph table editor
 * and options form models, while this base builds chart and field-picker models from the domain
 * application model. SelectInDrawing turns a graph element's selected IDs into a selection set,
 * grouped by element type, for the current project. Four feature flags start true and can be
 * switched off by callers or subclasses.
 */
using System;
using System.Collections;
using Syrofen.Domain ;
using Syrofen.Framework.Support ;
using Syrofen.Support.User ; 
using Syrofen.Framework.Adapting ; 
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.Application
{
	public abstract class GraphViewerControlModelBase : SyrofenUserControlModel, IMessageHandler
	{
        /// <summary>
        /// Optional; when null, SelectInDrawing does nothing.
        /// </summary>
        private ISelectionInteraction m_selectionInteraction ;

        #region Model Instantiation Methods

        public abstract GraphModelBase NewGraphModel(GraphElement element);
        public abstract Syrofen.Framework.EditorModel.GraphTableEditorModelBase NewGraphTableEditorModel(IGraphModel graphModel);
        public abstract GraphOptionsFormModel NewGraphOptionsFormModel(GraphElement graphElement);

        public void ShowWarning(string astringMessage)
        {
        }

        #endregion

		/// <summary>
		/// Passes a null selection interaction, so models built this way cannot push selections to
		/// the drawing.
		/// </summary>
		public GraphViewerControlModelBase(IApplicationModel amodel)
            : this(amodel, null)
		{
		}

        private bool m_boolSupportsAnimationToolbar = true;
        private bool m_boolCanAdd = true;
        private bool m_boolAllowEdit = true;
        private bool m_boolSupportsObservedData = true;

		public GraphViewerControlModelBase(IApplicationModel amodel, ISelectionInteraction selectionInteraction)
            : base("GraphViewerControlModel", amodel)
		{
            m_selectionInteraction = selectionInteraction;
		}

        /// <summary>
        /// Groups the selected IDs by element type, then sends one SelectionSetItem per type.
        /// Example: {5→1, 7→1, 9→2} gives type 1 with [5, 7] and type 2 with [9]. Each value in
        /// SelectedElementIDsElementTypeIDs must be a boxed int, or the cast throws.
        /// </summary>
        public void SelectInDrawing(GraphElement graphElement)
        {
            if ( m_selectionInteraction != null )
            {
                IDictionary dictionaryElementIdsElementTypes = graphElement.SelectedElementIDsElementTypeIDs;

                IDictionary dictionaryElementTypesIds = new System.Collections.Generic.Dictionary<int, HmIDCollection>();

                foreach ( int id in dictionaryElementIdsElementTypes.Keys )
                {
                    int elementType = (int)dictionaryElementIdsElementTypes[ id ] ;

                    // The first ID seen for a type creates that type's collection; later IDs of
                    // the same type are appended to it.
                    if ( dictionaryElementTypesIds.Contains( elementType ) == false )
                    {
                        HmIDCollection ids = new HmIDCollection();

                        ids.Add(id);

                        dictionaryElementTypesIds.Add( elementType, ids ) ;
                    }
                    else
                    {
                        ( (HmIDCollection)dictionaryElementTypesIds[ elementType ] ).Add( id ) ;
                    }
                }

                Syrofen.Framework.Support.SelectionSetItemCollection scolSelectionSetItems = new Syrofen.Framework.Support.SelectionSetItemCollection();
                
                foreach ( int elementType in dictionaryElementTypesIds.Keys )
                {
                    scolSelectionSetItems.Add( new SelectionSetItem( elementType, (HmIDCollection)dictionaryElementTypesIds[ elementType ] ) ) ;
                }

                // The current project is cast to IDomainProject, so any other project type throws
                // here.
                m_selectionInteraction.CreateSelection(
                    scolSelectionSetItems,
                    (IDomainProject)AppModel.ProjectManager.CurrentProject);
            }
        }

		public virtual ChartControlModel NewChartControlModel()
		{
			return new ChartControlModel( DomainApplicationModel );
		}

        /// <summary>
        /// Casts DomainApplicationModel to the concrete DomainApplicationModel class to reach its
        /// graph field and defaults managers; any other implementation throws InvalidCastException.
        /// </summary>
        public virtual Syrofen.Framework.EditorModel.GraphOptionsFieldsPickerTreeEditorModel NewGraphOptionsFieldsPickerTreeEditorModel(IMessageHandler messageHandler)
		{
            return new Syrofen.Framework.EditorModel.GraphOptionsFieldsPickerTreeEditorModel(messageHandler, 
                DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, 
                ((DomainApplicationModel)DomainApplicationModel).CommonGraphFieldsManager, 
                ((DomainApplicationModel)DomainApplicationModel).GraphDefaultsManager ) ;
		}

        public virtual string GetNumericalEngineTypeName(IDomainProject Project, int scenarioID)
        {
            IDomainProject scln = Project;
            // Element returns a general element, which is cast to IScenario; an ID that does not
            // name a scenario fails here.
            IScenario scen = (IScenario)scln.ScenarioManager.Element(scenarioID);
            String numericalEngine;

            numericalEngine = scen.GetActiveNumericalEngineTypeName("HMIStandardResultRecord");

            return numericalEngine;
        }

		#region IMessageHandler Members

		/// <summary>
		/// The project manager serves as the event channel that IMessageHandler requires.
		/// </summary>
		public IProjectEventChannel ProjectEventChannel {get { return DomainApplicationModel.ProjectManager ; }}

		#endregion

		public IDomainApplicationModel AppModel { get { return DomainApplicationModel ;} }

		/// <summary>
		/// These flags hold plain values. Setting one raises no change notification, so any view
		/// must read it again to see the new value.
		/// </summary>
		public bool SupportsAnimationToolbar { 
			get { return m_boolSupportsAnimationToolbar ; }
            set { m_boolSupportsAnimationToolbar = value; }
		}

		public bool CanAdd { 
			get { return m_boolCanAdd ; }
            set { m_boolCanAdd = value; }
		}

		public bool AllowEdit { 
			get { return m_boolAllowEdit ; }
            set { m_boolAllowEdit = value; }
		}

        public bool SupportsObservedData
        {
            get { return m_boolSupportsObservedData; }
            set { m_boolSupportsObservedData = value; }
        }
	}
}
