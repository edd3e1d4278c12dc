/*
 * Hands out a storm-events table editor model that is built on first use and disposed together
 * with the form model. The first read of GlobalIDFStormEventsTableEditorModel asks the domain
 * application model's editor model factory for an instance and keeps it. Dispose releases that
 * instance before the base disposal runs.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.FormControlDefinitions;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.StormSewer.EditorModel.StormEvents;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Support.Application;
using Syrofen.Support.Support;
using Syrofen.Framework.Support.Actions;


namespace Syrofen.StormSewer.Application.StormEvents
{
  public class GlobalIDFStormEventsEditorFormModel : SyrofenFormModel
  {
    #region Constructors
    public GlobalIDFStormEventsEditorFormModel(IApplicationModel aapplicationModel, IParentFormUIModel parentFormUIModel)
      : base("GlobalIDFStormEventsEditorFormModel", aapplicationModel)
    {
      m_parentFormUIModel = parentFormUIModel;
    }
    #endregion Constructors

    #region OverrideMethods
    public override void Dispose()
    {
      if (m_editorModelGlobalStormEvents != null)
      { m_editorModelGlobalStormEvents.Dispose(); }
      // The field is nulled after disposal so the property getter cannot return a disposed
      // instance; a later read would build a new one through the factory.
      m_editorModelGlobalStormEvents = null;

      base.Dispose();
    }
    #endregion // Override Methods

    #region Properties

    public GlobalNoDurationStormEventsTableEditorModel GlobalIDFStormEventsTableEditorModel
    {
      get
      {
        // The instance is created lazily and then reused on every later read.
        if (m_editorModelGlobalStormEvents == null)
        {
          m_editorModelGlobalStormEvents = NewGlobalIDFStormEventsTableEditorModel();
        }

        return m_editorModelGlobalStormEvents;
      }
    }

    private GlobalNoDurationStormEventsTableEditorModel NewGlobalIDFStormEventsTableEditorModel()
    {

      // Both casts require the application model to be a DomainApplicationModel whose factory is a
      // StormSewerProductEditorModelFactory; otherwise an InvalidCastException is thrown.
      return ((StormSewerProductEditorModelFactory)((DomainApplicationModel)DomainApplicationModel).EditorModelFactory).NewGlobalIDFStormEventsTableEditorModel();
    }
    #endregion // Properties
    #region Private Properties
    private IParentFormUIModel ParentFormUIModel
    {
      get { return m_parentFormUIModel; }
    }
    #endregion // Private Properties
    #region Private Member Variables
    private IParentFormUIModel m_parentFormUIModel;
    private GlobalNoDurationStormEventsTableEditorModel m_editorModelGlobalStormEvents;
    #endregion // Private Member Variables

  }

}
