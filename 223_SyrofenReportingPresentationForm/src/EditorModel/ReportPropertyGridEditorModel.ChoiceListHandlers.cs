/*
 * Produces the choice lists behind the property grid's pick fields. Each handler returns a new
 * ArrayList of DictionaryEntryEx pairs: a display key plus the value to store, matching the Key
 * and Value members the field factories set. Some handlers list a whole set of project items
 * sorted with StringKeyDictionaryEntryExComparer, and some of those put a none or unavailable
 * entry at the top. The element ID and flex table handlers return at most one entry, describing
 * the value already stored. Display texts come from TextManager.Current.
 */
using System;
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Reporting.Presentation.Forms.Manager;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Mapping.Support;

namespace Syrofen.Reporting.Presentation.Forms.EditorModel
{
    public partial class ReportPropertyGridEditorModel
    {
        #region Choice List Handlers

        /// <summary>
        /// The values 0, 1 and 2 are tied to their texts, but the list is then sorted with the
        /// comparer, so the order shown can follow the translated texts while each value stays with
        /// its own text.
        /// </summary>
        IList HandleAlignmentChoices(IFieldDefinition aifd, int aintIdOrPosition)
        {
            ArrayList alignmentList = new ArrayList();
            alignmentList.Add(new DictionaryEntryEx(TextManager.Current["ReportingAlignment_Left"], 0));
            alignmentList.Add(new DictionaryEntryEx(TextManager.Current["ReportingAlignment_Center"], 1));
            alignmentList.Add(new DictionaryEntryEx(TextManager.Current["ReportingAlignment_Right"], 2));
            alignmentList.Sort(new StringKeyDictionaryEntryExComparer());

            return alignmentList;
        }

        IList HandleScenarioList(IFieldDefinition aifd, int aintIdOrPosition)
        {
            ModelingElementCollection scenarioCollection = DomainDataSet.ScenarioManager.Elements();
            ArrayList scenarioList = new ArrayList();

            // The stored value must be a boxed int.
            int currentScenarioID = (int)((IBindingFieldDefinition)aifd).Value;

            for (int index = 0; index < scenarioCollection.Count; index++)
            {
                scenarioList.Add(new DictionaryEntryEx(scenarioCollection[index].Label, scenarioCollection[index].Id));
            }
            scenarioList.Sort(new StringKeyDictionaryEntryExComparer());

            // A positive stored ID whose scenario no longer exists still gets an entry at the top
            // so the grid can display it. For example, a stored 12 that has been removed appears
            // first, with the unavailable text and value 12. Zero or negative IDs get no such
            // entry.
            if ((currentScenarioID > 0) && (!DomainDataSet.ScenarioManager.Exists(currentScenarioID)))
            {
                scenarioList.Insert(0, new DictionaryEntryEx(TextManager.Current["CustomReport_Unavailable"], currentScenarioID));
            }

            return scenarioList;
        }

        IList HandleSelectionSetList(IFieldDefinition aifd, int aintIdOrPosition)
        {
            ModelingElementCollection scenarioCollection = DomainDataSet.SelectionSetManager.Elements();
            ArrayList selectionSetList = new ArrayList();

            for (int index = 0; index < scenarioCollection.Count; index++)
            {
                selectionSetList.Add(new DictionaryEntryEx(scenarioCollection[index].Label, scenarioCollection[index].Id));
            }
            selectionSetList.Sort(new StringKeyDictionaryEntryExComparer());

            // Inserted after sorting so the none entry, with value 0, always stays first.
            selectionSetList.Insert(0, new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], 0));

            return selectionSetList;
        }

        /// <summary>
        /// Not sorted, so the two entries always keep the order 0, then 1.
        /// </summary>
        IList HandleGraphTypeList(IFieldDefinition aifd, int aintIdOrPosition)
        {
            ArrayList graphTypeList = new ArrayList();
            graphTypeList.Add(new DictionaryEntryEx(TextManager.Current["CustomReport_SavedGraph"], 0));
            graphTypeList.Add(new DictionaryEntryEx(TextManager.Current["CustomReport_ElementGraph"], 1));

            return graphTypeList;
        }

        IList HandleElementList(IFieldDefinition aifd, int aintIdOrPosition)
        {
            ArrayList elementList = new ArrayList();

            // Reads the ID at the given position, not the bound value; the list holds at most this
            // one entry, and is empty when the ID is zero or negative.
            int elementID = (int)((IPositioningFieldDefinition)aifd).GetValueAt(aintIdOrPosition);
            if ((elementID > 0) && (DomainDataSet.Exists(elementID)))
            {
                if (DomainDataSet.ModelingElementType(elementID) == ModelingElementType.DomainElement)
                {
                    // The project option chooses the text: label only, ID only, or a formatted
                    // text built from both the ID and the label.
                    ElementIdentifierFormat labelFormat = DomainProject.Options.ElementIdentifierFormat;
                    int domainElementType = DomainDataSet.DomainElementTypeID(elementID);
                    IField labelField = DomainDataSet.FieldManager.ModelingElementField(ReportFieldNames.Label,
                        ModelingElementType.DomainElement, domainElementType);

                    if (labelFormat == ElementIdentifierFormat.LabelOnly)
                    {
                        elementList.Add(new DictionaryEntryEx((string)labelField.GetValue(elementID), elementID));
                    }
                    else if (labelFormat == ElementIdentifierFormat.IdOnly)
                    {
                        // Here the key is the int ID itself, not a string.
                        elementList.Add(new DictionaryEntryEx(elementID, elementID));
                    }
                    else
                    {
                        elementList.Add(new DictionaryEntryEx(TextManager.Current["CustomReportElementIDLabelFormat", new string[] { elementID.ToString(), (string)labelField.GetValue(elementID) }], elementID));
                    }
                }
                else
                {
                    // The ID exists in the data set but is not a domain element.
                    elementList.Add(new DictionaryEntryEx(TextManager.Current["CustomReportInvalidID"], elementID));
                }
            }
            else if ((elementID > 0) && (!DomainDataSet.Exists(elementID)))
            {
                // A positive ID that is absent from the data set is shown with the deleted text
                // and keeps its ID as the value.
                elementList.Add(new DictionaryEntryEx(TextManager.Current["CustomReportElementDeleted"], elementID));
            }

            return elementList;
        }

        IList HandleFlexTableList(IFieldDefinition aifd, int aintIdOrPosition)
        {
            ArrayList list = new ArrayList();

            // Null when the stored value is not a string, and the list then stays empty.
            string label = ((IBindingFieldDefinition)aifd).Value as string;
            bool addedToList = false;

            //search for flex table in domain data set
            if (label != null)
            {
                // Searches three sources in turn: the project's own flex tables, then
                // SharedFlexTableManager.Current, then CurrentPredefined. It stops at the first
                // label match, and the list holds that one entry with the label as both key and
                // value, or nothing when no source has it.
                ElementListManagerElementCollection flexTableElements = ((DomainProjectBase)DomainProject).FlexTableManager.Elements();

                for (int i = 0; (i < flexTableElements.Count); i++)
                {
                    // Items that are not a FlexTableManagerElement are skipped.
                    FlexTableManagerElement flexTable = flexTableElements[i] as FlexTableManagerElement;
                    if ((flexTable != null) && (flexTable.Label == label))
                    {
                        list.Add(new DictionaryEntryEx(flexTable.Label, flexTable.Label));
                        addedToList = true;
                        break;
                    }
                }

                //search for flex table in user data set
                if (!addedToList)
                {
                    flexTableElements = SharedFlexTableManager.Current(DomainApplicationModel, DomainDataSet).Elements();

                    for (int i = 0; (i < flexTableElements.Count); i++)
                    {
                        FlexTableManagerElement flexTable = flexTableElements[i] as FlexTableManagerElement;
                        if ((flexTable != null) && (flexTable.Label == label))
                        {
                            list.Add(new DictionaryEntryEx(flexTable.Label, flexTable.Label));
                            addedToList = true;
                            break;
                        }
                    }

                    //search for flex table in predefined data set
                    if (!addedToList)
                    {
                        flexTableElements = SharedFlexTableManager.CurrentPredefined(DomainApplicationModel, DomainDataSet).Elements();

                        for (int i = 0; (i < flexTableElements.Count); i++)
                        {
                            FlexTableManagerElement flexTable = flexTableElements[i] as FlexTableManagerElement;
                            if ((flexTable != null) && (flexTable.Label == label))
                            {
                                list.Add(new DictionaryEntryEx(flexTable.Label, flexTable.Label));
                                addedToList = true;
                                break;
                            }
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// The project's saved graphs by label; a name may also be typed.
        /// </summary>
        IList HandleNameList(IFieldDefinition aifd, int aintIdOrPosition)
        {
            ArrayList nameList = new ArrayList();
            // Only nodes whose GraphTreeNodeType is Graph are listed; the label serves as both key
            // and value, so the field stores the label.
            foreach (GraphElement graph in ((ProjectBase)DomainProject).GraphElementManager.Elements())
            {
                if (graph.GraphTreeNodeType == GraphTreeNodeType.Graph)
                {
                    nameList.Add(new DictionaryEntryEx(graph.Label, graph.Label));
                }
            }
            nameList.Sort(new StringKeyDictionaryEntryExComparer());

            return nameList;
        }

        /// <summary>
        /// The project's symbology definitions by label, after the none entry (an empty name: the
        /// view is drawn as the drawing shows it).
        /// </summary>
        IList HandleSymbologyDefinitionList(IFieldDefinition aifd, int aintIdOrPosition)
        {
            ArrayList symbologyList = new ArrayList();
            // The project must also be an IMappingProject for this cast to succeed.
            foreach (SymbologyDefinition symbologyDefinition in ((IMappingProject)DomainProject).ElementSymbologyManagerCollection.SymbologyDefinitionsManager.Elements())
            {
                symbologyList.Add(new DictionaryEntryEx(symbologyDefinition.Label, symbologyDefinition.Label));
            }
            symbologyList.Sort(new StringKeyDictionaryEntryExComparer());
            // Added after sorting so it stays first; its value is an empty string, not null.
            symbologyList.Insert(0, new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], string.Empty));

            return symbologyList;
        }

        #endregion
    }
}
