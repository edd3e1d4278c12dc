/*
 * Wraps one report field together with an attribute definition so the field can be exposed through
 * the edit-field and attribute-definition interfaces. Descriptive members forward to the
 * definition, while the label and the value come from the report field itself. In effect the model
 * is read-only: property setters and SetValue calls do nothing, and both bulk reads throw
 * NotSupportedException. The unit label is captured once, at construction.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.Reporting.Presentation.XtraReports.Adapting
{
    public class XRAttributeModel : IEditField, IXRAttributeModel
    {
        #region Constructors and Destructors

        /// <summary>
        /// UnitLabel is taken from the field only when it implements IUnitizedReportField; any
        /// other field gets an empty string rather than null.
        /// </summary>
        public XRAttributeModel(IAttributeDefinition ad, IReportField element)
        {
            AttributeDefinition = ad;
            Element = element;
            if (Element is IUnitizedReportField)
            {
                UnitLabel = (Element as IUnitizedReportField).UnitLabel;
            }
            else
            {
                UnitLabel = string.Empty;
            }
        }

        #endregion

        #region IEditField Members
        /// <summary>
        /// The id is ignored, so every call returns the wrapped field's current value.
        /// </summary>
        public object GetValue(int id) { return Element.Value; }
        public IDictionary GetValues(HmIDCollection ids) { throw new NotSupportedException(); }
        public IDictionary GetValues() { throw new NotSupportedException(); }
        /// <summary>
        /// Writes are discarded, so edits made through this interface never reach the field.
        /// </summary>
        public void SetValue(int id, object value) { }
        public void SetValues(SetValuesOperation operation, object value) { }
        #endregion

        #region IAttributeDefinition Members        
        /// <summary>
        /// Every instance reports the same id, 1, whatever field it wraps.
        /// </summary>
        public int        Id { get { return 1; } }
        public string     Name { get { return AttributeDefinition.Name; } }
        public string     Label
        {
            get { return Element.DisplayLabel; }
            // Label is read from the field's display label, not from the definition, and
            // assignments are dropped.
            set { }
        }
        public string     Notes
        {
            get { return AttributeDefinition.Notes; }
            set { }
        }
        public string     Category
        {
            get { return AttributeDefinition.Category; }
            set { }
        }

        /// <summary>
        /// The data type is always Text, even when the definition's Type is something else.
        /// </summary>
        public FieldDataType FieldDataType { get { return FieldDataType.Text; } }
        public Unit       StorageUnit { get { return AttributeDefinition.StorageUnit; } }
        public string     UnitLabel { get; private set; }
        public Type       Type { get { return AttributeDefinition.Type; } }
        public string     TypeCategory { get { return AttributeDefinition.TypeCategory; } }
        public IChoiceValidater Validater { get { return AttributeDefinition.Validater; } }
        public object DefaultValue { get { return AttributeDefinition.DefaultValue; } }
        #endregion

        #region Properties
        private IAttributeDefinition AttributeDefinition { get; set; }
        private IReportField Element { get; set; }
        #endregion
    }
}
