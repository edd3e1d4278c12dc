/*
 * Engineering library version of the grating types collection model. It keeps the base's single
 * grating type choice column and the base's row rules, such as AllowNew being true only below five
 * rows, but turns off value setting on its field definitions.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary
{
    #region InletDesignGratingTypesEngineeringLibraryCollectionEditorModel

    /// <summary>
    /// Contains a collection of InletDesignGratingTypes.
    /// </summary>
    public class InletDesignGratingTypesEngineeringLibraryCollectionEditorModel : InletDesignGratingTypesCollectionEditorModel
    {
        /// <summary>
        /// Passes the constructor arguments straight to the base model.
        /// </summary>
        public InletDesignGratingTypesEngineeringLibraryCollectionEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {
        }

        #region EditorModelBase Member Overrides
        /// <summary>
        /// Builds the base definitions and then restricts them.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // Runs first so that the choice definition from the base exists before the loop below
            // restricts it.
            base.InitializeFieldDefinitions();

            //setup the fields as readonly
            for (int i = 0; i < this.FieldDefinitions.Count; i++)
            {
                ((DomainFieldDefinition)this.FieldDefinitions[i]).SetSupportsSetValues(false);
            }
        }
        #endregion
    }

    #endregion
}
