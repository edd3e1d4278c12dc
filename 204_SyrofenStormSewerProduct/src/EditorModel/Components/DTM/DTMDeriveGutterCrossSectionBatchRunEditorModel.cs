/*
 * Provides an editor model for one element, read as a DTMSettingElementManager, that exposes four
 * length settings and a choice of selection set. InitializeFieldDefinitions wraps each
 * disconnected attribute definition in an ObjectAttributeModel. The four lengths are bound to
 * Element by property name, while the selection-set field is bound to this model, so the chosen id
 * is kept in m_selectionSetId rather than on Element. The selection-set choices come from
 * HandleSelectionSetList, which reads the current selection-set labels from the domain data set
 * whenever it is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;


using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;

namespace Syrofen.StormSewerProduct.EditorModel.Components.DTM
{
    public class DTMDeriveGutterCrossSectionBatchRunEditorModel : SingleElementEditorModelBase
    {
        /// <summary>
        /// Backing store for SelectionSetId, written through the field built for "SelectionSetId"
        /// because that field targets this object; starts at 0, matching the attribute default.
        /// </summary>
        private int m_selectionSetId;
        /// <summary>
        /// Source of the selection-set manager used to build the choice list; it is read on every
        /// HandleSelectionSetList call, so it must be non-null by then.
        /// </summary>
        private IDomainDataSet m_domainDataSet;

        public DTMDeriveGutterCrossSectionBatchRunEditorModel(IDomainDataSet domainDataSet, NumericPresentationManager npm, object element)
            : base("DTMDeriveGutterCrossSectionBatchRunEditorModel", npm, element)
        {
            m_domainDataSet = domainDataSet;
        }

        public DTMSettingElementManager DTMSettingElementManager
        {
            get
            {
                // Throws InvalidCastException if the element handed to the constructor is not a
                // DTMSettingElementManager.
                return ((DTMSettingElementManager)Element);
            }
        }

        public int SelectionSetId
        {
            get
            {
                return m_selectionSetId;
            }
            set
            {
                m_selectionSetId = value;
            }
        }

        #region override
        protected override void InitializeFieldDefinitions()
        {
            // Every field below follows the same pattern: an attribute definition plus a target
            // object and property name are wrapped, then added under the field's own name, in the
            // order they appear here.
            IField field = null;
            field = new ObjectAttributeModel(

                this.NewMinimumGutterSectionSpaceAttributeDefinition(),
                Element, "MinimumGutterSectionSpace");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            field = new ObjectAttributeModel(

               this.NewGutterDepthAttributeDefinition(), Element, "GutterDepth");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            field = new ObjectAttributeModel(

                this.NewBankSearchDistanceAttributeDefinition(), Element, "BankSearchDistance");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            field = new ObjectAttributeModel(

                this.NewInletInPathToleranceAttributeDefinition(), Element, "InletInPathTolerance");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

            // The target is this, not Element, so picks are stored through the SelectionSetId
            // property above.
            field = new ObjectAttributeModel(this.NewGutterSelectionSetAttributeDefinition(), this, "SelectionSetId");
            ChoiceFieldDefinition selectionSetFD = new ChoiceFieldDefinition(this, field, field.Name);
            selectionSetFD.ChoicesDelegate = new ChoicesDelegate(HandleSelectionSetList);
            // The list entries are built with the label first and the id second, so "Key" is the
            // displayed label and "Value" the stored id.
            selectionSetFD.ChoiceDisplayMember = "Key";
            selectionSetFD.ChoiceValueMember = "Value";
            selectionSetFD.PickOnly = true;
            FieldDefinitions.Add(selectionSetFD);
        }

        protected override string[] ElementProperties
        {
            get
            {
                return new string[]{ "MinimumGutterSectionSpace",      
                                     "GutterDepth",
                                     "InletInPathTolerance",
                                     "SelectionSetId"
                                    };
            }
        }

        private IAttributeDefinition NewMinimumGutterSectionSpaceAttributeDefinition()
        {
            // The arguments in order are attribute name, value type, formatter, storage unit, an
            // unused null, label key, dimension, tooltip key and default; the default 15 is read
            // in feet, the storage unit.
            return new DisconnectedAttributeDefinition("MinimumGutterSectionSpace",
                                                         typeof(double),
                                                         Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Framework.Support.StandardNumericFormatters.Distance),
                                                         Unit.Feet,
                                                          null,
                                                         "MinimumGutterSectionSpace",    //label           
                                                         "length",                       //dimensionname				                    	
                                                         "MinimumGutterSectionSpaceToolTip",//tooltip	
                                                           15);                             //default

        }

        private IAttributeDefinition NewGutterDepthAttributeDefinition()
        {
            // The default of 3 is in feet, using the same distance formatter and length dimension
            // as the other lengths.
            return new DisconnectedAttributeDefinition("GutterDepth",
                                                       typeof(double),
                                                       Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Framework.Support.StandardNumericFormatters.Distance),
                                                       Unit.Feet,
                                                       null,
                                                       "GutterDepth",    //label           
                                                       "length",                       //dimensionname				                    	
                                                       "GutterDepthToolTip",//tooltip	
                                                        3); 
        }

        private IAttributeDefinition NewBankSearchDistanceAttributeDefinition()
        {
            // The default of 40 is in feet.
            return new DisconnectedAttributeDefinition("BankSearchDistance",
                                                     typeof(double),
                                                     Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Framework.Support.StandardNumericFormatters.Distance),
                                                     Unit.Feet,
                                                      null,
                                                     "BankSearchDistance",    //label           
                                                     "length",                       //dimensionname				                    	
                                                     "BankSearchDistanceToolTip",//tooltip
                                                    40);
        }

        private IAttributeDefinition NewInletInPathToleranceAttributeDefinition()
        {
            // The default of 2 is in feet.
            return new DisconnectedAttributeDefinition("InletInPathTolerance",
                                         typeof(double),
                                         Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Framework.Support.StandardNumericFormatters.Distance),
                                         Unit.Feet,
                                          null,
                                         "InletInPathTolerance",    //label           
                                         "length",                       //dimensionname				                    	
                                         "InletInPathToleranceToolTip",//tooltip	
                                          2);                             //default
        }

        private IAttributeDefinition NewGutterSelectionSetAttributeDefinition()
        {
            // Integer id with no formatter, unit or dimension; its label key
            // "GutterSelectionSetId" differs from the attribute name, and 0 is the default.
            return new DisconnectedAttributeDefinition("SelectionSetId",
                                                                 typeof(int),
                                                                null, //no formatter needed, 
                                                                Unit.None, //no unit needed
                                                                null,
                                                                "GutterSelectionSetId",
                                                                null,   //no dimension used
                                                                null,
                                                                0);                             //default
        }

        /// <summary>
        /// Both parameters are ignored. For each selection set it makes one entry (label, id) and
        /// sorts the entries with the string-key comparer; for example, labels {7:"B", 3:"A"} yield
        /// ("A",3) then ("B",7). When there are no selection sets, it returns an empty list.
        /// </summary>
        private IList HandleSelectionSetList(IFieldDefinition afd, int id)
        {
            IModelingElementManager iSelectionSetManager = m_domainDataSet.SelectionSetManager;
            IField labelField = iSelectionSetManager.ModelingElementField("Label");
            // The cast assumes the label field's values come back as an id-to-object dictionary.
            IHmIDToObjectDictionary labels = (IHmIDToObjectDictionary)labelField.GetValues();
            IHmIDToObjectDictionaryEnumerator dictionaryEnumerator = labels.GetEnumerator();

            //fill list
            IList list = new ArrayList(labels.Count);
            while (dictionaryEnumerator.MoveNext())
            {
                // The third argument is the zero value of DictionaryEntryExStringType.
                list.Add(new DictionaryEntryEx(dictionaryEnumerator.Value, dictionaryEnumerator.Key, default(DictionaryEntryExStringType)));
            }
            //sort it
            ((ArrayList)list).Sort(new StringKeyDictionaryEntryExComparer());
            return list;
        }
        #endregion
    }
}
