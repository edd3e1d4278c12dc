/*
 * Replaces the current project's report footer rows with the rows read from an XML stream. It
 * first deletes every existing footer row, then reads the Count attribute. For each row it moves
 * to the next start node and hands that node to a row reader, which appends one row to the footer
 * manager.
 */
#region Using Directives

using Syrofen.Framework.Application;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.WcdXmlReader.Support.StorageElements
{
	public class CustomReportFooterStorageAtom : WcdXmlStorageAtomBase, IStorageAtom, INamable
	{
		public CustomReportFooterStorageAtom( IProjectApplicationModel applicationModel )
			: base( applicationModel )
		{
		}

		#region IStorageAtom Members

		public void Read( IStorageReadStream stream, int version )
		{
			IStorageXmlReadStream xstream = stream as IStorageXmlReadStream;
			Syrofen.Framework.Manager.ReportHeaderFooterTableElementManager reportOptionsManager = CurrentProject.ProjectReportOptions.FooterTableElementManager;

			//delete stub records
			while( reportOptionsManager.Count > 0 )
			{
				// Deleting index 0 until Count reaches 0 clears the list whatever its size.
				reportOptionsManager.Delete( 0 );
			}

			int count = xstream.ReadIntAttribute( "Count" );
			for( int i = 0; i < count; i++ )
			{
				// Steps past end-element nodes left from the previous row, so the row reader
				// starts on a start node. With Count 0 the loop never runs and the footer stays
				// empty.
				do 
				{
					//advance to actual report row node
					xstream.NextContentNode();
				} 
				while ( xstream.NodeType == System.Xml.XmlNodeType.EndElement );
				
				CustomReportRowStorageAtom reportRow = new CustomReportRowStorageAtom( ProjectApplicationModel, reportOptionsManager );
				reportRow.Read( stream, version );
			}
		}

		public string Name
		{
			get { return "CustomReportFooterOptions"; }
		}

		#endregion
	}
}
