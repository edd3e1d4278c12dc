using System;
using Syrofen.Calculations.HHSolver.Domain;
using System.Windows.Forms;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Support.Network;
using Syrofen.Support.Support;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HHSolver.Network;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Output;
using Syrofen.Domain;
using Syrofen.Calculations.HHSolver.Output.Common;
using Syrofen.Calculations.HHSolver.Rainfall;
using System.Collections.Specialized;
using Syrofen.Support.Library;

namespace Syrofen.Calculations.HHSolver
{
	/// <summary>
	/// Process-wide singleton reached through Current. Callers must run Initialize before any
	/// member that touches EngineConfiguration, DataReader, ppk, CalcTableData, HygTableData or
	/// OutletFile, because those stay null or default until then.
	/// </summary>
	public class Engine : IDisposable
	{
		#region "'Constuctrors' for engine. "

		/// <summary>
		/// This is the entry point for the engine. 
		/// <see cref="Initialize"/> should be called immediately therafter.
		/// </summary>
		private Engine()
		{
			// Only slot 0 is primed with nArrayElements of 0. Both pointer arrays always start
			// with two entries.
			this.HYGpointer = new HygTableType[2];
			this.HYGpointer[0].nArrayElements = 0;
			this.CALCpointer = new CalcTableType[2];
			this.CALCpointer[0].nArrayElements = 0;
			this.FatalError = false;
			this.IsDataOK = true;
			this.CurrentCalculationType = default(CalculationType);
			this.Network = new HHNetwork();
			// FormLoaded has 11 slots (0..10). AddLoadedForm, SetLoadedForm, RemoveLoadedForm and
			// CurrentHeader all assume index 10 is the highest usable one.
			this.FormLoaded = new DataHeader[11];
			// Moves nForms from 0 to 1 and leaves slot 1 null, so the first real header pushed
			// by AddLoadedForm reuses slot 1. Slot 0 is left holding null.
			this.AddLoadedForm(null);
		}

		#region "This section is for singleton pattern"
		private static Engine m_engine;
		/// <summary>
		/// This a reference to the current object instance of the Engine.
		/// Use this to get a reference to the Engine. 
		/// Each new engine object will wipe out previous experiements. 
		/// </summary>
		public static Engine Current 
		{ 
			get 
			{
				// Lazy creation with no locking. Two threads reading Current at the same time can
				// each build their own Engine.
				if (m_engine == null)
				{
					m_engine = new Engine();
				}
				return m_engine; 
			}
		}

		/// <summary>
		/// Blow away the value of the one and only static member. 
		/// The now untethered object will be garbage collected the next time 
		/// the GC decides to run. See <see cref="Current"/> for more details.
		/// </summary>
		public static void DisposeInstance()
		{
			// The next read of Current builds a fresh Engine that has not been initialized.
			// Dispose is not called here, so working tables held by the old instance are released
			// only if the caller disposed it first.
			m_engine = null;
		}

		#endregion

		/// <summary>
		/// This method is called as the first step in configuring the HHSolver Engine.
		/// Prior to any method execution this must be called.
		/// </summary>
		/// <param name="configuration">Engine configuration that must be provided by the container.</param>
		/// <param name="ppk">now deleted artifact from the past lurking in the shadows.</param>
		/// <remarks>The workig dir hack has to be in here because of this this damm ppk that needs to be eliminated.</remarks>
		public void Initialize(IEngineConfiguration configuration, ref ppkSetupType ppk)
		{
			this.EngineConfiguration = configuration;
			this.DataReader = this.EngineConfiguration.DataReader;
			this.EngineFeedback = this.EngineConfiguration.EngineFeedback;
			// Both working tables take the work directory from ppk, so ppk has to be filled in
			// before this call.
			this.CalcTableData = new CalcTableData(this.EngineConfiguration.UsePhysicalWorkingFiles, ppk.WorkDir);
			this.HygTableData = new HygTableData(this.EngineConfiguration.UsePhysicalWorkingFiles, ppk.WorkDir);
			this.OutletFile = new WorkingFileMemoryStream();
			this.StormEventBuilder = new StormEventBuilder();
			// ppk is a struct passed by ref, so this stores a copy. Later changes to the caller's
			// variable are not seen through ComputeNetwork.
			this.ppk = ppk;
			this.Outfall = OutletCalcType.New();
			this.fld = FieldData.New();
		}
		#endregion

		private StringDictionary m_localTextCache;

		/// <summary>
		/// Shorthand for the lookup with parameter replacement left on.
		/// </summary>
		public string FastGetResourceStringForKey(string key)
		{
			return this.FastGetResourceStringForKey(key, false);
		}

		public string FastGetResourceStringForKey(string key, bool preventParamterReplacement)
		{
			// StringDictionary keys are case-insensitive, so keys differing only in case share one
			// cache entry. A cached null value is indistinguishable from a miss, so it is looked
			// up again.
			string textValue = LocalTextCache[key]; // Avoid redundant lookups.

			if (textValue == null)
			{
				// The cache is keyed only by key, not by this flag. Whichever mode first fetches a
				// key fixes the text that every later call gets for it.
				if (preventParamterReplacement)
				{
					textValue = TextManager.Current.GetStringWithoutParameterLookup(key); 
				}
				else
				{
					textValue = TextManager.Current[key];
				}

				LocalTextCache.Add(key, textValue);
			}
			return textValue;
		}

		/// <summary>
		/// Updates engine status. This handles all of the formatting scenarios to maintain
		/// reuse and legacy design. 
		/// </summary>
		/// <param name="showStatus">if not true, status label is not updated.</param>
		/// <param name="progress">current value of operation.</param>
		/// <param name="total">the completion value of the operation.</param>
		/// <remarks>
		/// eventually all of this should be elminitated.
		/// Note this method needs to handle IsCanceled checks or there will be no throwing
		/// of the engine cancel exception.</remarks>
		public void UpdateStatus(bool showStatus, int progress, int total) {

			// Cancellation is always checked at the end, whether or not the status text is shown.
			bool isCheckForCancel = false;

			if (showStatus) {

				string status = FastGetResourceStringForKey("ppknect.CalculationStatusNoLabel");

				if (Current.CurrentHeader != null) {

					DataType type;
					bool lableright = false;
					bool showLabel = true;
					string typeDesc;

					// CurrentHeader must implement IHHElement, or this cast throws.
					type = ((IHHElement)Current.CurrentHeader).FormType;
					typeDesc = FastGetResourceStringForKey(type.ToString());
					
					// Custom wording applies only in network runs. Outside them lableright stays
					// false and showLabel stays true, so the type-only message is used.
					if (Current.ComputeNetwork) {
						type = Current.CurrentHeader.FormType;
						switch (type) {
							case DataType.DTpipe:
							case DataType.DTweir:
							case DataType.DTinline:				
							case DataType.DTconnplus:
							case DataType.DTpump:
							case DataType.DTpumpstation:
							case DataType.DTStreamChannel:
							case DataType.DTreservoir:
								lableright = false;
								showLabel = false;
								status = FastGetResourceStringForKey("ppknet.NetworkStatus");
							break;
							case DataType.DTnetwork:
								lableright = false;
							break;
							case DataType.DTSWMMlid:
							case DataType.DTSWMMlidUnitType:
								lableright = false;
								showLabel = false;
								status = FastGetResourceStringForKey("ppknect.SWMMLIDStatus");
							break;
							case DataType.DTSWMMLink:
							case DataType.DTSWMMNode:
								lableright = false;    
								showLabel = false;
								// The flag stops parameter replacement during lookup, so the
								// placeholders survive for MessageFromParms to fill in.
								status = FastGetResourceStringForKey("ppknect.SWMMEPAStatus", true);
								status = TextManager.MessageFromParms(status, typeDesc);
							break;
							default:
								lableright = true;
							break;								
						}
					}

					if (lableright) {
						status = FastGetResourceStringForKey("ppknect.CalculationStatus", true);
						// Only this branch casts the header to IEditLabeled. Element types that
						// fall to default must implement it.
						status = TextManager.MessageFromParms(status, typeDesc, ((IEditLabeled)Current.CurrentHeader).Label);
					}
					else if (!lableright & showLabel) {
						status = FastGetResourceStringForKey("ppknect.CalculationStatusWithType", true);
						status = TextManager.MessageFromParms(status, typeDesc);
					}
				}

				CalculationStepProgressEventArgs e = new CalculationStepProgressEventArgs(MathLibrary.ComputePercentage(progress, total),
					status, false);

				// The handler can set e.Cancel. That flag is used in place of
				// EngineFeedback.IsCanceled.
				Current.EngineConfiguration.EngineFeedback.OnCalculationProgress(e);
				isCheckForCancel = e.Cancel;
			}
			else {				
				isCheckForCancel = this.EngineConfiguration.EngineFeedback.IsCanceled;
			}

			CheckCancel(isCheckForCancel);
		}

		/// <summary>
		/// This is a way to have the engine update it's status while it's in 
		/// the midst of a traditional longrunning operation that has no loop to 
		/// monitor or update. It's here to satisfy those sections of the engine 
		/// that are loops where there is no ability to raise the calculation
		/// progress event an update the progress bar. 
		/// It checks for a cancel and throws the Engine cancel Exception if 
		/// one is pending.
		/// </summary>
		public void RefreshStatus()
		{
			// Pumps the Windows Forms message queue so the UI can repaint and a Cancel click can
			// be registered before the flag is read.
			Application.DoEvents();
			CheckCancel(Current.EngineConfiguration.EngineFeedback.IsCanceled);
		}

		/// <summary>
		/// Updates engine status. This handles all of the formatting scenarios to maintain
		/// reuse and legacy design. 
		/// </summary>
		/// <param name="showStatus">if not true, status label is not updated.</param>
		/// <param name="progress">current value of operation.</param>
		/// <param name="total">the completion value of the operation.</param>
		public void UpdateStatus(string status, bool showStatus, int progress, int total)
		{
			bool isCancel = false;
			// If Initialize has not run yet, the status is dropped and no cancel is raised. The
			// other overload throws in that case.
			if (Current.EngineConfiguration != null) {
				if (showStatus) {
					CalculationStepProgressEventArgs e = new CalculationStepProgressEventArgs(MathLibrary.ComputePercentage(progress, total), status, false);
					Current.EngineConfiguration.EngineFeedback.OnCalculationProgress(e);
					isCancel = e.Cancel;
				}
				else {
					isCancel = Current.EngineConfiguration.EngineFeedback.IsCanceled;
				}
				
				CheckCancel(isCancel);
			}
		}

		public void CheckCancel()
		{
			CheckCancel(Current.EngineConfiguration.EngineFeedback.IsCanceled);
		}

		/// <summary>
		/// On cancel, both error flags are set before the throw, so code catching
		/// EngineCancelException sees DataOK of -100 and IsDataOK false.
		/// </summary>
		public void CheckCancel(bool cancel)
		{
			if (cancel)
			{

				this.DataOK = -100;
				this.IsDataOK = false;
				throw new EngineCancelException(Current.FastGetResourceStringForKey("CalculationCancelledByUser"));
			}
		}

		/// <summary>
		/// Should be called at the end of the execution of the engine.
		/// currently, this just means that all allocted resources should be released, and all
		/// working files should be deleted.
		/// </summary>
		public void Dispose()
		{
			// The instance is not cleared from m_engine here, so Current still returns this
			// disposed engine until DisposeInstance is called.
			this.DataReader = null;
			this.EngineFeedback = null;
			HYGpointer = null;
			if (this.CalcTableData != null)
			{
				this.CalcTableData.Dispose();
			}
			this.CalcTableData = null;
			DisposeIfDisposable(this.HygTableData);
			this.HygTableData = null;
			DisposeIfDisposable(this.OutletFile);
			this.OutletFile = null;
			DisposeIfDisposable(this.m_writer);
			this.m_writer = null;
		}

		private static void DisposeIfDisposable(object resource)
		{
			IDisposable disposable = resource as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}

		/// <summary>
		/// ported. 
		/// </summary>
		/// <param name="ticks"></param>
		public void SetStartingComputationTime(long ticks)
		{
			System.Collections.Generic.IList<IDataHeader> header = null;
			// Only the first header in the Normal queue carries the network summary. GetOutput
			// creates and stores that output if it does not exist yet.
			if (Current.DataReader.DataQueue.TryGetValue(CalculationType.Network, out header) && (header != null) && (header.Count > 0)) {
				INetworkSummaryOutput summaryOutput = Current.GetOutput(OutputSectionType.Network, header[0]) as INetworkSummaryOutput;
				if (summaryOutput != null) {
					summaryOutput.SetStartingComputationTime(ticks);
				}
			}
		}

		public void StoreRunTime()
		{
			// Runs only for network runs whose configuration asks for the report builder.
			if (this.ComputeNetwork && this.EngineConfiguration.StoreReportBuilder) {
				System.Collections.Generic.IList<IDataHeader> header = null;
				if (Current.DataReader.DataQueue.TryGetValue(CalculationType.Network, out header) && (header != null) && (header.Count > 0)) {
					INetworkSummaryOutput summaryOutput = Current.GetOutput(OutputSectionType.Network, header[0]) as INetworkSummaryOutput;
					if (summaryOutput != null) {
						summaryOutput.StoreRunTime(DateTime.Now.Ticks);
					}
				}
			}
		}

		/// <summary>
		/// Stores results this implies not writes them.
		/// </summary>
		/// <param name="output"></param>
		public void StoreResults(IHHOutputElement output)
		{
			if (output != null) {
				StoreResultsFor(output);
			}
		}

		public void WriteResults()
		{
			// Hydrographs and graphs are stored before the final write, which works from
			// everything gathered since the run began.
			ActiveResultsWriter.StoreHydrographs();
			ActiveResultsWriter.StoreGraphs();
			ActiveResultsWriter.WriteResults();
		}

		/// <summary>
		/// Store results for output. Writer is overlayed into composite object.
		/// </summary>
		/// <param name="output"></param>
		private void StoreResultsFor(IHHOutputElement output)
		{
			this.ActiveResultsWriter.AddResults(output);

		}


		/// <summary>
		/// Ported.
		/// Increments and adds a new item to the top of teh loaded formsStack. This
		/// represents all the posible output type classes to be written out at the
		/// end of the calornator run. 
		/// </summary>
		/// <param name="header">header of the item being added.</param>
		public void AddLoadedForm(IDataHeader header)
		{
			// Moves to the next slot when the current one is occupied or is slot 0, so a null
			// current slot above 0 is reused instead of leaving a gap. At index 10, or once
			// nForms + 1 reaches 11, the index stops rising and the top slot is overwritten.
			if (nForms + 1 < 11) {
				if (FormLoaded[nForms] != null || nForms == 0) {
					nForms++;
				}
			}
			FormLoaded[nForms] = header;
		}

		/// <summary>
		/// sets the numformLoaded and FormLoaded to the values provided.
		/// </summary>
		/// <param name="nForms">arbitrary index defining mundane setting in array.</param>
		/// <param name="header">header of object to be added to output.</param>
		public void SetLoadedForm(int nForms, IDataHeader header)
		{
			// Slot 0 can never be set here. Out-of-range indices are ignored silently.
			if (nForms < 1 || nForms > 10) { return; }; //this condition is old and probabaly not neededl.
			this.nForms = nForms;
			FormLoaded[nForms] = header;
		}

		/// <summary>
		/// ported.
		/// This decrements the form that is loaded. 
		/// </summary>
		public void RemoveLoadedForm()
		{
			// Slot 0 is never cleared and nForms never drops below 1 here. With nForms at 1, slot
			// 1 is cleared but stays current, so CurrentHeader then returns null.
			if (nForms > 0) {
				FormLoaded[nForms] = null;
			}
			if (nForms > 1) {
				nForms--;
			}
		}


		/// <summary>
		/// ported
		/// </summary>
		public int nForms { get; private set; }

		private IDataHeader[] FormLoaded {get;set;}


		public IDataReader DataReader { get; private set; }
		public IEngineFeedback EngineFeedback { get; private set; }

		/// <summary>
		/// ported. This is actatly a wrapper of operating system resources.
		/// </summary>
		private IWorkingFileStream OutletFile { get; set; }

		#region "Network specifc"

		/// <summary>
		/// ported. moved to clinets
		/// </summary>
		public HHNetwork Network { get; private set; }

		/// <summary>
		/// Copied over from HH related project. Determines whether networks are in the queue.
		/// </summary>
		public bool ComputeNetwork
		{
			get
			{
				// In this flag, -1 means true. Any other value, 1 included, means no network.
				return this.ppk.ComputeNet == -1;
			}
		}


		#endregion

		/// <summary>
		/// Engine configuration provided by the container.
		/// </summary>
		public IEngineConfiguration EngineConfiguration { get; private set; }

		/// <summary>
		/// Returns the current engine configuration.
		/// </summary>
		public ICalculationConfiguration CalculationSettings 
		{
			get { return this.EngineConfiguration.CalculationSettings; }
		}
		/// <summary>
		/// ported
		/// </summary>
		public ICalculationTypeConfiguration CalcFlag 
		{
			get { return this.EngineConfiguration.CalculationSettings.Data.CalculationTypeConfiguration; } 
		}


		public CalculationType CurrentCalculationType { get; set; } 

		/// <summary>
		/// ported
		/// Returns and retrieves the DatHead for the currently running job. This facilitates
		/// polymorphic operations and protection against null objects for the caller.
		/// Because numForms is always 1 less than the actual number loaded. i.e. 0 'base' index
		/// </summary>
		public IDataHeader CurrentHeader
		{
			get
			{
				// Slot 0 is never reported as current, so a header that sits only in slot 0 is
				// invisible here.
				if (nForms < 1 || nForms > 10) {
					return null;
				}
				return FormLoaded[nForms ];
			}
		}

		/// <summary>
		/// Although this is ported, it's not implemented.
		/// </summary>
		public bool IsFirstStormEvent
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// portes
		/// </summary>
		public IDataHeader PrintHead { get; set; }

		/// <summary>
		/// ported
		/// </summary>
		public string[] QueFreq;

		/// <summary>
		/// ported
		/// </summary>
		public string[] QueTags;

		/// <summary>
		/// ported
		/// </summary>
		public string[] QueIDnm;

		public CalcTableData CalcTableData { get; private set; }

		public HygTableData HygTableData { get; private set; }

		public int StormMethodType { get; set; }

		public NetworkCalcType NetworkType { get; set; }

		public OutletCalcType Outfall;

		public FieldData fld;

		public bool FatalError;

		public HygTableType[] HYGpointer;

		public CalcTableType[] CALCpointer;

		public ICPRlinkType[] ClosestLinks;
		public ICPRlinkType[] ICPRlinks;
		public ICPRnodeType[] ICPRnodes;

		public void AddReportSection(IDataHeader header)
		{
			if(this.ComputeNetwork)
			{
				// The as-cast followed by a direct call throws NullReferenceException if the
				// returned output is not a ReportBuilderOutput.
				ReportBuilderOutput reportBuilder = GetOutput(OutputSectionType.ReportBuilder, this.Network.ComputeNet.Network) as ReportBuilderOutput;
				reportBuilder.StartSection(header);
			}
		}

		public int HYGfileOnly;

		public StormEventBuilder StormEventBuilder { get; private set; }


		public IHHOutputElement GetOutput(OutputSectionType section, IDataHeader header)
		{
			// At most one output per section and header. A new one is labelled from the header and
			// registered with the writer straight away, so later calls return that same object.
			IHHOutputElement output = this.ActiveResultsWriter.GetOutput(section, header);
			if (output == null) {
				output = OutputFactory.NewOutputFor(section, header);
				output.Label = header.Label;
				StoreResults(output);
			}
			return output;
		}

        public void AddWarningMessage(WarningMessageKeys message, params object[] args)
        {
            this.DataReader.Messages.AddWarningMessage(message, args);
        }

        public void AddInfoMessage(InfoMessageKeys message, params object[] args)
        {
            this.DataReader.Messages.AddInfoMessage(message, args);
        }

		#region "Outlet File"

		public void OpenOutletFile()
		{
			this.OutletFile.Open(WorkingFileMode.Create);
		}

		public IWorkingFileStream GetOutletFile()
		{
			return this.OutletFile;
		}

		public void ReopenOutletFile()
		{
			this.OutletFile.Reopen();
		}

		public void CloseOutletFile()
		{
			this.OutletFile.Close();
		}
		#endregion

		/// <summary>
		/// Returns FormTag using old contractual legay way of doing things. 
		/// This used to get a form tag from an input form.
		/// </summary>
		/// <param name="FormToLoad"></param>
		/// <returns>FormTag</returns>
		public string GetTagForm(string FormToLoad)
		{
			return Current.FastGetResourceStringForKey(FormToLoad);
		}

		/// <summary>
		/// Returns the GetFormTag used by legacy code.
		/// Checks to see if the value returned is actually being retruned to us in tag mode, if so,
		/// pass it through as such.
		/// </summary>
		/// <param name="FormToLoad"></param>
		/// <returns></returns>
		public string GetTag(string FormToLoad)
		{
            string mappedValue = Current.FastGetResourceStringForKey(FormToLoad.TrimX().ToUpperInvariant());
			// A result starting with "#" is read as no mapping found, so the original unnormalised
			// input is returned. FormToLoad must not be null.
			if (mappedValue.StartsWith("#")) {
				return FormToLoad;
			}
			return mappedValue;
		}

		/// <summary>
		/// Appears to only be references in defunct code. Will keeping a stub of this
		/// method in place flush out rogue calling code. If so remove it at a later date.
		/// </summary>
		/// <param name="message"></param>
		public void PrintLineEx(string message)
		{
		}

		public int StatusCheck
		{
			get
			{
				// Fixed interval. ShouldUpdateStatus is true for every fifth value, counting 0, 5,
				// 10…; negative multiples also match.
				return 5;
			}
		}

		public bool ShouldUpdateStatus(int value)
		{ 
			return (value % this.StatusCheck) == 0; 
		}

		private IHHResultsFileWriter m_writer;
		/// <summary>
		/// This is the active writer object to which the calculation steps will add their results. 
		/// This has to be settable also so that multiple outputs can be dynamically generated
		/// to be handled dynamically for compare mode. 
		/// This is a decoupling from the legacy pathway for getting output results. The task
		/// Results have to be written later in order to facilitate the multi-pass scheme
		/// required by time steped calculations. 
		/// </summary>
		/// <remarks>a setter should be added to this object.</remarks>
		private IHHResultsFileWriter ActiveResultsWriter
		{
			get
			{
				// Created on first use with the output file name for index 0, so DataReader must
				// already be set.
				if (this.m_writer == null) {
					this.m_writer = new HHResultsFileWriter(this.DataReader.OutputFilenameFor(0));
				}
				
				return this.m_writer;
			}
		}

		private StringDictionary LocalTextCache
		{
			get
			{
				if (this.m_localTextCache == null) {
					this.m_localTextCache = new StringDictionary(); 
				}
				return this.m_localTextCache;
			}
		}

		#region "Old Field Declareations"

		/// <summary>
		/// Need to look at how this is being used, single threaded appliations and/or services
		/// built around the engine may or may not function correctly. 
		/// ppkSetupType was belted away to pay homage to the distant past, but it may still be part of 
		/// the frogummere. 
		/// </summary>
		public ppkSetupType ppk;

		/// <summary>
		/// ported
		/// </summary>
		/// <summary>Values of DataOK: a calculation that found a problem sets ProblemOk.</summary>
		public enum OkStatus { ProblemOk = -1 }

		private int _DataOK;
		/// <summary>
		/// ported
		/// </summary>
		public bool IsDataOK;
		/// <summary>
		/// ported
		/// </summary>
		public int DataOK
		{
			get
			{
				return this._DataOK;
			}
			set
			{
				this._DataOK = value;
			}
		}

		#endregion
	}
}
