/*
 * Left is the first member, so an unset ReportingAlignment defaults to Left (value 0).
 */
namespace Syrofen.Reporting
{
    public enum ReportingAlignment
    {
        Left,
        Center,
        Right,

    }
}
