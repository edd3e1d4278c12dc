using System;

namespace Syrofen.Framework.Support.Report
{
    /// <summary>
    /// The kind of report an element editor model generates (its callers: the
    /// pattern, pattern setup and unit sanitary load editor models of 202 ask for an input report).
    /// </summary>
    public enum ReportType
    {
        Input
    }
}
