/*
 * Concrete report options; the constructor only passes the global user options on to the base.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;


namespace Syrofen.Framework.Application
{
	public class ReportOptions : ReportOptionsBase
    {
        public ReportOptions(IGlobalUserOptions userOptions) : base(userOptions) {}
    }
}
