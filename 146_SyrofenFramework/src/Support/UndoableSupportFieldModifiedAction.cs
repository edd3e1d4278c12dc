/*
 * Same field-edit undo action as its base, but for support elements. Only the label differs: it
 * reads the element through the support element manager and takes the type label from the data set
 * type's support element type.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.Support
{
    public class UndoableSupportFieldModifiedAction : UndoableDomainFieldModifiedAction
    {
        public UndoableSupportFieldModifiedAction(int elementTypeId, int elementId, IEditField field, object newValue, IDomainDataSet domainDataSet) :
            base(elementTypeId, elementId, field, newValue, domainDataSet)
        {
        }

        public UndoableSupportFieldModifiedAction(
            int elementTypeId,
            int elementId,
            IEditField field,
            object newValue,
            DomainElementEventChannel domainEventChannel,
            IDomainProject project) : base(elementTypeId, elementId, field, newValue, domainEventChannel, project)
        {
        }

        public UndoableSupportFieldModifiedAction(
            int elementTypeId,
            int elementId,
            IEditField field,
            object newValue,
            DomainElementEventChannel domainEventChannel,
            IDomainProject project,
            bool isReset) : base(elementTypeId, elementId, field, newValue, domainEventChannel, project, isReset)
        {

        }

        override public string Label
        {
            get
            {
                // The data set comes from the constructor argument or from the project, depending
                // on which constructor was used.
                ISupportElementManager manager = DomainDataSet.SupportElementManager(ElementTypeID);
                String typeLabel = DomainDataSet.DomainDataSetType().SupportElementType(ElementTypeID).Label;
                // The id is formatted in the current culture, as the base does explicitly, and the
                // label is rebuilt on each read.
                return TextManager.Current["editDomainElement",
                    typeLabel, ElementId.ToString(), manager.Element(ElementId).Label];
            }
        }
    }
}
