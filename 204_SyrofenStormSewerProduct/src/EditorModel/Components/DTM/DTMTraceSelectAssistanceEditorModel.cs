/*
 * Edits one value, MinimumLowPointDepth, on a DTMSettingElementManager through a single field. The
 * field is held in feet with the "length" string and a default of 0.0. A ValueSet handler calls
 * the base Commit as soon as a value is set, so each edit is committed right away.
 */
#region Using Directives

using System;
using System.Windows.Forms;

using Syrofen.Calculations.Dynamic;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.TerrainExtractor.Data.Store;
using Syrofen.TerrainExtractor.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Mapping.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Units;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
#endregion

namespace Syrofen.StormSewerProduct.EditorModel.Components.DTM
{
	#region DTMTraceSelectAssistanceEditorModel class
	public class DTMTraceSelectAssistanceEditorModel : SingleElementEditorModelBase
	{
        #region Constructors
        public DTMTraceSelectAssistanceEditorModel(NumericPresentationManager npm, object element)
            : base("DTMTraceSelectAssistanceEditorModel", npm, element)
        {
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Hard cast of Element; any other element type throws InvalidCastException when this is
        /// read.
        /// </summary>
        public DTMSettingElementManager DTMSettingElementManager
        {
            get { return (DTMSettingElementManager)Element; }
        }
        #endregion

        #region Protected properties
        protected override void InitializeFieldDefinitions()
        {
            IField field = null;

            field = new ObjectAttributeModel(NewDTMMinimumLowPointDepthAttributeDefinition(), Element, "MinimumLowPointDepth");
            IFieldDefinition fd = FieldDefinition.NewFieldDefinition(this, field, field.Name);
            FieldDefinitions.Add(fd);

            // The "as" cast yields null if NewFieldDefinition returns something other than a
            // FieldDefinitionBase, and the subscription on the next line would then throw
            // NullReferenceException.
            FieldDefinitionBase fdb = fd as FieldDefinitionBase;
            fdb.ValueSet += Handle_ValueSet;
        }

        protected override string[] ElementProperties
        {
            get
            {
                return new [] 
                { 
                    "MinimumLowPointDepth",
                };
            }
        }
        #endregion

        #region New attribute definitions here
        /// <summary>
        /// Formatted with the OnePointMinimum2Max4 formatter, held in feet with the "length"
        /// string, and defaulting to 0.0.
        /// </summary>
        private IAttributeDefinition NewDTMMinimumLowPointDepthAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                "MinimumLowPointDepth",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.OnePointMinimum2Max4),
                Syrofen.Support.Units.Unit.Feet,
                null,
                "MinimumLowPointDepth",
                "length",
                null,
                0.0);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Commits the whole editor model on every ValueSet, so each change to the depth is applied
        /// at once rather than waiting for the surrounding editor.
        /// </summary>
        private void Handle_ValueSet(object sender, EventArgs e)
        {
            //Need this because only commit operation can handle DTMTraceSelectAssistanceEditorModel properly now
            Commit();
        }
        #endregion
	}
	#endregion
}
