/*
 * Lets the user choose an external data source type, browse to a source, pick one of its tables,
 * choose the key field and tick which fields are visible, with a read-only preview of the table's
 * rows. The constructor rebuilds the database link that the project's setup manager stores,
 * falling back to a fresh link if that fails. It then fills the combo boxes, field list and
 * preview from that link, and refreshes them whenever the source or table changes. The handlers
 * share the link, the current table link and m_comboBoxTableIndex, and write choices straight into
 * the table and field link objects. The form also registers itself as the model builder's UI
 * callback, so Oracle connection and password prompts, schema selection and busy animations open
 * over it.
 */
using System;
using System.Data;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.ModelBuilder.Domain;
using Syrofen.ModelBuilder.Support;
using Syrofen.ModelBuilder.Forms.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Components;


namespace Syrofen.ModelBuilder.Forms
{
    /// <summary>
    /// Interface for setting up a customer extension d:form including retrieving a data
    /// source, selecting a data table, selecting key which links with a record id, and 
    /// which fields are visible
    /// </summary>
    public class CustomerExtSetupForm : SyrofenForm, IModelBuilderUICallback
    {
        #region Fields
        /// <summary>
        /// Exposed through the CustomerExtDFormModel callback property; the code shown here never
        /// assigns it.
        /// </summary>
        private CustomerExtDFormModel m_customerExtDFormModel;
        private bool m_shouldManuallyLoadDlls;
        /// <summary>
        /// The link every list on the form is read from; the constructor always replaces it with a
        /// stored or a fresh link.
        /// </summary>
        private IExternalDatabaseLink m_externalDatabaseLink = null;
        private ISyrofenArcGisHelper m_arcGisHelper;
        /// <summary>
        /// Backing list for ExternalTableLinks: filled lazily with a clone of the link's table
        /// list, then replaced by the link's own list on each data source change.
        /// </summary>
        private ArrayList m_externalTableLinks = null;
        /// <summary>
        /// The table whose fields, key and preview are shown; it is null until a table is chosen.
        /// </summary>
        private IExternalTableLink m_externalTableLink;
        private IDomainProject m_iproject = null;
        private IProjectManager m_iprojectManager = null;
        /// <summary>
        /// The field row last selected or toggled in the list view.
        /// </summary>
        private HmExternalFieldLink m_externalFieldLink = null;
        private IShowCustomerExtDForm m_showCustomerExtDForm;
        /// <summary>
        /// Position of the chosen table in the link's table list; -1 means no table, and while it
        /// is -1 the table combo's change handler does nothing.
        /// </summary>
        private int m_comboBoxTableIndex = 0;
        private CustomerExtSetupManager m_manager = null;
        /// <summary>
        /// Holds the data source type in use before the user's last combo change; a successful
        /// browse sets it back to null.
        /// </summary>
        private IExternalDatabaseType m_tempDatabaseType;
        /// <summary>
        /// True when no ArcGIS helper was supplied.
        /// </summary>
        private bool m_isStandaloneClient = false;
        #endregion Fields

        #region Designer Fields
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label label3;
        private ListViewEx listViewEx1;
        private ComboBoxHfwf comboBoxDataSource;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.TextBox textBoxPath;
        private ComboBoxHfwf comboBoxTable;
        private ComboBoxHfwf comboBoxKeyField;
        private System.Windows.Forms.ColumnHeader m_columnField;
        private System.Windows.Forms.ColumnHeader m_columnVisible;
        private System.Windows.Forms.DataGrid dataGridPreview;
        #endregion Designer Fields

        #region Constructor
        public CustomerExtSetupForm(IProjectManager projectManager, IShowCustomerExtDForm showCustomerExtDForm, ISyrofenArcGisHelper arcGisHelper, bool shouldManuallyLoadDlls)
        {
            // Registered first so any prompt raised while the stored link is rebuilt below, such
            // as an Oracle password request, is shown by this form.
            HmModelBuilderUICallbackManager.SetUICallback(this);
            InitializeComponent();
            // HasOracleSupport always returns true, so Oracle is always offered as a data source
            // type.
            HmExternalDatabaseType.ApplicationSupportsOracle = this.HasOracleSupport;
            m_shouldManuallyLoadDlls = shouldManuallyLoadDlls;
            this.m_iprojectManager = projectManager;
            this.m_iproject = (IDomainProject)m_iprojectManager.CurrentProject;
            this.m_arcGisHelper = arcGisHelper;
            m_isStandaloneClient = (m_arcGisHelper == null);
            
            // Reads the setup manager kept in the lead project file; a project with no saved setup
            // gets a new, empty manager.
            m_manager =
                ((DomainSettingsFile)(m_iproject as ProjectBase).LeadProjectFile).CustomerExtSetupManager;
            if (m_manager == null)
            {
                m_manager = new CustomerExtSetupManager();
            }
            // GET EXTERNAL DATABASE INFO
            CustomerDBLink hmElementXML = new CustomerDBLink();
            // Any failure while rebuilding the stored link, such as a source that cannot be
            // opened, falls back to a new link rather than stopping the form from opening.
            try
            {
                m_externalDatabaseLink = hmElementXML.ElementToDBLink(arcGisHelper, m_manager);
            }
            catch
            {
                bool isStandalone = (this.m_arcGisHelper == null);
                m_externalDatabaseLink = new HmExternalDatabaseLink(isStandalone, arcGisHelper);
            }
            // Run before the other refreshes so the table saved as selected sets
            // m_comboBoxTableIndex and ExternalTableLink before the lists are rebuilt.
            InitializecomboBoxTable();
            HandleDatasourceChanged();
            comboBoxDataSource_Update();
            this.m_showCustomerExtDForm = showCustomerExtDForm;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Show the "Setup" dialog box and return true if changes were accepted
        /// </summary>
        public bool ShowSetupDialog()
        {
            // Returns true only when the project is a domain project and the dialog closes with
            // OK; Cancel or closing the window returns false.
            if (m_iproject is IDomainProject)
            {
                if (this.ShowDialog() == DialogResult.OK)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion Public Methods

        #region Overriden SyrofenForm Methods
        
        protected override void InitializeBindings()
        {
            // Ties the Help button to a topic in the application's help file.
            base.InitializeHelpEx(buttonHelp, m_iprojectManager.ApplicationModel.Description.HelpFile, "80004");
        }

        protected override void InitializeText()
        {
            // Every caption comes from the current TextManager, so the form follows the active UI
            // language.
            Text = TextManager.Current["mbf.custSetupForm"];
            buttonBrowse.Text = TextManager.Current["mbf.custBrowse"];
            buttonCancel.Text = TextManager.Current["mbf.custCancel"];
            buttonHelp.Text = TextManager.Current["mbf.custHelp"];
            buttonOK.Text = TextManager.Current["mbf.custOK"];
            label1.Text = TextManager.Current["mbf.custKey"];
            label2.Text = TextManager.Current["mbf.custDataSource"];
            label3.Text = TextManager.Current["mbf.custTable"];
            m_columnField.Text = TextManager.Current["mbf.custField"];
            m_columnVisible.Text = TextManager.Current["mbf.custVisible"];
            tabPage1.Text = TextManager.Current["mbf.custSettings"];
            tabPage2.Text = TextManager.Current["mbf.custPreview"];
        }
      
        #endregion

        #region Methods - Events
        private void CustomerExtSetupForm_Load(object sender, System.EventArgs e)
        {
            // Selects the link's data source type again once the form loads, after the
            // constructor's first binding.
            comboBoxDataSource_Update();
        }
        private void buttonOK_Click(object sender, EventArgs e)
        {
            base.OnButtonOK();
        }
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // The Cancel button also carries DialogResult.Cancel, so ShowSetupDialog returns
            // false.
            this.Close();
        }
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 1 is the preview tab; the grid is queried only when shown, and going back to
            // settings rebuilds the field list.
            if (tabControl1.SelectedIndex == 1)
            {
                dataGridPreview_Update();
            }
            else
            {
                listViewEx1_Update();
            }
        }
        private void listViewEx1_Update()
        {
            // The check and selection handlers are detached while rows are rebuilt, so filling the
            // list does not remap any field's attribute or change the selected field.
            listViewEx1.BeginUpdate();
            listViewEx1.SelectedIndexChanged -=
                new System.EventHandler(this.listViewEx1_SelectedIndexChanged);
            listViewEx1.ItemCheck -=
                new ItemCheckEventHandler(listViewEx1_ItemCheck);
            listViewEx1.Items.Clear();
            if (ExternalTableLink != null)
            {
                // Builds no rows after a data source change has reset the table index to -1.
                if (m_comboBoxTableIndex != -1)
                {
                    foreach (HmExternalFieldLink aExternalFieldLink in ExternalFieldLinks)
                    {
                        ListViewItem lvitem = new ListViewItem(string.Empty, 0);
                        // With nothing selected yet, the first field becomes the current one.
                        if (ExternalFieldLink == null)
                        {
                            ExternalFieldLink = aExternalFieldLink;
                        }
                        // A field counts as visible when it is mapped to a real attribute
                        // (AttributeID not 0); such rows start checked.
                        if (aExternalFieldLink.AttributeID != 0)
                        {
                            lvitem.Checked = true;
                        }
                        // Row order matches ExternalFieldLinks order, which both list handlers use
                        // to map a row index back to its field link.
                        lvitem.SubItems.Add(aExternalFieldLink.Field);
                        listViewEx1.Items.Add(lvitem);
                    }
                }
            }
            listViewEx1.SelectedIndexChanged +=
                new System.EventHandler(this.listViewEx1_SelectedIndexChanged);
            listViewEx1.ItemCheck +=
                new ItemCheckEventHandler(listViewEx1_ItemCheck);
            listViewEx1.EndUpdate();
        }
        private void listViewEx1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // MultiSelect is off, so the first selected index is the only one; clearing the
            // selection clears ExternalFieldLink.
            ListView lv = (ListView)sender;
            if (lv.SelectedIndices.Count != 0)
            {
                ExternalFieldLink = (HmExternalFieldLink)ExternalFieldLinks[lv.SelectedIndices[0]];
            }
            else
            {
                ExternalFieldLink = null;
            }
        }
        private void listViewEx1_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Checking a field maps it to the customer node "Label" field; unchecking maps it to a
            // none field, which makes it hidden.
            IField none = new HmNoneField();
            IDomainElementManager dem =
                m_iproject.DomainDataSet.DomainElementManager((int)DomainElementType.CustomerNodeElementManager);
            ExternalFieldLink = (HmExternalFieldLink)ExternalFieldLinks[e.Index];
            // CurrentValue is the state before the click, so Unchecked here means the box is being
            // checked. An indeterminate state changes nothing.
            if (e.CurrentValue == CheckState.Unchecked)
            {
                ExternalFieldLink.FieldNameProperties =
                    NewFieldPropertiesObject(dem.ModelingElementField("Label"));
                ExternalFieldLink.Attribute = dem.ModelingElementField("Label");
            }
            else if (e.CurrentValue == CheckState.Checked)
            {
                ExternalFieldLink.FieldNameProperties =
                    NewFieldPropertiesObject(none);
                ExternalFieldLink.Attribute = none;
            }
        }
        private FieldNameProperties NewFieldPropertiesObject(IField field)
        {
            // Builds the properties from the current table's element type definition, so a table
            // must be chosen first.
            return HmModelBuilderDomainLibrary.NewFieldPropertiesObject(field,
                        ExternalTableLink.ElementTypeDefinition.CollectionFieldProperties);
        }
        private void comboBoxDataSource_Update()
        {
            ArrayList excdbtypes =
                HmExternalDatabaseType.AvailableExternalDatabaseTypes(this.m_arcGisHelper);
            comboBoxDataSource.BeginUpdate();
            // Rebinding from the available types list, which depends on whether an ArcGIS helper
            // exists, shows each type by its Label.
            this.comboBoxDataSource.DataSource = excdbtypes;
            this.comboBoxDataSource.DisplayMember = "Label";
            comboBoxDataSource.EndUpdate();
            // Setting SelectedIndex in code does not reload, because the change handler ignores
            // events when the combo has no focus.
            this.comboBoxDataSource.SelectedIndex =
                GetIndexOfDatabaseType(m_externalDatabaseLink.ExternalDatabaseType);
        }
        /// <summary>
        /// Matches types by ID, not by object, since the link's type need not be the same instance
        /// as the listed one; a type not in the list gives index 0.
        /// </summary>
        private int GetIndexOfDatabaseType(IExternalDatabaseType aexdbtype)
        {
            int i = 0;
            string Comparison = aexdbtype.Label;
            foreach (IExternalDatabaseType aexdbtype2 in this.comboBoxDataSource.Items)
            {
                if (aexdbtype2.ID == aexdbtype.ID)
                {
                    return i;
                }
                i = i + 1;
            }
            return 0;
        }
        /// <summary>
        /// Order matters: old path and key entries are cleared first, then the table list is taken
        /// from the link before the path, tables, preview and field list are rebuilt from it.
        /// </summary>
        private void HandleDatasourceChanged()
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                textBoxPathClear();
                comboBoxKeyFieldClear();
                ExternalTableLinks = m_externalDatabaseLink.ExternalTableLinks;
                textBoxPath_Update();
                comboBoxTable_Update();
                if (tabControl1.SelectedTab == tabPage2)
                {
                    dataGridPreview_Update();
                }
                listViewEx1_Update();
            }
            catch (System.Exception excep)
            {
                // Any failure is traced and shown to the user instead of escaping the event; the
                // finally block always restores the cursor.
                TraceLibrary.WriteLine(HmTraceLevel.Release, typeof(HmExternalDatabasePage1), "HandleDatasourceChanged", excep);
                MessageBoxLibrary.ShowException(this, excep, TextManager.Current["MBName"], this);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        private void textBoxPathClear()
        {
            textBoxPath.Text = string.Empty;
        }
        private void textBoxPath_Update()
        {
            // Shows the link's display form of the source path; the box is read-only, so the path
            // changes only through Browse or a new type.
            textBoxPath.Text = this.m_externalDatabaseLink.FriendlyExternalDataSourcePath();
        }
        private void comboBoxKeyFieldClear()
        {
            comboBoxKeyField.BeginUpdate();
            comboBoxKeyField.Items.Clear();
            comboBoxKeyField.EndUpdate();
        }
        private void comboBoxDataSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only a change the user makes is handled; the changes raised by binding or setting
            // SelectedIndex in code return here.
            if (!((ComboBox)sender).Focused)
            {
                return;
            }
            IExternalDatabaseType eTableType = (IExternalDatabaseType)this.comboBoxDataSource.SelectedItem;
            this.m_tempDatabaseType = this.m_externalDatabaseLink.ExternalDatabaseType;
            // Picking the type already in use does nothing; a new type resets the table index to
            // -1 and reloads everything from the link.
            if (this.m_externalDatabaseLink.ExternalDatabaseType.ID != eTableType.ID)
            {
                this.m_externalDatabaseLink.ExternalDatabaseType = eTableType;
                m_comboBoxTableIndex = -1;
                HandleDatasourceChanged();
            }
        }
        private void comboBoxTable_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores the event when the source has no tables or when no table index is set, as
            // during a rebuild after a source change.
            if (m_externalDatabaseLink.ExternalTableLinks.Count == 0)
            {
                return;
            }
            if (m_comboBoxTableIndex == -1)
            {
                return;
            }
            // Clears IsSelected on the old table before marking the new one, so only one table
            // carries the flag.
            ExternalTableLink = (IExternalTableLink)this.m_externalDatabaseLink.ExternalTableLinks[m_comboBoxTableIndex];
            ExternalTableLink.IsSelected = false;
            m_comboBoxTableIndex = this.comboBoxTable.SelectedIndex;
            ExternalTableLink = (IExternalTableLink)this.m_externalDatabaseLink.ExternalTableLinks[m_comboBoxTableIndex];
            ExternalTableLink.IsSelected = true;
            // The field list, key choices and an open preview all depend on the chosen table, so
            // each is rebuilt.
            listViewEx1_Update();
            this.comboBoxKeyField_Update();
            if (tabControl1.SelectedTab == tabPage2)
            {
                dataGridPreview_Update();
            }
        }
        private void InitializecomboBoxTable()
        {
            ArrayList extablelinks = new ArrayList();
            int selectedItem = 0;
            // Set to -1 before binding so that the change event raised by assigning DataSource
            // returns early in the table handler.
            m_comboBoxTableIndex = -1;
            foreach (IExternalTableLink aExternalTableLinkd in ExternalTableLinks)
            {
                string asTablelinks = ModelBuilderFormLibrary.GetTableLinkDescription(aExternalTableLinkd);
                extablelinks.Add(asTablelinks);
                // If more than one table is flagged, the last one wins; for example with three
                // tables and only the second flagged, the index becomes 1.
                if (aExternalTableLinkd.IsSelected)
                {
                    m_comboBoxTableIndex = selectedItem;
                }
                selectedItem++;
            }
            this.comboBoxTable.DataSource = extablelinks;
            this.comboBoxTable.SelectedIndex = m_comboBoxTableIndex;
            if (m_comboBoxTableIndex > -1)
            {
                ExternalTableLink = (IExternalTableLink)this.m_externalDatabaseLink.ExternalTableLinks[m_comboBoxTableIndex];
            }
        }
        private void comboBoxTable_Update()
        {
            ArrayList extablelinks = new ArrayList();
            int selectedItem = 0;
            foreach (IExternalTableLink aExternalTableLinkd in ExternalTableLinks)
            {
                string asTablelinks = ModelBuilderFormLibrary.GetTableLinkDescription(aExternalTableLinkd);

                // Clears IsSelected on every table except the one at the combo's current position,
                // taken before the list is rebound.
                if (selectedItem != this.comboBoxTable.SelectedIndex)
                {
                    aExternalTableLinkd.IsSelected = false;
                }
                extablelinks.Add(asTablelinks);
                selectedItem++;
            }
            // After a source change the index is -1, so the first table is chosen: with three
            // tables it becomes 0, and with none it stays -1.
            if ((extablelinks.Count > 0) &&
                (m_comboBoxTableIndex == -1))
            {
                m_comboBoxTableIndex = 0;
            }
            if (extablelinks.Count == 0)
            {
                m_comboBoxTableIndex = -1;
            }
            this.comboBoxTable.DataSource = extablelinks;
            if (m_comboBoxTableIndex >= 0)
            {
                ExternalTableLink = (IExternalTableLink)this.m_externalDatabaseLink.ExternalTableLinks[m_comboBoxTableIndex];
                this.comboBoxTable.SelectedIndex = m_comboBoxTableIndex;
            }
            // Key choices are rebuilt only when there are tables, since they come from the current
            // table's fields.
            if (extablelinks.Count > 0)
            {
                this.comboBoxKeyField_Update();
            }
        }
        private void comboBoxKeyField_Update()
        {
            this.comboBoxKeyField.BeginUpdate();
            this.comboBoxKeyField.Items.Clear();
            // The blank first entry stands for "no key field" and is the fallback when the saved
            // key is not among the fields.
            this.comboBoxKeyField.Items.Add("");
            foreach (HmExternalFieldLink aExternalFieldLink in ExternalFieldLinks)
            {
                this.comboBoxKeyField.Items.Add(aExternalFieldLink.Field);
            }
            // A table with no saved key gets no selection, because the list was just cleared.
            if (ExternalTableLink.KeyField != null)
            {
                this.comboBoxKeyField.SelectedItem = ExternalTableLink.KeyField;
                if (comboBoxKeyField.SelectedIndex < 0)
                {
                    comboBoxKeyField.SelectedIndex = 0;
                }
            }
            this.comboBoxKeyField.EndUpdate();
        }
        private void comboBoxKeyField_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stores the chosen field name on the table; choosing the blank entry stores an empty
            // string.
            ExternalTableLink.KeyField =
                (string)comboBoxKeyField.SelectedItem;
        }
        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            IExternalDatabaseType type = this.m_externalDatabaseLink.ExternalDatabaseType;
            // Reloads only when a data source was actually chosen; cancelling the browse leaves
            // everything as it was.
            if (type.BrowseForDataSource(m_externalDatabaseLink, false))
            {
                m_tempDatabaseType = null;
                m_comboBoxTableIndex = -1;
                HandleDatasourceChanged();
                // A source without tables shows an information message and leaves no table chosen;
                // otherwise the first table is selected.
                if (m_externalDatabaseLink.ExternalTableLinks.Count == 0)
                {
                    MessageBoxLibrary.ShowInfo(this, TextManager.Current["MBPage1WarningEmptyDataSource"], TextManager.Current["MBName"]);
                    return;
                }
                this.comboBoxTable.SelectedIndex = 0;
            }
        }
        #endregion

        #region Methods - private
        private void dataGridPreview_Update()
        {
            Cursor.Current = Cursors.WaitCursor;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // The grid is cleared first so that an invalid table or a failed query never
                // leaves rows from the old table on screen.
                dataGridPreview.DataSource = null;
                dataGridPreview.Refresh();
                if (ExternalTableLink != null)
                {
                    if (ExternalTableLink.IsValid)
                    {
                        // Lets the cleared grid repaint before the query that may be slow runs.
                        Application.DoEvents();
                        this.Cursor = Cursors.WaitCursor;
                        DataView dataView = this.m_externalDatabaseLink.GetDataView(ExternalTableLink);
                        this.dataGridPreview.DataSource = dataView;
                        dataGridPreview.Refresh();
                    }
                }
            }
            catch(Exception excep)
            {
                // Query errors are shown as a warning and leave the grid empty; the finally block
                // always restores both cursors.
                MessageBoxLibrary.ShowWarning(excep.Message, TextManager.Current["MBName"]);
            }
            finally
            {
                Cursor = Cursors.Default;
                Cursor.Current = Cursors.Default;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// ArrayList.Clone is shallow, so the cached list holds the same table link objects the
        /// link holds.
        /// </summary>
        private ArrayList ExternalTableLinks
        {
            get
            {
                if (m_externalTableLinks == null)
                {
                    m_externalTableLinks = (ArrayList)m_externalDatabaseLink.ExternalTableLinks.Clone();
                }
                return m_externalTableLinks;
            }
            set
            {
                m_externalTableLinks = value;
            }
        }
        private IExternalTableLink ExternalTableLink
        {
            get
            {
                return m_externalTableLink;
            }
            set
            {
                m_externalTableLink = value;
            }
        }
        /// <summary>
        /// Reads through the current table link, so callers must make sure ExternalTableLink is
        /// set.
        /// </summary>
        private ArrayList ExternalFieldLinks
        {
            get
            {
                return ExternalTableLink.ExternalFieldLinks;
            }
        }
        private HmExternalFieldLink ExternalFieldLink
        {
            get
            {
                return m_externalFieldLink;
            }
            set
            {
                m_externalFieldLink = value;
            }
        }
        private bool HasOracleSupport
        {
            get
            {
                return true;
            }
        }
        private bool ShouldManuallyLoadDlls
        {
            get
            {
                return m_shouldManuallyLoadDlls;
            }
        }

        #endregion Properties

        #region IModelBuilderUICallback Members

        public CustomerExtDFormModel CustomerExtDFormModel
        {
            get { return m_customerExtDFormModel; }
        }

        /// <summary>
        /// Shows the connection dialog modally; it edits formModel, and the method returns true
        /// only on OK.
        /// </summary>
        public bool ShowOracleConnectionForm(HmOracleConnectionFormModel formModel)
        {
            HmOracleConnectionForm oracleConnectionForm = new HmOracleConnectionForm(formModel, ShouldManuallyLoadDlls);
            return oracleConnectionForm.ShowDialog() == DialogResult.OK;
        }

        /// <summary>
        /// Asks only for the password, starting from a model with no password; returns the typed
        /// password on OK and null on cancel.
        /// </summary>
        public string RequestOraclePassword(string userName, string connectionInfoString, bool retrieveOnlyUserTables)
        {
            HmOracleConnectionFormModel formModel = new HmOracleConnectionFormModel(userName, null, connectionInfoString, false, retrieveOnlyUserTables);
            HmOracleConnectionForm oracleConnectionForm = new HmOracleConnectionForm(formModel, ShouldManuallyLoadDlls);
            return oracleConnectionForm.ShowDialog() == DialogResult.OK 
                ? formModel.Password
                : null;
        }

        /// <summary>
        /// selectedSchema is passed in as the starting choice and replaced only when the user
        /// confirms with OK.
        /// </summary>
        public bool ShowAvailableECSchemas(System.Collections.Generic.IEnumerable<IHmECSchemaAdapter> ecSchemas, ref IHmECSchemaAdapter selectedSchema)
        {
            HmECSchemaSelectorForm schemaSelectorForm = new HmECSchemaSelectorForm(ecSchemas, selectedSchema);
            if (schemaSelectorForm.ShowDialog(this) == DialogResult.OK)
            {
                selectedSchema = schemaSelectorForm.SelectedSchema;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Starts the shared animation with this form as its owner; StopAnimationForm ends it.
        /// </summary>
        public void StartAnimationForm(string task)
        {
            AnimationFormManager.Current.StartAnimation(task, this);
        }

        public void StopAnimationForm()
        {
            AnimationFormManager.Current.StopAnimation();
        }

        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion Dispose

        #region Windows Form Designer generated code
        /// <summary>
        /// The OK and Cancel buttons carry DialogResult values and serve as the form's Accept and
        /// Cancel buttons, which ShowDialog returns to ShowSetupDialog.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomerExtSetupForm));
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.textBoxPath = new System.Windows.Forms.TextBox();
            this.comboBoxTable = new ComboBoxHfwf();
            this.comboBoxDataSource = new ComboBoxHfwf();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.comboBoxKeyField = new ComboBoxHfwf();
            this.listViewEx1 = new ListViewEx();
            this.m_columnVisible = new System.Windows.Forms.ColumnHeader();
            this.m_columnField = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.dataGridPreview = new System.Windows.Forms.DataGrid();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridPreview)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // textBoxPath
            // 
            resources.ApplyResources(this.textBoxPath, "textBoxPath");
            this.textBoxPath.Name = "textBoxPath";
            this.textBoxPath.ReadOnly = true;
            // 
            // comboBoxTable
            // 
            resources.ApplyResources(this.comboBoxTable, "comboBoxTable");
            this.comboBoxTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTable.FormattingEnabled = true;
            this.comboBoxTable.Name = "comboBoxTable";
            this.comboBoxTable.SelectedIndexChanged += new System.EventHandler(this.comboBoxTable_SelectedIndexChanged);
            // 
            // comboBoxDataSource
            // 
            resources.ApplyResources(this.comboBoxDataSource, "comboBoxDataSource");
            this.comboBoxDataSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDataSource.FormattingEnabled = true;
            this.comboBoxDataSource.Name = "comboBoxDataSource";
            this.comboBoxDataSource.SelectedIndexChanged += new System.EventHandler(this.comboBoxDataSource_SelectedIndexChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.comboBoxKeyField);
            this.tabPage1.Controls.Add(this.listViewEx1);
            this.tabPage1.Controls.Add(this.label1);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // comboBoxKeyField
            // 
            resources.ApplyResources(this.comboBoxKeyField, "comboBoxKeyField");
            this.comboBoxKeyField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxKeyField.FormattingEnabled = true;
            this.comboBoxKeyField.Name = "comboBoxKeyField";
            this.comboBoxKeyField.SelectedIndexChanged += new System.EventHandler(this.comboBoxKeyField_SelectedIndexChanged);
            // 
            // listViewEx1
            // 
            resources.ApplyResources(this.listViewEx1, "listViewEx1");
            this.listViewEx1.CheckBoxes = true;
            this.listViewEx1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_columnVisible,
            this.m_columnField});
            this.listViewEx1.FullRowSelect = true;
            this.listViewEx1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewEx1.HideSelection = false;
            this.listViewEx1.MultiSelect = false;
            this.listViewEx1.Name = "listViewEx1";
            this.listViewEx1.UseCompatibleStateImageBehavior = false;
            this.listViewEx1.View = System.Windows.Forms.View.Details;
            this.listViewEx1.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listViewEx1_ItemCheck);
            this.listViewEx1.SelectedIndexChanged += new System.EventHandler(this.listViewEx1_SelectedIndexChanged);
            // 
            // m_columnVisible
            // 
            resources.ApplyResources(this.m_columnVisible, "m_columnVisible");
            // 
            // m_columnField
            // 
            resources.ApplyResources(this.m_columnField, "m_columnField");
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.dataGridPreview);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // dataGridPreview
            // 
            resources.ApplyResources(this.dataGridPreview, "dataGridPreview");
            this.dataGridPreview.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridPreview.CaptionVisible = false;
            this.dataGridPreview.DataMember = "";
            this.dataGridPreview.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridPreview.Name = "dataGridPreview";
            this.dataGridPreview.ReadOnly = true;
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // CustomerExtSetupForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.textBoxPath);
            this.Controls.Add(this.comboBoxTable);
            this.Controls.Add(this.comboBoxDataSource);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomerExtSetupForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.CustomerExtSetupForm_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridPreview)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Other
        #endregion Other
    }
}
