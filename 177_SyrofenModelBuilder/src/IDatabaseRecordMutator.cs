/*
 * Write-side counterpart of IDatabaseRecordAccessor; IExternalDatabaseType inherits both.
 * BeginLoadData and EndLoadData bracket a batch of writes. The three geometry setters take the
 * record's key value with point, polyline or polygon coordinates. AddRecord reports failure
 * through its bool result and detailedError.
 */
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.ModelBuilder.Support;

namespace Syrofen.ModelBuilder
{
	public interface IDatabaseRecordMutator
	{
		void BeginLoadData();
		void EndLoadData();

		bool IsFieldReadOnly(string fieldname, IExternalTableLink atablelink, IExternalDatabaseLink aexdblink);
		int GetFieldMaxLength(string fieldname);
		void SetField(string fieldname, object fieldValue);
		
		void SetGeometry(string keyValue, IExternalTableLink tableLink, IModelBuilderCoordinates point);
		void SetLinkGeometry(string keyValue, IExternalTableLink tableLink, ModelBuilderCoordinatesList points, bool shouldWriteTopology, string startNode, string stopNode, int linkId, IStatusResultTracker statusTracker);
		void SetPolygonGeometry(string keyValue, IExternalTableLink tableLink, GeometryPoint[][] points);

		bool AddRecord(string keyField, object keyValue, out string detailedError);
		bool DeleteCurrentRecord();
	}
}
