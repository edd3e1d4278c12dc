/*
 * Computes a read-only label: the display unit of the field that an element's alert message
 * criterion refers to. GetValue reads the element's "AlertMessage" support field as a
 * comma-separated descriptor. It rebuilds the described field from persisted data. It then asks
 * the data set's presentation units manager for the display unit of that field's numeric
 * formatter.
 */
using System;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{
    public class AlertMessageCriterionDisplayUnitField : SupportElementFieldBase
    {
        #region Constructor

        public AlertMessageCriterionDisplayUnitField(IDomainDataSet domainDataSet,
                                          IFieldType attributeType,
                                          ISupportElementManagerDataBroker supportElementManagerDataBroker)
            : base(domainDataSet, attributeType, supportElementManagerDataBroker)
        {            
        }
        #endregion

        /// <summary>
        /// Needs the data set to also implement IDomainDataSetUnitPresentation.
        /// </summary>
        private IPresentationUnitsManager PresentationUnitsManager
        {
            get
            {
                IDomainDataSetUnitPresentation unitDDS = ((DomainDataSet as IDomainDataSetUnitPresentation));
                return unitDDS.PresentationUnitManager;
            }
        }

        #region IField Members

        /// <summary>
        /// Writes are ignored, since the value is always derived from the alert message in
        /// GetValue.
        /// </summary>
        public override void SetValue(int elementID, object value)
        {
            
        }

        public override object GetValue(int elementID)
        {
            IField field = DomainDataSet.FieldManager.SupportElementField("AlertMessage_FieldName", "AlertMessage");
            string tmp  = (string)field.GetValue(elementID);
            // A null or empty alert message yields an empty label.
            if (string.IsNullOrEmpty(tmp))
            {
                return string.Empty;
            }
            string[] fieldTokens = StringLibrary.GetTokens(tmp, new char[] { ',' });

            // Any other token count, such as three, falls through to an empty string.
            if (fieldTokens.Length == 4)
            {
                FieldDescriptor fieldDescriptor;
                // The first token must name a DomainFieldType member, matched ignoring case, or
                // Enum.Parse throws.
                DomainFieldType fieldType = (DomainFieldType)Enum.Parse(typeof(DomainFieldType), fieldTokens[0], true);
                fieldDescriptor = new FieldDescriptor(fieldType, fieldTokens[1], fieldTokens[2], fieldTokens[3]);

                IField domainField = FieldLibrary.GetFieldFromPersistantData(DomainDataSet, fieldDescriptor);

                // The rebuilt field is cast to IDomainField to reach its numeric formatter name.
                Unit unit = PresentationUnitsManager.GetDisplayUnitFor(((IDomainField)domainField).FieldType.NumericFormatterName);
                return unit.Label;
            }

            return string.Empty;
            
        }
        #endregion
    }
}
