/*
 * Declares per-alternative record access keyed by element ID. It covers local or inherited state
 * for each element, and value reads and writes by field type ID or by field name, each taking a
 * UnitConversionManager unit index.
 */
using Syrofen.Support.Units;

namespace Syrofen.Domain {
	public interface IAlternativeRecord {
		IAlternative Alternative { get; }

		bool IsLocal(int elementID);
		void MakeLocal(int elementID);
		void MakeInherited(int elementID);

		object GetValue(int elementID, int fieldTypeID, UnitConversionManager.UnitIndex unit);
		object GetValue(int elementID, string fieldName, UnitConversionManager.UnitIndex unit);
		void SetValue(int elementID, int fieldTypeID, UnitConversionManager.UnitIndex unit, object newVal);
		void SetValue(int elementID, string fieldName, UnitConversionManager.UnitIndex unit, object newVal);

		/// <summary>
		/// Reads one field across elements as a single IDictionary. The key and value types are not
		/// fixed by this signature.
		/// </summary>
		System.Collections.IDictionary GetValues(int fieldTypeID, UnitConversionManager.UnitIndex unit);
		System.Collections.IDictionary GetValues(string fieldName, UnitConversionManager.UnitIndex unit);

		IAlternativeRecordDataReader GetDataReader();
		/// <summary>
		/// A call with no arguments binds to the parameterless overload above, because C# prefers a
		/// non-params candidate over an empty params expansion.
		/// </summary>
		IAlternativeRecordDataReader GetDataReader(params string[] fieldTypeNames);
	}
}
