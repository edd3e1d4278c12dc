/*
 * Builds the pump curve graph series by handing the base class the localized "pumpCurve" label,
 * then the head field definition, then the flow field definition, in that order, so each axis gets
 * its own unit-aware field.
 */
#region Using Directives


using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions;
using Syrofen.Water.Forms.EditorModel.Components.Curves;

#endregion

namespace Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions
{
    public class PumpCurveGraphSeriesModel : CurvePlotGraphSeriesModelBase
    {
        /// <summary>
        /// Constructor.  
        /// </summary>
        public PumpCurveGraphSeriesModel( PumpCurveUnitizedGraphFieldDefinition headGraphFieldDefinition, 
            PumpCurveUnitizedGraphFieldDefinition flowGraphFieldDefinition )
            : base( TextManager.Current[ "pumpCurve" ], headGraphFieldDefinition, flowGraphFieldDefinition )
        {
        }
    }
}
