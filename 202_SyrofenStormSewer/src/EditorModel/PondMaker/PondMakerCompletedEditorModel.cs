/*
 * Sets up a pond maker editor model for completed ponds. It builds on the shared pond maker base
 * and places its cursor on the element it was opened for, so editing starts there.
 */
using System;
using System.Windows.Forms;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;

namespace Syrofen.StormSewer.EditorModel.PondMaker
{
    public class PondMakerCompletedEditorModel : PondMakerEditorModelBase
    {
        #region constructor
        public PondMakerCompletedEditorModel(IPondMakerFactory pondMakerFactory, int elementId, IModelingElementManager amanager, NumericPresentationManager anpm, SupportElementEventChannel achannel, UndoManager aundomanager, IDomainProject aprojectDomain, IApplicationModel aapplicationModel)
            : base("PondMakerCompletedEditorModel", pondMakerFactory, amanager, anpm, achannel, aundomanager, aprojectDomain, aapplicationModel)
        {
			// Selects the requested element by finding its index in ElementIds. Base construction
			// must already have filled ElementIds for this lookup to point at that element.
			Position = ElementIds.IndexOf(elementId);
        }
        #endregion
    }
}
