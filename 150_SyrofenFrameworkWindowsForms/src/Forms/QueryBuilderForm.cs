/*
 * Provides a dialog for composing a SQL-style query string for a query element. The user builds
 * the text by clicking operator buttons, double-clicking field names and sample values, or
 * pasting. A field list and a unique-values list are both bound to editor models owned by
 * QueryBuilderFormModel. Selecting a field only enables a Refresh button until that field's values
 * have been requested once. After that, values load directly whenever the same list position is
 * selected again. The text is committed to the model on OK, Validate and Apply. Closing with OK
 * validates first when the stored "validate on OK" setting is on.
 */
namespace Syrofen.Framework.Windows.Forms.Forms
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;

	using Syrofen.Support.Support;
	using Syrofen.Support.Library;
	using Syrofen.Support.Units;
	using Syrofen.Framework.Support;
	using Syrofen.Domain;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.Adapting;

	using Syrofen.Framework.Windows.Forms.Application;
	using Syrofen.Framework.Windows.Forms.Components;
	using Syrofen.Framework.Windows.Forms.Library;
	using Syrofen.Framework.Windows.Forms.Forms.Components;

	public class QueryBuilderForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenForm
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Button buttonSQLEquals;
		private System.Windows.Forms.Button buttonSQLLike;
		private System.Windows.Forms.Button buttonSQLAnd;
		private System.Windows.Forms.Button buttonSQLOr;
		private System.Windows.Forms.Button buttonSQLNotEqual;
		private System.Windows.Forms.Button buttonSQLGreaterThanEqualTo;
		private System.Windows.Forms.Button buttonSQLLessThanEqualTo;
		private System.Windows.Forms.Button buttonSQLBracket;
		private System.Windows.Forms.Button buttonGreaterThan;
		private System.Windows.Forms.Button buttonSQLLessThan;
		private System.Windows.Forms.Button buttonSQLUnderScore;
		private System.Windows.Forms.Button buttonSQLPercent;
		private System.Windows.Forms.Label labelFields;
		private System.Windows.Forms.Label labelUniqueValues;
		private System.Windows.Forms.StatusBar statusBar;
		private Syrofen.Framework.Windows.Forms.Components.ListViewControl listViewControlFields;
		private Syrofen.Framework.Windows.Forms.Components.ListViewControl listViewControlUniqueValues;
		private System.Windows.Forms.TextBox textBoxSQLString;
		private System.Windows.Forms.StatusBarPanel statusBarPanelValidated;
		private System.Windows.Forms.StatusBarPanel statusBarPanelReturnedElements;
		private System.Windows.Forms.ToolBar toolBarQueryBuilder;
		private System.Windows.Forms.ToolBarButton toolBarButtonCopy;
		private System.Windows.Forms.ToolBarButton toolBarButtonPaste;
		private System.Windows.Forms.ToolBar toolBarUniqueValues;
		private System.Windows.Forms.ToolBarButton toolBarButtonRefresh;
	
		private System.Windows.Forms.CheckBox checkBoxValidateOnOK;
		private Syrofen.Framework.Windows.Forms.Forms.Components.QuickAttributeSelectionUserControl quickAttributeSelectionUserControl;
		private System.Windows.Forms.ToolBarButton toolBarButtonApply;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlSelectionType;

		/// <summary>
		/// Lazily built by the QuickAttributeSelectionUserControlModel property and then reused for
		/// the life of the form.
		/// </summary>
		private QuickAttributeSelectionUserControlModel m_QuickAttributeSelectionUserControlModel = null;

		#region members
		/// <summary>
		/// Keys are positions in the fields list, boxed as ints, so Hashtable matches them by
		/// value. Only whether a key is present is tested. A present key means that position's
		/// unique values have been requested, so HandleRefreshUniqueValues loads them directly
		/// instead of just enabling Refresh.
		/// </summary>
		private IDictionary m_uniqueValuesMap = null;

		#endregion

		#region constructors and destructors

		/// <summary>
		/// IsOpened starts false so that unique values are not loaded before the form has opened.
		/// </summary>
		public QueryBuilderForm() : base()
		{
			InitializeComponent();

			IsOpened = false;
		}

		/// <summary>
		/// The model passed here is what the QueryBuilderFormModel property later casts FormModel
		/// back to.
		/// </summary>
		public QueryBuilderForm(QueryBuilderFormModel aformModel) : base(aformModel)
		{
			InitializeComponent();

			IsOpened = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components stays null from InitializeComponent and is only created in
			// InitializeVisually. Disposing it there also disposes the image lists registered with
			// it.
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region implementation
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QueryBuilderForm));
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.statusBarPanelReturnedElements = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelValidated = new System.Windows.Forms.StatusBarPanel();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonSQLEquals = new System.Windows.Forms.Button();
			this.buttonSQLLike = new System.Windows.Forms.Button();
			this.buttonSQLAnd = new System.Windows.Forms.Button();
			this.buttonSQLOr = new System.Windows.Forms.Button();
			this.buttonSQLNotEqual = new System.Windows.Forms.Button();
			this.buttonSQLGreaterThanEqualTo = new System.Windows.Forms.Button();
			this.buttonSQLLessThanEqualTo = new System.Windows.Forms.Button();
			this.buttonSQLBracket = new System.Windows.Forms.Button();
			this.buttonGreaterThan = new System.Windows.Forms.Button();
			this.buttonSQLLessThan = new System.Windows.Forms.Button();
			this.buttonSQLUnderScore = new System.Windows.Forms.Button();
			this.buttonSQLPercent = new System.Windows.Forms.Button();
			this.listViewControlFields = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
			this.listViewControlUniqueValues = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
			this.textBoxSQLString = new System.Windows.Forms.TextBox();
			this.labelFields = new System.Windows.Forms.Label();
			this.labelUniqueValues = new System.Windows.Forms.Label();
			this.toolBarQueryBuilder = new System.Windows.Forms.ToolBar();
			this.toolBarButtonCopy = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonPaste = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonApply = new System.Windows.Forms.ToolBarButton();
			this.toolBarUniqueValues = new System.Windows.Forms.ToolBar();
			this.toolBarButtonRefresh = new System.Windows.Forms.ToolBarButton();
			this.checkBoxValidateOnOK = new System.Windows.Forms.CheckBox();
			this.quickAttributeSelectionUserControl = new Syrofen.Framework.Windows.Forms.Forms.Components.QuickAttributeSelectionUserControl();
			this.fieldDefinitionControlSelectionType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelReturnedElements)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelValidated)).BeginInit();
			this.SuspendLayout();
			// 
			// statusBar
			// 
			resources.ApplyResources(this.statusBar, "statusBar");
			this.statusBar.Name = "statusBar";
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																										 this.statusBarPanelReturnedElements,
																										 this.statusBarPanelValidated});
			this.helpProviderSyrofenForm.SetShowHelp(this.statusBar, ((bool)(resources.GetObject("statusBar.ShowHelp"))));
			this.statusBar.ShowPanels = true;
			// 
			// statusBarPanelReturnedElements
			// 
			this.statusBarPanelReturnedElements.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			resources.ApplyResources(this.statusBarPanelReturnedElements, "statusBarPanelReturnedElements");
			// 
			// statusBarPanelValidated
			// 
			resources.ApplyResources(this.statusBarPanelValidated, "statusBarPanelValidated");
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Name = "buttonOK";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			// 
			// buttonSQLEquals
			// 
			resources.ApplyResources(this.buttonSQLEquals, "buttonSQLEquals");
			this.buttonSQLEquals.Name = "buttonSQLEquals";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonSQLEquals, ((bool)(resources.GetObject("buttonSQLEquals.ShowHelp"))));
			this.buttonSQLEquals.Click += new System.EventHandler(this.buttonSQLEquals_Click);
			// 
			// buttonSQLLike
			// 
			resources.ApplyResources(this.buttonSQLLike, "buttonSQLLike");
			this.buttonSQLLike.Name = "buttonSQLLike";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonSQLLike, ((bool)(resources.GetObject("buttonSQLLike.ShowHelp"))));
			this.buttonSQLLike.Click += new System.EventHandler(this.buttonSQLLike_Click);
			// 
			// buttonSQLAnd
			// 
			resources.ApplyResources(this.buttonSQLAnd, "buttonSQLAnd");
			this.buttonSQLAnd.Name = "buttonSQLAnd";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonSQLAnd, ((bool)(resources.GetObject("buttonSQLAnd.ShowHelp"))));
			this.buttonSQLAnd.Click += new System.EventHandler(this.buttonSQLAnd_Click);
			// 
			// buttonSQLOr
			// 
			resources.ApplyResources(this.buttonSQLOr, "buttonSQLOr");
			this.buttonSQLOr.Name = "buttonSQLOr";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonSQLOr, ((bool)(resources.GetObject("buttonSQLOr.ShowHelp"))));
			this.buttonSQLOr.Click += new System.EventHandler(this.buttonSQLOr_Click);
			// 
			// buttonSQLNotEqual
			// 
			resources.ApplyResources(this.buttonSQLNotEqual, "buttonSQLNotEqual");
			this.buttonSQLNotEqual.Name = "buttonSQLNotEqual";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonSQLNotEqual, ((bool)(resources.GetObject("buttonSQLNotEqual.ShowHelp"))));
			this.buttonSQLNotEqual.Click += new System.EventHandler(this.buttonSQLNotEqual_Click);
			// 
			// buttonSQLGreaterThanEqualTo
			// 
			resources.ApplyResources(this.buttonSQLGreaterThanEqualTo, "buttonSQLGreaterThanEqualTo");
			this.buttonSQLGreaterThanEqualTo.Name = "buttonSQLGreaterThanEqualTo";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonSQLGreaterThanEqualTo, ((bool)(resources.GetObject("buttonSQLGreaterThanEqualTo.ShowHelp"))));
			this.buttonSQLGreaterThanEqualTo.Click += new System.EventHandler(this.buttonSQLGreaterThanEqualTo_Click);
			// 
			// buttonSQLLessThanEqualTo
			// 
			resources.ApplyResources(this.buttonSQLLessThanEqualTo, "buttonSQLLessThanEqualTo");
			this.buttonSQLLessThanEqualTo.Name = "buttonSQLLessThanEqualTo";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonSQLLessThanEqualTo, ((bool)(resources.GetObject("buttonSQLLessThanEqualTo.ShowHelp"))));
			this.buttonSQLLessThanEqualTo.Click += new System.EventHandler(this.buttonSQLLessThanEqualTo_Click);
			// 
			// buttonSQLBracket
			// 
			resources.ApplyResources(this.buttonSQLBracket, "buttonSQLBracket");
			this.buttonSQLBracket.Name = "buttonSQLBracket";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonSQLBracket, ((bool)(resources.GetObject("buttonSQLBracket.ShowHelp"))));
			this.buttonSQLBracket.Click += new System.EventHandler(this.buttonSQLBracket_Click);
			// 
			// buttonGreaterThan
			// 
			resources.ApplyResources(this.buttonGreaterThan, "buttonGreaterThan");
			this.buttonGreaterThan.Name = "buttonGreaterThan";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonGreaterThan, ((bool)(resources.GetObject("buttonGreaterThan.ShowHelp"))));
			this.buttonGreaterThan.Click += new System.EventHandler(this.buttonGreaterThan_Click);
			// 
			// buttonSQLLessThan
			// 
			resources.ApplyResources(this.buttonSQLLessThan, "buttonSQLLessThan");
			this.buttonSQLLessThan.Name = "buttonSQLLessThan";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonSQLLessThan, ((bool)(resources.GetObject("buttonSQLLessThan.ShowHelp"))));
			this.buttonSQLLessThan.Click += new System.EventHandler(this.buttonSQLLessThan_Click);
			// 
			// buttonSQLUnderScore
			// 
			resources.ApplyResources(this.buttonSQLUnderScore, "buttonSQLUnderScore");
			this.buttonSQLUnderScore.Name = "buttonSQLUnderScore";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonSQLUnderScore, ((bool)(resources.GetObject("buttonSQLUnderScore.ShowHelp"))));
			this.buttonSQLUnderScore.Click += new System.EventHandler(this.buttonSQLUnderScore_Click);
			// 
			// buttonSQLPercent
			// 
			resources.ApplyResources(this.buttonSQLPercent, "buttonSQLPercent");
			this.buttonSQLPercent.Name = "buttonSQLPercent";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonSQLPercent, ((bool)(resources.GetObject("buttonSQLPercent.ShowHelp"))));
			this.buttonSQLPercent.Click += new System.EventHandler(this.buttonSQLPercent_Click);
			// 
			// listViewControlFields
			// 
			resources.ApplyResources(this.listViewControlFields, "listViewControlFields");
			this.listViewControlFields.BackColor = System.Drawing.SystemColors.Window;
			this.listViewControlFields.ListViewLargeImageList = null;
			this.listViewControlFields.ListViewModel = null;
			this.listViewControlFields.ListViewSmallImageList = null;
			this.listViewControlFields.Name = "listViewControlFields";
			this.listViewControlFields.OverrideDoubleClick = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlFields, ((bool)(resources.GetObject("listViewControlFields.ShowHelp"))));
			// 
			// listViewControlUniqueValues
			// 
			resources.ApplyResources(this.listViewControlUniqueValues, "listViewControlUniqueValues");
			this.listViewControlUniqueValues.BackColor = System.Drawing.SystemColors.Window;
			this.listViewControlUniqueValues.ListViewLargeImageList = null;
			this.listViewControlUniqueValues.ListViewModel = null;
			this.listViewControlUniqueValues.ListViewSmallImageList = null;
			this.listViewControlUniqueValues.Name = "listViewControlUniqueValues";
			this.listViewControlUniqueValues.OverrideDoubleClick = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlUniqueValues, ((bool)(resources.GetObject("listViewControlUniqueValues.ShowHelp"))));
			// 
			// textBoxSQLString
			// 
			resources.ApplyResources(this.textBoxSQLString, "textBoxSQLString");
			this.textBoxSQLString.HideSelection = false;
			this.textBoxSQLString.Name = "textBoxSQLString";
			this.helpProviderSyrofenForm.SetShowHelp(this.textBoxSQLString, ((bool)(resources.GetObject("textBoxSQLString.ShowHelp"))));
			this.textBoxSQLString.TextChanged += new System.EventHandler(this.textBoxSQLString_TextChanged);
			// 
			// labelFields
			// 
			resources.ApplyResources(this.labelFields, "labelFields");
			this.labelFields.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelFields.Name = "labelFields";
			this.helpProviderSyrofenForm.SetShowHelp(this.labelFields, ((bool)(resources.GetObject("labelFields.ShowHelp"))));
			// 
			// labelUniqueValues
			// 
			resources.ApplyResources(this.labelUniqueValues, "labelUniqueValues");
			this.labelUniqueValues.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelUniqueValues.Name = "labelUniqueValues";
			this.helpProviderSyrofenForm.SetShowHelp(this.labelUniqueValues, ((bool)(resources.GetObject("labelUniqueValues.ShowHelp"))));
			// 
			// toolBarQueryBuilder
			// 
			resources.ApplyResources(this.toolBarQueryBuilder, "toolBarQueryBuilder");
			this.toolBarQueryBuilder.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																									this.toolBarButtonCopy,
																									this.toolBarButtonPaste,
																									this.toolBarButtonApply});
			this.toolBarQueryBuilder.Divider = false;
			this.toolBarQueryBuilder.Name = "toolBarQueryBuilder";
			this.helpProviderSyrofenForm.SetShowHelp(this.toolBarQueryBuilder, ((bool)(resources.GetObject("toolBarQueryBuilder.ShowHelp"))));
			this.toolBarQueryBuilder.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarQueryBuilder_ButtonClick);
			// 
			// toolBarButtonCopy
			// 
			this.toolBarButtonCopy.Name = "toolBarButtonCopy";
			this.toolBarButtonCopy.Tag = "Copy";
			// 
			// toolBarButtonPaste
			// 
			this.toolBarButtonPaste.Name = "toolBarButtonPaste";
			this.toolBarButtonPaste.Tag = "Paste";
			// 
			// toolBarButtonApply
			// 
			this.toolBarButtonApply.Name = "toolBarButtonApply";
			this.toolBarButtonApply.Tag = "Apply";
			// 
			// toolBarUniqueValues
			// 
			resources.ApplyResources(this.toolBarUniqueValues, "toolBarUniqueValues");
			this.toolBarUniqueValues.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																									this.toolBarButtonRefresh});
			this.toolBarUniqueValues.Divider = false;
			this.toolBarUniqueValues.Name = "toolBarUniqueValues";
			this.helpProviderSyrofenForm.SetShowHelp(this.toolBarUniqueValues, ((bool)(resources.GetObject("toolBarUniqueValues.ShowHelp"))));
			this.toolBarUniqueValues.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarUniqueValues_ButtonClick);
			// 
			// toolBarButtonRefresh
			// 
			this.toolBarButtonRefresh.Name = "toolBarButtonRefresh";
			this.toolBarButtonRefresh.Tag = "Refresh";
			// 
			// checkBoxValidateOnOK
			// 
			resources.ApplyResources(this.checkBoxValidateOnOK, "checkBoxValidateOnOK");
			this.checkBoxValidateOnOK.Name = "checkBoxValidateOnOK";
			this.helpProviderSyrofenForm.SetShowHelp(this.checkBoxValidateOnOK, ((bool)(resources.GetObject("checkBoxValidateOnOK.ShowHelp"))));
			// 
			// quickAttributeSelectionUserControl
			// 
			resources.ApplyResources(this.quickAttributeSelectionUserControl, "quickAttributeSelectionUserControl");
			this.quickAttributeSelectionUserControl.FilterFieldsByActiveSolver = false;
			this.quickAttributeSelectionUserControl.SyrofenContainerControlModel = null;
			this.quickAttributeSelectionUserControl.Name = "quickAttributeSelectionUserControl";
			this.quickAttributeSelectionUserControl.QuickAttributeButtonText = ">";
			this.helpProviderSyrofenForm.SetShowHelp(this.quickAttributeSelectionUserControl, ((bool)(resources.GetObject("quickAttributeSelectionUserControl.ShowHelp"))));
			// 
			// fieldDefinitionControlSelectionType
			// 
			resources.ApplyResources(this.fieldDefinitionControlSelectionType, "fieldDefinitionControlSelectionType");
			this.fieldDefinitionControlSelectionType.FieldDefinition = null;
			this.fieldDefinitionControlSelectionType.FieldDefinitionName = null;
			this.fieldDefinitionControlSelectionType.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlSelectionType.Name = "fieldDefinitionControlSelectionType";
			this.fieldDefinitionControlSelectionType.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlSelectionType, ((bool)(resources.GetObject("fieldDefinitionControlSelectionType.ShowHelp"))));
			this.fieldDefinitionControlSelectionType.UnitsContextMenu = false;
			// 
			// QueryBuilderForm
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.quickAttributeSelectionUserControl);
			this.Controls.Add(this.checkBoxValidateOnOK);
			this.Controls.Add(this.listViewControlUniqueValues);
			this.Controls.Add(this.toolBarUniqueValues);
			this.Controls.Add(this.toolBarQueryBuilder);
			this.Controls.Add(this.labelUniqueValues);
			this.Controls.Add(this.labelFields);
			this.Controls.Add(this.textBoxSQLString);
			this.Controls.Add(this.statusBar);
			this.Controls.Add(this.listViewControlFields);
			this.Controls.Add(this.buttonSQLPercent);
			this.Controls.Add(this.buttonSQLUnderScore);
			this.Controls.Add(this.buttonSQLLessThan);
			this.Controls.Add(this.buttonGreaterThan);
			this.Controls.Add(this.buttonSQLBracket);
			this.Controls.Add(this.buttonSQLLessThanEqualTo);
			this.Controls.Add(this.buttonSQLGreaterThanEqualTo);
			this.Controls.Add(this.buttonSQLNotEqual);
			this.Controls.Add(this.buttonSQLOr);
			this.Controls.Add(this.buttonSQLAnd);
			this.Controls.Add(this.buttonSQLLike);
			this.Controls.Add(this.buttonSQLEquals);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.fieldDefinitionControlSelectionType);
			this.FormHelpButton = this.buttonHelp;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "QueryBuilderForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelReturnedElements)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelValidated)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion

		#region properties

		protected override bool CallAsyncOpened
		{
			// Achtung!  This is necessary for Unique Values grid to properly display scrollbars upon load.
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Set true only in SyrofenForm_Opened. Unique values are not loaded while it is false.
		/// </summary>
		bool IsOpened
		{
			get;
			set;
		}

		/// <summary>
		/// Typed view of the base FormModel; all model calls in this form go through it.
		/// </summary>
		private QueryBuilderFormModel QueryBuilderFormModel
		{
			get
			{
				return (QueryBuilderFormModel) FormModel;
			}
		}
		/// <summary>
		/// Built on first read from the application model, the query element's type id and the
		/// modeling element type. Because of that, QueryBuilderFormModel must already be set when
		/// InitializeBindings first reads it.
		/// </summary>
		private QuickAttributeSelectionUserControlModel QuickAttributeSelectionUserControlModel
		{
			get
			{
				if (m_QuickAttributeSelectionUserControlModel == null)
				{
					m_QuickAttributeSelectionUserControlModel = new QuickAttributeSelectionUserControlModel((IDomainApplicationModel) QueryBuilderFormModel.AppModel, QueryBuilderFormModel.QueryElement.DomainElementTypeId, QueryBuilderFormModel.ModelingElementType);
				}
				return m_QuickAttributeSelectionUserControlModel;
			}
		}


		/// <summary>
		/// Creates the position map on first use, so callers never see null.
		/// </summary>
		private IDictionary UniqueValuesMap
		{
			get
			{
				if ( m_uniqueValuesMap == null )
				{
					m_uniqueValuesMap = new Hashtable();
				}
				return m_uniqueValuesMap;
			}
		}

		#endregion

		#region eventhandlers

		/// <summary>
		/// Each operator button inserts its token through AddToSQLString, which pads it with spaces
		/// as needed and puts the caret after it.
		/// </summary>
		private void buttonSQLEquals_Click(object sender, System.EventArgs e)
		{
			AddToSQLString("=");
		}

		private void buttonSQLNotEqual_Click(object sender, System.EventArgs e)
		{
			AddToSQLString("<>");
		}

		private void buttonSQLLike_Click(object sender, System.EventArgs e)
		{
			AddToSQLString("LIKE");
		}

		private void buttonGreaterThan_Click(object sender, System.EventArgs e)
		{
			AddToSQLString(">");
		}

		private void buttonSQLGreaterThanEqualTo_Click(object sender, System.EventArgs e)
		{
			AddToSQLString(">=");
		}

		private void buttonSQLAnd_Click(object sender, System.EventArgs e)
		{
			AddToSQLString("AND");
		}

		private void buttonSQLLessThan_Click(object sender, System.EventArgs e)
		{
			AddToSQLString("<");
		}

		private void buttonSQLLessThanEqualTo_Click(object sender, System.EventArgs e)
		{
			AddToSQLString("<=");
		}

		private void buttonSQLOr_Click(object sender, System.EventArgs e)
		{
			AddToSQLString("OR");
		}

		/// <summary>
		/// The wildcards are inserted without padding so they stay attached to the surrounding
		/// pattern text, e.g. caret after "ab" gives "ab_".
		/// </summary>
		private void buttonSQLUnderScore_Click(object sender, System.EventArgs e)
		{
			AddToSQLString("_", false);
		}

		private void buttonSQLPercent_Click(object sender, System.EventArgs e)
		{
			AddToSQLString("%", false);
		}

		private void buttonSQLBracket_Click(object sender, System.EventArgs e)
		{
			AddToSQLString("()");
			// Moves the caret back between the brackets. Example: text "a" with caret at 1 gets "
			// ()", giving "a ()" with caret at 4; this line then moves it to 3, inside the
			// brackets.
			textBoxSQLString.SelectionStart = textBoxSQLString.SelectionStart - 1;
		}

		private void buttonSQLNot_Click(object sender, System.EventArgs e)
		{
			AddToSQLString("NOT");
		}

		private void buttonSQLIs_Click(object sender, System.EventArgs e)
		{
			AddToSQLString("IS");
		}

		/// <summary>
		/// Form settings load before the base load runs. The query settings, which set the
		/// checkbox, are applied after it.
		/// </summary>
		protected override void SyrofenForm_Load(object sender, System.EventArgs e)
		{
			LoadFormSettings();

			base.SyrofenForm_Load(sender, e);

			LoadSettings();
		}

		protected override void SyrofenForm_Opened()
		{
			base.SyrofenForm_Opened();
			// The flag is set after the base handler completes. From then on
			// HandleRefreshUniqueValues may actually load values.
			IsOpened = true;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// This form's dialog result doesn't actually drive its modal and visible functionality.
			// Therefore, we need to set the DialogResult property before showing the form.
			this.DialogResult = DialogResult.OK;

			// The text is committed here. SyrofenForm_Closing then validates it if
			// checkBoxValidateOnOK is checked.
			QueryBuilderFormModel.CommitSQLStatement(textBoxSQLString.Text);
		}

		private void ListView_DoubleClick(object sender, System.EventArgs e)
		{
			// Inserts the name of the field at the fields list's current position, padded like an
			// operator.
			AddToSQLString(QueryBuilderFormModel.QueryFieldListViewEditorModel.NameAt(this.listViewControlFields.ListViewModel.Position));
		}

		private void listViewControlUniqueValues_DoubleClick(object sender, System.EventArgs e)
		{
			String stringValue = QueryBuilderFormModel.QueryUniqueValuesListViewEditorModel.NameAt(this.listViewControlUniqueValues.ListViewModel.Position);

			FieldDataType enumFieldDataType = QueryBuilderFormModel.QueryUniqueValuesListViewEditorModel.Field.FieldDataType;
			// Text values are wrapped in single quotes and inner quotes are doubled, e.g. O'Neil
			// becomes 'O''Neil'. A null value becomes ''. Other data types are inserted unquoted.
			if (enumFieldDataType == FieldDataType.Text || enumFieldDataType == FieldDataType.LongText) // character fields take quoted values
			{
				if (stringValue != null)
				{
					stringValue = stringValue.Replace("\'", "\'\'");
				}
				stringValue = "\'" + stringValue;
				stringValue += "\'";
			}

			this.AddToSQLString(stringValue);
		}

		private void textBoxSQLString_TextChanged(object sender, System.EventArgs e)
		{
			// Any edit clears the row-count and validated panels, because they described the
			// previous text.
			this.statusBarPanelReturnedElements.Text = String.Empty;
			this.statusBarPanelValidated.Text = String.Empty;
		}

		private void toolBarQueryBuilder_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Dispatches on the Tag string set in InitializeComponent; a tag with no matching case
			// does nothing.
			String tag = (String) e.Button.Tag;

			switch (tag)
			{
				case "Copy":
					this.HandleCopySQL();
					break;
				case "Paste":
					this.HandlePasteSQL();
					break;
				case "Validate":
					HandleValidateSQL();
					break;
				case "Apply":
					HandleApplySQL();
					break;
			}
		}

		private void toolBarUniqueValues_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			String tag = (String) e.Button.Tag;

			switch (tag)
			{
				case "Refresh":
					// Adding the key before the call makes HandleRefreshUniqueValues pass its "not
					// yet requested" check and load. The key is then kept so later selections of
					// this position load directly.
					UniqueValuesMap[this.listViewControlFields.ListViewModel.Position] = false;

					HandleRefreshUniqueValues();

					UniqueValuesMap[this.listViewControlFields.ListViewModel.Position] = true;
					break;
			}
		}

		private void listViewControlFields_PositionChanged(Object aobject, PositionEventArgs apea)
		{
			// Position -1 means no field is selected in the list.
			if (this.listViewControlFields.ListViewModel.Position == -1)
			{
				// There won't be any unique values, so just return.
				return;
			}

			// Useful only if two or more queries open so new queries don't get broken bindings or we're going to dispose
			// of the listview models these bindings are pointing to.
			if (listViewControlUniqueValues.ListViewModel == null)
			{
				// Rebinds only when the unique-values control has no model, e.g. after
				// HandleRefreshUniqueValues left it unbound.
				listViewControlUniqueValues.ListViewModel = QueryBuilderFormModel.QueryUniqueValuesListViewEditorModel;
				listViewControlUniqueValues.BindToListViewModel();
			}

			// Refresh is enabled only while the model reports no unique values for the current
			// field.
			this.toolBarButtonRefresh.Enabled = !QueryBuilderFormModel.HasUniqueValues();

			// For a position not yet in UniqueValuesMap this only enables Refresh; for a known
			// position it reloads the values.
			HandleRefreshUniqueValues();

			if (!QueryBuilderFormModel.HasUniqueValues())
			{
				// When no values are loaded, the model is still moved to the newly selected field,
				// passing false.
				QueryBuilderFormModel.RefreshListViewWithNewField(false);
			}
		}

		protected override void SyrofenForm_Closed(object sender, System.EventArgs e)
		{
			// Settings are saved before the base close handler runs.
			SaveFormSettings();

			base.SyrofenForm_Closed(sender, e);
		}

		protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancel skips validation. On any other result with the checkbox on, a failed
			// validation cancels the close so the user can correct the text.
			if (DialogResult != DialogResult.Cancel && checkBoxValidateOnOK.Checked)
			{
				Boolean validated = HandleValidateSQL();
				e.Cancel = !validated;
			}

			base.SyrofenForm_Closing(sender, e);
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// This form's dialog result doesn't actually drive its modal and visible functionality.
			// Therefore, we need to set the DialogResult property before showing the form.
			DialogResult = DialogResult.Cancel;

			// DialogResult is set before Close so SyrofenForm_Closing sees Cancel and skips
			// validation.
			Close();
		}

		private void quickAttributeSelectionUserControl_SelectionEnded(object sender, QuickAttributeSelectionEventArgs e)
		{
			// Moves the fields list to the field chosen in the quick-attribute control, then
			// refreshes the selection-type control.
			int intNewPosition = QueryBuilderFormModel.QueryFieldListViewEditorModel.GetPositionOfField(e.Field);
			QueryBuilderFormModel.QueryFieldListViewEditorModel.Position = intNewPosition;
			RefreshBoundControls(this, EventArgs.Empty);

			if (this.listViewControlFields.ListViewModel.Position == -1)
			{
				// Return because there can't be any unique values to show if the query doesn't have any fields.
				return;
			}

			// Useful only if two or more queries open so new queries don't get broken bindings or we're going to dispose
			// of the listview models these bindings are pointing to.
			if (listViewControlUniqueValues.ListViewModel == null)
			{
				listViewControlUniqueValues.ListViewModel = QueryBuilderFormModel.QueryUniqueValuesListViewEditorModel;
				listViewControlUniqueValues.BindToListViewModel();
			}

			this.toolBarButtonRefresh.Enabled = !QueryBuilderFormModel.HasUniqueValues();
			
			// Unlike the position handler, this asks the model to refresh with the current
			// HasUniqueValues result rather than calling HandleRefreshUniqueValues.
			QueryBuilderFormModel.RefreshListViewWithNewField(QueryBuilderFormModel.HasUniqueValues());
		}

		#endregion

		#region methods

		// Method accepts many inputs for [SQL] keys so that the keys
		// are more intuitive to identify and use.
		private void AddToSQLString(String astringToAppend)
		{
			// Operator and value tokens are padded with spaces by default.
			AddToSQLString(astringToAppend, true);
		}

		private void AddToSQLString(String astringToAppend, Boolean appendSpace)
		{
			// The caret is saved before Text is reassigned, because setting Text moves the caret.
			int startPosition = this.textBoxSQLString.SelectionStart;

			// Padding applies only when the selection is at most one character. A one-character
			// selection is left in place and the token is inserted at its start. Otherwise,
			// including every unpadded call, the selected text (if any) is removed first.
			if (this.textBoxSQLString.SelectionLength <= 1 && appendSpace)
			{
				// Caret at the start of non-empty text: a trailing space is added unless the text
				// already starts with one. Example: "abc" becomes "X abc".
				if (startPosition == 0 && this.textBoxSQLString.TextLength > 0 && this.textBoxSQLString.Text.StartsWith(" ") == false)
				{
					astringToAppend += " ";
				}

				// Caret in the middle: a space is added after the token unless the next character
				// is a space, and before it unless the previous one is. Example: "a=b" with caret
				// at 1 gives "a X =b".
				if (startPosition != 0 && startPosition != this.textBoxSQLString.TextLength)
				{
					if (this.textBoxSQLString.Text.Substring(startPosition, 1) != " ")
					{
						astringToAppend += " ";	
					}

					if (this.textBoxSQLString.Text.Substring(startPosition - 1, 1) != " ")
					{
						astringToAppend = " " + astringToAppend;	
					}
				}

				// Caret at the end of non-empty text that doesn't end with a space gets a leading
				// space. Example: "a" becomes "a X". Empty text gets the bare token.
				if (startPosition == this.textBoxSQLString.TextLength && this.textBoxSQLString.TextLength > 0 && this.textBoxSQLString.Text.EndsWith(" ") == false)
				{
					astringToAppend = " " + astringToAppend;
				}
			}
			else
			{
				this.textBoxSQLString.Text = this.textBoxSQLString.Text.Remove(this.textBoxSQLString.SelectionStart, this.textBoxSQLString.SelectionLength);
			}

			this.textBoxSQLString.Text = this.textBoxSQLString.Text.Insert(startPosition, astringToAppend);
			startPosition = startPosition + astringToAppend.Length;

			// The caret is placed after the inserted text with no selection, and focus returns so
			// typing can continue.
			this.textBoxSQLString.SelectionStart = startPosition;
			this.textBoxSQLString.SelectionLength = 0;
			this.textBoxSQLString.Focus();
		}

		private Boolean HandleValidateSQL()
		{
			Boolean success = false;
			
			// Commits first so the model validates exactly what is in the text box.
			QueryBuilderFormModel.CommitSQLStatement(textBoxSQLString.Text);

			try
			{
				// Any exception counts as invalid. Its message is shown and the method returns
				// false, which SyrofenForm_Closing uses to cancel the close.
				QueryBuilderFormModel.ValidateSQlStatement();
				success = true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, TextManager.Current["invalidSQLMessage"] + ex.Message, TextManager.Current["QueryBuilderError"], MessageBoxButtons.OK, MessageBoxIcon.Warning);
				statusBarPanelValidated.Text = String.Empty;
				success = false;
				return success;
			}

			statusBarPanelValidated.Text = TextManager.Current["validated"];
			return success;
		}

		private void HandleApplySQL()
		{
			// Commits the current text so the query that runs matches the text box.
			QueryBuilderFormModel.CommitSQLStatement(textBoxSQLString.Text);

			try
			{
				this.Cursor = Cursors.WaitCursor;
				// RunQuery returns the text shown in the returned-elements panel and in the
				// success box. The cursor is reset before that box opens; the finally block resets
				// it again when an exception skips that line.
				statusBarPanelReturnedElements.Text = QueryBuilderFormModel.RunQuery(null);
				this.Cursor = Cursors.Default;

				MessageBoxLibrary.ShowInfo(this, statusBarPanelReturnedElements.Text, TextManager.Current["QueryBuilderSuccessMessage"]);
			}
			catch (Exception ex)
			{
				// On failure the validated panel is cleared and the returned-elements panel keeps
				// whatever it held before.
				MessageBox.Show(this, TextManager.Current["invalidSQLMessage"] + ex.Message, TextManager.Current["QueryBuilderError"], MessageBoxButtons.OK, MessageBoxIcon.Warning);
				statusBarPanelValidated.Text = String.Empty;
				return;
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}

			statusBarPanelValidated.Text = TextManager.Current["validated"];
		}


		private void HandleCopySQL()
		{
			try
			{
				// Passing false means the clipboard copy is not kept after the application exits;
				// failures are only traced.
				Clipboard.SetDataObject(textBoxSQLString.Text, false);
			}
			catch (Exception ex)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, this, "HandleCopy", "Message failed to copy.\n" + ex.ToString());
				return;
			}
		}
		private void HandlePasteSQL()
		{
			try
			{
				int startPosition = textBoxSQLString.SelectionStart;

				// Reads clipboard text and inserts it at the caret without removing any selection.
				// If there is no text, the insert throws, the exception is traced, and the text
				// box is unchanged.
				string query = (string) Clipboard.GetDataObject().GetData(DataFormats.StringFormat);


				textBoxSQLString.Text = textBoxSQLString.Text.Insert(startPosition, query);
				// The caret moves to just after the pasted text.
				startPosition = startPosition + query.Length;

				textBoxSQLString.SelectionStart = startPosition;
				textBoxSQLString.SelectionLength = 0;				
			}
			catch (Exception ex)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, this, "HandlePaste", "Message failed to paste.\n" + ex.ToString());
				return;
			}
		}


		private void HandleRefreshUniqueValues()
		{
			// Refresh is enabled whenever a field is selected; later steps may turn it off.
			this.toolBarButtonRefresh.Enabled = this.listViewControlFields.ListViewModel.Position > -1;

			// Before SyrofenForm_Opened runs, only the Refresh button state is set and nothing is
			// loaded. This covers the call from InitializeBindings.
			if (!IsOpened)
			{
				return;
			}

			// A selected field whose position has never been refreshed only gets Refresh enabled.
			// Values load only after a Refresh click adds its key.
			if (UniqueValuesMap.Contains(this.listViewControlFields.ListViewModel.Position) == false && this.listViewControlFields.ListViewModel.Position > -1)
			{
				this.toolBarButtonRefresh.Enabled = true;
				return;
			}

			try
			{
				this.Cursor = Cursors.WaitCursor;

				if (this.listViewControlFields.ListViewModel.Position == -1)
				{
					// Return because there can't be any unique values to show if there aren't any fields in the query.
					return;
				}

				// Useful only if two or more queries open so new queries don't get broken bindings or we're going to dispose
				// of the listview models these bindings are pointing to.
				if (this.listViewControlUniqueValues.ListViewModel == null)
				{
					this.listViewControlUniqueValues.ListViewModel = QueryBuilderFormModel.QueryUniqueValuesListViewEditorModel;
					this.listViewControlUniqueValues.BindToListViewModel();
				}

				// The control is detached while the model switches to the new field and its column
				// label and columns are reset, then reattached at the end so it shows the rebuilt
				// columns.
				listViewControlUniqueValues.UnbindToListViewModel();
				listViewControlUniqueValues.ListViewModel = null;

				QueryBuilderFormModel.RefreshListViewWithNewField();

				Unit displayUnit = QueryBuilderFormModel.QueryUniqueValuesListViewEditorModel.DisplayUnitForField();

				this.labelUniqueValues.ContextMenu = null;
				// A field with a display unit gets a units menu on the label and the list, but
				// only when the model can supply a numeric formatter model. Its column label
				// includes the unit's label.
				if (displayUnit != Unit.None)
				{
					this.labelUniqueValues.Text = TextManager.Current["labelUniqueValues", String.Empty];

					ContextMenu unitsContextMenu = new ContextMenu();
					unitsContextMenu.MenuItems.Add(new MenuItem(TextManager.Current["unitsContextMenuItem"], new EventHandler(this.HandleUnitsAndFormatting)));

					NumericFormatterEditorModel numericFormatterEditorModel = QueryBuilderFormModel.NewNumericFormatterEditorModel();

					if (numericFormatterEditorModel != null)
					{
						this.labelUniqueValues.ContextMenu = unitsContextMenu;
					}

					if (numericFormatterEditorModel != null)
					{
						this.listViewControlUniqueValues.ListView.ContextMenu = this.labelUniqueValues.ContextMenu;
					}
					
					string strColumnText = TextManager.Current["labelUniqueValues", TextManager.Current["hfwff.QueryBuilderFormUnitLabel", displayUnit.Label]];
					QueryBuilderFormModel.QueryUniqueValuesListViewEditorModel.SetColumnLabel(strColumnText);
				}
				else
				{
					// Fields without a unit lose any units menu left over from a previous field
					// and use the plain column label.
					this.labelUniqueValues.ContextMenu = null;
					this.listViewControlUniqueValues.ListView.ContextMenu = null;
					this.labelUniqueValues.Text = TextManager.Current["labelUniqueValues", String.Empty];
					QueryBuilderFormModel.QueryUniqueValuesListViewEditorModel.SetColumnLabel(this.labelUniqueValues.Text);
				}
				
				
				QueryBuilderFormModel.ResetColumns();

				listViewControlUniqueValues.ListViewModel = QueryBuilderFormModel.QueryUniqueValuesListViewEditorModel;
				listViewControlUniqueValues.BindToListViewModel();

				// After a load, Refresh is disabled and the position is recorded in
				// UniqueValuesMap, so reselecting this field reloads directly.
				this.toolBarButtonRefresh.Enabled = false;
				UniqueValuesMap[this.listViewControlFields.ListViewModel.Position] = this.toolBarButtonRefresh.Enabled;
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}

		private void HandleUnitsAndFormatting(Object aobject, EventArgs e)
		{
			// Opens the numeric formatter dialog for the current field, then reloads the unique
			// values so the chosen units and format are shown.
			NumericFormatterEditorModel numericFormatterEditorModel = QueryBuilderFormModel.NewNumericFormatterEditorModel();

			FormLibrary.ShowNumericFormatterEditorForm((NumericFormatterFormModel) NewFormModel("NumericFormatter", typeof(NumericFormatterFormModel), numericFormatterEditorModel), this);
			HandleRefreshUniqueValues();
		}

		#region helper methods


		protected override void InitializeText()
		{
			this.toolBarButtonCopy.ToolTipText = TextManager.Current["toolBarButtonCopy"];
			this.toolBarButtonPaste.ToolTipText = TextManager.Current["toolBarButtonPaste"];
			this.toolBarButtonApply.ToolTipText = TextManager.Current["toolBarButtonApply"];

			// The title is built in parts: the form's base text, then the element type name for
			// domain or support elements, then the element's label if it is not empty.
			this.Text = TextManager.Current[this.Name, TextManager.Current["hfwff.QueryBuilderFormTextQuery"]];

			if (this.QueryBuilderFormModel.ModelingElementType == ModelingElementType.DomainElement)
			{
				this.Text = this.Text + TextManager.Current["hfwff.QueryBuilderFormDomainElementTypeQueryElementLabel", TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(this.QueryBuilderFormModel.QueryElement.DomainElementTypeId)]];
			}
			else if (this.QueryBuilderFormModel.ModelingElementType == ModelingElementType.SupportElement)
			{
				this.Text = this.Text + TextManager.Current["hfwff.QueryBuilderFormDomainElementTypeQueryElementLabel", TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(this.QueryBuilderFormModel.QueryElement.DomainElementTypeId)]];
			}

			if (this.QueryBuilderFormModel.QueryElement.Label != String.Empty)
			{
				this.Text = this.Text + TextManager.Current["hfwff.QueryBuilderFormDomainElementTypeQueryElementLabel", this.QueryBuilderFormModel.QueryElement.Label];
			}

			this.toolBarButtonRefresh.ToolTipText = TextManager.Current["toolbarButtonRefreshUniquesValues"];
		}

		protected override void InitializeVisually()
		{
			this.Icon = (Icon) GraphicResourceManager.Current["query"];

			// InitializeComponent never creates components, so it is created here to own the image
			// lists for disposal.
			if (this.components == null)
			{
				this.components = new System.ComponentModel.Container();
			}

			ImageList imagelistCopyPasteValidate = new ImageList(this.components);

			imagelistCopyPasteValidate.Images.Add((Icon) GraphicResourceManager.Current["copy"]);
			imagelistCopyPasteValidate.Images.Add((Icon) GraphicResourceManager.Current["paste"]);
			imagelistCopyPasteValidate.Images.Add((Icon) GraphicResourceManager.Current["validate"]);
			imagelistCopyPasteValidate.Images.Add((Icon) GraphicResourceManager.Current["compute"]);

			this.toolBarQueryBuilder.ImageList = imagelistCopyPasteValidate;

			// Image indices follow the Add order above: Copy uses 0, Paste 1, and Apply 3.
			this.toolBarButtonCopy.ImageIndex = 0;
			this.toolBarButtonPaste.ImageIndex = 1;
			this.toolBarButtonApply.ImageIndex = 3;

			ImageList imagelistUniqueValues = new ImageList(this.components);

			imagelistUniqueValues.Images.Add((Icon) GraphicResourceManager.Current["refresh"]);

			this.toolBarUniqueValues.ImageList = imagelistUniqueValues;

			this.toolBarButtonRefresh.ImageIndex = 0;

			//SQL STATEMENT
			this.textBoxSQLString.Text = QueryBuilderFormModel.QueryElement.SQLStatement;
			// The stored SQL is loaded with the caret at its end, so buttons append after the
			// existing text.
			this.textBoxSQLString.SelectionStart = this.textBoxSQLString.TextLength;

			this.statusBarPanelValidated.Text = String.Empty;
			this.statusBarPanelReturnedElements.Text = String.Empty;

			ImageList listviewFieldImageList = new ImageList(this.components);

			listviewFieldImageList.Images.Add((Icon) GraphicResourceManager.Current["new"]);
			listviewFieldImageList.Images.Add((Icon) GraphicResourceManager.Current["flextableresultfield"]);

			this.listViewControlFields.ListViewSmallImageList = listviewFieldImageList;
		}

		protected override void InitializeEvents()
		{
			this.listViewControlFields.ListView.DoubleClick += new EventHandler(this.ListView_DoubleClick);
			// This subscribes to the model assigned in InitializeBindings, so that model must
			// already be bound.
			listViewControlFields.ListViewModel.PositionChanged += new PositionChangeHandler(this.listViewControlFields_PositionChanged);

			this.listViewControlUniqueValues.ListView.DoubleClick += new EventHandler(this.listViewControlUniqueValues_DoubleClick);
			this.quickAttributeSelectionUserControl.SelectionEnded += this.quickAttributeSelectionUserControl_SelectionEnded;
		}

		protected override void DisposeEvents()
		{
			// These removals mirror InitializeEvents one for one, so the form's handlers are
			// detached from the list models and child controls.
			listViewControlFields.ListView.DoubleClick -= new EventHandler(ListView_DoubleClick);
			listViewControlFields.ListViewModel.PositionChanged -= new PositionChangeHandler(this.listViewControlFields_PositionChanged);

			listViewControlUniqueValues.ListView.DoubleClick -= new EventHandler(listViewControlUniqueValues_DoubleClick);
			quickAttributeSelectionUserControl.SelectionEnded -= this.quickAttributeSelectionUserControl_SelectionEnded;
		}

		protected override void InitializeBindings()
		{
			listViewControlFields.ListViewModel = QueryBuilderFormModel.QueryFieldListViewEditorModel;
			listViewControlFields.BindToListViewModel();

			this.quickAttributeSelectionUserControl.LoadUserControl(QuickAttributeSelectionUserControlModel);

			InitializeHelpEx(this.buttonHelp, "9016");

			if (this.QueryBuilderFormModel.IsSelectByAttribute)
			{
				this.fieldDefinitionControlSelectionType.Visible = true;
				// The selection-type control is shown and bound only for select-by-attribute
				// queries. Its input is widened by 1.75, e.g. 100 pixels becomes 175.
				this.fieldDefinitionControlSelectionType.FieldDefinition = this.QueryBuilderFormModel.QuerySelectByAttributeEditorModel.BindingFieldDefinitionNamed("SelectionType");
				int newWidth = System.Convert.ToInt32(fieldDefinitionControlSelectionType.ActiveInputControl.Width * 1.75);
				this.fieldDefinitionControlSelectionType.ActiveInputControl.Width = newWidth;
			}

			// Runs while IsOpened is still false, so only the Refresh button state is set here.
			this.HandleRefreshUniqueValues();
		}

		protected override void RefreshBoundControls(Object aoSender, EventArgs aea)
		{
			// Only the selection-type control is refreshed, and only when InitializeBindings made
			// it visible.
			if (this.fieldDefinitionControlSelectionType.Visible)
			{
				this.fieldDefinitionControlSelectionType.RefreshControls();
			}
		}

		protected override void LoadSettings()
		{
			Syrofen.Framework.Application.QueryBuilderSettingsStorageElement settings = QueryBuilderFormModel.LoadQuerySettings();
			// Restores the stored "validate on OK" choice; SaveSettings writes the checkbox state
			// back to the model.
			this.checkBoxValidateOnOK.Checked = settings.ValidateOnOK;
		}

		protected override void SaveSettings()
		{
			QueryBuilderFormModel.SaveQuerySettings(this.checkBoxValidateOnOK.Checked);
		}


		#endregion

		#endregion
	}
}
