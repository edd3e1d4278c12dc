using System;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain.Network.Hydraulics.Reaches;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library.DataLoaders;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Library
{
	/// <summary>
	/// Loader for Culvert coefficient set.
	/// </summary>
	public class CulvertCoefficientSetDataLoader : SupportElementDataLoaderBase<CulvertCoefficientSet>
	{
		#region Constructors

		/// <summary>
		/// Reads the whole support table at once rather than row by row.
		/// </summary>
		public CulvertCoefficientSetDataLoader( HHElementDataLoaderFactory dataLoaderFactory )
			: base( LoaderReadMethod.EntireTable, dataLoaderFactory )
		{
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Fallback set with all coefficients zero and EquationForm 1, the first one-based form. A
		/// new instance is returned on each call, so callers may change it.
		/// </summary>
		public CulvertCoefficientSet GetDefaultSet()
		{
			CulvertCoefficientSet defaultSet = new CulvertCoefficientSet()
				{
					Ke = 0,
					Kr = 0,
					K = 0,
					M = 0,
					C = 0,
					Y = 0,
					SlopeCorrection = 0,
					EquationForm = 1,
					BarrelShape = 0
				};

			return defaultSet;
		}

		#endregion Methods

		#region ElementDataLoaderBase members

		/// <summary>
		/// These names must match the field names read in GetNewElementImpl.
		/// </summary>
		protected override String[] FieldsToInitialize
		{
			get
			{
				return new String[]
				       	{
				       		"CulvertInletCoefficients_CulvertKe", "CulvertInletCoefficients_CulvertKr",
				       		"CulvertInletCoefficients_CulvertK", "CulvertInletCoefficients_CulvertM",
				       		"CulvertInletCoefficients_CulvertC", "CulvertInletCoefficients_CulvertY",
				       		"CulvertInletCoefficients_CulvertSlopeCorrection", "InletEquationForm", "BarrelShape"
				       	};
			}
		}

		protected override SupportElementType SupportType
		{
			get { return SupportElementType.CulvertInletCoefficient; }
		}

		/// <summary>
		/// Builds a set for CurrentID. The first six coefficients pass validation, with these
		/// messages reported when they fail; slope correction, equation form and barrel shape are
		/// cast directly, so a null or wrong-typed value throws.
		/// </summary>
		protected override CulvertCoefficientSet GetNewElementImpl()
		{
			CulvertCoefficientSet culvSet = new CulvertCoefficientSet();

			culvSet.Ke = GetValidatedFieldValue( CurrentID, "CulvertInletCoefficients_CulvertKe", HDCMsg.INVALID_CULVERT_KE );
			culvSet.Kr = GetValidatedFieldValue( CurrentID, "CulvertInletCoefficients_CulvertKr", HDCMsg.INVALID_CULVERT_KR );
			culvSet.K = GetValidatedFieldValue( CurrentID, "CulvertInletCoefficients_CulvertK", HDCMsg.EVALUATION_ALL_BLANK );
			culvSet.M = GetValidatedFieldValue( CurrentID, "CulvertInletCoefficients_CulvertM", HDCMsg.EVALUATION_ALL_BLANK );
			culvSet.C = GetValidatedFieldValue( CurrentID, "CulvertInletCoefficients_CulvertC", HDCMsg.EVALUATION_ALL_BLANK );
			culvSet.Y = GetValidatedFieldValue( CurrentID, "CulvertInletCoefficients_CulvertY", HDCMsg.EVALUATION_ALL_BLANK );
			culvSet.SlopeCorrection = ( Double )GetFieldValue( "CulvertInletCoefficients_CulvertSlopeCorrection", CurrentID );
			// Example: a stored form of 0 becomes 1 here, matching GetDefaultSet.
			culvSet.EquationForm = ( Int32 )GetFieldValue( "InletEquationForm", CurrentID ) + 1; /* enums start with zero but culvert tables starting at 1 */
			culvSet.BarrelShape = ( Int32 )GetFieldValue( "BarrelShape", CurrentID );

			return culvSet;
		}

		#endregion ElementDataLoaderBase members
	}
}
