/*
 * Stands in for the loader that hands a model to HHEngine. Tests call Add for each element under
 * its header and calculation stage, and Provide for data the engine asks for by headers it builds
 * itself, then call Run once. Run walks the added headers in order, registering, counting, queuing
 * and indexing each one, then runs the engine. The engine reads elements back through
 * GetDataLoader by form type, owner id and id. MessageLog collects the engine's messages and
 * throws when asked to check if any fatal ones are held.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Output.Common;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Tests
{
    /// <summary>
    /// A model as the H&amp;H loader (087) hands it to the solver: every element under its header, with a
    /// loader that gives the element, its calculation stage and its count; the headers registered
    /// and queued the way the loader's engine adapter does before it runs HHEngine.
    /// </summary>
    internal sealed class SolverModel : IDataReader, IEngineFeedback
    {
        /// <summary>
        /// Add and Provide both write here under KeyOf, so a second element with the same form
        /// type, owner id and id replaces the first one's loader.
        /// </summary>
        private readonly Dictionary<string, ElementLoader> m_loaders = new Dictionary<string, ElementLoader>();
        /// <summary>
        /// Run iterates only this list, so elements given through Provide are never registered or
        /// queued; they are reached only through GetDataLoader. A header added twice appears here
        /// twice.
        /// </summary>
        private readonly List<IDataHeader> m_order = new List<IDataHeader>();

        public SolverModel(DomainModel domain)
        {
            Domain = domain;
            Headers = new List<IDataHeader>();
            DataQueue = new Dictionary<CalculationType, IList<IDataHeader>>();
            Messages = new MessageLog();
            WorkDir = Path.Combine(Path.GetTempPath(), "hh085-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(WorkDir);
            // OutputFilenameFor returns this path for every storm index, and the tests open it
            // after Run.
            ResultsFile = Path.Combine(WorkDir, "results.out");
        }

        public DomainModel Domain { get; private set; }
        public string WorkDir { get; private set; }
        public string ResultsFile { get; private set; }

        /// <summary>An element of the model under its header, computed in the given stage.</summary>
        public IDataHeader Add(IDataHeader header, IHHElement element, CalculationType stage)
        {
            m_loaders[KeyOf(header.FormType, header.OwnerID, header.ID)] = new ElementLoader(header, element, stage);
            m_order.Add(header);
            return header;
        }

        /// <summary>Data the solver asks for by a header it makes itself (the storm event).</summary>
        public void Provide(DataType fType, int ownerId, int id, IHHElement element)
        {
            // The header built here has empty label and description and stage Unassigned; it
            // exists only so GetDataLoader can find the element by its key.
            m_loaders[KeyOf(fType, ownerId, id)] = new ElementLoader(new DataHeader(fType, ownerId, id, string.Empty, string.Empty), element, CalculationType.Unassigned);
        }

        /// <summary>
        /// Configures and runs the engine: the network flag and runoff type as the loader sets them
        /// for a whole-model run (or none for a single element), every header registered as node,
        /// link or other, counted and queued by stage, then one HHEngine run.
        /// </summary>
        public void Run(bool network, int runoffType)
        {
            // The model passes itself twice, once as the data reader the engine loads from and
            // once as the feedback sink.
            var configuration = new HHEngineConfiguration(this, this, false);
            ppkSetupType ppk = ppkSetupType.New();
            // Path.Combine gives WorkDir no trailing separator, so one is appended here.
            ppk.WorkDir = WorkDir + Path.DirectorySeparatorChar;
            // A whole-model run sets ComputeNet to -1 and turns table output on; a single-element
            // run sets ComputeNet to 0 and table output off.
            ppk.ComputeNet = network ? -1 : 0;
            ppk.TableOutput = network;
            ppk.RunoffType = runoffType;
            ppk.PEAKDIFF = 1.5;
            ppk.HYGprintIncr = 180;
            ppk.StormTag = string.Empty;
            // The same integer goes to ppk and, cast to RunoffNetworkType, to the settings, so
            // both carry the same runoff type.
            configuration.CalculationSettings.Network.RunoffType = (RunoffNetworkType)runoffType;
            // The loader's options: output every 0.05 h over a 30 h simulation (in seconds).
            configuration.CalculationSettings.OutputIncrement = ppk.HYGprintIncr;
            configuration.CalculationSettings.SimulationDuration = 30 * 3600;

            foreach (IDataHeader header in m_order)
            {
                // Every header must also be an IDataLoader; a header type that is not one throws
                // InvalidCastException here.
                var form = (IDataLoader)header;
                var pair = new Pair(header.OwnerID, header.ID);
                // Node is tested first, then link, and anything else goes to the misc map.
                IDictionary<Pair, IDataHeader> map = form.IsNode() ? configuration.CalculationSettings.Data.NodeMap
                    : form.IsLink() ? configuration.CalculationSettings.Data.LinkMap : configuration.CalculationSettings.Data.MiscMap;
                // Only the first header for an (owner id, id) pair enters the map and the Nodes or
                // Links list. A repeated pair is still counted, queued and indexed below.
                if (!map.ContainsKey(pair))
                {
                    if (form.IsNode()) configuration.CalculationSettings.Network.Nodes.Add(pair);
                    if (form.IsLink()) configuration.CalculationSettings.Network.Links.Add(pair);
                    // The map holds a clone, so changes made to the header afterwards, such as
                    // HeaderIndex, do not reach the map's copy.
                    map.Add(pair, header.Clone());
                }

                ElementLoader loader = m_loaders[KeyOf(header.FormType, header.OwnerID, header.ID)];
                // The count for the loader's stage rises by one per header, so a header added
                // twice counts twice.
                loader.IncrementCalculationCount(configuration.CalculationSettings.Data.CalculationTypeConfiguration);
                Queue(loader.GetCalculationType(), header);
                Headers.Add(header);
                // HeaderIndex is the header's position in Headers; for example, the third header
                // processed gets index 2.
                header.HeaderIndex = Headers.Count - 1;
                // Network elements land in two queues: the one for their own stage and
                // NetworkElements.
                if (form.IsNetwork())
                    Queue(CalculationType.NetworkElements, header);
            }

            // The engine is disposed as soon as Run returns or throws.
            using (var engine = new HHEngine(configuration, ref ppk, DateTime.Now.Ticks))
            {
                engine.Run();
            }
        }

        private void Queue(CalculationType stage, IDataHeader header)
        {
            // A stage's list is created on its first header, so DataQueue holds only stages that
            // have headers.
            if (!DataQueue.ContainsKey(stage))
                DataQueue.Add(stage, new List<IDataHeader>());
            DataQueue[stage].Add(header);
        }

        private static string KeyOf(DataType fType, int ownerId, int id)
        {
            // Form type as its integer, then owner id and id; for example, form type 5, owner 7,
            // id 7 gives "5/7/7".
            return ((int)fType) + "/" + ownerId + "/" + id;
        }

        #region IDataReader

        public IList<IDataHeader> Headers { get; private set; }
        public IDictionary<CalculationType, IList<IDataHeader>> DataQueue { get; private set; }
        public IModelingElement Element { get { return null; } }
        public ISolverMessageManager Messages { get; private set; }
        public IDataLoaderCache DataLoaderCache { get { return null; } }
        /// <summary>
        /// One storm; OutputFilenameFor ignores the index anyway.
        /// </summary>
        public int StormTotal { get { return 1; } }

        public bool SupportsExternalCalculatorType(DataType fType) { return false; }

        public IHHDataLoader GetDataLoader(IDataHeader header, params object[] arguments)
        {
            ElementLoader loader;
            // An unknown key throws KeyNotFoundException naming the form type and ids, instead of
            // returning null to the engine.
            if (!m_loaders.TryGetValue(KeyOf(header.FormType, header.OwnerID, header.ID), out loader))
                throw new KeyNotFoundException("No element for " + header.FormType + " " + header.OwnerID + "/" + header.ID);
            return loader;
        }

        public ModelingElementType ModelingElementTypeFor(int id) { return Domain.DataSet.ModelingElementType(id); }
        /// <summary>
        /// The data set's integer type ids are cast straight to the enums.
        /// </summary>
        public DomainElementType DomainElementTypeFor(int id) { return (DomainElementType)Domain.DataSet.DomainElementTypeID(id); }
        public SupportElementType SupportElementTypeFor(int id) { return (SupportElementType)Domain.DataSet.SupportElementTypeID(id); }
        public string OutputFilenameFor(int stormIndex) { return ResultsFile; }
        public IReportBuilder NewReportBuilder() { return new ReportBuilder(Domain.DataSet); }
        public IHydrographWriter GetHydrographWriter() { return null; }
        public IEQTWWriter GetEQTWWriter() { return null; }

        #endregion

        #region IEngineFeedback (a run with nobody watching)

        public bool IsCanceled { get { return false; } }
        public IProcessInProgress ProcessInProgress { get { return null; } }
        public void OnEngineLoadStarted() { }
        public bool OnEngineLoadStepStarted(string description) { return true; }
        public void OnEngineLoadProgress(int progress) { }
        public void OnEngineLoadFinished() { }
        public void OnEngineSimulationStarted() { }
        public void OnCalculationStarted() { }
        public void OnCalculationStepStarted() { }
        public void OnCalculationProgress(CalculationStepProgressEventArgs args) { }
        public void OnCalculationStepFinished() { }
        public void OnCalculationFinished() { }
        public void OnEngineSimulationFinished() { }
        public void OnEngineResultsPersistStarted() { }
        public void OnEngineResultsPersistFinished() { }

        #endregion

        /// <summary>The loader of one element: it reads the element and tells its stage.</summary>
        private sealed class ElementLoader : HHElementLoaderBase, IDataInitializer, INetworkLinkElementLoader, IDataInput
        {
            /// <summary>
            /// Every ReadData returns this same instance, so the engine works on the object the
            /// test built.
            /// </summary>
            private readonly IHHElement m_element;
            private readonly CalculationType m_stage;

            public ElementLoader(IDataHeader header, IHHElement element, CalculationType stage)
                : base(header.FormType, header.OwnerID, header.ID)
            {
                m_element = element;
                m_stage = stage;
            }

            /// <summary>
            /// These cast the element to INetworkLink, so calling them for a node's loader throws
            /// InvalidCastException.
            /// </summary>
            public IDataHeader UpstreamNodeHeader { get { return ((INetworkLink)m_element).UpstreamNode; } }
            public IDataHeader DownstreamNodeHeader { get { return ((INetworkLink)m_element).DownstreamNode; } }

            /// <summary>
            /// No child headers are returned; every header the engine needs is registered in Run.
            /// </summary>
            public override IList<IDataHeader> ReadHeaders(params object[] args) { return new List<IDataHeader>(); }
            protected override IHHElement ReadDataImpl(params object[] args) { return m_element; }
            protected override void ValidateImpl(bool isComputing) { }

            public CalculationType GetCalculationType() { return m_stage; }
            /// <summary>
            /// Called once per header from Run, adding one to the count kept for this loader's
            /// stage.
            /// </summary>
            public void IncrementCalculationCount(ICalculationTypeConfiguration configuration) { configuration.IncrementCountFor(m_stage); }
            public bool GetTableOutput() { return false; }
        }
    }

    /// <summary>The engine's messages, kept by their keys; fatal ones stop the run.</summary>
    internal sealed class MessageLog : ISolverMessageManager
    {
        public MessageLog()
        {
            FatalErrorMessages = new List<IUserNotification>();
            WarningMessages = new List<IUserNotification>();
            InfoMessages = new List<IUserNotification>();
        }

        public IList<IUserNotification> FatalErrorMessages { get; private set; }
        public IList<IUserNotification> WarningMessages { get; private set; }
        public IList<IUserNotification> InfoMessages { get; private set; }

        /// <summary>
        /// Each message is kept under the name of its enum key, which is what tests compare
        /// MessageKey against.
        /// </summary>
        public void AddFatalErrorMessage(FatalErrorMessageKeys message, params object[] args) { FatalErrorMessages.Add(Note(NotificationLevel.Error, message.ToString(), args)); }
        public void AddWarningMessage(WarningMessageKeys message, params object[] args) { WarningMessages.Add(Note(NotificationLevel.Warning, message.ToString(), args)); }
        public void AddInfoMessage(InfoMessageKeys message, params object[] args) { InfoMessages.Add(Note(NotificationLevel.Information, message.ToString(), args)); }

        public void CheckForFatalErrors()
        {
            // The fatal list is copied into an array for the exception.
            if (FatalErrorMessages.Count > 0)
                throw new Syrofen.Calculations.Support.EngineFatalErrorException(new List<IUserNotification>(FatalErrorMessages).ToArray());
        }

        /// <summary>
        /// Warnings never stop a run; they stay in WarningMessages.
        /// </summary>
        public void CheckForWarnings() { }

        /// <summary>
        /// Only fatal and warning messages are taken from the loader; its info messages are not
        /// copied.
        /// </summary>
        public void CheckMessages(IHHDataLoader data)
        {
            foreach (IUserNotification n in data.FatalErrorMessages) FatalErrorMessages.Add(n);
            foreach (IUserNotification n in data.WarningMessages) WarningMessages.Add(n);
        }

        private static IUserNotification Note(NotificationLevel level, string key, object[] args)
        {
            // When the first argument is a header, its ID becomes the notification's element id;
            // otherwise, including with no arguments, the id is -1.
            var header = args != null && args.Length > 0 ? args[0] as IDataHeader : null;
            return new CalculationUserNotification(0, level, key, "HHSolver", header != null ? header.ID : -1, string.Empty, -1);
        }
    }
}
