/*
 * Builds CulvertCoefficientSet objects from stored support-element records of the culvert inlet
 * coefficient type, and also supplies an all-zero default set. The constructor passes
 * LoaderReadMethod.All and the factory to the base loader. The FieldsToInitialize and SupportType
 * overrides give the base loader the field names and the record type. GetNewElementImpl then
 * builds one set for the record at CurrentID.
 */
using System;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain.Network.Hydraulics.Reaches;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Library
{
	/// <summary>
	/// Loader for Culvert coefficient set.
	/// </summary>
	public class CulvertCoefficientSetDataLoader : SupportElementDataLoaderBase<CulvertCoefficientSet>
	{
		#region Constructors

		public CulvertCoefficientSetDataLoader( HHElementDataLoaderFactory dataLoaderFactory )
			: base( LoaderReadMethod.All, dataLoaderFactory )
		{
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Returns a new set with every coefficient zero and EquationForm 1. That is the value a
		/// stored form of 0 also yields after the +1 shift in GetNewElementImpl, so the default
		/// matches the first form.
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
		/// Lists the nine stored fields that GetNewElementImpl reads, one for each property of the
		/// set.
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
			get { return SupportElementType.CulvertInletCoefficients; }
		}

		protected override CulvertCoefficientSet GetNewElementImpl()
		{
			CulvertCoefficientSet culvSet = new CulvertCoefficientSet();

			// The six coefficients go through GetValidatedFieldValue with the cannot-be-negative
			// message key. Each cast unboxes to Double, so a stored value boxed as another type
			// throws InvalidCastException.
			culvSet.Ke = ( Double )GetValidatedFieldValue( CurrentID, "CulvertInletCoefficients_CulvertKe", MessageKeys.ValCannotBeNegative );
			culvSet.Kr = ( Double )GetValidatedFieldValue( CurrentID, "CulvertInletCoefficients_CulvertKr", MessageKeys.ValCannotBeNegative );
			culvSet.K = ( Double )GetValidatedFieldValue( CurrentID, "CulvertInletCoefficients_CulvertK", MessageKeys.ValCannotBeNegative );
			culvSet.M = ( Double )GetValidatedFieldValue( CurrentID, "CulvertInletCoefficients_CulvertM", MessageKeys.ValCannotBeNegative );
			culvSet.C = ( Double )GetValidatedFieldValue( CurrentID, "CulvertInletCoefficients_CulvertC", MessageKeys.ValCannotBeNegative );
			culvSet.Y = ( Double )GetValidatedFieldValue( CurrentID, "CulvertInletCoefficients_CulvertY", MessageKeys.ValCannotBeNegative );
			// Slope correction is read without validation, so negative values pass through
			// unchanged.
			culvSet.SlopeCorrection = ( Double )GetFieldValue( "CulvertInletCoefficients_CulvertSlopeCorrection", CurrentID );
			// Example: a stored enum value of 0 becomes EquationForm 1, and 2 becomes 3.
			culvSet.EquationForm = ( Int32 )GetFieldValue( "InletEquationForm", CurrentID ) + 1; /* enums start with zero but culvert tables starting at 1 */
			// Barrel shape keeps its stored zero-based value, unlike equation form.
			culvSet.BarrelShape = ( Int32 )GetFieldValue( "BarrelShape", CurrentID );

			return culvSet;
		}

		#endregion ElementDataLoaderBase members
	}
}
