/*
 * Named, disposable report model that gives the element label, a report type key and the report's
 * field definitions.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	public interface IReportEditorModel : INamable, IDisposable
	{
		string ElementLabel { get; }
		string ReportTypeKey { get; }
		IList ReportFieldDefinitions();
	}
}
