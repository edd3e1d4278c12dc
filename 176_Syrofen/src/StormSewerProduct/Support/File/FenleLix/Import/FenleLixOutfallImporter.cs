/*
 * Imports outfall nodes using only the shared node import from the generic base importer. DomType
 * sends the data to the outfall element manager.
 */
using Syrofen.Domain;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.File.FenleLix.Import
{
    public class FenleLixOutfallImporter : FenleLixNodeImporter<FenleLixOutfall>
    {
        #region Public Methods

        public FenleLixOutfallImporter(IDomainDataSet dataSet, 
                                        IProgressIndicator progressIndicator,
                                        FenleLixImportValidationManager validatorManager)
           : base(dataSet, progressIndicator,validatorManager)
        {
        }

        /// <summary>
        /// No outfall-specific fields are set beyond the base node data.
        /// </summary>
        protected override void SetElementData()
        {
            base.SetElementData();
        }

        #region Private Methods

        #endregion

        #region Properties

        protected override DomainElementType DomType
        {
            get { return DomainElementType.OutfallElementManager; }
        }

        #endregion
    }
}
#endregion
