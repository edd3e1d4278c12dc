#region using directives

using System.Collections;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;

using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;

using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.Statistics;
#endregion

namespace Syrofen.StormSewerProduct.EditorModel.Components.Statistics
{
    /// <summary>
    /// Represents the statistics Docking listview
    /// </summary>
    public class StatisticsDockingListViewEditorModel : 
        Syrofen.Framework.EditorModel.SelectableDisconnectedObjectEditorModelBase, 
        IListViewEditorModel,
        ITableEditorModel
    {

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the StatisticsDockingListViewEditorModel class.
        /// </summary>
        /// <param name="name">Name of the editor model</param>
        /// <param name="manager">Manager of the statistics elements</param>
        /// <param name="npm">Numeric presentation manager</param>
        /// <param name="projectEventChannel">Channel raising the project events</param>
        public StatisticsDockingListViewEditorModel(string name,IObjectListManager manager, 
            NumericPresentationManager npm, IProjectEventChannel projectEventChannel)
            : base(name, manager, npm)
		{
            m_projectEventChannel = projectEventChannel;
            InitializeEvents();
        }

        #endregion

        #region Bbase class overrides

        /// <summary>
        /// Returns a String value which reresents the row lable for given element in listmanager
        /// </summary>
        /// <param name="aindex"> Element index </param>
        /// <returns>Element Lable</returns>
        public override string GetRowLabelAt(int aindex)
        {
            // With no project, or with a closed one, there is no element manager to read labels
            // from, so the label is empty.
            if (null == CurrentProject)
            {
                return string.Empty;
            }
            if (CurrentProject != null && !CurrentProject.IsOpen)
            {
                return string.Empty;
            }
            // Field definitions are cleared whenever the project changes or closes; this guard
            // stops the "Label" lookup from failing in that state.
            if (FieldDefinitions.Count == 0 )
            {
                return string.Empty;
            }
            IPositioningFieldDefinition fieldDef = 
                (IPositioningFieldDefinition)FieldDefinitionNamed("Label");
            return (string)fieldDef.GetValueAt(aindex);
        }

        /// <summary>
        /// Returns whether the item is checked.
        /// </summary>
        /// <param name="aposition">Current index of the element</param>
        /// <returns>Always false.</returns>
        public bool GetCheckedAt(int aposition)
        {
            return false;
        }
        
        /// <summary>
        /// Returns the image index of the item.
        /// </summary>
        /// <param name="aposition">Index of the element</param>
        /// <returns>image index of the used image list.</returns>
        public int GetIndexOfImageAt(int aposition)
        {
            return 0;
        }

        /// <summary>
        /// Sets the checked state of the item.
        /// </summary>
        /// <param name="aposition">Current index of the element</param>
        /// <param name="aboolchecked">Checked state of the element</param>
        /// <returns>Always false.</returns>
        public bool SetCheckedAt(int aposition, bool aboolchecked)
        {
            return false;
        }

        /// <summary>
        /// Sets the label of the element and commits the change.
        /// </summary>
        /// <param name="aposition">Current index of the element</param>
        /// <param name="alabel">Labele of the element</param>
        /// <returns>true if the lable handled properly otherwise false</returns>
        public bool SetRowLabelAt(int aposition, string alabel)
        {
            // Writes the label, marks the project dirty, tells the view that this one row's text
            // changed, and then commits.
            IPositioningFieldDefinition fieldDef = 
                (IPositioningFieldDefinition)FieldDefinitionNamed("Label");
            fieldDef.SetValueAt(aposition, alabel);
            ((ProjectBase)CurrentProject).MakeDirty();
            IList elements = new ArrayList(1);
            elements.Add(aposition);
            OnItemsChanged(
                new ListViewItemsChangedEventArgs(ItemChangeType.ItemsModified, 
                elements, ListViewItemAttributeChangeType.LabelChanged));
            Commit();
            return true;
        }

        /// <summary>
        /// Adds a new element to the list view
        /// </summary>
        /// <returns></returns>
        public override int AddNew()
        {
            ((ProjectBase)CurrentProject).MakeDirty();
            return base.AddNew();
        }

        #endregion

        #region IListViewEditorModel implementation

        
        /// <summary>
        /// Always true
        /// </summary>
        public override bool AllowEdit
        {
            // The setter ignores values, so edit and remove are always allowed.
            get
            { return true; }
            set { ; }
        }
        /// <summary>
        /// Always true
        /// </summary>
        public override bool AllowRemove
        {
            get
            { return true; }
            set {;}
        }
        
        /// <summary>
        /// Gets a reference to the element identified by the position specified by the 
        /// current model's Position property
        /// </summary>
        public StatisticsSingleElement CurrentElement
        {
            get
            {
                // The id from Position is checked against Count before it is used to index
                // Elements(), so an id outside that range gives null.
                int id = ElementIdAt(Position);
                if (ElementManager != null && (-1 < id) && (id < Count))
                {
                    return (StatisticsSingleElement) ((IObjectListManager)ElementManager).Elements()[id];
                }
                return null;
            }
        }

        /// <summary>
        /// Get a bool value that indicates whether the ListViewEditorModel 
        /// supports displaying check boxes in the list view.
        /// </summary>
        public bool SupportsCheckBoxes
        {
            get { return false; }
        }

        /// <summary>
        /// Returns a bool that indicates whether the 
        /// ListViewEditorModel supports editing the item labels
        /// </summary>
        public bool SupportsRowLabelEditing
        {
            get { return true; }
        }
        #endregion

        #region Domain class overrides

        /// <summary>
        /// Initializes the field definitions based on the domain-specific field list.
        /// </summary>
        protected override void InitializeFieldDefinitions()
		{
            // Clears the existing field definition if there were already initialized
            FieldDefinitions.Clear();
            // Check for the manager availability

            if (null != ElementManager)
            {
                IField field = null;
                
                // Only the first supported field is wrapped; the label column later looks it up as
                // "Label".
                field = ElementManager.SupportedFields()[0];
                FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(
                    this, field, field.Name));
            }
        }

        /// <summary>
        /// Creates the label column when field definitions are available.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Clear();
            // With no field definitions, for example when no manager is present, the list has no
            // columns.
            if (FieldDefinitions.Count > 0)
            {
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 30));
            }
        }

        /// <summary>
        /// Returns the first position when the manager holds elements.
        /// </summary>
        /// <param name="amanager">Manager of the elements</param>
        /// <returns>The default position</returns>
        protected override int DefaultPosition(IDisconnectedElementManager amanager)
        {
            // Returns NO_POSITION for an empty manager and -1 when there is no manager at all.
            if (null != amanager)
            {
                if (amanager.Count != 0)
                {
                    return 0;
                }
                return NO_POSITION;
            }
            return -1;
        }

        #endregion

        #region Events

        /// <summary>
        /// Subscriptions are tied to this channel; DisposeEvents removes the same three handlers.
        /// </summary>
        private void InitializeEvents()
        {
            ProjectEventChannel.ProjectOpened += new ProjectEventHandler(ProjectEventChannel_ProjectOpened);
            ProjectEventChannel.ProjectChanged += new ProjectEventHandler(ProjectEventChannel_ProjectChanged);
            ProjectEventChannel.ProjectClosed += new ProjectEventHandler(ProjectEventChannel_ProjectClosed);
        }

        private void DisposeEvents()
        {
            ProjectEventChannel.ProjectOpened -= new ProjectEventHandler(ProjectEventChannel_ProjectOpened);
            ProjectEventChannel.ProjectChanged -= new ProjectEventHandler(ProjectEventChannel_ProjectChanged);
            ProjectEventChannel.ProjectClosed -= new ProjectEventHandler(ProjectEventChannel_ProjectClosed);
        }

        /// <summary>
        /// Takes the statistics element manager of the given project.
        /// </summary>
        /// <param name="project">Project holding the statistics</param>
        protected void InitializeElementManager(IProject project)
        {
            // The cast assumes the project is a StormSewerProductProject.
            m_ielementmanager = ((StormSewerProductProject)project).StatisticsElementManager;
        }

        private void ProjectEventChannel_ProjectOpened(object aobject, ProjectEventArgs apea)
        {
            // The order matters: manager, then ids, then numeric formatting, then fields, then
            // columns, because each step reads what the one before it set.
            InitializeElementManager(apea.Project);
            InitializeElementIds();
            SetNumericPresentationManager(apea.Project.NumericPresentationManager);
            InitializeFieldDefinitions();
            InitializeColumnDefinitions();
            // Selects the first element, or none when the list is empty, and then resets the whole
            // view.
            SetPosition(Count > 0 ? 0 : -1, false, true);
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        private void ProjectEventChannel_ProjectChanged(object aobject, ProjectEventArgs apea)
        {
            if (apea.Project != null && apea.Project.IsOpen)
            {
                // Clears the old binding before rebinding, so no column or formatter from the
                // previous project survives.
                m_ielementmanager = null;
                SetNumericPresentationManager(null);
                FieldDefinitions.Clear();
                InitializeColumnDefinitions();
                InitializeElementManager(apea.Project);
                InitializeElementIds();
                SetNumericPresentationManager(apea.Project.NumericPresentationManager);
                InitializeFieldDefinitions();
                InitializeColumnDefinitions();
                SetPosition(Count > 0 ? 0 : -1, false, true);
            }
            else
            {
                // If the changed project is null or closed, the list is left unbound and empty.
                m_ielementmanager = null;
                InitializeElementIds();
                SetNumericPresentationManager(null);
                FieldDefinitions.Clear();
                InitializeColumnDefinitions();
                SetPosition(-1, false, true);
            }
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        private void ProjectEventChannel_ProjectClosed(object aobject, ProjectEventArgs apea)
        {
            // InitializeFieldDefinitions finds no manager here, so it leaves the field list empty
            // and no columns are made.
            m_ielementmanager = null;
            InitializeElementIds();
            SetNumericPresentationManager(null);
            InitializeFieldDefinitions();
            InitializeColumnDefinitions();
            SetPosition(-1, false, true);
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        #endregion

        #region Properties

        private IProjectEventChannel ProjectEventChannel
        {
            get { return m_projectEventChannel; }
        }

        /// <summary>
        /// Gets the project currently open.
        /// </summary>
        protected IProject CurrentProject
        {
            // Assumes that the channel object is also the IProjectManager.
            get { return ((IProjectManager)ProjectEventChannel).CurrentProject; }
        }

        #endregion

        #region Fields

        private IProjectEventChannel m_projectEventChannel;

        #endregion
    }
}
