/*
 * Backs a preview page for load build results that has nothing to validate, commit or run, and
 * exposes a table model over the results held by the list view model. The table model is built on
 * first access to NodeResultManagerTableModel, cached in a field, and disposed and cleared when
 * the page is disposed.
 */
using System;
using System.Windows.Forms;

using Syrofen.LoadBuilder.Application;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.LoadBuilder.Adapting;
using Syrofen.LoadBuilder.Support;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.LoadBuilder.Application
{
  public class CalculationResultsPreviewPageControlModel : LoadBuilderPageControlModelBase
  {
    /// <summary>
    /// Cached table model; null until NodeResultManagerTableModel is first read, and null again
    /// after Dispose.
    /// </summary>
    private ITableEditorModel m_tableNodeResultsManager = null;

    public CalculationResultsPreviewPageControlModel(
        IMessageHandler ahandler,
        IListViewEditorModel alistviewmodel,
        InputDataContext acontext,
        IDisconnectedElementManager amanager,
        NumericPresentationManager anpm)
        : base(ahandler, alistviewmodel, acontext, amanager, anpm)
    {
    }

    public override void Dispose()
    {
        if (m_tableNodeResultsManager != null)
            m_tableNodeResultsManager.Dispose();

        // Cleared so that a later read of NodeResultManagerTableModel builds a new model instead
        // of returning the disposed one.
        m_tableNodeResultsManager = null;
        base.Dispose();
    }

    #region Implementation of ILoadBuilderPageControlModel

    public override bool Validate()
    {
      // Do nothing.
      return false;
    }

    public override void Commit()
    {
      // Do nothing.
    }

    /// <summary>
    /// Callers must not use Run on this page; it throws on every call.
    /// </summary>
    public override bool Run(IProgressIndicator aindicator)
    {
      throw new NotSupportedException("Run method for this page is not supported.");
    }

    #endregion

    #region Implementation of ILoadBuilderEditorModel

    public override string Title
    {
      get { return TextManager.Current[LoadBuilderFieldNames.CalculationResultsPreviewTitle]; }
    }

    public override string Description
    {
      get { return TextManager.Current[LoadBuilderFieldNames.CalculationResultsPreviewDescription]; }
    }

    #endregion

    public ITableEditorModel NodeResultManagerTableModel
    {
        get
        {
            if (m_tableNodeResultsManager == null)
            {
                m_tableNodeResultsManager = GetResultsPreviewTableEditorModel();
            }
            return m_tableNodeResultsManager;
        }
    }

    protected virtual ITableEditorModel GetResultsPreviewTableEditorModel()
    {
        // The casts throw InvalidCastException if the list view model or its results are of
        // another type; null results pass through and are handled below.
        LoadBuildDemandResult results = (LoadBuildDemandResult)((LoadBuilderManagerListViewModelBase)LoadBuilderListViewEditorModel).LoadBuildResults;
        // When the results are null or the run was not successful, the table gets a null list
        // manager and an empty demand-type array instead of result data.
        return new NodeResultManagerTableModel(
            results != null && results.IsRunSuccessful ? results.LoadBuildResultListManager : null,
            NewNumericPresentationManager(),
            results != null && results.IsRunSuccessful ? results.DemandTypes : new DemandType[0],
            Context);
    }

    private NumericPresentationManager NewNumericPresentationManager()
    {
        // Returns the inherited NumericPresentationManager property value.
        return NumericPresentationManager;
    }
  }
}
