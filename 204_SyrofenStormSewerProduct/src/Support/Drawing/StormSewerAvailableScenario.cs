/*
 * Wraps a scenario for drawing support and supplies its tooltip, passing construction straight to
 * the base class.
 */
using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewerProduct.Support.Drawing
{
	public class StormSewerAvailableScenario : AvailableScenarioBase
	{
		public StormSewerAvailableScenario( IScenario scenario, NumericPresentationManager npm, IsProjectOpenDelegate projectOpenDelegate ) : base( scenario, npm, projectOpenDelegate )
		{
		}

		/// <summary>
		/// The tooltip is empty when ProjectOpenDelegate returns false or Id is below 1 (for
		/// example 0 or negative); otherwise it is the Label.
		/// </summary>
		protected override string GenerateScenarioTooltip()
		{
			if( !ProjectOpenDelegate() )
			{
				return string.Empty;
			}
            if( Id < 1 )
            {
                return string.Empty;
            }
			
			return Label;
		}
	}
}
