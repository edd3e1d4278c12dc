/*
 * Maps a DEM type to a new loader object, handing the stored application description to the
 * loaders whose constructors take one. It also passes inlet elevation work on to a terrain model
 * utility. The constructor rejects a null description, so both methods start with one set. Both
 * methods are virtual, so a subclass can replace the type mapping or the inlet step.
 */
namespace Syrofen.TerrainExtractor.Support
{
    using Syrofen.Framework.Application;
    using Syrofen.Support.Units;
    using Syrofen.TerrainExtractor.Data.Store;

    /// <summary>
    /// Factory class responsible for creating a IDem object.
    /// </summary>
    public class DemFactory : IDemFactory
    {
        #region Properties (1) 

        protected IApplicationDescription ApplicationDescription { get; set; }
        #endregion Properties 
        #region Constructors (1) 

        public DemFactory(IApplicationDescription description)
        {
            if (description == null)
            {
                throw new System.ArgumentNullException("DemFactory construction requires a valid application description");
            }
            ApplicationDescription = description;
        }

        #endregion Constructors 

        #region Methods (2) 

        /// <summary>
        /// Creates a dem of the designated type.
        /// </summary>
        /// <param name="demType">The type of input terrain model required.</param>
        /// <param name="args">Optional construction arguments. For a BentleyDTM either none or
        /// the dtm, the linear source unit and the linear project unit.</param>
        /// <returns>The created dem, or null if the type is not supported.</returns>
        public virtual IDemLoadable CreateDem(DemTypes demType, params object[] args)
        {
            switch (demType)
            {
                case DemTypes.SpotElevation:
                    {
                        return new DemSpotElevation();
                    }

                case DemTypes.ShapeFile:
                    {
                        return new DemShapeFile();
                    }

                case DemTypes.DXFPoint:
                    {
                        return new DemDXFPoint(ApplicationDescription);
                    }

                case DemTypes.DXFContour:
                    {
                        return new DemDXFContour(ApplicationDescription);
                    }

                case DemTypes.LandXml:
                    {
                        return new DemLandXML();
                    }

                case DemTypes.BentleyDEM:
                    {
                        // The null check only matters if a subclass clears the protected property,
                        // since the constructor refuses null; otherwise the directory comes from
                        // AppFilesDirectory.
                        string filesDirectory = (ApplicationDescription == null) ? "." : ApplicationDescription.AppFilesDirectory;
                        return new DemBentleyDEM(filesDirectory);
                    }

                case DemTypes.BentleyDTM:
                    {
                        // A null or empty argument array builds the loader from the application
                        // description alone.
                        if (args == null || args.Length == 0)
                        {
                            return new DemBentleyDTM(ApplicationDescription);
                        }

                        // Any other count than zero or three throws; for example, passing a dtm
                        // and a single unit fails here.
                        if (args.Length != 3)
                        {
                            throw new System.ArgumentOutOfRangeException("Invalid number of arguments passed to construct a DemBentleyDTM");
                        }

                        object dtm = args[0];
                        // An argument of another type makes these casts throw, while the first
                        // argument is passed on untyped.
                        Unit linearSourceUnit = (Unit)args[1];
                        Unit linearProjectUnit = (Unit)args[2];
                        
                        return new DemBentleyDTM(ApplicationDescription, dtm, linearSourceUnit, linearProjectUnit);
                    }

                case DemTypes.BentleyDGN:
                    {
                        return new DemBentleyDGN(ApplicationDescription);
                    }
                    
                default:
                    // Unhandled types yield null rather than an exception, so callers must check
                    // the result.
                    return null;
            }
        }

        
        /// <summary>
        /// Copy the DTM and set the ground elevation for inlets.
        /// </summary>
        public virtual object CopyDTMAndSetGroundElevationForInlets(
                System.Collections.Generic.IList<System.Collections.Generic.IList<Syrofen.Support.Support.GeometryPoint>> inletList,
                System.Collections.Generic.IList<System.Collections.Generic.IList<double>> inletElevations,
                object dtm, Unit sourceUnit, bool copyTerrainModel, bool retriangulate)
        {
            // A new utility is made on each call; every argument goes through unchanged and its
            // result is returned as is.
            TerrainModelUtility utility = new TerrainModelUtility();
            return utility.CopyDTMAndSetGroundElevationForInlets(inletList, inletElevations, dtm, sourceUnit, copyTerrainModel, retriangulate);
        }

        #endregion Methods
    }
}
