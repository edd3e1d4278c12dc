/*
 * Form model for the control set manager editor. It records the id of the element that opened it
 * and lazily builds one ControlSetManagerListViewControlModel. That list model is reused until
 * Dispose releases it ahead of the base form model. The list model is built from the domain
 * application model alone, so SelectedElementId is kept on this form model but does not reach the
 * list model or its editor model.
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
using Syrofen.StormSewerProduct.Support;
using Syrofen.StormSewerProduct.Support.Application;
using Syrofen.StormSewerProduct.EditorModel.Components.SWMM;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Windows.Forms.Reporting.Application;
using Syrofen.Framework.Adapting;


namespace Syrofen.StormSewerProduct.Application.Components.SWMM
{
  #region Class ControlSetManagerEditorFormModel

  /// <summary>
  ///  Hold the model data for the Control Set edit form.
  /// </summary>
  public class ControlSetManagerEditorFormModel : SyrofenFormModel
  {
    #region Constructors

      /// <summary>
      /// Create new controlset editor form model.
      /// </summary>
      /// <param name="elementID">The ID of the object that triggered this control set editor.</param>
    public ControlSetManagerEditorFormModel(IApplicationModel aapplicationmodel, int elementID)
      : base("ControlSetManagerEditorFormModel", aapplicationmodel)
    {
       SelectedElementId = elementID;
    }

    #endregion  // Constructors

    #region Methods

    public override void Dispose()
    {
        // The field is tested instead of the property so that Dispose does not create a list model
        // just to dispose it.
        if (m_controlmodelControlSetListViewControl != null)
        {
            ControlSetListViewControlModel.Dispose();
        }

        base.Dispose();
    }

    #endregion  // Methods
    #region Properties

    public ControlSetManagerListViewControlModel ControlSetListViewControlModel
    {
      get
      {
        if (m_controlmodelControlSetListViewControl == null)
        {
          // The list model's constructor takes no element id, and its editor model comes from the
          // factory without one. The instance is cached for the life of the form.
          m_controlmodelControlSetListViewControl = new ControlSetManagerListViewControlModel(DomainApplicationModel);
        }

        return m_controlmodelControlSetListViewControl;
      }
    }

    /// <summary>
    /// Set from the constructor argument and publicly settable, but nothing here reads it back.
    /// </summary>
    public int SelectedElementId { get; set; }
    #endregion  // Properties

    #region Fields

    private ControlSetManagerListViewControlModel m_controlmodelControlSetListViewControl;

    #endregion  // Fields
  }

  #endregion  // Class ControlSetManagerEditorFormModel
}
