/*
 * Builds the chart series for a combination pump station curve. For each position in the curve's
 * flow field list it picks the combination index from the element's CheckedCombinations, then adds
 * a line series for head, efficiency and wire-to-water efficiency against flow, each only when the
 * matching Show flag is set. It then adds one system head series per computed time step when
 * ShowSystemHeadCurve is set. Only the first combination's field definitions, plus the first
 * system head curve's head field, are registered through SetFieldDefinitions, so those set up the
 * axes for every series. The constructor stores its inputs before InitializeGraph reads them.
 */
#region Namespace

using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Water.Forms.Support.Components.Curves;
using Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions;

#endregion

namespace Syrofen.Water.Forms.EditorModel.Components.Curves
{
    public class CombinationPumpCurveGraphModel : GraphModelBase
    {
        private CombinationPumpStationCurve m_cpsc;
        private CombinationPumpCurveElement m_currentElement;
        
        public CombinationPumpCurveGraphModel( CombinationPumpStationCurve acpsc, NumericPresentationManager anpm, CombinationPumpCurveElement currentElement ) : base( anpm )
        {
            m_cpsc = acpsc;
            m_currentElement = currentElement;
            // Points are kept in their stored order instead of being sorted.
            SortPoints = false;
            InitializeGraph();
        }

        private void InitializeGraph()
        {
            List<IGraphFieldDefinition> fds = new List<IGraphFieldDefinition>( 4 );
            GraphSeriesModels.Clear();

            // CheckedCombinations needs at least FlowFields.Count entries, and each entry must be
            // a valid index into the flow, head, efficiency and wire-to-water efficiency field
            // lists.
            for ( int i = 0; i < m_cpsc.FlowFields.Count; i++ )
            {
                int ceci = m_currentElement.CheckedCombinations[i];
                IGraphFieldDefinition flowFd = new GeneralCurveUnitizedGraphFieldDefinition( AxisType.BottomAxis, this, m_cpsc.FlowFields[ ceci ], NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Flow ) ] );
                IGraphFieldDefinition headFd = new GeneralCurveUnitizedGraphFieldDefinition( AxisType.LeftAxis, this, m_cpsc.HeadFields[ ceci ], NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Length ) ] );
                IGraphFieldDefinition efficiencyFd = new GeneralCurveUnitizedGraphFieldDefinition( AxisType.RightAxis, this, m_cpsc.EfficiencyFields[ ceci ], NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Percentage ) ] );
                IGraphFieldDefinition wtwEfficiencyFd = new GeneralCurveUnitizedGraphFieldDefinition( AxisType.RightAxis, this, m_cpsc.WireToWaterEfficiencyFields[ ceci ], NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Percentage ) ] );

                // Axis field definitions are registered once, from the first combination: flow on
                // the bottom axis, head on the left, and both efficiency kinds on the right, each
                // only if shown.
                if ( i == 0 )
                {
                    fds.Add( flowFd );

                    if ( m_currentElement.ShowHeadCurve )
                    {
                        fds.Add( headFd );
                    }

                    if ( m_currentElement.ShowEfficiencyCurve )
                    {
                        fds.Add( efficiencyFd );
                    }

                    if ( m_currentElement.ShowWtWEfficiencyCurve )
                    {
                        fds.Add( wtwEfficiencyFd );
                    }
                }
                
                if ( m_currentElement.ShowHeadCurve )
                {
                    // All series for the same combination share the id i, and the resource text
                    // gets the combination index, not the loop position.
                    GraphSeriesModels.Add( new GraphSeriesModel( i, TextManager.Current[ "combinationcurvehead", ceci.ToString() ], ChartType.Line, flowFd, headFd ) );
                }

                if ( m_currentElement.ShowEfficiencyCurve )
                {
                    GraphSeriesModels.Add( new GraphSeriesModel( i, TextManager.Current[ "combinationcurveefficiency", ceci.ToString() ], ChartType.Line, flowFd, efficiencyFd ) );
                }

                if ( m_currentElement.ShowWtWEfficiencyCurve )
                {
                    GraphSeriesModels.Add( new GraphSeriesModel( i, TextManager.Current[ "combinationcurvewtwefficiency", ceci.ToString() ], ChartType.Line, flowFd, wtwEfficiencyFd ) );
                }
            }

            if ( m_currentElement.ShowSystemHeadCurve )
            {
                // The system head fields come from the curve's SystemHeadCurveGraphModel, and
                // SelectedTimeSteps must have an entry for each of them, matched by position.
                for ( int i = 0; i < m_cpsc.SystemHeadCurveGraphModel.FlowFields.Length; i++ )
                {
                    IGraphFieldDefinition flowFd = new GeneralCurveUnitizedGraphFieldDefinition( AxisType.BottomAxis, this, m_cpsc.SystemHeadCurveGraphModel.FlowFields[ i ], NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Flow ) ] );
                    IGraphFieldDefinition headFd = new GeneralCurveUnitizedGraphFieldDefinition( AxisType.LeftAxis, this, m_cpsc.SystemHeadCurveGraphModel.HeadFields[ i ], NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Length ) ] );

                    if ( i == 0 )
                    {
                        // Only the head definition is added here; the bottom axis keeps the flow
                        // definition registered from the first combination.
                        fds.Add( headFd );
                    }
                    // The series name shows the time step converted from seconds into the duration
                    // display unit.
                    GraphSeriesModels.Add( new GraphSeriesModel( i, TextManager.Current[ "combinationcurvesystemhead", TimeInDisplayUnits( Convert.ToDouble( m_currentElement.SelectedTimeSteps[ i ] ) ) ], ChartType.Line, flowFd, headFd ) );
                }
            }

            SetFieldDefinitions( fds.ToArray() );
        }

        /// <summary>
        /// Converts a time in seconds to text using the Duration formatter. A conversion handler
        /// with Unit.Seconds as its storage unit produces the view string, which goes with the
        /// formatter's display unit label into the "TimeInDisplayUnits" resource. With hours as the
        /// display unit, 7200 gives the view string for 2 hours followed by that unit's label.
        /// </summary>
        private string TimeInDisplayUnits( double timeStepInSeconds )
        {
            NumericFormatter nf = NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Duration ) ];
            NumericConversionHandler nch = new NumericConversionHandler( Unit.Seconds, nf );

            return TextManager.Current[ "TimeInDisplayUnits", nch.ViewStringFromStorageDouble( timeStepInSeconds ), nf.DisplayUnit.Label ];
        }
    }
}
