using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Domain.StormSewer;

using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Domain;
using UnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex;


namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.OutletStructures
{
    /// <summary>
    /// Loads and validates an orifice outlet described by its area, with optional perpendicular
    /// datum and top elevations.
    /// </summary>
    public class AreaOrificeStructureDataLoader : OrificeStructureDataLoaderBase
    {
        public AreaOrificeStructureDataLoader(int ownerId, int id, int tag, IDataLoaderFactory dataReader,
            IDomainDataSet domainDataSet, INumericalEngineInput engineInput,
            ICompositeOutletStructure cos, IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, tag, dataReader, domainDataSet, engineInput, cos, dataLoaderCache) { }

        /// <summary>
        /// Sets the area-specific fields on OutletStructure, then hands off to the base loader.
        /// Since no arguments are passed on, the base sees no validation flag and relies on
        /// IsValidating already being set.
        /// </summary>
        protected override IHHElement ReadDataImpl(params object[] args)
        {
            if (args != null && args.Length == 1 && args[0] is bool)
                this.IsValidating = (bool)args[0];

            AreaOrificeStructure result = this.OutletStructure as AreaOrificeStructure;

            // Structure fields live in the owner composite's OutletStructureList, looked up by
            // OwnerID, with each row selected by this ID.
            ICollectionFieldListManager outletStructureList = this.EngineInput.GetSupportElementValue("CompositeOutletStructure", "OutletStructureList", this.OwnerID) as ICollectionFieldListManager;

            result.OrificeArea = this.GetFieldValue(outletStructureList, "AreaOrificeType_OrificeArea", this.ID, UnitIndex.SquareFeet);
            result.Orientation = (int)this.GetFieldValue(outletStructureList, "OrificeOrientation", this.ID);
            // The datum and top elevations are read for every orientation, but they are only
            // checked for perpendicular orifices.
            result.DatumElevation = this.GetFieldValue(outletStructureList, "PerpendicularOrificeType_DatumElevation", this.ID, UnitIndex.Feet);
            result.TopElevation = this.GetFieldValue(outletStructureList, "PerpendicularOrificeType_TopElevation", this.ID, UnitIndex.Feet);
            return base.ReadDataImpl();
        }

        protected override IOutletStructure NewOutletStructure()
        {
            return new AreaOrificeStructure(this.OwnerID, this.ID, this.Tag);
        }

        protected override void ValidateStructure(IOutletStructure outletStructure)
        {
            IStructureOrificeArea area = outletStructure as IStructureOrificeArea;
            // The base checks run first, so their notifications appear ahead of the area-specific
            // ones.
            base.ValidateStructure(outletStructure);
            if (area.OrificeArea <= 0)
            {
                this.AddOutletStructureUserNotification(NotificationLevel.Error,
                    "OutletStructureOrificeAreaInvalid",
                    new object[] { area.OrificeArea, 0.0 },
                    new Unit[] { Unit.SquareFeet, Unit.SquareFeet },
                    new string[] { "area", "area" });
            }
            if (area.Orientation == (int)OrificeOrientationEnum.Perpendicular)
            {
                // A datum exactly at the invert is allowed, whereas the top must be strictly above
                // the invert.
                if (area.DatumElevation < area.InvertElevation)
                {
                    this.AddOutletStructureUserNotification(NotificationLevel.Error,
                        "OutletStructureOrificeAreaDatumLowerInvert",
                        new object[] { area.DatumElevation, area.InvertElevation },
                        new Unit[] { Unit.Feet, Unit.Feet },
                        new string[] { "elevation", "elevation" });
                }
                if (area.TopElevation <= area.InvertElevation)
                {
                    this.AddOutletStructureUserNotification(NotificationLevel.Error,
                        "OutletStructureOrificeAreaTopElevationBelowEqualInvert",
                        new object[] { area.TopElevation, area.InvertElevation },
                        new Unit[] { Unit.Feet, Unit.Feet },
                        new string[] { "elevation", "elevation" });
                }
            }
        }
    }
}
