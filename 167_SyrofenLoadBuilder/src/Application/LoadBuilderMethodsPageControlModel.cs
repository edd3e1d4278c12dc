/*
 * Backs the method-selection wizard page with a control model that saves nothing and runs nothing.
 * Validate and Run both report false and Commit is empty. Title and Description are looked up in
 * the current text table under the same keys the page model uses.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;
using Syrofen.Support.User;

namespace Syrofen.LoadBuilder.Application
{
    public class LoadBuilderMethodsPageControlModel : LoadBuilderPageControlModelBase
    {
        public LoadBuilderMethodsPageControlModel(IMessageHandler ahandler, IListViewEditorModel alistviewmodel, InputDataContext acontext, IDisconnectedElementManager amanager, NumericPresentationManager anpm)
            : base(ahandler, alistviewmodel, acontext, amanager, anpm)
        {
        }

        /// <summary>
        /// Releases all resources used by this LoadBuilderMethodsPageControlModel instance.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Always false, whatever the user has picked on this page.
        /// </summary>
        public override bool Validate()
        {
            return false;
        }

        public override void Commit()
        {
        }

        /// <summary>
        /// No work is done and the indicator is not touched; false is returned every time.
        /// </summary>
        public override bool Run(Syrofen.Support.User.IProgressIndicator aindicator)
        {
            return false;
        }

        public override string Title
        {
            // Looked up through TextManager.Current each time the property is read.
            get { return Syrofen.Support.Support.TextManager.Current[LoadBuilderFieldNames.LoadBuilderMethodsPageControlModelTitle]; }
        }

        public override string Description
        {
            get { return Syrofen.Support.Support.TextManager.Current[LoadBuilderFieldNames.LoadBuilderMethodSelectionDescription]; }
        }
    }
}
