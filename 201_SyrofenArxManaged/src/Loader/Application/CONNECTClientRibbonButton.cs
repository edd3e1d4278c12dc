/*
 * Adds a product-specific ribbon panel for CONNECT sign-in to the AutoCAD ribbon tab whose name
 * matches ACADLibrary.ProductName, and rebuilds that panel whenever the sign-in state may have
 * changed. An init command attaches a handler to the tab's Activated event and listens for
 * workspace changes. Activation, or the refresh command once the tab has been activated, asks
 * SyrofenCONNECTClientManager for the status and then swaps the panel's source between a single
 * sign-in button and a signed-in drop-down with project buttons. Clicks go to the nested
 * RibbonCommandHandler, which maps a button Id to a product-prefixed command string and queues it
 * on the active document.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Windows;
using Syrofen.Arx.Managed.Loader.Application;
using Syrofen.Arx.Managed.Loader.Properties;
using Syrofen.Arx.Managed.Loader.Support;
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;


namespace Syrofen.Arx.Managed.Loader.Application
{
    /// <summary>
    /// The two flags below are static, so every instance created for these command methods shares
    /// them. Initialization must therefore happen once per ribbon, not once per object.
    /// </summary>
    public class CONNECTClientRibbonButton
    {
        /// <summary>
        /// True once an Activated handler has been attached to the product tab. It stays false if
        /// the ribbon or the tab was not found, so later calls try again.
        /// </summary>
        private static bool m_isInitialized = false;
        /// <summary>
        /// True once the product tab has been activated since the last initialization. Refreshes
        /// are skipped until then.
        /// </summary>
        private static bool m_isTabInitialized = false;

        /// <summary>
        /// Each of these suffixes is joined with ProductName by the UID properties below, so every
        /// product gets its own panel and source identifiers.
        /// </summary>
        private const string CONNECTCLIENT_PANEL_UID = "_CONNECTCLIENT_PANEL_UID";
        private const string CONNECTCLIENT_SIGNIN_SOURCE_PANEL_UID = "_CONNECTCLIENT_SIGNIN_SOURCE_PANEL_UID";
        private const string CONNECTCLIENT_SIGNEDIN_DROPDOWN_SOURCE_PANEL_UID = "_CONNECTCLIENT_SIGNEDIN_DROPDOWN_SOURCE_PANEL_UID";

        /// <summary>
        /// Ids that UpdateButtonState uses to find rows inside an existing source. Only the
        /// cloud-service row is actually searched for.
        /// </summary>
        private const string CONNECTCLIENT_ROW_PANEL_SIGN_IN_NAME = "SYROFEN_CONNECTCLIENT_ROW_PANEL_SIGN_IN_NAME";
        private const string CONNECTCLIENT_ROW_PANEL_SIGNED_NAME = "SYROFEN_CONNECTCLIENT_ROW_PANEL_SIGNED_NAME";
        private const string CONNECTCLIENT_ROW_PANEL_CLOUD_SERVICE_NAME = "SYROFEN_CONNECTCLIENT_ROW_PANEL_CLOUD_SERVICE_NAME";

        /// <summary>
        /// Button Ids are the only link between a clicked item and the command that
        /// RibbonCommandHandler.Execute sends, so every Id must match one of its branches.
        /// </summary>
        private const string CONNECTCLIENT_BUTTON_SIGNIN = "SYROFEN_CONNECTCLIENT_BUTTON_SIGNIN";
        private const string CONNECTCLIENT_BUTTON_SIGNOUT = "SYROFEN_CONNECTCLIENT_BUTTON_SIGNOUT";
        private const string CONNECTCLIENT_BUTTON_PERSONALPORTAL = "SYROFEN_CONNECTCLIENT_BUTTON_PERSONALPORTAL";
        private const string CONNECTCLIENT_BUTTON_ASSOCIATE = "SYROFEN_CONNECTCLIENT_BUTTON_ASSOCIATE";
        private const string CONNECTCLIENT_BUTTON_DISASSOCIATE = "SYROFEN_CONNECTCLIENT_BUTTON_DISASSOCIATE";
        private const string CONNECTCLIENT_BUTTON_PROJECTPORTAL = "SYROFEN_CONNECTCLIENT_BUTTON_PROJECTPORTAL";

        /// <summary>
        /// Id of the panel's dialog launcher. Execute maps it to the project-options command.
        /// </summary>
        private const string CONNECTCLIENT_COMMAND_CONNECTEDPROJECTOPTIONS = "CONNECTCLIENT_COMMAND_CONNECTEDPROJECTOPTIONS";

        #region Command Registration 

        /// <summary>
        /// Entry point that wires the ribbon. After the first successful attach it is a no-op. The
        /// SystemVariableChanged subscription is added only when the flag was false on entry, even
        /// if the tab was not found on this call.
        /// </summary>
        [CommandMethod("InitializeCONNECTClientRibbonSignIn")]
        public void InitializeCONNECTClientRibbonSignIn()
        {
            if (m_isInitialized)
            {
                return;
            }

            RegisterEventToInitializeButton();

            Autodesk.AutoCAD.ApplicationServices.Core.Application.SystemVariableChanged += new Autodesk.AutoCAD.ApplicationServices.SystemVariableChangedEventHandler(Application_SystemVariableChanged);
        }

        /// <summary>
        /// Reacts only to WSCURRENT, the current-workspace system variable. The comparison
        /// lowercases the name, so any casing matches.
        /// </summary>
        private void Application_SystemVariableChanged(object sender, Autodesk.AutoCAD.ApplicationServices.SystemVariableChangedEventArgs e)
        {
            // A workspace switch can present a different set of ribbon tabs. Both flags are
            // cleared so the panel is rebuilt on the next activation, and the Activated handler is
            // attached again to whichever product tab now exists.
            if (e.Name.ToLower() == ("wscurrent"))
            {
                m_isInitialized = false;
                m_isTabInitialized = false;

                RegisterEventToInitializeButton();
            }
        }

        /// <summary>
        /// Command other code can send after a sign-in or project change so the panel reflects the
        /// new state without reactivating the tab.
        /// </summary>
        [CommandMethod("RefreshCONNECTClientRibbon")]
        public void RefreshCONNECTClientRibbonSignIn()
        {
            // If the tab was never found, this only retries the hookup. The panel itself is built
            // later, by RibbonTab_Activated.
            if (!m_isInitialized)
            {
                InitializeCONNECTClientRibbonSignIn();
                return;
            }

            // Before the first activation there is nothing to refresh, and the first activation
            // builds the panel anyway.
            if (!m_isTabInitialized)
            {
                return;
            }

            RefreshCONNECTClientVisually(GetCONNECTStatus());
        }
        #endregion

        #region Register UI

        /// <summary>
        /// Attaches RibbonTab_Activated to the first tab whose name equals ProductName, ignoring
        /// case. If no such tab exists, m_isInitialized stays false.
        /// </summary>
        private void RegisterEventToInitializeButton()
        {
            // Find the correct Ribbon Tab
            string tabName = ProductName;
            // The ribbon may not exist yet, for example while AutoCAD is still starting. In that
            // case nothing is set and a later call retries.
            if ((ComponentManager.Ribbon == null) || (ComponentManager.Ribbon.Tabs == null))
            {
                return;
            }

            RibbonTabCollection tabs = ComponentManager.Ribbon.Tabs;
            for (int currentTabCount = 0; currentTabCount < tabs.Count; currentTabCount++)
            {
                RibbonTab currentTab = tabs[currentTabCount];
                // Tabs that are null, unnamed, or named for something else are skipped. Only an
                // exact case-insensitive match counts.
                if ((currentTab == null) || (string.IsNullOrEmpty(currentTab.Name)) || (!currentTab.Name.Equals(tabName, StringComparison.OrdinalIgnoreCase)))
                {
                    continue;
                }

                // Found our tab so now we can listen for its activation.
                currentTab.Activated += RibbonTab_Activated;
                // The break stops after the first match, so at most one tab gets the handler per
                // call.
                m_isInitialized = true;
                break;
            }
        }

        /// <summary>
        /// Chooses which layout to show. Both Add methods reuse the current source when it already
        /// has the matching Id, so repeated calls in the same state do not rebuild the buttons.
        /// </summary>
        private void RefreshCONNECTClientVisually(bool isSignedIn)
        {
            RibbonTab ribbonTab = GetRibbonTab();

            if (ribbonTab == null)
            {
                return;
            }

            // Returns the existing product panel or inserts a new, empty one. The Add methods then
            // fill it.
            RibbonPanel ribbonPanel = GetNewRibbonPanel(ribbonTab);

            if (isSignedIn)
            {
                AddCONNECTSignedInDropDown(ribbonPanel);
            }
            else
            {
                AddCONNECTSignInButton(ribbonPanel);
            }
        }

        /// <summary>
        /// Every activation re-reads the CONNECT status, so switching to the tab shows the current
        /// state even if no refresh command was sent.
        /// </summary>
        private void RibbonTab_Activated(object sender, EventArgs e)
        {
            m_isTabInitialized = true;
            RefreshCONNECTClientVisually(GetCONNECTStatus());
        }

        /// <summary>
        /// Refreshes the two project-dependent buttons in place, without rebuilding the source. It
        /// searches only the row whose Id is the cloud-service row and, inside it, only the
        /// disassociate and project-portal buttons. The associate button and the user menu are left
        /// as they are.
        /// </summary>
        private void UpdateButtonState(RibbonPanelSource source)
        {
            for (int i = 0; i < source.Items.Count; i++)
            {
                RibbonRowPanel rowPanel = source.Items[i] as RibbonRowPanel;
                // Items that are not row panels, such as other item types, are skipped by the
                // as-cast returning null.
                if ((rowPanel == null) || (rowPanel.Id != CONNECTCLIENT_ROW_PANEL_CLOUD_SERVICE_NAME))
                {
                    continue;
                }

                for (int j = 0; j < rowPanel.Items.Count; j++)
                {
                    RibbonButton button = rowPanel.Items[j] as RibbonButton;
                    // The disassociate tooltip names the current project, so it is rebuilt along
                    // with the enabled state each time.
                    if ((button != null) && (button.Id == CONNECTCLIENT_BUTTON_DISASSOCIATE))
                    {
                        button.ToolTip = GetDisassociateButtonToolTip();
                        button.IsEnabled = IsDisassociateButtonEnabled();
                    }
                    else if ((button != null) && (button.Id == CONNECTCLIENT_BUTTON_PROJECTPORTAL))
                    {
                        button.IsEnabled = IsProjectPortalEnabled();
                    }
                }
            }
        }

        /// <summary>
        /// Both project buttons share one rule: they are enabled exactly when HasCONNECTProject
        /// reports an associated project.
        /// </summary>
        private bool IsDisassociateButtonEnabled()
        {
            return HasCONNECTProject();
        }

        private bool IsProjectPortalEnabled()
        {
            return HasCONNECTProject();
        }

        /// <summary>
        /// Asks a fresh manager whether a CONNECT project is associated. The project name is
        /// fetched but discarded here; only the boolean result matters.
        /// </summary>
        private bool HasCONNECTProject()
        {
            string projectName = string.Empty;
            SyrofenCONNECTClientManager manager = new SyrofenCONNECTClientManager();
            return manager.GetCONNECTProject(out projectName);
        }

        /// <summary>
        /// Builds the signed-in layout: a large menu button with user info, personal portal and
        /// sign-out entries, plus a stacked column of associate, disassociate and project-portal
        /// buttons. If the panel already shows this source, only the project buttons are updated.
        /// </summary>
        private void AddCONNECTSignedInDropDown(RibbonPanel ribbonPanel)
        {
            // Do not add source or recreate source if already exists.
            if ((ribbonPanel.Source != null) && (ribbonPanel.Source.Id != null) &&
                (ribbonPanel.Source.Id != null) && (ribbonPanel.Source.Id == CONNECTClientSignedInDropDownPanelUID))
            {
                // Same state as before, so only the parts that depend on the associated project
                // can have changed.
                UpdateButtonState(ribbonPanel.Source);
                return;
            }

            string userName = string.Empty;
            string email = string.Empty;

            // The name goes into the menu button's tooltip and, with the email, into the first
            // menu entry's two-line text.
            GetCurrentUserNameAndEmail(out userName, out email);

            RibbonMenuItem personalPortalButton = GetNewPersonalPortalButton();
            RibbonMenuItem signOutButton = GetNewSignOutButton();
            RibbonMenuItem userInfoButton = GetNewUserInfoButton(userName, email);

            // Create the Ribbon Menu Button
            RibbonMenuButton signedInMenuButton = new RibbonMenuButton();
            signedInMenuButton.ShowImage = true;
            signedInMenuButton.ShowText = false;
            signedInMenuButton.IsSplit = false;
            // Images comes from the Support namespace and turns the resource icons into images for
            // the ribbon. The 16 and 32 pixel variants cover the standard and large item sizes.
            signedInMenuButton.Image = Images.getBitmap(Resources.CONNECTSignedIn16.ToBitmap());
            signedInMenuButton.LargeImage = Images.getBitmap(Resources.CONNECTSignedIn32.ToBitmap());
            signedInMenuButton.Text = Resources.CONNECTClientSignInButtonLabel;
            // The tooltip resource is a format string whose {0} receives the user name.
            signedInMenuButton.ToolTip = string.Format(Resources.CONNECTClientSignedInButtonTooltip, userName);

            signedInMenuButton.Size = RibbonItemSize.Large;
            signedInMenuButton.Orientation = Orientation.Vertical;
            signedInMenuButton.Items.Add(userInfoButton);
            signedInMenuButton.Items.Add(personalPortalButton);
            signedInMenuButton.Items.Add(signOutButton);

            // Create the Ribbon Row Panel
            RibbonRowPanel rowPanelCellSignedIn = new RibbonRowPanel();
            rowPanelCellSignedIn.Id = CONNECTCLIENT_ROW_PANEL_SIGNED_NAME;
            rowPanelCellSignedIn.Items.Add(signedInMenuButton);

            // Create the cloud services stacked buttons
            RibbonButton associateButton = GetAssociateButton();
            RibbonButton disassociateButton = GetNewDisassociateButton();           
            RibbonButton projectPortalButton = GetNewProjectPortalButton();

            // The row Id here must stay equal to CONNECTCLIENT_ROW_PANEL_CLOUD_SERVICE_NAME,
            // because UpdateButtonState finds this row by that Id on later refreshes.
            RibbonRowPanel rowPanelCellCloudServices = new RibbonRowPanel();
            rowPanelCellCloudServices.Id = CONNECTCLIENT_ROW_PANEL_CLOUD_SERVICE_NAME;
            rowPanelCellCloudServices.Items.Add(associateButton);
            // Row breaks put each standard-size button on its own line, stacking the three buttons
            // vertically inside one cell.
            rowPanelCellCloudServices.Items.Add(new RibbonRowBreak());
            rowPanelCellCloudServices.Items.Add(disassociateButton);
            rowPanelCellCloudServices.Items.Add(new RibbonRowBreak());
            rowPanelCellCloudServices.Items.Add(projectPortalButton);

            // Create the source panel
            RibbonPanelSource sourcePanel = new RibbonPanelSource();
            sourcePanel.Title = Resources.CONNECTClientSourcePanelLabel;
            sourcePanel.Id = CONNECTClientSignedInDropDownPanelUID;
            sourcePanel.Items.Add(rowPanelCellSignedIn);
            sourcePanel.Items.Add(rowPanelCellCloudServices);

            // The dialog launcher gets its own handler, and its Id maps to the project-options
            // command in Execute.
            RibbonCommandButton commandButton = GetCONNECTEDProjectOptions();
            sourcePanel.DialogLauncher = commandButton;
                       
            // Assigning a new source replaces whatever the panel showed before, such as the
            // sign-in layout, in one step.
            ribbonPanel.Source = sourcePanel;
        }

        /// <summary>
        /// Builds the signed-out layout: one large sign-in button plus the same dialog launcher. If
        /// the sign-in source is already present, the method leaves the panel untouched.
        /// </summary>
        private void AddCONNECTSignInButton(RibbonPanel ribbonPanel)
        {
            // Do not add source or recreate source if already exists.
            if ((ribbonPanel.Source != null) && (ribbonPanel.Source.Id != null) &&
                (ribbonPanel.Source.Id != null) && (ribbonPanel.Source.Id == CONNECTClientSignInPanelUID))
            {
                // Nothing on this layout depends on project state, so there is nothing to update.
                return;
            }

            // Create the ribbon button   
            RibbonButton signInButton = new RibbonButton();
            signInButton.Name = Resources.CONNECTClientSignInButtonLabel;
            signInButton.Text = Resources.CONNECTClientSignInButtonLabel;
            signInButton.ToolTip = GetToolTip(Resources.CONNECTClientSignInButtonLabel, Resources.CONNECTClientSignInButtonTooltip);
            signInButton.ShowText = true;
            signInButton.ShowImage = true;
            signInButton.Image = Images.getBitmap(Resources.CONNECTClient16.ToBitmap());
            signInButton.LargeImage = Images.getBitmap(Resources.CONNECTClient32.ToBitmap());
            signInButton.Orientation = Orientation.Vertical;
            signInButton.Size = RibbonItemSize.Large;
            // Each button gets its own handler instance, and the handler tells buttons apart only
            // by the Id set next.
            signInButton.CommandHandler = new RibbonCommandHandler();
            signInButton.Id = CONNECTCLIENT_BUTTON_SIGNIN;

            // Create the Ribbon Row Panel
            RibbonRowPanel rowPanel = new RibbonRowPanel();
            // The sign-in row sets Name rather than Id, and UpdateButtonState never searches for
            // this row.
            rowPanel.Name = CONNECTCLIENT_ROW_PANEL_SIGN_IN_NAME;
            rowPanel.Items.Add(signInButton);

            // Create the source panel
            RibbonPanelSource sourcePanel = new RibbonPanelSource();
            sourcePanel.Title = Resources.CONNECTClientSourcePanelLabel;
            sourcePanel.Id = CONNECTClientSignInPanelUID;
            sourcePanel.Items.Add(rowPanel);

            RibbonCommandButton commandButton = GetCONNECTEDProjectOptions();
            sourcePanel.DialogLauncher = commandButton;

            ribbonPanel.Source = sourcePanel;
        }

        /// <summary>
        /// The associate button never sets IsEnabled, so neither creation nor UpdateButtonState
        /// changes its enabled state.
        /// </summary>
        private RibbonButton GetAssociateButton()
        {
            RibbonButton associateButton = new RibbonButton();
            associateButton.Name = Resources.CONNECTClientAssociateButtonLabel;
            associateButton.Text = Resources.CONNECTClientAssociateButtonLabel;
            associateButton.ToolTip = GetToolTip(Resources.CONNECTClientAssociateButtonLabel, Resources.CONNECTClientAssociateButtonTooltip);
            associateButton.ShowText = true;
            associateButton.ShowImage = true;
            associateButton.Image = Images.getBitmap(Resources.Associate16.ToBitmap());
            associateButton.Orientation = Orientation.Horizontal;
            associateButton.Size = RibbonItemSize.Standard;
            associateButton.CommandHandler = new RibbonCommandHandler();
            associateButton.Id = CONNECTCLIENT_BUTTON_ASSOCIATE;

            return associateButton;
        }

        /// <summary>
        /// Returns the manager's signed-in flag. True selects the drop-down layout and false
        /// selects the sign-in button.
        /// </summary>
        private bool GetCONNECTStatus()
        {
            ISyrofenCONNECTClientManager manager = new SyrofenCONNECTClientManager();
            return manager.GetCONNECTStatus();
        }

        /// <summary>
        /// Each call builds a new manager. Both values come from it and are passed on unchanged.
        /// </summary>
        private void GetCurrentUserNameAndEmail(out string userName, out string email)
        {
            SyrofenCONNECTClientManager manager = new SyrofenCONNECTClientManager();
            userName = manager.GetCONNECTName();
            email = manager.GetCONNECTEmail();
        }

        /// <summary>
        /// Initial enabled state and tooltip come from the same project lookup that
        /// UpdateButtonState repeats on later refreshes.
        /// </summary>
        private RibbonButton GetNewDisassociateButton()
        {
            RibbonButton dissasociateButton = new RibbonButton();
            dissasociateButton.Name = Resources.CONNECTClientDisassociateButtonLabel;
            dissasociateButton.Text = Resources.CONNECTClientDisassociateButtonLabel;
            dissasociateButton.ToolTip = GetDisassociateButtonToolTip();
            dissasociateButton.ShowText = true;
            dissasociateButton.ShowImage = true;
            dissasociateButton.IsEnabled = IsDisassociateButtonEnabled();
            dissasociateButton.Image = Images.getBitmap(Resources.Disassociate16.ToBitmap());
            dissasociateButton.Orientation = Orientation.Horizontal;
            dissasociateButton.Size = RibbonItemSize.Standard;
            dissasociateButton.CommandHandler = new RibbonCommandHandler();
            dissasociateButton.Id = CONNECTCLIENT_BUTTON_DISASSOCIATE;

            return dissasociateButton;
        }

        /// <summary>
        /// The title is always the button label. The content stays empty when no project is
        /// associated; otherwise the tooltip resource's {0} receives the project name.
        /// </summary>
        private RibbonToolTip GetDisassociateButtonToolTip()
        {
            string projectName = string.Empty;
            SyrofenCONNECTClientManager manager = new SyrofenCONNECTClientManager();
            bool existsProject = manager.GetCONNECTProject(out projectName);

            string title = Resources.CONNECTClientDisassociateButtonLabel;
            string content = string.Empty;
            // This uses a separate manager call from IsDisassociateButtonEnabled, so the tooltip
            // and the enabled flag come from two lookups.
            if (existsProject)
            {
                content = string.Format(Resources.CONNECTClientDisassociateButtonDisassociateTooltip, projectName);
            }

            return GetToolTip(title, content);
        }

        /// <summary>
        /// A drop-down entry rather than a standalone button, so it is built as a RibbonMenuItem to
        /// sit in the menu button's Items.
        /// </summary>
        private RibbonMenuItem GetNewPersonalPortalButton()
        {
            RibbonMenuItem personalPortalButton = new RibbonMenuItem();
            personalPortalButton.Name = Resources.CONNECTClientPersonalPortalButtonLabel;
            personalPortalButton.Text = Resources.CONNECTClientPersonalPortalButtonLabel;
            personalPortalButton.ToolTip = GetToolTip(Resources.CONNECTClientPersonalPortalButtonLabel, Resources.CONNECTClientPersonalPortalButtonTooltip);
            personalPortalButton.ShowText = true;
            personalPortalButton.ShowImage = true;
            personalPortalButton.Image = Images.getBitmap(Resources.UserPortal16.ToBitmap());
            personalPortalButton.LargeImage = Images.getBitmap(Resources.UserPortal32.ToBitmap());
            personalPortalButton.Size = RibbonItemSize.Standard;
            personalPortalButton.CommandHandler = new RibbonCommandHandler();
            personalPortalButton.Id = CONNECTCLIENT_BUTTON_PERSONALPORTAL;            

            return personalPortalButton;
        }

        /// <summary>
        /// Like the disassociate button, this is enabled only while a project is associated, and
        /// UpdateButtonState refreshes that flag.
        /// </summary>
        private RibbonButton GetNewProjectPortalButton()
        {
            RibbonButton projectPortalButton = new RibbonButton();
            projectPortalButton.Name = Resources.CONNECTClientProjectPortalButtonLabel;
            projectPortalButton.Text = Resources.CONNECTClientProjectPortalButtonLabel;
            projectPortalButton.ToolTip = GetToolTip(Resources.CONNECTClientProjectPortalButtonLabel, Resources.CONNECTClientProjectPortalButtonTooltip);
            projectPortalButton.ShowText = true;
            projectPortalButton.ShowImage = true;
            projectPortalButton.IsEnabled = IsProjectPortalEnabled();
            projectPortalButton.Image = Images.getBitmap(Resources.ProjectPortal16.ToBitmap());
            projectPortalButton.Orientation = Orientation.Horizontal;
            projectPortalButton.Size = RibbonItemSize.Standard;
            projectPortalButton.CommandHandler = new RibbonCommandHandler();
            projectPortalButton.Id = CONNECTCLIENT_BUTTON_PROJECTPORTAL;      

            return projectPortalButton;
        }

        /// <summary>
        /// An existing panel is reused only if its UID matches and it already has a Source. A panel
        /// without a Source is not matched, and a new one is inserted instead.
        /// </summary>
        private RibbonPanel GetNewRibbonPanel(RibbonTab tab)
        {
            for (int i = 0; i < tab.Panels.Count; i++)
            {
                // The UID includes ProductName, so a panel created for a different product is
                // never reused here.
                if ((tab.Panels[i].Source != null) &&
                    (tab.Panels[i].UID == CONNECTClientPanelUID))
                {
                    return tab.Panels[i];
                }
            }

            // The new panel starts with no Source. The calling Add method always assigns one,
            // because a null Source fails its early-return check.
            RibbonPanel ribbonPanel = new RibbonPanel();
            ribbonPanel.UID = CONNECTClientPanelUID;

            // With 0 or 1 existing panels, the new panel is appended at the end. Otherwise it is
            // inserted before the current last panel. For example, with 4 panels it goes in at
            // index 3 and becomes second to last.
            if ((tab.Panels.Count - 1) <= 0)
            {
                tab.Panels.Add(ribbonPanel);
            }
            else
            {
                tab.Panels.Insert(tab.Panels.Count - 1, ribbonPanel);
            }

            return ribbonPanel;
        }

        /// <summary>
        /// Performs the same case-insensitive name lookup as RegisterEventToInitializeButton, but
        /// returns the first matching tab, or null when none matches.
        /// </summary>
        private RibbonTab GetRibbonTab()
        {
            // Find the correct Ribbon Tab
            string tabName = ProductName;    

            RibbonTabCollection tabs = ComponentManager.Ribbon.Tabs;
            for (int currentTabCount = 0; currentTabCount < tabs.Count; currentTabCount++)
            {
                RibbonTab currentTab = tabs[currentTabCount];
                if ((currentTab == null) || (string.IsNullOrEmpty(currentTab.Name)) || (!currentTab.Name.Equals(tabName, StringComparison.OrdinalIgnoreCase)))
                {
                    continue;
                }

                // Found our tab.
                return currentTab;
            }

            return null;
        }

        /// <summary>
        /// The only menu entry with ShowImage false, so it shows as text only in the drop-down.
        /// </summary>
        private RibbonMenuItem GetNewSignOutButton()
        {
            RibbonMenuItem signOutButton = new RibbonMenuItem();
            signOutButton.Name = Resources.CONNECTClientSignOutButtonLabel;
            signOutButton.Text = Resources.CONNECTClientSignOutButtonLabel;
            signOutButton.ToolTip = GetToolTip(Resources.CONNECTClientSignOutButtonLabel, Resources.CONNECTClientSignoutButtonTooltip);
            signOutButton.ShowText = true;
            signOutButton.ShowImage = false;
            signOutButton.Size = RibbonItemSize.Standard;
            signOutButton.CommandHandler = new RibbonCommandHandler();
            signOutButton.Id = CONNECTCLIENT_BUTTON_SIGNOUT;

            return signOutButton;
        }

        /// <summary>
        /// Shared tooltip builder. The title is shown bold above the content, and either may be
        /// empty.
        /// </summary>
        private RibbonToolTip GetToolTip(string toolTipTitle, string toolTipDescription)
        {
            RibbonToolTip ribbonToolTip = new RibbonToolTip();
            ribbonToolTip.Title = toolTipTitle;
            ribbonToolTip.Content = toolTipDescription;

            return ribbonToolTip;
        }

        /// <summary>
        /// Builds the first drop-down entry, showing the user name and email on two lines. NoResize
        /// keeps the ribbon from shrinking or collapsing this two-line text.
        /// </summary>
        private RibbonMenuItem GetNewUserInfoButton(string userName, string email)
        {
            RibbonMenuItem personalPortalButton = new RibbonMenuItem();
            // The "\n" splits the entry into two lines. A null name or email is formatted as an
            // empty line by string.Format.
            personalPortalButton.Name = string.Format("{0}\n{1}", userName, email);
            personalPortalButton.Text = string.Format("{0}\n{1}", userName, email);
            personalPortalButton.ResizeStyle = RibbonItemResizeStyles.NoResize;
            personalPortalButton.ShowText = true;
            personalPortalButton.ShowImage = true;
            personalPortalButton.Image = Images.getBitmap(Resources.CONNECTClient16.ToBitmap());
            personalPortalButton.LargeImage = Images.getBitmap(Resources.CONNECTClient32.ToBitmap());
            personalPortalButton.Size = RibbonItemSize.Standard;
            personalPortalButton.CommandHandler = new RibbonCommandHandler();
            personalPortalButton.Id = CONNECTCLIENT_BUTTON_PERSONALPORTAL;   

            return personalPortalButton;
        }

        /// <summary>
        /// Creates the panel's dialog launcher, the small corner button of the panel. Both layouts
        /// call this so the project-options command is available whether or not the user is signed
        /// in.
        /// </summary>
        private RibbonCommandButton GetCONNECTEDProjectOptions()
        {
            RibbonCommandButton commandButton = new RibbonCommandButton();
            commandButton.CommandHandler = new RibbonCommandHandler();
            commandButton.Id = CONNECTCLIENT_COMMAND_CONNECTEDPROJECTOPTIONS;

            return commandButton;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The panel UID is ProductName followed by the suffix. GetNewRibbonPanel uses it to find
        /// or tag the single panel for this product.
        /// </summary>
        private string CONNECTClientPanelUID
        {
            get
            {
                return ProductName + CONNECTCLIENT_PANEL_UID;
            }
        }

        private string CONNECTClientSignedInDropDownPanelUID
        {
            get
            {
                return ProductName + CONNECTCLIENT_SIGNEDIN_DROPDOWN_SOURCE_PANEL_UID;
            }
        }

        private string CONNECTClientSignInPanelUID
        {
            get
            {
                return ProductName + CONNECTCLIENT_SIGNIN_SOURCE_PANEL_UID;
            }
        }

        /// <summary>
        /// Every tab lookup and UID depends on this value, so a change in ACADLibrary.ProductName
        /// moves the panel to a different tab and gives it new identifiers.
        /// </summary>
        private string ProductName
        {
            get
            {
                return ACADLibrary.ProductName;
            }
        }

        #endregion

        /// <summary>
        /// Handles clicks for every button built above. It holds no state and tells buttons apart
        /// only by their Id strings.
        /// </summary>
        public class RibbonCommandHandler : ICommand
        {
            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// Always true, so ribbon items using this handler are never disabled by the command
            /// itself. Disabling relies on IsEnabled set by the outer class.
            /// </summary>
            public bool CanExecute(object parameter)
            {
                return true;
            }

            /// <summary>
            /// The ribbon passes the clicked item as the parameter. Its Id is read, and if it
            /// matches one of the seven known Ids, the corresponding product command is queued.
            /// </summary>
            public void Execute(object parameter)
            {
                string buttonId = string.Empty;

                // Types are checked in this order, and the first match supplies the Id. For any
                // other object, or for null, buttonId stays empty.
                if (parameter is RibbonButton)
                {
                    buttonId = ((RibbonButton)parameter).Id;
                }
                else if (parameter is RibbonMenuItem)
                {
                    buttonId = ((RibbonMenuItem)parameter).Id;
                }
                else if (parameter is RibbonCommandItem)
                {
                    buttonId = ((RibbonCommandItem)parameter).Id;
                }

                // An unknown parameter or an item without an Id ends here without sending
                // anything.
                if (string.IsNullOrEmpty(buttonId))
                {
                    return;
                }

                // Access the current open document
                Document openDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                // With no active document there is no command line to send to, so the click is
                // ignored.
                if (openDoc == null)
                {
                    return;
                }

                // Send the command for the pressed button
                if (buttonId == CONNECTCLIENT_BUTTON_SIGNIN)
                {
                    // Every button ends in SendStringToExecute on the active document. The command
                    // runs in the document context after this handler returns, not inside it. If
                    // no document is active, nothing is sent.
                    openDoc.SendStringToExecute(GetProductCommand("CONNECTSignIn "), false, false, true);
                }
                else if (buttonId == CONNECTCLIENT_BUTTON_PERSONALPORTAL)
                {
                    openDoc.SendStringToExecute(GetProductCommand("CONNECTPersonalPortal "), false, false, true);
                }
                else if (buttonId == CONNECTCLIENT_BUTTON_SIGNOUT)
                {
                    openDoc.SendStringToExecute(GetProductCommand("CONNECTSignout "), false, false, true);
                }
                else if (buttonId == CONNECTCLIENT_BUTTON_ASSOCIATE)
                {
                    openDoc.SendStringToExecute(GetProductCommand("CONNECTAssociateProject "), false, false, true);
                }
                else if (buttonId == CONNECTCLIENT_BUTTON_DISASSOCIATE)
                {
                    openDoc.SendStringToExecute(GetProductCommand("CONNECTDisassociateProject "), false, false, true);
                }
                else if (buttonId == CONNECTCLIENT_BUTTON_PROJECTPORTAL)
                {
                    openDoc.SendStringToExecute(GetProductCommand("CONNECTProjectPortal "), false, false, true);
                }
                else if (buttonId == CONNECTCLIENT_COMMAND_CONNECTEDPROJECTOPTIONS)
                {
                    openDoc.SendStringToExecute(GetProductCommand("CONNECTProjectOptions "), false, false, true);
                }
            }

            /// <summary>
            /// Builds the command string as "_" plus a four-letter product abbreviation plus cmd.
            /// For example, if the lowercased product name matches the fourth case, "CONNECTSignIn
            /// " becomes "_wtrgCONNECTSignIn ". A product name that matches no case leaves the
            /// abbreviation empty and gives "_CONNECTSignIn ".
            /// </summary>
            private string GetProductCommand(string cmd)
            {
                string product_abbrev = string.Empty;

                // Lowercasing makes the match case-insensitive. Only these seven names produce a
                // prefix.
                switch (ACADLibrary.ProductName.ToLower())
                {
                    case "stormcad":
                        product_abbrev = "stmc";
                        break;
                    case "hammer":
                        product_abbrev = "hamr";
                        break;
                    case "watercad":
                        product_abbrev = "wtrc";
                        break;
                    case "watergems":
                        product_abbrev = "wtrg";
                        break;
                    case "sewercad":
                        product_abbrev = "swrc";
                        break;
                    case "sewergems":
                        product_abbrev = "swrg";
                        break;
                    case "civilstorm":
                        product_abbrev = "csdw";
                        break;
                }
                // The leading underscore asks AutoCAD for the global command name, and the
                // trailing space in every cmd acts as Enter so the command runs once queued.
                return "_" + product_abbrev + cmd;
            }
        }
    }
}
