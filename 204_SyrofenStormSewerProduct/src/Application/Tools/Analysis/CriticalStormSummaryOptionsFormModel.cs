/*
 * Drives a dialog that edits the color shown for each critical storm status. A lazily built editor
 * model wraps the options element: Begin starts an edit, Ok commits it and Cancel rolls it back,
 * each before the base form's handling. The three default actions move the five status colors
 * between the element and the global user options. Each ends the open edit before copying and
 * begins a new one afterwards. Dispose releases the editor model and clears the field, so a later
 * read builds a fresh one.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.EditorModel.Tools.Analysis;
using Syrofen.StormSewerProduct.Support.Tools.Analysis;

namespace Syrofen.StormSewerProduct.Application.Tools.Analysis
{
  public class CriticalStormSummaryOptionsFormModel : SyrofenFormModel
  {
    /// <summary>
    /// Null until OptionsEditorModel is first read, which is why Dispose checks it before
    /// releasing.
    /// </summary>
    private CriticalStormSummaryOptionsEditorModel m_editorModel;

    public CriticalStormSummaryOptionsFormModel(
      IApplicationModel applicationModel,
      CriticalStormSummaryOptionsElement element)
      : base("CriticalStormSummaryOptionsFormModel", applicationModel)
    {
      // Only stored here; the editor model that wraps this element is not created until
      // OptionsEditorModel is read.
      CriticalStormSummaryOptions = element;
    }

    public override void Begin()
    {
      // The edit starts before the base form opens, so values changed in the form can later be
      // committed by Ok or undone by Cancel.
      OptionsEditorModel.BeginEdit();

      base.Begin();
    }

    public override void Ok()
    {
      OptionsEditorModel.Commit();

      base.Ok();
    }

    public override void Cancel()
    {
      OptionsEditorModel.CancelEdit();

      base.Cancel();
    }

    public override void Dispose()
    {
      if(m_editorModel != null)
      {
        m_editorModel.Dispose();
      }
      m_editorModel = null;

      base.Dispose();
    }

    public void SaveAsDefault()
    {
      // Ending the edit first makes the element hold the values entered so far before they are
      // copied into the global options.
      OptionsEditorModel.EndEdit();

      IGlobalUserOptions userOptions = DomainApplicationModel.UserOptions;
      
      userOptions.CriticalStormStatusUnknownColor = OptionsEditorModel.CriticalStormSummaryOptions.CriticalStormStatusUnknownColor;
      userOptions.CriticalStormStatusOKColor = OptionsEditorModel.CriticalStormSummaryOptions.CriticalStormStatusOKColor;
      userOptions.CriticalStormStatusSurchargedColor = OptionsEditorModel.CriticalStormSummaryOptions.CriticalStormStatusSurchargedColor;
      userOptions.CriticalStormStatusOverflowRiskColor = OptionsEditorModel.CriticalStormSummaryOptions.CriticalStormStatusOverflowRiskColor;
      userOptions.CriticalStormStatusOverflowColor = OptionsEditorModel.CriticalStormSummaryOptions.CriticalStormStatusOverflowColor;

      // A new edit is begun so the form stays editable, and Ok or Cancel still act on it.
      OptionsEditorModel.BeginEdit();
    }

    public void ApplyDefaults()
    {
      OptionsEditorModel.EndEdit();

      IGlobalUserOptions userOptions = DomainApplicationModel.UserOptions;

      // This is the reverse of SaveAsDefault: the saved user colors overwrite the element's
      // current ones.
      OptionsEditorModel.CriticalStormSummaryOptions.CriticalStormStatusUnknownColor = userOptions.CriticalStormStatusUnknownColor;
      OptionsEditorModel.CriticalStormSummaryOptions.CriticalStormStatusOKColor = userOptions.CriticalStormStatusOKColor;
      OptionsEditorModel.CriticalStormSummaryOptions.CriticalStormStatusSurchargedColor = userOptions.CriticalStormStatusSurchargedColor;
      OptionsEditorModel.CriticalStormSummaryOptions.CriticalStormStatusOverflowRiskColor = userOptions.CriticalStormStatusOverflowRiskColor;
      OptionsEditorModel.CriticalStormSummaryOptions.CriticalStormStatusOverflowColor = userOptions.CriticalStormStatusOverflowColor;

      OptionsEditorModel.BeginEdit();
    }

    public void RestoreFactoryDefaults()
    {
      OptionsEditorModel.EndEdit();

      IGlobalUserOptions userOptions = DomainApplicationModel.UserOptions;

      // Factory colors are written to the user options first, so the ApplyDefaults call that
      // follows copies them into the element too. The stored defaults and the form then both hold
      // the factory values.
      userOptions.CriticalStormStatusUnknownColor = GlobalUserOptionsBase.DefaultCriticalStormStatusUnknownColor;
      userOptions.CriticalStormStatusOKColor = GlobalUserOptionsBase.DefaultCriticalStormStatusOKColor;
      userOptions.CriticalStormStatusSurchargedColor = GlobalUserOptionsBase.DefaultCriticalStormStatusSurchargedColor;
      userOptions.CriticalStormStatusOverflowRiskColor = GlobalUserOptionsBase.DefaultCriticalStormStatusOverflowRiskColor;
      userOptions.CriticalStormStatusOverflowColor = GlobalUserOptionsBase.DefaultCriticalStormStatusOverflowColor;

      ApplyDefaults();
      OptionsEditorModel.BeginEdit();
    }

    public override string HelpId
    {
      get { return "81500"; }
    }

    public CriticalStormSummaryOptionsEditorModel OptionsEditorModel
    {
      get
      {
        if (m_editorModel == null)
        {
          // Built from the element set in the constructor and the current numeric presentation
          // manager. Creating it here rather than in the constructor means Dispose before any read
          // has nothing to release.
          m_editorModel = new CriticalStormSummaryOptionsEditorModel(CriticalStormSummaryOptions, base.CurrentNumericPresentationManager);
        }

        return m_editorModel;
      }
    }

    CriticalStormSummaryOptionsElement CriticalStormSummaryOptions { get; set; }
  }
}
