/*
 * Declares a report field that also exposes an integer enumeration value.
 */
using Syrofen.Support.Support;

namespace Syrofen.Reporting {
    public interface IEnumeratedReportField : IReportField {

        int EnumValue { get; }

    }
}
