/*
 * Turns a pump curve field's stored values into plottable numbers, one list per time step,
 * converting each value out of the field's storage unit with the definition's formatter.
 */
#region Using Directives

using System;
using System.Collections;

using Syrofen.Support.Units;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions;

#endregion

namespace Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions
{
    public class PumpCurveUnitizedGraphFieldDefinition : CurvePlotUnitizedGraphFieldDefinitionBase
    {
        /// <summary>
        /// Constructor.  
        /// </summary>
        public PumpCurveUnitizedGraphFieldDefinition( AxisType axisType,
            IGraphModel graphModel,
            PumpCurveGraphFieldBase graphField,
            NumericFormatter formatter )
            : base( axisType, graphModel, graphField, formatter )
        {
        }

        #region Overrides or Add Methods

        public override IList[] GetValuesAtEachTimeStep()
        {
            // One list per time step; when TimeSteps is zero an empty array is returned.
            IList[] retList = new IList[ PumpCurveGraphField.TimeSteps ];
            for ( int i = 0; i < PumpCurveGraphField.TimeSteps; i++ )
            {
                IDictionary valuesAtTimeStep = PumpCurveGraphField.GetValuesAtTimeStep( i );
                // Each list is pre-sized to the dictionary's count, holds only values in the
                // dictionary's enumeration order, and drops the keys.
                retList[ i ] = new ArrayList( valuesAtTimeStep.Count );

                IDictionaryEnumerator enumerator = valuesAtTimeStep.GetEnumerator();
                while ( enumerator.MoveNext() )
                {
                    // Each value is unboxed as a double, so any other stored type throws; the
                    // storage unit is looked up again for every value.
                    retList[ i ].Add( NumericFormatter.DoubleFromDoubleUnit( ( double )enumerator.Value, UnitConversionManager.Current.UnitAt( PumpCurveGraphField.StorageUnitIndex ) ) );
                }
            }
            return retList;
        }

        #endregion

        /// <summary>
        /// A direct cast, so it throws if UnitizedField is not a PumpCurveGraphFieldBase.
        /// </summary>
        private PumpCurveGraphFieldBase PumpCurveGraphField
        {
            get
            {
                return ( PumpCurveGraphFieldBase )UnitizedField;
            }
        }
    }
}
