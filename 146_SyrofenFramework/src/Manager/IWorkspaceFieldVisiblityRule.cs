/*
 * A rule bound to a field. Initialize receives the domain data set. The rule describes the field
 * by its name, data type and type names, and reports whether it is a result field. It holds a
 * value in typed slots for bool, string, double and int, plus a storage unit index.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Manager
{
    public interface IWorkspaceFieldVisiblityRule : INamable, IModelingElement
    {
        IField Field { get; set; }

        void Initialize( IDomainDataSet domainDataSet );

        string Name { get; set; }

        FieldDataType FieldDataType { get; set; }

        bool IsResultField { get; }

        string DomainElementTypeName { get; set; }

        string AlternativeTypeName { get; set; }

        string ResultRecordTypeName { get; set; }

        string NumericalEngineTypeName { get; set; }

        bool BoolValue { get; set; }

        string StringValue { get; set; }

        double DoubleValue { get; set; }

        UnitConversionManager.UnitIndex StorageUnitIndex { get; set; }

        int IntValue { get; set; }
    }
}
