/*
 * Drives one run of the hydrology and hydraulics solver for a modeling element. Load fills the
 * solver settings structure (ppk) with working-folder file names, builds a data reader and engine
 * configuration, and sorts each unique data header into node, link or misc maps and
 * per-calculation-type queues. Run then builds an HHEngine from that configuration and ppk, so
 * Load must come first. Validate builds its own reader, runs every loader's validation and throws
 * if any notice was collected. Option values are usually written both to ppk and to
 * EngineConfiguration.CalculationSettings, and virtual hooks let subclasses change the setup.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.HydrologyAndHydraulics.Library;
using Syrofen.Support.Library;
using System.IO;
using System;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support;
using Syrofen.Calculations.HHSolver;

namespace Syrofen.Calculations.HydrologyAndHydraulics
{
    /// <summary>
    /// HHSolver V2 engine adapter.
    /// </summary>
    public class HHSolverEngineAdapter : IHHSolverEngineAdapter, IDisposable
    {
        //
        // Public methods.
        //

        /// <summary>
        /// Initializes a new instance of <see cref="HHSolverEngineAdapter"/>.
        /// </summary>
        /// <param name="domainDataSet">Active domain.</param>
        /// <param name="engineFeedback">Callback class for engine feedback.</param>
        /// <param name="engineInput">Class for accessing the active scenario for a certain element.</param>
        /// <param name="element">Element that invoked the engine execution.</param>
        public HHSolverEngineAdapter(IDomainDataSet domainDataSet, IEngineFeedback engineFeedback, INumericalEngineInput engineInput, IModelingElement element)
        {
            // These references are kept until Dispose sets them to null, so Load, Run or Validate
            // after Close will fail on a null member.
            DomainDataSet = domainDataSet;
            EngineFeedback = engineFeedback;
            EngineInput = engineInput;
            Element = element;
        }

        /// <summary>
        /// Loads the engine with all the relevant data.
        /// </summary>
        /// <param name="isValidating">Indicates whether or not this method is validating data.</param>
        public void Load(bool isValidating)
        {
            // The timer logs to EngineExecution.log in the same temp subfolder that
            // GetWorkingFolder creates as the solver's working directory.
            HmCodeTimer loadTimer = new HmCodeTimer(Path.Combine(Path.Combine(Path.GetTempPath(), "Bentley\\HydrologyHydraulics"), "EngineExecution.log"));

            // Stored before SetupEngine runs, because SetupEngineImpl passes it to ReadHeaders.
            IsValidating = isValidating;

            EngineFeedback.OnEngineLoadStarted();
            EngineFeedback.OnEngineLoadStepStarted(TextManager.Current["LoadingEngine"]);

            try
            {
                loadTimer.Start();

                // If Element is not an IHHModelingElement this is null and the next line throws,
                // but inside the try, so the finally still reports completion and writes the log.
                IHHModelingElement component = Element as IHHModelingElement;

                // Must run before SetupEngine: it sets the working folder and all temp file names
                // in ppk, keyed by the element id.
                SetupPpkSetupType(component.Id);
                // SetupEngine creates EngineConfiguration, so it must come before the setters
                // below, which write to its CalculationSettings.
                DataReader = SetupEngine(Element as IHHModelingElement);

                EngineFeedback.OnEngineLoadProgress(50);

                // This overwrites the default output increment set in SetupPpkSetupType with the
                // user's calculation option.
                SetScsUhFlag(ref ppk);
                SetOutputIncrement(ref ppk);

                // Scenario options are applied only when both the element and the domain data set
                // report a scenario; any other element gets truncation off with the fixed .005
                // threshold.
                if (component.ModelingElementType == ModelingElementType.Scenario
                 && DomainDataSet.ModelingElementType(component.Id) == ModelingElementType.Scenario)
                {
                    ConfigureScenario(component);
                }
                else
                {
                    ppk.TruncationFlag = false;
                    ppk.TruncationThreshold = .005;

                    if (component.UseScenarioID)
                    {
                        // Switching the active scenario here affects what later option reads
                        // through EngineInput return, including SetOutputIncrement below.
                        DomainDataSet.ScenarioManager.ActiveScenarioID = component.ScenarioID;
                    }
                }

                EngineFeedback.OnEngineLoadProgress(75);
                // The overload writes only to EngineConfiguration and also sets
                // SimulationDuration, which no other step in Load sets.
                SetOutputIncrement();
            }
            finally
            {
                // Runs on success and on failure, so callers always get the finished callback and
                // the log line.
                EngineFeedback.OnEngineLoadProgress(100);
                EngineFeedback.OnEngineLoadFinished();

                loadTimer.Log("(" + DateTime.Now.ToString() + ")  Engine Loading (" + Path.GetFileName(OutputFilenameLibrary.GetProjectFileName(DomainDataSet)) + ")");
                loadTimer.Flush();
                loadTimer.Dispose();
                loadTimer = null;
            }
        }

        /// <summary>
        /// Executes the engine.
        /// </summary>
        /// <param name="ticks">Simulation duration in ticks.</param>
        public void Run(long ticks)
        {
            HmCodeTimer loadTimer = new HmCodeTimer(Path.Combine(Path.Combine(Path.GetTempPath(), "Bentley\\HydrologyHydraulics"), "EngineExecution.log"));
            // Uses the EngineConfiguration and ppk built by Load; ppk is passed by reference, so
            // the engine constructor can change the adapter's own field.
            IHHEngine engine = new HHEngine(EngineConfiguration, ref ppk, ticks);

            try
            {
                engine.Run();
            }
            finally
            {
                // The engine is disposed even when Run throws, and the exception still propagates
                // after the log line is written.
                engine.Dispose();
                loadTimer.Log("(" + DateTime.Now.ToString() + ")  Engine Execution (" + Path.GetFileName(OutputFilenameLibrary.GetProjectFileName(DomainDataSet)) + ")");
                loadTimer.Flush();
                loadTimer.Dispose();
                loadTimer = null;
            }
        }

        /// <summary>
        /// Validates the active data set.
        /// </summary>
        public void Validate()
        {
            // Unlike Load, this never resets IsValidating to false.
            IsValidating = true;

            EngineFeedback.OnEngineLoadStarted();

            List<IUserNotification> userNotifications = new List<IUserNotification>();
            EngineFeedback.OnEngineLoadProgress(0);

            try
            {
                IHHModelingElement component = Element as IHHModelingElement;

                // Only a reader is built here; SetupEngine is not called, so EngineConfiguration
                // and the ppk file setup are left as they were.
                DataReader = NewDataReader();

                ValidateImpl(userNotifications, component);
            }
            finally
            {
                EngineFeedback.OnEngineLoadProgress(100);
                EngineFeedback.OnEngineLoadFinished();
            }

            // Warnings are collected together with fatal errors, so a data set with only warnings
            // also ends in EngineFatalErrorException.
            if (userNotifications.Count > 0)
            {
                throw new EngineFatalErrorException(userNotifications.ToArray());
            }
        }

        /// <summary>
        /// Closes the engine.
        /// </summary>
        public void Close()
        {
            Dispose();
        }

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        //
        // Protected methods.
        //

        /// <summary>
        /// Validates the data for a specific element.
        /// </summary>
        /// <param name="userNotifications">Collection of validation notifications.</param>
        /// <param name="element">Active element.</param>
        protected virtual void ValidateImpl(List<IUserNotification> userNotifications, IHHModelingElement element)
        {
            List<IDataHeader> headers = new List<IDataHeader>();
            // A compute-type header is not validated itself, but its loader is still used to read
            // the headers it depends on.
            IDataHeader header = element.NewDataHeader();

            if (header.FormType != DataType.FRMCOMPUTE)
            {
                headers.Add(header);
            }

            IHHDataLoader dataForm = DataReader.GetDataLoader(header, EngineFeedback);
            headers.AddRange(dataForm.ReadHeaders(true));

            for (int i = 0; i < headers.Count; i++)
            {
                IDataHeader item = headers[i];

                // Missing labels become empty strings before each loader is fetched, so null
                // labels don't reach GetDataLoader.
                if (string.IsNullOrEmpty(item.Label))
                {
                    item.Label = string.Empty;
                }

                // Each header gets its own loader, and its fatal errors and warnings are added to
                // the shared list in header order.
                dataForm = DataReader.GetDataLoader(item, EngineFeedback);
                dataForm.Validate(false);

                userNotifications.AddRange(dataForm.FatalErrorMessages);
                userNotifications.AddRange(dataForm.WarningMessages);

                EngineFeedback.OnEngineLoadProgress(MathLibrary.ComputePercentage(i, headers.Count));
            }
        }

        /// <summary>
        /// Adds the data for a specific element to the scenario to be run.
        /// </summary>
        /// <param name="component">Element to configure for the scenario.</param>
        protected virtual void ConfigureScenario(IHHModelingElement component)
        {
            // Each option value is unboxed with an exact cast, so a stored value of another type
            // throws InvalidCastException.
            ppk.TruncationFlag = (bool)EngineInput.GetCalculationOptionsValue("PondPackNumericalEngine", "PondPackNumericalEngine_ReportTruncationWarnings");

            if (ppk.TruncationFlag)
            {
                // The threshold is read in feet only when truncation reporting is on; otherwise
                // the same .005 default as the non-scenario path in Load is used.
                ppk.TruncationThreshold = (double)EngineInput.GetCalculationOptionsValue("PondPackNumericalEngine", "PondPackNumericalEngine_TruncationThreshold", UnitConversionManager.UnitIndex.Feet);
            }
            else
            {
                ppk.TruncationThreshold = .005;
            }

            // Replaces the 1.5 default from SetupPpkSetupType with the user's peak tolerance, read
            // in percent.
            ppk.PEAKDIFF = (double)EngineInput.GetCalculationOptionsValue("PondPackNumericalEngine", "PondPackNumericalEngine_PeakTolerance", UnitConversionManager.UnitIndex.PercentPercent);
            ppk.StormLabel = (int)EngineInput.GetCalculationOptionsValue("PondPackNumericalEngine", "StormTagPrefix");

            // Copies the four values just read into the engine configuration so that ppk and
            // CalculationSettings agree.
            EngineConfiguration.CalculationSettings.TruncationFlag = ppk.TruncationFlag;
            EngineConfiguration.CalculationSettings.TruncationThreshold = ppk.TruncationThreshold;
            EngineConfiguration.CalculationSettings.PeakDiff = ppk.PEAKDIFF;
            EngineConfiguration.CalculationSettings.StormLabel = ppk.StormLabel;
        }

        /// <summary>
        /// Obtains the SCSuhFlag value from the project data.
        /// </summary>
        /// <param name="ppk">HHSolver data structure.</param>
        protected virtual void SetScsUhFlag(ref ppkSetupType ppk)
        {
            // Read from the domain data set rather than the calculation options, then mirrored
            // into the configuration.
            ppk.SCSuhFlag = (int)EngineInput.GetDomainDataSetValue("UnitHydrographSimulation");
            EngineConfiguration.CalculationSettings.SCSuhFlag = ppk.SCSuhFlag;
        }

        /// <summary>
        /// Obtains the output increment.
        /// </summary>
        /// <param name="ppk">HHSolver data structure.</param>
        protected virtual void SetOutputIncrement(ref ppkSetupType ppk)
        {
            // The parameter shadows the ppk field; Load passes the field itself by reference, so
            // this write lands in the field.
            ppk.HYGprintIncr = (double)EngineInput.GetCalculationOptionsValue(
                "PondPackNumericalEngine",
                "PondPackNumericalEngine_OutputIncrement",
                UnitConversionManager.UnitIndex.Seconds);

            EngineConfiguration.CalculationSettings.OutputIncrement = ppk.HYGprintIncr;
        }

        /// <summary>
        /// Obtains the output increment.
        /// </summary>
        protected virtual void SetOutputIncrement()
        {
            // Unlike the ref overload, this updates only the configuration and leaves
            // ppk.HYGprintIncr unchanged.
            EngineConfiguration.CalculationSettings.OutputIncrement = (double)EngineInput.GetCalculationOptionsValue(
                "PondPackNumericalEngine",
                "PondPackNumericalEngine_OutputIncrement",
                UnitConversionManager.UnitIndex.Seconds);

            EngineConfiguration.CalculationSettings.SimulationDuration = (double)EngineInput.GetCalculationOptionsValue(
                "PondPackNumericalEngine",
                "PondPackNumericalEngine_TotalSimulationTime",
                UnitConversionManager.UnitIndex.Seconds);
        }

        /// <summary>
        /// Provides a data read that conforms to the specific operation.
        /// </summary>
        /// <returns>Data reader for the specific data loader factory.</returns>
        protected virtual IDataReader NewDataReader()
        {
            // The cast below requires the factory to be an HHDataLoaderFactory; an override of
            // NewDefaultDataLoaderFactory returning another type makes it throw
            // InvalidCastException.
            IDataLoaderFactory loaderFactory = NewDefaultDataLoaderFactory();
            ((HHDataLoaderFactory)loaderFactory).DataLoaderCache = new DataLoaderCache(EngineInput);

            // Each call builds a new reader and a new loader cache, so Load and Validate never
            // share cached loaders.
            return new HHDomainDataReader(DomainDataSet, EngineInput, Element, loaderFactory);
        }

        /// <summary>
        /// Provides the factory to use when the engine needs to manually request a data structure.
        /// </summary>
        /// <returns>A new instance of <see cref="IDataLoaderFactory"/>.</returns>
        protected virtual IDataLoaderFactory NewDefaultDataLoaderFactory()
        {
            // Virtual so subclasses can supply another factory, within the cast limit in
            // NewDataReader.
            return new HHDataLoaderFactory(DomainDataSet, EngineInput, EngineFeedback);
        }

        /// <summary>
        /// Configures the solution engine for a run.
        /// </summary>
        /// <param name="element">Element being solved or analyzed.</param>
        protected IDataReader SetupEngine(IHHModelingElement element)
        {
            // These defaults are reset on each setup; SetupEngineImpl and ProcessHeaders may
            // change ComputeNet and TableOutput afterwards.
            ppk.ComputeNet = 0;
            ppk.TableOutput = false;
            ppk.OSTC = false;

            IDataReader dataReader = NewDataReader();

            //
            // Configure the engine to produce a full integration report.
            //
            bool computeEngineStatusEachTimeStep = false;

            // This check is here to prevent the engine from generating an error when doing
            // things like summary reports that don't use the engine.
            if (SupportsFullStatus)
            {
                // The option is read only when SupportsFullStatus is true; otherwise the flag
                // stays false.
                computeEngineStatusEachTimeStep =
                    (bool)EngineInput.GetCalculationOptionsValue(
                        "PondPackNumericalEngine",
                        "PondPackNumericalEngine_ShowFullComputationStatus");
            }

            // Replaces any earlier configuration, so node, link and misc maps start empty for each
            // Load.
            EngineConfiguration = new HHEngineConfiguration(dataReader, EngineFeedback, computeEngineStatusEachTimeStep);
            EngineConfiguration.StoreReportBuilder = StoreReportBuilder;
            EngineConfiguration.StoreMinimalResults = StoreMinimalResults;

            IDataHeader header = element.NewDataHeader();

            IHHDataLoader dataForm = GetData(dataReader, element, header);
            IList<IDataHeader> headers = SetupEngineImpl(element, header, dataForm);

            EngineFeedback.OnEngineLoadProgress(25);

            // Fatal errors stop setup before any header is processed; the cast expects
            // FatalErrorMessages to be a List<IUserNotification>.
            if (dataForm.FatalErrorMessages.Count > 0)
            {
                throw new EngineFatalErrorException(((List<IUserNotification>)dataForm.FatalErrorMessages).ToArray());
            }

            // Processing fills dataReader, which is returned and stored as DataReader by Load.
            ProcessHeaders(element, dataReader, headers);
            return dataReader;
        }

        /// <summary>
        /// Implementation method for <see cref="SetupEngine"/>.
        /// </summary>
        /// <param name="element">Element being solved or analyzed.</param>
        /// <param name="header">Header of the element being solved or analyzed.</param>
        /// <param name="dataForm">Data loader for the element's header.</param>
        protected virtual IList<IDataHeader> SetupEngineImpl(IHHModelingElement element, IDataHeader header, IHHDataLoader dataForm)
        {
            List<IDataHeader> headers = new List<IDataHeader>();
            EngineFeedback.OnEngineLoadProgress(5);

            // The element's own header goes first, so it is the first one ProcessHeaders sees and
            // keeps on a duplicate key.
            headers.Add(header);
            headers.AddRange(dataForm.ReadHeaders(IsValidating));

            // For a compute element the loader must be an INetworkDataLoader; otherwise the cast
            // yields null and reading RunoffType throws.
            if (element.fType == DataType.FRMCOMPUTE)
            {
                // ProcessHeaders later sets ppk.TableOutput again for each unique header, so the
                // true set here can be overwritten by the last such header.
                ppk.ComputeNet = -1;
                ppk.TableOutput = true;

                INetworkDataLoader loader = dataForm as INetworkDataLoader;
                ppk.RunoffType = loader.RunoffType;
            }

            return headers;
        }

        /// <summary>
        /// Invoked immediately after setting up an engine execution except if you
        /// are validating in which case its not invoked at all.
        /// </summary>
        protected virtual void SortHeaders(IHHModelingElement element, IDataReader dataReader)
        {
        }

        //
        // Protected properties.
        //
        /// <summary>
        /// A thin wrapper around the current domain data set.
        /// </summary>
        protected IDomainDataSet DomainDataSet { get; private set; }

        /// <summary>
        /// Wrapper for obtaining the current active scenario.
        /// </summary>
        protected INumericalEngineInput EngineInput { get; private set; }

        /// <summary>
        /// Element usually invoking the engine execution.
        /// </summary>
        protected IModelingElement Element { get; private set; }

        /// <summary>
        /// Indicates whether or not this class ever needs to support generating
        /// a full-status report when a simulation is run.
        /// </summary>
        protected virtual bool SupportsFullStatus
        {
            // When overridden to false, SetupEngine never reads the full computation status
            // option.
            get { return true; }
        }

        /// <summary>
        /// Indicates if the report builder object is to be stored.
        /// </summary>
        protected virtual bool StoreReportBuilder
        {
            // Read once in SetupEngine and copied onto the new engine configuration.
            get { return true; }
        }

        /// <summary>
        /// Indicates whether or not only minimal results will be stored.
        /// </summary>
        protected virtual bool StoreMinimalResults
        {
            // Also copied onto the configuration in SetupEngine; later overrides have no effect on
            // a configuration that already exists.
            get { return false; }
        }

        private void SetupPpkSetupType(int id)
        {
            // Must come first, because RainDir and DataDir below copy WorkDir.
            GetWorkingFolder(ref ppk);

            ppk.RainDir = ppk.WorkDir;
            ppk.DataDir = ppk.WorkDir;
            // For id 42 this gives ".42", used as the extension of most temp files below.
            ppk.UserExt = "." + id.ToString();

            ppk.OverwriteNotify = 1;
            ppk.MaxFormCount = 20;
            ppk.StatusUpdate = 10;

            ppk.ImportFileN = 50;
            ppk.ExportFileN = 51;
            ppk.CalcTableHYGN = 52;
            // File names are relative; for id 5 the first free name is "HYGtbl1.5", then padded
            // with spaces to 12 characters.
            ppk.CalcTableHYG = GetTempFilename("HYGtbl", ppk.UserExt, id);
            ppk.CalcTableHYG = ppk.CalcTableHYG.PadRight(12);
            ppk.CalcTableN = 53;
            ppk.CalcTable = GetTempFilename("CALCtbl", ppk.UserExt, id);
            ppk.CalcTable = ppk.CalcTable.PadRight(12, ' ');
            ppk.DXFoutN = 54;
            ppk.HelpDataN = 31;
            ppk.HelpData = GetTempFilename("PPK_Help", ppk.UserExt, id);
            ppk.HelpData = ppk.HelpData.PadRight(12, ' ');
            ppk.MessageDataN = 32;
            ppk.MessageData = GetTempFilename("PPK_Msg", ppk.UserExt, id);
            ppk.MessageData = ppk.MessageData.PadRight(12, ' ');
            ppk.NetSetup = GetTempFilename("NetSetup", ppk.UserExt, id);
            ppk.GraphASCIIN = 34;
            ppk.GraphASCII = GetTempFilename("GraphASC", ppk.UserExt, id);
            ppk.GraphASCII = ppk.GraphASCII.PadRight(12, ' ');
            ppk.GraphDataN = 36;
            ppk.GraphData = GetTempFilename("Data", ppk.UserExt, id);
            ppk.GraphData = ppk.GraphData.PadRight(12, ' ');
            ppk.DeviceSetup = GetTempFilename("PPKSetup", ppk.UserExt, id);
            ppk.DeviceSetup = ppk.DeviceSetup.PadRight(12, ' ');
            ppk.DeviceSetupN = 37;
            ppk.UnitSetup = GetTempFilename("PPKunits", ppk.UserExt, id);
            ppk.UnitSetup = ppk.UnitSetup.PadRight(12, ' ');
            ppk.UnitSetupN = 38;
            ppk.EnvFileN = 29;
            ppk.BufferFileN = 41;
            ppk.GraphList = GetTempFilename("GrphLst", ppk.UserExt, id);
            ppk.GraphListN = 42;
            ppk.GraphList = ppk.GraphList.PadRight(12, ' ');
            ppk.CurveSetup = GetTempFilename("CrvSetp", ppk.UserExt, id);
            ppk.CurveSetup = ppk.CurveSetup.PadRight(12, ' ');
            ppk.CurveSetupN = 43;
            ppk.CurveList = GetTempFilename("CrvList", ppk.UserExt, id);
            ppk.CurveListN = 44;
            ppk.OutputHeader = GetTempFilename("RptHead", ppk.UserExt, id);
            ppk.OutputHeaderN = 45;
            ppk.CalcList = GetTempFilename("CalcLst", ppk.UserExt, id);
            ppk.CalcListN = 46;
            ppk.HYGpoint = GetTempFilename("HYGpt", ppk.UserExt, id);
            ppk.HYGpointN = 47;
            ppk.CALCpoint = GetTempFilename("CLCpt", ppk.UserExt, id);
            ppk.CALCpointN = 48;
            ppk.PlotSetup = GetTempFilename("PltSetup", ppk.UserExt, id);
            ppk.PlotSetupN = 49;
            ppk.FormQue = GetTempFilename("FormQue", ppk.UserExt, id);
            ppk.FormQueN = 96;
            ppk.OutputFile = GetTempFilename("work_out", ppk.UserExt, id);
            ppk.OutputFileN = 69;
            // The master node and link files use a fixed ".sum" extension instead of the id-based
            // one.
            ppk.MasterNodeFile = GetTempFilename("masterno", ".sum", id);
            ppk.MasterLinkFile = GetTempFilename("masterli", ".sum", id);
            ppk.MasterNodeFileN = 175;
            ppk.MasterLinkFileN = 176;
            ppk.Warning = GetTempFilename("Warning", ppk.UserExt, id);
            ppk.WarningN = 33;
            ppk.OutputReportN = 61;
            ppk.StormQueGlobal = GetTempFilename("StormQue", ppk.UserExt, id);
            ppk.StormQueGlobalN = 68;
            ppk.StormQueLocal = GetTempFilename("StormQu2", ppk.UserExt, id);
            ppk.StormQueLocalN = 67;
            ppk.ReadOnlyN = 66;
            ppk.UHfileN = 65;
            ppk.OutletFile = GetTempFilename("OTLfile", ppk.UserExt, id);
            ppk.OutletFileN = 64;
            ppk.TmpOutlet = GetTempFilename("OTLtmp", ppk.UserExt, id);
            ppk.TmpOutletN = 39;
            ppk.NodeLinkFile = GetTempFilename("NodeFile", ppk.UserExt, id);
            ppk.NodeLinkFileN = 63;
            ppk.ICPRhyg = GetTempFilename("ICPMhyg", ppk.UserExt, id);
            ppk.ICPRhygN = 90;
            ppk.ErrorLogName = GetTempFilename("Errors", ppk.UserExt, id);
            ppk.ErrorLogN = 94;
            ppk.ChainFile = GetTempFilename("ChainDat", ppk.UserExt, id);
            ppk.ChainFileN = 99;
            ppk.LastMaster = "************";
            ppk.StartNewFile = -1;
            // The report file uses a fixed ".rep" extension; the log and job file names that
            // follow are fixed and not made unique.
            ppk.OutputReport = GetTempFilename("work_pad", ".rep", id);
            ppk.LogFile = "ppkw.log";
            ppk.LogFileN = 101;
            ppk.PPKWFilename = "tmp.ppk";
            ppk.JobFile = "tmp.ppk";
            ppk.PEAKDIFF = 1.5;
            // The default increment is 0.05 hours in seconds (180), rounded to a whole number;
            // Load overwrites it with the user's option.
            ppk.HYGprintIncr = Math.Round(Unit.Seconds.ConvertFrom(.05, Unit.Hours), 0, MidpointRounding.AwayFromZero);
            ppk.MSGFLAG1 = 0;
            ppk.OSTC_Length = 30;
            ppk.PageLength = 58;
        }

        private void GetWorkingFolder(ref ppkSetupType ppk)
        {
            // Path.Combine with the system temp path gives the same folder for every adapter in a
            // user session, so uniqueness rests on the numbered file names.
            string folder = Path.Combine(Path.GetTempPath(), "Bentley\\HydrologyHydraulics\\");
            ppk.WorkDir = folder;

            if (!Directory.Exists(ppk.WorkDir))
            {
                // CreateDirectory also creates any missing parent folders.
                Directory.CreateDirectory(ppk.WorkDir);
            }
        }

        private string GetTempFilename(string prefix, string extension, int id)
        {
            string filename = GenerateTempFilename(prefix, extension, id);

            // GenerateTempFilename already returns a name not found on disk, so this loop normally
            // runs zero times.
            while (File.Exists(filename))
            {
                filename = GenerateTempFilename(prefix, extension, id);
            }

            // The name begins with prefix followed by a number and the extension; any "tmp" in it
            // is replaced by prefix.
            return filename.Replace("tmp", prefix);
        }

        private string GenerateTempFilename(string prefix, string extension, int id)
        {
            // A relative name, so File.Exists checks the process's current directory rather than
            // WorkDir.
            string s = prefix + GetCounterFor(prefix) + extension;

            while (File.Exists(s))
            {
                // Counters are per prefix and per instance: if "CrvList1.7" exists the counter
                // goes to 2 and "CrvList2.7" is tried.
                IncrementCounter(prefix);
                s = prefix + GetCounterFor(prefix) + extension;
            }

            return s;
        }

        private int GetCounterFor(string key)
        {
            // The first request for a key starts it at 1; reading does not advance the counter.
            if (!FileCounters.ContainsKey(key))
            {
                FileCounters.Add(key, 1);
            }

            return FileCounters[key];
        }

        private void IncrementCounter(string key)
        {
            // Creates the entry when missing, so incrementing an unknown key gives 2.
            if (!FileCounters.ContainsKey(key))
            {
                FileCounters.Add(key, 1);
            }

            FileCounters[key] += 1;
        }

        private void ProcessHeaders(IHHModelingElement element, IDataReader dataReader, IList<IDataHeader> headers)
        {
            // Deduplicates headers by key string; the first header with a given key wins and later
            // ones are skipped.
            IDictionary<string, IDataHeader> limiter = new Dictionary<string, IDataHeader>(headers.Count);
            // A second filter for channels without a sublabel, keyed by owner id and element id.
            IDictionary<KeyValuePair<int, int>, IDataHeader> circularChannelMap = new Dictionary<KeyValuePair<int, int>, IDataHeader>(headers.Count);

            EngineFeedback.OnEngineLoadStepStarted(TextManager.Current["LoadingEngineData"]);

            for (int i = 0; i < headers.Count; i++)
            {
                // Progress is reported only for every fifth header (indexes 0, 5, 10, ...) to
                // limit feedback calls.
                if (i % 5 == 0)
                {
                    EngineFeedback.OnEngineLoadProgress(MathLibrary.ComputePercentage(i, headers.Count));
                }

                string sublabel = headers[i].Sublabel;

                string id = null;

                // Headers with a sublabel are keyed by it, so sub-items of the same element get
                // distinct keys.
                if (!String.IsNullOrEmpty(sublabel))
                {
                    id = headers[i].GetKey(sublabel).ToString();
                }
                else
                {
                    id = headers[i].GetKey().ToString();
                }

                IDataHeader dataHeader = null;

                if (!limiter.TryGetValue(id, out dataHeader))
                {
                    dataHeader = headers[i];

                    if (dataHeader.Label == null)
                    {
                        // A null label stops the load; ValidateImpl replaces null labels, but this
                        // path does not.
                        throw new InvalidOperationException("Label is required:  " + dataHeader.ToString());
                    }

                    // Every header is cast to IDataLoader, so each header object must implement
                    // both interfaces.
                    IDataLoader loader = (IDataLoader)dataHeader;

                    if (loader.IsChannel() && String.IsNullOrEmpty(dataHeader.Sublabel))
                    {
                        IDataHeader h = null;
                        KeyValuePair<int, int> key = new KeyValuePair<int, int>(dataHeader.OwnerID, dataHeader.ID);

                        if (circularChannelMap.TryGetValue(key, out h))
                        {
                            // This channel has subordinates, which is the only reason it slips through, but we
                            // already know about it from another header, so we ignore it.
                            continue;
                        }

                        // The channel is recorded here but only added to limiter below, so a later
                        // channel with the same owner and id is skipped even if its key string
                        // differs.
                        circularChannelMap.Add(key, dataHeader);
                    }

                    limiter.Add(id, dataHeader);
                    IHHDataLoader dataForm = GetData(dataReader, element, dataHeader);

                    // The loader's owner id and id form the pair used as the key in the node, link
                    // and misc maps.
                    Pair p = new Pair(((IHHElement)dataForm).OwnerID, ((IHHElement)dataForm).ID);

                    // The networking is still non-generic, so some items still need to be hard-coded for channels,
                    // in general. 
                    if (loader.IsNode())
                    {
                        IDataHeader item = null;
                        // A clone is stored only the first time a pair appears; the pair is also
                        // added to the network node list once.
                        if (!EngineConfiguration.CalculationSettings.Data.NodeMap.TryGetValue(p, out item))
                        {
                            EngineConfiguration.CalculationSettings.Network.Nodes.Add(p);
                            EngineConfiguration.CalculationSettings.Data.NodeMap.Add(p, dataHeader.Clone());
                        }
                    }
                    else if (loader.IsLink())
                    {
                        IDataHeader item = null;
                        if (!EngineConfiguration.CalculationSettings.Data.LinkMap.TryGetValue(p, out item))
                        {
                            EngineConfiguration.CalculationSettings.Network.Links.Add(p);
                            EngineConfiguration.CalculationSettings.Data.LinkMap.Add(p, dataHeader.Clone());
                        }
                    }
                    else
                    {
                        IDataHeader item = null;
                        if (!EngineConfiguration.CalculationSettings.Data.MiscMap.TryGetValue(p, out item))
                        {
                            EngineConfiguration.CalculationSettings.Data.MiscMap.Add(p, dataHeader.Clone());
                        }
                    }

                    // The header is queued under its loader's calculation type, and the loader
                    // adds to the configuration's per-type count.
                    CalculationType calculationType = ((IDataInitializer)dataForm).GetCalculationType();
                    ((IDataInitializer)dataForm).IncrementCalculationCount(EngineConfiguration.CalculationSettings.Data.CalculationTypeConfiguration);
                    // Overwritten for each unique header, so the last one processed decides
                    // ppk.TableOutput.
                    ppk.TableOutput = ((IDataInitializer)dataForm).GetTableOutput();

                    if (!dataReader.DataQueue.ContainsKey(calculationType))
                    {
                        dataReader.DataQueue.Add(calculationType, new List<IDataHeader>());
                    }

                    dataReader.DataQueue[calculationType].Add(dataHeader);
                    dataReader.Headers.Add(dataHeader);
                    // HeaderIndex is the header's position in dataReader.Headers, 0 for the first
                    // header added.
                    dataHeader.HeaderIndex = dataReader.Headers.Count - 1;

                    if (loader.IsNetwork())
                    {
                        // Network headers are queued twice: under their own calculation type and
                        // under NetworkElements.
                        if (!dataReader.DataQueue.ContainsKey(CalculationType.NetworkElements))
                        {
                            dataReader.DataQueue.Add(CalculationType.NetworkElements, new List<IDataHeader>());
                        }
                        dataReader.DataQueue[CalculationType.NetworkElements].Add(dataHeader);
                    }
                }
            }

            // The subclass hook runs only after all headers are queued; Validate never reaches it.
            SortHeaders(element, dataReader);
        }


        private IHHDataLoader GetData(IDataReader dataReader, IHHModelingElement element, IDataHeader header)
        {
            // The element parameter is not used here; only the reader resolves the loader.
            return dataReader.GetDataLoader(header);
        }

        private void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                // Only references are cleared; ppk, DataReader and EngineConfiguration keep their
                // values.
                DomainDataSet = null;
                EngineInput = null;
                EngineFeedback = null;
                Element = null;
            }
        }

        IDictionary<string, int> m_fileCounter;
        private IDictionary<string, int> FileCounters
        {
            get
            {
                // Created on first use, so each adapter numbers its temp file names starting at 1.
                if (m_fileCounter == null)
                {
                    m_fileCounter = new Dictionary<string, int>();
                }

                return m_fileCounter;
            }
        }

        /// <summary>
        /// Protected and passed by reference to the engine and to the setters, so subclasses and
        /// the engine share this one instance.
        /// </summary>
        protected ppkSetupType ppk = ppkSetupType.New();

        /// <summary>
        /// Provides access to the engines input data.
        /// </summary>
        protected IDataReader DataReader { get; private set; }

        /// <summary>
        /// Keeps track of configuration details about the engine.
        /// </summary>
        protected IEngineConfiguration EngineConfiguration { get; private set; }

        /// <summary>
        /// Provides callback interface for engine feedback.
        /// </summary>
        protected IEngineFeedback EngineFeedback { get; private set; }

        /// <summary>
        /// Indicates whether or not the engine is validating.
        /// </summary>
        protected bool IsValidating { get; private set; }
    }
}
