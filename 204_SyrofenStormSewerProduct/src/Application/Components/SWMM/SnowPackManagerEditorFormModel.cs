/*
 * Form model for the snow pack manager editor. It keeps the id of the element that opened it and
 * lazily builds one SnowPackManagerListViewControlModel from the domain application model and that
 * id. The form reuses that list model until Dispose releases it ahead of the base form model. It
 * also passes through the user interface's owner window, read fresh on every access.
 */
using System.Windows.Forms;

using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Support.Application;
using Syrofen.StormSewerProduct.EditorModel.Components.SWMM;

namespace Syrofen.StormSewerProduct.Application.Components.SWMM
{
  #region Class SnowPackManagerEditorFormModel

  /// <summary>
  ///  Hold the model data for the Snow pack edit form.
  /// </summary>
  public class SnowPackManagerEditorFormModel : SyrofenFormModel
  {
    #region Constructors
    /// <summary>
    /// Create new snow pack editor form model.
    /// </summary>
      /// <param name="elementID">The ID of the object that triggered this snow pack editor.</param>
    public SnowPackManagerEditorFormModel(IApplicationModel applicationmodel, int elementID)
      : base("SnowPackManagerEditorFormModel", applicationmodel)
    {
        SelectedElementId = elementID;
    }
    #endregion  // Constructors

    #region Methods

    public override void Dispose()
    {
        // The field is tested instead of the property, so Dispose never builds a list model only
        // to dispose it.
        if (m_controlmodelSnowPackListViewControl != null)
        {
            SnowPackListViewControlModel.Dispose();
        }

        base.Dispose();
    }

    #endregion  // Methods

    #region Properties
    public SnowPackManagerListViewControlModel SnowPackListViewControlModel
    {
      get
      {
        if (m_controlmodelSnowPackListViewControl == null)
        {
          // The id is passed only here, at first access, so a later change to SelectedElementId
          // does not reach the cached list model.
          m_controlmodelSnowPackListViewControl = new SnowPackManagerListViewControlModel(DomainApplicationModel, SelectedElementId);
        }

        return m_controlmodelSnowPackListViewControl;
      }
    }
    public int SelectedElementId { get; set; }

    /// <summary>
    /// Typed as object and read from the application's user interface on every access, never
    /// cached.
    /// </summary>
    public object OwnderWindow
    {
      get
      {
        return ApplicationModel.UserInterface.OwnerWindow;
      }
    }

    #endregion  // Properties

    #region Fields

    private SnowPackManagerListViewControlModel m_controlmodelSnowPackListViewControl;

    #endregion  // Fields
  }

  #endregion  // Class SnowPackManagerEditorFormModel
}
