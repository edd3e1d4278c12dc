/*
 * Shows the pattern editor as a modal dialog, limited to the pattern types it was given, and can
 * start with one pattern highlighted. It returns true only when the dialog closes with OK.
 */
using System.Collections;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Water.Forms.Application.Components.Patterns;
using Syrofen.Water.Forms.Forms.Components.Patterns;
using Syrofen.Domain.ModelingObjects.Water;

namespace Syrofen.Water.Forms.Support.Actions.Components
{
    public class OpenPatternEditorAction : ActionBase<bool, IQueryApplicationState>
    {
        /// <summary>
        /// supportedPatternTypes is passed straight through to the form model, and elementID
        /// chooses the pattern to highlight at first.
        /// </summary>
        public OpenPatternEditorAction(IQueryApplicationState queryApplicationState, IDictionary supportedPatternTypes, int elementID)
            : base("OpenPatternEditorAction", queryApplicationState)
        {
            SupportedPatternTypes = supportedPatternTypes;
            ElementID = elementID;
        }

        protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();

            PatternEditorFormModel pfmod =
                new PatternEditorFormModel(applicationModel, SupportedPatternTypes);

            // Only positive IDs are highlighted; 0 or a negative value leaves the form model's
            // default highlight in place.
            if (this.ElementID > 0)
            {
                pfmod.InitiallyHighlightedPatternId = this.ElementID;
            }

            PatternEditorForm pef = new PatternEditorForm(pfmod);

            // Any result other than OK, including Cancel, returns false.
            if (FormLibrary.ShowDialog(pef, applicationModel.UserInterface.OwnerWindow, true) == System.Windows.Forms.DialogResult.OK)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Set once in the constructor and read in ExecuteImpl.
        /// </summary>
        private IDictionary SupportedPatternTypes { get; set; }

        private int ElementID { get; set; }
    }
}
