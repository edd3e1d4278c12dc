/*
 * Editor model for a collection field list that is ordered, resettable, domain-bound and tabular.
 * It also provides field definitions for each row, bulk data initialization, a graph model and a
 * report section for a given row.
 */
using System.Collections;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Adapting
{
	public interface ICollectionFieldListManagerEditorModel : IOrderedEditorModel, IResetableEditorModel, IDomainElementEditorModel, ITableEditorModel
	{
		IList FieldDefinitionsForRow ( int aintRow );
		void InitializeData ( object[] arrobjects );
		IGraphModel GraphModel();
		IReportSection ReportSectionForRow(IReportGenerator reportGenerator, int row);
	}
}
