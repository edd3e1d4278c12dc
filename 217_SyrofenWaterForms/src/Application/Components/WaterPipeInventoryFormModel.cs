/*
 * Pipe inventory form model whose only change is the lateral factory: reading
 * LateralInventoryFormModel yields a WaterLateralInventoryFormModel, while the pipe calculator,
 * pipe table and report stay the base ones.
 */
#region Namespaces

#region Fremont namespaces

using Syrofen.Water.Forms.EditorModel.Components;
using Syrofen.Water.Forms.Support.Components;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Drawing;
using Syrofen.Reporting;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Water.Forms.Application.Components;

#endregion

#region .NET namespaces


#endregion

#endregion

namespace Syrofen.Water.Forms.Application.Components
{
	public class WaterPipeInventoryFormModel : PipeInventoryFormModel
	{
		#region Constructors

		public WaterPipeInventoryFormModel(IApplicationModel aapplicationModel) :
				base(aapplicationModel)
		{}

		#endregion
		/// <summary>
		/// The base LateralInventoryFormModel property calls this once and caches the result.
		/// </summary>
		protected override LateralInventoryFormModel NewLateralInventoryFormModel(IDomainApplicationModel domainApplicationModel)
		{
			return new WaterLateralInventoryFormModel(domainApplicationModel);
		}
	}
}
