/*
 * Gives a dialog a table of the current project's alert messages through an editor model that is
 * built on first use from the project's alert-message element manager. Ok and CopyRow commit
 * pending edits before they act, and Dispose releases the editor model.
 */
using Syrofen.Water.Forms.EditorModel.Components;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;

namespace Syrofen.Water.Forms.Application.Components
{
  /// <summary>
  /// Form model for editing the alert messages of the current project.
  /// </summary>
  public class AlertMessageFormModel : SyrofenFormModel
  {
    public AlertMessageFormModel( IApplicationModel applicationModel ) 
      : base( "AlertMessage", applicationModel) {}

    #region Overrides
    public override void Ok()
    {
      // Edits are committed before the base class closes the form.
      AlertMessageEditorModel.Commit();
      base.Ok();
    }

    public override void Dispose()
    {
      if( m_editorModel != null )
      {
        m_editorModel.Dispose();
      }
      m_editorModel = null;
      base.Dispose();
    }
    #endregion Overrides
    
    #region Public
    public ITableEditorModel GetTableModel()
    {
      return AlertMessageEditorModel;
    }

    public void CopyRow( int position )
    {
      AlertMessageEditorModel.Commit();
      // The row position is turned into an element id because Copy takes an id, not a position.
      AlertMessageEditorModel.Copy( AlertMessageEditorModel.ElementIdAt( position ) );
    }

    public override string HelpId
    {
      get { return "80052"; }
    }
    #endregion Public

    #region Private

    private AlertMessageEditorModel AlertMessageEditorModel
    {
      get
      {
        // The model is built once and then reused; its element manager and undo manager come from
        // whichever project is current at first access, and Dispose clears the field so a later
        // access builds a new one.
        if( m_editorModel == null )
        {
          ISupportElementManager elementManager = Project.DomainDataSet.SupportElementManager( (int) DomainElementType.AlertMessage );
          m_editorModel = new AlertMessageEditorModel( 
              elementManager, 
              CurrentNumericPresentationManager, 
              DomainApplicationModel.SupportElementEventChannel,
              Project.UndoManager,
              DomainApplicationModel,
            Project);
        }

        return m_editorModel;
      }
    }

    private IDomainProject Project
    {
      get { return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject; }
    }
    #endregion Private

    #region Data Fields

    private AlertMessageEditorModel m_editorModel;

    #endregion
  }
}
