/*
 * Specializes the storm sewer product's parent form UI model only by overriding the engineering
 * library file name; construction passes straight to the base class.
 */
namespace Syrofen.Melrevik.Application
{
    using Syrofen.StormSewerProduct.Application;
    using Syrofen.Framework.Application;

    public class MelrevikParentFormUIModel : StormSewerProductParentFormUIModel
    {
        public MelrevikParentFormUIModel( SyrofenParentFormModel formModel , bool isComClient) : base(formModel , isComClient)
        {
            //Do nothing here, but the override on EngineeringLibraryFileName is important.
        }

        /// <summary>
        /// Returns one fixed library file name every time, which overrides the base class's value
        /// for this property.
        /// </summary>
        protected override string EngineeringLibraryFileName
        {
            get
            {
                return "Syrofen.Domain.LibraryObjects.Install.StormCAD.xml";
            }
        }
    }
}
