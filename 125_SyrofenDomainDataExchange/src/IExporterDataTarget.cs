/*
 * Receives exported data. The target supplies the map driver stream and is opened on a file. It
 * takes new elements through Add, which gets a suggested ID and returns an int, then takes field
 * values per alternative, support element, modeling element or system record, and is closed at the
 * end.
 */
using System.Collections;
using System.IO;

using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange
{
	public interface IExporterDataTarget
    {
        Stream GetExportMapDriverStream();

		/// <summary>
		/// True to export field by field over all elements, false to export element by element.
		/// </summary>
		bool ExportFieldsThenElementIds { get; }
		
		/// <summary>
		/// suggestedID is only a suggestion; the ID the target uses comes back as the return value.
		/// </summary>
		int Add(IDictionary managerAttributes, IDictionary fieldAttributes, int suggestedID);

		void SetAlternativeFieldValue(int sourceElement, object value, int sourceAlternativeID, 
			IDictionary fieldAttributes);

		void SetSupportElementFieldValue(int sourceElementID, object value, IDictionary fieldAttributes);

		void SetModelingElementFieldValue(int sourceElementID, object value, IDictionary fieldAttributes);

		void SetSystemRecordFieldValue(int sourceAlternativeID, object value, IDictionary fieldAttributes);

		void Open(string fileName);

		void Close();
	}
}
