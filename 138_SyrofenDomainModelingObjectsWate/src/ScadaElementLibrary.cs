/*
 * Builds, for a domain data set, the lookup from each SCADA target attribute value to the data
 * describing that attribute. It reads the enumerated members of the target attribute field type on
 * the SCADA alternative type. It keeps only members whose notes are wrapped in angle brackets and
 * passes those notes to TargetAttributeFieldData.
 */
using System.Collections.Generic;
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Water
{
    public class ScadaElementLibrary
    {
        public static IDictionary<int, ITargetAttributeFieldData> GetTargetAttributeFieldData(IDomainDataSet domainDataSet)
        {
            IAlternativeType alternativeType = domainDataSet.DomainDataSetType().AlternativeType(ElementTypeXRefNames.Scada);
            IFieldType targetAttributeFieldType = alternativeType.FieldType(DomainDataSetScadaFieldNames.DomainDataSetScada.TargetAttribute);
            IEnumeratedTypeMember[] targetAttributeFieldTypeMembers = targetAttributeFieldType.GetEnumeratedTypeMembers();
            IDictionary<int, ITargetAttributeFieldData> dictionary = new Dictionary<int, ITargetAttributeFieldData>(targetAttributeFieldTypeMembers.Length); // we know beforehand how many items this dictionary will hold

            for (int i = 0; i < targetAttributeFieldTypeMembers.Length; i++)
            {
                // Example: a member whose Notes begin with '<' and end with '>' is kept. One with
                // empty notes or plain text is skipped.
                if (!string.IsNullOrEmpty(targetAttributeFieldTypeMembers[i].Notes) && !targetAttributeFieldTypeMembers[i].Notes.StartsWith("-")
                    && targetAttributeFieldTypeMembers[i].Notes.StartsWith("<") && targetAttributeFieldTypeMembers[i].Notes.EndsWith(">"))
                {
                    ITargetAttributeFieldData targetFieldData = new TargetAttributeFieldData(domainDataSet, targetAttributeFieldTypeMembers[i].Notes);
                    // Entries are keyed by EnumerationValue, so two kept members with the same
                    // value would make Dictionary.Add throw.
                    dictionary.Add(targetAttributeFieldTypeMembers[i].EnumerationValue, targetFieldData);
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Private constructor, so the class is used only through its static method.
        /// </summary>
        private ScadaElementLibrary()
        {
        }
    }
}
