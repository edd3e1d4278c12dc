/*
 * Provides the shared machinery for report header and footer sections: a table of layout rows, a
 * font, and a map of dynamic variables used to replace tokens in row text. Callers run
 * BuildControls and then LayoutControls, which delegate to the subclass Impl methods. When the
 * licensed feature set reports a special license, the constructor adds a temporary row carrying
 * the AcademicLicense token, and LayoutControls deletes it after the subclass layout pass. Helper
 * methods classify cell text as pagination, image, empty or plain text, and pull out image paths
 * and pagination pieces by regular expression.
 */
using System;
using System.Drawing;

using System.Collections;
using System.Globalization;

using System.Text.RegularExpressions;

using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;


using Syrofen.Framework.Windows.Forms.Support;

namespace Syrofen.Framework.Windows.Forms.Reporting.Support
{
	/// <summary>
	/// Summary description for ReportSectionDefinitionBase.
	/// </summary>
	public abstract class ReportSectionDefinitionBase : IReportSectionDefinition
	{
		#region Constructors
		/// <summary>
		/// The license check, and with it the temporary row, is skipped when no application model
		/// is given.
		/// </summary>
		public ReportSectionDefinitionBase(ReportHeaderFooterTableElementManager textLayoutTableManager, Font font, IApplicationModel aapplicationModel) 
		{
			m_applicationModel = aapplicationModel;
			m_textLayoutTableManager= textLayoutTableManager;
			m_font= font;
			if (m_applicationModel!=null)
			{
				CheckLicense();
			}
		}
		#endregion
		#region IReportSectionDefinition
		public void BuildControls(params object[] arguments)
		{
			BuildControlsImpl(arguments);
		}
		
		public void LayoutControls(params object[] arguments)
		{
			// The subclass lays out first, so the temporary license row is included in that pass
			// before it is deleted from the table manager.
			LayoutControlsImpl(arguments);
			if (RemoveTempRow)			
			{
				// The stored index is deleted only if it is still within the table's bounds. The
				// flag is cleared either way, so a second call deletes nothing.
				if (m_intId>-1 && m_intId<LayoutTableManager.Count)
				{
					LayoutTableManager.Delete(m_intId);
				}
				RemoveTempRow=false;
			}		
		}

		
		public virtual void AdjustControls(float pageWidth) {}
		public virtual void Dispose() {}
		
		public virtual IList ReportControls
		{
			get    {return m_reportControls;}
		}
		#endregion
		#region Abstract methods
		protected abstract void BuildControlsImpl(params object[] arguments);
		protected abstract void LayoutControlsImpl(params object[] arguments);
		protected abstract void TranslateDynamicVariable(object acontrol);
		#endregion
		#region Protected Methods and Properties
		protected float MeasureControlHeight(MeasureStringDelegate measureStringDelegate)
		{
			string teststring = "TestStringSample";
			// Returns the height of a fixed sample string in the section font, plus a fixed .02.
			return measureStringDelegate(teststring, m_font).Height + .02F;
		}

		protected void InitializeDynamicVariables(IProject project, IApplicationDescription applicationDescription, string reportName)
		{
			// Each call replaces the map, so values reflect the project and time of the latest
			// call. Keys are the letter run of each token, as ExtractStringKeyFromToken returns
			// it.
			m_dynamicVariablesMap=new Hashtable(11);
			DynamicVariablesMap[ExtractStringKeyFromToken(ReportOptionsDynamicVariableTokens.Company)]=project.Options.Company;
			DynamicVariablesMap[ExtractStringKeyFromToken(ReportOptionsDynamicVariableTokens.DateTime)]=DateTime.Now.Date.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
			DynamicVariablesMap[ExtractStringKeyFromToken(ReportOptionsDynamicVariableTokens.BentleyInfo)]=TextManager.Current["bentleySystemsAddress"];
			DynamicVariablesMap[ExtractStringKeyFromToken(ReportOptionsDynamicVariableTokens.BentleyName)]= TextManager.Current["bentleySystemsInc"];
			DynamicVariablesMap[ExtractStringKeyFromToken(ReportOptionsDynamicVariableTokens.Pagination)]="page_x of x";
			DynamicVariablesMap[ExtractStringKeyFromToken(ReportOptionsDynamicVariableTokens.ProductInfo)]= TextManager.Current["hfwfds.BasicReportFooterSectionFieldControlApplicationDescriptionDisplayVersionNumber",applicationDescription.Label,applicationDescription.DisplayVersion];
			DynamicVariablesMap[ExtractStringKeyFromToken(ReportOptionsDynamicVariableTokens.ProjDirectory)]=System.IO.Path.GetDirectoryName(project.FullPath);
			DynamicVariablesMap[ExtractStringKeyFromToken(ReportOptionsDynamicVariableTokens.ProjEngineer)]=project.Options.Engineer;
			DynamicVariablesMap[ExtractStringKeyFromToken(ReportOptionsDynamicVariableTokens.ProjFileName)]=System.IO.Path.GetFileName(project.FullPath);
			DynamicVariablesMap[ExtractStringKeyFromToken(ReportOptionsDynamicVariableTokens.ProjStoreFileName)]=project.FullPath;
			// A null report name becomes an empty string, and an empty project title falls back to
			// the project label.
			DynamicVariablesMap[ExtractStringKeyFromToken(ReportOptionsDynamicVariableTokens.ReportTitle)]=(reportName!=null)? reportName: string.Empty;
			DynamicVariablesMap[ExtractStringKeyFromToken(ReportOptionsDynamicVariableTokens.ProjTitle)]=(project.Options.Title!="")? project.Options.Title: project.Label;
			// Requires a non-null application model, unlike the constructor, which tolerates null.
			DynamicVariablesMap[ExtractStringKeyFromToken(ReportOptionsDynamicVariableTokens.AcademicLicense)]=ApplicationModel.LicensedFeatureSet.SpecialLicenseString;
			DynamicVariablesMap[ExtractStringKeyFromToken(ReportOptionsDynamicVariableTokens.ScenarioLabel)]= GetActiveScenarioLabel(project);
		}

		protected string GetActiveScenarioLabel(IProject project)
		{
			// Non-domain projects, and domain projects whose active scenario ID is 0 or less, give
			// an empty label.
			if (project is IDomainProject)
			{
				IDomainProject domainProject = (IDomainProject)project;
				int activeScenarioID= domainProject.DomainDataSet.ScenarioManager.ActiveScenarioID;
				if (activeScenarioID>0)
				{
					// Reads the scenario's Label field for the active ID and formats it through
					// the ActiveScenarioDisplayLabel text resource.
					IField field= domainProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Scenario, 0);
					return TextManager.Current["ActiveScenarioDisplayLabel", (string)field.GetValue(activeScenarioID)];
				}
				return string.Empty;
			}
			return string.Empty;
		}

		protected string ExtractStringKeyFromToken(string token)
		{
			// Returns the first run of ASCII letters in the token; for example, %(Abc) gives Abc.
			// A token with no letters gives an empty string.
			Regex r= new Regex("[a-zA-Z]+");
			Match m= r.Match(token);
			return m.Value;
		}
		
		protected bool ContainsImageVariable(string text)
		{
			Regex regex= new Regex("\\w+");
			// Takes the first word run of the Image token and looks for %( followed by that word
			// and a later closing parenthesis. With the word Img, x %(Img "a.png") y matches. The
			// match is by prefix, so %(ImgX) also matches.
			string tokenToFind= regex.Match(ReportOptionsDynamicVariableTokens.Image).Value;
			Regex regex2= new Regex(string.Format("%\\({0}.*\\)",tokenToFind));
			Match m= regex2.Match(text);
			return m.Success;
		}

		protected bool ContainsPaginationVariable(string text)
		{
			Regex regex= new Regex("\\w+");
			// Applies the same prefix test as ContainsImageVariable, using the word from the
			// Pagination token.
			string tokenToFind= regex.Match(ReportOptionsDynamicVariableTokens.Pagination).Value;
			Regex regex2= new Regex(string.Format("%\\({0}.*\\)",tokenToFind));
			Match m= regex2.Match(text);
			return m.Success;
		}

		protected string ExtractImagePath(string text)
		{
			Regex regex= new Regex("\\w+");
			string tokenToFind= regex.Match(ReportOptionsDynamicVariableTokens.Image).Value;
			// Captures the text between %(word plus one whitespace character and a quote, and the
			// last quote-parenthesis pair. With the word Img, %(Img "c:/a.bmp") gives c:/a.bmp;
			// text with no match gives an empty string.
			Regex regex2= new Regex( string.Format("(?<=%\\({0}\\s\").+(?=\"\\))",tokenToFind));
			Match m= regex2.Match(text);
			return m.Value;
		}

		protected string[] ExtractPaginationLayout(string text)
		{
			Regex regex= new Regex("\\w+");
			string tokenToFind= regex.Match(ReportOptionsDynamicVariableTokens.Pagination).Value;
			// Splits text into the pagination token and the runs around it. With the word Pg, Page
			// %(Pg) end gives "Page ", "%(Pg)" and " end". Text without the token comes back as
			// one piece per line, and empty text gives an empty array.
			Regex regex2= new Regex( string.Format("%\\({0}\\)|.+(?=%\\({0}\\))|.+",tokenToFind));
			MatchCollection mc= regex2.Matches(text);
			string[] matches= new string[mc.Count];
			for (int i= 0; i < mc.Count; i++)
			{
				matches[i]= mc[i].Value;
			}
			return matches;
		}
		
		protected HeaderFooterType GetHeaderFooterType(ReportHeaderFooterTableElement headerFooterElement, ReportTextAlignment alignment)
		{
			string text= string.Empty;
			// Alignments other than Left, Center and Right leave the text empty, which is
			// classified as None.
			switch (alignment)
			{
				case ReportTextAlignment.Left:
					text=headerFooterElement.LeftAlignment;
					break;
				case ReportTextAlignment.Center:
					text=headerFooterElement.CenterAlignment;
					break;
				case ReportTextAlignment.Right:
					text=headerFooterElement.RightAlignment;
					break;
			}
			// A null cell is traced with the element ID and treated as empty.
			if (text==null)
			{
				text=string.Empty;
				TraceLibrary.WriteLine(HmTraceLevel.Release,this,"GetHeaderFooterType",headerFooterElement.ID.ToString(CultureInfo.InvariantCulture));
			}
			// Side effect: the selected cell text stays readable afterwards through
			// ActiveAlignmentValue.
			ActiveAlignmentValue=text;
			// The checks run in priority order: pagination wins over image, and both win over
			// empty or plain text.
			if( ContainsPaginationVariable(text) )
			{
				return HeaderFooterType.Pagination;
			}
			else if( ContainsImageVariable(text) )
			{
				return HeaderFooterType.Image;
			}
			else if( text.Length==0 )
			{
				return HeaderFooterType.None;
			}
			return HeaderFooterType.Standard;
		}
		
		protected IDictionary DynamicVariablesMap
		{
			get{return m_dynamicVariablesMap;}
		}
			
		protected ReportHeaderFooterTableElementManager LayoutTableManager
		{
			get{return m_textLayoutTableManager;}
		}

		protected Font Font
		{
			get {return m_font;}
		}

		protected IApplicationModel ApplicationModel
		{
			get{return m_applicationModel;}
		}

		protected string ActiveAlignmentValue
		{
			get{return m_stringActiveAlignmentValue;}
			set{m_stringActiveAlignmentValue=value;}
		}
		#endregion			

		#region Private Methods and Properties
	
		#region Check License
		/// <summary>
		/// Chech the current licensing state for special licensing and adjust the table layout accordingly.         
		/// </summary>
		private void CheckLicense()
		{
			// Appends a row whose center cell holds the AcademicLicense token and remembers its
			// index so LayoutControls can remove it.
			if (ApplicationModel.LicensedFeatureSet.IsSpecialLicense())
			{
				m_intId=LayoutTableManager.Add();
				ReportHeaderFooterTableElement ett=(ReportHeaderFooterTableElement)LayoutTableManager.ElementAt(m_intId);
				ett.CenterAlignment=ReportOptionsDynamicVariableTokens.AcademicLicense;
				RemoveTempRow=true;
			}
			else
			{
				RemoveTempRow=false;
			}
		}

		#endregion
		private bool  RemoveTempRow
		{
			get{return m_boolRemoveTempRow;}
			set{m_boolRemoveTempRow=value;}		
		}
		private int Id
		{
			get{return m_intId;}
			set{m_intId=value;}
		}
		#endregion

		#region Member Variables
		private IList m_reportControls=new ArrayList();
		/// <summary>
		/// Null until InitializeDynamicVariables runs.
		/// </summary>
		private IDictionary m_dynamicVariablesMap=null;
		private ReportHeaderFooterTableElementManager m_textLayoutTableManager;
		private IApplicationModel m_applicationModel;
		private Font m_font;
		private bool m_boolRemoveTempRow;
		/// <summary>
		/// Index of the temporary license row; it is meaningful only while RemoveTempRow is true.
		/// </summary>
		private int m_intId;
		private string m_stringActiveAlignmentValue;
		#endregion
	}
}
