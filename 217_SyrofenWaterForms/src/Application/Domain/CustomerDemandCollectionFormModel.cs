/*
 * Form model whose constructors hand every argument unchanged to GenericCollectionEditorFormModel,
 * choosing among its overloads for a help id, collection and reporting field definitions, or
 * element id and type id. Ok and Cancel add nothing to the base behavior. The table hooks cast the
 * given table model to CustomerDemandCollectionTableModelBase and ask it to commit or discard its
 * edits.
 */
using System.Windows.Forms;
using Syrofen.Drawing.Control;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Reporting;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;

namespace Syrofen.Water.Forms.Application.Domain
{
    public class CustomerDemandCollectionFormModel : GenericCollectionEditorFormModel
    {
        #region Constructors

        public CustomerDemandCollectionFormModel(string name, IElementEditorModel elementmodel) : base(name, elementmodel)
        { }

        public CustomerDemandCollectionFormModel(string name, IElementEditorModel elementmodel, string helpid) : base(name, elementmodel, helpid)
        { }

        public CustomerDemandCollectionFormModel(string name, IElementEditorModel elementmodel, CollectionDomainFieldDefinition collectionfielddefinition,
                                                 CollectionDomainFieldDefinition acfdreporting) : base(name, elementmodel, collectionfielddefinition, acfdreporting)
        { }

        public CustomerDemandCollectionFormModel(string name, IElementEditorModel elementmodel, int elementID, int elementTypeID)
            : base(name, elementmodel, elementID, elementTypeID)
        { }

        public CustomerDemandCollectionFormModel(string name, IElementEditorModel elementmodel, CollectionDomainFieldDefinition collectionfielddefinition,
                                        string helpid, CollectionDomainFieldDefinition acfdReporting) : base(name, elementmodel, collectionfielddefinition, helpid, acfdReporting)
        { }

        public CustomerDemandCollectionFormModel(string name, IElementEditorModel elementmodel, CollectionDomainFieldDefinition collectionfielddefinition,
                                        string helpid, int elementID, int elementTypeID,  CollectionDomainFieldDefinition acfdreporting)
            : base(name, elementmodel, collectionfielddefinition, helpid, elementID, elementTypeID, acfdreporting)
        { }

        #endregion

        #region ButtonActions

        /// <summary>
        /// Runs only the base Ok logic; this override adds no steps of its own.
        /// </summary>
        public override void Ok()
        {
            base.Ok();
        }

        /// <summary>
        /// Runs only the base Cancel logic, with no extra work here.
        /// </summary>
        public override void Cancel()
        {
            base.Cancel();
        }

        #endregion

        /// <summary>
        /// A null table model is skipped with no effect. Any other model must be a
        /// CustomerDemandCollectionTableModelBase, since the direct cast throws
        /// InvalidCastException for other ITableEditorModel types.
        /// </summary>
        public override void CommitTable(ITableEditorModel tableModel)
        {
            if (tableModel != null)
                ((Syrofen.Water.Forms.EditorModel.Collections.Domain.Nodes.CustomerDemandCollectionTableModelBase)tableModel).CommitEdits();

            return;
        }

        /// <summary>
        /// Uses the same null check and cast as CommitTable, but discards the table's pending edits
        /// instead of committing them.
        /// </summary>
        public override void CancelTable(ITableEditorModel tableModel)
        {
            if (tableModel != null)
                ((Syrofen.Water.Forms.EditorModel.Collections.Domain.Nodes.CustomerDemandCollectionTableModelBase)tableModel).CancelEdits();

            return;
        }
    }
}
