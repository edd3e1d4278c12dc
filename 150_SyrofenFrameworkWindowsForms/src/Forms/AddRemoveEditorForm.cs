/*
 * A dialog that moves items between two list views, one bound to the model's Source list and one
 * to its Destination list. Button clicks, double-clicks and selection-edit events are each turned
 * into row indices and passed to the model's AddRangeToDestination, AddRangeToSource,
 * AddToDestination or AddToSource calls. Each ItemsChanged event recomputes both count labels. The
 * model is started in the constructor and ended on closing. When the model supports selection, the
 * dialog hides while the model's SelectElements runs, and SelectionEnded brings it back with the
 * returned indices preselected in the source list.
 */
using System;

using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	/// <summary>
	/// Dialog that moves items between a list of available items and a list of selected items.
	/// </summary>
    public class AddRemoveEditorForm : SyrofenForm
    {
        #region Constructors

        /// <summary>
        /// Creates a new AddRemoveEditorForm.
        /// </summary>
        /// <param name="formModel">The Model that drives this form.</param>
        public AddRemoveEditorForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            InitializeComponent();
            // The model is started only after the controls exist. SyrofenForm_Closing pairs this
            // call with FormModel.End.
            FormModel.Begin();
        }

        #endregion

        #region Attributes

        /// <summary>
        /// Enable the double-click add feature.  Useful when using selection.
        /// </summary>
        public void EnableDoubleClickAdd()
        {
            // The guard keeps the handlers from being subscribed twice, which would make one
            // double-click move the same selection twice.
            if (m_doubleClickAddEnabled)
            {
                return;
            }

            m_doubleClickAddEnabled = true;

            // Double-clicking the source list adds its selected rows to the destination, and
            // double-clicking the destination list moves rows back. InitializeComponent does not
            // wire this, so it stays off until this method is called.
            listViewControlSource.ListView.DoubleClick += new EventHandler(listViewControlSource_DoubleClick);
            listViewControlDestination.ListView.DoubleClick += new EventHandler(listViewControlDestination_DoubleClick);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private ListViewControl listViewControlSource;
        private Label labelAvailableItems;
        private Button buttonAdd;
        private Button buttonAddRange;
        private Label labelAdd;
        private Label labelRemove;
        private Button buttonRemoveRange;
        private Button buttonRemove;
        private Button buttonSelectFromDrawing;
        private Label labelSelectFromDrawing;
        private Button buttonOK;
        private Button buttonCancel;
        private Button buttonHelp;
        private Label labelSelectedItems;
        private ListViewControl listViewControlDestination;
        private SplitContainer splitContainerOuter;
        private SplitContainer splitContainerRight;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AddRemoveEditorForm));
            this.listViewControlSource = new ListViewControl();
            this.labelAvailableItems = new Label();
            this.buttonAdd = new Button();
            this.buttonAddRange = new Button();
            this.labelAdd = new Label();
            this.labelRemove = new Label();
            this.buttonRemoveRange = new Button();
            this.buttonRemove = new Button();
            this.buttonSelectFromDrawing = new Button();
            this.labelSelectFromDrawing = new Label();
            this.listViewControlDestination = new ListViewControl();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.buttonHelp = new Button();
            this.labelSelectedItems = new Label();
            this.splitContainerOuter = new SplitContainer();
            this.splitContainerRight = new SplitContainer();
            this.splitContainerOuter.Panel1.SuspendLayout();
            this.splitContainerOuter.Panel2.SuspendLayout();
            this.splitContainerOuter.SuspendLayout();
            this.splitContainerRight.Panel1.SuspendLayout();
            this.splitContainerRight.Panel2.SuspendLayout();
            this.splitContainerRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewControlSource
            // 
            resources.ApplyResources(this.listViewControlSource, "listViewControlSource");
            this.listViewControlSource.BackColor = SystemColors.Window;
            this.listViewControlSource.ListViewLargeImageList = null;
            this.listViewControlSource.ListViewModel = null;
            this.listViewControlSource.ListViewSmallImageList = null;
            this.listViewControlSource.Name = "listViewControlSource";
            this.listViewControlSource.OverrideDoubleClick = false;
            this.listViewControlSource.Position = -1;
            this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlSource, ((bool)(resources.GetObject("listViewControlSource.ShowHelp"))));
            this.listViewControlSource.ItemsChanged += new ItemsChangedEventHandler(this.listViewControlSource_ItemsChanged);
            this.listViewControlSource.SelectionEdited += new SelectionEditedEventHandler(this.listViewControlSource_SelectionEdited);
            this.listViewControlSource.MenuRequested += new ListViewControlMenuRequestedHandler(this.listViewControlSource_MenuRequested);
            // 
            // labelAvailableItems
            // 
            resources.ApplyResources(this.labelAvailableItems, "labelAvailableItems");
            this.labelAvailableItems.Name = "labelAvailableItems";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelAvailableItems, ((bool)(resources.GetObject("labelAvailableItems.ShowHelp"))));
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Name = "buttonAdd";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonAdd, ((bool)(resources.GetObject("buttonAdd.ShowHelp"))));
            this.buttonAdd.Click += new EventHandler(this.buttonAdd_Click);
            // 
            // buttonAddRange
            // 
            resources.ApplyResources(this.buttonAddRange, "buttonAddRange");
            this.buttonAddRange.Name = "buttonAddRange";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonAddRange, ((bool)(resources.GetObject("buttonAddRange.ShowHelp"))));
            this.buttonAddRange.Click += new EventHandler(this.buttonAddRange_Click);
            // 
            // labelAdd
            // 
            resources.ApplyResources(this.labelAdd, "labelAdd");
            this.labelAdd.Name = "labelAdd";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelAdd, ((bool)(resources.GetObject("labelAdd.ShowHelp"))));
            // 
            // labelRemove
            // 
            resources.ApplyResources(this.labelRemove, "labelRemove");
            this.labelRemove.Name = "labelRemove";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelRemove, ((bool)(resources.GetObject("labelRemove.ShowHelp"))));
            // 
            // buttonRemoveRange
            // 
            resources.ApplyResources(this.buttonRemoveRange, "buttonRemoveRange");
            this.buttonRemoveRange.Name = "buttonRemoveRange";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonRemoveRange, ((bool)(resources.GetObject("buttonRemoveRange.ShowHelp"))));
            this.buttonRemoveRange.Click += new EventHandler(this.buttonRemoveRange_Click);
            // 
            // buttonRemove
            // 
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.Name = "buttonRemove";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonRemove, ((bool)(resources.GetObject("buttonRemove.ShowHelp"))));
            this.buttonRemove.Click += new EventHandler(this.buttonRemove_Click);
            // 
            // buttonSelectFromDrawing
            // 
            resources.ApplyResources(this.buttonSelectFromDrawing, "buttonSelectFromDrawing");
            this.buttonSelectFromDrawing.Name = "buttonSelectFromDrawing";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonSelectFromDrawing, ((bool)(resources.GetObject("buttonSelectFromDrawing.ShowHelp"))));
            this.buttonSelectFromDrawing.Click += new EventHandler(this.buttonSelectFromDrawing_Click);
            // 
            // labelSelectFromDrawing
            // 
            resources.ApplyResources(this.labelSelectFromDrawing, "labelSelectFromDrawing");
            this.labelSelectFromDrawing.Name = "labelSelectFromDrawing";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelSelectFromDrawing, ((bool)(resources.GetObject("labelSelectFromDrawing.ShowHelp"))));
            // 
            // listViewControlDestination
            // 
            resources.ApplyResources(this.listViewControlDestination, "listViewControlDestination");
            this.listViewControlDestination.BackColor = SystemColors.Window;
            this.listViewControlDestination.ListViewLargeImageList = null;
            this.listViewControlDestination.ListViewModel = null;
            this.listViewControlDestination.ListViewSmallImageList = null;
            this.listViewControlDestination.Name = "listViewControlDestination";
            this.listViewControlDestination.OverrideDoubleClick = false;
            this.listViewControlDestination.Position = -1;
            this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlDestination, ((bool)(resources.GetObject("listViewControlDestination.ShowHelp"))));
            this.listViewControlDestination.ItemsChanged += new ItemsChangedEventHandler(this.listViewControlDestination_ItemsChanged);
            this.listViewControlDestination.SelectionEdited += new SelectionEditedEventHandler(this.listViewControlDestination_SelectionEdited);
            this.listViewControlDestination.MenuRequested += new ListViewControlMenuRequestedHandler(this.listViewControlDestination_MenuRequested);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            // 
            // labelSelectedItems
            // 
            resources.ApplyResources(this.labelSelectedItems, "labelSelectedItems");
            this.labelSelectedItems.Name = "labelSelectedItems";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelSelectedItems, ((bool)(resources.GetObject("labelSelectedItems.ShowHelp"))));
            // 
            // splitContainerOuter
            // 
            resources.ApplyResources(this.splitContainerOuter, "splitContainerOuter");
            this.splitContainerOuter.Name = "splitContainerOuter";
            // 
            // splitContainerOuter.Panel1
            // 
            this.splitContainerOuter.Panel1.Controls.Add(this.listViewControlSource);
            this.splitContainerOuter.Panel1.Controls.Add(this.labelAvailableItems);
            // 
            // splitContainerOuter.Panel2
            // 
            this.splitContainerOuter.Panel2.Controls.Add(this.splitContainerRight);
            // 
            // splitContainerRight
            // 
            resources.ApplyResources(this.splitContainerRight, "splitContainerRight");
            this.splitContainerRight.FixedPanel = FixedPanel.Panel1;
            this.splitContainerRight.Name = "splitContainerRight";
            // 
            // splitContainerRight.Panel1
            // 
            this.splitContainerRight.Panel1.Controls.Add(this.labelAdd);
            this.splitContainerRight.Panel1.Controls.Add(this.buttonAdd);
            this.splitContainerRight.Panel1.Controls.Add(this.labelSelectFromDrawing);
            this.splitContainerRight.Panel1.Controls.Add(this.buttonAddRange);
            this.splitContainerRight.Panel1.Controls.Add(this.labelRemove);
            this.splitContainerRight.Panel1.Controls.Add(this.buttonRemove);
            this.splitContainerRight.Panel1.Controls.Add(this.buttonRemoveRange);
            this.splitContainerRight.Panel1.Controls.Add(this.buttonSelectFromDrawing);
            // 
            // splitContainerRight.Panel2
            // 
            this.splitContainerRight.Panel2.Controls.Add(this.listViewControlDestination);
            this.splitContainerRight.Panel2.Controls.Add(this.labelSelectedItems);
            // 
            // AddRemoveEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.splitContainerOuter);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddRemoveEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Show;
            this.splitContainerOuter.Panel1.ResumeLayout(false);
            this.splitContainerOuter.Panel1.PerformLayout();
            this.splitContainerOuter.Panel2.ResumeLayout(false);
            this.splitContainerOuter.ResumeLayout(false);
            this.splitContainerRight.Panel1.ResumeLayout(false);
            this.splitContainerRight.Panel1.PerformLayout();
            this.splitContainerRight.Panel2.ResumeLayout(false);
            this.splitContainerRight.Panel2.PerformLayout();
            this.splitContainerRight.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region SyrofenForm Methods

        /// <summary>
        /// Binds the list views to the source and destination models.
        /// </summary>
        protected override void InitializeBindings()
        {
            // ListViewModel is null after InitializeComponent. UpdateHeaderLabels reads
            // ListViewModel.Count, so both models must be assigned before it runs below.
            listViewControlSource.ListViewModel = AddRemoveEditorFormModel.Source;
            listViewControlSource.BindToListViewModel();
            
            listViewControlDestination.ListViewModel = AddRemoveEditorFormModel.Destination;
            listViewControlDestination.BindToListViewModel();

            // With multi-select on, GetIndices can return several rows for a single add or remove.
            listViewControlSource.ListView.MultiSelect = true;
            listViewControlDestination.ListView.MultiSelect = true;

            UpdateHeaderLabels();

            InitializeHelpEx(buttonHelp, FormModel.HelpId);

            listViewControlSource.ListView.FullRowSelect = true;
            listViewControlDestination.ListView.FullRowSelect = true;
        }

        /// <summary>
        /// Initializes the events for this form.
        /// </summary>
        protected override void InitializeEvents()
        {
            // SelectionInteraction is used only when SupportsSelection is true. DisposeEvents
            // applies the same test, so subscribing and unsubscribing always match.
            if (AddRemoveEditorFormModel.SupportsSelection)
            {
                AddRemoveEditorFormModel.SelectionInteraction.SelectionEnded += new EventHandler(SelectionInteraction_SelectionEnded);
            }
        }

        /// <summary>
        /// Dispose of the events for this form.
        /// </summary>
        protected override void DisposeEvents()
        {
            if (AddRemoveEditorFormModel.SupportsSelection)
            {
                // Removing a new delegate instance works because delegates compare equal by target
                // and method.
                AddRemoveEditorFormModel.SelectionInteraction.SelectionEnded -= new EventHandler(SelectionInteraction_SelectionEnded);
            }
        }

        /// <summary>
        /// Initializes the visual configuration for the form.
        /// </summary>
        protected override void InitializeVisually()
        {
            // The select-from-drawing button and its label are only visible when the model
            // supports selection, so their click path is reachable only in that case.
            labelSelectFromDrawing.Visible = AddRemoveEditorFormModel.SupportsSelection;
            buttonSelectFromDrawing.Visible = AddRemoveEditorFormModel.SupportsSelection;

            // Both list views share one small image list that holds just the blank icon.
            ImageList imageList = new ImageList();
            imageList.Images.Add((Icon)(GraphicResourceManager.Current["blankicon"]));
            listViewControlDestination.ListView.SmallImageList = imageList;
            listViewControlSource.ListView.SmallImageList = imageList;
        }

        /// <summary>
        /// Intializes the text for the form.
        /// </summary>
        protected override void InitializeText()
        {
            Text = FormModel.Label;
        }

        #endregion SyrofenForm Methods

        #region Utility Methods

        /// <summary>
        /// Copies the selected indices in collection order. For example, selecting rows 0 and 2
        /// gives [0, 2], and an empty selection gives an empty array.
        /// </summary>
        private int[] GetIndices(ListView listView)
        {
            int[] aColl = new int[listView.SelectedIndices.Count];

            for (int i = 0; i < listView.SelectedIndices.Count; i++)
            {
                aColl[i] = listView.SelectedIndices[i];
            }

            return aColl;
        }

        private void UpdateHeaderLabels()
        {
            // Counts are formatted with the invariant culture and passed as the single argument to
            // the text entries. For example, 5 source items passes "5" to "AvailableItems".
            labelAvailableItems.Text = TextManager.Current["AvailableItems", new string[] { listViewControlSource.ListViewModel.Count.ToString(CultureInfo.InvariantCulture) }];
            labelSelectedItems.Text = TextManager.Current["SelectedItems", new string[] { listViewControlDestination.ListViewModel.Count.ToString(CultureInfo.InvariantCulture) }];
        }

        #endregion Utility Methods

        #region Properties

        /// <summary>
        /// Evaluates to null if FormModel is some other type. Every use dereferences it directly,
        /// so this form expects an AddRemoveEditorFormModel.
        /// </summary>
        private AddRemoveEditorFormModel AddRemoveEditorFormModel => FormModel as AddRemoveEditorFormModel;

        #endregion Properties

        #region Event Handlers

        /// <summary>
        /// Form is loading.  We should attempt to load settings.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void SyrofenForm_Load(object sender, System.EventArgs e)
        {
            // Saved settings are loaded before the base load handler runs.
            LoadFormSettings();
            base.SyrofenForm_Load(sender, e);
        }

        #region listViewControlSource

        private void AddSelectedItems()
        {
            // Adding means handing the source view's selected row indices to the model, which
            // performs the move.
            AddRemoveEditorFormModel.AddRangeToDestination(GetIndices(listViewControlSource.ListView));
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            AddSelectedItems();
        }

        void listViewControlSource_DoubleClick(object sender, EventArgs e)
        {
            AddSelectedItems();
        }

        private void buttonAddRange_Click(object sender, EventArgs e)
        {
            // Builds every index from 0 to Count-1, so all items move at once. For example, a
            // Count of 3 gives [0, 1, 2].
            int[] indices = new int[listViewControlSource.ListViewModel.Count];
            for (int i = 0; i < listViewControlSource.ListViewModel.Count; i++)
            {
                indices[i] = i;
            }

            AddRemoveEditorFormModel.AddRangeToDestination(indices);
        }

        #endregion listViewControlSource

        #region listViewControlDestination

        private void RemoveSelectedItems()
        {
            // Removing is the reverse move: the destination view's selected rows go back to the
            // source.
            AddRemoveEditorFormModel.AddRangeToSource(GetIndices(listViewControlDestination.ListView));
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            RemoveSelectedItems();
        }

        void listViewControlDestination_DoubleClick(object sender, EventArgs e)
        {
            RemoveSelectedItems();
        }

        private void buttonRemoveRange_Click(object sender, EventArgs e)
        {
            // Same as add-range but in the opposite direction. A destination Count of 2 sends [0,
            // 1] back to the source.
            int[] indices = new int[listViewControlDestination.ListViewModel.Count];
            for (int i = 0; i < listViewControlDestination.ListViewModel.Count; i++)
            {
                indices[i] = i;
            }

            AddRemoveEditorFormModel.AddRangeToSource(indices);
        }

        #endregion listViewControlDestination

        private void buttonSelectFromDrawing_Click(object sender, EventArgs e)
        {
            // The owner window is re-enabled so the user can pick elements in it, and the dialog
            // hides. The model's SelectElements then runs, and SelectionInteraction_SelectionEnded
            // restores the dialog.
            FormLibrary.EnableOwnerWindow(AddRemoveEditorFormModel.OwnerWindow);
            Hide();

            AddRemoveEditorFormModel.SelectElements();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // DialogResult is set before the model's Ok and Close run, so the caller sees OK.
            DialogResult = DialogResult.OK;
            FormModel.Ok();

            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // The cancel path mirrors OK: it sets the result, notifies the model, then closes.
            DialogResult = DialogResult.Cancel;
            FormModel.Cancel();

            Close();
        }

        #endregion Event Handlers

        #region listViewControl Context Menus

        private void listViewControlSource_MenuRequested(object aobject, ListViewControlMenuEventArgs e)
        {
            // Clearing the items means no context-menu entries are offered on either list.
            e.ContextMenu.MenuItems.Clear();
        }
        
        private void listViewControlSource_SelectionEdited(object aobject, SelectionEditedEventArgs e)
        {
            // An edit on a single source row moves just the item at e.Position to the destination.
            AddRemoveEditorFormModel.AddToDestination(e.Position);
        }

        private void listViewControlDestination_MenuRequested(object aobject, ListViewControlMenuEventArgs e)
        {
            e.ContextMenu.MenuItems.Clear();
        }

        private void listViewControlDestination_SelectionEdited(object aobject, SelectionEditedEventArgs e)
        {
            // An edit on a destination row moves that item back to the source.
            AddRemoveEditorFormModel.AddToSource(e.Position);
        }

        #endregion listViewControl Context Menus

        #region Events

        private void listViewControlSource_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            // Any item change in either list recomputes both labels, since a move changes both
            // counts.
            UpdateHeaderLabels();
        }

        private void listViewControlDestination_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            UpdateHeaderLabels();
        }

        private void SelectionInteraction_SelectionEnded(object sender, EventArgs e)
        {
            // Reverses buttonSelectFromDrawing_Click by disabling the owner window again and
            // showing the dialog.
            FormLibrary.DisableOwnerWindow(AddRemoveEditorFormModel.OwnerWindow);
            Show();

            // The current selection is cleared first, so only the returned indices end up
            // selected. A null result leaves the source list with nothing selected, and an array
            // such as [1, 4] selects source rows 1 and 4.
            int[] selectedElements = AddRemoveEditorFormModel.GetSelectedIndices();
            listViewControlSource.ListView.SelectedItems.Clear();

            // Only select elements if there are selected elements
            if (selectedElements != null)
            {
                for (int i = 0; i < selectedElements.Length; i++)
                {
                    listViewControlSource.ListView.Items[selectedElements[i]].Selected = true;
                }
            }
        }

        #endregion Events

        #region Form Closing

        /// <summary>
        /// Form Closing.  We should attempt to save form settings.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
            // The order is: end the model, run the base closing handler, save settings, then
            // re-enable the owner window. The last step leaves the owner usable however the dialog
            // closes.
            FormModel.End();

            base.SyrofenForm_Closing(sender, e);
            SaveFormSettings();

            FormLibrary.EnableOwnerWindow(AddRemoveEditorFormModel.OwnerWindow);
        }
        
        #endregion

        #region Attributes

        /// <summary>
        /// Set once by EnableDoubleClickAdd, and never cleared in this form.
        /// </summary>
        private bool m_doubleClickAddEnabled;

        #endregion Attributes

    }
}
