using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.ModelBuilder.Domain;
using Syrofen.ModelBuilder.Support;
using Syrofen.ModelBuilder.Forms.Support.SpatialReference;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Grid;
using System.Data.OleDb;


namespace Syrofen.ModelBuilder.Forms
{
  /// <summary>
  /// This is the second page in the external database import wizard.
  /// </summary>
  public class HmExternalDatabasePage2 : UserControl, IWizardPageControl
  {
    #region Class Constants, Enumerations and Properties
    /// <summary>
    /// The HelpKeyword property returns the String to be used by Help.ShowHelp() to show help for the page
    /// </summary>
    public string HelpKeyword
    {
      get
      {
        // This is the help key given to Help.ShowHelp for this page.
        return "40012";
      }
    } // End of HelpKeyword
    #endregion Class Constants, Enumerations and Properties

    #region Class Data Members
    #region Class Data Members: Privates
    /// <summary>
    /// The entire project
    /// <para><i>This could be stale.  Call LoadProject() to refresh before using.</i></para>
    /// </summary>
    private IDomainProject m_iproject;
    /// <summary>
    /// This is the project manager
    /// </summary>
    private IProjectManager m_iprojectManager;
    /// <summary>
    /// This is the link to the external database
    /// </summary>
    private IExternalDatabaseLink m_externalDatabaseLink;
    private System.Windows.Forms.ComboBox m_comboBoxCoordinateUnit;
    private System.Windows.Forms.Label m_labelCoordinateUnit;
    private System.Windows.Forms.TextBox m_textBoxTolerance;
    private System.Windows.Forms.CheckBox m_checkBoxMissingConnectivity;
    private System.Windows.Forms.Label m_labelMissingConnectivity;
    private System.Windows.Forms.Label m_labelTolerance;
    private System.Windows.Forms.CheckBox m_checkBoxCreateMissingNodes;
    private System.Windows.Forms.HelpProvider m_helpProvider;
    private System.Windows.Forms.Label m_labelToleranceUnit;
    private System.Windows.Forms.Label m_labelMissingConnectivityData;
    private System.Windows.Forms.ComboBox m_comboBoxSpatialReference;
    private System.Windows.Forms.Label m_labelSpatialReference;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components;
    #endregion Class Data Members: Privates
    #endregion Class Data Members

    #region Class Methods: Constructor
    /// <summary>
    /// The HmExternalDatabasePage2 provides defines the window used in the wizard frame
    /// </summary>
    public HmExternalDatabasePage2(IProjectManager projectManager, IExternalDatabaseLink aexdblink)
    {
      InitializeComponent();

      m_externalDatabaseLink = aexdblink;
      m_iprojectManager = projectManager;

      // The map manager reads the link's spatial options. Its list is wrapped in a BindingSource
      // so the combo box binds to it for the life of the page.
      m_SpatialReferenceMapManager = new SpatialReferenceMapManager(aexdblink.SpatialOptions);
      BindingSource tBindingSource = new BindingSource();
      tBindingSource.DataSource = m_SpatialReferenceMapManager.CurrentList;
      m_comboBoxSpatialReference.DataSource = tBindingSource;

      // The project is loaded here and reloaded on each forward activation because the cached
      // reference can go stale between pages.
      this.LoadProject();
    } // End of constructor - HmExternalDatabasePage2()
    #endregion Class Methods: Constructor

    #region IWizardPageControl Members
    /// <summary>
    /// This function is called by the IWizardPageControl interface to help validate
    /// user input before the user leaves the page.
    /// </summary>
    public bool QueryDeactivate()
    {
      // Leaving the page is blocked only when connectivity by location is switched on and the
      // stored tolerance is negative. The stored value, not the text box, is checked, so this
      // relies on TextChanged having already parsed the current text.
      bool retval = true;
      HmExternalDatabaseSpatialOptions options = m_externalDatabaseLink.SpatialOptions;

      // Text that cannot be parsed is stored as 0.0, which is not negative, so it passes this
      // check.
      if (options.SpatialConnectivityTolerance < 0.0)
      {
        if (options.ShouldEstablishConnectivitySpatially)
        { // The tolerance is invalid, and needs to be addressed.
          // Focus and selection go to the box first so the user can retype straight away after
          // dismissing the warning.
          m_textBoxTolerance.Focus();
          m_textBoxTolerance.SelectAll();
          
          string ms = TextManager.Current[
              "mbf.InvalidSpatialTolerance", new string[0]
          ];
          
          MessageBoxLibrary.ShowWarning(this, ms, TextManager.Current["MBName", new string[0]]);
          
          retval = false;
        }
        else
        { // The tolerance is invalid but ShouldEstablishConnectivitySpatially is false, so just make the tolerance valid
          // With connectivity by location off, the tolerance is unused. It is silently replaced
          // with 1.0 so a negative value is never carried forward, and the user is not asked to
          // fix a hidden field.
          options.SpatialConnectivityTolerance = 1.0;
        }
      }

      return retval;
    } // End of QueryDeactivate()

    /// <summary>
    /// Returns false to disable to back button
    /// </summary>
    public bool QueryBackButtonEnable()
    {
      return true;
    } // End of QueryBackButtonEnable()

    /// <summary>
    /// This is a user interface call back function in order to offer opportunity
    /// to update visual elements.
    /// </summary>
    public void OnPreDeactivate()
    {
    } // End of OnPreDeactivate()

    /// <summary>
    /// This is a user interface call back function in order to offer opportunity
    /// to update visual elements.
    /// <para>This function is called BEFORE the Activation of this wizard page.</para>
    /// <param name="aboolforward">This param is true if the previous page is the predecissor page, false if the following page is the predecessor</param>
    /// </summary>
    public void OnPreActivate(bool aboolforward)
    {
      // The page refreshes only when entered from the previous page. Coming back from a later page
      // keeps what the user left.
      if (aboolforward)
      {
        this.UpdateStatus();
        this.LoadProject();
      }
    } // End of OnPreActivate()

    /// <summary>
    /// This is a user interface call back function in order to offer opportunity
    /// to update visual elements
    /// <para>This function is called AFTER the Activation of this wizard page.</para>
    /// <param name="aboolforward">This param is true if the previous page is the predecissor page, false if the following page is the predecessor</param>
    /// </summary>
    public void OnPostActivate(bool aboolforward)
    {
      if (aboolforward)
      {
        // The unit combo box is filled first because m_labelToleranceUnit_Update reads its
        // SelectedItem.
        m_comboBoxCoordinateUnit_Update();
        m_comboBoxSpatialReference_Update();
        // Setting Checked raises CheckedChanged, which writes the same value back and calls
        // UpdateStatus again. That refreshes the enabled state of the tolerance controls.
        m_checkBoxMissingConnectivity.Checked = m_externalDatabaseLink.SpatialOptions.ShouldEstablishConnectivitySpatially;
        m_checkBoxCreateMissingNodes.Checked = m_externalDatabaseLink.SpatialOptions.ShouldCreateMissingTopologyNode;
        m_textBoxTolerance_Update();
        m_labelToleranceUnit_Update();
      }
    } // End of OnPostActivate()

    /// <summary>
    /// The WizardPageControlModel property is not supported.  Do not call
    /// this function.
    /// </summary>
    public Syrofen.Framework.Windows.Forms.Application.IWizardPageControlModel WizardPageControlModel
    {
      // The page has no separate model, so this property always throws.
      get { throw new System.NotSupportedException(); }
    } // End of WizardPageControlModel
    #endregion IWizardPageControl Members

    #region Class Member Functions: Overrides
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        if (components != null)
          components.Dispose();
      }
      
      // The project reference is dropped so the disposed page does not keep it alive.
      m_iproject = null;
      
      base.Dispose(disposing);
    } // End of Dispose() 
    #endregion Class Member Functions: Overrides

    #region Class Member Functions: Private
    #region Class Member Functions: Others
    /// <summary>
    /// Finds the position of the unit in the list of unit rows
    /// </summary>
    /// <returns>array index of unit, or -1 if the unit is not in the list</returns>
    public int GetIndexOfUnit(Unit aunit, IEnumerable aitems)
    {
      // This is returned when the unit is null or has no match. Callers treat a negative index as
      // "not found".
      int iret = -1;

      if (aunit != null)
      {
        int uindex = 0;
        foreach (HmArrayListRow arow in aitems)
        {
          // Units are compared through their conversion index rather than by reference, so equal
          // units from different instances still match. The first matching row wins.
          if (UnitConversionManager.Current.UnitIndexFor((Unit)arow.Value) == UnitConversionManager.Current.UnitIndexFor(aunit))
          {
            return uindex;
          }

          uindex += 1;
        }
      }

      return iret;
    } // End of GetIndexOfUnit()
    #endregion Class Member Functions: Other

    #region Class Member Functions: IExternalDatabaseLink
    /// <summary>
    /// This function is a convient call to acquire the type of the geometry field
    /// <para>The parameter ashapetype defines whether the geometry data is point, line or polygon</para>
    /// </summary>
    /// <returns>array of all element types with geometry data</returns>
    private ArrayList GetElementTypesForShapeType(DomainElementShapeType shapeType)
    {
      return HmModelBuilderDomainLibrary.GetElementTypesForShapeType(shapeType, m_iproject);
    } // End of GetElementTypesForShapeType()
    #endregion Class Member Functions: IExternalDatabaseLink
    #region Class Member Functions: UI Interface

    #region Class Member Functions: UI Interface - Class Data Members
    private Syrofen.ModelBuilder.Forms.Support.SpatialReference.SpatialReferenceMapManager m_SpatialReferenceMapManager;
    #endregion Class Member Functions: UI Interface - Class Data Members

    #region Class Member Functions: UI Interface - UI Init
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HmExternalDatabasePage2));
      this.m_labelCoordinateUnit = new System.Windows.Forms.Label();
      this.m_comboBoxCoordinateUnit = new System.Windows.Forms.ComboBox();
      this.m_textBoxTolerance = new System.Windows.Forms.TextBox();
      this.m_checkBoxMissingConnectivity = new System.Windows.Forms.CheckBox();
      this.m_labelMissingConnectivity = new System.Windows.Forms.Label();
      this.m_labelTolerance = new System.Windows.Forms.Label();
      this.m_checkBoxCreateMissingNodes = new System.Windows.Forms.CheckBox();
      this.m_helpProvider = new System.Windows.Forms.HelpProvider();
      this.m_labelToleranceUnit = new System.Windows.Forms.Label();
      this.m_comboBoxSpatialReference = new System.Windows.Forms.ComboBox();
      this.m_labelSpatialReference = new System.Windows.Forms.Label();
      this.m_labelMissingConnectivityData = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // m_labelCoordinateUnit
      // 
      resources.ApplyResources(this.m_labelCoordinateUnit, "m_labelCoordinateUnit");
      this.m_labelCoordinateUnit.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_labelCoordinateUnit.Name = "m_labelCoordinateUnit";
      this.m_helpProvider.SetShowHelp(this.m_labelCoordinateUnit, ((bool)(resources.GetObject("m_labelCoordinateUnit.ShowHelp"))));
      // 
      // m_comboBoxCoordinateUnit
      // 
      this.m_comboBoxCoordinateUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      resources.ApplyResources(this.m_comboBoxCoordinateUnit, "m_comboBoxCoordinateUnit");
      this.m_comboBoxCoordinateUnit.Name = "m_comboBoxCoordinateUnit";
      this.m_helpProvider.SetShowHelp(this.m_comboBoxCoordinateUnit, ((bool)(resources.GetObject("m_comboBoxCoordinateUnit.ShowHelp"))));
      this.m_comboBoxCoordinateUnit.SelectedIndexChanged += new System.EventHandler(this.m_comboBoxCoordinateUnit_SelectedIndexChanged);
      // 
      // m_textBoxTolerance
      // 
      resources.ApplyResources(this.m_textBoxTolerance, "m_textBoxTolerance");
      this.m_textBoxTolerance.Name = "m_textBoxTolerance";
      this.m_helpProvider.SetShowHelp(this.m_textBoxTolerance, ((bool)(resources.GetObject("m_textBoxTolerance.ShowHelp"))));
      this.m_textBoxTolerance.TextChanged += new System.EventHandler(this.m_textBoxTolerance_TextChanged);
      this.m_textBoxTolerance.Leave += new System.EventHandler(this.m_textBoxTolerance_Leave);
      // 
      // m_checkBoxMissingConnectivity
      // 
      resources.ApplyResources(this.m_checkBoxMissingConnectivity, "m_checkBoxMissingConnectivity");
      this.m_checkBoxMissingConnectivity.Name = "m_checkBoxMissingConnectivity";
      this.m_helpProvider.SetShowHelp(this.m_checkBoxMissingConnectivity, ((bool)(resources.GetObject("m_checkBoxMissingConnectivity.ShowHelp"))));
      this.m_checkBoxMissingConnectivity.CheckedChanged += new System.EventHandler(this.m_checkBoxMissingConnectivity_CheckedChanged);
      // 
      // m_labelMissingConnectivity
      // 
      resources.ApplyResources(this.m_labelMissingConnectivity, "m_labelMissingConnectivity");
      this.m_labelMissingConnectivity.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_labelMissingConnectivity.Name = "m_labelMissingConnectivity";
      this.m_helpProvider.SetShowHelp(this.m_labelMissingConnectivity, ((bool)(resources.GetObject("m_labelMissingConnectivity.ShowHelp"))));
      // 
      // m_labelTolerance
      // 
      this.m_labelTolerance.FlatStyle = System.Windows.Forms.FlatStyle.System;
      resources.ApplyResources(this.m_labelTolerance, "m_labelTolerance");
      this.m_labelTolerance.Name = "m_labelTolerance";
      this.m_helpProvider.SetShowHelp(this.m_labelTolerance, ((bool)(resources.GetObject("m_labelTolerance.ShowHelp"))));
      // 
      // m_checkBoxCreateMissingNodes
      // 
      resources.ApplyResources(this.m_checkBoxCreateMissingNodes, "m_checkBoxCreateMissingNodes");
      this.m_checkBoxCreateMissingNodes.Name = "m_checkBoxCreateMissingNodes";
      this.m_helpProvider.SetShowHelp(this.m_checkBoxCreateMissingNodes, ((bool)(resources.GetObject("m_checkBoxCreateMissingNodes.ShowHelp"))));
      this.m_checkBoxCreateMissingNodes.CheckedChanged += new System.EventHandler(this.m_checkBoxCreateMissingNodes_CheckedChanged);
      // 
      // m_labelToleranceUnit
      // 
      this.m_labelToleranceUnit.FlatStyle = System.Windows.Forms.FlatStyle.System;
      resources.ApplyResources(this.m_labelToleranceUnit, "m_labelToleranceUnit");
      this.m_labelToleranceUnit.Name = "m_labelToleranceUnit";
      this.m_helpProvider.SetShowHelp(this.m_labelToleranceUnit, ((bool)(resources.GetObject("m_labelToleranceUnit.ShowHelp"))));
      // 
      // m_comboBoxSpatialReference
      // 
      this.m_comboBoxSpatialReference.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      resources.ApplyResources(this.m_comboBoxSpatialReference, "m_comboBoxSpatialReference");
      this.m_comboBoxSpatialReference.Name = "m_comboBoxSpatialReference";
      this.m_helpProvider.SetShowHelp(this.m_comboBoxSpatialReference, ((bool)(resources.GetObject("m_comboBoxSpatialReference.ShowHelp"))));
      this.m_comboBoxSpatialReference.SelectedIndexChanged += new System.EventHandler(this.m_comboBoxSpatialReference_SelectedIndexChanged);
      // 
      // m_labelSpatialReference
      // 
      resources.ApplyResources(this.m_labelSpatialReference, "m_labelSpatialReference");
      this.m_labelSpatialReference.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_labelSpatialReference.Name = "m_labelSpatialReference";
      this.m_helpProvider.SetShowHelp(this.m_labelSpatialReference, ((bool)(resources.GetObject("m_labelSpatialReference.ShowHelp"))));
      // 
      // m_labelMissingConnectivityData
      // 
      resources.ApplyResources(this.m_labelMissingConnectivityData, "m_labelMissingConnectivityData");
      this.m_labelMissingConnectivityData.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_labelMissingConnectivityData.Name = "m_labelMissingConnectivityData";
      // 
      // HmExternalDatabasePage2
      // 
      this.Controls.Add(this.m_comboBoxSpatialReference);
      this.Controls.Add(this.m_labelSpatialReference);
      this.Controls.Add(this.m_labelMissingConnectivityData);
      this.Controls.Add(this.m_labelToleranceUnit);
      this.Controls.Add(this.m_textBoxTolerance);
      this.Controls.Add(this.m_checkBoxMissingConnectivity);
      this.Controls.Add(this.m_labelMissingConnectivity);
      this.Controls.Add(this.m_labelTolerance);
      this.Controls.Add(this.m_checkBoxCreateMissingNodes);
      this.Controls.Add(this.m_comboBoxCoordinateUnit);
      this.Controls.Add(this.m_labelCoordinateUnit);
      this.m_helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
      this.Name = "HmExternalDatabasePage2";
      this.m_helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      resources.ApplyResources(this, "$this");
      this.ResumeLayout(false);
      this.PerformLayout();

    } // End of InitializeComponent()
    #endregion Class Member Functions: UI Interface - UI Init

    #region Class Member Functions: UI Interface - Update
    /// <summary>
    /// Update the comboxbox used for the spatial reference mapping
    /// </summary>
    private void m_comboBoxSpatialReference_Update()
    {
      // Index 0 of the map manager's list is the "no mapping" entry. Any other index stores the
      // selected item's text as the spatial reference.
      m_comboBoxSpatialReference.SelectedIndex = m_SpatialReferenceMapManager.CurrentIndex;
      if (m_SpatialReferenceMapManager.CurrentIndex == 0)
      {// No Mapping
        m_externalDatabaseLink.SpatialOptions.HasSpatialReference = false;
      }
      else
      {// Have Mapping
        m_externalDatabaseLink.SpatialOptions.HasSpatialReference = true;
        m_externalDatabaseLink.SpatialOptions.SpatialReference = m_comboBoxSpatialReference.SelectedItem.ToString();
      }
    } // End of m_comboBoxSpatialReference_Update()

    /// <summary>
    /// This function is called to update the available geometry unit (length) as well
    /// as update the combobox.
    /// </summary>
    private void m_comboBoxCoordinateUnit_Update()
    {
      #region Filling the unit combobox
      ArrayList gElementTypes = GetElementTypesForShapeType(DomainElementShapeType.Point);
      // This takes the first point element type as representative and assumes at least one exists.
      // Its geometry field supplies the list of length units offered.
      IUnitizedField geometryField = (IUnitizedField)m_iproject.DomainDataSet.DomainElementManager((int)gElementTypes[0]).DomainElementField(
          "HMIGeometry", "HmiDataSetGeometry");
      ArrayList LengthUnit = HmModelBuilderDomainLibrary.GetAvailableUnits(geometryField);

      //
      // If it is a DWG database engine, limit the units to Meters
      //
      if (m_externalDatabaseLink.ExternalDatabaseType.ID == HmEnumExternalDatabaseTypes.AutoCAD)
      {
        // The loop walks backwards so RemoveAt does not shift the rows still to be checked. Rows
        // are matched by reference to Unit.Meters, so only that exact instance survives.
        for (int r = LengthUnit.Count - 1; r >= 0; r--)
        {
          if (((HmArrayListRow)LengthUnit[r]).Value != Unit.Meters)
            LengthUnit.RemoveAt(r);
        }
      }

      m_comboBoxCoordinateUnit.BeginUpdate();
      m_comboBoxCoordinateUnit.DataSource = LengthUnit;
      m_comboBoxCoordinateUnit.DisplayMember = "Label";

      // With no unit chosen yet, the default is the project's display unit for coordinates. That
      // unit is then stored at once, so the option is never left null after this call.
      if (m_externalDatabaseLink.SpatialOptions.CoordinateUnit == null)
      {
        m_comboBoxCoordinateUnit.SelectedIndex = GetIndexOfUnit(GetDisplayUnit(geometryField.Name), m_comboBoxCoordinateUnit.Items);
        if (m_comboBoxCoordinateUnit.SelectedIndex >= 0)
          m_externalDatabaseLink.SpatialOptions.CoordinateUnit = (Unit)((HmArrayListRow)m_comboBoxCoordinateUnit.SelectedItem).Value;
      }
      else
      {
        m_comboBoxCoordinateUnit.SelectedIndex = GetIndexOfUnit(m_externalDatabaseLink.SpatialOptions.CoordinateUnit, m_comboBoxCoordinateUnit.Items);
      }

      // This covers a stored or default unit that is not in the list, for example after the DWG
      // filter leaves only meters. The first row is used and stored. This assumes the list is not
      // empty.
      if (m_comboBoxCoordinateUnit.SelectedIndex < 0)
      {
        m_comboBoxCoordinateUnit.SelectedIndex = 0;
        m_externalDatabaseLink.SpatialOptions.CoordinateUnit = (Unit)((HmArrayListRow)m_comboBoxCoordinateUnit.SelectedItem).Value;
      }

      m_comboBoxCoordinateUnit.EndUpdate();
      #endregion Filling the unit combobox
    } // End of m_comboBoxCoordinateUnit_Update()

    /// <summary>
    /// Returns the unit associated with the field given the field name.
    /// </summary>
    private Unit GetDisplayUnit(string fieldName)
    {
      IDomainApplicationModel model = (IDomainApplicationModel)m_iproject.ProjectManager.ApplicationModel;
      // The geometry field has no formatter of its own, so its unit is taken from the XCoordinate
      // formatter. The comparison ignores case.
      if (fieldName.ToLowerInvariant() == "hmigeometry")
        fieldName = "XCoordinate";
      string key = (string)model.NumericFormatterMap[fieldName];

      return m_iproject.NumericPresentationManager[key].DisplayUnit;
    } // End of GetDisplayUnit()
    #endregion Class Member Functions: UI Interface - Update
    #endregion Class Member Functions: UI Interface

    #region Class Member Functions: Control Events
    /// <summary>
    /// Turn off|on pertinent controls for user interface update
    /// </summary>
    private void UpdateStatus()
    {
      // The tolerance controls are shown only when spatial connectivity applies and the database
      // type can derive node geometry. They are enabled only while the option is on, as set below.
      bool visibleConnectivity = m_externalDatabaseLink.DoesSpatialConnectivityApply()
          && m_externalDatabaseLink.ExternalDatabaseType.SupportsImplicitNodeGeometry(m_externalDatabaseLink);
      
      m_labelMissingConnectivity.Visible = visibleConnectivity;
      m_checkBoxMissingConnectivity.Visible = visibleConnectivity;
      m_textBoxTolerance.Visible = visibleConnectivity;
      m_labelTolerance.Visible = visibleConnectivity;
      m_labelToleranceUnit.Visible = visibleConnectivity;

      bool visible = m_externalDatabaseLink.DoesSpatialMissingNodeCreationApply();
      // The chained assignment gives the check box and its explanation label the same visibility.
      m_checkBoxCreateMissingNodes.Visible = 
      m_labelMissingConnectivityData.Visible = visible;

      bool enabled = m_externalDatabaseLink.SpatialOptions.ShouldEstablishConnectivitySpatially;
      m_textBoxTolerance.Enabled = enabled;
      m_labelTolerance.Enabled   = enabled;
    } // End of UpdateStatus()

    /// <summary>
    /// This is the update function for the text box tolerance
    /// </summary>
    private void m_textBoxTolerance_Update()
    {
      // The value is formatted with the current culture to match the parse in TextChanged, so the
      // text round-trips. For example, in a culture that uses a comma decimal separator, 0.5 shows
      // as "0,5".
      m_textBoxTolerance.Text = m_externalDatabaseLink.SpatialOptions.SpatialConnectivityTolerance.ToString("G", CultureInfo.CurrentCulture);
      m_textBoxTolerance.SelectAll();
    } // End of m_textBoxTolerance_Update()

    /// <summary>
    /// This is the update function for the tolerance unit map label
    /// </summary>
    private void m_labelToleranceUnit_Update()
    {
      Unit currentUnit = (Unit)((HmArrayListRow)m_comboBoxCoordinateUnit.SelectedItem).Value;
      m_labelToleranceUnit.Text = currentUnit.Label;
    } // End of m_labelToleranceUnit_Update()

    /// <summary>
    /// This is the event handler for the Coordinate Unit combobox
    /// </summary>
    private void m_comboBoxCoordinateUnit_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      // Assigning DataSource or SelectedIndex in code also raises this event while the combo box
      // has no focus. Only changes the user makes are written back, so refilling the list never
      // overwrites the stored unit.
      ComboBox currentComboBox = (ComboBox)sender;
      if (!currentComboBox.Focused)
        return;

      Unit currentUnit = (Unit)((HmArrayListRow)currentComboBox.SelectedItem).Value;
      m_externalDatabaseLink.SpatialOptions.CoordinateUnit = currentUnit;
      m_labelToleranceUnit_Update();
    } // End of m_comboBoxCoordinateUnit_SelectedIndexChanged()

    /// <summary>
    /// Handle a new selection in the spatial reference manual mapping 
    /// </summary>
    private void m_comboBoxSpatialReference_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      // As with the unit combo box, selections set in code are ignored here. Only user picks reach
      // the map manager, which keeps it from handling its own CurrentIndex again.
      ComboBox currentComboBox = (ComboBox)sender;
      if (!currentComboBox.Focused)
        return;

      m_SpatialReferenceMapManager.HandleSelection(currentComboBox.SelectedIndex);
      m_comboBoxSpatialReference_Update();
    } // End of m_comboBoxSpatialReference_SelectedIndexChanged()

    /// <summary>
    /// This event handler is called whenever the user checks|unchecks the use spatial connectivity
    /// </summary>
    private void m_checkBoxMissingConnectivity_CheckedChanged(object sender, System.EventArgs e)
    {
      m_externalDatabaseLink.SpatialOptions.ShouldEstablishConnectivitySpatially = m_checkBoxMissingConnectivity.Checked;
      this.UpdateStatus();
    } // End of m_checkBoxMissingConnectivity_CheckedChanged()

    /// <summary>
    /// This event handler is called whenever the value in the TextBox for tolerance changes
    /// </summary>
    private void m_textBoxTolerance_TextChanged(object sender, System.EventArgs e)
    {
      double tolerance;
      try
      {
        tolerance = Convert.ToDouble(m_textBoxTolerance.Text, CultureInfo.CurrentCulture);
      }
      catch
      {
        tolerance = 0.0;
      }
      m_externalDatabaseLink.SpatialOptions.SpatialConnectivityTolerance = tolerance;
    } // End of m_textBoxTolerance_TextChanged()

    /// <summary>
    /// This is the event handler for the create a missing node for missing data
    /// </summary>
    private void m_checkBoxCreateMissingNodes_CheckedChanged(object sender, System.EventArgs e)
    {
      m_externalDatabaseLink.SpatialOptions.ShouldCreateMissingTopologyNode = m_checkBoxCreateMissingNodes.Checked;
    } // End of m_checkBoxCreateMissingNodes_CheckedChanged()

    /// <summary>
    /// This is the event handler whenever the tolerance textbox loses focus
    /// <para>Purpose is to ensure the tolerance selection is proper and of valid format</para>
    /// </summary>
    private void m_textBoxTolerance_Leave(object sender, System.EventArgs e)
    {
      // Rewriting the text from the stored value normalises it on leaving. Unparseable input,
      // which was stored as 0.0, is shown as "0".
      m_textBoxTolerance_Update();
    } // End of m_textBoxTolerance_Leave()
    #endregion Class Member Functions: Control Events

    #region Class Member Functions: Update
    /// <summary>
    /// This function updates the project options and associated numeric format values.
    /// </summary>
    private void LoadProject()
    {
      m_iproject = (IDomainProject)m_iprojectManager.CurrentProject;
    } // End of LoadProject()
    #endregion Class Member Functions: Update
    #endregion Class Member Functions: Private
  } // End of Class - HmExternalDatabasePage2
} // End of Namespace - Syrofen.ModelBuilder.Forms
