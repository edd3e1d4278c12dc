/*
 * Adapts the pipe inventory form model to laterals by overriding its two factory hooks, so the
 * base class receives a lateral calculator and a lateral table editor model. The table editor
 * model also gets the numeric presentation manager of the current project.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Components;
using Syrofen.Water.Forms.Support.Components;

namespace Syrofen.Water.Forms.Application.Components
{
  public class LateralInventoryFormModel : PipeInventoryFormModel
  {
    public LateralInventoryFormModel( IApplicationModel aapplicationModel )
      : base( aapplicationModel )
    {}

    #region Protected Overrides
    
    protected override PipeInventoryTableEditorModel NewPipeInventoryTableEditorModelCore( 
      PipeInventoryCalculator pipeCalculator, 
      IDomainDataSet domainDataSet )
    {

      // The table editor model receives the calculator the base class passes in.
      return new LateralInventoryTableEditorModel( pipeCalculator, domainDataSet, 
        DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager );
    }

    protected override PipeInventoryCalculator NewPipeInventoryCalculator( IDomainDataSet domainDataSet )
    {
       return new LateralInventoryCalculator( domainDataSet );
    }

    #endregion
  }
}
