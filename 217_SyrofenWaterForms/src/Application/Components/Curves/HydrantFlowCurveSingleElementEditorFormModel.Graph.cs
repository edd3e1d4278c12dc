using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Water.Forms.EditorModel.Components.Curves;

namespace Syrofen.Water.Forms.Application.Components.Curves
{
	/// <summary>
	/// The hydrant flow curve form model's graph model (the general curve base calls it, as it does
	/// the system head curve form model's): a hydrant flow curve computed by the scenario's
	/// numerical engine under the active licence.
	/// </summary>
	public partial class HydrantFlowCurveSingleElementEditorFormModel
	{
		protected override GeneralCurveGraphModelBase NewGeneralCurveGraphModel()
		{
			return new HydrantFlowCurveGraphModel(((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, CurrentElement, NumericalEngine, LicensedFeatureSet.GetActiveLicense());
		}
	}
}
