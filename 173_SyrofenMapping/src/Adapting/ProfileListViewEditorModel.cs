/*
 * Adapts the profile editor model to a list view. It has one read-only label column, reads row
 * labels from the manager's Label field and picks a row icon from the ProfileReportPath flag. Its
 * change events tell the view which rows to redraw. Checkboxes, row and column reordering and
 * resizing are reported unsupported, while label editing and sorting are supported. AddProfile,
 * DeleteProfile and UpdateProfile are hooks that the attribute-aware subclass overrides; here only
 * AddProfile does work, by adding a new element.
 */
using System;
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Mapping.Support;


namespace Syrofen.Mapping.Adapting
{
    public class ProfileListViewEditorModel : ProfileElementEditorModel, IListViewEditorModel
    {
        #region Constructors

        public ProfileListViewEditorModel(FieldDelegate fielddelegate, IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, IProjectEventChannel projecteventchannel, IApplicationModel applicationModel, IFeatureManager afeaturemanager)
            : base(fielddelegate, amanager, anpm, achannel, aundomanager, projecteventchannel, applicationModel)
        {
            // The feature manager is only stored here and exposed through FeatureManager.
            m_featureManager = afeaturemanager;
            // Column definitions are built after the base constructor, which has already run this
            // class's InitializeFieldDefinitions override.
            InitializeColumnDefinitions();
        }

        #endregion Constructors

        #region Properties

        public IFeatureManager FeatureManager
        {
            get { return m_featureManager; }
        }

        #endregion Properties

        #region Public Members
        #region Member Variables
        private IFeatureManager m_featureManager;
        #endregion Member Variables

        #region Methods - Public
        public void RefreshPosition()
        {
            RefreshPosition(Position);
        }

        public void RefreshPosition(int position)
        {
            // Fire a changed event so the view will we updated
            if (position > -1)
            {
                // The reset carries only the given position; for example, RefreshPosition(3) sends
                // the list [3].
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList(new int[] { position })));
            }
            else
            {
                // With no valid position (-1 or less) the reset is still raised, carrying an empty
                // position list.
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList(new int[] { })));
            }
        }

        #region IListViewEditorModel Implementation
        #region Methods
        public bool GetCheckedAt(int aposition)
        {
            return false;
        }

        public int GetIndexOfImageAt(int aposition)
        {
            // Image index 1 marks a profile flagged as ProfileReportPath and 0 marks any other;
            // SetProfileReportPath raises the image-changed notice that makes the view read this
            // again.
            return IsProfileReportPath(ElementIdAt(aposition)) ? 1 : 0;
        }

        public bool SetRowLabelAt(int aposition, string alabel)
        {
            // An empty label is rejected with false; a null label is not rejected and is written
            // through.
            if (alabel != null && alabel.Length < 1)
                return false;

            // Writes through the Label field definition, commits, then raises a label-changed
            // notice for that row; the cast throws if the definition is not a positioning one.
            IPositioningFieldDefinition fielddefinition = (IPositioningFieldDefinition)FieldDefinitionNamed("Label");
            fielddefinition.SetValueAt(aposition, alabel);
            Commit();
            OnItemsChanged(new ListViewItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList(new int[] { aposition }), ListViewItemAttributeChangeType.LabelChanged));
            return true;
        }
        #endregion Methods

        #region Properties
        public bool SupportsRowLabelEditing
        {
            get { return true; }
        }

        public bool SetCheckedAt(int aposition, bool aboolchecked)
        {
            return false;
        }

        public bool SupportsCheckBoxes
        {
            get
            {
                return false;
            }
        }

        public bool SupportsRowReordering
        {
            get
            {
                return false;
            }
        }

        public bool SupportsColumnReordering
        {
            get
            {
                return false;
            }
        }

        public String GetRowLabelAt(int aindex)
        {
            IField field = Manager.ModelingElementField("Label");
            // The label is read straight from the manager by element id, not through the field
            // definitions.
            return (String)field.GetValue(this.ElementIdAt(aindex));
        }

        public bool SupportsSorting
        {
            get
            {
                return true;
            }
        }

        #region Column Properties
        public System.Collections.IList ColumnDefinitions
        {
            get { return columndefinitions; }
        }
        #endregion Column Properties
        #endregion Properties
        #endregion IListViewEditorModel Implementation
        #endregion Methods - Public

        #endregion Public Members

        #region Private Members


        #region Methods
        /// <summary>
        /// Replaces the base definitions: here Label is read-only as well, and selection-set ids
        /// are edited through a SelectionSetElementCollectionEditorModel instead of the profile
        /// collection model.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            if (Initialized)
            {
                FieldDefinitions.Add(new DomainFieldDefinition(this, ProfileFieldDelegate, "Label"));
                ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
                FieldDefinitions.Add(new DomainFieldDefinition(this, ProfileFieldDelegate, "ElementID"));
                ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

                IDomainFieldDefinition fielddefinition = new DomainFieldDefinition(this, ProfileFieldDelegate, "Notes");
                fielddefinition.ExtraEditCommands.Add(new CommandItem("Notes", new SimpleCommand(new CommandDelegate(EditNotes))));
                FieldDefinitions.Add(fielddefinition);

                SelectionSetHmIDCollectionDomainFieldDefinition selectionsetfielddefinition = new SelectionSetHmIDCollectionDomainFieldDefinition("SelectionSetElementCollectionEditorModel", typeof(SelectionSetElementCollectionEditorModel), this, this.NumericPresentationManager, ProfileFieldDelegate, "SelectionSetElementIDs");
                FieldDefinitions.Add(selectionsetfielddefinition);
            }
        }

        private void InitializeColumnDefinitions()
        {
            ProfileListViewEditorModelLabelFieldDefinition fielddefinition = new ProfileListViewEditorModelLabelFieldDefinition(this);
            // The single column shows the profile label, with width 25.
            ColumnDefinitions.Add(new ColumnDefinition(fielddefinition, 25));
        }

        #region ITableEditorModel
        public bool SupportsColumnWidthResizing
        {
            get { return false; }
        }
        public bool SupportsColumnLabelEditing
        {
            get { return false; }
        }
        public bool SupportsRowHeightResizing
        {
            get { return false; }
        }
        #endregion ITableEditorModel

        public int PositionForElementID(int elementID)
        {
            // Gives the row index of an element id within this model's id list.
            return ElementIds.IndexOf(elementID);
        }

        public virtual int AddProfile()
        {
            // The position from the base AddNew is returned unchanged; the attribute subclass uses
            // it to find the new profile.
            int position = AddNew();

            return position;
        }

        /// <summary>
        /// No-op hook; the attribute model overrides it to clean up after a removal.
        /// </summary>
        public virtual void DeleteProfile(int selectedIndex)
        {
        }

        /// <summary>
        /// No-op hook; the attribute model overrides it to refresh the current profile's attribute
        /// data.
        /// </summary>
        public virtual void UpdateProfile()
        {
        }
        #endregion

        #region Members
        /// <summary>
        /// Initialized inline so it already exists when the constructor calls
        /// InitializeColumnDefinitions, and filled only there.
        /// </summary>
        System.Collections.IList columndefinitions = new System.Collections.ArrayList();
        #endregion Methods
        #endregion Private Members
    }
}
