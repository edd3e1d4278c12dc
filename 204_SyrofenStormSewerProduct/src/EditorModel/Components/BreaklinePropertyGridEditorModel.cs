/*
 * Reuses the breakline list model for a property grid that starts at a given position and shows a
 * read-only label field followed by an editable filename field.
 */
using System.Collections;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polylines;

namespace Syrofen.StormSewerProduct.EditorModel.Components
{
    public class BreaklinePropertyGridEditorModel : BreaklineDockingListViewEditorModel, IPropertyGridEditorModel
    {
        #region Constructors
        
        /// <summary>
        /// The event channel passed to the base class is the application model's ProjectManager;
        /// Position is set only after the base constructor has subscribed to events.
        /// </summary>
        public BreaklinePropertyGridEditorModel(IObjectListManager amanager, NumericPresentationManager anpm,
            int position, IDomainApplicationModel applicationModel): 
            base(amanager, anpm, applicationModel.ProjectManager)
        {
            Position = position;
        }

        #endregion Constructors

        #region IPropertyGridEditorModel Members

        /// <summary>
        /// Does nothing with the id.
        /// </summary>
        public void UpdateElementID(int id)
        {
        }

        /// <summary>
        /// Returns the label definition and then the filename definition, with ReadOnly set on the
        /// label object returned by FieldDefinitionNamed.
        /// </summary>
        public IList FilteredFieldDefinitions()
        {
            IList l_ilist = new ArrayList();
            l_ilist.Add(FieldDefinitionNamed("IBackgroundLayerDefinitionData.Label"));
            ((FieldDefinition)l_ilist[l_ilist.Count - 1]).ReadOnly = true;

            l_ilist.Add(FieldDefinitionNamed("IBackgroundLayerDefinitionData.Filename"));
            return l_ilist;
        }

        #endregion IPropertyGridEditorModel Members
   }
}
