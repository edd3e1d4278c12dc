/*
 * Presents the global, domain and graphical option interfaces on one object without holding any
 * options itself. Every property fetches UserOptions from the stored model on each access and
 * forwards the get or set to it, so a UserOptions object replaced on the model is used from the
 * next call on. Domain and graphical members cast that object to the narrower interface, so they
 * throw InvalidCastException when the current options object does not implement it, while the
 * IGlobalUserOptions members still work.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Application
{
	public class LazyGlobalUserOptions : 
		IGlobalUserOptions,
		IDomainGlobalUserOptions,
		IGraphicalGlobalUserOptions
	{
		/// <summary>
		/// Only stores the model; nothing is read until a property is used, so a null model shows
		/// up as a NullReferenceException at that first use rather than here.
		/// </summary>
		public LazyGlobalUserOptions( IProjectApplicationModel amodel )
		{
			m_iprojectapplicationmodel = amodel;
		}

		/// <summary>
		/// The IGlobalUserOptions members start here; any range checking happens in the
		/// forwarded-to object, not in this class.
		/// </summary>
		public int BackupLevels
		{
			get
			{
				return Options.BackupLevels;
			}
			set
			{
				Options.BackupLevels = value;
			}
		}

		public UnitSystem DefaultUnitSystem
		{
			get
			{
				return Options.DefaultUnitSystem;
			}
			set
			{
				Options.DefaultUnitSystem = value;
			}
		}

		public DrawingColor ReadOnlyBack
		{
			get
			{
				return Options.ReadOnlyBack;
			}
			set
			{
				Options.ReadOnlyBack = value;
			}
		}

		public DrawingColor ReadOnlyFore
		{
			get
			{
				return Options.ReadOnlyFore;
			}
			set
			{
				Options.ReadOnlyFore = value;
			}
		}

		public DrawingColor FlushingOpenOperationalColor
		{
			get
			{
				return Options.FlushingOpenOperationalColor;
			}
			set
			{
				Options.FlushingOpenOperationalColor = value;
			}
		}

		public DrawingColor FlushingClosedOperationalColor
		{
			get
			{
				return Options.FlushingClosedOperationalColor;
			}
			set
			{
				Options.FlushingClosedOperationalColor = value;
			}
		}

		public DrawingColor FlushingPipeRunColor
		{
			get
			{
				return Options.FlushingPipeRunColor;
			}
			set
			{
				Options.FlushingPipeRunColor = value;
			}
		}

		public DrawingColor SatisfiesFlushingTargetColor
		{
			get
			{
				return Options.SatisfiesFlushingTargetColor;
			}
			set
			{
				Options.SatisfiesFlushingTargetColor = value;
			}
		}

		public DrawingColor FailsFlushingTargetColor
		{
			get
			{
				return Options.FailsFlushingTargetColor;
			}
			set
			{
				Options.FailsFlushingTargetColor = value;
			}
		}

		public DrawingColor FlushingReportViewColor
		{
			get
			{
				return Options.FlushingReportViewColor;
			}
			set
			{
				Options.FlushingReportViewColor = value;
			}
		}

		/// <summary>
		/// Forwarded as is; whether the multiplier is limited depends on the object behind Options.
		/// </summary>
		public double FlushingSymbolSizeMultiplier
		{
			get
			{
				return Options.FlushingSymbolSizeMultiplier;
			}
			set
			{
				Options.FlushingSymbolSizeMultiplier = value;
			}
		}

		public double FlushingLineWidthMultiplier
		{
			get
			{
				return Options.FlushingLineWidthMultiplier;
			}
			set
			{
				Options.FlushingLineWidthMultiplier = value;
			}
		}

		public DrawingColor SparklineMinColor
		{
			get
			{
				return Options.SparklineMinColor;
			}
			set
			{
				Options.SparklineMinColor = value;
			}
		}

		public DrawingColor SparklineMaxColor
		{
			get
			{
				return Options.SparklineMaxColor;
			}
			set
			{
				Options.SparklineMaxColor = value;
			}
		}

		public int FlushingFacingPageReportLayout
		{
			get
			{
				return Options.FlushingFacingPageReportLayout;
			}
			set
			{
				Options.FlushingFacingPageReportLayout = value;
			}
		}
		public bool AllowEdit
		{
			get
			{
				return Options.AllowEdit;
			}
			set
			{
				Options.AllowEdit = value;
			}
		}

		public int RecentFilesMax
		{
			get
			{
				return Options.RecentFilesMax;
			}
			set
			{
				Options.RecentFilesMax = value;
			}
		}

		public int RecentDocumentsMax
		{
			get
			{
				return Options.RecentDocumentsMax;
			}
			set
			{
				Options.RecentDocumentsMax = value;
			}
		}

		public bool RecentFilesVisible
		{
			get
			{
				return Options.RecentFilesVisible;
			}
			set
			{
				Options.RecentFilesVisible = value;
			}
		}

		public bool ExternalToolsVisible
		{
			get
			{
				return Options.ExternalToolsVisible;
			}
			set
			{
				Options.ExternalToolsVisible = value;
			}
		}

		public bool ShowStatusPane
		{
			get
			{
				return Options.ShowStatusPane;
			}
			set
			{
				Options.ShowStatusPane = value;
			}
		}

		/// <summary>
		/// Forwarded unchanged, leaving any bound on the number of levels to the options object.
		/// </summary>
		public int UndoLevels
		{
			get
			{
				return Options.UndoLevels;
			}
			set
			{
				Options.UndoLevels = value;
			}
		}

		public DrawingColor WindowBack
		{
			get
			{
				return Options.WindowBack;
			}
			set
			{
				Options.WindowBack = value;
			}
		}

		public DrawingColor WindowFore
		{
			get
			{
				return Options.WindowFore;
			}
			set
			{
				Options.WindowFore = value;
			}
		}

		public bool WelcomePage
		{
			get
			{
				return Options.WelcomePage;
			}
			set
			{
				Options.WelcomePage = value;
			}
		}

		public bool CalculationSummary
		{
			get
			{
				return Options.CalculationSummary;
			}
			set
			{
				Options.CalculationSummary = value;
			}
		}

		public bool TransientCalculationSummary
		{
			get
			{
				return Options.TransientCalculationSummary;
			}
			set
			{
				Options.TransientCalculationSummary = value;
			}
		}

		/// <summary>
		/// Forwarded through Options rather than GraphicalOptions, although
		/// GraphicalDomainGlobalUserOptions also reads and writes DrawingStyle among its graphical
		/// attributes.
		/// </summary>
		public int DrawingStyle
		{
			get
			{
				return Options.DrawingStyle;
			}
			set
			{
				Options.DrawingStyle = value;
			}
		}

		public DrawingColor DifferenceBack
		{
			get
			{
				return Options.DifferenceBack;
			}
			set
			{
				Options.DifferenceBack = value;
			}
		}

		public bool FilterFieldsByActiveSolver
		{
			get
			{
				return Options.FilterFieldsByActiveSolver;
			}
			set
			{
				Options.FilterFieldsByActiveSolver = value;
			}
		}

		public bool AlwaysPromptAssociateCONNECTEDProject
		{
			get
			{
				return Options.AlwaysPromptAssociateCONNECTEDProject;
			}
			set
			{
				Options.AlwaysPromptAssociateCONNECTEDProject = value;
			}
		}

		public DrawingColor CriticalStormStatusUnknownColor
		{
			get
			{
				return Options.CriticalStormStatusUnknownColor;
			}
			set
			{
				Options.CriticalStormStatusUnknownColor = value;
			}
		}

		public DrawingColor CriticalStormStatusOKColor
		{
			get
			{
				return Options.CriticalStormStatusOKColor;
			}
			set
			{
				Options.CriticalStormStatusOKColor = value;
			}
		}

		public DrawingColor CriticalStormStatusSurchargedColor
		{
			get
			{
				return Options.CriticalStormStatusSurchargedColor;
			}
			set
			{
				Options.CriticalStormStatusSurchargedColor = value;
			}
		}

		public DrawingColor CriticalStormStatusOverflowRiskColor
		{
			get
			{
				return Options.CriticalStormStatusOverflowRiskColor;
			}
			set
			{
				Options.CriticalStormStatusOverflowRiskColor = value;
			}
		}

		public DrawingColor CriticalStormStatusOverflowColor
		{
			get
			{
				return Options.CriticalStormStatusOverflowColor;
			}
			set
			{
				Options.CriticalStormStatusOverflowColor = value;
			}
		}

		public double CriticalStormConduitFreeboard
		{
			get
			{
				return Options.CriticalStormConduitFreeboard;
			}
			set
			{
				Options.CriticalStormConduitFreeboard = value;
			}
		}

		public DrawingColor SnapshotModifiedColor
		{
			get
			{
				return Options.SnapshotModifiedColor;
			}
			set
			{
				Options.SnapshotModifiedColor = value;
			}
		}

		/// <summary>
		/// Passed straight through; the value is neither kept nor altered here.
		/// </summary>
		public string BingMapKey
		{
			get
			{
				return Options.BingMapKey;
			}
			set
			{
				Options.BingMapKey = value;
			}
		}

		public bool UseBentleyBingMapKey
		{
			get
			{
				return Options.UseBentleyBingMapKey;
			}
			set
			{
				Options.UseBentleyBingMapKey = value;
			}
		}

		public bool ShowChangeTrackingOptionsPrompt
		{
			get
			{
				return Options.ShowChangeTrackingOptionsPrompt;
			}
			set
			{
				Options.ShowChangeTrackingOptionsPrompt = value;
			}
		}

		public int DefaultChangeTrackingNewProject
		{
			get
			{
				return Options.DefaultChangeTrackingNewProject;
			}
			set
			{
				Options.DefaultChangeTrackingNewProject = value;
			}
		}

		public int DefaultChangeTrackingOpenProject
		{
			get
			{
				return Options.DefaultChangeTrackingOpenProject;
			}
			set
			{
				Options.DefaultChangeTrackingOpenProject = value;
			}
		}

		public bool PerformanceStudyShowLegend
		{
			get
			{
				return Options.PerformanceStudyShowLegend;
			}
			set
			{
				Options.PerformanceStudyShowLegend = value;
			}
		}

		/// <summary>
		/// The IDomainGlobalUserOptions members go through DomainOptions, which casts on every
		/// call.
		/// </summary>
		public int OpensBetweenCompactPrompt
		{
			get
			{
				return DomainOptions.OpensBetweenCompactPrompt;
			}
			set
			{
				DomainOptions.OpensBetweenCompactPrompt = value;
			}
		}

		public bool OpensBetweenCompactPromptEnabled
		{
			get
			{
				return DomainOptions.OpensBetweenCompactPromptEnabled;
			}
			set
			{
				DomainOptions.OpensBetweenCompactPromptEnabled = value;
			}
		}

		public bool ForceCompactOnOpen
		{
			get
			{
				return DomainOptions.ForceCompactOnOpen;
			}
			set
			{
				DomainOptions.ForceCompactOnOpen = value;
			}
		}

		/// <summary>
		/// The IGraphicalGlobalUserOptions members go through GraphicalOptions; with a
		/// GraphicalDomainGlobalUserOptions behind it, most of them reach its plain setters.
		/// </summary>
		public bool AutoRefresh
		{
			get
			{
				return GraphicalOptions.AutoRefresh;
			}
			set
			{
				GraphicalOptions.AutoRefresh = value;
			}
		}

		public bool ShowZoomToolbar
		{
			get
			{
				return GraphicalOptions.ShowZoomToolbar;
			}
			set
			{
				GraphicalOptions.ShowZoomToolbar = value;
			}
		}

		public bool DisplayInactiveTopology
		{
			get
			{
				return GraphicalOptions.DisplayInactiveTopology;
			}
			set
			{
				GraphicalOptions.DisplayInactiveTopology = value;
			}
		}

		public DrawingColor DrawingObjectSelectionColor
		{
			get
			{
				return GraphicalOptions.DrawingObjectSelectionColor;
			}
			set
			{
				GraphicalOptions.DrawingObjectSelectionColor = value;
			}
		}

		public DrawingColor InactiveTopologyLineColor
		{
			get
			{
				return GraphicalOptions.InactiveTopologyLineColor;
			}
			set
			{
				GraphicalOptions.InactiveTopologyLineColor = value;
			}
		}

		/// <summary>
		/// When the target is GraphicalDomainGlobalUserOptions, a set runs its 1 to 10 validator,
		/// so the value read back afterwards is whatever that validator returned.
		/// </summary>
		public int DrawingObjectSelectionHandleSizeInPixels
		{
			get
			{
				return GraphicalOptions.DrawingObjectSelectionHandleSizeInPixels;
			}
			set
			{
				GraphicalOptions.DrawingObjectSelectionHandleSizeInPixels = value;
			}
		}

		/// <summary>
		/// Same for the multiplier, which that target checks against a strictly positive range.
		/// </summary>
		public double DrawingObjectSelectionSizeMultiplier
		{
			get
			{
                return GraphicalOptions.DrawingObjectSelectionSizeMultiplier;
			}
			set
			{
                GraphicalOptions.DrawingObjectSelectionSizeMultiplier = value;
			}
		}

		public bool StickyToolPalette
		{
			get
			{
				return GraphicalOptions.StickyToolPalette;
			}
			set
			{
				GraphicalOptions.StickyToolPalette = value;
			}
		}

		public bool SelectPolygonsByEdge
		{
			get
			{
				return GraphicalOptions.SelectPolygonsByEdge;
			}
			set
			{
				GraphicalOptions.SelectPolygonsByEdge = value;
			}
		}

		public bool ZoomExtentsOnOpen
		{
			get
			{
				return GraphicalOptions.ZoomExtentsOnOpen;
			}
			set
			{
				GraphicalOptions.ZoomExtentsOnOpen = value;
			}
		}

		public DrawingColor AfterDrawDefaultColor
		{
			get
			{
				return GraphicalOptions.AfterDrawDefaultColor;
			}
			set
			{
				GraphicalOptions.AfterDrawDefaultColor = value;
			}
		}

		public string GraphicalEditorFontFamilyName
		{
			get
			{
				return GraphicalOptions.GraphicalEditorFontFamilyName;
			}
			set
			{
				GraphicalOptions.GraphicalEditorFontFamilyName = value;
			}
		}

		/// <summary>
		/// A float here; GraphicalDomainGlobalUserOptions stores it as a double attribute in the
		/// file.
		/// </summary>
		public float GraphicalEditorFontSize
		{
			get
			{
				return GraphicalOptions.GraphicalEditorFontSize;
			}
			set
			{
				GraphicalOptions.GraphicalEditorFontSize = value;
			}
		}

		public int GraphicalEditorFontStyle
		{
			get
			{
				return GraphicalOptions.GraphicalEditorFontStyle;
			}
			set
			{
				GraphicalOptions.GraphicalEditorFontStyle = value;
			}
		}

		public bool AllowPartialRedraw
		{
			get
			{
				return GraphicalOptions.AllowPartialRedraw;
			}
			set
			{
				GraphicalOptions.AllowPartialRedraw = value;
			}
		}

		public bool EnableTooltipCustomizationsInMicroStation
		{
			get
			{
				return GraphicalOptions.EnableTooltipCustomizationsInMicroStation;
			}
			set
			{
				GraphicalOptions.EnableTooltipCustomizationsInMicroStation = value;
			}
		}

		public bool InternationalTextSupportEnabled
		{
			get
			{
				return GraphicalOptions.InternationalTextSupportEnabled;
			}
			set
			{
				GraphicalOptions.InternationalTextSupportEnabled = value;
			}
		}

		/// <summary>
		/// Maps to the graphical option persisted under the attribute name
		/// "DefaultAlwaysValidateDeisgnStandards".
		/// </summary>
		public bool ValidateDesignStandards
		{
			get
			{
				return GraphicalOptions.ValidateDesignStandards;
			}
			set
			{
				GraphicalOptions.ValidateDesignStandards = value;
			}
		}

		/// <summary>
		/// Casts on each access rather than once, so it follows whatever object Options currently
		/// returns.
		/// </summary>
		IDomainGlobalUserOptions DomainOptions
		{
			get
			{
				return (IDomainGlobalUserOptions) Options;
			}
		}

		/// <summary>
		/// Same cast pattern for the graphical interface; both views refer to the same object that
		/// Options returns.
		/// </summary>
		IGraphicalGlobalUserOptions GraphicalOptions
		{
			get
			{
				return (IGraphicalGlobalUserOptions) Options;
			}
		}

		/// <summary>
		/// The single source for all forwarding: the model's current UserOptions, read again on
		/// every call and never cached.
		/// </summary>
		IGlobalUserOptions Options
		{
			get
			{
				return m_iprojectapplicationmodel.UserOptions;
			}
		}

		/// <summary>
		/// Set once by the constructor and never replaced by this class.
		/// </summary>
		IProjectApplicationModel m_iprojectapplicationmodel;
	}
}
