using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Adapting;

namespace Syrofen.Framework.Windows.Forms.Reporting.Support
{
	/// <summary>
	/// Represents an abstration of a report generator.
	/// </summary>
	public abstract class ReportGeneratorBase : IReportGenerator
	{
		#region member variables 
		/// <summary>
		/// A string 
		/// </summary>
		private string m_stringName;
		/// <summary>
		/// A string
		/// </summary>
		private string m_stringLabel;
		/// <summary>
		/// An array of sections.
		/// </summary>
		private ReportSectionCollection m_reportSections;
		/// <summary>
		/// An integer represents Element Id.
		/// </summary>
		private int m_intElementId;
		/// <summary>
		/// An integer indicates Scenario Id.
		/// </summary>
		private int m_intScenarioId;
		/// <summary>
		/// Scenario Summary Section.
		/// </summary>
		private IReportSection m_scenarioSummarySection;
		/// <summary>
		/// Project Summary Section.
		/// </summary>
		private IReportSection m_projectSummarySection;
		/// <summary>
		/// A bool indicates if cancelled by user.
		/// </summary>
		private bool m_boolIsCancelled;
		/// <summary>
		/// A bool indicates if the report should display bookmarks.
		/// </summary>
		private bool m_boolDisplayBookmarks;
		#endregion

		#region abstract methods 
		/// <summary>
		/// Abstract implementation of GenerateSections(). All derived class should implement this.
		/// </summary>
		/// <returns>A bool indicates success or failure.</returns>
		public abstract bool GenerateSections( params object[] args );
		/// <summary>
		/// Abstract implementation of RegenerateSections(). All derived class should implement this.
		/// </summary>
		/// <returns>A bool indicates success or failure.</returns>
		public abstract bool RegenerateSections( params object[] args );
		/// <summary>
		/// Gets the sub report.
		/// </summary>
		public abstract object Subreport {get;}
		#endregion

		#region Constructors
		/// <summary>
		/// ReportGenerator constructor.
		/// </summary>
		/// <param name="name">name</param>
		/// <param name="label">label</param>
		/// <param name="scenarioId">scenarioId</param>
		/// <param name="elementId">elementId</param>
		public ReportGeneratorBase( string name, string label, int scenarioId, int elementId )
		{
			m_stringName = name;
			m_stringLabel = label;
			m_intElementId = elementId;
			m_intScenarioId = scenarioId;
		}
		#endregion
		#region Event Handlers
		public event ReportProgressUpdatedDelegate ReportProgressUpdated;
		#endregion
		#region Public Methods
		/// <summary>
		/// Dispose all report sections.
		/// </summary>
		public virtual void Dispose()
		{
			for ( int i = 0; i < ReportSections.Count; i++ )
			{
				ReportSections[ i ].Dispose();
			}
		}

		/// <summary>
		/// Cancel. Call Cancel() method for each report sections.
		/// </summary>
		public virtual void Cancel()
		{
			m_boolIsCancelled = true;

			if ( ScenarioSummarySection != null )
			{
				ScenarioSummarySection.Cancel();
			}
			if ( ProjectSummarySection != null )
			{
				ProjectSummarySection.Cancel();
			}

			for ( int i = 0; i < ReportSections.Count; i++ )
			{
				ReportSections[ i ].Cancel();
			}

		}
		#endregion

		#region Properties 
		/// <summary>
		/// Get of Name.
		/// </summary>
		public string Name
		{
			get
			{
				return m_stringName; 
			}
		}

		/// <summary>
		/// Get/Set of Label.
		/// </summary>
		public string Label
		{
			get
			{
				return m_stringLabel;
			}
			set
			{
				m_stringLabel = value;
			}
		}
		/// <summary>
		/// Get of the report sections.
		/// </summary>
		public ReportSectionCollection ReportSections
		{
			// Created on first access, so ReportSections is never null, and Dispose and Cancel
			// work on an empty collection.
			get
			{
				if ( m_reportSections == null )
				{
					m_reportSections = new ReportSectionCollection();
				}
				return m_reportSections;
			}
		}
		/// <summary>
		/// Get of element Id.
		/// </summary>
		public int ElementId
		{
			get
			{
				return m_intElementId;
			}
		}
		/// <summary>
		/// Get of scenario Id.
		/// </summary>
		public int ScenarioId
		{
			get
			{
				return m_intScenarioId;
			}
		}

		/// <summary>
		/// Get/Set of Scenario Summary Section.
		/// </summary>
		public IReportSection ScenarioSummarySection
		{
			get
			{
				return m_scenarioSummarySection;
			}
			set
			{
				m_scenarioSummarySection = value;
			}
		}

		/// <summary>
		/// Get/Set of Project Summary Section.
		/// </summary>
		public IReportSection ProjectSummarySection
		{
			get
			{
				return m_projectSummarySection;
			}
			set
			{
				m_projectSummarySection = value;
			}
		}
		/// <summary>
		/// Get IsCancelled.
		/// </summary>
		public bool IsCancelled
		{
			get
			{
				return m_boolIsCancelled;
			}
		}
		/// <summary>
		/// Get DisplayBookmarks.
		/// </summary>
		public bool DisplayBookmarks
		{
			get
			{
				return m_boolDisplayBookmarks;
			}
			set
			{
				m_boolDisplayBookmarks = value;
			}
		}
		#endregion
		/// <summary>
		/// Method for invoking ReportProgressUpdated event.
		/// </summary>
		/// <param name="e">ReportProgressEventArgs</param>
		protected void OnReportProgressUpdated( ReportProgressEventArgs e )
		{
			// Raised on the generating thread; handlers that touch the UI must marshal the call
			// themselves.
			if ( ReportProgressUpdated != null ) ReportProgressUpdated( e );
		}

		/// <summary>
		/// Method for invoking ReportProgressUpdated event.
		/// </summary>
		/// <param name="percentComplete">percent complete integer.</param>
		protected void OnReportProgressUpdated( int percentComplete )
		{
			// Uses the generator's Label as the progress description.
			if ( ReportProgressUpdated != null ) ReportProgressUpdated( new ReportProgressEventArgs( Label, percentComplete ) );
		}
		/// <summary>
		/// Method for invoking ReportProgressUpdated event.
		/// </summary>
		/// <param name="progressDescription">progress description.</param>
		/// <param name="percentComplete">percent complete integer.</param>
		protected void OnReportProgressUpdated( string progressDescription, int percentComplete )
		{
			if ( ReportProgressUpdated != null ) ReportProgressUpdated( new ReportProgressEventArgs( progressDescription, percentComplete ) );
		}
	}
}
