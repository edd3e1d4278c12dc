/*
 * Reads one header or footer report row from the current XML node into the manager given at
 * construction. It appends a new row, then reads its Left, Center and Right attributes. Each value
 * has its %(token) placeholders rewritten to localized token names, and the results are stored as
 * the row's three alignment texts.
 */
#region Using Directives

using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.WcdXmlReader.Support.StorageElements
{
	public class CustomReportRowStorageAtom : WcdXmlStorageAtomBase, IStorageAtom, INamable
	{
		/// <summary>
		/// The header or footer row list chosen by the caller; every Read adds its row here.
		/// </summary>
		private ReportHeaderFooterTableElementManager m_reportOptionsManager;

		public CustomReportRowStorageAtom( IProjectApplicationModel applicationModel, ReportHeaderFooterTableElementManager reportOptionsManager )
			: base( applicationModel )
		{
			m_reportOptionsManager = reportOptionsManager;
		}


		#region IStorageAtom Members

		public void Read(IStorageReadStream stream, int version)
		{
			IStorageXmlReadStream xstream = stream as IStorageXmlReadStream;
			// Add returns the new row's index, which ElementAt uses to fetch the row. Each Read
			// call therefore appends exactly one row, so N row nodes give N rows.
			int newElement = m_reportOptionsManager.Add();
			ReportHeaderFooterTableElement element = m_reportOptionsManager.ElementAt( newElement ) as ReportHeaderFooterTableElement;

			//  Left
			string reportString = xstream.ReadStringAttribute( "Left" );
			string attributeString = ReplaceWcdArguments( reportString );
			element.LeftAlignment = attributeString;
			
			//  Center
			reportString = xstream.ReadStringAttribute( "Center" );
			attributeString = ReplaceWcdArguments( reportString );
			element.CenterAlignment = attributeString;

			//  Right
			reportString = xstream.ReadStringAttribute( "Right" );
			attributeString = ReplaceWcdArguments( reportString );
			element.RightAlignment = attributeString;
		}

		/// <summary>
		/// Applies ten token replacements in a fixed order, each working on the result of the one
		/// before. Text not written as %(name) is left as it is. The new names come from
		/// TextManager.Current, so the result depends on the text resources loaded at read time.
		/// </summary>
		string ReplaceWcdArguments( string reportString )
		{
			string stringOld;
			string stringNew;

			string attributeString = reportString;
			stringOld = "Company";
			stringNew = TextManager.Current[ "ReportOptionsDynamicVariableTokens.Company" ];
			attributeString = ReplaceWcdArguments( attributeString, stringOld, stringNew );

			stringOld = "DateTime";
			stringNew = TextManager.Current[ "ReportOptionsDynamicVariableTokens.DateTime" ];
			attributeString = ReplaceWcdArguments( attributeString, stringOld, stringNew );

			// The legacy token SyrofenInfo maps to the resource key that ends in BentleyInfo.
			stringOld = "SyrofenInfo";
			stringNew = TextManager.Current[ "ReportOptionsDynamicVariableTokens.BentleyInfo" ];
			attributeString = ReplaceWcdArguments( attributeString, stringOld, stringNew );

			stringOld = "Pagination";
			stringNew = TextManager.Current[ "ReportOptionsDynamicVariableTokens.Pagination" ];
			attributeString = ReplaceWcdArguments( attributeString, stringOld, stringNew );

			stringOld = "ProductInfo";
			stringNew = TextManager.Current[ "ReportOptionsDynamicVariableTokens.ProductInfo" ];
			attributeString = ReplaceWcdArguments( attributeString, stringOld, stringNew );

			stringOld = "ProjDir";
			stringNew = TextManager.Current[ "ReportOptionsDynamicVariableTokens.ProjDirectory" ];
			attributeString = ReplaceWcdArguments( attributeString, stringOld, stringNew );

			stringOld = "ProjEngineer";
			stringNew = TextManager.Current[ "ReportOptionsDynamicVariableTokens.ProjEngineer" ];
			attributeString = ReplaceWcdArguments( attributeString, stringOld, stringNew );

			stringOld = "ProjFileName";
			stringNew = TextManager.Current[ "ReportOptionsDynamicVariableTokens.ProjFileName" ];
			attributeString = ReplaceWcdArguments( attributeString, stringOld, stringNew );

			stringOld = "ProjStoreFileName";
			stringNew = TextManager.Current[ "ReportOptionsDynamicVariableTokens.ProjStoreFileName" ];
			attributeString = ReplaceWcdArguments( attributeString, stringOld, stringNew );

			stringOld = "ProjTitle";
			stringNew = TextManager.Current[ "ReportOptionsDynamicVariableTokens.ProjTitle" ];
			attributeString = ReplaceWcdArguments( attributeString, stringOld, stringNew );

			return attributeString;
		}

		string ReplaceWcdArguments( string reportString, string stringOld, string stringNew )
		{
			// Only the full wrapped form is matched. If the resource for Pagination gives "Page",
			// then "Footer %(Pagination)" becomes "Footer %(Page)", while a bare "Pagination"
			// stays unchanged. Because the closing parenthesis is part of the match,
			// "%(ProjFileName)" does not match inside "%(ProjStoreFileName)".
			return reportString.Replace( "%(" + stringOld + ")", "%(" + stringNew + ")" );
		}

		#endregion

		#region INamable Members

		public string Name
		{
			get { return "CustomReportRow"; }
		}

		#endregion
	}
}
