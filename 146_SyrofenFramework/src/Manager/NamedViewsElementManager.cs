/*
 * Keeps an ordered list of NamedViewElement objects in the base list manager, hands out integer
 * ids from a running counter, and saves and loads the list through the storage streams. Entries
 * are found by scanning the list for a matching Id or ParentId, so callers can pull out the
 * children of one parent. Write stores the counter, the expanded flag and the count as attributes,
 * then one NamedViewElement child per entry; Read reverses this, with some attributes read only
 * for newer stored versions. The field descriptions (a label and four corner coordinates) are
 * built on the first SupportedFields call and kept.
 */
using System;
using System.Collections;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Manager
{
    /// <summary>
    /// NamedViews List Manager
    /// </summary>
    public class NamedViewsElementManager : ObjectListManagerBase, IStorageElement, INamable
    {
        /// <summary>
        /// Stays null until the first SupportedFields call builds it; every later call returns the
        /// same collection.
        /// </summary>
        private FieldCollection m_collectionFields;
        /// <summary>
        /// Last id handed out by NextId; starting at -1 makes the first id 0. Read replaces it with
        /// the stored value.
        /// </summary>
        int m_intCurrentId = -1;
        /// <summary>
        /// True for a new manager, but Read sets it to false when the stored version is 2 or lower
        /// or the attribute is absent.
        /// </summary>
        bool m_boolExpanded = true;

        #region Constructors

        /// <summary>
        /// Default
        /// </summary>
        public NamedViewsElementManager() 
            : base()
        {

        }

        ///<summary>
        ///	Constructor
        ///</summary>
        public NamedViewsElementManager(IList alistElements)
            : base()
        {
            // The supplied elements are stored as they are: their ids are not reassigned and the
            // id counter is not advanced past them.
            this.ListManager.Clear();
            this.ListManager.AddRange(alistElements);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// The argument is compared with each element's Id, not used as a position. For example,
        /// with ids 0, 2, 5 in that order, Delete(5) removes position 2. Only the first match is
        /// removed; an unknown id does nothing.
        /// </summary>
        public override void Delete(int aiIndex)
        {
            int intActiveNodeIndex = -1;

            for (int intCounter = 0; intCounter < this.Count; intCounter++)
            {
                NamedViewElement element = this.ElementAt(intCounter);
                if (element.Id == aiIndex)
                {
                    intActiveNodeIndex = intCounter;
                    break;
                }

            }

            if (intActiveNodeIndex > -1)
            {
                this.ListManager.RemoveAt(intActiveNodeIndex);
            }
        }

        /// <summary>
        /// Builds the field list only once, on demand, so constructing a manager does not touch the
        /// text or formatter services.
        /// </summary>
        public override FieldCollection SupportedFields()
        {
            if (this.FieldCollection == null)
            {
                this.InitializeSupportedFields();
            }

            return this.FieldCollection;
        }

        #endregion

        #region Public

        /// <summary>
        /// Type of the element in the list
        /// </summary>
        public override Type ElementType
        {
            get
            {
                return typeof(NamedViewElement);
            }
        }

        /// <summary>
        /// The cast fails if anything other than a NamedViewElement has been placed in the list.
        /// </summary>
        public NamedViewElement ElementAt(int aposition)
        {
            return (NamedViewElement)this.ListManager[aposition];
        }

        /// <summary>
        /// Returns a new list in the manager's order, so adding to or removing from the result does
        /// not change the manager; no match gives an empty list.
        /// </summary>
        public IList NodesWithParentId(int aintParentId)
        {
            IList list = new ArrayList(this.Count);
            for (int intCounter = 0; intCounter < this.Count; intCounter++)
            {
                NamedViewElement element = this.ElementAt(intCounter);
                if (element.ParentId == aintParentId)
                {
                    list.Add(element);
                }
            }
            return list;
        }

        /// <summary>
        /// Swaps the two entries in place; passing the same position twice leaves the list
        /// unchanged. Ids travel with their elements, so only the order changes.
        /// </summary>
        public void Move(int index, int targetIndex)
        {
            NamedViewElement element = ElementAt(index);
            this.ListManager[index] = this.ElementAt(targetIndex);
            this.ListManager[targetIndex] = element;
        }

        #endregion

        #region Internal

        /// <summary>
        /// Linear scan by Id, the same matching rule Delete uses.
        /// </summary>
        public bool Contains(Int32 aintId)
        {
            for (int i = 0; i < this.Count; i++)
            {
                NamedViewElement element = this.ElementAt(i);
                if (element.Id == aintId)
                    return true;
            }
            return false;
        }

        #region Serialization


        /// <summary>
        /// The stream must also be an XML write stream, or the cast throws. The three attributes go
        /// on the current element before any child elements are started.
        /// </summary>
        public void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream xmlStream =
               (IStorageXmlWriteStream)astream;

            astream.WriteAttribute("NamedViewElementManagerCurrentId", m_intCurrentId);
            astream.WriteAttribute("NamedViewElementManagerExpanded", Expanded);
            astream.WriteAttribute("Count", this.Count);
            for (int i = 0; i < this.Count; i++)
            {
                NamedViewElement element = this.ElementAt(i);

                xmlStream.WriteStartElement("NamedViewElement");

                // The repair writes the position into the live element, not just into the file: a
                // third element holding -1 is saved, and kept, with Id 2.
                if (element.Id < 0)
                {
                    // just in case something went wrong and the Id wasn't set properly.
                    TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "Write", element.Label + " Id reset to " + i.ToString());
                    element.Id = i;
                }

                element.Write(astream);

                xmlStream.WriteEndElement();
            }
        }

        /// <summary>
        /// The stored version decides which attributes exist: version 0 has no counter (reset to
        /// -1), versions 1 and 2 have the counter but no expanded flag (set to false), version 3
        /// and up have both.
        /// </summary>
        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream xmlStream =
                (IStorageXmlReadStream)astream;

            if (aiVersion > 0)
            {
                m_intCurrentId = xmlStream.ReadIntAttribute("NamedViewElementManagerCurrentId", -1);
            }
            else
            {
                m_intCurrentId = -1;
            }
            if (aiVersion > 2)
            {
                Expanded = xmlStream.ReadBooleanAttribute("NamedViewElementManagerExpanded", false);
            }
            else
            {
                Expanded = false;
            }

            // A missing Count reads as 0, so nothing is loaded. Read does not clear the list
            // first, so loaded entries are appended after any existing ones.
            int count = xmlStream.ReadIntAttribute("Count", 0);
            for (int i = 0; i < count; i++)
            {
                xmlStream.NextContentNode(); // to avoid CDATA
                int index = Add();
                NamedViewElement element = this.ElementAt(index);
                // The position is the Id before element.Read runs, so the position stands unless
                // the element's own Read replaces it.
                element.Id = index;
                // Gets the manager's current format version, while the file's version is passed
                // separately to element.Read.
                element.Version = this.Version;
                element.Read(astream, aiVersion);
            }
        }



        /// <summary>
        /// Empties the list only; the id counter and expanded flag keep their values, so ids issued
        /// afterwards continue from the old counter.
        /// </summary>
        public void Clear()
        {
            ListManager.Clear();
        }

        public void PostRead()
        {
        }

        #endregion

        /// <summary>
        /// Increments before returning: after reading a stored counter of 7, the next id is 8.
        /// </summary>
        public int NextId()
        {
            m_intCurrentId++;
            return m_intCurrentId;
        }

        /// <summary>
        /// Appends only entries whose node type is View, in list order, after whatever the caller's
        /// list already holds; other node types are skipped.
        /// </summary>
        public void Combine(ref ArrayList alistElements)
        {
            for (int i = 0; i < this.Count; i++)
            {
                NamedViewElement element = this.ElementAt(i);
                switch (element.NamedViewNodeType)
                {
                    case NamedViewNodeType.View:
                        alistElements.Add(element);
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the first position whose entry compares equal with ==, or -1 when the element is
        /// not in the list.
        /// </summary>
        public int IndexOf(NamedViewElement element)
        {
            for (int i = 0; i < this.Count; i++)
            {
                NamedViewElement elem = this.ElementAt(i);
                if (elem == element)
                    return i;
            }
            return -1;
        }
        #endregion

        #region IStorageElement Members

        /// <summary>
        /// Fixed storage identity. Read compares the stored version against the thresholds 0 and 2,
        /// so raising Version needs a matching branch in Read.
        /// </summary>
        public int Id
        {
            get { return 18; }
        }

        public int Version
        {
            get { return 3; }
        }

        public bool LazyRead
        {
            get { return false; }
        }

        public string Name
        {
            get { return "NamedViewElementManager"; }
        }

        /// <summary>
        /// Written by Write and restored by Read, so the flag survives a save and load for version
        /// 3 and later.
        /// </summary>
        public bool Expanded
        {
            get { return m_boolExpanded; }
            set { m_boolExpanded = value; }
        }

        #endregion

        #region Protected

        /// <summary>
        /// No arguments, or an empty array, gives a new element with the next id. One argument is
        /// used as the element itself, the new one is dropped and no id is consumed. Two or more
        /// arguments give a new element whose Id is left at its default and the counter is
        /// untouched.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            NamedViewElement element = new NamedViewElement();
            if (aarrayArgs == null || (aarrayArgs != null && aarrayArgs.Length == 0))
            {
                element.Id = this.NextId();
            }
            else if (aarrayArgs != null && aarrayArgs.Length == 1)
            {
                element = (NamedViewElement)aarrayArgs[0];
            }

            return element;
        }

        protected override void SetDefaultValues(int aiPosition)
        {

        }

        #endregion

        #region Private
        /// <summary>
        /// A text field with no unit and no choice list, grouped under the general category.
        /// </summary>
        private IAttributeDefinition NewLabelAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("Label",
                                                       typeof(string),
                                                       TextManager.Current["category_general"],
                                                       Syrofen.Support.Units.Unit.None,
                                                       ChoiceValidaterFactory.Current.None(),
                                                       "Label",
                                                       TextManager.Current["category_general"],
                                                       "namedView_LabelNotes",
                                                       "NamedView");
        }

        /// <summary>
        /// The four coordinate definitions differ only in name and notes key: each is a double
        /// shown with the coordinate formatter, measured in feet, defaulting to 0.0.
        /// </summary>
        private IAttributeDefinition NewLowerLeftXAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("LowerLeftX",
                                                       typeof(double),
                                                       NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Coordinate),
                                                       Syrofen.Support.Units.Unit.Feet,
                                                       ChoiceValidaterFactory.Current.None(),
                                                       "LowerLeftX",
                                                       TextManager.Current["category_general"],
                                                       "namedView_LowerLeftXNotes",
                                                       0.0);
        }
        private IAttributeDefinition NewLowerLeftYAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("LowerLeftY",
                                                       typeof(double),
                                                       NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Coordinate),
                                                       Syrofen.Support.Units.Unit.Feet,
                                                       ChoiceValidaterFactory.Current.None(),
                                                       "LowerLeftY",
                                                       TextManager.Current["category_general"],
                                                       "namedView_LowerLeftYNotes",
                                                       0.0);
        }
        private IAttributeDefinition NewUpperRightXAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("UpperRightX",
                                                       typeof(double),
                                                       NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Coordinate),
                                                       Syrofen.Support.Units.Unit.Feet,
                                                       ChoiceValidaterFactory.Current.None(),
                                                       "UpperRightX",
                                                       TextManager.Current["category_general"],
                                                       "namedView_UpperRightXNotes",
                                                       0.0);
        }
        private IAttributeDefinition NewUpperRightYAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("UpperRightY",
                                                       typeof(double),
                                                       NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Coordinate),
                                                       Syrofen.Support.Units.Unit.Feet,
                                                       ChoiceValidaterFactory.Current.None(),
                                                       "UpperRightY",
                                                       TextManager.Current["category_general"],
                                                       "namedView_UpperRightYNotes",
                                                       0.0);
        }

        /// <summary>
        /// The order of the Add calls sets the field order callers see. Each model ties a
        /// definition to this manager under the same name the definition carries.
        /// </summary>
        private void InitializeSupportedFields()
        {
            m_collectionFields = new FieldCollection();



            this.FieldCollection.Add(new ObjectListAttributeModel(NewLabelAttributeDefinition(),
                                                                  this,
                                                                  "Label"));
            this.FieldCollection.Add(new ObjectListAttributeModel(NewLowerLeftXAttributeDefinition(),
                                                                  this,
                                                                  "LowerLeftX"));
            this.FieldCollection.Add(new ObjectListAttributeModel(NewLowerLeftYAttributeDefinition(),
                                                                  this,
                                                                  "LowerLeftY"));
            this.FieldCollection.Add(new ObjectListAttributeModel(NewUpperRightXAttributeDefinition(),
                                                                  this,
                                                                  "UpperRightX"));
            this.FieldCollection.Add(new ObjectListAttributeModel(NewUpperRightYAttributeDefinition(),
                                                                  this,
                                                                  "UpperRightY"));
        }

        /// <summary>
        /// Read-only access to the cached fields; it is null until InitializeSupportedFields has
        /// run.
        /// </summary>
        private FieldCollection FieldCollection
        {
            get { return m_collectionFields; }
        }
        #endregion
    }
}
