/*
 * Backs a wizard dialog that fills storm data from an IDF collection for one storm event group.
 * The auto-fill collection is built on first use from the IDF collection passed to the
 * constructor, the group ID and the current project's data set. The table model is built lazily on
 * top of that collection, and the scenario creator editor model on top of the creator element.
 * GetValueAt formats one intensity cell for display, and NotifyApplyAutoFill raises ApplyAutoFill
 * with the creator element and the collection so a subscriber can apply them. Dispose releases the
 * table model and the creator editor model.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard;
using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Application.Tools.Analysis.Wizard
{
  public class ScenarioWizardAutoFillFormModel : SyrofenFormModel
  {
    private IDFAutoFillCollectionTableModel m_tableModel;
    private IDFAutoFillCollectionFieldListManager m_autoFillCollection;
    private ScenarioCreatorElement m_scenarioCreatorElement;
    private ScenarioCreatorEditorModel m_scenarioCreatorEditorModel;

    #region Events
    /// <summary>
    /// Raised only by NotifyApplyAutoFill, and only when at least one handler is attached.
    /// </summary>
    public event ApplyAutoFillSettingsDelegate ApplyAutoFill;
    #endregion

    #region Constructors and Initialization
    public ScenarioWizardAutoFillFormModel(IApplicationModel applicationModel, IIDFCollectionFieldListManager idfCollection, int stormEventGroupID)
      : base("ScenarioWizardAutoFillFormModel", applicationModel)
    {
      StormEventGroupID = stormEventGroupID;
      IDFCollection = idfCollection;
    }
    #endregion

    #region Overridden public methods
    
    public override void Dispose()
    {
      if (m_tableModel != null)
      {
        m_tableModel.Dispose();
      }
      m_tableModel = null;
      if (m_scenarioCreatorEditorModel != null)
      {
        m_scenarioCreatorEditorModel.Dispose();
      }
      m_scenarioCreatorEditorModel = null;
      base.Dispose();
    }

    #endregion

    #region Public methods

    public object GetValueAt(int rowIndex, int columnIndex)
    {
      FieldCollection idfCollectionFields = AutoFillCollection.IDFCollection.Columns();
      // Table columns are offset by one from the collection's fields: column 1 reads field 0 and
      // column 3 reads field 2, so column 0 has no field here.
      IUnitizedField unitizedField = idfCollectionFields[columnIndex - 1] as IUnitizedField;
      // Sets the field's working unit to inches per hour, so the double read below is in the unit
      // that StringFromDoubleUnit is told it has. The formatter then converts the value to its own
      // display unit.
      unitizedField.WorkingUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;
      NumericFormatter currentFormatter = CurrentNumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RainfallIntensity)];
      string valueString = currentFormatter.StringFromDoubleUnit(unitizedField.GetDoubleValue(rowIndex), Unit.InchesPerHour);
      // The result is the formatted number, a space, and the display unit label of the rainfall
      // intensity formatter.
      return valueString + " " + currentFormatter.DisplayUnit.Label;
    }

    public void NotifyApplyAutoFill()
    {
      if (ApplyAutoFill != null)
      {
        // Passes the same element and collection instances that the properties return, so the
        // handler sees any edits made through them.
        ApplyAutoFill(ScenarioCreatorElement, AutoFillCollection);
      }
    }

    #endregion

    #region Overridden properties

    public override string HelpId
    {
      get { return "81680"; }
    }

    #endregion

    #region Properties

    public IDFAutoFillCollectionTableModel AutoFillTableModel
    {
      get
      {
        if (m_tableModel == null)
        {
          m_tableModel = new IDFAutoFillCollectionTableModel(AutoFillCollection, CurrentNumericPresentationManager);
          // The table is made editable, but the time field is then locked, so only the other
          // columns can change.
          m_tableModel.MakeEditable();
          ((FieldDefinitionBase)m_tableModel.FieldDefinitionNamed("IDFCurve_IDFTime")).ReadOnly = true;
        }
        return m_tableModel;
      }
    }

    public IDFAutoFillCollectionFieldListManager AutoFillCollection
    {
      get
      {
        if (m_autoFillCollection == null)
        {
          m_autoFillCollection = new IDFAutoFillCollectionFieldListManager(IDFCollection, CurrentNumericPresentationManager, StormEventGroupID, DomainDataSet);
        }
        return m_autoFillCollection;
      }
    }

    public ScenarioCreatorElement ScenarioCreatorElement
    {
      get
      {
        if (m_scenarioCreatorElement == null)
        {
          m_scenarioCreatorElement = new ScenarioCreatorElement();
        }

        return m_scenarioCreatorElement;
      }
    }

    public ScenarioCreatorEditorModel ScenarioCreatorEditorModel
    {
      get
      {
        if (m_scenarioCreatorEditorModel == null)
        {
          m_scenarioCreatorEditorModel = new ScenarioCreatorEditorModel(ApplicationModel, CurrentNumericPresentationManager, ScenarioCreatorElement, StormEventGroupID);
        }

        return m_scenarioCreatorEditorModel;
      }
    }

    private IIDFCollectionFieldListManager IDFCollection { get; set; }

    private IDomainDataSet DomainDataSet
    {
      get
      {
        // Looked up from the current project on each read rather than cached.
        return (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet;
      }
    }

    int StormEventGroupID { get; set; }

    #endregion
  }
}
