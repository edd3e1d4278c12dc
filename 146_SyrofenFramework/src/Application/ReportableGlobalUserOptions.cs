/*
 * Keeps the global report header and footer tables, their fonts and the page margins as user
 * options, supplies factory defaults for them, and copies them to or from any IReportOptions. The
 * header and footer tables live in two manager objects created by the field initializers and never
 * replaced; every assignment to the table properties copies rows into those existing managers.
 * Read and Write persist the tables and font settings after the base class's data, in one fixed
 * order that both methods must keep in step. Margins and the XML definition filename are held only
 * in memory by this class.
 */
using System;
using System.Linq;
using Syrofen.Framework.Manager;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Application
{
	#region ReportableGlobalUserOptions Class

	public class ReportableGlobalUserOptions : GlobalUserOptionsBase, IReportableGlobalUserOptions, IReportOptions
	{
		#region Initialization and Cleanup

		/// <summary>	
		/// Default Constructor - Initialize defaults
		/// </summary>
		public ReportableGlobalUserOptions()
		{
			// Field initializers run before this body, so both managers already exist and these
			// setters copy the default rows into them; each Default table getter builds a brand
			// new manager on every call.
			HeaderTableElementManager = DefaultHeaderTableElementManager;
			HeaderFontFamilyName = DefaultHeaderFontFamilyName;
			HeaderFontSize = DefaultHeaderFontSize;
			HeaderFontStyle = DefaultHeaderFontStyle;

			FooterTableElementManager = DefaultFooterTableElementManager;
			FooterFontFamilyName = DefaultFooterFontFamilyName;
			FooterFontSize = DefaultFooterFontSize;
			FooterFontStyle = DefaultFooterFontStyle;

			LeftMargin = DefaultLeftMargin;
			RightMargin = DefaultRightMargin;
			TopMargin = DefaultTopMargin;
			BottomMargin = DefaultBottomMargin;
		}

		#endregion //Initialization and Cleanup

		#region Load and Save Methods

		//////////////////////////////////////////////////////////////////////////
		/// <summary>
		///  Loads the specified IReportOptions with the factory default values.
		/// </summary>
		/// <param name="reportOptions"> 
		/// IReportOptions to set with factory defaults.
		/// </param>
		//////////////////////////////////////////////////////////////////////////
		public void LoadFactoryDefaults( IReportOptions reportOptions )
		{
			// Because the Default table getters build new managers, the target gets rows of its
			// own rather than this instance's rows; when the target is an object of this class,
			// its setter copies those rows into its existing managers.
			reportOptions.HeaderTableElementManager = DefaultHeaderTableElementManager;
			reportOptions.HeaderFontFamilyName = DefaultHeaderFontFamilyName;
			reportOptions.HeaderFontSize = DefaultHeaderFontSize;
			reportOptions.HeaderFontStyle = DefaultHeaderFontStyle;

			reportOptions.FooterTableElementManager = DefaultFooterTableElementManager;
			reportOptions.FooterFontFamilyName = DefaultFooterFontFamilyName;
			reportOptions.FooterFontSize = DefaultFooterFontSize;
			reportOptions.FooterFontStyle = DefaultFooterFontStyle;

			reportOptions.LeftMargin = DefaultLeftMargin;
			reportOptions.RightMargin = DefaultRightMargin;
			reportOptions.TopMargin = DefaultTopMargin;
			reportOptions.BottomMargin = DefaultBottomMargin;
		}

		//////////////////////////////////////////////////////////////////////////
		/// <summary>
		///  Loads the specified IReportOptions options from the global,
		///  user generic IReportOptions options.
		/// </summary>
		/// <param name="reportOptions"> 
		/// IReportOptions to load from user storage.
		/// </param>
		//////////////////////////////////////////////////////////////////////////
		public void LoadSettingsFromGlobal( IReportOptions reportOptions )
		{
			// This instance's own managers are handed to the target's setters, so what the target
			// keeps depends on its setter; a target of this class copies the rows into its own
			// managers instead of taking over these objects.
			reportOptions.HeaderTableElementManager = HeaderTableElementManager;
			reportOptions.HeaderFontFamilyName = HeaderFontFamilyName;
			reportOptions.HeaderFontSize = HeaderFontSize;
			reportOptions.HeaderFontStyle = HeaderFontStyle;

			reportOptions.FooterTableElementManager = FooterTableElementManager;
			reportOptions.FooterFontFamilyName = FooterFontFamilyName;
			reportOptions.FooterFontSize = FooterFontSize;
			reportOptions.FooterFontStyle = FooterFontStyle;

			reportOptions.LeftMargin = LeftMargin;
			reportOptions.RightMargin = RightMargin;
			reportOptions.TopMargin = TopMargin;
			reportOptions.BottomMargin = BottomMargin;
		}

		//////////////////////////////////////////////////////////////////////////
		/// <summary>
		///  Saves the specified IReportOptions options to the global,
		///  user generic IReportOptions options
		/// </summary>
		/// <param name="reportOptions"> 
		/// IReportOptions options to save to global options.
		/// </param>
		//////////////////////////////////////////////////////////////////////////
		public void LoadSettingsToGlobal( IReportOptions reportOptions )
		{
			// Passing this object is allowed: each table setter then receives its own manager, and
			// the ReferenceEquals check in CopyTableToElementManager returns early instead of
			// clearing the table that is about to be copied.
			HeaderTableElementManager = reportOptions.HeaderTableElementManager;
			HeaderFontFamilyName = reportOptions.HeaderFontFamilyName;
			HeaderFontSize = reportOptions.HeaderFontSize;
			HeaderFontStyle = reportOptions.HeaderFontStyle;

			FooterTableElementManager = reportOptions.FooterTableElementManager;
			FooterFontFamilyName = reportOptions.FooterFontFamilyName;
			FooterFontSize = reportOptions.FooterFontSize;
			FooterFontStyle = reportOptions.FooterFontStyle;

			LeftMargin = reportOptions.LeftMargin;
			RightMargin = reportOptions.RightMargin;
			TopMargin = reportOptions.TopMargin;
			BottomMargin = reportOptions.BottomMargin;
		}

		#endregion //Load and Save Methods

		#region Public Properties

		public ReportHeaderFooterTableElementManager HeaderTableElementManager
		{
			get
			{
				return m_headerTableElementManager;
			}
			set
			{
				// The stored manager is never swapped for value; its rows are replaced with
				// value's rows, so a reference taken earlier from the getter stays the live one
				// and edits made through it change these options.
				CopyTableToElementManager(value, m_headerTableElementManager);
			}
		}
		public string HeaderFontFamilyName
		{
			get
			{
				return m_headerFontFamilyName;
			}
			set
			{
				m_headerFontFamilyName = value;
			}
		}
		public float HeaderFontSize
		{
			get
			{
				return m_headerFontSize;
			}
			set
			{
				m_headerFontSize = value;
			}
		}
		public int HeaderFontStyle
		{
			get
			{
				return m_headerFontStyle;
			}
			set
			{
				m_headerFontStyle = value;
			}
		}

		public ReportHeaderFooterTableElementManager FooterTableElementManager
		{
			get
			{
				return m_footerTableElementManager;
			}
			set
			{
				// Same copy-into-existing rule as the header table: the footer manager object
				// itself is kept for the life of this instance.
				CopyTableToElementManager(value, m_footerTableElementManager);
			}
		}
		public string FooterFontFamilyName
		{
			get
			{
				return m_footerFontFamilyName;
			}
			set
			{
				m_footerFontFamilyName = value;
			}
		}
		public float FooterFontSize
		{
			get
			{
				return m_footerFontSize;
			}
			set
			{
				m_footerFontSize = value;
			}
		}
		public int FooterFontStyle
		{
			get
			{
				return m_footerFontStyle;
			}
			set
			{
				m_footerFontStyle = value;
			}
		}

		public double LeftMargin
		{
			get
			{
				return m_doubleLeftMargin;
			}
			set
			{
				m_doubleLeftMargin = value;
			}
		}
		public double RightMargin
		{
			get
			{
				return m_doubleRightMargin;
			}
			set
			{
				m_doubleRightMargin = value;
			}
		}
		public double TopMargin
		{
			get
			{
				return m_doubleTopMargin;
			}
			set
			{
				m_doubleTopMargin = value;
			}
		}
		public double BottomMargin
		{
			get
			{
				return m_doubleBottomMargin;
			}
			set
			{
				m_doubleBottomMargin = value;
			}
		}

		public string XMLDefinitionFilename
		{
			get
			{
				return m_xmlDefinitionFilename;
			}
			set
			{
				m_xmlDefinitionFilename = value;
			}
		}

		/// <summary>
		/// Base data is read first, so the stream must hold what Write produced in the same order:
		/// base data, then this class's element. The cast throws InvalidCastException when the
		/// stream is not an XML read stream.
		/// </summary>
		public override void Read( IStorageReadStream astream , int aiVersion )
		{
			base.Read( astream , aiVersion );
			IStorageXmlReadStream storageXmlReadStream = ( IStorageXmlReadStream )astream;

			// For versions above 1 the reader first moves to the next content node, the element
			// written by Write below; version 1 data is read from the node already current.
			if ( aiVersion > 1 )
			{
				storageXmlReadStream.NextContentNode();
			}

			// The table is read before the font attributes, matching the order in Write; each
			// attribute that is absent falls back to its Default value, so older data without it
			// still loads.
			HeaderTableElementManager.Read( astream , aiVersion );
			HeaderFontFamilyName = storageXmlReadStream.ReadStringAttribute( 
				"HeaderFontFamilyName" , DefaultHeaderFontFamilyName );
			// The size is stored as a double and narrowed back to float here, so a size written as
			// 12.0 reads back as 12f.
			HeaderFontSize = ( float )storageXmlReadStream.ReadDoubleAttribute( 
				"HeaderFontSize" , DefaultHeaderFontSize );
			HeaderFontStyle = storageXmlReadStream.ReadIntAttribute( 
				"HeaderFontStyle" , DefaultHeaderFontStyle );

			FooterTableElementManager.Read( astream , aiVersion );
			FooterFontFamilyName = storageXmlReadStream.ReadStringAttribute( 
				"FooterFontFamilyName" , DefaultFooterFontFamilyName );
			FooterFontSize = ( float )storageXmlReadStream.ReadDoubleAttribute( 
				"FooterFontSize" , DefaultFooterFontSize );
			FooterFontStyle = storageXmlReadStream.ReadIntAttribute( 
				"FooterFontStyle" , DefaultFooterFontStyle );
		}

		public override void Write( IStorageWriteStream astream )
		{
			base.Write( astream );
			IStorageXmlWriteStream storageXmlWriteStream = ( IStorageXmlWriteStream )astream;

			// Everything from here to WriteEndElement is nested in one ReportOptions element
			// placed after whatever the base class wrote; Read steps into it with NextContentNode.
			storageXmlWriteStream.WriteStartElement( "ReportOptions" );
			HeaderTableElementManager.Write( astream );
			astream.WriteAttribute( "HeaderFontFamilyName" , HeaderFontFamilyName );
			astream.WriteAttribute( "HeaderFontSize" , ( double )HeaderFontSize );
			astream.WriteAttribute( "HeaderFontStyle" , HeaderFontStyle );

			FooterTableElementManager.Write( astream );
			astream.WriteAttribute( "FooterFontFamilyName" , FooterFontFamilyName );
			astream.WriteAttribute( "FooterFontSize" , ( double )FooterFontSize );
			astream.WriteAttribute( "FooterFontStyle" , FooterFontStyle );

			storageXmlWriteStream.WriteEndElement();
		}

		#endregion //Public Properties

		#region Implementaton constants

		/////////////////////////////////////////////////////////////////////////
		// Default Header/Footer Settings

		protected ReportHeaderFooterTableElementManager DefaultHeaderTableElementManager
		{
			get
			{
				// The default header has one row whose centre cell holds the report title token;
				// the value returned by Add() is passed to ElementAt to reach the new row so its
				// cells can be set.
				ReportHeaderFooterTableElementManager HeaderTableElementManager = 
					new ReportHeaderFooterTableElementManager( 
						REPORT_HEADER_TABLE_ELEMENT_MANAGER_NAME , 
						INITIAL_HEADER_FOOTER_CAPACITY );

				ReportHeaderFooterTableElement HeaderTableElement =
					( ReportHeaderFooterTableElement )HeaderTableElementManager.ElementAt(
					HeaderTableElementManager.Add() );

				HeaderTableElement.CenterAlignment = ReportOptionsDynamicVariableTokens.ReportTitle;

				return HeaderTableElementManager;
			}
		}

		protected string DefaultHeaderFontFamilyName
		{
			get
			{
				// Looked up in TextManager.Current each time this getter runs, so the value
				// follows whatever text resources are current at that moment.
				return TextManager.Current[ "DefaultHeaderTextFontFamilyName" ];
			}
		}
		protected float DefaultHeaderFontSize
		{
			get
			{
				// Header text defaults to 12 point and footer text to 7 point, both with style 0.
				return 12.0f;
			}
		}
		protected int DefaultHeaderFontStyle
		{
			get
			{
				return 0;
			}
		}

		protected ReportHeaderFooterTableElementManager DefaultFooterTableElementManager
		{
			get
			{
				ReportHeaderFooterTableElementManager FooterTableElementManager =
					new ReportHeaderFooterTableElementManager( 
						REPORT_FOOTER_TABLE_ELEMENT_MANAGER_NAME , 
						INITIAL_HEADER_FOOTER_CAPACITY );

				// The default footer has two rows: file name, name and product info on the first;
				// date and time, info and pagination on the second.
				ReportHeaderFooterTableElement FooterTableElement =
					( ReportHeaderFooterTableElement )FooterTableElementManager.ElementAt(
					FooterTableElementManager.Add() );

				FooterTableElement.LeftAlignment = ReportOptionsDynamicVariableTokens.ProjFileName;
				FooterTableElement.CenterAlignment = ReportOptionsDynamicVariableTokens.BentleyName;
				FooterTableElement.RightAlignment = ReportOptionsDynamicVariableTokens.ProductInfo;

				FooterTableElement =
					( ReportHeaderFooterTableElement )FooterTableElementManager.ElementAt(
					FooterTableElementManager.Add() );

				FooterTableElement.LeftAlignment = ReportOptionsDynamicVariableTokens.DateTime;
				FooterTableElement.CenterAlignment = ReportOptionsDynamicVariableTokens.BentleyInfo;
				FooterTableElement.RightAlignment = ReportOptionsDynamicVariableTokens.Pagination;

				return FooterTableElementManager;
			}
		}

		protected string DefaultFooterFontFamilyName
		{
			get
			{
				return TextManager.Current[ "DefaultFooterTextFontFamilyName" ];
			}
		}
		protected float DefaultFooterFontSize
		{
			get
			{
				return 7.0f;
			}
		}
		protected int DefaultFooterFontStyle
		{
			get
			{
				return 0;
			}
		}

		/////////////////////////////////////////////////////////////////////////
		// Default Margin Settings

		protected double DefaultLeftMargin
		{
			get
			{
				// All four margins default to 1.0 and are set by the constructor and by
				// LoadFactoryDefaults.
				return 1.0d;
			}
		}
		protected double DefaultRightMargin
		{
			get
			{
				return 1.0d;
			}
		}
		protected double DefaultTopMargin
		{
			get
			{
				return 1.0d;
			}
		}
		protected double DefaultBottomMargin
		{
			get
			{
				return 1.0d;
			}
		}

		#endregion //Implementaton constants

		#region Helper methods

		/////////////////////////////////////////////////////////////////////////
		// CopyTableToElementManager
		//
		//		Sets element manager table to table passed in.  Does so by clearing
		//		the current table, then setting each new table element.
		//
		private void CopyTableToElementManager(
			ReportHeaderFooterTableElementManager sourceTable, 
			ReportHeaderFooterTableElementManager targetTable)
		{
			// Source and target are the same object when options are copied from themselves, as in
			// LoadSettingsToGlobal(this); clearing first would then erase the very rows meant to
			// be copied.
			if ( ReferenceEquals( sourceTable , targetTable ) )
			{
				return;
			}
			// Rows are replaced, not merged: afterwards the target holds exactly the source's rows
			// in the source's order, and an empty source leaves it empty. If sourceTable is null,
			// the target has already been cleared when the Count access throws.
			targetTable.Clear();
			for (int i = 0; i < sourceTable.Count; i++)
			{
				// Elements are added one by one through Add, keeping their index order; the cast
				// assumes every row in the source is a ReportHeaderFooterTableElement.
				targetTable.Add( ( ReportHeaderFooterTableElement )sourceTable.ElementAt( i ) );
			}
		}

		#endregion //Helper methods

		#region Instance Data

		// Header options
		private string m_headerFontFamilyName;
		private float m_headerFontSize;
		private int m_headerFontStyle;

		// Footer options
		private string m_footerFontFamilyName;
		private float m_footerFontSize;
		private int m_footerFontStyle;

		// Margin options
		private double m_doubleLeftMargin;
		private double m_doubleRightMargin;
		private double m_doubleTopMargin;
		private double m_doubleBottomMargin;

		// Xml designer options
		// Xml definition filename
		private string m_xmlDefinitionFilename;

		#endregion //Instance Data

		#region Constants

		// Header/Footer file name constants
		private const int INITIAL_HEADER_FOOTER_CAPACITY = 10; //ten element capacity
		/// <summary>
		/// These names are given both to the stored managers below and to the managers built by the
		/// Default getters, so copies and defaults carry the same table name.
		/// </summary>
		private const string REPORT_HEADER_TABLE_ELEMENT_MANAGER_NAME = "ReportHeaderTableElementManager";
		private const string REPORT_FOOTER_TABLE_ELEMENT_MANAGER_NAME = "ReportFooterTableElementManager";

		#endregion //Constants

		#region Instance Data

		// Header/footer tables
		private ReportHeaderFooterTableElementManager m_headerTableElementManager 
			= new ReportHeaderFooterTableElementManager( 
			REPORT_HEADER_TABLE_ELEMENT_MANAGER_NAME , 
			INITIAL_HEADER_FOOTER_CAPACITY );
		/// <summary>
		/// Created here rather than in the constructor so that the table setters, which copy into
		/// this object, already have a target when the constructor body runs.
		/// </summary>
		private ReportHeaderFooterTableElementManager m_footerTableElementManager 
			= new ReportHeaderFooterTableElementManager( 
			REPORT_FOOTER_TABLE_ELEMENT_MANAGER_NAME , 
			INITIAL_HEADER_FOOTER_CAPACITY );

		#endregion //Instance Data
	}

	#endregion //ReportableGlobalUserOptions Class
}
