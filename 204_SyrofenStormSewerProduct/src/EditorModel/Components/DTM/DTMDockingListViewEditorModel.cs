/*
 * Drives a list view of the current project's DTM setting elements, with a checkbox per row read
 * from the "IsSelected" field and an editable "Label". The constructor subscribes to project open,
 * change and close events. Each handler rebuilds state in a fixed order: element manager, element
 * ids, numeric presentation manager, field and column definitions, position, then an ItemsAdded
 * notification. Checking, relabelling, adding and removing mark the project dirty. Checking and
 * removing also call the optional delegates passed to the constructor to refresh contours, show or
 * hide DTM lines, or delete them.
 */
using System;
using System.Collections;

using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;

namespace Syrofen.StormSewerProduct.EditorModel.Components.DTM
{
    public class DTMDockingListViewEditorModel : SelectableDisconnectedObjectEditorModelBase, IListViewEditorModel
    {
        /// <summary>
        /// The channel supplies project events and is also cast to IProjectManager to find the
        /// current project, so it must implement both.
        /// </summary>
        IProjectEventChannel m_projectEventChannel;
        RefreshDTMSettingContourDelegate m_refreshDelegate;
        ShowDTMLineDeleage m_showDTMLineDelegate;
        DeleteDTMDelegate m_deleteDTMDelegate;

        public DTMDockingListViewEditorModel(
            string name,
            IObjectListManager manager,
            NumericPresentationManager npm,
            IProjectEventChannel projectEventChannel, 
            RefreshDTMSettingContourDelegate refreshDelegate,
            ShowDTMLineDeleage showDTMLineDelegate,
            DeleteDTMDelegate deleteDTMDelegate)
            : base(name, manager, npm)
        {
            m_projectEventChannel = projectEventChannel;
            m_refreshDelegate = refreshDelegate;
            m_showDTMLineDelegate = showDTMLineDelegate;
            m_deleteDTMDelegate = deleteDTMDelegate;
            // Subscribes to project events once per instance; until a project opens, the element
            // manager is unset.
            InitializeEvents();
        }

        #region override
        /// <summary>
        /// Returns an empty string while no project exists, while it is closed, or while no fields
        /// are defined (which is the case whenever the element manager was null at field
        /// initialization).
        /// </summary>
        public override string GetRowLabelAt(int aindex)
        {
            if (CurrentProject == null)
            {
                return string.Empty;
            }
            if (CurrentProject != null && !CurrentProject.IsOpen)
            {
                return string.Empty;
            }
            if (FieldDefinitions.Count == 0)
            {
                return string.Empty;
            }
            IPositioningFieldDefinition labelField = (IPositioningFieldDefinition)FieldDefinitionNamed("Label");
            return (string)labelField.GetValueAt(aindex);
        }

        public bool GetCheckedAt(int aposition)
        {
            IPositioningFieldDefinition fd = (IPositioningFieldDefinition)FieldDefinitionNamed("IsSelected");
            // The unboxing cast requires the stored value to be a bool.
            return (bool)fd.GetValueAt(aposition);
        }

        public int GetIndexOfImageAt(int aposition)
        {
            DTMSettingElement element = (DTMSettingElement)ElementAt(aposition);
            string msg;
            // The error icon wins over the active icon: an active element with invalid DTM data
            // shows Error. The validation message is discarded.
            if (!element.IsTerrainModelSettingValid(out msg) || !element.IsDTMDataValid)
            {
                return (int)ListViewIconSet.Error;
            }
            if (element.IsActive)
            {
                return (int)ListViewIconSet.DefaultActive;
            }
            return (int)ListViewIconSet.Default;
        }

        /// <summary>
        /// Always returns true. The order is write, dirty, commit, then the delegates. For example,
        /// unchecking a row only calls ShowDTMLineDelegate(false, id), while checking it also calls
        /// the contour refresh first.
        /// </summary>
        public bool SetCheckedAt(int aposition, bool aboolchecked)
        {
            IPositioningFieldDefinition fd = (IPositioningFieldDefinition)FieldDefinitionNamed("IsSelected");
            object value = fd.GetValueAt(aposition);

            //quit if no change
            if (value is bool && (bool)value == aboolchecked)
            {
                return true;
            }

            fd.SetValueAt(aposition, aboolchecked);
            ((ProjectBase)CurrentProject).MakeDirty();
            Commit();

            //update DTM line when user select
            DTMSettingElement element = (DTMSettingElement)ElementAt(aposition);
            if (aboolchecked && RefreshDelegate != null)
            {
                RefreshDelegate(element);
            }
            if (ShowDTMLineDelegate != null)
            {
                ShowDTMLineDelegate(aboolchecked, element.ID);
            }
            return true;
        }

        /// <summary>
        /// Does not check whether the label actually changed. It raises a LabelChanged notice for
        /// just this row before committing, then returns true.
        /// </summary>
        public bool SetRowLabelAt(int aposition, string alabel)
        {
            IPositioningFieldDefinition fd = (IPositioningFieldDefinition)FieldDefinitionNamed("Label");
            fd.SetValueAt(aposition, alabel);

            ((ProjectBase)CurrentProject).MakeDirty();

            ArrayList aplist = new ArrayList(1);
            aplist.Add(aposition);
            OnItemsChanged(new ListViewItemsChangedEventArgs(ItemChangeType.ItemsModified, aplist, ListViewItemAttributeChangeType.LabelChanged));

            Commit();
            return true;
        }

        //triggle the project diry flag when modify the element
        public override int AddNew()
        {
            ((ProjectBase)CurrentProject).MakeDirty();
            // The project is marked dirty before the base adds the element.
            return base.AddNew();
        }
        #endregion

        /// <summary>
        /// force the image to get refreshed
        /// </summary>
        public void RefreshImageIcons()
        {
            //update all
            ArrayList modifyAList = new ArrayList(ElementManager.Count);
            // Reports every index from 0 to Count−1 as modified; with no elements the list is
            // empty.
            for (int i = 0; i < ElementManager.Count; i++)
            {
                modifyAList.Add(i);
            }
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, modifyAList));
        }

        public override bool AllowEdit
        {
            get
            {
                // The getter always returns true and the setter ignores its value; AllowRemove
                // below behaves the same way.
                return true;
            }
            set
            {
                //Do nothin'
            }
        }

        public override bool AllowRemove
        {
            get
            {
                return true;
            }
            set
            {
                //Do nothin'
            }
        }

        /// <summary>
        /// Returns the currently-selected element.  This is for use by the 
        /// properties grid, who use the editor's SelectedObject property 
        /// to maintain which element is currently being edited.
        /// </summary>
        public DTMSettingElement CurrentElement
        {
            get
            {
                // The id at the current position is used as an index into Elements(). Ids outside
                // 0..Count−1 (such as when no position is set) give null.
                int elementId = ElementIdAt(Position);
                if (ElementManager != null && elementId > -1 && elementId < Count)
                {
                    return (DTMSettingElement)((IObjectListManager)ElementManager).Elements()[elementId];
                }
                return null;
            }
        }

        public DTMSettingElementManager DTMSettingElementManager
        {
            get
            {
                return (DTMSettingElementManager)ElementManager;
            }
        }

        public bool SupportsCheckBoxes
        {
            get
            {
                return true;
            }
        }

        public bool SupportsRowLabelEditing
        {
            get
            {
                return true;
            }
        }

        private IProjectEventChannel ProjectEventChannel
        {
            get
            {
                return m_projectEventChannel;
            }
        }

        protected IProject CurrentProject
        {
            get
            {
                // The channel is cast to IProjectManager on every access.
                return ((IProjectManager)ProjectEventChannel).CurrentProject;
            }
        }

        protected RefreshDTMSettingContourDelegate RefreshDelegate
        {
            get
            {
                return m_refreshDelegate;
            }
        }

        protected ShowDTMLineDeleage ShowDTMLineDelegate
        {
            get
            {
                return m_showDTMLineDelegate;
            }
        }

        protected DeleteDTMDelegate DeleteDTMDelegate
        {
            get
            {
                return m_deleteDTMDelegate;
            }
        }

        #region Private Input initialization methods
        protected override void InitializeFieldDefinitions()
        {
            // Clearing first means a null element manager leaves no fields, which is what the
            // empty-field guard in GetRowLabelAt relies on.
            FieldDefinitions.Clear();
            if (ElementManager != null)
            {
                // The label comes from supported field 0 and the second field from index 2, so the
                // manager must list at least three fields.
                IField nameField = ElementManager.SupportedFields()[0];
                FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, nameField, nameField.Name));

                IField modelTypeField = ElementManager.SupportedFields()[2];
               FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, modelTypeField, modelTypeField.Name));
            }
        }

        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Clear();
            // Only the Label column is added, at width 30, and only if the fields exist.
            if (FieldDefinitions.Count > 0)
            {
                ColumnDefinitions.Add(new ColumnDefinition(
                    FieldDefinitionNamed("Label"),
                    30));   //Label is shown first
            }
        }

        /// <summary>
        /// A null manager gives -1, an empty one NO_POSITION, and otherwise the first row, 0.
        /// </summary>
        protected override int DefaultPosition(IDisconnectedElementManager amanager)
        {
            if (amanager != null)
            {
                if (amanager.Count != 0)
                {
                    return 0;
                }
                return NO_POSITION;
            }

            return -1;
        }

        protected override void RemoveElementIndex(int aiIndex)
        {
            ((ProjectBase)CurrentProject).MakeDirty();
            // The element is fetched before the base removes it, so the delete delegate receives
            // the element that is going away.
            DTMSettingElement element = (DTMSettingElement)ElementAt(aiIndex);

            //Delete DTM lines from map
            if (DeleteDTMDelegate != null)
            {
                DeleteDTMDelegate(element);
            }

            base.RemoveElementIndex(aiIndex);
        }
        #endregion

        #region Events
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
        #endregion

        protected void InitializeElementManager(IProject project)
        {
            // The cast requires the project to be a StormSewerProductProject. It sets the base
            // class's manager field directly.
            m_ielementmanager = ((StormSewerProductProject)project).DTMSettingElementManager;
        }

        #region Project events
        private void ProjectEventChannel_ProjectOpened(object aobject, ProjectEventArgs apea)
        {
             InitializeElementManager(apea.Project);
             InitializeElementIds();

            //attach to numeric formatting manager
            SetNumericPresentationManager(apea.Project.NumericPresentationManager);

            //init. definitions
            InitializeFieldDefinitions();
            // Columns depend on the "Label" field, so they are built after the fields.
            InitializeColumnDefinitions();

            //call this to describe that we have no editable fields.
            SetPosition(Count > 0 ? 0 : Framework.Adapting.ElementEditorModelBase.NO_POSITION, false, true);

            //tell everyone you know that items were added...
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsAdded, new ArrayList()));
        }

        /// <summary>
        /// For an open project, everything is detached first and then rebuilt against the new
        /// project. Otherwise the model is left empty with no position. Both paths end with an
        /// ItemsAdded notice carrying an empty list.
        /// </summary>
        private void ProjectEventChannel_ProjectChanged(object aobject, ProjectEventArgs apea)
        {
            if (apea.Project != null && apea.Project.IsOpen)
            {
                //set this to disconnect in case it through off any order dependancies.
                m_ielementmanager = null;
                SetNumericPresentationManager(null);

                //init. definitions
                FieldDefinitions.Clear();
                // Fields were just cleared, so this empties the columns until they are rebuilt
                // below.
                InitializeColumnDefinitions();
                InitializeElementManager(apea.Project);
                InitializeElementIds();

                SetNumericPresentationManager(apea.Project.NumericPresentationManager);

                InitializeFieldDefinitions();
                InitializeColumnDefinitions();

                //call this to describe that we have no editable fields.
                SetPosition(Count > 0 ? 0 : Framework.Adapting.ElementEditorModelBase.NO_POSITION, false, true);
            }
            else
            {
                // Ids are reinitialized after the manager is cleared so they reflect having no
                // elements.
                m_ielementmanager = null;
                InitializeElementIds();
                SetNumericPresentationManager(null);

                FieldDefinitions.Clear();
                InitializeColumnDefinitions();

                //call this to describe that we have no editable fields.
                SetPosition(Framework.Adapting.ElementEditorModelBase.NO_POSITION, false, true);
            }

            //tell everyone you know that items were added...
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsAdded, new ArrayList()));
        }

        /// <summary>
        /// Clears state the same way as an unopened project, and the following field initialization
        /// adds nothing because the manager is now null.
        /// </summary>
        private void ProjectEventChannel_ProjectClosed(object aobject, ProjectEventArgs apea)
        {
            m_ielementmanager = null;
            InitializeElementIds();
            SetNumericPresentationManager(null);

            // With a null manager this only clears the field list.
            InitializeFieldDefinitions();
            InitializeColumnDefinitions();

            //call this to describe that we have no editable fields.
            SetPosition(Framework.Adapting.ElementEditorModelBase.NO_POSITION, false, true);

            //tell everyone you know that items were added...
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsAdded, new ArrayList()));
        }
        #endregion
    }
}
