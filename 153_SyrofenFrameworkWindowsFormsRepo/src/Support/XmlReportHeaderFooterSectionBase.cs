/*
 * Turns the rows of a header/footer layout table into a grid of translated strings, one row per
 * table element and three columns for left, center and right text. BuildControlsImpl records the
 * project, page size and title, and fills the dynamic-variable map. LayoutControlsImpl must run
 * after it and rebuilds LayoutText from the current table each time. Each cell's %(word) tokens
 * are replaced with map values, and unknown tokens stay as written.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Support;

namespace Syrofen.Framework.Windows.Forms.Reporting.Support
{
	#region XmlReportHeaderFooterSectionBase
	/// Name:XmlReportHeaderFooterSectionBase
	/// 
	/// Description: 
	///		The abstract base class for report sections: report header, and footer. 
	/// 
	///	Collaborates with:ReportSectionDefinitionBase 
	///
	///
	public abstract class XmlReportHeaderFooterSectionBase : ReportSectionDefinitionBase
	{
		public XmlReportHeaderFooterSectionBase(ReportHeaderFooterTableElementManager textLayoutTableManager, 
												 Font font, 
										         IApplicationModel aapplicationModel)
			:base(textLayoutTableManager,font,aapplicationModel)
		{m_layoutText= null;}

		public override void AdjustControls(float pageWidth)
		{}

		public override void Dispose()
		{}

		#region Header/Footer Layout
		public string[][] LayoutText
		{
			get{return m_layoutText;}
		}

		#region Create Header/Footer
		protected override void BuildControlsImpl(params Object[] arguments)
		{
			// Arguments must be, in order, an IProject, the page width and height as boxed floats,
			// and the report title. A boxed double for a size fails the unboxing cast.
			if (arguments.Length!=4)
			{
				throw new ArgumentOutOfRangeException("Must have 4 arguments");
			}
			Project = (IProject)arguments[0];
			EffectivePageWidth = (float)arguments[1];	
			EffectivePageHeight = (float)arguments[2];	
			ReportTitle = (string)arguments[3];
			// Fills the dynamic-variable map now, so layout can translate tokens against this
			// project and title.
			InitializeDynamicVariables(Project,ApplicationModel.Description,ReportTitle);
			ControlsBuilt=true;
		}

		// get most recent data from Layout Table Manager
		protected override void LayoutControlsImpl(params Object[] arguments)
		{
			// Guards against layout before build, when the project and variable map have not been
			// set.
			if (!ControlsBuilt)
			{
				throw new System.ApplicationException("Controls not yet built.  You must build the controls before laying them out.");
			}
			// Reallocated on every call, so rows added to or removed from the table manager since
			// the last layout are reflected.
			m_layoutText= new string[LayoutTableManager.Count][];
			for (int i=0;i<LayoutTableManager.Count;i++)
			{
				ReportHeaderFooterTableElement element= (ReportHeaderFooterTableElement)LayoutTableManager.ElementAt(i);
				PopulateRow(element,i);
			}
		}

		protected bool PopulateRow(ReportHeaderFooterTableElement element, int row)
		{
			// A two-slot exchange array: slot 0 carries the raw cell text into
			// TranslateDynamicVariable, and slot 1 brings the translated text back.
			string[] s= new string[2];
			m_layoutText[row]= new string[3];

			//Left
			s.SetValue(element.LeftAlignment,0);
			TranslateDynamicVariable(s);
			m_layoutText[row][0]=s[1];
			//Center
			s.SetValue(element.CenterAlignment,0);
			TranslateDynamicVariable(s);
			m_layoutText[row][1]=s[1];
			//Right
			s.SetValue(element.RightAlignment,0);
			TranslateDynamicVariable(s);
			m_layoutText[row][2]=s[1];

			// Returns true on every path.
			return true;
		}
		#endregion
		 
		// implements  translation of the configuration translation incl translation of tokens
		protected override void TranslateDynamicVariable(object varValue)
		{
			string[] s= (string[])varValue;
			string langString=string.Empty;
			// A null cell becomes an empty string, so the row gets an empty entry rather than
			// null.
			if (s[0]!=null)
			{
				langString = s[0].ToString();
			}

			Regex regex= new Regex("%\\(\\w+\\)");
			MatchCollection mc= regex.Matches(langString);
			for (int i=0;i<mc.Count;i++)
			{
				// Strips %( and ) to get the key; for example, %(Abc) gives Abc. With Abc mapped
				// to Joe, the text Hi %(Abc)! becomes Hi Joe!.
				string 	propertyString=Regex.Match(mc[i].Value,"\\w+").Value;
				if (DynamicVariablesMap.Contains(propertyString))
				{
					// Replaces every occurrence of the token at once, so a repeated token in the
					// match list finds nothing left to replace on later passes.
					langString=Regex.Replace(langString,string.Format("%\\({0}\\)", propertyString),(string)DynamicVariablesMap[propertyString]);
				}

			}
			s.SetValue(langString,1);
		}
		#endregion

		#region Abstract Properties and Protected Methods
		protected bool  ControlsBuilt
		{
			get{return m_boolControlsBuilt;}
			set{m_boolControlsBuilt=value;}
		}
		protected abstract string BandName
		{
			get;
		}

		protected IProject Project
		{
			get{return m_project;} 
			set{m_project=value;}
		}
		protected float EffectivePageWidth
		{
			get{return m_effectivePageWidth;} 
			set{m_effectivePageWidth=value;}
		}
		protected float EffectivePageHeight
		{
			get{return m_effectivePageHeight;} 
			set{m_effectivePageHeight=value;}
		}
		protected string ReportTitle
		{
			get{return m_stringReportTitle;} 
			set{m_stringReportTitle= value;}
		}
		#endregion

		#region member variables
		private bool  m_boolControlsBuilt;
		private IProject m_project;
		private float m_effectivePageWidth;
		private float m_effectivePageHeight;
		private string m_stringReportTitle;		
		private string[][] m_layoutText= null;
		#endregion
	}
	#endregion

}
