/*
 * Imports a parsed InRoads storm-sewer project into the domain data set. ExportDataLayer records
 * the source database path. Inside a bulk import state it then loads library and rainfall data
 * when their files exist, turns suitable transitions into headwalls, and adds element types in a
 * fixed order. Transitions, headwalls, inlets, manholes, pumps, outfalls, cross sections and areas
 * come first, then pipes, channels, culverts and gutters, and a final pass sets each headwall's
 * bounding culvert ID. The Get...Importer factories build a fresh importer on each call, each
 * paired with a processor that is created on first use and then reused, all from the same data set
 * and project units.
 */
using System.Collections;
using Syrofen.Framework.Dialogs;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Bentley.Geometry;
using Syrofen.StormSewer.Support.InRoads;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.StormSewer.Support.InRoads.Export;
using Syrofen.StormSewer.Support.InRoads.Import;

namespace Syrofen.InRoads.Import
{
    public class InRoadsImporter : InRoadsImporterBase
    {
        #region Data

        /// <summary>
        /// Each processor field starts null and is filled by its property on first access; later
        /// calls return the same instance.
        /// </summary>
        private SyrofenManholeProcessor _manholeProcessor = null;
        private SyrofenTransitionProcessor _transitionProcessor = null;
        private SyrofenCrossSectionProcessor _crossSectionProcessor = null;
        private SyrofenInletProcessor _inletProcessor = null;
        private SyrofenHeadwallProcessor _headwallProcessor = null;
        private SyrofenPumpProcessor _pumpProcessor = null;
        private SyrofenConduitProcessor _conduitProcessor = null;
        private SyrofenChannelProcessor _channelProcessor = null;
        private SyrofenGutterProcessor _gutterProcessor = null;
        private SyrofenCulvertProcessor _culvertProcessor = null;
        private SyrofenCatchmentProcessor _catchmentProcessor = null;
        private InRoadsLibraryImporter _libraryImporter = null;
        private SyrofenOutfallProcessor _outfallProcessor = null;

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public InRoadsImporter()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public InRoadsImporter(IDomainDataSet pDataSet)
            : base (pDataSet)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public InRoadsImporter(IProject pProject)
            : base(pProject)
        {
        }


        #endregion

        #region Import Functions

        /// <summary>
        /// GetAreaImporter
        /// </summary>
        protected override InRoadsAreaImporter GetAreaImporter()
        {
            // Catchments are imported through the area hook, so the area importer is built on the
            // catchment processor.
            return new SyrofenInRoadsCatchmentImporter(ProjectData, CatchmentProcessor);
        }


        protected override InRoadsNodeImporter GetInletImporter()
        {
            return new SyrofenInRoadsInletImporter(ProjectData, InletProcessor);
        }

        protected override InRoadsNodeImporter GetHeadwallImporter()
        {
            return new SyrofenInRoadsHeadwallImporter(ProjectData, HeadwallProcessor);
        }

        protected override InRoadsNodeImporter GetManholeImporter()
        {
            return new SyrofenInRoadsManholeImporter(ProjectData, ManholeProcessor);
        }

        protected override InRoadsTransitionImporter GetTransitionImporter()
        {
            return new InRoadsTransitionImporter(ProjectData, TransitionProcessor);
        }

        protected override InRoadsOutletImporter GetOutfallImporter()
        {
            return new SyrofenInRoadsOutfallImporter(ProjectData, OutfallProcessor);
        }

        protected override InRoadsChannelImporter GetChannelImporter()
        {
            // The channel, pipe and culvert importers all share the one cached ConduitProcessor
            // instance.
            return new InRoadsChannelImporter(ProjectData, ConduitProcessor);
        }

        protected override InRoadsLinkImporter GetPipeImporter()
        {
            return new InRoadsPipeImporter(ProjectData, ConduitProcessor);
        }

        protected override InRoadsLinkImporter GetCulvertImporter()
        {
            return new InRoadsCulvertImporter(ProjectData, ConduitProcessor);
        }

        protected override InRoadsGutterImporter GetGutterImporter()
        {
            return new InRoadsGutterImporter(ProjectData, GutterProcessor);
        }

        /// <summary>
        /// Declared virtual rather than overriding, so a subclass can supply its own pump importer;
        /// each call creates a new importer around the cached pump processor.
        /// </summary>
        protected virtual SyrofenInRoadsPumpImporter GetPumpImporter()
        {
            return new SyrofenInRoadsPumpImporter(ProjectData, PumpProcessor);
        }

        protected virtual SyrofenInRoadsCrossSectionImporter GetCrossSectionImporter()
        {
            return new SyrofenInRoadsCrossSectionImporter(ProjectData, CrossSectionProcessor);
        }
        #endregion

        #region Export Functions
        /// <summary>
        /// Steps between entering and exiting the bulk import state sit in try/finally. The project
        /// data path is added before that block, so it stays recorded even if a later step throws.
        /// </summary>
        protected override void ExportDataLayer()
        {
            // add the .sdb file that we are importing to the project data.
            InRoadsProjectData inrProjectData = InRoadsProject;

            // When IsImportedFromProjectWise is set, SDBProjectWisePath is recorded; otherwise the
            // local SDBFileName is recorded.
            if (inrProjectData.IsImportedFromProjectWise)
            {
                ProjectData.AddProjectData(inrProjectData.SDBProjectWisePath);
            }
            else
            {
                ProjectData.AddProjectData(inrProjectData.SDBFileName);
            }

            BulkOperations.EnterBulkOperationState(BulkOperationType.Import);

            try
            {

                // Library data is imported only when a DAT file is present, and its conduit and
                // inlet name maps are handed to ProjectData before any element step runs.
                if (InRoadsProject.HasDATFile())
                {
                    // Each step follows the same pattern: add a task with a localized label,
                    // advance one step, do the work, end the task. An exception skips EndTask for
                    // that step.
                    Status.AddTask(Support.Support.TextManager.Current["AddingLibraryData"]);
                    Status.IncrementTaskStep();

                    LibraryImporter.ImportAll();
                    ProjectData.ConduitLibraryMap = LibraryImporter.ConduitNameMap;
                    ProjectData.InletLibraryMap = LibraryImporter.InletNameMap;

                    Status.EndTask();
                }

                // Rainfall data is written to the library under the name "InRoads" only when an
                // IDF file exists.
                if (InRoadsProject.HasIDFFile())
                {
                    Status.AddTask(Support.Support.TextManager.Current["AddingRainfallData"]);
                    Status.IncrementTaskStep();

                    GetIDFImporter().WriteToLibrary("InRoads");

                    Status.EndTask();
                }

                // Must run before the transition and headwall steps, because it fills
                // ProjectData.HeadwallMap, which SetBoundingCulvertIDForAllHeadwalls walks at the
                // end.
                FindAllTransitionsWhichAreHeadwalls();

                Status.AddTask(Support.Support.TextManager.Current["AddingTransitions"]);
                Status.IncrementTaskStep();
                AddTransitions();
                Status.EndTask();

                Status.AddTask(Support.Support.TextManager.Current["AddingHeadwalls"]);
                Status.IncrementTaskStep();
                AddHeadwalls();
                Status.EndTask();

                Status.AddTask(Support.Support.TextManager.Current["AddingInlets"]);
                Status.IncrementTaskStep();
                AddInlets();
                Status.EndTask();

                Status.AddTask(Support.Support.TextManager.Current["AddingManholes"]);
                Status.IncrementTaskStep();
                AddManholes();
                Status.EndTask();

                Status.AddTask(Support.Support.TextManager.Current["AddingPumps"]);
                Status.IncrementTaskStep();
                AddPumps();
                Status.EndTask();

                Status.AddTask(Support.Support.TextManager.Current["AddingOutfalls"]);
                Status.IncrementTaskStep();
                AddOutfalls();
                Status.EndTask();

                Status.AddTask(Support.Support.TextManager.Current["AddingCrossSections"]);
                Status.IncrementTaskStep();
                AddCrossSections();
                Status.EndTask();

                Status.AddTask(Support.Support.TextManager.Current["AddingAreas"]);
                Status.IncrementTaskStep();
                AddAreas();
                Status.EndTask();

                // Link types are added only after every node, cross section and area step has
                // finished.
                Status.AddTask(Support.Support.TextManager.Current["AddingPipes"]);
                Status.IncrementTaskStep();
                AddPipes();
                Status.EndTask();

                Status.AddTask(Support.Support.TextManager.Current["AddingChannels"]);
                Status.IncrementTaskStep();
                AddChannels();
                Status.EndTask();

                Status.AddTask(Support.Support.TextManager.Current["AddingCulverts"]);
                Status.IncrementTaskStep();
                AddCulverts();
                Status.EndTask();

                Status.AddTask(Support.Support.TextManager.Current["AddingGutters"]);
                Status.IncrementTaskStep();
                AddGutters();
                Status.EndTask();

                //Set bounding culvert after culverts are created.
                SetBoundingCulvertIDForAllHeadwalls();
            }
            finally
            {
                // Runs even when a step throws, so the data set is taken out of bulk import state
                // on failure as well as on success.
                BulkOperations.ExitBulkOperationState();
            }

            
        }

        /// <summary>
        /// Adds the injected flows of a link to its upstream element.
        /// </summary>
        /// <param name="link">InRoads link that points to a channel or pipe.</param>
        protected override void CheckAndAddInjFlow(InRoadsLink link)
        {
            // Only the link's upstream element receives flow. Any link's storm flow goes to an
            // upstream inlet or headwall; pipes also add sanitary flow. Example: a pipe with storm
            // 2 and sanitary 1 above an inlet at 0 leaves the inlet's storm flow at 3.
            InRoadsInlet elemInlet = link.UpstreamElement as InRoadsInlet;
            if (elemInlet != null)
            {
                elemInlet.InjStormFlow += link.InjStormFlow;
            }

            InRoadsHeadwall elemHeadwall = link.UpstreamElement as InRoadsHeadwall;
            if (elemHeadwall != null)
            {
                elemHeadwall.InjStormFlow += link.InjStormFlow;
            }

            InRoadsPipe pipeLink = link as InRoadsPipe;
            // The inlet case is checked first. For an inlet the pipe's sanitary flow is added to
            // its storm flow, while for a headwall it is added to its sanitary flow.
            if ((elemInlet != null) && (pipeLink != null))
            {
                elemInlet.InjStormFlow = pipeLink.InjSanitaryFlow + elemInlet.InjStormFlow;
            }
            else if ((elemHeadwall != null) && (pipeLink != null))
            {
                elemHeadwall.InjSanitaryFlow = pipeLink.InjSanitaryFlow + elemHeadwall.InjSanitaryFlow;
            }

            InRoadsManhole elemManhole = link.UpstreamElement as InRoadsManhole;
            if ((elemManhole != null) && (pipeLink != null))
            {
                // A manhole takes both pipe flows as sanitary flow, so storm 2 and sanitary 1 onto
                // a manhole at 0 gives 3. A non-pipe link adds nothing to a manhole.
                elemManhole.InjSanitaryFlow = pipeLink.InjSanitaryFlow + pipeLink.InjStormFlow + elemManhole.InjSanitaryFlow;
            }

        }


        protected virtual bool AddPumps()
        {
            bool exported = true;

            SyrofenInRoadsPumpImporter importer = GetPumpImporter();
            // SetData is called only when CreateAllElements returns true; the method returns true
            // in either case.
            if (importer.CreateAllElements() == exported)
            {
                importer.SetData();

                return true;
            }

            return true;
        }

        protected virtual bool AddCrossSections()
        {
            bool imported = true;

            SyrofenInRoadsCrossSectionImporter importer = GetCrossSectionImporter();

            if (importer.CreateAllElements() == imported)
            {
                importer.SetData();
                return true;
            }

            return true;
        }

        /// <summary>
        /// Updates existing pump data through a fresh importer instead of creating elements;
        /// ExportDataLayer does not call it.
        /// </summary>
        protected virtual bool UpdatePumps()
        {
            GetPumpImporter().UpdateData();
            return true;
        }

        /// <summary>
        /// Created lazily from DomainDataSet and ProjectData.Units, so the units are read only at
        /// the first access of this property.
        /// </summary>
        protected SyrofenOutfallProcessor OutfallProcessor
        {
            get
            {
                if (_outfallProcessor == null)
                {
                    _outfallProcessor = new SyrofenOutfallProcessor(DomainDataSet, ProjectData.Units);
                }
                return _outfallProcessor;
            }
        }

        protected SyrofenManholeProcessor ManholeProcessor
        {
            get
            {
                if (_manholeProcessor == null)
                {
                    _manholeProcessor = new SyrofenManholeProcessor(DomainDataSet , ProjectData.Units);
                }
                return _manholeProcessor;
            }
        }

        protected SyrofenTransitionProcessor TransitionProcessor
        {
            get
            {
                if (_transitionProcessor == null)
                {
                    _transitionProcessor = new SyrofenTransitionProcessor(DomainDataSet, ProjectData.Units);
                }
                return _transitionProcessor;
            }
        }

        protected SyrofenCrossSectionProcessor CrossSectionProcessor
        {
            get
            {
                if (_crossSectionProcessor == null)
                {
                    _crossSectionProcessor = new SyrofenCrossSectionProcessor(DomainDataSet, ProjectData.Units);
                }
                return _crossSectionProcessor;
            }
        }

        protected SyrofenInletProcessor InletProcessor
        {
            get
            {
                if (_inletProcessor == null)
                {
                    _inletProcessor = new SyrofenInletProcessor(DomainDataSet, ProjectData.Units);
                }
                return _inletProcessor;
            }
        }

        protected SyrofenHeadwallProcessor HeadwallProcessor
        {
            get
            {
                if (_headwallProcessor == null)
                {
                    _headwallProcessor = new SyrofenHeadwallProcessor(DomainDataSet, ProjectData.Units);
                }
                return _headwallProcessor;
            }
        }

        protected SyrofenPumpProcessor PumpProcessor
        {
            get
            {
                if (_pumpProcessor == null)
                {
                    _pumpProcessor = new SyrofenPumpProcessor(DomainDataSet, ProjectData.Units);
                }
                return _pumpProcessor;
            }
        }

        protected SyrofenConduitProcessor ConduitProcessor
        {
            get
            {
                if (_conduitProcessor == null)
                {
                    _conduitProcessor = new SyrofenConduitProcessor(DomainDataSet, ProjectData.Units);
                }
                return _conduitProcessor;
            }
        }

        protected SyrofenChannelProcessor ChannelProcessor
        {
            get
            {
                if (_channelProcessor == null)
                {
                    _channelProcessor = new SyrofenChannelProcessor(DomainDataSet, ProjectData.Units);
                }
                return _channelProcessor;
            }
        }

        protected SyrofenGutterProcessor GutterProcessor
        {
            get
            {
                if (_gutterProcessor == null)
                {
                    _gutterProcessor = new SyrofenGutterProcessor(DomainDataSet, ProjectData.Units);
                }
                return _gutterProcessor;
            }
        }

        protected SyrofenCulvertProcessor CulvertProcessor
        {
            get
            {
                if (_culvertProcessor == null)
                {
                    _culvertProcessor = new SyrofenCulvertProcessor(DomainDataSet, ProjectData.Units);
                }
                return _culvertProcessor;
            }
        }

        protected SyrofenCatchmentProcessor CatchmentProcessor
        {
            get
            {
                if (_catchmentProcessor == null)
                {
                    _catchmentProcessor = new SyrofenCatchmentProcessor(DomainDataSet, ProjectData.Units);
                }
                return _catchmentProcessor;
            }
        }

        /// <summary>
        /// Unlike the processors, this importer is built from ProjectData alone. ExportDataLayer
        /// reads its ConduitNameMap and InletNameMap after ImportAll.
        /// </summary>
        protected InRoadsLibraryImporter LibraryImporter
        {
            get
            {
                if (_libraryImporter == null)
                {
                    _libraryImporter = new InRoadsLibraryImporter(ProjectData);
                }
                return _libraryImporter;
            }
        }


        /// <summary>
        /// We don't know which transitions in InRoads are actually headwalls.
        /// This function goes through the InRoads transitions and adds a headwall
        /// for each transition that should be treated as one.
        /// </summary>
        private void FindAllTransitionsWhichAreHeadwalls()
        {
            InRoadsTransition inrTransition;
            IDictionaryEnumerator Enumerator = ProjectData.TransitionMap.GetEnumerator();
            // Moving once before the do/while visits every entry exactly once and does nothing on
            // an empty map.
            if (Enumerator.MoveNext())
            {
                do
                {
                    inrTransition = Enumerator.Value as InRoadsTransition;

                    if (inrTransition.ShouldTreatAsHeadwall())
                    {
                        // The headwall is built from the transition and keyed by the transition's
                        // name; the transition itself stays in TransitionMap.
                        ProjectData.HeadwallMap.Add(inrTransition.Name, new InRoadsHeadwall(inrTransition));
                    }
                }
                while (Enumerator.MoveNext());
            }
        }

        /// <summary>
        /// Loops through all created headwall elements and calls
        /// InRoadsHeadwallImporter.SetCulvertIDForHeadwallElement on each headwall.
        /// </summary>
        private void SetBoundingCulvertIDForAllHeadwalls()
        {
            IDictionaryEnumerator Enumerator = ProjectData.HeadwallMap.GetEnumerator();
            InRoadsHeadwall inrHeadwall;
            // One importer from GetHeadwallImporter serves every headwall in the map.
            InRoadsHeadwallImporter headwallImporter = GetHeadwallImporter() as InRoadsHeadwallImporter;
            if (Enumerator.MoveNext())
            {
                do
                {
                    inrHeadwall = Enumerator.Value as InRoadsHeadwall;
                    // Runs only after AddCulverts in ExportDataLayer, so the culverts a headwall
                    // is bounded by already exist when this is called.
                    headwallImporter.SetCulvertIDForHeadwallElement(inrHeadwall);
                }
                while (Enumerator.MoveNext());
            }

        }
        #endregion
    }
}
