/*
 * Keeps a list of ClimateChangeElement rows with a single ClimateChange field in percent,
 * formatted with the raw numeric formatter. The constructor builds the field first and then seeds
 * the list through Add(0.00).
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using UnitsSupport = Syrofen.Support.Units;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard
{
    public class ClimateChangeElementManager : ObjectListManagerBase
    {
        public ClimateChangeElementManager()
        {
            InitializeFields();

            Add(0.00);
        }

        public override FieldCollection SupportedFields()
        {
            return Fields;
        }

        public IField Field(string name)
        {
            // Throws KeyNotFoundException for any name other than ClimateChange.
            return FieldMap[name];
        }

        public override Type ElementType { get { return typeof(ClimateChangeElement); } }
        /// <summary>
        /// Nothing in this class sets it, so it stays false until a caller sets it.
        /// </summary>
        public bool SettingsChanged { get; set; }
        protected override object NewElement(object[] aarrayArgs)
        {
            // Only a single double argument sets the value; any other argument list, including an
            // empty one, gives an element whose ClimateChange is 0.
            if (aarrayArgs.Length == 1 && aarrayArgs[0] is double)
            {
                return new ClimateChangeElement((double)aarrayArgs[0]);
            }
            return new ClimateChangeElement();
        }

        protected override void SetDefaultValues(int aiPosition) { }

        private void InitializeFields()
        {
            if (Fields == null)
            {
                Fields = new FieldCollection();

                FieldMap = new System.Collections.Generic.Dictionary<string, IField>();

                IAttributeDefinition newAD = new DisconnectedAttributeDefinition("ClimateChange", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Raw), UnitsSupport.Unit.PercentPercent, ChoiceValidaterFactory.Current.None(), "ScenarioCreator_ClimateChange", string.Empty, string.Empty, 0d);
                IField newField = new UnitizedObjectListAttributeModel(newAD, this, "ClimateChange");
                Fields.Add(newField);
                FieldMap.Add(newField.Name, newField);
            }
        }

        private FieldCollection Fields { get; set; }
        private IDictionary<string, IField> FieldMap { get; set; }
    }
}
