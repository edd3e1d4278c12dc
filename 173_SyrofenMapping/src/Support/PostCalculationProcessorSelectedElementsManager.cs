/*
 * Keeps an editable list of selected elements built from a set of element IDs, and writes them
 * back to a post-calculation processor element. The constructor stores the IDs and the domain data
 * set. Load then adds one entry per ID, and NewElement creates each entry as a
 * PostCalculationProcessorSelectedElement tied to the shared data set. SupportedFields lazily
 * builds two string columns, Label and DomainElementTypeLabel, plus the name lookup that Field
 * depends on, so SupportedFields must run before Field. CommitChanges collects the current
 * entries' IDs in list order and loads them into the processor element.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;


namespace Syrofen.Mapping.Support
{

    public class PostCalculationProcessorSelectedElementsManager : SelectableObjectListManagerBase, ICollectionFieldListManager
    {
        private IDomainDataSet m_domainDataSet;
        private HmIDCollection m_ids;
        private FieldCollection m_fields;
        private IDictionary m_fieldDictionary;


        public PostCalculationProcessorSelectedElementsManager(HmIDCollection ids, IDomainDataSet domainDataSet)
            : base()
        {
            m_ids = ids;
            m_domainDataSet = domainDataSet;

            // Load must come after both field assignments, because it reads IDs and NewElement
            // reads DomainDataSet.
            this.Load();
        }

        public override Type ElementType
        {
            get { return typeof(PostCalculationProcessorSelectedElement); }
        }

        public HmIDCollection CommitChanges(PostCalculationProcessorElement postCalculationProcessorElement)
        {
            // IDs are read in the list's current order, so any entries removed or reordered since
            // loading are reflected; an empty list gives an empty collection that is still loaded.
            IList copyElements = Elements();
            HmIDCollection ids = new HmIDCollection(copyElements.Count);
            for(int i=0;i<copyElements.Count;i++)
            {
                PostCalculationProcessorSelectedElement selectedElement = (PostCalculationProcessorSelectedElement)copyElements[i];
                ids.Add(selectedElement.ElementID);
            }

            // The same collection passed to LoadIDs is also returned to the caller.
            postCalculationProcessorElement.LoadIDs(ids);
            return ids;
        }
        public int Insert(int position)
        {
            return 0;
        }
        public override FieldCollection SupportedFields()
        {
            // The fields are built once, on the first request, and reused afterwards.
            if (m_fields == null)
            {
                InitializeFields();
            }
            return m_fields;
        }
        public void Clear()
        {
            Elements().Clear();
        }

        public IField Field(string name)
        {
            // Throws NullReferenceException if SupportedFields has not yet built the dictionary;
            // an unknown name returns null from the Hashtable, and the cast keeps that null.
            return (IField)this.FieldDictionary[name];
        }

        protected override object NewElement(object[] arrayArgs)
        {
            // Load always passes a one-item array holding an ID; any other argument count yields
            // null instead of an element.
            if (arrayArgs.Length == 1)
            {
                return new PostCalculationProcessorSelectedElement((int)arrayArgs[0], DomainDataSet);
            }
            return null;
        }

        protected override void SetDefaultValues(int position)
        {
        }

        private FieldCollection Fields
        {
            get { return m_fields; }
        }

        private IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }

        private HmIDCollection IDs
        {
            get { return m_ids; }
        }

        private IDictionary FieldDictionary
        {
            get { return m_fieldDictionary; }
        }

        private void Load()
        {
            for (int i = 0; i < IDs.Count; i++)
            {
                this.Add(new object[] { IDs[i] });
            }
        }

        private IAttributeDefinition NewLabelAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                    "Label",
                    typeof(string),
                    string.Empty,
                    Syrofen.Support.Units.Unit.None,
                    ChoiceValidaterFactory.Current.None(),
                    "SelectedElementLabel", "domainStandardFieldsCategory", null,
                    string.Empty);
        }

        private IAttributeDefinition NewDomainElementTypeLabelAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                    "DomainElementTypeLabel",
                    typeof(string),
                    string.Empty,
                    Syrofen.Support.Units.Unit.None,
                    ChoiceValidaterFactory.Current.None(),
                    "SelectedElementDomainElementTypeLabel", "domainStandardFieldsCategory", null,
                    string.Empty);
        }

        private void InitializeFields()
        {
            m_fields = new FieldCollection();
            Fields.Add(new ObjectListAttributeModel(
                NewLabelAttributeDefinition(),
                this,
                "Label"));
            Fields.Add(new ObjectListAttributeModel(
                NewDomainElementTypeLabelAttributeDefinition(),
                this,
                "DomainElementTypeLabel"));
            // The keys are each field's Name as reported by its model, and the capacity is sized
            // for the two columns.
            m_fieldDictionary = new Hashtable(2);
            FieldDictionary.Add(Fields[0].Name, Fields[0]);
            FieldDictionary.Add(Fields[1].Name, Fields[1]);
        }
    }
}
