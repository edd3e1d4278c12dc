/*
 * Maps a data header to a loader for hydrology and hydraulics data, and builds each loader once
 * per key before reusing it. GetDataLoader derives a key from the header and the caller's
 * arguments. It returns a loader already cached under that key. On a miss it picks a concrete
 * loader type from the header's form type and passes it the shared domain data set, engine input
 * and loader cache. Many loaders also receive the factory itself, so they can ask for their own
 * sub-loaders through the same key cache. The loader cache comes from a public property, not the
 * constructor, and Dispose releases it while leaving already cached loaders in place.
 */
using System;
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Common.Hydrology;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Common.TimeOfConcentration;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Design;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.Channels;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.OutletStructures;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.Volumes;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydrology;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydrology.Rational;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydrology.Rational.Modified;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydrology.UnitHydrograph.SBUH;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydrology.UnitHydrograph.SCS;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Network;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Network.Links;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Network.Nodes;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Rainfall;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Network.Hydraulics.Reaches;
using Syrofen.Calculations.Support;
using Syrofen.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading
{
    /// <summary>
    /// Holds two separate caches: DataCache maps header keys to loaders built by this factory,
    /// while DataLoaderCache is a single object handed to every loader and disposed by this
    /// factory.
    /// </summary>
    public class HHDataLoaderFactory : IDataLoaderFactory, IDisposable
    {
         /// <summary>
         /// Stores the collaborators shared by every loader and starts with an empty key cache;
         /// DataLoaderCache is not assigned here, so it stays null until a caller sets the
         /// property.
         /// </summary>
         public HHDataLoaderFactory(IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IEngineFeedback engineFeedback)
        {
            DomainDataSet = domainDataSet;
            EngineInput = engineInput;
            // Keys are compared with the default equality comparer for object, so two keys match
            // only if the key type's Equals and GetHashCode treat them as equal; a key type
            // without those overrides matches only the same instance.
            DataCache = new Dictionary<object, IHHDataLoader>();
            EngineFeedback = engineFeedback;
        }

        /// <summary>
        /// Returns the loader for a header, building it on the first request for its key and
        /// returning the same instance on later requests, so loaders that hold the factory share
        /// one instance per key across the whole graph of requests.
        /// </summary>
        public virtual IHHDataLoader GetDataLoader(IDataHeader header, params object[] arguments)
        {
            // The extra arguments go only into the key, never to a loader constructor, so they let
            // one header yield several distinct cached loaders; with no arguments, params supplies
            // an empty array.
            object key = header.GetKey(arguments);
            IHHDataLoader dataLoader;
            if (!DataCache.TryGetValue(key, out dataLoader))
            {
                // The form type is read only on a cache miss, so a later header whose key matches
                // an earlier one gets the earlier loader even if its form type differs.
                DataType formType = header.FormType;
                switch (formType)
                {
                    // The worksheet loaders in this group are identified by header.ID alone;
                    // OwnerID is not passed to them.
                    case DataType.FIRSTFLUSH_DATA:
                        dataLoader = new Worksheets.FirstFlushDataLoader(header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.QQPEAK_SUBMENU:
                        dataLoader = new Worksheets.RationalMethodQPeakDataLoader(header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.SCSCNVOLUME_SUBMENU:
                        dataLoader = new Worksheets.ScsCnVolumeDataLoader(header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.WORKSHEET_SUBMENU:
                        // Unlike the other worksheet loaders, this one also receives the factory,
                        // so it can obtain further loaders through the same key cache.
                        dataLoader = new Worksheets.MinimumDrainTimeDataLoader(header.ID, DomainDataSet, this, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMHYDTR55:
                        // Receives both OwnerID and ID, like most loaders below, so the loader is
                        // tied to the element that owns the data as well as to the data itself.
                        dataLoader = new Worksheets.Tr55TabularHydrographDataLoader(header.OwnerID,header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.ESTIMATED_STORAGE_OUT:
                        dataLoader = new Worksheets.PeakEstimatedStorageDataLoader(header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.HYD_OVERLAY_OUT:
                        dataLoader = new Worksheets.OverlayHydrographDataLoader(header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    // Both TR-55 form types fall through to one loader type; each still gets its
                    // own instance when their keys differ.
                    case DataType.FRMTR55PEAK:
                    case DataType.FRMTR55POND:
                        dataLoader = new Worksheets.Tr55GraphicalPeakAndStorageDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMCHNCIR:
                        dataLoader = new CircularChannelDataLoader(header.OwnerID,header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMCHNIRREG:
                        dataLoader = new IrregularChannelDataLoader(header.OwnerID,header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMCHNRECT:
                        dataLoader = new RectangularChannelDataLoader(header.OwnerID,header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMCHNTRAPZ:
                        dataLoader = new TrapezoidalChannelDataLoader(header.OwnerID,header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMCHNPARAB:
                        dataLoader = new ParabolicChannelDataLoader(header.OwnerID,header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMCHNTBL:
                        // Sublabel is passed on here as a raw string and is not parsed, unlike the
                        // outlet-structure cases below.
                        dataLoader = new EQAChannelDataLoader(header.OwnerID,header.ID, DomainDataSet, EngineInput, header.Sublabel, DataLoaderCache);
                        break;
                    case DataType.FRMTBLFLOW:
                        dataLoader = new EQChannelDataLoader(header.OwnerID,header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMNONE:
                        // FRMNONE still produces a real loader object rather than null, so callers
                        // always get a non-null result on success.
                        dataLoader = new HHDomainNullElementLoader(header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMVOLTBL:
                        dataLoader = new ElevationVolumeVolumeDataLoader(header.OwnerID,header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMVOLAREA:
                        dataLoader = new ElevationAreaVolumeDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMVOLCNT:
                        dataLoader = new PlanimeterVolumeDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMVOLPIPE:
                        dataLoader = new PipeVolumeDataLoader(header.OwnerID,header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMVOLTRAPZ:
                        dataLoader = new TrapezoidalVolumeDataLoader(header.OwnerID,header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMVOLCHAMBER :
                        dataLoader = new StorageChamberVolumeDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMOUTLETS:
                        // The composite outlet structure receives the factory so it can request
                        // loaders for its child structures; the child cases below receive a
                        // composite through header.Tag.
                        dataLoader = new CompositeOutletStructureDataLoader(header.OwnerID, header.ID, this, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMOTHWELV:
                        dataLoader = new HeadwaterDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMOTTWNRM:
                        dataLoader = new TailwaterDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMOTCLVBX:
                        // int.Parse requires Sublabel to be an integer string, for example "2"
                        // becomes 2. A null Sublabel, a non-numeric one or one beyond the int
                        // range throws, and the entry is not cached. The as cast turns a Tag that
                        // is not an ICompositeOutletStructure into null instead of throwing.
                        dataLoader = new BoxCulvertStructureDataLoader(header.OwnerID, header.ID,
                                                                       int.Parse(header.Sublabel), this, DomainDataSet, EngineInput, header.Tag as ICompositeOutletStructure, DataLoaderCache);
                        break;
                    case DataType.FRMOTCLVCR:
                        dataLoader = new CircularCulvertStructureDataLoader(header.OwnerID, header.ID,
                                                                            int.Parse(header.Sublabel), this, DomainDataSet, EngineInput, header.Tag as ICompositeOutletStructure, DataLoaderCache);
                        break;
                    case DataType.FRMOTORFAR:
                        dataLoader = new AreaOrificeStructureDataLoader(header.OwnerID, header.ID,
                                                                        int.Parse(header.Sublabel), this, DomainDataSet, EngineInput, header.Tag as ICompositeOutletStructure, DataLoaderCache);
                        break;
                    case DataType.FRMOTORFVC:
                        dataLoader = new CircularOrificeStructureDataLoader(header.OwnerID, header.ID,
                                                                            int.Parse(header.Sublabel), this, DomainDataSet, EngineInput, header.Tag as ICompositeOutletStructure, DataLoaderCache);
                        break;
                    case DataType.FRMOTWRVN:
                        dataLoader = new VnotchWeirStructureDataLoader(header.OwnerID, header.ID,
                                                                       int.Parse(header.Sublabel), this, DomainDataSet, EngineInput, header.Tag as ICompositeOutletStructure, DataLoaderCache);
                        break;
                    case DataType.FRMOTWRVR:
                        dataLoader = new RectangularWeirStructureDataLoader(header.OwnerID, header.ID,
                                                                            int.Parse(header.Sublabel), this, DomainDataSet, EngineInput, header.Tag as ICompositeOutletStructure, DataLoaderCache);
                        break;
                    case DataType.FRMOTWRXY:
                        dataLoader = new IrregularWeirStructureDataLoader(header.OwnerID, header.ID,
                                                                          int.Parse(header.Sublabel), this, DomainDataSet, EngineInput, header.Tag as ICompositeOutletStructure, DataLoaderCache);
                        break;
                    case DataType.FRMWEIRCTBL:
                        // These two weir table loaders are fully qualified by their Support
                        // namespace and, unlike the structure loaders around them, take neither
                        // the factory nor an integer from Sublabel.
                        dataLoader = new Support.Hydraulics.OutletStructures.WeirDepthCoefficientDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMWEIRSTBL:
                        dataLoader = new Support.Hydraulics.OutletStructures.WeirSubmergenceTableDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMOTINLBX:
                        dataLoader = new InletBoxRiserStructureDataLoader(header.OwnerID, header.ID,
                                                                        int.Parse(header.Sublabel), this, DomainDataSet, EngineInput, header.Tag as ICompositeOutletStructure, DataLoaderCache);
                        break;
                    case DataType.FRMOTSTAND:
                        dataLoader = new StandPipeRiserStructureDataLoader(header.OwnerID, header.ID,
                                                                        int.Parse(header.Sublabel), this, DomainDataSet, EngineInput, header.Tag as ICompositeOutletStructure, DataLoaderCache);
                        break;
                    case DataType.FRMOTTBL:
                        dataLoader = new RatingTableStructureDataLoader(header.OwnerID, header.ID,
                                                                        int.Parse(header.Sublabel), this, DomainDataSet, EngineInput, header.Tag as ICompositeOutletStructure, DataLoaderCache);
                        break;
                    case DataType.FRMOTVORTEXT:
                        dataLoader = new VortexValveStructureDataLoader(header.OwnerID, header.ID,
                                                                        int.Parse(header.Sublabel), this, DomainDataSet, EngineInput, header.Tag as ICompositeOutletStructure, DataLoaderCache);
                        break;
                    case DataType.FRMOTLEQS:
                        // This tailwater loader takes no Sublabel index and no composite from Tag,
                        // unlike the parsed structure cases above it.
                        dataLoader = new ElevationFlowTailwaterDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.Hydrograph:
                        dataLoader = new HydrographDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMHYDQUE:
                        dataLoader = new HydrographQueueDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    // FRMHYDSCS0 and UnitHydrographCatchment both build
                    // ScsUnitHydrographCatchmentDataLoader, so either form type yields the same
                    // kind of loader.
                    case DataType.FRMHYDSCS0:
                        dataLoader = new ScsUnitHydrographCatchmentDataLoader(header.OwnerID, header.ID, this, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMHYDGUH:
                        dataLoader = new GenericUnitHydrographDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMHYDUH:
                        dataLoader = new DimensionlessUnitHydrographDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMHYDSBH0:
                        dataLoader = new SbuhCatchmentDataLoader(header.OwnerID, header.ID, this, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMRATNETMOD:
                        // Catchment loaders receive the factory before DomainDataSet, whereas the
                        // link and node loaders further down take it after EngineInput, so
                        // argument order differs by family.
                        dataLoader = new ModifiedRationalCatchmentDataLoader(header.OwnerID, header.ID, this, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMRATNETQQP:
                        dataLoader = new QqpRationalCatchmentDataLoader(header.OwnerID, header.ID, this, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMHYDQQPT:
                        dataLoader = new QqpTemplateDataLoader(header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMRNFCN:
                        dataLoader = new CnAreaDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMRNFC:
                        dataLoader = new CAreaDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMTCCALC:
                        dataLoader = new TcDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMCOMPUTE:
                        // The network loader is the only one given EngineFeedback and is
                        // identified by OwnerID alone, so for FRMCOMPUTE the header's ID plays no
                        // part beyond the key.
                        dataLoader = new NetworkDataLoader(header.OwnerID, this, DomainDataSet, EngineInput, EngineFeedback, DataLoaderCache);
                        break;
                    case DataType.UnitHydrographCatchment:
                        dataLoader = new ScsUnitHydrographCatchmentDataLoader(header.OwnerID, header.ID, this, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMLINKCOMBINE:
                        // Link and node loaders take the factory so they can request the loaders
                        // of connected elements, which are then shared through DataCache.
                        dataLoader = new AddLinkDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, this, DataLoaderCache);
                        break;
                    case DataType.FRMLINKREACH:
                        dataLoader = new ReachLinkDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, this, DataLoaderCache);
                        break;
                    case DataType.FRMLINKOTL :
                        dataLoader = new OutletLinkDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, this, DataLoaderCache);
                        break;
                    case DataType.FRMNODEHYD:
                        dataLoader = new HydrographNodeDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, this, DataLoaderCache);
                        break;
                    case DataType.FRMNODESUBAREA:
                        dataLoader = new SubareaNodeDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, this, DataLoaderCache);
                        break;
                    case DataType.FRMNODEJCT:
                        dataLoader = new JunctionNodeDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, this, DataLoaderCache);
                        break;
                    case DataType.FRMNODEPOND:
                        dataLoader = new PondNodeDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, this, DataLoaderCache);
                        break;
                    case DataType.FRMNODEOUT:
                        dataLoader = new OutfallNodeDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, this, DataLoaderCache);
                        break;
                    // FreeOutfallNode and FRMNODEOUT build the same OutfallNodeDataLoader type.
                    case DataType.FreeOutfallNode:
                        dataLoader = new OutfallNodeDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, this, DataLoaderCache);
                        break;
                    case DataType.FRMTBLTIME:
                        // The time–elevation loader comes from the Support.Network.Nodes namespace
                        // and takes no factory.
                        dataLoader = new Support.Network.Nodes.TimeElevationDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMCHNPULS:
                        dataLoader = new ModifiedPulsDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, this, DataLoaderCache);
                        break;
                    case DataType.FRMCHNMUSK:
                        dataLoader = new MuskingumDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, this, DataLoaderCache);
                        break;
                    case DataType.FRMCHNTRANS:
                        dataLoader = new TranslateDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, this, DataLoaderCache);
                        break;
                    case DataType.OUTERR:
                        // The storm event loader also takes header.StormEventGuid. Tag is
                        // converted with a direct cast rather than as, so a Tag holding another
                        // type throws instead of yielding null, and nothing is cached.
                        dataLoader = new StormEventDataLoader(header.OwnerID, header.ID, header.StormEventGuid, DomainDataSet, EngineInput, (RunoffNetworkType)header.Tag, DataLoaderCache);
                        break;
                    case DataType.POND_AUTO_SIZE_SUBMENU:
                        // The pond sizing loader is built from OwnerID alone; header.ID is not
                        // passed to it.
                        dataLoader = new PondMakerDataLoader(header.OwnerID, DomainDataSet, EngineInput, DataLoaderCache);
                        break;
                    case DataType.FRMHYDTBL2:
                        // As with the EQA channel case, Sublabel is handed over unparsed as a
                        // string.
                        dataLoader = new PondMakerHydrographDataLoader(header.OwnerID, header.ID, DomainDataSet, EngineInput, header.Sublabel, DataLoaderCache);
                        break;
                    default:
                        // An unhandled form type throws before anything is cached, so repeating
                        // the request with the same header throws again.
                        throw new InvalidOperationException("The header type " + header.FormType + " is not yet handled.");
                }

                // The loader is cached only after its constructor returns, so a constructor that
                // throws leaves no entry and the next request tries again.
                DataCache.Add(key, dataLoader);
            }
            // The result is either the instance found in DataCache or the one just built and
            // stored under the key.
            return dataLoader;
        }

        #region IDisposable Members
        /// <summary>
        /// Releases only the shared loader cache; DataCache and the loaders in it are neither
        /// disposed nor cleared, so GetDataLoader still returns them afterwards.
        /// </summary>
        public virtual void Dispose()
        {
            // The null check makes a second Dispose call do nothing, and it covers a factory whose
            // DataLoaderCache was never set.
            if (DataLoaderCache != null)
            {
                DataLoaderCache.Dispose();
            }
            // Clearing the property means loaders built after Dispose receive a null loader cache
            // unless a caller assigns a new one.
            DataLoaderCache = null;
        } 
        #endregion

        /// <summary>
        /// The only public settable collaborator; it is passed by reference to every loader created
        /// after it is set, and this factory disposes it in Dispose.
        /// </summary>
        public IDataLoaderCache DataLoaderCache { get; set; }
        /// <summary>
        /// Kept only to pass to the network loader for FRMCOMPUTE headers.
        /// </summary>
        protected IEngineFeedback EngineFeedback { get; private set; }
        /// <summary>
        /// Maps each key from header.GetKey to its loader; entries are added in GetDataLoader and
        /// never removed.
        /// </summary>
        protected IDictionary<object, IHHDataLoader> DataCache { get; private set; }
        /// <summary>
        /// The domain data set given to every loader this factory builds.
        /// </summary>
        protected IDomainDataSet DomainDataSet { get; private set; }
        /// <summary>
        /// The numerical engine input given to every loader this factory builds.
        /// </summary>
        protected INumericalEngineInput EngineInput { get; private set; }
    }
}
