/*
 * Describes a report by name, title and untyped data, and marks it as generic or tabular.
 */
using System;

namespace Syrofen.Framework.Windows.Forms.Reporting.Support
{
	public enum ReportTypeEnum
	{
		Generic,
		Tabular
	}

	public interface IReportTypeDefinition
	{
		String Name
		{
			get;
		}

		ReportTypeEnum ReportType
		{
			get;
		}

		Object ReportData
		{
			get;
		}

		String Title
		{
			get;
		}
	}
}
