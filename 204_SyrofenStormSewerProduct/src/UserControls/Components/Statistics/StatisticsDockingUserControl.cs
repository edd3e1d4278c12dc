/*
 * Docking panel that lists statistics definitions in a list view bound to the docking model's
 * StatisticsListViewModel, with a toolbar and context menu acting on the current row. Position
 * changes in the list drive which toolbar buttons are enabled, and opening or changing a project
 * rebinds the list to the model. New and Edit open the single-element editor form without blocking
 * after disabling the owner window. The Statistics button and the popup item run RunStatistics,
 * which checks for simulation results and a usable selection, builds a StatsSelection and shows
 * the result form modally behind a progress animation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using static Syrofen.Framework.Windows.Forms.Support.HtmlHelp;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.Statistics;
using Syrofen.StormSewerProduct.Application.Components.Statistics;
using Syrofen.StormSewerProduct.Application.DockingManagers;
using Syrofen.StormSewerProduct.Forms.Components.Statistics;


namespace Syrofen.StormSewerProduct.UserControls.Components.Statistics
{
    public partial class StatisticsDockingUserControl
        : SyrofenDockingUserControl
    {
        /// <summary>
        /// Created anew on every edit or run; RunStatistics reads the element to compute from its
        /// CurrentElement.
        /// </summary>
        private StatisticsSingleElementEditorFormModel m_formModelStatisticsElement;
        /// <summary>
        /// Holds the editor form from the latest EditStatistics call; each call replaces it without
        /// touching the previous form.
        /// </summary>
        private StatisticsSingleElementEditorForm m_formStatisticsElement;

        //Constructor
        public StatisticsDockingUserControl()
        {
            InitializeComponent();
        }

        //Properties
        private StatisticsDockingUserControlModel StatisticsDockingUserControlModel
        {
            get
            {
                // Hard cast of the base model: a model of any other type throws
                // InvalidCastException on first use.
                return (StatisticsDockingUserControlModel)this.DockingUserControlModel;
            }
        }

        private StatisticsSingleElementEditorFormModel StatisticsSingleElementEditorFormModel
        {
            get { return m_formModelStatisticsElement; }
            set { m_formModelStatisticsElement = value; }
        }

        private StatisticsSingleElementEditorForm StatisticsSingleElementEditorForm
        {
            get { return m_formStatisticsElement; }
            set { m_formStatisticsElement = value; }
        }

        //Initializing
        protected override void InitializeBindings()
        {
            // Registers help topic "60050", the same topic the Help button opens.
            InitializeHelpEx(this, "60050");
            listViewControlStatistics.ListViewModel = StatisticsDockingUserControlModel.StatisticsListViewModel;
            listViewControlStatistics.BindToListViewModel();
            // MultiSelect lets Delete remove several rows at once, while Rename acts only when
            // exactly one row is selected.
            listViewControlStatistics.ListView.MultiSelect = true;
        }

        protected override void InitializeVisually()
        {
            // The order of Add calls fixes the indices used below: new 0, delete 1, rename 2, edit
            // 3, stats 4, help 5; reordering one side without the other shows wrong icons.
            ImageList toolbarImages = new ImageList();
            toolbarImages.Images.Add((Icon)GraphicResourceManager.Current["new"]);
            toolbarImages.Images.Add((Icon)GraphicResourceManager.Current["delete"]);
            toolbarImages.Images.Add((Icon)GraphicResourceManager.Current["rename"]);
            toolbarImages.Images.Add((Icon)GraphicResourceManager.Current["edit"]);
            toolbarImages.Images.Add((Icon)GraphicResourceManager.Current["stats"]);
            toolbarImages.Images.Add((Icon)GraphicResourceManager.Current["help"]);
            toolStripStatistics.ImageList = toolbarImages;
            toolStripButtonNew.ImageIndex = 0;
            toolStripButtonDelete.ImageIndex = 1;
            toolStripButtonRename.ImageIndex = 2;
            toolStripButtonEdit.ImageIndex = 3;
            toolStripButtonStatistics.ImageIndex = 4;
            toolStripButtonHelp.ImageIndex = 5;

            // One image at index 0, so every row of the list uses the stats icon.
            ImageList smallImageList = new ImageList();
            smallImageList.Images.Add((Icon)GraphicResourceManager.Current["stats"]);
            listViewControlStatistics.ListView.SmallImageList = smallImageList;
        }

        protected override void InitializeText()
        {
            this.toolStripButtonNew.ToolTipText = TextManager.Current["toolTipNew"];
            this.toolStripButtonDelete.ToolTipText = TextManager.Current["toolTipDelete"];
            this.toolStripButtonRename.ToolTipText = TextManager.Current["toolTipRename"];
            this.toolStripButtonEdit.ToolTipText = TextManager.Current["tooltipEdit"];
            this.toolStripButtonStatistics.ToolTipText = TextManager.Current["toolTipStatistics"];
            this.toolStripButtonHelp.ToolTipText = TextManager.Current["toolTipHelp"];
        }
        
        
        //This method updates the toolbar buttons state according to rows!!
        private void UpdateToolbarState()
        {
            // Position -1 means no current row; then the four row-dependent buttons are disabled,
            // while New and Help are left as they are.
            if (listViewControlStatistics.ListViewModel.Position > -1)
            {
                toolStripButtonDelete.Enabled = true;
                toolStripButtonRename.Enabled = true;
                toolStripButtonEdit.Enabled = true;
                toolStripButtonStatistics.Enabled = true;
            }
            else
            {
                toolStripButtonDelete.Enabled = false;
                toolStripButtonRename.Enabled = false;
                toolStripButtonEdit.Enabled = false;
                toolStripButtonStatistics.Enabled = false;
            }
        }
        
        //List View Selection Edit
        private void listViewControlStatistics_SelectionEdited(object aobject, SelectionEditedEventArgs e)
        {
            // Editing a selection in the list opens the same editor as the Edit button.
            this.EditStatistics(aobject, e);
        }

        private void listViewControlStatistics_MenuRequested(object aobject, ListViewControlMenuEventArgs e)
        {
            // Both items are inserted at index 0, so the separator ends up second: a menu [A, B]
            // becomes [View statistics, -, A, B].
            e.ContextMenu.MenuItems.Add(0, new MenuItem("-"));
            e.ContextMenu.MenuItems.Add(0, new MenuItem(TextManager.Current["menuitemViewStatistics"], new EventHandler(ViewStatistics_clicked)));
            // Renames whatever item is last after the inserts; in the example above that is B, and
            // if the menu had no items before, it is the separator just added.
            e.ContextMenu.MenuItems[e.ContextMenu.MenuItems.Count - 1].Text = TextManager.Current["frameworkWinFormsEdit"];
        }

        private void listViewControlStatistics_PositionChanged(object aobject, PositionEventArgs apea)
        {
            // Enables row actions only with a current row in a non-empty list; e.g. Position -1
            // with a project open leaves just New and Help enabled.
            SetToolbar(this.StatisticsDockingUserControlModel.HasCurrentProject(), apea.Position > -1 && StatisticsDockingUserControlModel.StatisticsListViewModel.Count > 0);
            this.NotifyActiveSelectionChanged();
        }

        //Project Events
        protected override void HandleProjectEventChannel_ProjectOpened(object sender, Framework.Application.ProjectEventArgs e)
        {
            // Unbinding before binding again makes the list pick up the newly opened project's
            // data before the base handler runs.
            listViewControlStatistics.UnbindToListViewModel();
            listViewControlStatistics.BindToListViewModel();
            base.HandleProjectEventChannel_ProjectOpened(sender, e);
        }

        protected override void HandleProjectEventChannel_ProjectChanged(object sender, Framework.Application.ProjectEventArgs e)
        {
            // Rebinds only when there is an open project; a null or closed project skips straight
            // to the base handler.
            if (e.Project != null && e.Project.IsOpen)
            {
                listViewControlStatistics.UnbindToListViewModel();
                listViewControlStatistics.BindToListViewModel();
            }
            base.HandleProjectEventChannel_ProjectChanged(sender, e);
        }

        protected override void HandleProjectEventChannel_ProjectClosed(object sender, Framework.Application.ProjectEventArgs e)
        {
            //Do Nothing
            base.HandleProjectEventChannel_ProjectClosed(sender, e);
        }

        //ToolBar Clicked
        private void toolStripStatistics_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The Tag strings set in the designer select the action; separators carry no Tag, so
            // the null value falls to the default case.
            string value = (string)e.ClickedItem.Tag;

            switch (value)
            {
                case "New":
                    // A new row is added first, so the editor that opens next has something to
                    // edit.
                    StatisticsDockingUserControlModel.StatisticsListViewModel.AddNew();
                    EditStatistics();
                    break;

                case "Delete":
                    // Pending edits in the list model are committed before the selected rows are
                    // removed.
                    listViewControlStatistics.ListViewModel.Commit();
                    listViewControlStatistics.DeleteSelectedItems();
                    break;

                case "Rename":
                    if (listViewControlStatistics.ListView.SelectedItems.Count == 1)
                    {
                        // Starts an in-place edit of the row label.
                        listViewControlStatistics.ListView.SelectedItems[0].BeginEdit();
                    }
                    break;

                case "Edit":
                    EditStatistics();
                    break;

                case "Statistics":
                    RunStatistics();
                    break;

                case "Help":
                    // Opens the same topic registered in InitializeBindings.
                    base.HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, "60050");
                    break;
                default:
                    break;
            }
        }

        //Statistics Popup menu
        private void ViewStatistics_clicked(object sender, EventArgs args)
        {
            // The context menu item shares the toolbar's statistics path.
            RunStatistics();
        }

        //Methods
        private void EditStatistics()
        {
            // Lets toolbar actions reuse the handler signature used for SelectionEdited.
            this.EditStatistics(this, EventArgs.Empty);
        }

        private void EditStatistics(object ob, EventArgs e)
        {
            this.StatisticsSingleElementEditorFormModel = StatisticsDockingUserControlModel.NewStatisticsSingleElementEditorFormModel();

            // The form is shown without blocking, so this method returns while the editor is still
            // open.
            this.StatisticsSingleElementEditorForm = new StatisticsSingleElementEditorForm(this.StatisticsSingleElementEditorFormModel);

            // The owner window is disabled before the editor is shown over it, centered on screen.
            FormLibrary.DisableOwnerWindow(StatisticsDockingUserControlModel.OwnerWindow);

            FormLibrary.Show(this.StatisticsSingleElementEditorForm, StatisticsDockingUserControlModel.OwnerWindow,
                FormStartPosition.CenterScreen);
        }

        private void RunStatistics()
        {
            // A fresh editor form model supplies the current element's settings without opening
            // the editor.
            StatisticsSingleElementEditorFormModel = StatisticsDockingUserControlModel.NewStatisticsSingleElementEditorFormModel();

            StatisticsSingleElement selectedElement = StatisticsSingleElementEditorFormModel.CurrentElement;

            // Results come from the numerical engine registered under "IxsalioProductEngine".
            IResultDataConnection resultDataConnection = StatisticsSingleElementEditorFormModel.DomainDataSet.NumericalEngine("IxsalioProductEngine").ResultDataConnection;

            int activeScenarioID = StatisticsSingleElementEditorFormModel.DomainDataSet.ScenarioManager.ActiveScenarioID;

            //If no simulation results available, return.
            if (!resultDataConnection.HasResults(activeScenarioID))
            {
                MessageBoxLibrary.ShowInfo(this.ParentForm, TextManager.Current["NoSimulationResultsToRunStatistics"], this.DockingUserControlModel.ApplicationDescription.Label);
                return;
            }

            StatsSelection statisticsSelection = new StatsSelection();

            statisticsSelection.ID = selectedElement.ID;

            statisticsSelection.ObjectType = (ObjectCategoryEnum)selectedElement.ObjectType;
            // ID 0 means no element is chosen; only the System category may run without one.
            if (statisticsSelection.ObjectType != ObjectCategoryEnum.System && statisticsSelection.ID == 0)
            {
                MessageBoxLibrary.ShowInfo(this.ParentForm, TextManager.Current["StatisticsElementNoSelected"], this.DockingUserControlModel.ApplicationDescription.Label);
                return;
            }

            statisticsSelection.VariableType = selectedElement.VariableType;

            statisticsSelection.MinEventDelta = selectedElement.SeperationTime;
            // -1 marks a missing minimum event value; minimum volume uses the same marker below.
            if (selectedElement.HasMinEventValue)
            {
                statisticsSelection.MinEventValue = selectedElement.MinEventValue;
            }
            else
            {
                statisticsSelection.MinEventValue = -1;
            }

            if (selectedElement.HasMinEventVolume)
            {
                statisticsSelection.MinEventVolume = selectedElement.MinEventVolume;
            }
            else
            {
                statisticsSelection.MinEventVolume = -1;
            }

            statisticsSelection.TimePeriod = (EventTimePeriodEnum)selectedElement.TimePeriod;

            // A negative separation time is rejected only for event-dependent periods; e.g. -5
            // with another period type passes through unchanged.
            if (statisticsSelection.TimePeriod == EventTimePeriodEnum.EventDependent && statisticsSelection.MinEventDelta < 0)
            {
                MessageBoxLibrary.ShowInfo(this.ParentForm, TextManager.Current["StatisticsSeparationTimeNegative"], this.DockingUserControlModel.ApplicationDescription.Label);
                return;
            }

            statisticsSelection.StatsType = (StatisticMethodEnum)selectedElement.StatsType;

            // The current row's label is passed along with the selection to build the result form
            // model.
            StatisticsSingleElementResultFormModel formModelResult = StatisticsSingleElementEditorFormModel.
                NewStatisticsSingleElementResultFormModel(statisticsSelection,
                (this.listViewControlStatistics.ListViewModel).GetRowLabelAt(listViewControlStatistics.ListViewModel.Position));

            StatisticsSingleElementResultForm resultForm = new StatisticsSingleElementResultForm(formModelResult);

            // The animation starts before the dialog and is stopped by the Load handler attached
            // next, which runs when ShowDialog first displays the form.
            AnimationFormManager.Current.StartAnimation(TextManager.Current["ComputingStatistics"], resultForm);

            resultForm.Load += new EventHandler(StatisticsResultForm_Load);

            // Modal: RunStatistics does not return until the result form is closed.
            FormLibrary.ShowDialog(resultForm, this.ParentForm, true);
        }

        private void StatisticsResultForm_Load(object sender, EventArgs e)
        {
            AnimationFormManager.Current.StopAnimation();
        }

        private void SetToolbar(bool projectOpened, bool enabled)
        {
            // Every item, separators included, first gets the same state.
            for (int i = 0; i < toolStripStatistics.Items.Count; i++)
            {
                toolStripStatistics.Items[i].Enabled = enabled;
            }

            // With a project open, New and Help stay usable even when there is no current row;
            // e.g. enabled false with a project open leaves only those two active.
            if (projectOpened)
            {
                toolStripButtonNew.Enabled = true;
                toolStripButtonHelp.Enabled = true;
            }
        }

    }
}
