/*
 * Adds a track-changes check box to the host's Review ribbon tab and keeps its checked state in
 * line with the project's change-logging option. The initialize command hooks the Review tab's
 * Activated event and the system-variable-changed event. The first activation adds the check box
 * and then refreshes it. A workspace change clears both static flags and hooks the tab again, so
 * the rebuilt ribbon gets the box. Clicking the box sends a product-prefixed TrackChanges command
 * to the active drawing instead of toggling any state itself.
 */
using System;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Windows;
using Syrofen.Arx.Managed.Loader.Properties;
using Syrofen.Arx.Managed.Loader.Support;

namespace Syrofen.Arx.Managed.Loader.Application
{
    public class TrackChangesButton
    {
        /// <summary>
        /// Static, so every instance shares them: the first flag means the tab's Activated handler
        /// is attached, the second means the check box has been added.
        /// </summary>
        private static bool m_isButtonInitialized = false;
        private static bool m_isTabInitialized = false;

        /// <summary>
        /// These aliases are not used alone; the properties at the end prefix them with the product
        /// name.
        /// </summary>
        private const string TRACKCHANGES_PANEL_ALIAS = "_RIBBON_PANELS_REVIEW_REVIEW";
        private const string REVIEW_TAB_ALIAS = "_RIBBON_TABS_REVIEW";
        private const string VIEWTRACKEDCHANGES_RIBBONMENUMACRO_ELEMENTID = "xm_ViewTrackedChanges";
        /// <summary>
        /// The check box gets this Id so that RefreshTrackChanges can find it again in the panel.
        /// </summary>
        private const string TRACKCHANGES_CHECKBOX_ID = "SYROFEN_TRACKCHANGES_CHECKBOX_ID";

        [CommandMethod("STMCInitializeTrackChangesButton")]
        public void InitializeTrackChangesButton()
        {
            // Once the tab handler is attached, repeated calls of the command do nothing.
            if (m_isButtonInitialized)
                return;

            RegisterEventToInitializeButton();
            // A workspace switch rebuilds the ribbon, so this event lets the button be set up
            // again on the new tab.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.SystemVariableChanged += Application_SystemVariableChanged;
        }
        [CommandMethod("STMCRefreshTrackChanges")]
        public void RefreshTrackChanges()
        {
            // Until the first tab activation has added the check box, there is nothing to refresh.
            if (!m_isButtonInitialized)
                return;

            if (!m_isTabInitialized)
                return;

            RibbonPanel panel = AutoCADRibbonLibrary.FindPanelFromAlias(TrackChangesPanelAlias);

            if (null == panel)
                return;

            RibbonCheckBox checkbox = AutoCADRibbonLibrary.FindRibbonItemInPanel(panel, typeof(RibbonCheckBox), TRACKCHANGES_CHECKBOX_ID) as RibbonCheckBox;

            if (null == checkbox)
                return;

            ISyrofenDomainProjectOptionsManager domainProjectOptionsManager = new SyrofenDomainProjectOptionsManagerClass();

            // The box shows the stored option, so after TrackChanges runs, this command must be
            // called again for the box to follow the new value.
            checkbox.IsChecked = domainProjectOptionsManager.GetChangeLoggingEnabled();
          }
        private void RegisterEventToInitializeButton()
        {
            RibbonTab tab = AutoCADRibbonLibrary.FindTabFromAlias(ReviewTabAlias);

            // If the tab is missing, the flag stays false, so a later call can try again.
            if (null == tab)
                return;

            // The check box is added lazily, when the tab is first shown, not now.
            tab.Activated += RibbonTab_Activated;

            m_isButtonInitialized = true;
        }
        private void AddTrackChangesButtonToTab()
        {
            RibbonPanel panel = AutoCADRibbonLibrary.FindPanelFromAlias(TrackChangesPanelAlias);

            if (null == panel)
                return;

            // If no row panel is created, the method returns without adding anything, yet the
            // caller still marks the tab initialized, so there is no retry until a workspace
            // change.
            RibbonRowPanel rowPanel = AutoCADRibbonLibrary.AddNewRowPanelBeforePanelBreak(panel);

            if (null == rowPanel)
                return;

            RibbonCheckBox checkBox = GetNewTrackChangesCheckButton();

            rowPanel.Items.Add(checkBox);
        }

        private RibbonCheckBox GetNewTrackChangesCheckButton()
        {
            RibbonCheckBox checkButton = new RibbonCheckBox();

            checkButton.Name = Resources.TrackChangesButtonLabel;
            checkButton.Text = Resources.TrackChangesButtonLabel;
            checkButton.ToolTip = GetToolTip(Resources.TrackChangesButtonLabel, Resources.TrackChangesButtonTooltip);
            checkButton.ShowText = true;
            checkButton.ShowImage = false;

            checkButton.Size = RibbonItemSize.Large;
            // The handler only issues a command; the checked state is set later by
            // RefreshTrackChanges.
            checkButton.CommandHandler = new RibbonCommandHandler();
            checkButton.Id = TRACKCHANGES_CHECKBOX_ID;

            return checkButton;
        }

        private RibbonToolTip GetToolTip(string toolTipTitle, string toolTipDescription)
        {
            RibbonToolTip toolTip = new RibbonToolTip();

            toolTip.Title = toolTipTitle;
            toolTip.Content = toolTipDescription;

            return toolTip;
        }
        public class RibbonCommandHandler : System.Windows.Input.ICommand
        {
            private readonly string TRACKCHANGES_COMMAND_MACRO = "TrackChanges"; 

            public event EventHandler CanExecuteChanged;

            public RibbonCommandHandler()
            {
                
            }
            public bool CanExecute(object parameter)
            {
                // Always enabled; CanExecuteChanged is never raised.
                return true;
            }

            public void Execute(object parameter)
            {
                // With no drawing open there is no document to send the command to.
                if (Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument == null)
                {
                    return;
                }
                // The trailing space ends the command, like pressing Enter. The flags mean: don't
                // activate the document, don't wrap up an inactive one, and echo the command.
                Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.SendStringToExecute(GetProductCommand(TRACKCHANGES_COMMAND_MACRO + " "), false, false, true); 
            }
            private string GetProductCommand(string cmd)
            {
                string productName = string.Empty;

                productName = ACADLibrary.GetProductShortName().ToLower();

                // With a short product name "Xyz", the result is "_xyzTrackChanges "; the leading
                // underscore selects the global, untranslated command name.
                return "_" + productName + cmd;
            }
        }

        #region Event Handling
        private void Application_SystemVariableChanged(object sender, Autodesk.AutoCAD.ApplicationServices.SystemVariableChangedEventArgs e)
        {
            // WSCURRENT holds the current workspace; the names are compared case-insensitively.
            if (e.Name.ToLower() == "wscurrent")
            {
                // Both flags are cleared so the new ribbon goes through tab registration and
                // button creation again.
                m_isButtonInitialized = false;
                m_isTabInitialized = false;

                RegisterEventToInitializeButton();
            }
        }
        private void RibbonTab_Activated(object sender, EventArgs e)
        {
            // Later activations of the tab must not add a second check box.
            if (m_isTabInitialized)
                return;

            AddTrackChangesButtonToTab();

            m_isTabInitialized = true;

            // Refresh right away so a new box shows the current option instead of unchecked.
            RefreshTrackChanges();
        }

        #endregion

        #region Properties
        private string ProductName
        {
            get
            {
                return ACADLibrary.ProductName;
            }
        }
        private string ProductNameShort
        {
            get
            {
                return ACADLibrary.GetProductShortName();
            }
        }

        /// <summary>
        /// For a ProductName of "Abc" this yields "Abc_RIBBON_PANELS_REVIEW_REVIEW".
        /// </summary>
        private string TrackChangesPanelAlias { get { return this.ProductName + TRACKCHANGES_PANEL_ALIAS; } }
        private string ReviewTabAlias { get { return this.ProductName + REVIEW_TAB_ALIAS; } }

        private string ReviewTrackChangesRibbonMenuMacroElementID { get { return this.ProductNameShort + VIEWTRACKEDCHANGES_RIBBONMENUMACRO_ELEMENTID; } }

        #endregion
    }
}
