/*
 * Writes a pond outlet's composite-structure rating data into the SWMM input in one of two ways:
 * it exports equation data to a named file, or it appends a rating curve to the CURVES section.
 * Each public entry point first stores the outlet element in IDomainElement. It then resolves the
 * composite outlet structure ID through a reference field and does nothing unless the calculator
 * holds results for that ID in the active scenario. The generic BuildSwmmInputSections entry is
 * not used here, so callers must pick one of the two specific methods.
 */
using System;
using System.Globalization;

using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.SwmmInputBuilder;


namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
	public class OutletRatingCurveSwmmInputAdapter : GarvivikElementSwmmInputAdapter
	{
		#region Variables
		private string m_eqtwFileName = string.Empty;
		#endregion Variables

		public OutletRatingCurveSwmmInputAdapter( DynamicDomainDataSet domainDataSet,
												  SwmmInputFile file,
												  IHydrologyHydraulicsRunner hhRunner,
												  GarvivikSwmmInputBuilder builder )
			: base( domainDataSet, file, hhRunner, builder )
		{ }

		#region Abstracts
		protected override int ElementType
		{
			get { return 8; }
		}

		/// <summary>
		/// Rejects the generic build call, so this adapter produces output only through
		/// BuildSwmmInputSectionEQT or BuildSwmmInputSectionCurve.
		/// </summary>
		public override void BuildSwmmInputSections()
		{
			throw new NotSupportedException();
		}

		#endregion Abstracts

		public void BuildSwmmInputSectionEQT( IDomainElement pondOutletStructure, string eqtPath )
		{
			// The path and the element are stored on the instance because ConstructEqtwFile reads
			// both from state rather than from parameters.
			this.m_eqtwFileName = eqtPath;
			IDomainElement = pondOutletStructure;
			ConstructEqtwFile();
		}
		public void BuildSwmmInputSectionCurve( IDomainElement pondOutletStructure )
		{
			IDomainElement = pondOutletStructure;
			SetCurveData();
		}

		private void ConstructEqtwFile()
		{
			ReferenceField r = new ReferenceField( IDomainElement.DomainElementField( "PondCompositeOutletType_CompositeOutletStrucuteID", "Physical" ) as IEditField );
			int oID = ( int ) r.GetValue( IDomainElement.Id );

			if( Calculator.CompositeStructureCalculator.EQTOutputReader.HasResults( oID, DynamicDomainDataSet.ScenarioManager.ActiveScenarioID ) )
			{
				Calculator.CompositeStructureCalculator.EQTOutputReader.GetEQTData( oID, this.m_eqtwFileName, null );
			}
		}

		private void SetCurveData()
		{
			ReferenceField r = new ReferenceField( IDomainElement.DomainElementField( "PondCompositeOutletType_CompositeOutletStrucuteID", "Physical" ) as IEditField );
			int oID = ( int ) r.GetValue( IDomainElement.Id );

			if( Calculator.CompositeStructureCalculator.EQTOutputReader.HasResults( oID, DynamicDomainDataSet.ScenarioManager.ActiveScenarioID ) )
			{
				double[] headwaters;
				double[] flows;
				// The two out arrays are paired by position in BuildCurve, so flows must hold at
				// least as many points as headwaters.
				Calculator.CompositeStructureCalculator.EQTOutputReader.GetTWCurve( oID, 0, out headwaters, out flows );
				BuildCurve( headwaters, flows );
			}
		}

		private void BuildCurve( double[] headwaters, double[] flows )
		{
			SwmmCurvesInputSection curveSection = ( SwmmCurvesInputSection ) InputFile.GetSection( "CURVES" );
			// X-values are written relative to the first headwater point, so the curve starts at
			// zero. For example, headwaters of 100, 101.5 and 103 ft in a US-unit file give
			// X-values 0, 1.5 and 3. The array needs at least one point.
			double baseValue = ElevationUnit.ConvertFrom( headwaters[ 0 ], Unit.Feet );

			for( int i = 0; i < headwaters.Length; ++i )
			{
				SwmmInputRow row = curveSection.NewInputRow();
				row.SetValue( "Name", CurveLabel );
				if( i == 0 )
				{
					// Only the first row carries the curve type, and later rows of the same named
					// curve get a blank-padded Type column.
					row.SetValue( "Type", "Rating" );
				}
				else
				{
					row.SetValue( "Type", "      " );
				}

				double xVal = ElevationUnit.ConvertFrom( headwaters[ i ], Unit.Feet );
				double yVal = FlowUnit.ConvertFrom( flows[ i ], Unit.CubicFeetPerSecond );

				row.SetValue( "X-Value", ( xVal - baseValue ).ToString( CultureInfo.InvariantCulture ) );
				row.SetValue( "Y-Value", yVal.ToString( CultureInfo.InvariantCulture ) );
			}
		}

		private System.String CurveLabel
		{
			get { return GetSwmmElementLabel() + "_Curve"; }
		}

		private Unit FlowUnit
		{
			get
			{
				if( InputFile.UnitSystem == UnitConversionManager.UnitSystemIndex.Si )
				{
					return Unit.LitersPerSecond;
				}
				return Unit.CubicFeetPerSecond;
			}
		}

		private Unit ElevationUnit
		{
			get
			{
				if( InputFile.UnitSystem == UnitConversionManager.UnitSystemIndex.Si )
				{
					return Unit.Meters;
				}
				return Unit.Feet;
			}
		}
	}
}
