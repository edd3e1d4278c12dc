/*
 * Report sections build their controls and then lay them out, both steps taking untyped argument
 * arrays.
 */
using System;
using System.Collections;

namespace Syrofen.Framework.Windows.Forms.Reporting.Support
{
	public interface IReportSectionDefinition : IDisposable
	{
		IList ReportControls
		{
			get;
		}

		void BuildControls( object[] arguments );

		void LayoutControls( object[] arguments );
	}
}
