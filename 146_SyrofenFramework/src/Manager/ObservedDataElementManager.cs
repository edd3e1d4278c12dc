/*
 * Keeps a list of observed data elements, gives each new element a label, defines the eleven
 * fields that describe an element, and reads and writes the whole list as XML. New elements get
 * their label in InitializeNewElement: either a label stored earlier by CacheNextElementLabel or
 * the next free name from CalcNextUntitledName. The manager holds a NumericPresentationManager
 * that NewElement hands to each element it creates, and SetNumericPresentationManager also pushes
 * it to elements already in the list. The field collection is built on demand and shared with the
 * base class's supported fields. Write and Read use the same layout: a count attribute followed by
 * one child node per element.
 */
using System;
using Syrofen.Framework.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Manager
{
    /// <summary>
    /// Manages the list of observed data elements, their supported fields and their storage.
    /// </summary>
    public class ObservedDataElementManager : ElementListManagerBase, IStorageElement, IStorageAtom, INamable, IObjectListManager, IDisconnectedElementManager, Syrofen.Support.Support.IListManager
    {
        /// <summary>
        /// One-shot label for the next new element; String.Empty means none. InitializeNewElement
        /// uses it once and then resets it to empty. A null value is not treated as empty, so
        /// caching null gives the next element a null label.
        /// </summary>
        private string m_cachedNewLabel;
        /// <summary>
        /// Built by InitializeFieldCollection, either from InitializeSupportedFields or on the
        /// first IListManager.SupportedFields call while it is still null.
        /// </summary>
        private FieldCollection m_fieldCollection;

        /// <summary>
        /// Passed to every element that NewElement creates. Changing it through
        /// SetNumericPresentationManager also updates the existing elements.
        /// </summary>
        private NumericPresentationManager m_npm;

        #region Construction

        #region Public

        public ObservedDataElementManager (int capacity, NumericPresentationManager npm)
            : base(capacity)
        {
            m_cachedNewLabel = String.Empty; // empty string => no cached label
            m_npm = npm;
        }

        /// <summary>
        /// Reads YFormatterId on every element only for the property's side effect. The local
        /// variable is never used, which is why compiler warnings 219 and 168 are turned off around
        /// it. An element that is not an ObservedDataElement makes the cast throw.
        /// </summary>
        public void PostOpen()
        {
            for (int i = 0; i < Count; i++)
            {
#pragma warning disable 219, 168
                ObservedDataElement element = (ObservedDataElement)Elements()[i];
                int yFormatterId = element.YFormatterId; // interacting with this property will issue a warning message for mismatched units
#pragma warning restore 219, 168
            }
        }

        #endregion Public

        #endregion Construction

        #region ElementListManagerBase methods

        // This method calculates the next default name to use when creating a ObservedDataElement.
        /// <summary>
        /// Calculates the next untitled element name
        /// </summary>
        /// <returns></returns>
        public string CalcNextUntitledName ()
        {
            // The base name comes from TextManager, and the nested lookup of "ObservedData" is
            // passed as the second index argument.
            string baseName = TextManager.Current["hfm.ObservedDataElementManagerNextUntitledObservedDataName", TextManager.Current["ObservedData"]];
            int suffix = 1;
            // The number is appended directly to the base name, using the invariant culture so the
            // digits never change with locale. For example, if "X1" and "X2" exist, the loop tries
            // X1, then X2, and returns "X3".
            string newName = baseName + suffix.ToString(System.Globalization.CultureInfo.InvariantCulture);

            while (DoesNameExist(newName))
            {
                newName = baseName + (++suffix).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            return newName;
        }

        /// <summary>
        /// The value returned by the base Add is used both as the position given to ElementAt and
        /// as the id returned to the caller. The new element's state is then filled in from the
        /// argument with Copy.
        /// </summary>
        public int Add (ObservedDataElement element)
        {
            int newElementId = Add();

            ObservedDataElement newElement = (ObservedDataElement)ElementAt(newElementId);
            newElement.Copy(element);

            return newElementId;
        }

        /// <summary>
        /// Used to replicate the Add method without first calling InitializeNewElement.  Such is the case
        /// when loading an observed data manager wrapper (PostOpen method) when you don't want to recalculate
        /// a new element name.
        /// </summary>
        /// <param name="label">The label to cache for the next element added</param>
        public void CacheNextElementLabel (string label)
        {
            m_cachedNewLabel = label;
        }

        /// <summary>
        /// Stores the manager for elements created later, then updates every existing element so
        /// that old and new elements share it.
        /// </summary>
        public void SetNumericPresentationManager (NumericPresentationManager npm)
        {
            m_npm = npm;
            foreach (ObservedDataElement element in this.Elements())
            {
                element.SetNumericPresentationManager(npm);
            }
        }

        /// <summary>
        /// Generates the next name (ex: "Observed Data-1")
        /// </summary>
        /// <param name="position">the element's position in the list</param>
        protected override void InitializeNewElement (int position)
        {
            // A cached label is used for exactly one element and then cleared, so the element
            // after it gets a computed name again.
            if (m_cachedNewLabel == String.Empty)
            {
                ElementAt(position).Label = CalcNextUntitledName();
            }
            else // cached a label to use
            {
                ElementAt(position).Label = m_cachedNewLabel;
                m_cachedNewLabel = String.Empty;
            }
        }

        // Create a new ObservedDataElement with a new Element ID.
        protected override IElementListManagerElement NewElement ()
        {
            // Each element gets a fresh id from GetNextID, a back-reference to this manager, and
            // the current m_npm.
            return new ObservedDataElement(GetNextID(), this, NumericPresentationManager);
        }

        // Set the supported fields.
        protected override void InitializeSupportedFields ()
        {
            // The base collection is cleared first. InitializeFieldCollection then builds a new
            // collection and makes m_supportedFields point to it.
            SupportedFields().Clear();
            InitializeFieldCollection();
        }

        /// <summary>
        /// Linear scan using case-sensitive ordinal string equality that stops at the first match.
        /// An empty list always returns false.
        /// </summary>
        private bool DoesNameExist(string aName)
        {
            int elementCount = 0;
            bool foundMatch = false;

            while (elementCount < Count)
            {
                if (ElementAt(elementCount++).Label == aName)
                {
                    foundMatch = true;
                    break;
                }
            }

            return foundMatch;
        }

        #endregion ElementListManagerBase methods

        #region Attribute definitions
        /// <summary>
        /// Constructs and returns a new "Label" AttributeDefinition.
        /// </summary>
        /// <returns>The "Label" attribute definition.</returns>
        private IAttributeDefinition NewLabelAttributeDefinition()
        {
            // CalcNextUntitledName() in the last argument is evaluated once, when the definition
            // is built. It does not follow later additions unless the field collection is rebuilt.
            return new DisconnectedAttributeDefinition(
                "Label",
                typeof (string),
                string.Empty,
                Unit.None,
                ChoiceValidaterFactory.Current.None(),
                "LabelField",
                TextManager.Current["category_general"],
                null, // (formatter name)
                CalcNextUntitledName());
        }

        /// <summary>
        /// Constructs and returns a new "TimeFromStart" AttributeDefinition.
        /// </summary>
        /// <returns>The "TimeFromStart" attribute definition.</returns>
        private IAttributeDefinition NewTimeFromStartAttributeDefinition()
        {
            // The value is a double in Unit.Hours and is formatted with the Time_Extended standard
            // numeric formatter.
            return new DisconnectedAttributeDefinition(
                "TimeFromStart",
                typeof(Double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Extended),
                Unit.Hours,
                ChoiceValidaterFactory.Current.None(),
                "TimeFromStart",
                "Units",
                null,
                0.0);
        }

        /// <summary>
        /// Constructs and returns a new "TimeUnit" AttributeDefinition.
        /// </summary>
        /// <returns>The "TimeUnit" attribute definition.</returns>
        private IAttributeDefinition NewTimeUnitAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                "TimeUnit",
                typeof(UnitConversionManager.UnitIndex),
                string.Empty,
                Unit.None,
                ChoiceValidaterFactory.Current.None(),
                "TimeUnit",
                "Units",
                null,
                -1);
        }

        /// <summary>
        /// Constructs and returns a new "TimeFormat" AttributeDefinition.
        /// </summary>
        /// <returns>The "TimeFormat" attribute definition.</returns>
        private IAttributeDefinition NewTimeFormatAttributeDefinition()
        {
            // "HH:mm:ss" is a .NET custom format: 24-hour clock hours, minutes and seconds. Unlike
            // most fields here, it goes in the "Time" category rather than "Units".
            return new DisconnectedAttributeDefinition(
                "TimeFormat",
                typeof(string),
                string.Empty,
                Unit.None,
                ChoiceValidaterFactory.Current.None(),
                "TimeFormat",
                "Time",
                null,
                "HH:mm:ss");
        }

        /// <summary>
        /// Constructs and returns a new "YDimension" AttributeDefinition.
        /// </summary>
        /// <returns>The "YDimension" attribute definition.</returns>
        private IAttributeDefinition NewYDimensionAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                "YDimension",
                typeof(DimensionType),
                string.Empty,
                Unit.None,
                ChoiceValidaterFactory.Current.None(),
                "YDimension",
                "Units",
                null,
                0);
        }

        /// <summary>
        /// Constructs and returns a new "YFormatter" AttributeDefinition.
        /// </summary>
        /// <returns>The "YFormatter" attribute definition.</returns>
        private IAttributeDefinition NewYFormatterAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                "YFormatter",
                typeof(string),
                string.Empty,
                Unit.None,
                ChoiceValidaterFactory.Current.None(),
                "YFormatter",
                "Units",
                null,
                0);
        }

        private IAttributeDefinition NewYFormatterIdAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                "YFormatterId",
                typeof(int),
                string.Empty,
                Unit.None,
                ChoiceValidaterFactory.Current.None(),
                "YFormatterId",
                "Units",
                null,
                0);
        }

        /// <summary>
        /// Constructs and returns a new "YUnit" AttributeDefinition.
        /// </summary>
        /// <returns>The "YUnit" attribute definition.</returns>
        private IAttributeDefinition NewYUnitAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(
                "YUnit",
                typeof(UnitConversionManager.UnitIndex),
                string.Empty,
                Unit.None,
                ChoiceValidaterFactory.Current.None(),
                "YUnit",
                "Units",
                null,
                -1);
        }

        private IAttributeDefinition NewDomainElementTypeIdAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("DomainElementTypeIdField", typeof(int), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
                                    "DomainElementTypeIdField", "Generic", null, String.Empty);
        }

        private IAttributeDefinition NewShowSeriesLineAttributeDefinition()
        {
            // ShowSeriesLine, ShowSeriesAsLine and PlotMissingValues are all bool fields in the
            // "Units" category with true as their last argument.
            return new DisconnectedAttributeDefinition("ShowSeriesLine", typeof(bool), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
                                    "ShowSeriesLine", "Units", null, true);
        }

        private IAttributeDefinition NewShowSeriesAsLineAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("ShowSeriesAsLine", typeof(bool), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
                                    "ShowSeriesAsLine", "Units", null, true);
        }

        private IAttributeDefinition NewPlotMissingValuesAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("PlotMissingValues", typeof(bool), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
                                   "PlotMissingValues", "Units", null, true);
        }

        #endregion Attribute definitions

        #region Private methods

        /// <summary>
        /// Sets the FieldCollection member (m_fieldCollection) including all the possible attribute definitions.
        /// </summary>
        private void InitializeFieldCollection()
        {
            // Creates a new collection on every call and adds eleven fields in a fixed order.
            // YFormatterId comes after YUnit rather than next to YFormatter. Each model ties a
            // definition to this manager under the property name given as a string.
            m_fieldCollection = new FieldCollection();
            m_fieldCollection.Add(new ObjectListAttributeModel(NewLabelAttributeDefinition(), this, "Label"));
            m_fieldCollection.Add(new ObjectListAttributeModel(NewTimeFromStartAttributeDefinition(), this, "TimeFromStart"));
            m_fieldCollection.Add(new ObjectListAttributeModel(NewTimeUnitAttributeDefinition(), this, "TimeUnit"));
            m_fieldCollection.Add(new ObjectListAttributeModel(NewTimeFormatAttributeDefinition(), this, "TimeFormat"));
            m_fieldCollection.Add(new ObjectListAttributeModel(NewYDimensionAttributeDefinition(), this, "YDimension"));
            m_fieldCollection.Add(new ObjectListAttributeModel(NewYFormatterAttributeDefinition(), this, "YFormatter"));
            m_fieldCollection.Add(new ObjectListAttributeModel(NewYUnitAttributeDefinition(), this, "YUnit"));
            m_fieldCollection.Add(new ObjectListAttributeModel(NewYFormatterIdAttributeDefinition(), this, "YFormatterId"));
            m_fieldCollection.Add(new ObjectListAttributeModel(NewShowSeriesLineAttributeDefinition(), this, "ShowSeriesLine"));
            m_fieldCollection.Add(new ObjectListAttributeModel(NewShowSeriesAsLineAttributeDefinition(), this, "ShowSeriesAsLine"));
            m_fieldCollection.Add(new ObjectListAttributeModel(NewPlotMissingValuesAttributeDefinition(), this, "PlotMissingValues"));
            // The base's m_supportedFields and m_fieldCollection refer to the same collection
            // after this call.
            m_supportedFields = m_fieldCollection;
        }

        #endregion Private methods

        #region Storage methods

        /// <summary>
        /// Gets the id of the object.
        /// </summary>
        /// <value>The id.</value>
        public virtual int Id { get { return 20; } } 

        /// <summary>
        /// The storage layer reads this object eagerly, never lazily.
        /// </summary>
        public bool LazyRead { get { return false; } }

        public string Name
        {
            // The same text is used as the XML element name that Write emits and Read looks for.
            get { return "ObservedDataElementManager"; }
        }

        public int Version
        {
            get { return 1; }
        }

        public void PostRead()
        {
        }

        /// <summary>
        /// Existing elements are discarded, so reading replaces the list rather than merging into
        /// it. The stream must be an XML read stream, otherwise the cast throws.
        /// </summary>
        public void Read(IStorageReadStream astream, int aiVersion)
        {
            Elements().Clear();

            IStorageXmlReadStream theStream = (IStorageXmlReadStream)astream;

            int numberofobserveddatamanagers = -1;

            // If the cursor is not on the manager node, the code advances once. If the node still
            // doesn't match, the count stays 0, no elements are read, and the cursor is not
            // advanced again.
            if (theStream.Name != "ObservedDataElementManager")
            {
                theStream.NextContentNode();
                if (theStream.Name != "ObservedDataElementManager")
                    numberofobserveddatamanagers = 0;
            }

            // This is a simple count of the number of wrappers
            if(numberofobserveddatamanagers != 0)
                numberofobserveddatamanagers = theStream.ReadIntAttribute("CountOfObservedDataElements"); 


            // With a count of 2, the loop adds two elements. For each one it moves to the next
            // node, requires it to be "ObservedDataElement", and lets element i read itself with
            // the stream's version. This relies on Add placing the i-th new element at index i
            // after the Clear.
            for (int i = 0; i < numberofobserveddatamanagers; i++)
            {
                Add();
                theStream.NextContentNode();
                if (theStream.Name != "ObservedDataElement")
                    throw new StorageException("Expecting: ObservedDataElement");
                ((ObservedDataElement)ElementAt(i)).ReadElement(astream, aiVersion);
            }

            // Advances past the last element node only when at least one element was read.
            if (numberofobserveddatamanagers > 0)
                theStream.NextContentNode();
        }

        public void Write(IStorageWriteStream astream)
        {
            // The stream must be an XML write stream. The count attribute equals the number of
            // child nodes written, which is what Read uses to decide how many elements to read.
            IStorageXmlWriteStream theStream = (IStorageXmlWriteStream) astream;

            theStream.WriteStartElement("ObservedDataElementManager");

            theStream.WriteAttribute("CountOfObservedDataElements", this.Count);

            foreach (ObservedDataElement element in this.Elements())
            {
                theStream.WriteStartElement("ObservedDataElement");
                element.WriteElement(astream);
                theStream.WriteEndElement();
            }
            theStream.WriteEndElement();
        }

        #endregion Storage methods

        #region Private properties

        private NumericPresentationManager NumericPresentationManager
        {
            get { return m_npm; }
        }
        #endregion
        #region IObjectListManager Members

        System.Collections.IList IObjectListManager.Elements()
        {
            return this.Elements();
        }

        #endregion

        #region IDisconnectedElementManager Members

        object IDisconnectedElementManager.Add(object[] aarrayArgs)
        {
            int index = Add();
            ObservedDataElement element = (ObservedDataElement)(ElementAt(index));

            // The manager's own NumericPresentationManager is replaced only when exactly one
            // argument is passed and it is a NumericPresentationManager. Any other arguments are
            // ignored, and a null array throws on Length. The element itself is returned, not its
            // index.
            if ((aarrayArgs.Length == 1) && (aarrayArgs[0] is NumericPresentationManager))
            {                
                element.SetNumericPresentationManager((NumericPresentationManager)(aarrayArgs[0]));
            }
 
            return element;
        }

        public int Commit()
        {
            // Nothing is committed; this always returns 0.
            return 0;
        }

        public Type ElementType
        {
            get { return typeof(ObservedDataElement); }
        }

        #endregion

        #region IListManager Members

        /// <summary>
        /// The IListManager members below forward to this class's own Count, Delete and Add.
        /// </summary>
        int Syrofen.Support.Support.IListManager.Count
        {
            get { return Count; }
        }

        void Syrofen.Support.Support.IListManager.Delete(int id)
        {
            Delete(id);
        }
        /// <summary>
        /// Supported Fields getter.
        /// </summary>
        /// <returns>The supported fields.</returns>
        Syrofen.Support.Support.FieldCollection Syrofen.Support.Support.IListManager.SupportedFields()
        {
            // The collection is built lazily here, so callers can get the fields even before
            // InitializeSupportedFields has run.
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

        #endregion
    }
}
