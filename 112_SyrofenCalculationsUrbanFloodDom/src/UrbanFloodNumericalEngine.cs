/*
 * Runs an external Urban Flood simulator executable for the active scenario and reports the
 * outcome through user notifications. RunImpl calls RunUrbanFloodSolverImpl, which checks the
 * NOMFICH file, builds result paths from its STORMWATER_DAT entry, deletes stale results, works
 * out the simulation length and calls RunUrbanFloodSimExe; that closes open forms and calls
 * RunEngineImpl, which starts the executable in the NOMFICH folder and waits for it. The
 * SUCCESSFUL_RUN flag is shared by these steps and read by CheckForErrorUserNotification, which
 * turns queued notifications into an EngineFatalErrorException or EngineWarningsException.
 * NomfichFileData must be set before a run, since its file path is read first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Syrofen.Framework;
using Syrofen.Framework.Manager;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.CivilStorm.Calculations.SWMM5.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Calculations.SWMM5;
using Syrofen.Calculations.SWMM5.Flood.Support;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Calculations.UrbanFlood.Domain
{
    /// <summary>
    /// Numerical engine whose results are read through the UrbanFloodSimResultDataConnection that
    /// NewResultDataConnection creates.
    /// </summary>
    public class UrbanFloodNumericalEngine : NumericalEngineBase
    {
        #region Member Variables

        private IUserNotificationManager _UserNotificationManager;
        /// <summary>
        /// Describes the NOMFICH file: its FilePath gives the simulator's working folder, and its
        /// STORMWATER_DAT entry names the input file that result paths are built from.
        /// </summary>
        private ActionSoftFile _NomfichFileData;

        /// <summary>
        /// Outcome flag shared by every run step; it starts false, so CheckForErrorUserNotification
        /// queues a cancellation Error until RunEngineImpl sees a zero exit code.
        /// </summary>
        private bool SUCCESSFUL_RUN;	// Success or fail of Urban Flood Engine
        #endregion

        #region Constructors

        public UrbanFloodNumericalEngine(IDomainDataSet domainDataSet, string numericalEngineType)
            : base(domainDataSet, numericalEngineType)
        {
            SUCCESSFUL_RUN = false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Created lazily as a NullUserNotificationManager when nothing was assigned, so the run
        /// methods can add notifications and read Count without a null test.
        /// </summary>
        public IUserNotificationManager UserNotificationManager
        {
            get
            {
                if (_UserNotificationManager == null)
                {
                    _UserNotificationManager = new NullUserNotificationManager();
                }

                return _UserNotificationManager;
            }
            set
            {
                _UserNotificationManager = value;
            }
        }

        public IDictionary NumericFormatterMap { get; set; }

        public object OwnerWindow { get; set; }


        /// <summary>
        /// Setting this also hands the same object to the result data connection, so results are
        /// read against the NOMFICH data the run used; the connection must be an
        /// UrbanFloodSimResultDataConnection for the cast to succeed.
        /// </summary>
        public ActionSoftFile NomfichFileData
        {
            get { return _NomfichFileData; }
            set 
            { 
                _NomfichFileData = value;
                (ResultDataConnection as UrbanFloodSimResultDataConnection).NomfichFileData = _NomfichFileData;
            }
        }
        #endregion

        #region NumericalEngineBase Implementations

        /// <summary>
        /// An empty list does nothing; otherwise the first scenario is used only to reach the data
        /// set.
        /// </summary>
        protected override void RunImpl(ModelingElementCollection scenarios)
        {
            //Check that there is at least one scenario in the list to work with
            if (scenarios.Count == 0)
            {
                return;
            }

            IDomainDataSet dataSet = scenarios[0].Manager.DomainDataSet;
            //List for Notifications
            IList notifications = new ArrayList();

            //This will ensure that the duration reported will be correct.
            SimulationDurationLibrary.Reset();

            // The active scenario, not the members of scenarios, decides what is run and which
            // results are opened.
            int scenarioID = dataSet.ScenarioManager.ActiveScenarioID;

            RunUrbanFloodSolverImpl(scenarioID, out notifications);

            // Opens the result connection only when it is not open already, so a repeat run reuses
            // the existing connection.
            if (!this.ResultDataConnection.IsActive(dataSet.ScenarioManager.ActiveScenarioID))
            {
                this.ResultDataConnection.Open(dataSet.ScenarioManager.ActiveScenarioID);
            }
        }

        protected override IResultDataConnection NewResultDataConnection()
        {
            return new UrbanFloodSimResultDataConnection(DomainDataSet, this);
        }
        #endregion

        #region CreateMapFile

        private void CreateMapFile(string mapFilePath, string inpFilePath)
        {
        }

        private void CreateMapFileImpl(string mapFilePath, IDictionary nodeMap, IDictionary linkMap, IDictionary catMap, IDictionary codes)
        {
            SwmmNetworkMapReaderWriter mapReaderWriter = new SwmmNetworkMapReaderWriter();

            mapReaderWriter.WriteMapFile(mapFilePath, nodeMap, linkMap, catMap, codes);
        }
        #endregion

        
        #region RunUrbanFloodSolverImpl

        /// <summary>
        /// Returns the input, map, SWM and SW2 paths in that order. userNotifications collects
        /// messages that RunUrbanFloodSimExe later merges into UserNotificationManager.
        /// </summary>
        protected string[] RunUrbanFloodSolverImpl(int scenarioID, out IList userNotifications)
        {
            userNotifications = new List<IUserNotification>();
            #region Make sure the NOMFICH file information is set
            
            // An empty path, or a path to a file that does not exist, queues an Error
            // notification; the check call that follows then throws EngineFatalErrorException
            // because that Error is now queued.
            if (string.IsNullOrEmpty(NomfichFileData.FilePath) || !File.Exists(NomfichFileData.FilePath))
            {
                IUserNotification notification = 
                    new CalculationUserNotification(-1, NotificationLevel.Error, "NoNomfichFileFound",
                                                    "HydrologyValidationSource");
                userNotifications.Add(notification);
                UserNotificationManager.Add(new object[] { notification });
                CheckForErrorUserNotification();

                return new string[4];
            }
            #endregion

            #region Create the file names for the results
            // Example: a STORMWATER_DAT of C:\w\dat\model.dat gives filename model and resultDir
            // C:\w\res\model, in a res folder beside the dat folder.
            string inpFilePath = NomfichFileData["STORMWATER_DAT"];
            string filename = Path.GetFileNameWithoutExtension(inpFilePath);
            //This is how the model is planned to work... based on how ActionSoft set this up.
            string resultDir = Path.Combine(@"..\res", filename);
            resultDir = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(inpFilePath), resultDir));

            // resultDir is passed as the base name, so these become model.stsw.inp, model.swm,
            // model.sw2 and model.rpt in C:\w\res, while the map file lands one level higher in
            // C:\w, named after the data source file.
            string inpFile = UrbanFloodSimOutputFileLibrary.InpResultFileName(resultDir, DomainDataSet, scenarioID);
            string mapFile = UrbanFloodSimOutputFileLibrary.MapResultFileName(resultDir, DomainDataSet, scenarioID);
            string swmFile = UrbanFloodSimOutputFileLibrary.SWMResultFileName(resultDir, DomainDataSet, scenarioID);
            string sw2File = UrbanFloodSimOutputFileLibrary.SW2ResultFileName(resultDir, DomainDataSet, scenarioID);
            string rptFile = UrbanFloodSimOutputFileLibrary.RptResultFileName(resultDir, DomainDataSet, scenarioID);

            try
            {
                // these 3 files causing problems when generating the STSW Report via command line because in use
                DeleteIntermediateFiles(new string[] { swmFile, sw2File, rptFile });
            }
            catch (Exception)
            {
                // Only an exception that escapes DeleteIntermediateFiles lands here; the check
                // converts the queued notifications into an engine exception.
                CheckForErrorUserNotification();
            }
            #endregion

            // Listeners hear that the scenario started before the duration lookup or engine
            // launch; the finally block pairs this with the finished event.
            OnScenarioCalculationStarted(EventArgs.Empty);
            try

            {
                double durationInDays = DetermineSimulationDurationInDays(DomainDataSet, DomainDataSet.ScenarioManager.ActiveScenarioID);
                // The simulator is started in this folder, so its relative paths resolve against
                // the NOMFICH file's location.
                string nomfichFileDirectory = Path.GetDirectoryName(NomfichFileData.FilePath);
                CreateMapFile(mapFile, inpFile);

                #region Run the eng
                RunUrbanFloodSimExe(scenarioID, durationInDays, nomfichFileDirectory, userNotifications);
                #endregion
            }
            catch (EngineFatalErrorException)
            {
            }
            finally
            {
                // Checks the flag and queued notifications once more before the finished event is
                // raised.
                CheckForErrorUserNotification();
                OnScenarioCalculationFinished(EventArgs.Empty);
            }

            // The RPT path is left out of the result; it is only used for the deletion above.
            return new string[4] { inpFile, mapFile, swmFile, sw2File };
        }

        /// <summary>
        /// Returns SUCCESSFUL_RUN from RunEngineImpl; whatever the outcome, the finally block
        /// merges userNotificationList into UserNotificationManager and calls the check, which
        /// throws if anything is queued.
        /// </summary>
        private bool RunUrbanFloodSimExe(int scenarioID, double durationInDays, string nomfichFileDirectory, IList userNotificationList)
        {
            try
            {
                #region Run the numeric engine

                Cursor.Current = Cursors.WaitCursor;
                Cursor.Current = Cursors.Default;
                // Lets pending window messages be processed before the blocking run starts.
                Application.DoEvents();

                //This area modifies the input for the next run.  If we need to close the views, then do it.
                if (FormManager.Current.Count > 0)
                {
                    FormManager.Current.CloseAll();
                }

                // Blocks until the external simulator exits.
                SUCCESSFUL_RUN = RunEngineImpl(durationInDays, nomfichFileDirectory);

                #endregion
            }
            catch (ValidationException)
            {
                #region validation failure notification

                // A validation failure only clears the flag; the check in the finally block then
                // adds the cancellation Error.
                SUCCESSFUL_RUN = false;
                #endregion					
            }
            #region engine failure notification
            catch (Exception)
            {
                // Any other failure also queues a cancellation Error tagged with the scenario ID,
                // so the finally check sees at least one Error.
                SUCCESSFUL_RUN = false;

                IUserNotification notification = 
                    new CalculationUserNotification(2, NotificationLevel.Error,
                                                    "UrbanFloodNumericalEngineCancelled",
                                                    "GenericEngineSource", scenarioID, string.Empty, scenarioID);

                UserNotificationManager.Add(new object[] { notification });
  
            }
            #endregion
            #region cleanup
            finally
            {
                // Merge notification lists.
                if (UserNotificationManager != null)
                {
                    // Adding the caller's list here means its messages are judged by the same
                    // check as the engine's own.
                    UserNotificationManager.AddRange(userNotificationList);
                }

                GC.Collect();

                CheckForErrorUserNotification();
            }
            #endregion


            return SUCCESSFUL_RUN;
        }
        /// <summary>
        /// Throws instead of returning a result: when SUCCESSFUL_RUN is false it first queues a
        /// cancellation Error, then any non-null Error gives EngineFatalErrorException, else any
        /// other non-null notification gives EngineWarningsException; with nothing queued it
        /// returns normally. Example: one warning plus one error gives the fatal exception, because
        /// errors are tested first.
        /// </summary>
        private void CheckForErrorUserNotification()
        {
            #region CheckForErrorUserNotification() Operations
            {
                if (!SUCCESSFUL_RUN)
                {
                    // create error
                    IUserNotification notification = 
                        new CalculationUserNotification(2, NotificationLevel.Error,
                                                        "UrbanFloodNumericalEngineCancelled",
                                                        "GenericEngineSource", DomainDataSet.ScenarioManager.ActiveScenarioID, string.Empty, DomainDataSet.ScenarioManager.ActiveScenarioID);
                                                        
                    UserNotificationManager.Add(new object[] { notification });
                }

                if (UserNotificationManager.Count > 0)
                {
                    // Casts the Elements() result to ArrayList and copies it into a typed list, so
                    // FindIndex can test each notification's level.
                    List<IUserNotification> newNotificationList = new List<IUserNotification>((IUserNotification[])((ArrayList)UserNotificationManager.Elements()).ToArray(typeof(IUserNotification)));                    

                    if (newNotificationList.FindIndex((un) =>
                                                      {
                                                          return un != null && 
                                                                 un.Level == NotificationLevel.Error;
                    }) > -1)
                    {
                        // Both exceptions carry every queued notification, not only the ones that
                        // matched.
                        throw new EngineFatalErrorException(newNotificationList.ToArray());
                    }
                    else if (newNotificationList.FindIndex((un) =>
                                                  {
                                                      return un != null &&
                                                             un.Level != NotificationLevel.Error;
                                                  }) > -1)
                    {
                        throw new EngineWarningsException(newNotificationList.ToArray());
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Starts the simulator executable from the OpenMI_Dlls folder beside this assembly, with
        /// no arguments, and waits for it; a zero exit code sets SUCCESSFUL_RUN, while another code
        /// or an exception after the reset leaves it false.
        /// </summary>
        private bool RunEngineImpl(double durationInDays, string fileDirectory)
        {
            #region Create output file path variables
            string inpFile = string.Empty;
            string mapFile = string.Empty;
            string swmFile = string.Empty;
            #endregion
            Environment.CurrentDirectory = fileDirectory;
            
            try
            {
                string binDir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string exePath = Path.GetFullPath(Path.Combine(binDir, @"OpenMI_Dlls\ActionSoft.OpenMI.Exe.UrbanFloodSimulator.exe"));

                Environment.CurrentDirectory = fileDirectory;

                // Reset before launch so a true value from an earlier run cannot survive a failed
                // start.
                SUCCESSFUL_RUN = false;
                Process myprocess = new Process();
                myprocess.StartInfo.FileName = exePath; //exeName with full file path...

                myprocess.EnableRaisingEvents = true;
                myprocess.Exited += new EventHandler(Process_Exited);
                
                myprocess.Start();

                // WaitForExit has no timeout, so HasExited is true once it returns and the exit
                // code decides the result.
                myprocess.WaitForExit();
                if (myprocess.HasExited)
                {
                    if (myprocess.ExitCode == 0)
                        SUCCESSFUL_RUN = true;
                    else
                        SUCCESSFUL_RUN = false;
                }
            }
            #region unexpected numeric engine failures
            catch (Exception se)
            {
                // Copied the code from the SWMM5 eng behavior. 
                if (TestUnitPermission.IsTestUnitRunning())
                {
                    Console.WriteLine("<devuser> Failed with: " + se.Message);
                }
            }
            #endregion
            // A swallowed exception is reported only through this flag, which the callers' check
            // turns into an Error.
            return SUCCESSFUL_RUN;
        }

        private void Process_Exited(object sender, EventArgs e)
        {
            SUCCESSFUL_RUN = false;
        }
        /// <summary>
        /// Deletes each named file that exists, queuing an Error for any that cannot be deleted,
        /// then sweeps the first name's folder for files whose extension ends in 2 and has at least
        /// four characters after the dot.
        /// </summary>
        private void DeleteIntermediateFiles(string[] filenames){
            for (int i = 0; i < filenames.Length; i++)
            {
                if(File.Exists(filenames[i]))
                {
                    try
                    {
                        File.Delete(filenames[i]);
                    }
                    catch
                    {
                        IUserNotification notification = new CalculationUserNotification(-1, NotificationLevel.Error, "AccessDeniedResutFilesForUrbanFlood", "HydrologyValidationSource");
                        UserNotificationManager.Add(new object[] { notification });
                    }
                }
            }

            //Delete all smallest scale DateTime files created by previous runs.
            string resultFolder = Path.GetDirectoryName(filenames[0]);

            // A result folder that does not exist yet, as on a first run, ends the sweep.
            if (!Directory.Exists(resultFolder))
            {
                return;
            }

            string[] subFileArray = Directory.GetFiles(resultFolder, "*.*2"); 
            
            for (int i = 0; i < subFileArray.Length; i++)
            {
                string fileExtension = Path.GetExtension(subFileArray[i]);

                // Length counts the dot: .sw2 has length 4 and is kept, while an extension such as
                // .ab12 has length 5 and is deleted.
                if (fileExtension.Length > 4 && File.Exists(subFileArray[i]))
                {
                    try
                    {
                        // Failures here are ignored, unlike those for the named files above.
                        File.Delete(subFileArray[i]);
                    }
                    catch 
                    {
                    }
                }
            }
        
        }

        

        /// <summary>
        /// A UserDefinedDuration reads EpsType_Duration in days; any other duration type uses the
        /// span from BaseDate to SwmmCalcOptionsType_AnalysisEndDate, so an end 36 hours after the
        /// base date gives 1.5, and an end before it gives a negative value.
        /// </summary>
        private double DetermineSimulationDurationInDays(IDomainDataSet dataSet, int scenarioId)
        {
            IScenario currentScenario = (IScenario)dataSet.ScenarioManager.Element(scenarioId);

            ICalculationOptions calculationOptions = GetCurrentCalculationOptions(currentScenario);

            DurationTypeEnum durationType =(DurationTypeEnum)calculationOptions.CalculationOptionsField("DurationType").GetValue(calculationOptions.Id);

            if (durationType == DurationTypeEnum.UserDefinedDuration)
            {
                IUnitizedField numberOfDays = (IUnitizedField)calculationOptions.CalculationOptionsField("EpsType_Duration");
                // Setting the working unit to days makes GetDoubleValue return days whatever unit
                // the option is stored in.
                numberOfDays.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(Unit.Days);

                return numberOfDays.GetDoubleValue(calculationOptions.Id);
            }
            else
            {
                DateTime startDate = (DateTime)calculationOptions.CalculationOptionsField("BaseDate").GetValue(calculationOptions.Id);

                DateTime endDate = (DateTime)calculationOptions.CalculationOptionsField("SwmmCalcOptionsType_AnalysisEndDate").GetValue(calculationOptions.Id);

                return (endDate - startDate).TotalDays;
            }
        }

        /// <summary>
        /// Looks up the scenario's calculation options ID for this data set's engine name, then
        /// fetches that element from the matching calculation options manager.
        /// </summary>
        private ICalculationOptions GetCurrentCalculationOptions(IScenario ascenario)
        {
            int calcID = ascenario.CalculationOptionsID(DynamicDomainHelper.GetCalcOptionEngineName(DomainDataSet));
            return (ICalculationOptions)ascenario.Manager.DomainDataSet.ScenarioManager.CalculationOptionsManager(DynamicDomainHelper.GetCalcOptionEngineName(DomainDataSet)).Element(calcID);
        }
        #endregion
    }
}
