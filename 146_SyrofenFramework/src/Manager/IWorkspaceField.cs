using System;
using Syrofen.Domain;
using Syrofen.Support.Support;

using System.Collections.Generic;

namespace Syrofen.Framework.Manager
{
    /// <summary>
    /// IWorkspaceField defines the interface for the client to access a named field
    /// in the active workspace.
    /// </summary>
    public interface IWorkspaceField : ITreeElement, IField, ICloneable
    {
        // Id and Label stand in both ITreeElement and IField.
        new int Id { get; }
        new string Label { get; set; }

        /// <summary>
        /// Result fields come from a solve rather than from input data.
        /// </summary>
        bool IsResultField { get; }

        /// <summary>
        /// These four type names together identify where the field's value comes from.
        /// </summary>
        string DomainElementTypeName { get; }
        string AlternativeTypeName { get; }
        string ResultRecordTypeName { get; }
        string NumericalEngineTypeName { get; }

        /// <summary>
        /// True when visibility rules control whether the field is shown.
        /// </summary>
        bool HasVisibilityDefinition { get; }

        WorkspaceFieldVisiblityRuleCollection FieldVisibilityRules { get; }

        /// <summary>
        /// Returns the new rule's ID, used by Rule, RemoveRule and the Shift methods.
        /// </summary>
        int AddRule();

        IWorkspaceFieldVisiblityRule Rule( int id );

        void RemoveRule( int id );

        /// <summary>
        /// Rules are ordered, and these calls move a rule one step in that order.
        /// </summary>
        void ShiftRuleUp( int id );

        void ShiftRuleDown( int id );

        bool On { get; set; }

        /// <summary>
        /// Can be changed through the property or through SetCategoryName.
        /// </summary>
        string CategoryName { get; set; }

        void SetCategoryName( string categoryName );

        /// <summary>
        /// Read-only here. Change it through SetOrderIndex.
        /// </summary>
        int OrderIndex { get; }

        void SetOrderIndex( int orderIndex );

        /// <summary>
        /// The product names that limit where this field appears.
        /// </summary>
        IList<string> GetFilteringByProduct();

        void SetFilteringByProduct( IList<string> productFilter );
    }
}
