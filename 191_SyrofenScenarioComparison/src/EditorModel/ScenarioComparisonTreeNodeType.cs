using System;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.Framework.Manager;

namespace Syrofen.ScenarioComparison.EditorModel
{
    /// <summary>
    /// Node type in scenario comparison tree nodes.
    /// </summary>
    public enum ScenarioComparisonTreeNodeType
    {
        /// <summary>
        /// Comparison root node.
        /// </summary>
        Comparison = 0,

        /// <summary>
        /// Root node under which Alternatives nodes are immediately placed.
        /// </summary>
        AlternativesRoot = 1,

        /// <summary>
        /// An alternative type. E.g, Scenarios, Facility Renewal Plan.
        /// </summary>
        AlternativeType = 2,

        /// <summary>
        /// Result of an alternative type. E.g., Scenario A, Plan A.
        /// </summary>
        AlternativeTypeResult = 3,

        /// <summary>
        /// Root node under which Calculation Options nodes are immediately placed.
        /// </summary>
        CalculationOptionsRoot = 4,

        /// <summary>
        /// A numerical engine type. E.g., Hydraulic Simulation, Water Quality Simulation.
        /// </summary>
        NumericalEngineType = 5,

        /// <summary>
        /// Results of a numerical engine type. E.g., Hydraulic Simulation A, Water Quality A.
        /// </summary>
        NumericalEngineTypeResult = 6,


    }

    /// <summary>
    /// Provides an interface for retrieving fields relevant to Scenario Comparison.
    /// </summary>
    public interface IScenarioComparisonFieldDefinition
    {
        /// <summary>
        /// Name of the field this definition refers to.
        /// </summary>
        string FieldName { get; }

    }

    /// <summary>
    /// Complex parameter value difference delegate.
    /// </summary>
    /// <param name="index">Sub collection index in question.</param>
    /// <param name="subCollectionFieldType">Sub collection field type to be compared.</param>
    /// <param name="elementID">Collection parent element ID.</param>
    public delegate bool IsCollectionValueDifferentDelegate(int index, IFieldType subCollectionFieldType, int elementID, int? indexAtParentCollection);

    /// <summary>
    /// Get field delegate.
    /// </summary>
    /// <param name="fieldType">Field type.</param>
    /// <param name="elementID">Element containing field of type requested.</param>
    public delegate Syrofen.Support.Support.IField FieldByTypeDelegate(IFieldType fieldType, int elementID);

    /// <summary>
    /// The view in treeview. View is either both alternatives and calculation options or one of them.
    /// </summary>
    public enum ScenarioComparisonView
    {
        /// <summary>
        /// The numbers are explicit, so changing them alters any value already stored as an
        /// integer.
        /// </summary>
        BothAlternativesAndCalculationOptions = 0,
        AlternativesOnly = 1,
        CalculationOptionsOnly = 2
    }
}
