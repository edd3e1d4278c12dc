/*
 * Abstract base for editor models that edit one connection-based SCADA datasource. It keeps the
 * source adapter passed to the constructor and declares the hooks each subclass must supply: load,
 * open, validate, reset the connection and reset field selection. Everything else comes from the
 * datasource editor model it extends.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.SCADA.Forms.Application;
using Syrofen.SCADA.Forms.Domain.Datasources;

namespace Syrofen.SCADA.Forms.EditorModel.Datasources {
  public abstract class ScadaConnectionDatasourceEditorModelBase : ScadaDatasourceEditorModel {

    protected abstract void LoadDatasource( bool loadColumns );

    protected abstract void ResetFieldSelection();

    protected abstract bool IsDatasourceConnectionValid();

    protected abstract void OpenDatasource();

    protected abstract void ResetConnection();

    #region Constructors

    public ScadaConnectionDatasourceEditorModelBase(
      IScadaSourceAdapter scadaSource,
      IModelingElementManager manager,
      NumericPresentationManager npm,
      DomainElementEventChannel channel,
      UndoManager undomanager,
      UndoActionCountDelegate undoActionCountDelegate,
      IDomainProject project )
      : base( manager, npm, channel, undomanager, undoActionCountDelegate, project ) {

      ScadaSource = scadaSource;
    }

    #endregion

    /// <summary>
    /// Assigned once in the constructor and read by subclasses for their open, refresh, validate
    /// and reset calls.
    /// </summary>
    protected IScadaSourceAdapter ScadaSource { get; private set; }
  }
}
