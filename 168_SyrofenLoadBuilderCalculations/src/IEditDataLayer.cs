/*
 * Declares edits to a data layer: creating fields, adding records with geometry and value pairs,
 * setting values or geometry, and begin/end update calls.
 */
using Syrofen.Support.Support;

namespace Syrofen.LoadBuilder.Calculations
{

	public interface IEditDataLayer
	{
		void CreateField(string name, Support.Support.FieldDataType type);
		void AddNew(object geometry, Pair[] values);
		void BeginUpdate();
		void EndUpdate();
		void SetInt32Value(string fieldName, int value);
		void SetGeometry(object geometry);
		void SetGeometryNative(System.IntPtr geometry);
	}
}
