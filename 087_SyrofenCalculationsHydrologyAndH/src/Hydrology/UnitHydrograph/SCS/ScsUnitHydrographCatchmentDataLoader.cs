/*
 * Loads SCS unit hydrograph catchments by filling in the hooks of the unit hydrograph base loader.
 * The method type comes from the loader cache by ID and decides whether a generic unit hydrograph
 * header is produced. The SCS sub-method comes from the cache by OwnerID and decides whether a
 * dimensionless unit hydrograph header is produced. ReadScsAdvancedOptions also reads the shape
 * factor and range-checks it only for the user-defined sub-method.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph.SCS;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydrology.UnitHydrograph.SCS
{
	public class ScsUnitHydrographCatchmentDataLoader : UnitHydrographCatchmentDataLoaderBase
	{
		#region Private members
		/// <summary>
		/// Upper bound of the accepted user-defined shape factor range, which excludes zero and
		/// includes this value: 484 passes, while 0 and 1300 fail.
		/// </summary>
		protected const double SHAPEFACTORMAXIMUM = 1290.67;
		#endregion

		#region Constructors

		public ScsUnitHydrographCatchmentDataLoader(int ownerId, 
			int id, 
			IDataLoaderFactory dataReader, 
			IDomainDataSet domainDataSet, 
			INumericalEngineInput engineInput,
			IDataLoaderCache dataLoaderCache)
			:base(ownerId, id, dataReader, domainDataSet, engineInput, dataLoaderCache)
		{
		}

		#endregion

		#region Overridable Methods

		protected override DataType GetCatchmentDataType()
		{
			return DataType.FRMHYDSCS0;
		}

		protected override IDataHeader LoadGenericUnitHydrographHeader()
		{
			IDataHeader genericUnitHydrograph = null;

			// A generic hydrograph header is only produced when the catchment's method is Generic.
			// Otherwise null is returned and no generic hydrograph is loaded.
			if (CatchmentDataLoaderCache.UnitHydrographMethodType(this.ID) == UnitHydrographMethodTypeEnum.Generic)
			{
				int unitHydrographID = GetDomainElementReferencedID(Constants.CATCHMENT, Constants.HYDROLOGIC, "GenericUnitHydrographType_GenericUnitHydrographID", this.ID);
				genericUnitHydrograph = new DataHeader(DataType.FRMHYDGUH, 4, 126, unitHydrographID, unitHydrographID, this.Label, string.Empty);
			}
			return genericUnitHydrograph;
		}

		protected override ICatchment NewCatchment()
		{
			return new ScsUnitHydrographCatchment(this.OwnerID, this.ID);
		}

		protected override void LoadUnitHydrographMethodType(UnitHydrographCatchmentBase catchment)
		{
			// This is the same cache lookup that LoadGenericUnitHydrographHeader uses, so the
			// stored method and the presence of a generic header agree.
			UnitHydrographMethodTypeEnum unitHydrographMethod = CatchmentDataLoaderCache.UnitHydrographMethodType(this.ID);
			catchment.UnitHydrographMethod = unitHydrographMethod;
		}

		protected override void ReadScsAdvancedOptions(UnitHydrographCatchmentAdvancedOptions options)
		{
			ScsUnitHydrographCatchmentAdvancedOptions scsOptions = options as ScsUnitHydrographCatchmentAdvancedOptions;

			// The sub-method, looked up by OwnerID, decides below whether the shape factor is
			// checked.
			scsOptions.ScsUnitHydrographMethod = CatchmentDataLoaderCache.ScsUnitHydrographMethodType(this.OwnerID);

			scsOptions.ShapeFactor = GetDomainElementDoubleValue(Constants.CATCHMENT, Constants.HYDROLOGIC, Constants.TRIANGULARTYPE_SHAPEFACTOR, this.OwnerID, UnitConversionManager.UnitIndex.UnitlessUnit);
			// Null unless the sub-method is TabularCurve.
			scsOptions.DimensionlessUnitHydrograph = GetDimensionlessUnitHydrographHeader();


			if (scsOptions.ScsUnitHydrographMethod == ScsUnitHydrographMethodTypeEnum.UserDefined)
			{
				// Outside the range, the error carries the value with both bounds; the factor is
				// kept as read either way.
				if (scsOptions.ShapeFactor <= 0	|| scsOptions.ShapeFactor > SHAPEFACTORMAXIMUM)
				{
					AddUserNotification(6,
					                    NotificationLevel.Error,
					                    HHLoadingMessages.CATCHMENTUSERDEFINEDSHAPEFACTORINVALID.ToString(),
					                    "PreCalculationSource",
					                    this.ID, 
					                    this.DomainDataSet.ScenarioManager.ActiveScenarioID, 
					                    new object[] {scsOptions.ShapeFactor, 0.0, SHAPEFACTORMAXIMUM },
					                    new Unit[3] { Unit.UnitlessUnit, Unit.UnitlessUnit, Unit.UnitlessUnit },
					                    new string[] { "coefficient", "coefficient", "coefficient" },
					                    -1);
				}
			}
		}
		protected override IDataHeader GetDimensionlessUnitHydrographHeader()
		{
			// Any other sub-method gets null, so no dimensionless hydrograph is referenced.
			if (CatchmentDataLoaderCache.ScsUnitHydrographMethodType(this.OwnerID) == ScsUnitHydrographMethodTypeEnum.TabularCurve)
			{
				int dimensionlessUnitHydrographID = GetDomainElementReferencedID(Constants.CATCHMENT, Constants.HYDROLOGIC,Constants.DIMENSIONLESSUNITHYDROGRAPHTYPE_DIMENSIONLESSUNITHYDROGRAPHID, this.OwnerID);
				// The placeholder label stays when the referenced id is zero, negative or not a
				// valid support element, and the header is still built with that id.
				string dimensionlessUnitHydrographLabel = "<unavailable>";
				if (dimensionlessUnitHydrographID > 0 && EngineInput.IsValidElementID(ModelingElementType.SupportElement, dimensionlessUnitHydrographID))
				{
					// The label is taken from the base loader's label field at the referenced id.
					dimensionlessUnitHydrographLabel = (string)base.LabelField.GetValue(dimensionlessUnitHydrographID);
				}
				return new DataHeader(DataType.FRMHYDUH, 4,
					16, this.OwnerID, dimensionlessUnitHydrographID, dimensionlessUnitHydrographLabel, string.Empty);
			}
			return null;
		}
		#endregion

	}// end  ScsUnitHydrographCatchmentDataLoader class
}
