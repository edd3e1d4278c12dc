/*
 * Supplies the value choices for a control-override row, chosen by the attribute picked in the
 * same row's ControlOverridesAttribute field. The constructor routes choice requests to
 * HandleControlOverrideAttributeValueList. For a data row, that calls GetAttributeValues, which
 * finds the attribute's entry in the FieldData loaded by the base class. It yields either the
 * current unitized value as a single item or the entry's fixed choice list. The header row merges
 * the lists of all rows.
 */
#region includes

using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Adapting.Scenarios;
using Syrofen.Water.Forms.Library.SCADA;
using Syrofen.Water.Forms.Support.SCADA;
#endregion

namespace Syrofen.Water.Forms.Adapting.SCADA
{
    public class ControlOverridesAttributeValueFieldDefinition : AttributeValueFieldDefinitionBase
    {
        public ControlOverridesAttributeValueFieldDefinition(
            IElementEditorModel aeditormodel,
            IField attribute,
            string aname,
            object adefaultValue,
            IDomainDataSet domainDataSet,
            ICollectionFieldListManager observedTargetCollection,
            NumericPresentationManager npm)
            :
            base(aeditormodel, attribute, aname, adefaultValue, domainDataSet, observedTargetCollection, npm)
        {
            // FieldData and the read-only rule come from the base constructor; only the choice
            // source is set here.
            ChoicesDelegate = HandleControlOverrideAttributeValueList;
        }

        #region  "Handel changes for choice lists"

        protected IList HandleControlOverrideAttributeValueList(IFieldDefinition fd, int id)
        {
            IList retList = new ArrayList(4);
            var dfd = (IDomainFieldDefinition)fd;

            if (id == -1)
            {
                //if we're in the header capture all possible attribute values
                //so the control gets the right sizing based on the number of possible values
                //also we double check for duplicate keys
                IDictionary listCheck = new Hashtable();
                // The loop index i is passed as the row id, so rows are addressed by position 0 to
                // Count-1. Keys already seen are skipped and the first item with a key wins, e.g.
                // rows offering Open, Closed and Open produce Open, Closed.
                for (int i = 0; i < CollectionFieldListManager.Count; i++)
                {
                    IList retListValues = GetAttributeValues(i, dfd);

                    for (int j = 0; j < retListValues.Count; j++)
                    {
                        if (!listCheck.Contains(((DictionaryEntryEx)retListValues[j]).Key))
                        {
                            listCheck.Add(((DictionaryEntryEx)retListValues[j]).Key, retListValues[j]);
                            retList.Add(retListValues[j]);
                        }
                    }

                }
                return retList;
            }

            return GetAttributeValues(id, dfd);
        }

        protected override object GetAttributeValue(int aid)
        {
           return base.GetAttributeValue(aid);
        }

        protected override void SetAttributeValue(int aid, object avalue)
        {
            base.SetAttributeValue(aid, avalue);
        }

        #endregion

        #region "Get choice lists"

        private IList GetAttributeValues(int id, IDomainFieldDefinition dfd)
        {
            IList retList = new ArrayList();

            NumericFormatter nfFta = null;
            NumericConversionHandler cuFta = null;
            double dStorageResults = 0.0;

            var fta = ((IElementEditorModel)EditorModel).FieldDefinitionNamed("ControlOverridesAttribute") as IDomainFieldDefinition;

            // The attribute value is cast straight to int, so the attribute field must hold an int
            // for this row.
            int attributeValue = (int) fta.GetValue(id);

            // No entry for the attribute, or an entry that is neither unitized nor a choice list,
            // leaves the returned list empty.
            var currentItem = FieldData.Find(d => d.EnumeratedValue == attributeValue);


            if (currentItem != null)
            {
                if (currentItem.IsUnitized)
                {
                    nfFta = NumericPresentationManager[currentItem.NumericFormatterName];
                    cuFta = new NumericConversionHandler(UnitConversionManager.Current.UnitAt(currentItem.StorageUnitIndex), nfFta);
                    // The field's current value is read as display text, parsed to a storage
                    // double in the entry's storage unit and formatted again. The list therefore
                    // holds exactly one item, whose key is the formatted text and whose value is
                    // the storage double.
                    dStorageResults = cuFta.StorageDoubleFromViewString(dfd.GetValue(id).ToString());
                    retList.Add(new DictionaryEntryEx(cuFta.ViewStringFromStorageDouble(dStorageResults), dStorageResults, DictionaryEntryExStringType.keyAsText));
                }
                else if (currentItem.IsChoiceList)
                {
                 
                    // ChoiceKeys are text-resource keys localized through TextManager and paired
                    // by index with ChoiceValues, so ChoiceValues needs at least as many items as
                    // ChoiceKeys.
                    for (int i = 0; i < currentItem.ChoiceKeys.Length; i++)
                    {
                        retList.Add(new DictionaryEntryEx(TextManager.Current[currentItem.ChoiceKeys[i]],
                                                          currentItem.ChoiceValues[i], DictionaryEntryExStringType.keyAsText));
                    }
                }

            }
       
           return retList;
        }
        #endregion

        #region "Abstract Property Overrides"

        protected override IDomainFieldDefinition DomainElementIdField
        {
            // Looked up by name on each access.
            get { return (IDomainFieldDefinition)((IElementEditorModel)EditorModel).FieldDefinitionNamed("ControlOverridesCollection_ControlledElement"); }
        }

        #endregion

    }
}
