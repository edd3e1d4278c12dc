/*
 * Shows the same turbine curve table as its base, but read-only: after the base builds the time
 * and gate opening definitions, each one is switched so it cannot set values.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Drawing.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Support.Components;
using Syrofen.Water.Forms.EditorModel.Collections.Components.Patterns;


namespace Syrofen.Water.Forms.EditorModel.Collections.Components.Patterns
{
    /// <summary>
    /// Read-only table editor model for operational turbine patterns in the engineering library.
    /// </summary>
    public class PatternOperationalTurbineEngineeringLibraryTableEditorModel : PatternOperationalTurbineCollectionTableEditorModel
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public PatternOperationalTurbineEngineeringLibraryTableEditorModel(ICollectionFieldListManager aicflm,
                                                                   string stringName,
                                                                   NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
		{
		}

		#endregion

        #region Methods, protected

        /// <summary>
		/// Initialize all field definitions.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
            // The base call must come first, because the loop only changes definitions that
            // already exist.
            base.InitializeFieldDefinitions();
            // Every definition must be a DomainFieldDefinition or the cast throws; switching off
            // set-values leaves the rows visible but not writable.
            for (int i = 0; i < FieldDefinitions.Count; i++)
            {
                ((DomainFieldDefinition)FieldDefinitions[i]).SetSupportsSetValues(false);
            }
		}

		#endregion
    }
}
