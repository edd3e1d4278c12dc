/*
 * Holds application-wide user preferences and stores them as attributes of one storage element:
 * backup and undo depths, recent-list limits, window and analysis colors, display flags,
 * change-tracking choices and the Bing Maps key. The constructor seeds most settings from their
 * Default members. Read then overwrites each setting from the XML stream, passing that same
 * default as the fallback for a missing attribute, and Write emits the matching attribute names.
 * Four integer settings go through range validators in their setters. Read and Write both end by
 * handing the stream to StoredResponseManager.Current, so its data follows these attributes.
 */
using System;

using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using DrawingColor = Syrofen.Support.Support.DrawingColor;
 
namespace Syrofen.Framework.Application
{
	/// <summary>
	/// Exposes the storage identity through fixed Id, Name, Version and LazyRead values. Protected
	/// virtual Default members let a subclass change starting values and read fallbacks. The public
	/// static Default members are fixed and can also be used by other code without an instance.
	/// </summary>
	public class GlobalUserOptionsBase: IStorageElement, IStorageAtom, INamable, IGlobalUserOptions, IProjectWiseGlobalUserOptions, IEngineGlobalUserOptions
	{
		#region Constants And Fields

		/// <summary>
		/// Compared with == against localized text in DefaultDefaultUnitSystem, so only the exact,
		/// case-sensitive text "SI" selects the SI system.
		/// </summary>
		const string UNITSYSTEM_SI = "SI";
		/// <summary>
		/// The constructor fills each of these fields directly from its Default member. After that,
		/// the backup, undo and recent-list counts change only through setters that call the Valid
		/// methods.
		/// </summary>
		bool m_boolRecentFilesVisible;
		bool m_boolShowStatusPane;
		bool m_boolUpdateServerOnSave;
		bool m_boolWelcomePage;
		bool m_boolCalculationSummary;
		bool m_boolTransientCalculationSummary;
		DrawingColor m_drawingcolorWindowBack;
		DrawingColor m_drawingcolorWindowFore;
		DrawingColor m_drawingcolorReadOnlyBack;
		DrawingColor m_drawingcolorReadOnlyFore;
		int m_intBackupLevels;
		int m_intUndoLevels;
		int m_intRecentFilesMax;
		int m_intRecentDocumentsMax;
		UnitSystem m_unitsystemDefault;
		bool m_boolExternalToolsVisible;

		/// <summary>
		/// Assigns fields rather than properties, so constructor defaults skip the validators in
		/// the setters. Virtual Default members run here before any derived constructor body. An
		/// override must therefore not depend on state that a derived constructor sets.
		/// m_alwaysPromptAssociateCONNECTEDProject, m_boolAllowEdit and m_intDrawingStyle are not
		/// set here and keep their language default or field initializer.
		/// </summary>
		public GlobalUserOptionsBase()
		{
			m_intBackupLevels = DefaultBackupLevels;
			m_unitsystemDefault = DefaultDefaultUnitSystem;
			m_drawingcolorReadOnlyBack = DefaultReadOnlyBack;
			m_drawingcolorReadOnlyFore = DefaultReadOnlyFore;
			m_intRecentFilesMax = DefaultRecentFilesMax;
			m_intRecentDocumentsMax = DefaultRecentDocumentsMax;
			m_boolRecentFilesVisible = DefaultRecentFilesVisible;
			m_boolShowStatusPane = DefaultShowStatusPane;
			m_drawingcolorWindowBack = DefaultWindowBack;
			m_drawingcolorWindowFore = DefaultWindowFore;
			m_boolWelcomePage = DefaultWelcomePage;
			m_boolCalculationSummary = DefaultCalculationSummary;
			m_boolTransientCalculationSummary = DefaultTransientCalculationSummary;
			m_intUndoLevels = DefaultUndoLevels;
			m_boolUpdateServerOnSave = DefaultUpdateServerOnSave;
			m_boolExternalToolsVisible = DefaultExternalToolsVisible;
            // Overwrites the field initializer of _alwaysPromptChangeTrackingOnProjectOpen (true)
            // with DefaultShowChangeTrackingOptionsPrompt, which is also true.
            _alwaysPromptChangeTrackingOnProjectOpen = DefaultShowChangeTrackingOptionsPrompt;
            _defaultChangeTrackingNewProject = DefaultDefaultChangeTrackingNewProject;
            _defaultChangeTrackingOpenProject = DefaultDefaultChangeTrackingOpenProject;
            m_differenceBack = DefaultDifferenceBack;
            _defaultPerformanceStudyShowLegend = DefaultPerformanceStudyShowLgend;
            m_drawingcolorFlushingOpenOperational = DefaultFlushingOpenOperational;
            m_drawingcolorFlushingClosedOperational = DefaultFlushingClosedOperational;
            m_drawingColorFlushingPipeRun = DefaultFlushingPipeRun;
            m_drawingColorSatisfiesFlushingTarget = DefaultSatisfiesFlushingTarget;
            m_drawingColorFailsFlushingTarget = DefaultFailsFlushingTarget;
            m_drawingColorFlushingReportView = DefaultFlushingReportView;
            m_FlushingSymbolSizeMultiplier = DefaultFlushingSymbolSizeMultiplier;
            m_FlushingLineWidthMultiplier = DefaultFlushingLineWidthMultiplier;
            m_drawingColorSparklineMin = DefaultSparklineMin;
            m_drawingColorSparklineMax = DefaultSparklineMax;
            // Replaces the initializer value 1 with DefaultFlushingFacingPageReportLayout, which
            // also returns 1.
            m_flushingFacingPageReportLayout = DefaultFlushingFacingPageReportLayout;
            m_filterFieldsByActiveSolver = DefaultFilterFieldsByActiveSolver;
            m_intParallelFireFlowCalculations = DefaultParallelFireFlowCalculations;
            m_drawingColorCriticalStormStatusUnknownColor = DefaultCriticalStormStatusUnknownColor;
            m_drawingColorCriticalStormStatusOKColor = DefaultCriticalStormStatusOKColor;
            m_drawingColorCriticalStormStatusSurchargedColor = DefaultCriticalStormStatusSurchargedColor;
            m_drawingColorCriticalStormStatusOverflowRiskColor = DefaultCriticalStormStatusOverflowRiskColor;
            m_drawingColorCriticalStormStatusOverflowColor = DefaultCriticalStormStatusOverflowColor;
            m_criticalStormConduitFreeboard = DefaultCriticalStormConduitFreeboard;
            m_drawingColorSnapshotModifiedColor = DefaultSnapshotModifiedColor;
            // The key starts as the static empty default and the built-in key flag starts true.
            // m_boolBingMapSettingsStored is not touched here and stays false until Read runs.
            m_stringBingMapKey = DefaultBingMapKey;
            m_boolUseBentleyBingMapKey = DefaultUseBentleyBingMapKey;
        }

		public bool UpdateServerOnSave
		{
			get
			{
				return m_boolUpdateServerOnSave;
			}
			set
			{
				m_boolUpdateServerOnSave = value;
			}
		}

        /// <summary>
        /// Starts at DefaultParallelFireFlowCalculations, which is -1. The setter stores any int
        /// without a range check, unlike the validated counts.
        /// </summary>
        int m_intParallelFireFlowCalculations;

        public int ParallelFireFlowCalculations
        {
            get{ return m_intParallelFireFlowCalculations; }
            set{ m_intParallelFireFlowCalculations = value; }
        }

        #endregion

        #region Properties (Static)

        /// <summary>
        /// Builds a new validator with bounds 1 and 99 on every access. ValidBackupLevels uses it
        /// whenever BackupLevels is assigned.
        /// </summary>
        public static Syrofen.Framework.Support.NumericRangeValidater BackupLevelsValidater
		{
			get
			{
                return NumericRangeValidater.MinimumMaximum( 1, 99 );
			}
		}

		/// <summary>
		/// Bounds 10 to 1000 for undo depth. The default of 200 from DefaultUndoLevels lies inside
		/// this range.
		/// </summary>
		public static Syrofen.Framework.Support.NumericRangeValidater UndoLevelsValidater
		{
			get
			{
                return NumericRangeValidater.MinimumMaximum( 10, 1000 );
			}
		}

		#endregion
		#region Properties

		/// <summary>
		/// Constant identity used by the storage interfaces. Every instance reports Id 1 and the
		/// same Name, so one element carries all these options.
		/// </summary>
		public int Id
		{
			get
			{
				return 1;
			}
		}

		public bool LazyRead
		{
			get
			{
				return false;
			}
		}

		public string Name
		{
			get
			{
				return "GlobalUserOptions";
			}
		}

		/// <summary>
		/// Fixed at 2. Read does not branch on its version argument itself and only forwards it to
		/// StoredResponseManager.
		/// </summary>
		public int Version
		{
			get
			{
				return 2;
			}
		}

		/// <summary>
		/// The setter stores whatever ValidBackupLevels returns, not necessarily the value passed
		/// in. Read assigns through this setter, so stored values are checked on load too.
		/// </summary>
		public int BackupLevels
		{
			get
			{
				return m_intBackupLevels;
			}
			set
			{
				m_intBackupLevels = ValidBackupLevels( value );
			}
		}

		/// <summary>
		/// The setter is unchecked. Write serializes this value with ToSerializedString, and Read
		/// rebuilds it with UnitSystem.FromSerializedString.
		/// </summary>
		public UnitSystem DefaultUnitSystem
		{
			get
			{
				return m_unitsystemDefault;
			}
			set
			{
				m_unitsystemDefault = value;
			}
		}

		public DrawingColor ReadOnlyBack
		{
			get
			{
				return m_drawingcolorReadOnlyBack;
			}
			set
			{
				m_drawingcolorReadOnlyBack = value;
			}
		}

		public DrawingColor ReadOnlyFore
		{
			get
			{
				return m_drawingcolorReadOnlyFore;
			}
			set
			{
				m_drawingcolorReadOnlyFore = value;
			}
		}

        DrawingColor m_drawingcolorFlushingOpenOperational;

        public DrawingColor FlushingOpenOperationalColor
        {
            get
            {
                return m_drawingcolorFlushingOpenOperational;
            }
            set
            {
                m_drawingcolorFlushingOpenOperational = value;
            }
        }

        DrawingColor m_drawingcolorFlushingClosedOperational;

        /// <summary>
        /// Persisted under the attribute name "FlushingOperational", not a name derived from the
        /// property. Read and Write must keep that name identical, or saved values fall back to the
        /// default.
        /// </summary>
        public DrawingColor FlushingClosedOperationalColor
        {
            get
            {
                return m_drawingcolorFlushingClosedOperational;
            }
            set
            {
                m_drawingcolorFlushingClosedOperational = value;
            }
        }

        DrawingColor m_drawingColorFlushingPipeRun;

        /// <summary> Color of flushing pipe run path </summary>
        public DrawingColor FlushingPipeRunColor
        {
            get { return m_drawingColorFlushingPipeRun; }
            set { m_drawingColorFlushingPipeRun = value; }
        }

		DrawingColor m_drawingColorSatisfiesFlushingTarget;

		/// <summary> Color of hydrant that satisfies flushing target</summary>
		public DrawingColor SatisfiesFlushingTargetColor
		{
			get { return m_drawingColorSatisfiesFlushingTarget; }
			set { m_drawingColorSatisfiesFlushingTarget = value; }
		}

		DrawingColor m_drawingColorFailsFlushingTarget;

		/// <summary> Color of hydrant that fails flushing target</summary>
		public DrawingColor FailsFlushingTargetColor
		{
			get { return m_drawingColorFailsFlushingTarget; }
			set { m_drawingColorFailsFlushingTarget = value; }
		}

		DrawingColor m_drawingColorFlushingReportView;

		/// <summary> Color of Elements that are not selected in Flushing/Report View</summary>
		public DrawingColor FlushingReportViewColor
		{
			get { return m_drawingColorFlushingReportView; }
			set { m_drawingColorFlushingReportView = value; }
		}

		double m_FlushingSymbolSizeMultiplier;

        /// <summary>
        /// No range check is applied. The default is 1.0, and Read falls back to the same value
        /// when the attribute is absent.
        /// </summary>
        public double FlushingSymbolSizeMultiplier
        {
            get
            {
                return m_FlushingSymbolSizeMultiplier;
            }
            set
            {
                m_FlushingSymbolSizeMultiplier = value;
            }
        }

		double m_FlushingLineWidthMultiplier;

        /// <summary>
        /// Defaults to 5.0 through DefaultFlushingLineWidthMultiplier. Like the symbol multiplier,
        /// any double is accepted.
        /// </summary>
        public double FlushingLineWidthMultiplier
		{
			get
			{
				return m_FlushingLineWidthMultiplier;
			}
			set
			{
				m_FlushingLineWidthMultiplier = value;
			}
		}

		#region Critical Storm Analysis Colors
		/// <summary>
		/// Each critical storm color is stored under an attribute named exactly like its property.
		/// Missing attributes fall back to the matching static default.
		/// </summary>
		DrawingColor m_drawingColorCriticalStormStatusUnknownColor;
		public DrawingColor CriticalStormStatusUnknownColor
		{
			get { return m_drawingColorCriticalStormStatusUnknownColor; }
			set { m_drawingColorCriticalStormStatusUnknownColor = value; }
		}

		DrawingColor m_drawingColorCriticalStormStatusOKColor;
		public DrawingColor CriticalStormStatusOKColor
		{
			get { return m_drawingColorCriticalStormStatusOKColor; }
			set { m_drawingColorCriticalStormStatusOKColor = value; }
		}

		DrawingColor m_drawingColorCriticalStormStatusSurchargedColor;
		public DrawingColor CriticalStormStatusSurchargedColor
		{
			get { return m_drawingColorCriticalStormStatusSurchargedColor; }
			set { m_drawingColorCriticalStormStatusSurchargedColor = value; }
		}

		DrawingColor m_drawingColorCriticalStormStatusOverflowRiskColor;
		public DrawingColor CriticalStormStatusOverflowRiskColor
		{
			get { return m_drawingColorCriticalStormStatusOverflowRiskColor; }
			set { m_drawingColorCriticalStormStatusOverflowRiskColor = value; }
		}

		DrawingColor m_drawingColorCriticalStormStatusOverflowColor;
		public DrawingColor CriticalStormStatusOverflowColor
		{
			get { return m_drawingColorCriticalStormStatusOverflowColor; }
			set { m_drawingColorCriticalStormStatusOverflowColor = value; }
		}

		double m_criticalStormConduitFreeboard;
		/// <summary>
		/// Unchecked double. Its default and read fallback both come from
		/// DefaultCriticalStormConduitFreeboard.
		/// </summary>
		public double CriticalStormConduitFreeboard
		{
			get { return m_criticalStormConduitFreeboard; }
			set { m_criticalStormConduitFreeboard = value; }
		}
		#endregion
		
		DrawingColor m_drawingColorSnapshotModifiedColor;
		
		/// <summary>
		/// In SWD the modified snapshot nodeis colored. This sets the color
		/// </summary>
		public DrawingColor SnapshotModifiedColor
		{
			get { return m_drawingColorSnapshotModifiedColor; }
			set { m_drawingColorSnapshotModifiedColor = value; }
		}

    /// <summary>
    /// Stored as "SparklineMin", and its partner as "SparklineMax", without the Color suffix.
    /// </summary>
    DrawingColor m_drawingColorSparklineMin;
		/// <summary> The low color of sparkline </summary>
		public DrawingColor SparklineMinColor
		{
			get { return m_drawingColorSparklineMin; }
			set { m_drawingColorSparklineMin = value; }
		}

		
		DrawingColor m_drawingColorSparklineMax;
		/// <summary> The high color of sparkline </summary>
		public DrawingColor SparklineMaxColor
		{
			get { return m_drawingColorSparklineMax; }
			set { m_drawingColorSparklineMax = value; }
		}

		

		/// <summary>
		/// Persisted under the attribute name "FlushingReportLayout". The initializer value is
		/// replaced by the constructor with the same value.
		/// </summary>
		int m_flushingFacingPageReportLayout = 1;
		/// <summary>
		/// Layout of the flushing facing page report.
		/// </summary>
		public int FlushingFacingPageReportLayout
		{
			get
			{
				return m_flushingFacingPageReportLayout;
			}

			set
			{
				m_flushingFacingPageReportLayout = value;
			}
		}

		bool m_filterFieldsByActiveSolver;

		/// <summary> Should the fields in the property engine be filter by the selected solver? </summary>
		/// <value>if true fields in the property engine will be filter</value>
		public bool FilterFieldsByActiveSolver
		{
			get { return m_filterFieldsByActiveSolver; }
			set { m_filterFieldsByActiveSolver = value; }
		}

        /// <summary>
        /// Not read or written by Read and Write, so every new instance starts editable, whatever
        /// was set before.
        /// </summary>
        bool m_boolAllowEdit = true;

        public bool AllowEdit
        {
            get
            {
                return m_boolAllowEdit;
            }
            set
            {
                // Comparing first means the event fires only on a real change. For example,
                // assigning true while the value is already true raises nothing.
                if( value != m_boolAllowEdit )
                {
                    m_boolAllowEdit = value;
                    OnAllowEditChanged();
                }
            }
        }

        /// <summary>
        /// Raised by OnAllowEditChanged with this instance as sender and EventArgs.Empty.
        /// </summary>
        public event EventHandler AllowEditChanged;

        /// <summary>
        /// Starts at 1. It is not part of Read or Write, so the value lasts only for the life of
        /// the instance.
        /// </summary>
        int m_intDrawingStyle = 1;

        public int DrawingStyle
        {
            get { return m_intDrawingStyle; }
            set { m_intDrawingStyle = value; }
        }

		#region Recent Files Items

		/// <summary>
		/// Gets/Sets the recent files max setting.
		/// </summary>
		public int RecentFilesMax
		{
			get
			{
				return m_intRecentFilesMax;
			}
			set
			{
				// Checked by the validator that RecentFilesListManager exposes, with the current
				// maximum passed along.
				m_intRecentFilesMax = ValidRecentFilesMax( value );
			}
		}

		/// <summary>
		/// Gets/Sets whether recent files are displayed.
		/// </summary>
		public bool RecentFilesVisible
		{
			get
			{
				return m_boolRecentFilesVisible;
			}
			set
			{
				m_boolRecentFilesVisible = value;
			}
		}
		#endregion

		public int RecentDocumentsMax
		{
			get
			{
				return m_intRecentDocumentsMax;
			}
			set
			{
				// Uses RecentDocumentsListManager's validator, which is also named
				// RecentFilesMaxValidater, with the current document maximum passed along.
				m_intRecentDocumentsMax = ValidRecentDocumentsMax( value );
			}
		}

		public bool ExternalToolsVisible
		{
			get
			{
				return m_boolExternalToolsVisible;
			}
			set
			{
				m_boolExternalToolsVisible = value;
			}
		}

		public bool ShowStatusPane
		{
			get
			{
				return m_boolShowStatusPane;
			}
			set
			{
				m_boolShowStatusPane = value;
			}
		}

		public int UndoLevels
		{
			get
			{
				return m_intUndoLevels;
			}
			set
			{
				// Routed through ValidUndoLevels, so the stored depth is whatever the 10 to 1000
				// validator returns.
				m_intUndoLevels = ValidUndoLevels( value );
			}
		}

		public DrawingColor WindowBack
		{
			get
			{
				return m_drawingcolorWindowBack;
			}
			set
			{
				m_drawingcolorWindowBack = value;
			}
		}

		public DrawingColor WindowFore
		{
			get
			{
				return m_drawingcolorWindowFore;
			}
			set
			{
				m_drawingcolorWindowFore = value;
			}
		}

		public bool WelcomePage
		{
			get
			{
				return m_boolWelcomePage;
			}
			set
			{
				m_boolWelcomePage = value;
			}
		}

		public bool CalculationSummary
		{
			get
			{
				return m_boolCalculationSummary;
			}
			set
			{
				m_boolCalculationSummary = value;
			}
		}

		public bool TransientCalculationSummary
		{
			get
			{
				return m_boolTransientCalculationSummary;
			}
			set
			{
				m_boolTransientCalculationSummary = value;
			}
		}

		DrawingColor m_differenceBack;

		/// <summary> Back color for difference scenario. </summary>
		public DrawingColor DifferenceBack
		{
			get { return m_differenceBack; }
			set { m_differenceBack = value; }
		}

        /// <summary>
        /// Not assigned in the constructor, so it holds the C# default of false until Read runs.
        /// That matches DefaultAlwaysPromptAssociateCONNECTEDProject, which is also false.
        /// </summary>
        bool m_alwaysPromptAssociateCONNECTEDProject;

        public bool AlwaysPromptAssociateCONNECTEDProject
        {
            get
            {
                return m_alwaysPromptAssociateCONNECTEDProject;
            }
            set
            {
                m_alwaysPromptAssociateCONNECTEDProject = value;
            }
        }
        
        #region Bing Map Key

        /// <summary>
        /// m_stringBingMapKey keeps the user's key even while the built-in key is selected.
        /// m_boolBingMapSettingsStored is false on a fresh instance and becomes true after any
        /// Read.
        /// </summary>
        string m_stringBingMapKey;
        bool m_boolUseBentleyBingMapKey;
        bool m_boolBingMapSettingsStored = false;

        /// <summary>
        /// The user provided Bing Map Service API key. If the built-in key is selected, its display text is returned instead.
        /// </summary>
        public string BingMapKey
        {
            // When the built-in key is selected, the getter returns a localized display string
            // from TextManager instead of the stored key. For example, with key "abc" and the flag
            // true, callers see the display text; with the flag false they get "abc". Read and
            // Write use the field, so the display text never enters storage.
            get
            {
                if (UseBentleyBingMapKey)
                    return TextManager.Current["BingMaps_BentleyBingMapKeyDisplay"];

                return m_stringBingMapKey;
            }
            set
            {
                // Stores the key whatever the flag is. A key entered while the built-in key is
                // selected is kept and shows once UseBentleyBingMapKey becomes false.
                m_stringBingMapKey = value;
            }
        }

        /// <summary>
        /// If true road network will use the built-in Bing Map API key.
        /// </summary>
        public bool UseBentleyBingMapKey
        {
            get
            {
                return m_boolUseBentleyBingMapKey;
            }
            set
            {
                m_boolUseBentleyBingMapKey = value;
            }
        }

        #endregion

		#region SWF application option for change tracking
		/// <summary>
		/// The initializer value is overwritten by the constructor from
		/// DefaultShowChangeTrackingOptionsPrompt.
		/// </summary>
		bool _alwaysPromptChangeTrackingOnProjectOpen = true;
		/// <summary>
		/// Whether to always prompt for change tracking option when opening a project
		/// </summary>
		public bool ShowChangeTrackingOptionsPrompt
		{
			get { return _alwaysPromptChangeTrackingOnProjectOpen; }
			set { _alwaysPromptChangeTrackingOnProjectOpen = value; }
		}

		/// <summary>
		/// Plain int with no range check. It starts at 2 from
		/// DefaultDefaultChangeTrackingNewProject, and the open-project option works the same way.
		/// </summary>
		int _defaultChangeTrackingNewProject;
		/// <summary>
		/// Default change tracking option when creating new project
		/// </summary>
		public int DefaultChangeTrackingNewProject
		{
			get { return _defaultChangeTrackingNewProject; }
			set { _defaultChangeTrackingNewProject = value; }
		}

		int _defaultChangeTrackingOpenProject;
		/// <summary>
		/// Default change tracking option when opening project
		/// </summary>
		public int DefaultChangeTrackingOpenProject
		{
			get { return _defaultChangeTrackingOpenProject; }
			set { _defaultChangeTrackingOpenProject = value; }
		}
		#endregion

		#region SWF application option for CBWD performance study show legend
		/// <summary>
		/// The field name says default, but this is the live setting behind
		/// PerformanceStudyShowLegend. It starts from DefaultPerformanceStudyShowLgend (false).
		/// </summary>
		bool _defaultPerformanceStudyShowLegend;
		/// <summary>
		/// default value for CBWD performance study show legend
		/// </summary>
		public bool PerformanceStudyShowLegend
		{
			get { return _defaultPerformanceStudyShowLegend; }
			set { _defaultPerformanceStudyShowLegend = value; }
		}
		#endregion

        #endregion

        #region Methods

        /// <summary>
        /// Empty body, so nothing runs after Read completes.
        /// </summary>
        public void PostRead()
        {
        }

        /// <summary>
        /// Each attribute is read with its Default member as fallback, so an older or partial
        /// element still yields a full set of options. Values go through property setters, so the
        /// four validated counts are range-checked on load.
        /// </summary>
        public virtual void Read( IStorageReadStream astream, int aiVersion )
		{
            // The explicit cast throws InvalidCastException for any stream that is not an XML read
            // stream, while Write accepts any IStorageWriteStream.
            IStorageXmlReadStream xmlStream = (IStorageXmlReadStream)astream;

			// The validator receives the current field as its second argument. During a first Read
			// that field is the constructor default.
			BackupLevels = xmlStream.ReadIntAttribute( "BackupLevels", DefaultBackupLevels );
			// The fallback is the default system's Name, which FromSerializedString turns back
			// into a UnitSystem when the attribute is missing.
			DefaultUnitSystem = UnitSystem.FromSerializedString( xmlStream.ReadStringAttribute( "DefaultUnitSystem", DefaultDefaultUnitSystem.Name ) );
			ReadOnlyBack = xmlStream.ReadDrawingColorAttribute( "ReadOnlyBack", DefaultReadOnlyBack );
			ReadOnlyFore = xmlStream.ReadDrawingColorAttribute( "ReadOnlyFore", DefaultReadOnlyFore );
			RecentFilesMax = xmlStream.ReadIntAttribute( "RecentFilesMax", DefaultRecentFilesMax );
			RecentDocumentsMax = xmlStream.ReadIntAttribute( "RecentDocumentsMax", DefaultRecentDocumentsMax );
			RecentFilesVisible = xmlStream.ReadBooleanAttribute( "RecentFilesVisible", DefaultRecentFilesVisible );
			ShowStatusPane = xmlStream.ReadBooleanAttribute( "ShowStatusPane", DefaultShowStatusPane );
			UndoLevels = xmlStream.ReadIntAttribute( "UndoLevels", DefaultUndoLevels );
			WindowBack = xmlStream.ReadDrawingColorAttribute( "WindowBack", DefaultWindowBack);
			WindowFore = xmlStream.ReadDrawingColorAttribute( "WindowFore", DefaultWindowFore );
			WelcomePage = xmlStream.ReadBooleanAttribute( "WelcomePage", DefaultWelcomePage );
			CalculationSummary = xmlStream.ReadBooleanAttribute( "CalculationSummary", DefaultCalculationSummary );
			TransientCalculationSummary = xmlStream.ReadBooleanAttribute( "TransientCalculationSummary", DefaultTransientCalculationSummary );
			UpdateServerOnSave = xmlStream.ReadBooleanAttribute( "UpdateServerOnSave", DefaultUpdateServerOnSave );
			ExternalToolsVisible = xmlStream.ReadBooleanAttribute( "ExternalToolsVisible", DefaultExternalToolsVisible );
			DifferenceBack = xmlStream.ReadDrawingColorAttribute( "DifferenceBack", DefaultDifferenceBack );
			FlushingOpenOperationalColor = xmlStream.ReadDrawingColorAttribute( "FlushingOpenOperational", DefaultFlushingOpenOperational );
			// Reads the closed-operational color from "FlushingOperational", matching the name
			// Write uses.
			FlushingClosedOperationalColor = xmlStream.ReadDrawingColorAttribute( "FlushingOperational", DefaultFlushingClosedOperational );
			FlushingPipeRunColor = xmlStream.ReadDrawingColorAttribute( "FlushingPipeRun", DefaultFlushingPipeRun );
			SatisfiesFlushingTargetColor = xmlStream.ReadDrawingColorAttribute( "SatisfiesFlushingTarget", DefaultSatisfiesFlushingTarget );
			FailsFlushingTargetColor = xmlStream.ReadDrawingColorAttribute( "FailsFlushingTarget", DefaultFailsFlushingTarget );
			FlushingReportViewColor = xmlStream.ReadDrawingColorAttribute( "FlushingReportView", DefaultFlushingReportView );
			FlushingSymbolSizeMultiplier = xmlStream.ReadDoubleAttribute( "FlushingSymbolSizeMultiplier", DefaultFlushingSymbolSizeMultiplier );
			FlushingLineWidthMultiplier = xmlStream.ReadDoubleAttribute( "FlushingLineWidthMultiplier", DefaultFlushingLineWidthMultiplier );
			FilterFieldsByActiveSolver = xmlStream.ReadBooleanAttribute( "FilterFieldsByActiveSolver", DefaultFilterFieldsByActiveSolver );
			SparklineMaxColor = xmlStream.ReadDrawingColorAttribute( "SparklineMax", DefaultSparklineMax );
			SparklineMinColor = xmlStream.ReadDrawingColorAttribute( "SparklineMin", DefaultSparklineMin );
			// The attribute name "FlushingReportLayout" differs from the property name and must
			// stay in step with Write.
			FlushingFacingPageReportLayout = xmlStream.ReadIntAttribute( "FlushingReportLayout", DefaultFlushingFacingPageReportLayout );
			ParallelFireFlowCalculations = xmlStream.ReadIntAttribute( "ParallelFireFlowCalculations", DefaultParallelFireFlowCalculations );
            AlwaysPromptAssociateCONNECTEDProject = xmlStream.ReadBooleanAttribute( "AlwaysPromptAssociateCONNECTEDProject", DefaultAlwaysPromptAssociateCONNECTEDProject );
			CriticalStormStatusUnknownColor = xmlStream.ReadDrawingColorAttribute("CriticalStormStatusUnknownColor", DefaultCriticalStormStatusUnknownColor);
			CriticalStormStatusOKColor = xmlStream.ReadDrawingColorAttribute("CriticalStormStatusOKColor", DefaultCriticalStormStatusOKColor);
			CriticalStormStatusSurchargedColor = xmlStream.ReadDrawingColorAttribute("CriticalStormStatusSurchargedColor", DefaultCriticalStormStatusSurchargedColor);
			CriticalStormStatusOverflowRiskColor = xmlStream.ReadDrawingColorAttribute("CriticalStormStatusOverflowRiskColor", DefaultCriticalStormStatusOverflowRiskColor);
			CriticalStormStatusOverflowColor = xmlStream.ReadDrawingColorAttribute("CriticalStormStatusOverflowColor", DefaultCriticalStormStatusOverflowColor);
			CriticalStormConduitFreeboard = xmlStream.ReadDoubleAttribute("CriticalStormConduitFreeboard", DefaultCriticalStormConduitFreeboard);
			SnapshotModifiedColor = xmlStream.ReadDrawingColorAttribute("SnapshotModifiedColor", DefaultSnapshotModifiedColor);
            // Assigned to the field rather than the property, so the stored key is read as-is and
            // the display-text substitution in the getter plays no part.
            m_stringBingMapKey = xmlStream.ReadStringAttribute( "BingMapKey", DefaultBingMapKey);
            // The fallback here is the literal true, the same value DefaultUseBentleyBingMapKey
            // returns.
            UseBentleyBingMapKey = xmlStream.ReadBooleanAttribute( "UseBentleyBingMapKey", true );
            // Next, a stream written before BingMapSettingsStored existed, holding key "abc",
            // reads the flag as true and the stored marker as false. The non-empty key then
            // switches to the custom key. Setting the marker to true afterwards means a later
            // Write records it, so the next Read keeps the user's flag unchanged.
            m_boolBingMapSettingsStored = xmlStream.ReadBooleanAttribute( "BingMapSettingsStored", false );

            // If the settings were not stored before and a custom key is entered, use the custom key by default.
            if( m_boolBingMapSettingsStored == false && !string.IsNullOrEmpty( m_stringBingMapKey ) )
                UseBentleyBingMapKey = false;

            // Settings exist regardless of whether a key is saved or not.
            m_boolBingMapSettingsStored = true;

			#region Change Tracking
			// Change-tracking options are read after the Bing settings, each with its static
			// default as fallback.
			ShowChangeTrackingOptionsPrompt = xmlStream.ReadBooleanAttribute(
				"ShowChangeTrackingOptionsPrompt", DefaultShowChangeTrackingOptionsPrompt);

			DefaultChangeTrackingNewProject = xmlStream.ReadIntAttribute(
				"DefaultChangeTrackingNewProject", DefaultDefaultChangeTrackingNewProject);

			DefaultChangeTrackingOpenProject = xmlStream.ReadIntAttribute(
				"DefaultChangeTrackingOpenProject", DefaultDefaultChangeTrackingOpenProject);
			#endregion

			#region Performance Study
			// The fallback comes from the static DefaultPerformanceStudyShowLgend, so a subclass
			// cannot change it.
			PerformanceStudyShowLegend = xmlStream.ReadBooleanAttribute(
				"PerformanceStudyShowLegend", DefaultPerformanceStudyShowLgend);
			#endregion

			// Runs last with the same stream and the caller's version, mirroring the last step of
			// Write.
			StoredResponseManager.Current.Read(astream, aiVersion);
		}

        /// <summary>
        /// Writes the same attribute names that Read looks for, mostly in the same order, taking
        /// values through the getters. The exception is the Bing key, which comes from its field.
        /// </summary>
        public virtual void Write( IStorageWriteStream astream )
		{
			astream.WriteAttribute( "BackupLevels", BackupLevels );
			// ToSerializedString pairs with UnitSystem.FromSerializedString in Read.
			astream.WriteAttribute( "DefaultUnitSystem", DefaultUnitSystem.ToSerializedString() );
			astream.WriteAttribute( "ReadOnlyBack", ReadOnlyBack );
			astream.WriteAttribute( "ReadOnlyFore", ReadOnlyFore );
			astream.WriteAttribute( "RecentFilesMax", RecentFilesMax );
			astream.WriteAttribute( "RecentDocumentsMax", RecentDocumentsMax );
			astream.WriteAttribute( "RecentFilesVisible", RecentFilesVisible );
			astream.WriteAttribute( "ShowStatusPane", ShowStatusPane );
			astream.WriteAttribute( "UndoLevels", UndoLevels );
			astream.WriteAttribute( "WindowBack", WindowBack );
			astream.WriteAttribute( "WindowFore", WindowFore );
			astream.WriteAttribute( "WelcomePage", WelcomePage );
			astream.WriteAttribute( "CalculationSummary", CalculationSummary );
			astream.WriteAttribute( "TransientCalculationSummary", TransientCalculationSummary );
			astream.WriteAttribute( "UpdateServerOnSave", UpdateServerOnSave );
			astream.WriteAttribute( "ExternalToolsVisible", ExternalToolsVisible );
			astream.WriteAttribute( "DifferenceBack", DifferenceBack );
			astream.WriteAttribute( "FlushingOpenOperational", FlushingOpenOperationalColor);
			astream.WriteAttribute( "FlushingOperational", FlushingClosedOperationalColor );
			astream.WriteAttribute( "FlushingPipeRun", FlushingPipeRunColor );
			astream.WriteAttribute( "SatisfiesFlushingTarget", SatisfiesFlushingTargetColor );
			astream.WriteAttribute( "FailsFlushingTarget", FailsFlushingTargetColor );
			astream.WriteAttribute( "FlushingReportView", FlushingReportViewColor );
			astream.WriteAttribute( "FlushingSymbolSizeMultiplier", FlushingSymbolSizeMultiplier );
			astream.WriteAttribute( "FlushingLineWidthMultiplier", FlushingLineWidthMultiplier );
			astream.WriteAttribute( "FilterFieldsByActiveSolver", FilterFieldsByActiveSolver );
			astream.WriteAttribute( "SparklineMax", SparklineMaxColor );
			astream.WriteAttribute( "SparklineMin", SparklineMinColor );
			astream.WriteAttribute( "FlushingReportLayout", FlushingFacingPageReportLayout );
			astream.WriteAttribute( "ParallelFireFlowCalculations", ParallelFireFlowCalculations );
            astream.WriteAttribute( "AlwaysPromptAssociateCONNECTEDProject", AlwaysPromptAssociateCONNECTEDProject );
			astream.WriteAttribute( "CriticalStormStatusUnknownColor", CriticalStormStatusUnknownColor );
			astream.WriteAttribute( "CriticalStormStatusOKColor", CriticalStormStatusOKColor );
			astream.WriteAttribute( "CriticalStormStatusSurchargedColor", CriticalStormStatusSurchargedColor );
			astream.WriteAttribute( "CriticalStormStatusOverflowRiskColor", CriticalStormStatusOverflowRiskColor );
			astream.WriteAttribute( "CriticalStormStatusOverflowColor", CriticalStormStatusOverflowColor );
			astream.WriteAttribute( "CriticalStormConduitFreeboard", CriticalStormConduitFreeboard );
			astream.WriteAttribute( "SnapshotModifiedColor", SnapshotModifiedColor );
            // Uses the field, not BingMapKey, so the localized display text returned while the
            // built-in key is selected is never saved as the key.
            astream.WriteAttribute( "BingMapKey", m_stringBingMapKey );
            astream.WriteAttribute( "UseBentleyBingMapKey", UseBentleyBingMapKey );
            // An instance that was never read writes false here, so reading that output later runs
            // the key migration check in Read again.
            astream.WriteAttribute( "BingMapSettingsStored", m_boolBingMapSettingsStored );

			#region Change Tracking
			astream.WriteAttribute("ShowChangeTrackingOptionsPrompt", ShowChangeTrackingOptionsPrompt);
			astream.WriteAttribute("DefaultChangeTrackingNewProject", DefaultChangeTrackingNewProject);
			astream.WriteAttribute("DefaultChangeTrackingOpenProject", DefaultChangeTrackingOpenProject);
			#endregion
			#region Performance Study
			astream.WriteAttribute("PerformanceStudyShowLegend", PerformanceStudyShowLegend);
			#endregion

			// Must stay the final step so that StoredResponseManager sees the stream in the same
			// position its Read counterpart expects.
			StoredResponseManager.Current.Write(astream);
		}
        #endregion

        #region Properties (protected static)

        /// <summary>
        /// Virtual so a subclass can change the starting backup depth. Whatever it returns is used
        /// by the constructor without validation and as the Read fallback, which does go through
        /// BackupLevelsValidater.
        /// </summary>
        protected virtual int DefaultBackupLevels
		{
			get
			{
				return 1;
			}
		}

        /// <summary>
        /// A public static readonly instance returned by DefaultReadOnlyBack. Unlike the window
        /// defaults, it is not rebuilt on each get.
        /// </summary>
        public static readonly DrawingColor _DefaultReadOnlyBack = new DrawingColor( 255, 255, 192, 255 );

        protected virtual DrawingColor DefaultReadOnlyBack
        {
            get
            {
                return _DefaultReadOnlyBack;
            }
        }

        public static readonly DrawingColor _DefaultReadOnlyFore = new DrawingColor( 0, 0, 0, 255 );

        protected virtual DrawingColor DefaultReadOnlyFore
        {
            get
            {
                return _DefaultReadOnlyFore;
            }
        }

        /// <summary>
        /// Takes the count RecentFilesListManager declares, so the options and the list manager
        /// start from the same limit.
        /// </summary>
        protected virtual int DefaultRecentFilesMax
		{
			get
			{
				return RecentFilesListManager.DEFAULT_FILE_LIST_COUNT;
			}
		}

		protected virtual int DefaultRecentDocumentsMax
		{
			get
			{
				return RecentDocumentsListManager.DEFAULT_FILE_LIST_COUNT;
			}
		}

        protected virtual bool DefaultRecentFilesVisible
		{
			get
			{
				return true;
			}
		}

		/// <summary> By default the external tools pane will be visible </summary>
		protected virtual bool DefaultExternalToolsVisible
		{
			get
			{
				return true;
			}
		}

        protected virtual bool DefaultShowStatusPane
		{
			get
			{
				return true;
			}
		}

        protected virtual int DefaultUndoLevels
		{
			get
			{
				return 200;
			}
		}

		protected virtual bool DefaultUpdateServerOnSave
		{
			get
			{
				return false;
			}
        }

		/// <summary>
		/// The shown code attaches no special meaning to -1 and only stores it as the starting
		/// value.
		/// </summary>
		protected virtual int DefaultParallelFireFlowCalculations
		{
			get
			{
				return -1;
			}
        }

        /// <summary>
        /// Builds a new DrawingColor on each get. The constructor and the Read fallback each use
        /// their own call.
        /// </summary>
        protected virtual DrawingColor DefaultWindowBack
		{
			get
			{
				return new DrawingColor( 255, 255, 255, 255 );
			}
		}

        protected virtual DrawingColor DefaultWindowFore
		{
			get
			{
				return new DrawingColor( 0, 0, 0, 255 );
			}
		}

        protected virtual DrawingColor DefaultDifferenceBack
		{
			get
			{
				return new DrawingColor( 255, 182, 193, 255 );
			}
		}

        /// <summary> Default color for an open operational flushing element</summary>
        public static DrawingColor DefaultFlushingOpenOperational
        {
            // Static and non-virtual, so subclasses cannot change the flushing color defaults used
            // by the constructor and Read.
            get
            {
                return new DrawingColor(38, 142, 59, 255);
            }
        }

        /// <summary> Default color for a closed operational flushing element</summary>
        public static DrawingColor DefaultFlushingClosedOperational
        {
            get
            {
                return new DrawingColor(155, 0, 0, 255);
            }
        }

        /// <summary> Flushing pipeRun color default value</summary>
        public static DrawingColor DefaultFlushingPipeRun
        {
            get { return new DrawingColor(255, 128, 0, 255); }
        }

		/// <summary> Flushing to target satisfied default color</summary>
		public static DrawingColor DefaultSatisfiesFlushingTarget
		{
			get { return new DrawingColor(110, 225, 83, 255); }
		}

		/// <summary> Flushing to target failed default color</summary>
		public static DrawingColor DefaultFailsFlushingTarget
		{
			get { return new DrawingColor(232, 30, 47, 255); }
		}

		/// <summary> Flushing Report View default color</summary>
		public static DrawingColor DefaultFlushingReportView
		{
			get { return new DrawingColor(128, 128, 128, 255); }
		}

		/// <summary>
		/// The critical storm status defaults serve both as constructor values and as Read
		/// fallbacks for their attributes.
		/// </summary>
		public static DrawingColor DefaultCriticalStormStatusUnknownColor
		{
			get { return new DrawingColor(245, 245, 245, 255); }
		}

		public static DrawingColor DefaultCriticalStormStatusOKColor
		{
			get { return new DrawingColor(0, 128, 0, 255); }
		}

		public static DrawingColor DefaultCriticalStormStatusSurchargedColor
		{
			get { return new DrawingColor(0, 0, 255, 255); }
		}

		public static DrawingColor DefaultCriticalStormStatusOverflowRiskColor
		{
			get { return new DrawingColor(255, 255, 0, 255); }
		}

		public static DrawingColor DefaultCriticalStormStatusOverflowColor
		{
			get { return new DrawingColor(255, 0, 0, 255); }
		}

		public static double DefaultCriticalStormConduitFreeboard
		{
			get { return 0.492126; }
		}

		public static DrawingColor DefaultSnapshotModifiedColor
		{
			get { return new DrawingColor(255, 182, 193, 255); }
		}

        public static string DefaultBingMapKey
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Used by the constructor. Read falls back to the literal true, which is the same value.
        /// </summary>
        public static bool DefaultUseBentleyBingMapKey
        {
            get { return true; }
        }

		#region Change Tracking defaults
		public static bool DefaultShowChangeTrackingOptionsPrompt
		{
			get { return true; }
		}

		/// <summary>
		/// Both change-tracking defaults return 2. The code gives the number no further meaning.
		/// </summary>
		public static int DefaultDefaultChangeTrackingNewProject
		{
			get { return 2; }
		}

		public static int DefaultDefaultChangeTrackingOpenProject
		{
			get { return 2; }
		}
		#endregion

		#region Performance Study defaults
		public static bool DefaultPerformanceStudyShowLgend
		{
			get { return false; }
		}
        #endregion

        #region Flushing Options
        /// <summary>
        /// Default size multiplier for Flushing symbols
        /// </summary>
        public static double DefaultFlushingSymbolSizeMultiplier
        {
            get { return 1.0; }
        }

        /// <summary>
        /// Default flushing flow unit line width
        /// </summary>
        public static double DefaultFlushingLineWidthMultiplier
        {
            // The int literal 5 is converted to the double 5.0 on return.
            get { return 5; }
        }
        #endregion

        /// <summary> Default min color of sparkline </summary>
        public static DrawingColor DefaultSparklineMin
		{
			get { return new DrawingColor(0, 255, 0, 255); }
		}

		/// <summary> Default max color of sparkline </summary>
		public static DrawingColor DefaultSparklineMax
		{
			get { return new DrawingColor(255, 0, 0, 255); }
		}

		/// <summary> Default flushing report facing page layout </summary>
		public static int DefaultFlushingFacingPageReportLayout
		{
			get { return 1; }
		}

		/// <summary>Default filter property fields by active solver</summary>
		public static bool DefaultFilterFieldsByActiveSolver
		{
			get { return true; }
		}

        /// <summary>Default flushing adjustment factor</summary>
        public static double DefaultFlushingAdjustmentFactor
        {
            get { return 300.0; }
        }

        /// <summary> Should the user be asked to determine default calc mode when CONNECTED projects can be created. This defaults to false </summary>
        public static bool DefaultAlwaysPromptAssociateCONNECTEDProject
		{
			get
			{
				return false;
			}
        }

		#endregion

		#region Properties (protected)

		/// <summary>
		/// The welcome page and both calculation summary flags default to true and can be
		/// overridden by a subclass.
		/// </summary>
		protected virtual bool DefaultWelcomePage
		{
			get
			{
				return true;
			}
		}

		protected virtual bool DefaultCalculationSummary
		{
			get
			{
				return true;
			}
		}

		protected virtual bool DefaultTransientCalculationSummary
		{
			get
			{
				return true;
			}
		}

        /// <summary>
        /// Looks up "_DefaultUnitSystem" through TextManager on every access. For example, text
        /// "SI" gives UnitSystem.Si, while "si" or any other text gives UsCustomary. The
        /// constructor and Read may therefore both consult TextManager.
        /// </summary>
        protected virtual UnitSystem DefaultDefaultUnitSystem
        {
            get
            {
                string text;
                text = TextManager.Current["_DefaultUnitSystem"];
                if( text == UNITSYSTEM_SI )
                    return UnitSystem.Si;
                else
                    return UnitSystem.UsCustomary;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Called from the setter before the field is overwritten, so the second argument is the
        /// previous backup level. The validator's result is cast to int before it is stored.
        /// </summary>
        protected virtual int ValidBackupLevels( int ai )
		{
			return (int) BackupLevelsValidater.ValidValue( ai, m_intBackupLevels );
		}

		/// <summary>
		/// Same pattern as ValidBackupLevels, passing the previous recent-files maximum to the
		/// validator that RecentFilesListManager exposes.
		/// </summary>
		protected virtual int ValidRecentFilesMax( int ai )
		{
			return (int) RecentFilesListManager.RecentFilesMaxValidater.ValidValue( ai, m_intRecentFilesMax );
		}

		/// <summary>
		/// Passes the previous recent-documents maximum to RecentDocumentsListManager's validator.
		/// </summary>
		protected virtual int ValidRecentDocumentsMax( int value )
		{
			return (int) RecentDocumentsListManager.RecentFilesMaxValidater.ValidValue( value, m_intRecentDocumentsMax );
		}

		/// <summary>
		/// Pairs UndoLevelsValidater (10 to 1000) with the previous undo depth and casts the result
		/// to int.
		/// </summary>
		protected virtual int ValidUndoLevels( int ai )
		{
			return (int) UndoLevelsValidater.ValidValue( ai, m_intUndoLevels );
		}

		#region Private Methods
		/// <summary>
		/// Called only from the AllowEdit setter after the field has changed. The null check skips
		/// raising the event when no handler is attached.
		/// </summary>
		void OnAllowEditChanged()
		{
			if ( AllowEditChanged != null )
			{
				AllowEditChanged( this, EventArgs.Empty );
			}
		}
		#endregion Private Methods
		#endregion Methods
	}
}
