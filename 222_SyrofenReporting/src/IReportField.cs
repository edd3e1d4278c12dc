
/*
 * Declares a labelled report value with a percent width, plus a variant adding a number and unit.
 */
namespace Syrofen.Reporting
{
    public interface IReportField
    {
        string DisplayLabel { get; }
        string Value { get; }
        int WidthPercent { get; }
    }

    public interface IUnitizedReportField : IReportField
    {
        double DoubleValue { get; }
        string UnitLabel { get; }
    }
}
