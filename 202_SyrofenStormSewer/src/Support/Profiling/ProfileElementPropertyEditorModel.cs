/*
 * Backs a property grid for one profile element. The constructor puts the given id into
 * ElementIds, and FilteredFieldDefinitions shows only the ElementID, Label and Notes fields,
 * building the field definitions on first use.
 */
#region Using Statements
using System.Collections;

using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Framework;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
#endregion using statements

namespace Syrofen.StormSewer.Support.Profiling
{
    public class ProfileElementPropertyEditorModel : ProfileElementEditorModel, IPropertyGridEditorModel
    {
        public ProfileElementPropertyEditorModel(string name, int elementTypeID, Syrofen.Domain.IModelingElementManager manager, IDomainProject domainProject, int id, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IDomainApplicationModel applicationModel, ProfileElementEditorFormModel formModel)
            : base(name, elementTypeID, manager, npm, channel, undomanager, applicationModel, domainProject, formModel)
        {
            // The InitializeElementIds override below only makes an empty list, so the single id
            // is added here after base construction and the position is set from it.
            this.ElementIds.Add(id);
            InitializePosition();
        }

        public IList FilteredFieldDefinitions()
        {
            // Field definitions are built lazily, and only when a manager is present to supply
            // them.
            if (FieldDefinitions.Count == 0 &&
                Manager != null)
            {
                InitializeFieldDefinitions();
            }

            IList filteredFields = new ArrayList(5);
            filteredFields.Add(FieldDefinitionNamed("ElementID"));
            filteredFields.Add(FieldDefinitionNamed("Label"));
            filteredFields.Add(FieldDefinitionNamed("Notes"));

            return filteredFields;
        }

        /// <summary>
        /// Leaves the list empty; the id is filled in by the constructor.
        /// </summary>
        protected override void InitializeElementIds()
        {
            ElementIds = new HmIDCollection();
        }

    }
}
