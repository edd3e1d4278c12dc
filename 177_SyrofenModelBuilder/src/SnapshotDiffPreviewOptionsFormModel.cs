using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.ModelBuilder.Support;


namespace Syrofen.ModelBuilder
{
  /// <summary>
  /// The model to view options for Snapshot Diffs
  /// </summary>
  public class SnapshotDiffPreviewOptionsFormModel : SyrofenFormModel
  {
    private SnapshotDiffPreviewOptionsEditorModel m_editorModel;

    /// <summary>
    /// Constructor
    /// </summary>
    public SnapshotDiffPreviewOptionsFormModel(IApplicationModel applicationModel, SnapshotDiffPreviewOptionsElement element)
      : base("SnapshotDiffPreviewOptionsFormModel", applicationModel)
    {
      SnapshotDiffPreviewOptions = element;
    }

    public override void Begin()
    {
      // Starting the edit first lets Cancel roll back every change made in the form.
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
      if (m_editorModel != null)
      {
        m_editorModel.Dispose();
      }
      m_editorModel = null;
      base.Dispose();
    }

    public void SaveAsDefault()
    {
      // Each of these default actions ends the current edit and then begins a new one, so a later
      // Cancel only reverts changes made after the action.
      OptionsEditorModel.EndEdit();

      IGlobalUserOptions options = DomainApplicationModel.UserOptions;

      options.SnapshotModifiedColor = OptionsEditorModel.SnapshotDiffPreviewOptions.SnapshotModifiedColor;
      //Begin the edit again to allow the user to still make changes that can be canceled
      OptionsEditorModel.BeginEdit();
    }

    public void ApplyDefaults()
    {
      OptionsEditorModel.EndEdit();

      IGlobalUserOptions options = DomainApplicationModel.UserOptions;

      OptionsEditorModel.SnapshotDiffPreviewOptions.SnapshotModifiedColor = options.SnapshotModifiedColor;
      //Begin the edit again to allow the user to still make changes that can be canceled
      OptionsEditorModel.BeginEdit();
    }

    public void RestoreFactoryDefaults()
    {
      OptionsEditorModel.EndEdit();

      IGlobalUserOptions options = DomainApplicationModel.UserOptions;

      // The factory colour is saved to the user options first, and ApplyDefaults then copies it
      // into the element. ApplyDefaults begins an edit itself, and the BeginEdit below replaces
      // that snapshot.
      options.SnapshotModifiedColor = GlobalUserOptionsBase.DefaultSnapshotModifiedColor;
      ApplyDefaults();
      //Begin the edit again to allow the user to still make changes that can be canceled
      OptionsEditorModel.BeginEdit();
    }

    public override string HelpId
    {
      get
      {
      return "81530";
      }
    }

    public SnapshotDiffPreviewOptionsEditorModel OptionsEditorModel
    {
      get
      {
        if (m_editorModel == null)
        {
          m_editorModel = new SnapshotDiffPreviewOptionsEditorModel(SnapshotDiffPreviewOptions, CurrentNumericPresentationManager);
        }
        return m_editorModel;
      }
    }

    private SnapshotDiffPreviewOptionsElement SnapshotDiffPreviewOptions { get; set; }

  }
}
