/*
 * Makes the base list view model a concrete class without adding any members of its own.
 */
using Syrofen.Framework.Manager;

namespace Syrofen.LoadBuilder.Adapting
{
    public class LoadBuilderManagerListViewModel : LoadBuilderManagerListViewModelBase
    {
        /// <summary>
        /// Both managers are passed unchanged to the base constructor.
        /// </summary>
        public LoadBuilderManagerListViewModel(IElementListManager amanager, NumericPresentationManager anpm)
            : base(amanager, anpm)
        {
        }
    }
}
