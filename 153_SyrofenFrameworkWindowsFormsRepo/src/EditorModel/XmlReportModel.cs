/*
 * Writes a project's data tables to an XML file that carries a stylesheet processing instruction,
 * and opens that file in a browser-based viewer form. RunReport drives the work: it starts
 * progress, builds and then lays out the header and footer section definitions, and calls
 * GenerateReport. GenerateReport streams the document through an XmlTextWriter held in a field,
 * and the helper methods write their parts into that writer only while it is open. Tables come
 * from DataTables and cell text comes from FlexTableExporter, so both must be set first. A cancel
 * makes GenerateReport return -1, after which RunReport deletes the partial file.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.ComponentModel;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Reporting.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Reporting.EditorModel
{
	#region Class XmlReportModel

	/// <summary>
	///
	/// Class XmlReportModel
	///
	/// </summary>

	public class XmlReportModel : BasicThreeSectionReportModel, IMessageHandler
	{
		#region Delegates
		#endregion // Delegates

		#region Events
		#endregion // Events

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public XmlReportModel( IProject project, string outputFile, string styleSheet ) : 
			base( project, 
				new XmlReportHeaderSectionDefinition( project.ProjectReportOptions.HeaderTableElementManager, 
				new System.Drawing.Font( project.ProjectReportOptions.HeaderFontFamilyName, project.ProjectReportOptions.HeaderFontSize, (System.Drawing.FontStyle) project.ProjectReportOptions.HeaderFontStyle ), 
					project.ProjectManager.ApplicationModel ), 
				new XmlReportFooterSectionDefinition( project.ProjectReportOptions.FooterTableElementManager,
					new System.Drawing.Font( project.ProjectReportOptions.FooterFontFamilyName, project.ProjectReportOptions.FooterFontSize, (System.Drawing.FontStyle) project.ProjectReportOptions.FooterFontStyle ),  
					project.ProjectManager.ApplicationModel ) )

		{		
			// The section definitions are built from the project's header and footer fonts and
			// table-element settings. The output file and stylesheet names are only stored here,
			// for GenerateReport and OpenReport to use.
			m_outputFileName  = outputFile;
			m_styleSheetName  = styleSheet;
		}

		/// <summary>
		/// Passes null for the project and both section definitions. The Project checks below make
		/// warnings and the build and layout steps do nothing when no project is present.
		/// </summary>
		public XmlReportModel() : base( null, null, null )
		{
		}
				
		#endregion // Constructors
		
		#region IMessageHander Members

		/// <summary>
		/// The warning is shown only outside unit-test runs and only when a project exists, because
		/// its caption is read from the project's application description.
		/// </summary>
		public void ShowWarning( string astringMessage )
		{
			// Added this check to make this class safe for unit testing.
			if( !TestUnitPermission.IsTestUnitRunning() && Project != null )
			{
				MessageBoxLibrary.ShowWarning( astringMessage, Project.ProjectManager.ApplicationModel.Description.Label );
			}
		}

		#endregion
		
		#region ReportModelBase Members

		public override void Dispose()
		{
		}

		/// <summary>
		/// Progress is set to 25 before building and 80 before layout. The return value is true
		/// unless the run was canceled, whatever GenerateReport returned.
		/// </summary>
		public override bool RunReport()
		{
			StartProgress( TextManager.Current["generatingReport"] );

			try
			{
				this.ProgressDescription = TextManager.Current["PreReportSetup"];
				this.UpdateProgress( 25 );

				this.BuildControls();

				this.UpdateProgress( 80 );

				this.LayoutControls();

				// GenerateReport returns -1 only from its cancel checks. Its finally block has
				// already closed the writer, so the file is no longer held open when it is deleted
				// here.
				int generateReportResult = this.GenerateReport();

				// Report generation failed, so do some clean-up
				if( generateReportResult == -1 && File.Exists( m_outputFileName) ) 
				{
					// The read-only attribute is cleared first, because File.Delete throws on a
					// read-only file.
					FileLibrary.SetReadWrite( m_outputFileName );

					File.Delete( m_outputFileName ); 
				}
			}
			finally
			{
				// Runs in finally so the progress display ends even if building, layout or writing
				// throws.
				this.StopProgress();
			}
			
			return (IsCanceled == false);
		}

		/// <summary>
		/// args[0] must be the owning Form, or the cast throws. The viewer is shown modeless and
		/// uses the same output file and stylesheet that GenerateReport referenced.
		/// </summary>
		public override void OpenReport( params object[] args)
		{ 					
			WebBrowserReportViewerFormModel reportformmodel = new WebBrowserReportViewerFormModel( ApplicationModel, m_outputFileName, m_styleSheetName );
			Syrofen.Framework.Windows.Forms.Forms.WebBrowserReportViewer viewer = new Syrofen.Framework.Windows.Forms.Forms.WebBrowserReportViewer( reportformmodel );
			viewer.Owner                                    = (System.Windows.Forms.Form)args[0];

			viewer.Show();
		}

		public override void PrintReport( params object[] args )
		{
		}
		#endregion
		

		#region Properties

		/// <summary>
		/// Each entry must be an object[] whose element 0 is an ITableEditorModel. The list must be
		/// set before RunReport, because GenerateReport reads its Count without a null check.
		/// </summary>
		public ArrayList DataTables
		{
			get 
			{
				return m_arrayListTableModel;
			}
			set
			{
				m_arrayListTableModel = value;			
			}
		}

		/// <summary>
		/// Supplies the text of every data cell through GetValueToWrite, so it must be set before
		/// any table is written.
		/// </summary>
		public FileExportFlextableBase FlexTableExporter
		{
			get 
			{
				return m_flexTableExporter;
			}
			set
			{
				m_flexTableExporter = value;			
			}
		}

		/// <summary>
		/// GenerateReport and WriteTableEditorModel poll IsCanceled after the fixed content, after
		/// the table headers and after each row.
		/// </summary>
		public override bool AllowCancel
		{
			get{return true;}
		}

		#endregion // Properties

		#region Methods

		/// <summary>
		/// Writes the document in this order: stylesheet instruction, root element, DocHeader rows,
		/// scenario label and title, time-step label, value and unit label, one FlexTable per data
		/// table, file name, DocFooter rows. Returns 0 when complete and -1 on cancel.
		/// </summary>
		protected  int GenerateReport()
		{
			ProgressDescription = TextManager.Current["XmlReportModel_GenerateReport_Description"];

			// A null encoding makes XmlTextWriter write UTF-8 with no encoding attribute. Creating
			// the writer overwrites any existing file at that path.
			m_xmlTextWriter = new XmlTextWriter(m_outputFileName, null );

			try
			{
				XmlText.WriteStartDocument();
				// The xml-stylesheet instruction must come before the root element, because that
				// is where it takes effect.
				WriteProcessingInstructions();
					
				XmlText.WriteStartElement( XMLReportConstants.XMLReport );
			
				WriteHeader();
				
				XmlText.WriteStartElement( XMLReportConstants.ScenarioLabel );
				XmlText.WriteValue( TextManager.Current["ScenarioLabel"] );
				XmlText.WriteEndElement();

				XmlText.WriteStartElement( XMLReportConstants.ScenarioTitle );
				XmlText.WriteValue( GetCurrentScenario());
				XmlText.WriteEndElement();

				XmlText.WriteStartElement( XMLReportConstants.TimeStepLabel );
				XmlText.WriteValue( TextManager.Current["TimeStepLabel"] );
				XmlText.WriteEndElement();

				XmlText.WriteStartElement( XMLReportConstants.ScenarioTimeStep );
				XmlText.WriteValue( GetCurrentTimeStep());
				XmlText.WriteEndElement();
				XmlText.WriteStartElement( XMLReportConstants.TimeStepUnitLabel );
				XmlText.WriteValue( TextManager.Current["TimeStepUnitLabel"] );
				XmlText.WriteEndElement();

				if( IsCanceled == true )
				{ 
					return -1;
				}

				for( int itableEditorModelIndex = 0; itableEditorModelIndex < m_arrayListTableModel.Count; ++itableEditorModelIndex )
				{
					if ( WriteTableEditorModel( itableEditorModelIndex ) == false )
					{
						return -1;
					}
				}

				WriteFileName();
				WriteFooter();
				XmlText.WriteEndElement();

				if( IsCanceled == true ) 
				{
					return -1;
				}			
			}
			finally
			{
				// Close runs on every path, including the -1 returns, so RunReport can delete the
				// file afterward.
				XmlText.Close();
			}

			return 0;			
		}

		/// <summary>
		/// Rewrites the file without rebuilding the header and footer controls and without calling
		/// StartProgress or StopProgress.
		/// </summary>
		public override bool RegenerateReport()
		{
			GenerateReport();

			return true;
		}

		protected override void BuildPageHeaderControls()
		{
			if( Project == null )
			{
				return;
			}

			// Passes the project, page width, page height and report name. Both dimensions are 0
			// because of the overrides below.
			ReportHeaderDefinition.BuildControls( new object[] { Project,
												  EffectivePageWidth,
												  EffectivePageHeight,
												  ReportName } );
		}

		protected override void BuildPageFooterControls()
		{
			if( Project == null )
			{
				return;
			}

			ReportFooterDefinition.BuildControls( new object[] { Project,
												  EffectivePageWidth,
												  EffectivePageHeight,
												  ReportName } );
		}
		
		protected override void LayoutPageHeader()
		{
			if (Project == null)
			{
				return;
			}
			
			// The header is laid out with null arguments.
			ReportHeaderDefinition.LayoutControls( null );		
		}

		protected override void LayoutPageFooter()
		{
			if (Project == null )
			{
				return;
			}

			ReportFooterDefinition.LayoutControls( null );		
		}

		/// <summary>
		/// Builds the header before the footer. RunReport calls this before LayoutControls, so
		/// layout works on controls that already exist.
		/// </summary>
		protected override void BuildControls()
		{
			BuildPageHeaderControls();
			BuildPageFooterControls();
		}

		
		protected override void LayoutControls()
		{
			LayoutPageHeader();		
			LayoutPageFooter();		
		}
		
		/// <summary>
		/// Returns 0, which the section definitions receive as the page height. EffectivePageWidth
		/// does the same for the width.
		/// </summary>
		protected override float EffectivePageHeight
		{
			get
			{
				return 0;
			}
		}

		protected override float EffectivePageWidth
		{
			get
			{
				return 0;
			}
		}

		#endregion // Methods			

		#region Helper Methods

		private void WriteFileName()
		{
			XmlText.WriteStartElement(XMLReportConstants.FileName);
			XmlText.WriteValue( GetProjectFileName() );
			XmlText.WriteEndElement();
		}

		/// <summary>
		/// For a stylesheet named report.xsl, the instruction data becomes type="text/xsl"
		/// href="report.xsl".
		/// </summary>
		private void WriteProcessingInstructions()
		{
			string stringStyleSheetReference = "type=\"text/xsl\" href=\"" + m_styleSheetName + "\"";
			XmlText.WriteProcessingInstruction("xml-stylesheet", stringStyleSheetReference);
		}

		/// <summary>
		/// Writes a FlexTable containing ReportTitle, TableWidth, HeaderRow and Data. Inside Data,
		/// each DataRow holds one DataColumn per column definition, each with Value and Align
		/// children. Returns false on cancel.
		/// </summary>
		private bool WriteTableEditorModel(int aiIndex)
		{
			object[] arrObjects   = (object[]) m_arrayListTableModel[aiIndex];
			ITableEditorModel tableEditorModel = (ITableEditorModel) arrObjects[0];
		
			XmlText.WriteStartElement(XMLReportConstants.FlexTable);
			
			XmlText.WriteStartElement(XMLReportConstants.Title);
			XmlText.WriteValue( tableEditorModel.Label );
			XmlText.WriteEndElement();
			
			XmlText.WriteStartElement(XMLReportConstants.TableWidth);
			XmlText.WriteValue( GetTableWidth(tableEditorModel) );

			XmlText.WriteEndElement();

			WriteTableHeaders( tableEditorModel );

			if( IsCanceled == true )
			{
				return false;
			}

			XmlText.WriteStartElement(XMLReportConstants.DataElement);

			for( int i = 0; i < tableEditorModel.Count; ++i )
			{
				ColumnDefinition column			= null;
				XmlText.WriteStartElement( XMLReportConstants.DataRow );

				for( int j = 0; j < tableEditorModel.ColumnDefinitions.Count; ++j )
				{	
					string stringValue = String.Empty;
			
					XmlText.WriteStartElement( XMLReportConstants.DataColumn );

					XmlText.WriteStartElement( XMLReportConstants.ColumnValue );
				
					column      = (ColumnDefinition) tableEditorModel.ColumnDefinitions[ j ];

					// The exporter receives the column, the row index and false. A null result
					// leaves the Value element empty instead of omitting it.
					stringValue = FlexTableExporter.GetValueToWrite( column, i, false );
			
					if (stringValue != null)
					{
						XmlText.WriteValue( stringValue );
					}

					XmlText.WriteEndElement();

					XmlText.WriteStartElement( XMLReportConstants.ColumnAlign );
					XmlText.WriteValue( column.HorizontalAlignment.ToString() );
					XmlText.WriteEndElement();

					XmlText.WriteEndElement();			
				}
				
				if( IsCanceled == true )
				{
					return false;
				}

				// Progress is computed from the row index within this table, so it starts again
				// near zero for each table.
				this.UpdateProgress( MathLibrary.ComputePercentage(i, tableEditorModel.Count) );

				XmlText.WriteEndElement();
			}

			// Closes Data and then FlexTable.
			XmlText.WriteEndElement();
			XmlText.WriteEndElement();

			return true;
		}

		/// <summary>
		/// Each HeaderColumn carries the column width as a Width attribute. The attribute is
		/// written before the text because attributes must precede element content.
		/// </summary>
		private void WriteTableHeaders( ITableEditorModel atableEditorModel )
		{
			ColumnDefinition column = null;

			XmlText.WriteStartElement( XMLReportConstants.HeaderRow);

			for( int j = 0; j < atableEditorModel.ColumnDefinitions.Count; ++j )
			{	
				XmlText.WriteStartElement( XMLReportConstants.HeaderColumn);

				column      = (ColumnDefinition) atableEditorModel.ColumnDefinitions[ j ];

				XmlText.WriteAttributeString( XMLReportConstants.ColumnWidth, column.Width.ToString() );

				string stringHeader = column.Label;

				IUnitizedFieldDefinition unitFieldDef = column.FieldDefinition as IUnitizedFieldDefinition;
				// Unitless and unitless-percent columns get no suffix. Otherwise a column labeled
				// Length with a display unit labeled ft becomes "Length (ft)".
				if( unitFieldDef != null && unitFieldDef.DisplayUnit != Unit.UnitlessUnit && unitFieldDef.DisplayUnit != Unit.UnitlessPercent )
				{
					stringHeader += " (" + unitFieldDef.DisplayUnit.Label + ")";
				}

				XmlText.WriteValue( stringHeader );

				XmlText.WriteEndElement();			
			}

			XmlText.WriteEndElement();
		}

		/// <summary>
		/// Each LayoutText row must hold at least three strings, written as the left, center and
		/// right cells of one DocHeader. The cast needs the header definition that the project
		/// constructor creates.
		/// </summary>
		private void WriteHeader()
		{
			XmlReportHeaderSectionDefinition headerdefinition = (XmlReportHeaderSectionDefinition) ReportHeaderDefinition;

			for( int i = 0; i < headerdefinition.LayoutText.Length; ++i )
			{
				XmlText.WriteStartElement(XMLReportConstants.DocHeader);

				XmlText.WriteStartElement(XMLReportConstants.LeftAligned);
				XmlText.WriteValue( headerdefinition.LayoutText[i][0] );
				XmlText.WriteEndElement();
			
				XmlText.WriteStartElement(XMLReportConstants.CenterAligned);
				XmlText.WriteValue( headerdefinition.LayoutText[i][1] );
				XmlText.WriteEndElement();
			
				XmlText.WriteStartElement(XMLReportConstants.RightAligned);
				XmlText.WriteValue( headerdefinition.LayoutText[i][2] );
				XmlText.WriteEndElement();

				XmlText.WriteEndElement(); //DocHeader
			}
		}
	
		/// <summary>
		/// Mirrors WriteHeader for the footer definition, writing one DocFooter per LayoutText row.
		/// </summary>
		private void WriteFooter()
		{
			XmlReportFooterSectionDefinition footerdefinition = (XmlReportFooterSectionDefinition) ReportFooterDefinition;

			for( int i = 0; i < footerdefinition.LayoutText.Length; ++i )
			{
				XmlText.WriteStartElement(XMLReportConstants.DocFooter);

				XmlText.WriteStartElement(XMLReportConstants.LeftAligned);
				XmlText.WriteValue( footerdefinition.LayoutText[i][0] );
				XmlText.WriteEndElement();
			
				XmlText.WriteStartElement(XMLReportConstants.CenterAligned);
				XmlText.WriteValue( footerdefinition.LayoutText[i][1] );
				XmlText.WriteEndElement();
			
				XmlText.WriteStartElement(XMLReportConstants.RightAligned);
				XmlText.WriteValue( footerdefinition.LayoutText[i][2] );
				XmlText.WriteEndElement();

				XmlText.WriteEndElement(); //DocFooter
			}
		}
	
		private string GetProjectFileName()
		{
			return Project.FullPath.ToString();			
		}

		/// <summary>
		/// Sums each column's Width, and uses WidthInCharacters instead when Width is -1. For
		/// example, widths 100, -1 (with 12 characters) and 50 give 162.
		/// </summary>
		private uint GetTableWidth( ITableEditorModel atableEditorModel )
		{			
			uint iTableWidth        = 0;
			ColumnDefinition column = null;

			for ( int i = 0; i < atableEditorModel.ColumnDefinitions.Count; ++i )
			{
				column = (ColumnDefinition) atableEditorModel.ColumnDefinitions[ i ];

				if( column.Width != -1 )
				{
 					iTableWidth += (uint) column.Width;
				}
				else
				{
 					iTableWidth += (uint) column.WidthInCharacters;
				}
			}

			return iTableWidth;
		}

		/// <summary>
		/// Reads the scenario Label field for the active scenario ID. Project must implement
		/// IDomainProject, or the cast throws.
		/// </summary>
		private string GetCurrentScenario()
		{
			int nativeActiveScenario = ((IDomainProject) Project).DomainDataSet.ScenarioManager.ActiveScenarioID;
			IField hmiField = ((IDomainProject) Project).DomainDataSet.FieldManager.ModelingElementField(
				"Label",
				ModelingElementType.Scenario, 0 );

			return hmiField.GetValue( nativeActiveScenario ).ToString();
		}

		/// <summary>
		/// Finds the numerical engine the active scenario uses for HmiScenarioResultRecord. If
		/// results exist, it opens that engine's result connection when the connection is not
		/// already active.
		/// </summary>
		private string GetCurrentTimeStep()
		{
			int nativeActiveScenario = ((IDomainProject) Project).DomainDataSet.ScenarioManager.ActiveScenarioID;
			IScenario scenario = (IScenario) ((IDomainProject) Project).DomainDataSet.ScenarioManager.Element( nativeActiveScenario );

			string numEngineName = scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
			INumericalEngine numEngine = ((IDomainProject) Project).DomainDataSet.NumericalEngine(numEngineName);
			
			if( numEngine.ResultDataConnection.HasResults( nativeActiveScenario ) )
			{
				if( !numEngine.ResultDataConnection.IsActive( nativeActiveScenario ) )
				{
					numEngine.ResultDataConnection.Open(nativeActiveScenario);
				}

				double[] timeSteps = numEngine.ResultDataConnection.TimeStepsInSeconds(nativeActiveScenario);

				// Valid indices run from 0 to Length-1. With 10 steps, an ActiveTimeStep of 3
				// formats timeSteps[3], while -1 or 10 falls through to "0.00", the same text
				// returned when there are no results.
				if( scenario.ActiveTimeStep > -1 &&
					scenario.ActiveTimeStep < timeSteps.Length )
				{
					// The value in seconds is formatted with the formatter registered for
					// elevations, so its precision follows that formatter's settings.
					NumericFormatter numFormatter = Project.NumericPresentationManager[
						NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Elevation ) ];

					return numFormatter.StringFromDoubleUnit( timeSteps[scenario.ActiveTimeStep], Unit.Seconds );
				}
			}

			return "0.00";
		}

		#endregion


		#region Accessors

		/// <summary>
		/// Null until GenerateReport creates the writer, and closed once GenerateReport returns, so
		/// the write helpers only work while GenerateReport runs.
		/// </summary>
		private XmlWriter XmlText
		{
			get
			{
				return m_xmlTextWriter;
			}
		}

		#endregion // Accessors

		#region Private Attributes

		string m_outputFileName;
		string m_styleSheetName;
		XmlTextWriter m_xmlTextWriter;
		ArrayList m_arrayListTableModel;
		FileExportFlextableBase m_flexTableExporter;

		#endregion // Private Attributes
	}

	#endregion // Class XmlReportModel

	#region Class XMLReportConstants

	/// <summary>
	///
	/// Class XMLReportConstants
	///
	/// </summary>

	internal class XMLReportConstants
	{
		#region Constructors
		
		//Constructor
		public XMLReportConstants()
		{
		}
				
		#endregion // Constructors
		
		#region Constants
		
		/// <summary>
		/// Changing a value changes the markup written to the file that the referenced stylesheet
		/// is applied to. ColumnWidth is written as an attribute, and the other constants used here
		/// are written as element names.
		/// </summary>
		public const string XMLReport        = "XMLReport";

		public const string FlexTable        = "FlexTable";

		public const string HeaderElement    = "Header";
		public const string HeaderRow        = "HeaderRow";
		public const string HeaderColumn     = "HeaderColumn";

		public const string DataElement      = "Data";
		public const string DataRow          = "DataRow";
		public const string DataColumn       = "DataColumn";

		/// <summary>
		/// Names each table's title element, not a title for the whole report.
		/// </summary>
		public const string Title            = "ReportTitle";
		public const string ScenarioTitle    = "ReportScenarioTitle";
		public const string ScenarioTimeStep = "ScenarioTimeStep";

		public const string ColumnWidth      = "Width";
		public const string ColumnValue      = "Value";
		public const string ColumnAlign      = "Align";

		public const string FileName         = "FileName";		
		public const string TableWidth       = "TableWidth";

		public const string DocHeader        = "DocHeader";
		public const string DocFooter        = "DocFooter";
		
		public const string LeftAligned      = "LeftAlign";
		public const string CenterAligned    = "CenterAlign";
		public const string RightAligned     = "RightAlign";

		public const string ScenarioLabel		= "ScenarioLabel";
		public const string TimeStepLabel		= "TimeStepLabel";
		public const string TimeStepUnitLabel	= "TimeStepUnitLabel";
		#endregion // Constants
		
	}
	#endregion // Class XMLReportConstants

}
