/*
 * Writes one row per pollutant into the SWMM POLLUTANTS section. The section is fetched once in
 * the constructor. The pollutant fields are loaded in bulk into a data chunk during
 * initialization, and each build call reads the values for CurrentID from that chunk.
 * Concentrations are stored in milligrams per liter and are converted to the pollutant's chosen
 * mass unit before being written with invariant-culture formatting.
 */
using System;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using SupportCommon = Syrofen.Calculations.SWMM5.InputBuilder;
using Syrofen.Calculations.SWMM5.InputBuilder;
using Syrofen.SwmmInputBuilder;
using System.Globalization;
using static Syrofen.SwmmInputBuilder.SwmmDataHelper;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
	public class PollutantSwmmInputAdapter : GarvivikSupportElementInputAdapter
	{
		#region Constructors

		public PollutantSwmmInputAdapter( DynamicDomainDataSet domainDataSet,
											SwmmInputFile file,
											GarvivikSwmmInputBuilder builder )
			: base( domainDataSet, file, builder )
		{
			_InputSection = ( SwmmPollutantsInputSection ) file.GetSection( "POLLUTANTS" );
		}

		#endregion Constructors

		#region Abstracts

		protected override int ElementType
		{
			get { return 4; }
		}

		/// <summary>
		/// All eight pollutant fields are requested together, so BuildSwmmInputSections can read
		/// any of them by name without further queries.
		/// </summary>
		protected override void InitalizeMapsAndFields()
		{
			DataManager dManager = new DataManager();
			dManager.AddEntry( "Pollutant_CoPollutant", SupportElementType.PollutantElementManager, false, DataChunkletType.Bulk );
			dManager.AddEntry( "Pollutant_IAndIConcentration", SupportElementType.PollutantElementManager, false, DataChunkletType.Bulk );
			dManager.AddEntry( "Pollutant_GroundWaterConcentration", SupportElementType.PollutantElementManager, false, DataChunkletType.Bulk );
			dManager.AddEntry( "Pollutant_RainConcentration", SupportElementType.PollutantElementManager, false, DataChunkletType.Bulk );
			dManager.AddEntry( "PollutantComputationUnits", SupportElementType.PollutantElementManager, false, DataChunkletType.Bulk );
			dManager.AddEntry( "Pollutant_SnowOnly", SupportElementType.PollutantElementManager, false, DataChunkletType.Bulk );
			dManager.AddEntry( "Pollutant_PollutantDecayCoefficient", SupportElementType.PollutantElementManager, false, DataChunkletType.Bulk );
			dManager.AddEntry( "Pollutant_CoFraction", SupportElementType.PollutantElementManager, false, DataChunkletType.Bulk );
			_PollutantData = SwmmDataHelper.Instance.GetDataChunk( dManager );
		}

		#endregion Abstracts

		public override void BuildSwmmInputSections()
		{
			// The name is set first so the row is keyed by the pollutant label before the other
			// columns are filled.
			SwmmInputRow row = _InputSection.NewInputRow();
			row.SetValue( "Name", GetSwmmElementLabel() );

			MapUnitizedValueToSection( _PollutantData, row, "Pollutant_PollutantDecayCoefficient", "DecayCoeff", Unit.PerDay );
			PollutantComputationUnit pUnit = ( PollutantComputationUnit )_PollutantData.GetValue( "PollutantComputationUnits", this.CurrentID );
			// mg/L is the default: a computation unit other than the two handled cases keeps it
			// and writes no MassUnits value.
			Unit pollutionUnit = Unit.MilligramsPerLiter;

			switch( pUnit )
			{
				case PollutantComputationUnit.MilligramsPerLiter:
					pollutionUnit = Unit.MilligramsPerLiter;
					row.SetValue( "MassUnits", "MG/L" );
					break;
				case PollutantComputationUnit.MicrogramsPerLiter:
					pollutionUnit = Unit.MicrogramsPerLiter;
					row.SetValue( "MassUnits", "UG/L" );
					break;
			}
			SetConcentrationValue( row, pollutionUnit, "Pollutant_RainConcentration", "RainConc" );
			SetConcentrationValue( row, pollutionUnit, "Pollutant_IAndIConcentration", "IandIConc" );
			SetConcentrationValue( row, pollutionUnit, "Pollutant_GroundWaterConcentration", "GwConc" );

			// The co-pollutant fraction is written only when a co-pollutant reference was mapped;
			// otherwise the fraction column is left unset.
			if( MapReferenceValue( _PollutantData, row, "Pollutant_CoPollutant", "CoPollutant" ).HasValue )
			{
				this.MapUnitizedValueToSection( _PollutantData, row, "Pollutant_CoFraction", "CoPollutantFraction", Unit.PercentPercent );
			}

			// SnowOnly is written as YES or NO text taken from the stored boolean.
			this.MapBooleanValueToSection( _PollutantData, row, "Pollutant_SnowOnly", "SnowOnly", "NO", "YES" );
		}

		/// <summary>
		/// Converts a stored concentration from mg/L into the pollutant's unit. For example, a rain
		/// concentration of 0.5 mg/L written for a UG/L pollutant becomes 500.
		/// </summary>
		private void SetConcentrationValue( SwmmInputRow row, Unit pollutantUnit, string concFieldName, System.String SwmmField )
		{
			double value = pollutantUnit.ConvertFrom( (double)this._PollutantData.GetValue(concFieldName, this.CurrentID), Unit.MilligramsPerLiter );
			row.SetValue( SwmmField, value.ToString( CultureInfo.InvariantCulture ) );
		}


		#region Variables

		private SwmmPollutantsInputSection _InputSection;
		private DataChunk _PollutantData;
		#endregion Variables

	}
}
