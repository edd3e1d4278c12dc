/*
 * Runs the inherited alternative-data copy on one existing link, with its current and old IDs both
 * set to that link.
 */
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    public abstract class LinkVirtualEnforcer : LinkCloner
    {
        public LinkVirtualEnforcer(IDomainDataSet dataSet, DomainElementType domType)
            : base(dataSet, domType)
        {
        }

        public void EnforceVirtuality(int linkID)
        {
            // Both IDs are set before the copy call, so it gets one link rather than a separate
            // source and target.
            CurrentID = linkID;
            OldID = linkID;

            CopyAlternativeData();
        }
    }
}
