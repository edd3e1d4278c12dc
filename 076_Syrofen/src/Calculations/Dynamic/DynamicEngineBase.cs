using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Calculations.Dynamic.OutputReader;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.DWNetworkParserBuilder;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.LicensingFacade;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Calculations.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.Dynamic.GVFDesign;
using Syrofen.Garvivik.Validation;

namespace Syrofen.Calculations.Dynamic
{
    /// <summary>
    /// Base for dynamic engine runs; a subclass supplies only the file creator and the data
    /// validation object, and the run sequence itself stays fixed here.
    /// </summary>
    public abstract class DynamicEngineBase
    {
        /// <summary>
        /// Scenario of the current run; set at the start of RunAnalysis and read when the
        /// pressure-pipe diameter map is built, so that map always belongs to the scenario being
        /// run.
        /// </summary>
        private int calcScenarioId;
        /// <summary>
        /// Data set taken from the domain input at the start of each run; the validations use it
        /// for fields, element types and the active scenario id.
        /// </summary>
        private IDomainDataSet domainDataSet;
        private string workingDir = Path.GetTempPath();
        /// <summary>
        /// Filled by InitializeCalcOptionEngineName on every run and read through the virtual
        /// CalcOptionEngineName property.
        /// </summary>
        private string _CalcOptionEngineName;
        /// <summary>
        /// True by default and reset to true at the start of each run; the parse-error,
        /// validation-exception and invalid-result paths set it to false.
        /// </summary>
        private bool m_boolIsValid = true;
        private bool m_boolCancelled = false;
        /// <summary>
        /// Notification manager for the current run; set per run and used in the finally block to
        /// decide which exception, if any, ends the run.
        /// </summary>
        private IUserNotificationManager m_managerUserNotifications = null;
        private IDictionary m_dictionaryNumericFormatterMap = null;

        /// <summary>
        /// Factory for the object that builds the engine input file and owns the status form;
        /// RunAnalysis disposes the returned creator in its finally block.
        /// </summary>
        protected abstract FileCreatorBase GetFileCreator(string inputFileName, bool validateData,
                                                          IUserNotificationManager amanagerUserNotifications,
                                                          IList userNotificationList,
                                                          IDictionary anumericFormatterMap,
                                                          object aobjectOwnerWindow,
                                                          License license);

        /// <summary>
        /// Factory for the full data validation; it is called only when the engine output is
        /// invalid and the user agrees to validate, and the id-direction table argument is passed
        /// as null there.
        /// </summary>
        protected abstract DataValidationBase GetValidationObject(DomainNetworkElementInput domainInput,
                                                                  SupportElementElementInput supportInput,
                                                                  IHydrologyHydraulicsRunner hhRunner,
                                                                  ICalculationOptions calcOptions,
                                                                  Hashtable idParserDirectionSameAsUITable,
                                                                  IUserNotificationManager userNotificationManager,
                                                                  IDictionary numericFormatterMap,
                                                                  object aobjectOwnerWindow,
                                                                  License license);

        /// <summary>
        /// Returns nothing; callers read IsValid and Cancelled afterwards and must be ready for
        /// EngineFatalErrorException or EngineWarningsException, which the finally block throws.
        /// The runner and the domain input are disposed by this method, so callers must not use
        /// them after it returns.
        /// </summary>
        public void RunAnalysis(string astringNumericalEnginePath,
                                DomainNetworkElementInput domainInput,
                                SupportElementElementInput supportInput,
                                IHydrologyHydraulicsRunner hhRunner, int scenarioId, string inputFileName,
                                string resultFileName, string outputTxtFileName,
                                bool validateData,
                                IUserNotificationManager amanagerUserNotifications,
                                IDictionary anumericFormatterMap,
                                object aobjectOwnerWindow,
                                FLDEngineHandler engineExecutionNotifier,
                                bool aboolIsBatchMode,
                                License license)
        {
            // Runs first because CheckEngineResults treats a file at resultFileName as this run's
            // output; a stale result file left from an earlier run would otherwise be read as new
            // results.
            DeleteOldInputAndOutputFiles(inputFileName, resultFileName, outputTxtFileName);

            calcScenarioId = scenarioId;
            elementIdPressurePipeRisemap = null;    // => recalc pressurepipe rise map after Run is initiated
            domainDataSet = domainInput.DomainDataSet;
            // Must come after domainDataSet is assigned, because the name is read from that data
            // set, and before the calculation options lookup below, which uses
            // CalcOptionEngineName.
            InitializeCalcOptionEngineName();

            // Reset here so that a failure from a previous run does not carry over; each failure
            // path below sets it false again.
            IsValid = true;

            m_managerUserNotifications = amanagerUserNotifications;
            m_dictionaryNumericFormatterMap = anumericFormatterMap;
            IHFLDNetworkParser fldNetworkParser = null;
            IList userNotificationList = new ArrayList();
            // Finds the id of the scenario's calculation options for this engine name, then
            // fetches the options object itself from that engine's options manager; both casts
            // assume the managers return those interface types.
            int CalcOptionId = ((IScenario)domainInput.DomainDataSet.ScenarioManager.Element(scenarioId)).CalculationOptionsID(CalcOptionEngineName);
            ICalculationOptions calcOptions = (ICalculationOptions)domainInput.DomainDataSet.ScenarioManager.CalculationOptionsManager(CalcOptionEngineName).Element(CalcOptionId);

            StatusManager amanagerStatus = null;
            // Placeholder only; GetNetworkParser overwrites it before CheckParsingResults reads
            // it.
            ParsingResultTypeEnum parsingResult = ParsingResultTypeEnum.InvalidNode;
            // Passed by ref into CheckParsingResults, which sets it before throwing, so the catch
            // block can tell a network-topology failure apart from other validation failures.
            bool thereIsNetworkError = false;
            // Cleared per run; only CheckEngineResults sets it back to true, when the result file
            // says the calculation was cancelled.
            Cancelled = false;
            FileCreatorBase fileCreator = null;

            try
            {
                // Validate unsupported elements and options
                this.ValidateUnSupportedElements(scenarioId, this.domainDataSet, userNotificationList);

                // Validate outfalls as start nodes 
                this.ValidateOutfallsAsStartNodes(scenarioId, this.domainDataSet, userNotificationList);

                // The wait cursor is restored only on the path where an input file is created,
                // just before the engine starts.
                Cursor.Current = Cursors.WaitCursor;

                // The local notification list goes to the creator; in the finally block the
                // creator's own UserNotificationList is merged when a creator exists, and the
                // local list is merged only when creation never happened.
                fileCreator = GetFileCreator(inputFileName, validateData, UserNotifications, userNotificationList, NumericFormatterMap, aobjectOwnerWindow, license);
                fileCreator.CreateStatusForm(inputFileName);
                fileCreator.ShowStatus();
                fileCreator.AddTask(TextManager.Current["hcd.DynamicEngineBaseAddTaskReadingData"]);
                // Unit setting runs between AddTask and EndTask, so the status form shows it as
                // the reading-data step.
                SetDomainDataSupportDataUnits(domainInput, supportInput);
                fileCreator.EndTask();

                // Any result other than CorrectParsing makes CheckParsingResults throw
                // ValidationException, which skips input file creation and the engine run.
                parsingResult = fileCreator.GetNetworkParser(domainInput, supportInput, hhRunner, calcOptions, out fldNetworkParser);
                CheckParsingResults(parsingResult, ref thereIsNetworkError, domainInput, supportInput, amanagerUserNotifications, fldNetworkParser);

                WriteParsingTextFile(resultFileName, fldNetworkParser, domainInput);

                // A null status manager means no input file was produced; the engine is then not
                // started and the method goes straight to the finally block with no extra
                // notification.
                amanagerStatus = fileCreator.CreateInputFile();

                if (amanagerStatus != null)
                {
                    // Status and other open forms are closed before the engine starts; DoEvents
                    // lets the cursor change and the closed windows be processed first.
                    Cursor.Current = Cursors.Default;
                    Application.DoEvents();
                    System.Windows.Forms.Form formOwner = fileCreator.FormOwner();
                    fileCreator.CloseStatus();
                    if (FormManager.Current.Count > 0)
                        FormManager.Current.CloseAll();
                    // RunEngine starts the process and returns at once without waiting.
                    // CheckEngineResults runs as soon as the notifier returns, so any waiting for
                    // the process to exit has to happen inside the notifier.
                    Process engProc = RunEngine(inputFileName, resultFileName, outputTxtFileName);
                    engineExecutionNotifier(engProc);
                    CheckEngineResults(resultFileName, aboolIsBatchMode, fldNetworkParser, fileCreator, aobjectOwnerWindow, domainInput, supportInput, hhRunner, calcOptions, scenarioId, license);
                }
            }
            catch (ValidationException e)
            {
                // Outside a unit-test run, the exception is absorbed and the failure is reported
                // through IsValid and notifications; under the test runner it is rethrown.
                if (!TestUnitPermission.IsTestUnitRunning())
                {
                    string exceptionMessage = e.Message;

                    // Network errors are also recognised by the text "NetworkError" in the
                    // message, in addition to the flag set by CheckParsingResults.
                    if (exceptionMessage.IndexOf("NetworkError") != -1)
                        thereIsNetworkError = true;

                    // In batch mode neither branch runs, but IsValid still ends false through the
                    // assignment after this block.
                    if (!aboolIsBatchMode)
                    {
                        if (thereIsNetworkError)
                        {
                            TraceLibrary.WriteLine(HmTraceLevel.Informational, typeof(DynamicEngine), "RunAnalysis");
                        }
                        else
                        {
                            IsValid = false;
                        }
                    }
                }
                else
                {
                    IsValid = false;
                    throw e;
                }
                // Reached on every non-test path, so any handled validation failure leaves IsValid
                // false; for example, an interactive network error only writes a trace line above
                // and is then marked invalid here.
                IsValid = false;
            }
            finally
            {
                // The runner is owned by this method from here on and is disposed whether the run
                // succeeded or not.
                if (hhRunner != null)
                    hhRunner.Dispose();
                if (fileCreator != null)
                {
                    // EndTask, CompleteStatus and CloseStatus run even when the status form was
                    // already closed before the engine started.
                    if (fileCreator.UserNotificationList != null)
                        UserNotifications.AddRange(fileCreator.UserNotificationList);
                    fileCreator.EndTask();
                    fileCreator.CompleteStatus();
                    fileCreator.CloseStatus();
                    fileCreator.Dispose();
                }
                else if (userNotificationList.Count > 0)
                    UserNotifications.AddRange(userNotificationList);

                // The domain input is disposed here and a full collection is forced right after
                // it.
                domainInput.Dispose();
                GC.Collect();

                // Notifications become exceptions by level. Any Error entry throws
                // EngineFatalErrorException, and otherwise any non-null entry of another level
                // throws EngineWarningsException; both carry the whole list. For example,
                // [Warning, Error] is fatal, while a lone Information entry such as the
                // cancellation notice gives the warnings exception. An exception thrown here
                // replaces any exception still in flight, including a rethrown
                // ValidationException.
                if (UserNotifications.Count > 0)  // TR20149 and TR20152
                {
                    // Copies the manager's elements into a typed list so FindIndex can test
                    // levels; null entries are skipped by both predicates, so a list holding only
                    // nulls throws nothing.
                    List<IUserNotification> notificationList = new List<IUserNotification>((IUserNotification[])new ArrayList(UserNotifications.Elements()).ToArray(typeof(IUserNotification)));
                    if (notificationList.FindIndex(delegate(IUserNotification un) { return (un != null && un.Level == NotificationLevel.Error); }) > -1)
                        throw new EngineFatalErrorException(notificationList.ToArray());
                    if (notificationList.FindIndex(delegate(IUserNotification un) { return (un != null && un.Level != NotificationLevel.Error); }) > -1)
                        throw new EngineWarningsException(notificationList.ToArray());
                }
            }
        }

        /// <summary>
        /// Reads the engine name from domainDataSet, so the field must already be assigned;
        /// RunAnalysis calls this right after assigning it.
        /// </summary>
        private void InitializeCalcOptionEngineName()
        {
            this._CalcOptionEngineName = Syrofen.Domain.ModelingObjects.Dynamic.DynamicDomainHelper.GetCalcOptionEngineName(this.domainDataSet);
        }

        /// <summary>
        /// Read by callers after RunAnalysis; CheckEngineResults may also set it from the result of
        /// the full data validation.
        /// </summary>
        public bool IsValid
        {
            get { return m_boolIsValid; }
            set { m_boolIsValid = value; }
        }
        
        /// <summary>
        /// Set only when the engine's result file reports a cancelled calculation.
        /// </summary>
        public bool Cancelled
        {
            get { return m_boolCancelled; }
            set { m_boolCancelled = value; }
        }

        /// <summary>
        /// Key used to pick the scenario's calculation options and their manager; subclasses may
        /// override it to use another name.
        /// </summary>
        protected virtual string CalcOptionEngineName { get { return _CalcOptionEngineName; } }

        /// <summary>
        /// Starts the engine executable with the input, result and output text paths as three
        /// quoted arguments, formatted with the invariant culture. Each path is quoted, so paths
        /// with spaces survive as single arguments. The executable is looked up in the application
        /// files directory. Only under a unit-test run does it fall back to the current directory
        /// when the file is missing there, and only then is "nogui" appended. That happens after
        /// the trace line, so the trace does not show the extra argument. With UseShellExecute
        /// false the file is started directly rather than through the shell.
        /// </summary>
        private Process RunEngine(string inputFileName, string resultFileName, string outputTxtFileName)
        {
            Process proc = null;
            try
            {
                string exeFile = Path.Combine(Syrofen.Framework.Application.ProjectProperties.DefaultAppFilesDir, "DW.exe");
                if (!File.Exists(exeFile) && TestUnitPermission.IsTestUnitRunning())
                    exeFile = Path.Combine(Environment.CurrentDirectory, "DW.exe");
                string arguments = String.Format(CultureInfo.InvariantCulture, "\"{0}\" \"{1}\" \"{2}\"", inputFileName, resultFileName, outputTxtFileName);

                TraceLibrary.WriteLine(TraceLibrary.CurrentTraceLevel, "DynamicEngine.RunEngine::" + exeFile + "\n\t(" + arguments + ")");

                if (TestUnitPermission.IsTestUnitRunning())
                    arguments += " \"nogui\"";

                ProcessStartInfo start = new ProcessStartInfo(exeFile, arguments);
                start.UseShellExecute = false;

                proc = Process.Start(start);
                return proc;
            }
            finally
            {
            }
        }

       /// <summary>
       /// Returns every element held by the composite outlet structure manager of the domain data
       /// set.
       /// </summary>
       private ModelingElementCollection GetOutletStructureCollection(DomainNetworkElementInput domainInput)
        {
            CompositeOutletStructureElementManager childManager = domainInput.DomainDataSet.CompositeOutletStructureElementManager;
            ModelingElementCollection structCollection = childManager.Elements();
            return structCollection;
        }

        /// <summary>
        /// Delegates to InputObjectUnitSetter, which sets the units on both the domain network
        /// input and the support input.
        /// </summary>
        private void SetDomainDataSupportDataUnits(DomainNetworkElementInput domainInput, SupportElementElementInput supportInput)
        {
            InputObjectUnitSetter inputUnitSetter = new InputObjectUnitSetter(domainInput, supportInput);
            inputUnitSetter.SetDomainNetworkAndSupportInputUnits();
        }

        /// <summary>
        /// The read-only attribute is cleared before the existence checks, because deleting a
        /// read-only file fails. Each file is deleted only when it exists, so missing paths are not
        /// an error.
        /// </summary>
        void DeleteOldInputAndOutputFiles(string inputFileName, string resultFileName, string outputTxtFileName)
        {
            // May be read-only.  Set read-write so it will delete.
            FileLibrary.SetReadWriteSafely(inputFileName);
            FileLibrary.SetReadWriteSafely(resultFileName);
            FileLibrary.SetReadWriteSafely(outputTxtFileName);

            if (File.Exists(inputFileName))
                File.Delete(inputFileName);

            if (File.Exists(resultFileName))
                File.Delete(resultFileName);

            if (File.Exists(outputTxtFileName))
                File.Delete(outputTxtFileName);
        }

        void WriteParsingTextFile(string resultFileName, IHFLDNetworkParser fldNetworkParser, DomainNetworkElementInput domainInput)
        {
        }

        /// <summary>
        /// Each error result does the same four things: it records one Error notification directly
        /// in the manager rather than the local list, sets thereIsNetworkError and IsValid, and
        /// throws ValidationException with the localized message text. CorrectParsing instead runs
        /// the topological checks, and any other enum value does nothing.
        /// </summary>
        void CheckParsingResults(ParsingResultTypeEnum parsingResult, ref bool thereIsNetworkError, DomainNetworkElementInput domainInput,
                                 SupportElementElementInput supportInput, IUserNotificationManager amanagerUserNotifications,
                                 IHFLDNetworkParser fldNetworkParser)
        {
            IUserNotification userNotification = null;
            if (parsingResult == ParsingResultTypeEnum.InvalidNode)
            {
                thereIsNetworkError = true;
                userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, NotificationLevel.Error, MessageKeys.CSDEnginePH1NetworkContainsInvalidNode.ToString(),
                    "HydraulicsValidationSource".ToString(CultureInfo.InvariantCulture), 0, string.Empty, this.domainDataSet.ScenarioManager.ActiveScenarioID);
                amanagerUserNotifications.AddRange(new IUserNotification[] { userNotification });
                IsValid = false;
                throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }
            else if (parsingResult == ParsingResultTypeEnum.InvalidNetworkLines)
            {
                // The isolated-node text is built as "label:id, " per node; Trim then drops the
                // trailing space and the final comma is removed. For example, labels J1 and J2
                // with ids 10 and 12 give "J1:10, J2:12", and zero isolated nodes leave the text
                // empty.
                string sIsolatedNodeLabels = string.Empty;

                thereIsNetworkError = true;
                int isolatedNodeCount = fldNetworkParser.NumberOfIsolatedNodes;
                IList notificationList = new ArrayList();
                // This InputData is created only to turn element ids into labels and is disposed
                // before the exception is thrown.
                InputData inputData = new InputData(0, domainInput, supportInput, notificationList, null);
                for (int i = 0; i < isolatedNodeCount; ++i)
                {
                    int isolatedNodeId = fldNetworkParser.GetIsolatedNodeId(i);
                    sIsolatedNodeLabels = sIsolatedNodeLabels + inputData.GetNodeOrLinkLabel(isolatedNodeId) + ":" + fldNetworkParser.GetIsolatedNodeId(i) + ", ";
                }
                sIsolatedNodeLabels = sIsolatedNodeLabels.Trim();
                if (sIsolatedNodeLabels.EndsWith(","))
                    sIsolatedNodeLabels = sIsolatedNodeLabels.Remove(sIsolatedNodeLabels.Length - 1, 1);

                // When isolated nodes exist, the notification points at the first isolated node;
                // otherwise it uses element id 0. Both forms carry the node count and the label
                // text as message arguments with no units.
                if (isolatedNodeCount > 0)
                {
                    userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, NotificationLevel.Error, MessageKeys.CSDEnginePH1NetworkContainsIsolatedNode.ToString(),
                                    "HydraulicsValidationSource".ToString(CultureInfo.InvariantCulture), fldNetworkParser.GetIsolatedNodeId(0), 36215.ToString(CultureInfo.InvariantCulture),
                                    this.domainDataSet.ScenarioManager.ActiveScenarioID, new object[2] { fldNetworkParser.NumberOfIsolatedNodes, sIsolatedNodeLabels },
                                    new Unit[2] { Unit.None, Unit.None },
                                    new string[2], -1);
                }
                else
                {
                    userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, NotificationLevel.Error, MessageKeys.CSDEnginePH1NetworkContainsIsolatedNode.ToString(),
                                    "HydraulicsValidationSource".ToString(CultureInfo.InvariantCulture), 0, 36215.ToString(CultureInfo.InvariantCulture),
                                    this.domainDataSet.ScenarioManager.ActiveScenarioID, new object[2] { fldNetworkParser.NumberOfIsolatedNodes, sIsolatedNodeLabels },
                                    new Unit[2] { Unit.None, Unit.None },
                                    new string[2], -1);
                }

                amanagerUserNotifications.AddRange(new IUserNotification[] { userNotification });
                IsValid = false;
                inputData.Dispose();
                throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }
            else if (parsingResult == ParsingResultTypeEnum.UnConnectedNetwork)
            {
                thereIsNetworkError = true;
                userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, NotificationLevel.Error, MessageKeys.CSDEnginePH1NetworkContainsUnConnectedNetworkLine.ToString(),
                    "HydraulicsValidationSource".ToString(CultureInfo.InvariantCulture), 0, string.Empty, this.domainDataSet.ScenarioManager.ActiveScenarioID);
                amanagerUserNotifications.AddRange(new IUserNotification[] { userNotification });
                IsValid = false;
                throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }
            else if (parsingResult == ParsingResultTypeEnum.CorrectParsing)
            {
                // The first two checks only add warnings, and only the parallel-culvert check
                // throws, so it runs last and the warnings from the other two are already recorded
                // if it fails.
                ValidateConduitUpstreamDownstremSizes(domainInput, supportInput, amanagerUserNotifications, fldNetworkParser);
                ValidatePressurePipeSplits(domainInput, amanagerUserNotifications, fldNetworkParser);
                ValidateParallelCulverts(domainInput, amanagerUserNotifications, fldNetworkParser);
            }
        }

        /// <summary>
        /// Walks each branch in edge order and compares each link with the one before it. A warning
        /// is raised only when both links report the same non-negative shape code and the earlier
        /// rise exceeds the current one by more than 0.001. For example, a 600 pipe followed by a
        /// 450 pipe warns on the second link and names the first one. The first edge of a branch is
        /// never compared, because the previous shape starts at -1, and a link with shape -1 breaks
        /// the chain for the link after it.
        /// </summary>
        private void ValidateConduitUpstreamDownstremSizes(DomainNetworkElementInput domainInput, SupportElementElementInput supportInput, IUserNotificationManager amanagerUserNotifications, IHFLDNetworkParser netParser)
        {
            IList notificationList = new ArrayList();
            InputData inputData = new InputData(0, domainInput, supportInput, notificationList, null);
            IDictionary elementIdTypeTable = domainInput.DomainDataSet.DomainElementIdTable(true);

            int numberOfBranches = netParser.NumberOfBranches;
            for (int branchIndex = 0; branchIndex < numberOfBranches; ++branchIndex)
            {
                IHBranch fldBranch = netParser.GetBranch(branchIndex);
                int branchEdges = fldBranch.NumberOfEdges;
                double previousRise = 0;        // get previous link rise
                int preLinkCrossSectionShape = -1;
                int previousLinkId = 0;         // for label return
                for (int j = 0; j < branchEdges; ++j)
                {
                    int linkId = fldBranch.GetEdgeID(j);

                    int linkCrossSectionShape = -1;
                    double linkRise = -1;
                    // The rise is set through the ref argument. It keeps the -1 set above when the
                    // element is neither a conduit nor a pressure pipe; the shape is -1 in that
                    // case too, so the comparison is skipped.
                    linkCrossSectionShape = GetLinkCrossSectionShapeAndSize(domainInput, supportInput, linkId, elementIdTypeTable, ref linkRise);

                    if (linkCrossSectionShape >= 0 && linkCrossSectionShape == preLinkCrossSectionShape)
                    {
                        if (previousRise > linkRise + 0.001)    // add by small amount to avoid rounding issue in conversion, similar as in 
                        //   FLDNetworkParserIMPL::CheckNetworkConnectivity() function download engine sources.
                        {
                            // The message argument is the label of the previous link, looked up by
                            // its id.
                            string previousNodeLabel = inputData.GetNodeOrLinkLabel(previousLinkId);
                            IUserNotification userNotification = new CalculationUserNotification((int)DomainID.Hydraulics, NotificationLevel.Warning, MessageKeys.CSDLinkInvalidRiseOrSize.ToString(),
                                        "HydraulicsValidationSource".ToString(CultureInfo.InvariantCulture), linkId, string.Empty, this.domainDataSet.ScenarioManager.ActiveScenarioID,
                                        new Object[] { (Object)previousNodeLabel });
                            amanagerUserNotifications.AddRange(new IUserNotification[] { userNotification });
                        }
                    }
                    // The previous values are updated after every link, even after a warning, so
                    // each link is compared only with its direct predecessor.
                    preLinkCrossSectionShape = linkCrossSectionShape;
                    previousRise = linkRise;
                    previousLinkId = linkId;
                }
            }
        }

        /// <summary>
        /// Looks only at branches whose first node has the BadaSplit element type. For every node
        /// of the IdahoJunctionElementManager type in such a branch, the loop check is applied, and
        /// one warning is added per hit. A node that appears in several such branches is warned
        /// once per branch. Every node id looked up must be present in the type table, because a
        /// missing key cannot be unboxed to int.
        /// </summary>
        private void ValidatePressurePipeSplits(DomainNetworkElementInput domainInput, IUserNotificationManager amanagerUserNotifications, IHFLDNetworkParser netParser)
        {
            IDictionary elementIdTypeTable = domainInput.DomainDataSet.DomainElementIdTable(true);
            int numberOfBranches = netParser.NumberOfBranches;
            for (int branchIndex = 0; branchIndex < numberOfBranches; ++branchIndex)
            {
                IHBranch fldBranch = netParser.GetBranch(branchIndex);
                int nodeId = fldBranch.GetNodeID(0);
                if ((int)elementIdTypeTable[nodeId] == ((int)DomainElementType.BadaSplit))   // a branch that starts with a splitting junctions of a pressure pipe element
                {
                    int nBranchNodes = fldBranch.NumberOfNodes;
                    for (int j = 0; j < nBranchNodes; ++j)
                    {
                        int nodeInBranchId = fldBranch.GetNodeID(j);
                        if ((int)elementIdTypeTable[nodeInBranchId] == ((int)DomainElementType.IdahoJunctionElementManager))
                        {
                            // check if the node is junction in a pressure pipe loop and one of the loop containing pressure pipe junction is connected to a pressure pipe
                            if (CheckToSeeIfPressureJunctionConnectedToPressurePipeInLoop(nodeInBranchId, elementIdTypeTable, netParser))
                            {
                                IUserNotification userNotification;
                                userNotification = new CalculationUserNotification(13, NotificationLevel.Warning, MessageKeys.CSDEnginePressurePipeSplitInParallel.ToString(),
                                    "HydraulicsValidationSource", nodeInBranchId, string.Empty, this.domainDataSet.ScenarioManager.ActiveScenarioID);
                                amanagerUserNotifications.AddRange(new IUserNotification[] { userNotification });
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each loop, takes its first and last nodes and finds the first branch that contains
        /// each. When they fall in different branches, an end that starts its branch is moved to
        /// that branch's last node, and the branch containing the new node is looked up again. If
        /// both ends then share one branch, and a culvert exists in the loop or in either branch
        /// that was stepped through, that shared branch is searched between the two nodes. A
        /// culvert found there raises an Error and throws.
        /// </summary>
        private void ValidateParallelCulverts(DomainNetworkElementInput domainInput, IUserNotificationManager amanagerUserNotifications, IHFLDNetworkParser fldNetworkParser)
        {
            // Check for parallel Culverts
            int numberOfLoops = fldNetworkParser.NumberOfLoops;
            for (int loopIndex = 0; loopIndex < numberOfLoops; loopIndex++)
            {
                IHBranch loop = fldNetworkParser.GetLoop(loopIndex);

                int beginNode = loop.GetNodeID(0);
                int endNode = loop.GetNodeID(loop.NumberOfNodes - 1);

                int branchIdOfBeginNode = GetBranchThatContainsNode(fldNetworkParser, beginNode);
                int branchIdOfEndNode = GetBranchThatContainsNode(fldNetworkParser, endNode);
                IHBranch uStreamBranch = null;
                IHBranch dStreamBranch = null;
                int uGNode = -1;
                int dGNode = -1;

                //if branch contains both begin and end we don't need to do upstream or downstream check.
                if (((branchIdOfBeginNode != -1) && (branchIdOfEndNode != -1)) && (branchIdOfBeginNode != branchIdOfEndNode))
                {
                    if (CheckIfNodeStartNodeOfBranch(fldNetworkParser, beginNode, branchIdOfBeginNode))
                    {
                        // LookFurther upstream
                        uStreamBranch = fldNetworkParser.GetBranch(branchIdOfBeginNode);
                        uGNode = uStreamBranch.GetNodeID(uStreamBranch.NumberOfNodes - 1);
                    }

                    if (CheckIfNodeStartNodeOfBranch(fldNetworkParser, endNode, branchIdOfEndNode))
                    {
                        // LookFurtherDownStreamBranch
                        dStreamBranch = fldNetworkParser.GetBranch(branchIdOfEndNode);
                        dGNode = dStreamBranch.GetNodeID(dStreamBranch.NumberOfNodes - 1);
                    }
                }

                // Example: a loop runs from node 5 to node 9. Node 5 is the first node of branch
                // 2, which ends at node 7, so the begin node becomes 7. If node 7 and node 9 are
                // both first found in branch 3, the shared-branch check below runs on branch 3.
                if (uGNode != -1)
                {
                    // reset start Nodes to find the branches for uG and dG Nodes
                    branchIdOfBeginNode = GetBranchThatContainsNode(fldNetworkParser, uGNode);
                    beginNode = uGNode;
                }

                if (dGNode != -1)
                {
                    // reset start Nodes to find the branches for uG and dG Nodes
                    branchIdOfEndNode = GetBranchThatContainsNode(fldNetworkParser, dGNode);
                    endNode = dGNode;
                }

                // Both lookups must have succeeded and must point at the same branch index;
                // otherwise the loop is left without checking.
                if ((branchIdOfBeginNode != -1) && (branchIdOfEndNode != -1) && (branchIdOfBeginNode == branchIdOfEndNode))
                {
                    bool CulvertAtBrannch = false;
                    if (uStreamBranch != null)
                    {
                        if (SearchCulvertInBranch(domainInput.DomainDataSet, uStreamBranch) > 0)
                            CulvertAtBrannch = true;
                    }
                    if (dStreamBranch != null)
                    {
                        if (SearchCulvertInBranch(domainInput.DomainDataSet, dStreamBranch) > 0)
                            CulvertAtBrannch = true;
                    }
                    if (SearchCulvertInBranch(domainInput.DomainDataSet, loop) > 0)
                        CulvertAtBrannch = true;

                    // The branch searched is the one containing the begin node; the culvert found
                    // earlier only gates this search and is not itself reported.
                    if (CulvertAtBrannch)
                    {
                        int culvertID = SearchCulvertBetweenTwoNodesInABranch(domainInput.DomainDataSet,
                                                                           fldNetworkParser.GetBranch(branchIdOfBeginNode),
                                                                           beginNode,
                                                                           endNode);
                        // The search returns a link id or -1, so only positive ids are reported;
                        // an id of 0 counts as not found.
                        if (culvertID > 0)
                        {
                            IUserNotification hydraulicNetworkUserNotification =
                                new CalculationUserNotification(13,
                                                                NotificationLevel.Error,
                                                                "CSDThereAreParallelCulverts", "HydraulicsValidationSource", culvertID,
                                                                string.Empty, this.domainDataSet.ScenarioManager.ActiveScenarioID);
                            amanagerUserNotifications.AddRange(new IUserNotification[] { hydraulicNetworkUserNotification });
                            throw new ValidationException(TextManager.Current[hydraulicNetworkUserNotification.MessageKey]);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Returns the id of the first edge in the branch that is a conduit with the isCulvert flag
        /// set, or -1. Edges of other element types are skipped without reading the flag.
        /// </summary>
        private int SearchCulvertInBranch(IDomainDataSet domainDataSet, IHBranch br)
        {

            IField isCulvertField = domainDataSet.FieldManager.DomainElementField("isCulvert", 4, 3);

            int edgeCount = br.NumberOfEdges;
            for (int j = 0; j < edgeCount; ++j)
            {
                int linkId = br.GetEdgeID(j);

                if (domainDataSet.DomainElementTypeID(linkId) == (int)DomainElementType.ConduitElementManager)
                {
                    if ((bool)isCulvertField.GetValue(linkId))
                        return linkId;
                }
            }
            return -1;
        }

        /// <summary>
        /// Scans nodes in branch order, where edge i leaves node i. The search starts at whichever
        /// of the two nodes comes first and checks each outgoing edge until it reaches the other
        /// node. The order of the two arguments therefore does not matter. Example: nodes A,B,C,D
        /// with edges e0,e1,e2 and the pair B,C checks only e1 and then returns -1 at C. If the two
        /// ids are equal, the search starts there and runs to the end of the branch unless that
        /// node appears again.
        /// </summary>
        private int SearchCulvertBetweenTwoNodesInABranch(IDomainDataSet domainDataSet, IHBranch br, int firstNode, int secondNode)
        {
            IField isCulvertField = domainDataSet.FieldManager.DomainElementField("isCulvert", 4, 3);

            int nodeCount = br.NumberOfNodes;
            bool foundFirst = false;
            int foundFirstNodeIndex = -1;

            for (int i = 0; i < nodeCount - 1; ++i) // We can ignore the last Node as there is no edge after the last node in branch. 
            {
                int nodeId = br.GetNodeID(i);
                if (nodeId == firstNode || nodeId == secondNode)
                {
                    // Reaching the second node ends the search before its outgoing edge is looked
                    // at, so culverts past the pair are never reported.
                    if (foundFirst)
                        return -1;
                    foundFirst = true;
                    foundFirstNodeIndex = i;
                }

                if (foundFirst)
                {
                    int linkId = br.GetEdgeID(i);

                    if (domainDataSet.DomainElementTypeID(linkId) == (int)DomainElementType.ConduitElementManager)
                    {
                        if ((bool)isCulvertField.GetValue(linkId))
                            return linkId;
                    }
                }
                if (foundFirst && foundFirstNodeIndex != i && (nodeId == firstNode || nodeId == secondNode))
                    return -1;
            }
            return -1;
        }

        /// <summary>
        /// Linear scan over all branches and their nodes; a node shared by several branches maps to
        /// the lowest branch index, and -1 means the node is in no branch.
        /// </summary>
        private int GetBranchThatContainsNode(IHFLDNetworkParser fldNetworkParser, int nodeId)
        {
            int totalNumOfBranches = fldNetworkParser.NumberOfBranches;
            for (int i = 0; i < totalNumOfBranches; ++i)
            {
                IHBranch fldBranch = fldNetworkParser.GetBranch(i);
                int numNodes = fldBranch.NumberOfNodes;
                for (int j = 0; j < numNodes; ++j)
                {
                    int nodeFldId = fldBranch.GetNodeID(j);
                    if (nodeId == nodeFldId)
                        return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// True only when the node sits at index 0 of the given branch; the branch index must be
        /// valid for the parser.
        /// </summary>
        private bool CheckIfNodeStartNodeOfBranch(IHFLDNetworkParser fldNetworkParser, int nodeId, int branchIndex)
        {
            IHBranch fldBranch = fldNetworkParser.GetBranch(branchIndex);
            int nodeFldId = fldBranch.GetNodeID(0);
            if (nodeFldId == nodeId)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Checks each loop in turn. When the junction is the loop's first node, the loop's first
        /// edge is tested; otherwise, when it is the last node, the last edge is tested. The first
        /// pressure-pipe edge found returns true. A junction that is the first node of a loop is
        /// not also tested as that loop's last node.
        /// </summary>
        private bool CheckToSeeIfPressureJunctionConnectedToPressurePipeInLoop(int pressureJunctionId, IDictionary elementIdTypeTable, IHFLDNetworkParser netParser)
        {
            // check for the startnode
            int nLoopIndex = 0;
            while (nLoopIndex < netParser.NumberOfLoops)
            {
                IHBranch fldLoopBranch = netParser.GetLoop(nLoopIndex);

                int nodeId = fldLoopBranch.GetNodeID(0);
                if (nodeId == pressureJunctionId)
                {
                    int linkId = fldLoopBranch.GetEdgeID(0);
                    if ((int)elementIdTypeTable[(int)linkId] == (int)DomainElementType.PressurePipeElementManager)
                        return true;
                }
                else
                {
                    nodeId = fldLoopBranch.GetNodeID(fldLoopBranch.NumberOfNodes - 1);
                    if (nodeId == pressureJunctionId)
                    {
                        int linkId = fldLoopBranch.GetEdgeID(fldLoopBranch.NumberOfEdges - 1);
                        if ((int)elementIdTypeTable[(int)linkId] == (int)DomainElementType.PressurePipeElementManager)
                            return true;
                    }
                }
                ++nLoopIndex;
            }
            return false;
        }

        /// <summary>
        /// Returns a shape code and sets the rise through the ref argument, with -1 meaning the
        /// link cannot be compared. Conduits go to the user-defined or catalog lookup, and other
        /// conduit types give rise 0. Pressure pipes always report the pipe shape, with their
        /// diameter in millimeters from the lazily built map as the rise. For any other element
        /// type, the rise is left unchanged.
        /// </summary>
        int GetLinkCrossSectionShapeAndSize(DomainNetworkElementInput domainInput, SupportElementElementInput supportInput, int linkId,
            IDictionary elementIdTypeTable, ref double rise)
        {
            DomainElementType elementId = (DomainElementType)elementIdTypeTable[(int)linkId];
            if (elementId == DomainElementType.ConduitElementManager)
            {
                switch (domainInput.ConduitElementInput().ConduitType(linkId))
                {
                    case ConduitTypeEnum.UserDefined:
                        return GetUserDefinedConduitShape(domainInput, supportInput, linkId, elementIdTypeTable, ref rise);
                    case ConduitTypeEnum.CatalogConduit:
                        {
                            int catalogId = domainInput.ConduitElementInput().CatalogPipeType_CatalogPipeID(linkId);
                            return GetCatalogConduitSectionShape(domainInput, supportInput, catalogId, ref rise);
                        }
                    default:
                        rise = 0;
                        return -1;
                }
            }
            else if (elementId == DomainElementType.PressurePipeElementManager)
            {
                // The cast to double requires that the link has an entry in the diameter map.
                rise = (double)this.ElementIdPressurePipeRisemap[linkId];
                return (int)DWConduitShape.Pipe;
            }
            return -1;
        }

        /// <summary>
        /// Circular conduits report their diameter as the rise and use the engine's pipe shape
        /// code. The other listed shapes report their rise and return their own ConduitShapeEnum
        /// value as the code. Inlet types and any unlisted shape give rise 0 and -1.
        /// </summary>
        int GetUserDefinedConduitShape(DomainNetworkElementInput domainInput, SupportElementElementInput supportInput, int linkId,
            IDictionary elementIdTypeTable, ref double rise)
        {
            ConduitShapeEnum dceConduitType = domainInput.ConduitElementInput().ConduitShape(linkId);
            switch (dceConduitType)
            {
                case ConduitShapeEnum.CircularConduitType:
                    rise = domainInput.ConduitElementInput().ConduitDiameter(linkId);
                    return (int)DWConduitShape.Pipe;
                case ConduitShapeEnum.BoxConduitType:
                case ConduitShapeEnum.Arch:
                case ConduitShapeEnum.Ellipse:
                case ConduitShapeEnum.ParabolicChannelType:
                case ConduitShapeEnum.HorseshoeConduitType:
                case ConduitShapeEnum.RectangularChannelType:
                case ConduitShapeEnum.Semielliptical:
                case ConduitShapeEnum.Lump:
                case ConduitShapeEnum.TrapezoidalConduitType:
                case ConduitShapeEnum.TriangularChannelType:
                case ConduitShapeEnum.Hydraulic:
                case ConduitShapeEnum.RTriangular:
                    rise = domainInput.ConduitElementInput().ConduitRise(linkId);
                    return (int)dceConduitType;
                case ConduitShapeEnum.Inlet:
                case ConduitShapeEnum.GrateInlet:
                case ConduitShapeEnum.CurbInlet:
                case ConduitShapeEnum.CurbAndGrateInlet:
                case ConduitShapeEnum.ComplexChannelInlet:
                default:
                    rise = 0;
                    return -1;
            }
        }

        /// <summary>
        /// The rise is first read from the catalog rise field in that field's current working unit.
        /// Only the pipe shape replaces it with the diameter in millimeters. Each listed catalog
        /// shape maps to one engine shape code. DownstreamUserDefined and any unlisted shape fall
        /// through to rise 0 and -1.
        /// </summary>
        int GetCatalogConduitSectionShape(DomainNetworkElementInput domainInput, SupportElementElementInput supportInput, int catalogConduitId, ref double rise)
        {
            // The same catalog id is used both to fetch the catalog element and as the key for its
            // rise and diameter fields.
            CatalogConduitElement ccElement = (CatalogConduitElement)domainInput.DomainDataSet.CatalogConduitElementManager.Element(catalogConduitId);
            CatalogConduitShapeEnum ccType = ccElement.CatalogConduitShape;
            IUnitizedField riseField = (IUnitizedField)ccElement.SupportElementField("CatalogConduitRise");
            rise = riseField.GetDoubleValue(catalogConduitId);
            switch (ccType)
            {
                case CatalogConduitShapeEnum.BottomlessArchSpringline:
                    return (int)DWConduitShape.BottomlessArch;
                case CatalogConduitShapeEnum.BottomlessArchCrown:
                    return (int)DWConduitShape.BottomlessArchCrown;
                case CatalogConduitShapeEnum.RoundStructurallyReinforcedConcrete:
                    return (int)DWConduitShape.RSRC;
                case CatalogConduitShapeEnum.RectangularStructurallyReinforcedConcrete:
                    return (int)DWConduitShape.RectangularRSRC;
                case CatalogConduitShapeEnum.Pipe:
                    {
                        IField diameterField = ccElement.SupportElementField("CatalogConduitDiameter");
                        ((IUnitizedField)diameterField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                        rise = (double)diameterField.GetValue(catalogConduitId);
                        return (int)DWConduitShape.Pipe;
                    }
                case CatalogConduitShapeEnum.VerticalElliptical:
                    return (int)DWConduitShape.VerticalElliptical;
                case CatalogConduitShapeEnum.ConSpan:
                    return (int)DWConduitShape.ConSpan;
                case CatalogConduitShapeEnum.CMPPipe:
                    return (int)DWConduitShape.CMP;
                case CatalogConduitShapeEnum.HorizontalElliptical:
                    return (int)DWConduitShape.HorizontalElliptical;
                case CatalogConduitShapeEnum.MultiPlateElliptical:
                    return (int)DWConduitShape.MultiPlateElliptical;
                case CatalogConduitShapeEnum.CircularArch:
                    return (int)DWConduitShape.CircularArch;
                case CatalogConduitShapeEnum.HorizontalPipeArch:
                    return (int)DWConduitShape.HPA;
                case CatalogConduitShapeEnum.VerticalPipeArch:
                    return (int)DWConduitShape.VPA;
                case CatalogConduitShapeEnum.Semi_Circular:
                    return (int)DWConduitShape.Horizontal_HDPE;
                case CatalogConduitShapeEnum.ProjecteOpeArch:
                    return (int)DWConduitShape.ProjecteOpeArch;
                case CatalogConduitShapeEnum.Downstream:
                    return (int)DWConduitShape.VarapidDS;
                case CatalogConduitShapeEnum.StructuralPipe:
                    return (int)DWConduitShape.StructuralPipe;
                case CatalogConduitShapeEnum.Box:
                    return (int)DWConduitShape.Box;
                case CatalogConduitShapeEnum.Embankment:
                    return (int)DWConduitShape.Embankment;
                case CatalogConduitShapeEnum.DownstreamUserDefined:
                    break;
                default:
                    break;
            }
            rise = 0;
            return -1;
        }

        /// <summary>
        /// Does nothing when no result file exists, leaving IsValid as it was. An invalid result
        /// file leads to a message or an optional full validation, a cancellation notice when the
        /// run was cancelled, and then deletion of the file. A valid file is checked for a NaN
        /// continuity error and has the parser's id maps appended to it.
        /// </summary>
        void CheckEngineResults(string resultFileName, bool aboolIsBatchMode, IHFLDNetworkParser fldNetworkParser, FileCreatorBase afileCreator, object aobjectOwnerWindow,
            DomainNetworkElementInput domainInput, SupportElementElementInput supportInput, IHydrologyHydraulicsRunner hhRunner, ICalculationOptions calcOptions, int scenarioId, License license)
        {
            if (File.Exists(resultFileName))
            {
                DWOutputReader dwOutputReader = new DWOutputReader();
                dwOutputReader.Open(resultFileName);
                try
                {
                    if (!dwOutputReader.IsResultValid)
                    {
                        // Messages and the validation prompt are shown only when the run was not
                        // cancelled and no unit test is running. A memory error takes precedence
                        // over non-convergence, and the validation prompt is offered only when
                        // neither applies and the run is interactive.
                        if (!dwOutputReader.IsCalculationCanceled)
                        {
                            if (!TestUnitPermission.IsTestUnitRunning())
                            {
                                if (dwOutputReader.HasEngineMemoryError)
                                {
                                    MessageBox.Show((IWin32Window)aobjectOwnerWindow, TextManager.Current["CSDDynamicEngineMemoryOutOfLimit"],
                                        TextManager.Current["hcd.DynamicEngineBaseCheckEngineResultsMessageNoValidEngineOutput"], MessageBoxButtons.OK);
                                    this.IsValid = false;
                                }
                                else if (dwOutputReader.Footer.IsCalculationNotConverge)
                                {
                                    MessageBox.Show((IWin32Window)aobjectOwnerWindow, TextManager.Current["CSDDynamicEngineCannotConverge"],
                                        TextManager.Current["hcd.DynamicEngineBaseCheckEngineResultsMessageNoValidEngineOutput"], MessageBoxButtons.OK);
                                    this.IsValid = false;
                                }
                                else if (!aboolIsBatchMode && !dwOutputReader.IsCalculationCanceled)
                                {
                                    if (MessageBox.Show((IWin32Window)aobjectOwnerWindow, TextManager.Current["hcd.DynamicEngineBaseCheckEngineResultsMessageNoValidEngineOutputDoYouWantToDoAllDataValidation"],
                                        TextManager.Current["hcd.DynamicEngineBaseCheckEngineResultsMessageNoValidEngineOutput"], MessageBoxButtons.YesNo) == DialogResult.Yes)
                                    {
                                        afileCreator.ShowStatus();
                                        afileCreator.RefreshStatus();

                                        // The full validation reports into the same notification
                                        // manager, so its findings reach the exception logic in
                                        // RunAnalysis.
                                        DataValidationBase validate = GetValidationObject(domainInput,
                                                                                           supportInput,
                                                                                           hhRunner,
                                                                                           calcOptions,
                                                                                           null,
                                                                                           UserNotifications,
                                                                                           NumericFormatterMap,
                                                                                           aobjectOwnerWindow,
                                                                                           license);
                                        this.IsValid = validate.Validate(afileCreator.GetProgressIndicator());
                                        validate.Dispose();
                                    }
                                    else
                                        this.IsValid = false;
                                }
                            }
                        }

                        // A cancelled run adds an Information notification; in the finally block
                        // of RunAnalysis this non-error entry leads to EngineWarningsException
                        // unless an Error entry is also present.
                        if (dwOutputReader.IsCalculationCanceled)
                        {
                            IUserNotification userNotification = new CalculationUserNotification(-1, NotificationLevel.Information,
                                MessageKeys.CSDCalcEngineAborted.ToString(), "HydraulicResults", -1, string.Empty, scenarioId);

                            UserNotifications.Add(new IUserNotification[1] { userNotification });

                            Cancelled = true;
                        }

                        // The reader is closed and nulled before the file is deleted, so the
                        // finally block below does not close it again.
                        dwOutputReader.Close();
                        dwOutputReader = null;
                        File.Delete(resultFileName);
                        // Runs after every invalid-result branch, so IsValid is false on return
                        // even when the optional full validation succeeded.
                        this.IsValid = false;
                    }
                    else
                    {
                        // A NaN continuity error adds an Error notification, which makes
                        // RunAnalysis end in EngineFatalErrorException even though the result file
                        // is otherwise valid.
                        if (Double.IsNaN(dwOutputReader.Summary.ContinuityError))   // Report when continuity error is NaN
                        {
                            IUserNotification userNotification = new CalculationUserNotification(-1, NotificationLevel.Error,
                                MessageKeys.CSDCalcResultContinuityErrorNotAvailable.ToString(), "HydraulicResults", -1, string.Empty, scenarioId);
                            UserNotifications.Add(new IUserNotification[1] { userNotification });
                        }

                        // The id maps are built from the parser and the open reader, then the
                        // reader is closed before the maps are appended to the file it had open.
                        ElementIDIndexMap idMap = new ElementIDIndexMap();
                        idMap.CreateMapsFromNetworkParser(fldNetworkParser, dwOutputReader);

                        dwOutputReader.Close();
                        dwOutputReader = null;
                        // The "as" cast passes null when the parser is not the extended-state
                        // type.
                        idMap.AppendMapsToOutputFile(resultFileName, fldNetworkParser as DWExtendedStateNetworkParser);
                    }
                }
                finally
                {
                    // Reached with a live reader only when an exception left it open; the
                    // cancellation flag is still recorded before closing.
                    if (dwOutputReader != null)
                    {
                        if (dwOutputReader.IsCalculationCanceled)
                            Cancelled = true;
                        dwOutputReader.Close();
                    }
                }
            }
        }


        /// <summary>
        /// Selects active outfall elements whose boundary condition type is neither the Outfall nor
        /// the GHM notation. It then looks for active links that start at any of them. Each such
        /// link adds one Error notification naming its start node, and the method throws
        /// ValidationException. The exception is caught in RunAnalysis. No file creator exists yet
        /// at that point, so the local list is merged and the run ends in
        /// EngineFatalErrorException.
        /// </summary>
        void ValidateOutfallsAsStartNodes(int scenarioId, IDomainDataSet domainDataSet, IList userNotificationList)
        {
            #region Get OutfallsStopNodes Binary
            IDomainElementManager domainElementManager = domainDataSet.DomainElementManager((int)DomainElementType.OutfallElementManager);

            // get active toplogy
            IField notationField = domainElementManager.DomainElementField("BoundaryConditionType", "BoundaryCondition");
            IField topologyActivityField = domainElementManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
            Syrofen.Support.Support.FilterContextCollection filters = new FilterContextCollection();
            filters.Add(topologyActivityField, Syrofen.Support.Support.ComparisonOperator.EqualTo, true);
            filters.Add(notationField, Syrofen.Support.Support.ComparisonOperator.NotEqualTo, (int)NotationTypesEnum.Outfall);
            filters.Add(notationField, Syrofen.Support.Support.ComparisonOperator.NotEqualTo, (int)NotationTypesEnum.GHM);
            #endregion

            using (IHmIDDelayedCollection outfallIds = domainElementManager.SelectElementIDs(new Syrofen.Support.Support.SortContextCollection(), filters))
            {
                // Without any candidate outfalls the link query is skipped, so the IN list below
                // is never empty.
                if (outfallIds.Count > 0)
                {
                    #region Get Upsteam End Binaries
                    // Get start node of the links
                    IField startNodeField = domainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", 2, 21);
                    // The same filter collection is reused: it is cleared and refilled with a raw
                    // SQL condition on the start node field plus the link topology filter.
                    filters.Clear();
                    filters.AdditionalFilterStringToFieldsMap.Add("HMITopologyStartNodeID", startNodeField);
                    StringBuilder additionalFilter = new StringBuilder();
                    additionalFilter.Append("HMITopologyStartNodeID" + " IN (");
                    // Builds the id list with commas between the ids; for example, ids 4, 7 and 9
                    // give "HMITopologyStartNodeID IN (4,7,9)", and a single id 4 gives "IN (4)".
                    for (int i = 0; i < outfallIds.Count - 1; ++i)
                        additionalFilter.Append(outfallIds[i].ToString() + ",");
                    additionalFilter.Append(outfallIds[outfallIds.Count - 1].ToString() + ")");
                    filters.AdditionalFilterSQL = additionalFilter.ToString();
                    #endregion

                    #region Select Elements that have Outfall Stop Nodes
                    IDomainElementManager dem = domainDataSet.DomainElementManager((int)DomainElementType.BaseLinkElementManager);
                    IField topActivity = dem.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
                    filters.Add(topActivity, Syrofen.Support.Support.ComparisonOperator.EqualTo, true);

                    using (IHmIDDelayedCollection deArc = dem.SelectElementIDs(new Syrofen.Support.Support.SortContextCollection(), filters))
                    {
                        if (deArc.Count > 0)
                        {
                            // Maps each selected link id to its start node id; the dictionary
                            // values are the outfall ids reported below.
                            IHmIDToObjectDictionary arcToIdMap = (IHmIDToObjectDictionary)startNodeField.GetValues((HmIDCollection)deArc);

                            IHmIDToObjectDictionaryEnumerator en = arcToIdMap.GetEnumerator();
                            while (en.MoveNext())
                            {
                                // One notification is added per link, so an outfall that starts
                                // two links is reported twice.
                                int outfallId = (int)en.Value;
                                IUserNotification userNotification = new CalculationUserNotification(5, NotificationLevel.Error,
                                    "OutfallMustBeStopNode", "GenericEngineSource",
                                    outfallId, string.Empty, scenarioId, new object[0], new Unit[0], new string[0], -1);
                                userNotificationList.Add(userNotification);
                            }
                            throw new ValidationException(TextManager.Current["OutfallMustBeStopNode"]);
                        }
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// Runs four independent checks in turn: VSP pumps, lateral links, pressure controls and
        /// known plus additional flow options. Each appends its findings to the run's local list,
        /// which is then handed to GetFileCreator. The pressure control check returns at most one
        /// notification, or null when there is nothing to report.
        /// </summary>
        void ValidateUnSupportedElements(int scenarioId, IDomainDataSet dataSet, IList userNotificationList)
        {
            // Sep2015 VSP validation
            PumpValidation.ValidateVSPBNotSupported(scenarioId, dataSet, userNotificationList, true);

            // Lateral links are not supported
            LinkValidation.ValidateLateralNotSupported(scenarioId, dataSet, userNotificationList, true);

            // Pressure control
            IUserNotification uNotification = DataValidationBase.ValidatePressureControls(dataSet, TextManager.Current["hmiactivesubnumericalengine_civilstormdynamicengine"]);
            if (uNotification != null)
                userNotificationList.Add(uNotification);

            // Parameter Options
            Syrofen.Calculations.StormSewer.Library.ValidationLibrary.ValidateKnownFlowAndAdditionalFlow(scenarioId, dataSet, userNotificationList);
        }

        /// <summary>
        /// Manager assigned at the start of each RunAnalysis; null before the first run.
        /// </summary>
        IUserNotificationManager UserNotifications
        {
            get { return m_managerUserNotifications; }
        }

        /// <summary>
        /// Formatter map assigned at the start of each RunAnalysis and passed on to the file
        /// creator and the validation object.
        /// </summary>
        IDictionary NumericFormatterMap
        {
            get { return m_dictionaryNumericFormatterMap; }
        }

        /// <summary>
        /// Cleared at the start of every run, so the map is rebuilt for the run's scenario on first
        /// use.
        /// </summary>
        IDictionary elementIdPressurePipeRisemap = null;
        /// <summary>
        /// Built on first access from the physical alternative of the current scenario. It holds
        /// the pipe diameter values keyed by element id, read with millimeters as the working unit.
        /// It requires domainDataSet and calcScenarioId to be set, which RunAnalysis does before
        /// any parse check reads it.
        /// </summary>
        IDictionary ElementIdPressurePipeRisemap
        {
            get
            {
                if (this.elementIdPressurePipeRisemap == null)
                {
                    IScenario theScenario = (IScenario)domainDataSet.ScenarioManager.Element(this.calcScenarioId);
                    int hydraulicAlternativeId = theScenario.AlternativeID((int)AlternativeType.PhysicalAlternative);

                    IField pressurePipeDiameterField = domainDataSet.FieldManager.AlternativeField("Physical_PipeDiameter", 4,
                        14, hydraulicAlternativeId);

                    ((IUnitizedField)pressurePipeDiameterField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                    this.elementIdPressurePipeRisemap = pressurePipeDiameterField.GetValues();                    
                }
                return this.elementIdPressurePipeRisemap;
            }
        }

        void PrintTimeAndMemoryUsage(string str)
        {
        }

    }
}
