/*
 * Contracts for changing the current selection: create it, add to it, remove from it, or narrow it
 * to items within it. Most methods take either a domain element type id with an id collection or a
 * SelectionSetItemCollection, and every one names an explicit IDomainProject.
 * ISelectionInteractionEx adds an interactive SelectElements call, a SelectionEnded event and the
 * resulting SelectedItems.
 */
using System;
using Syrofen.Support.User;
using Syrofen.Framework.Manager;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Specifies the contract for a selection interaction.
    /// </summary>
    public interface ISelectionInteraction
    {
        void CreateSelection(int domainElementTypeID, HmIDCollection ids, IDomainProject project);
        void AddToSelection(int domainElementTypeID, HmIDCollection ids, IDomainProject project);
        void RemoveFromSelection(int domainElementTypeID, HmIDCollection ids, IDomainProject project);

        void SelectInCurrentSelection(int domainElementTypeID, HmIDCollection ids, IDomainProject project);

        void CreateSelection(SelectionSetItemCollection ssItems, IDomainProject project);
        void AddToSelection(SelectionSetItemCollection ssItems, IDomainProject project);
        void RemoveFromSelection(SelectionSetItemCollection ssItems, IDomainProject project);
        /// <summary>
        /// Unlike the other overloads, this one takes the collection by ref, so an implementation
        /// may replace the collection the caller holds.
        /// </summary>
        void SelectInCurrentSelection(ref SelectionSetItemCollection ssItems, IDomainProject project);
        /// <summary>
        /// The only overload that takes ids without an element type id.
        /// </summary>
        void AddToSelection(HmIDCollection ids, IDomainProject project);
    }

    /// <summary>
    /// Specifies the contract for an interaction that can selection domain data objects.
    /// </summary>
    public interface ISelectionInteractionEx : ISelectionInteraction
    {
        event EventHandler SelectionEnded;

        void SelectElements(IDomainProject project);

        SelectionSetItemCollection SelectedItems { get; }
    }
}
