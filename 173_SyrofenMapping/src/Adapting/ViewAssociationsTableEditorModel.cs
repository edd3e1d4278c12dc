/*
 * Drives a grid with one row per view association of the current project and two pick-only choice
 * columns, symbology definition and scenario. The element manager is never stored: each access
 * resolves the current project's ViewAssociationsManager, so the table follows project switches
 * and shows zero rows when no project is open. Cell values flow through the two field wrappers,
 * which read and write that same manager. Choice lists are built from the project's scenario and
 * symbology definition managers. Events from the view associations channel raise RefreshRequested,
 * and scenario and symbology changes are also passed on to the controller or the symbology
 * manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Support;

namespace Syrofen.Mapping.Adapting
{
    public class ViewAssociationsTableEditorModel : DisconnectedElementEditorModelBase, IFlexGridTableEditorModel
    {
        #region Fields

        public event CommandDelegate RefreshRequested;
        private IList m_columnDefinitions;
        private IViewAssociationsEventChannel m_viewAssociationsEventChannel;
        private IProjectManager m_projectManager;
        private ViewAssociationsController m_viewAssociationsController;
        #endregion

        #region Constructors

        /// <summary>
        /// A null manager goes to the base, because the ElementManager override below resolves the
        /// real one on demand.
        /// </summary>
        public ViewAssociationsTableEditorModel(string stringName, NumericPresentationManager npm, IViewAssociationsEventChannel viewAssociationsEventChannel, IProjectManager projectManager) : base(stringName, null, npm)
        {
            AllowEdit = true;
            AllowNew = false;
            AllowRemove = true;
            // Both fields must be set before InitializeFieldDefinitions, which builds nothing
            // while ProjectManager is null.
            m_viewAssociationsEventChannel = viewAssociationsEventChannel;
            m_projectManager = projectManager;

            // Columns look up field definitions by name, so fields are created first; with no
            // fields, no columns are added.
            InitializeFieldDefinitions();
            InitializeColumnDefinitions();
            InitializeEvents();
        }
        #endregion
        #region Public interface

        /// <summary>
        /// The "number of elements in the set."
        /// </summary>
        public override int Count
        {
            get
            {
                // Count is 0 when there is no current project, since ElementManager then returns
                // null.
                if (ElementManager == null)
                {
                    return 0;
                }
                else
                {
                    return ElementManager.Count;
                }
            }
        }

        public IList ColumnDefinitions
        {
            get
            {
                if (m_columnDefinitions == null)
                {
                    m_columnDefinitions = new ArrayList();
                }

                return m_columnDefinitions;
            }
        }

        public bool SupportsColumnLabelEditing { get { return false; } }

        public bool SupportsColumnReordering { get { return false; } }

        public bool SupportsColumnWidthResizing { get { return true; } }

        public bool SupportsRowHeightResizing { get { return true; } }

        public bool SupportsRowReordering { get { return false; } }
        
        public bool SupportsSorting { get { return false; } }

        public ViewAssociationsController ViewAssociationsController
        {
            get { return m_viewAssociationsController; }
            set { m_viewAssociationsController = value; }
        }

        public string GetRowLabelAt(int aindex)
        {

            int activeViewIndex = ((IMappingProject)ProjectManager.CurrentProject).ViewAssociationsManager.ActiveViewIndex;
            // Displayed row numbers are one-based: index 2 yields the text for "3", and if view 2
            // is the active one, " (*)" is appended.
            string result = TextManager.Current["viewAssociationsView", (aindex + 1).ToString()];

            if (activeViewIndex == aindex)
            {
                result = result + " (*)";
            }

            return result;
        }

        #region Event Handlers

        public void RefreshOnProjectChange()
        {
            if (ProjectManager.CurrentProject != null && ProjectManager.CurrentProject.IsOpen)
            {
                // An ItemsReset with an empty list tells listeners to reload every row, and
                // nothing is raised unless an open project is current.
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
            }
        }

        /// <summary>
        /// The changed indices are not used, so any change triggers a full refresh request.
        /// </summary>
        public void RefreshOnViewAssociationsChanged(List<int> indices)
        {
            if (RefreshRequested != null)
            {
                RefreshRequested();
            }
        }

        public void RefreshOnActiveScenarioIDChanged(int newScenarioId)
        {
            if (RefreshRequested != null)
            {
                RefreshRequested();
            }

            if (ViewAssociationsController != null)
            {
                // The controller is optional, and without one only the refresh is raised.
                ViewAssociationsController.NotifyActiveScenarioChanged(newScenarioId);
            }
        }

        public void RefreshOnActiveSymbologyDefinitionIdChanged(int newSymbologyDefinitionId)
        {
            if (RefreshRequested != null)
            {
                RefreshRequested();
            }

            // The new ID is written to the current project's symbology definitions manager after
            // listeners have been asked to refresh.
            SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(newSymbologyDefinitionId);
        }

        #endregion

        /// <summary>
        /// To be used to display the number of characters of the labels
        /// '(*)' is displayed next to the label for the active view.
        /// {10} is the max number of numbers to be displayed for the view index.
        /// </summary>
        public int RowHeaderColumnWidthInCharacters { get { return 11; } }

        #endregion

        #region Overridden Methods
        protected override IDisconnectedElementManager ElementManager
        {
            get
            {
                // Resolved on every access, ignoring any value stored through the setter, so the
                // manager always belongs to whichever project is current.
                var currentProject = ProjectManager.CurrentProject;
                if (currentProject == null)
                    return null;

                return ((IMappingProject)currentProject).ViewAssociationsManager;
            }
            set
            {
                base.ElementManager = value;
            }
        }

        protected override int ElementManagerCommit()
        {
            // With no project there is nothing to commit, so 0 is returned instead of calling the
            // base.
            if (ElementManager == null)
                return 0;

            return base.ElementManagerCommit();
        }
        protected override int DefaultPosition(IDisconnectedElementManager amanager)
        {
            if (amanager == null)
            {
                // No position exists without a manager.
                return Syrofen.Framework.Adapting.ElementEditorModelBase.NO_POSITION;
            }

            return base.DefaultPosition(amanager);
        }

        protected void InitializeColumnDefinitions()
        {
            if (ColumnDefinitions != null)
            {
                ColumnDefinitions.Clear();
            }

            if (FieldDefinitions.Count > 0)
            {
                // These names match the Name properties of the two field wrappers, and the columns
                // get widths 18 and 22.
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Symbology Definition"), 18));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Scenario"), 22));
            }
        }

        protected override void InitializeFieldDefinitions()
        {
            // If this runs before m_projectManager is set, as it would when called from a base
            // constructor, no fields are added.
            if (ProjectManager != null)
            {
                SymbologyDefinitionIDFieldWrapper symbologyDefinitionIdField = new SymbologyDefinitionIDFieldWrapper(ProjectManager);
                ChoiceFieldDefinition symbologyDefinitionField = new ChoiceFieldDefinition(this, symbologyDefinitionIdField, symbologyDefinitionIdField.Name);
                // PickOnly restricts input to the listed choices. Each choice is a
                // DictionaryEntryEx whose Key (the label) is displayed and whose Value (the ID) is
                // stored.
                symbologyDefinitionField.ChoicesDelegate = new ChoicesDelegate(GetSymbologyDefinitionChoices);
                symbologyDefinitionField.PickOnly = true;
                symbologyDefinitionField.ChoiceDisplayMember = "Key";
                symbologyDefinitionField.ChoiceValueMember = "Value";

                ScenarioIdFieldWrapper scenarioIdField = new ScenarioIdFieldWrapper(ProjectManager);
                ChoiceFieldDefinition scenarioField = new ChoiceFieldDefinition(this, scenarioIdField, scenarioIdField.Name);
                scenarioField.ChoicesDelegate = new ChoicesDelegate(GetScenarioChoices);
                scenarioField.PickOnly = true;
                scenarioField.ChoiceDisplayMember = "Key";
                scenarioField.ChoiceValueMember = "Value";

                FieldDefinitions.Add(symbologyDefinitionField);
                FieldDefinitions.Add(scenarioField);
            }
        }

        protected override object ElementAt(int aiIndex)
        {
            // Reads through m_projectManager directly and needs a current mapping project; the
            // cast requires the manager to hold ViewAssociationsElementManagerElement items.
            ViewAssociationsElementManagerElement element = (ViewAssociationsElementManagerElement)((IMappingProject)m_projectManager.CurrentProject).ViewAssociationsManager.ElementAt(aiIndex);
            return element;
        }
        #endregion

        #region Methods

        private void InitializeEvents()
        {

           // All three handlers are attached once, at construction, and DisposeEvents detaches the
           // same three.
           ViewAssociationsEventChannel.ViewAssociationsChanged += new GenericOneParameterEventHandler<List<int>>(RefreshOnViewAssociationsChanged);
   
            ViewAssociationsEventChannel.ActiveScenarioIdChanged += new GenericOneParameterEventHandler<int>(RefreshOnActiveScenarioIDChanged);
    
            ViewAssociationsEventChannel.ActiveSymbologyDefinitionIdChanged += new GenericOneParameterEventHandler<int>(RefreshOnActiveSymbologyDefinitionIdChanged);
        }

        private void DisposeEvents()
        {

         // Removing a newly created delegate works because delegates compare equal when their
         // target and method match.
         ViewAssociationsEventChannel.ViewAssociationsChanged -= new GenericOneParameterEventHandler<List<int>>(RefreshOnViewAssociationsChanged);
        
            ViewAssociationsEventChannel.ActiveScenarioIdChanged -= new GenericOneParameterEventHandler<int>(RefreshOnActiveScenarioIDChanged);
        
            ViewAssociationsEventChannel.ActiveSymbologyDefinitionIdChanged -= new GenericOneParameterEventHandler<int>(RefreshOnActiveSymbologyDefinitionIdChanged);
        }

        private IList GetScenarioChoices(IFieldDefinition fieldDefinition, int id)
        {
            // Both arguments are ignored, so every row is offered the same scenario list, in the
            // order ScenarioManager.Elements() returns it.
            ModelingElementCollection elements = ScenarioManager.Elements();
            ArrayList scenarios = new ArrayList(elements.Count);

            for (int i = 0; i < elements.Count; i++)
            {
                IModelingElement element = elements[i];                
                scenarios.Add(new DictionaryEntryEx(element.Label, element.Id));
            }

            return scenarios;
        }

        private IList GetSymbologyDefinitionChoices(IFieldDefinition fieldDefinition, int id)
        {
            // Built the same way as the scenario list, with one label-to-ID entry per symbology
            // definition, identical for every row.
            IList symbologyDefinitions = SymbologyDefinitionsManager.Elements();
            ArrayList returnItems = new ArrayList(symbologyDefinitions.Count);

            for (int i = 0; i < symbologyDefinitions.Count; i++)
            {
                SymbologyDefinition element = (SymbologyDefinition)symbologyDefinitions[i];
                returnItems.Add(new DictionaryEntryEx(element.Label, element.ID));
            }

            return returnItems;
        }

        /// <summary>
        /// The as cast yields null when no project is current or the manager is of another type.
        /// </summary>
        private Syrofen.Mapping.Support.ViewAssociationsManager ViewAssociationsManager { get { return ElementManager as Syrofen.Mapping.Support.ViewAssociationsManager; } }
        private IViewAssociationsEventChannel ViewAssociationsEventChannel { get { return m_viewAssociationsEventChannel; } }
        private IProjectManager ProjectManager { get { return m_projectManager; } }
        private IScenarioManager ScenarioManager { get { return ((IDomainProject)ProjectManager.CurrentProject).ScenarioManager; } }
        private SymbologyDefinitionsManager SymbologyDefinitionsManager { get { return ((IMappingProject)ProjectManager.CurrentProject).ElementSymbologyManagerCollection.SymbologyDefinitionsManager; } }
        #endregion
    }
}
