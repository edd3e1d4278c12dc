/*
 * Finds the IField that a design standard checks, given an element type ID, a field name and an
 * alternative name. Three derived link result fields are matched by name first and fetched
 * straight from the field manager's result fields. Any other name is turned into a field type
 * within the named alternative of the data set type, then fetched through the element manager for
 * the given element type.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.DesignStandards.Calculations
{
    public static class DesignStandardLibrary
    {
        #region Methods
        
        public static IField GetField(IDomainDataSet DomainDataSet, int elementTypeID, String targetFieldName, String targetAlterntiveName)
        {
            // Hack because these don't use the standard field names.
            if (targetFieldName == "DerivedLinkResults_UnifiedLength")
            {
                return DomainDataSet.FieldManager.ResultField("DerivedLinkResults_UnifiedLength", "GravityDerivedEngine", "DerivedLinkResults"); ;
            }
            else if (targetFieldName == "DerivedPhysicalLinkResults_UnifiedRise")
            {
                return DomainDataSet.FieldManager.ResultField("DerivedPhysicalLinkResults_UnifiedRise", "GravityDerivedEngine", "DerivedPhysicalLinkResults");
            }
            else if (targetFieldName == "DerivedLinkResults_Slope")
            {
                return DomainDataSet.FieldManager.ResultField("DerivedLinkResults_Slope", "GravityDerivedEngine", "DerivedLinkResults");
            }

            
            // Both names must be non-empty, or the method returns null instead of throwing, so
            // callers must handle a null field.
            if (!String.IsNullOrEmpty(targetAlterntiveName) && !String.IsNullOrEmpty(targetFieldName))
            {
                IDomainElementFieldType domainElementFieldType = DomainDataSet.DomainDataSetType().AlternativeType(targetAlterntiveName).FieldType(targetFieldName);

                // Subclassed elements share the same type IDs, so the field is looked up
                // through the element manager by field and alternative name.
                return DomainDataSet.DomainElementManager(elementTypeID).DomainElementField(domainElementFieldType.Name, domainElementFieldType.AlternativeType.Name);
            }
            return null;
        }

        #endregion
    }

}
