/*
 * Keeps an ordered list of ObservedDataTableElement objects and exposes it to generic list,
 * disconnected-element and field-based editors. Read clears the list, checks that it is on the
 * "ObservedDataTableElementManager" node, allowing one step forward, then adds one element per
 * counted child and has each read its own attributes. Write emits the same layout: the count
 * attribute first, then one child per element. Field metadata for Time and Y is built on demand
 * into m_fieldCollection, which also becomes the base class's supported fields. The Time and Y
 * edit fields are created on first access and reach elements by position.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{
    public class ObservedDataTableElementManager : ElementListManagerBase, IObjectListManager, IDisconnectedElementManager
    {
        private Syrofen.Support.Support.FieldCollection m_fieldCollection;

        private int m_Position;

        public ObservedDataTableElementManager(int capacity)
            : base(capacity)
        {
        }

        public void Read(IStorageReadStream astream, int aiVersion)
        {
            // Clearing first means each Add in the loop lands at index i, which the ElementAt(i)
            // cast below relies on.
            Elements().Clear();
            var xmlStream = (IStorageXmlReadStream) astream;
            // The reader may still be on a preceding node, so one NextContentNode is allowed
            // before the name check fails.
            if (xmlStream.Name != "ObservedDataTableElementManager")
            {
                xmlStream.NextContentNode();
                if (xmlStream.Name != "ObservedDataTableElementManager")
                {
                    throw new StorageException("Expecting: ObservedDataTableElementManager");
                }
            }
            // The count drives the loop. With a count of 2, two elements are added and two
            // children are read; a further child is not read, and a missing one makes the name
            // check throw.
            int num = xmlStream.ReadIntAttribute("CountOfObservedDataTableElements");
            for (int i = 0; i < num; i++)
            {
                Add();
                xmlStream.NextContentNode();
                if (xmlStream.Name != "ObservedDataTableElement")
                {
                    throw new StorageException("Expecting: ObservedDataTableElement");
                }
                ((ObservedDataTableElement) ElementAt(i)).ReadElement(astream, aiVersion);
            }
            // With a count of 0 the reader is not advanced past the manager node.
            if (num > 0)
            {
                xmlStream.NextContentNode();
            }
        }

        public void Write(IStorageWriteStream astream)
        {
            var xmlStream = (IStorageXmlWriteStream) astream;
            xmlStream.WriteStartElement("ObservedDataTableElementManager");
            // Written before the children so Read knows how many child nodes to expect.
            xmlStream.WriteAttribute("CountOfObservedDataTableElements", Count);
            foreach (IElementListManagerElement element in Elements())
            {
                var observedDataTableElement = (ObservedDataTableElement) element;
                xmlStream.WriteStartElement("ObservedDataTableElement");
                observedDataTableElement.WriteElement(astream);
                xmlStream.WriteEndElement();
            }
            xmlStream.WriteEndElement();
        }

        /// <summary>
        /// The given object is not stored. Its values are copied into a fresh element created by
        /// Add(), and the new position is returned.
        /// </summary>
        public int Add(ObservedDataTableElement element)
        {
            int position = Add();
            var observedDataTableElement = (ObservedDataTableElement) ElementAt(position);
            observedDataTableElement.Copy(element);
            return position;
        }

        public int Position
        {
            get { return m_Position; }
            set { m_Position = value; }
        }

        private IUnitizedField m_ObservedDataTableTimeField;
        /// <summary>
        /// Created once per manager and then reused.
        /// </summary>
        public IUnitizedField ObservedDataTableTimeField => m_ObservedDataTableTimeField ?? (m_ObservedDataTableTimeField = new ObservedDataTableTimeField(this));

        private ObservedDataTableYField m_ObservedDataTableYField;
        public ObservedDataTableYField ObservedDataTableYField => m_ObservedDataTableYField ?? (m_ObservedDataTableYField = new ObservedDataTableYField(this));

        /// <summary>
        /// No per-element setup, so new elements start with an empty label and Time and Y at 0.0.
        /// </summary>
        protected override void InitializeNewElement(int position) {}

        protected override void InitializeSupportedFields()
        {
            SupportedFields().Clear();
            InitializeFieldCollection();
        }

        protected override IElementListManagerElement NewElement()
        {
            return new ObservedDataTableElement(GetNextID(), this);
        }

        private void InitializeFieldCollection()
        {
            m_fieldCollection = new Syrofen.Support.Support.FieldCollection();
            m_fieldCollection.Add(new ObjectListAttributeModel(NewTimeAttributeDefinition(), this, "Time"));
            m_fieldCollection.Add(new ObjectListAttributeModel(NewYAttributeDefinition(), this, "Y"));

            // Sharing the same collection means the base class and IListManager.SupportedFields
            // see identical Time and Y models.
            m_supportedFields = m_fieldCollection;
        }

        private IAttributeDefinition NewTimeAttributeDefinition()
        {
            // Time is a double stored in hours, formatted with the extended time formatter, with
            // no choice validation and a default of 0.0.
            return new DisconnectedAttributeDefinition("Time",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Extended),
                Syrofen.Support.Units.Unit.Hours, ChoiceValidaterFactory.Current.None(),
                "Time",
                TextManager.Current["category_general"], null, 0.0);
        }

        private IAttributeDefinition NewYAttributeDefinition()
        {
            // Y is a unitless double, formatted as a coefficient, with a default of 0.0.
            return new DisconnectedAttributeDefinition("Y", typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Coefficient),
                Syrofen.Support.Units.Unit.UnitlessUnit, ChoiceValidaterFactory.Current.None(),
                "Y",
                TextManager.Current["category_general"], null, 0.0);
        }

        IList IObjectListManager.Elements()
        {
            return Elements();
        }

        /// <summary>
        /// The arguments are ignored; the caller gets the new element object rather than its
        /// position.
        /// </summary>
        object IDisconnectedElementManager.Add(object[] aarrayArgs)
        {
            int position = Add();
            var observedDataTableElement = (ObservedDataTableElement) ElementAt(position);
            return observedDataTableElement;
        }

        /// <summary>
        /// Does no work beyond reporting the current element count.
        /// </summary>
        public int Commit()
        {
            return Count;
        }

        public System.Type ElementType
        {
            get { return typeof(ObservedDataTableElement); }
        }

        int Syrofen.Support.Support.IListManager.Count
        {
            get { return Count; }
        }

        void Syrofen.Support.Support.IListManager.Delete(int id)
        {
            Delete(id);
        }

        Syrofen.Support.Support.FieldCollection Syrofen.Support.Support.IListManager.SupportedFields()
        {
            // Builds the collection here if InitializeSupportedFields has not run yet.
            if (m_fieldCollection == null)
            {
                InitializeFieldCollection();
            }

            return m_fieldCollection;
        }

        int Syrofen.Support.Support.IListManager.Add()
        {
            return Add();
        }

        public int Id
        {
            get { return 21; }
        }

        public void PostRead() {}

        public int Version
        {
            get { return 1; }
        }

        public bool LazyRead => false;

        /// <summary>
        /// Matches the node name that Read expects and Write emits.
        /// </summary>
        public string Name => "ObservedDataTableElementManager";
    }
}
