/*
 * Keeps a list of statistics elements, saves and loads them as XML attributes, and describes which
 * of their properties are offered as editable fields. Write stores a Count attribute and then one
 * child node per element, and Read uses that Count to add the same number of elements and fill
 * each one from the next child node. SupportedFields builds the field models only once, on first
 * call, and caches them in m_fields. New elements get a label that is not yet used in the list,
 * through SetDefaultValues and NewElementLabel.
 */
using System;
using System.Collections;
using System.Globalization;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Components.Statistics
{
    /// <summary>
    /// List manager for StatisticsSingleElement items that also acts as a storage element,
    /// reporting Id, Version and Name to the storage layer and doing its own Write and Read.
    /// </summary>
    public class StatisticsElementManager : SelectableObjectListManagerBase, IStorageElement
    {
        /// <summary>
        /// Starts with storage ID 100004, which Id reports until ResetID is called.
        /// </summary>
        public StatisticsElementManager()
        {
            m_intID = 100004;
        }
        /// <summary>
        /// Replaces the storage ID with 50; Id returns the new value from then on.
        /// </summary>
        public void ResetID()
        {
            m_intID = 50;
        }
        /// <summary>
        /// The first call creates and fills the field collection; later calls return the same
        /// cached collection unchanged.
        /// </summary>
        public override FieldCollection SupportedFields()
        {
            this.InitializeFields();
            return this.Fields;
        }
        /// <summary>
        /// Both this cast and the ones on each element throw InvalidCastException if the stream is
        /// not an XML stream or an element is not a StatisticsSingleElement.
        /// </summary>
        public void Write(IStorageWriteStream astream)
        {
            int index;
            IStorageXmlWriteStream xmlWriteStream = (IStorageXmlWriteStream)astream;
            // Count is written before any child so Read knows how many elements to create before
            // it reads them.
            xmlWriteStream.WriteAttribute("Count", base.Count);
            for (index = 0; index < base.Count; index++)
            {
                StatisticsSingleElement statisticsElement = (StatisticsSingleElement)this.Elements()[index];
                // Children are named Element.0, Element.1 and so on, formatted with the invariant
                // culture so the digits are the same on every locale; Read does not check these
                // names.
                xmlWriteStream.WriteStartElement("Element." + index.ToString(CultureInfo.InvariantCulture));
                xmlWriteStream.WriteAttribute("Label", statisticsElement.Label);
                xmlWriteStream.WriteAttribute("ResultType", statisticsElement.ResultType);
                xmlWriteStream.WriteAttribute("ID", statisticsElement.ID);
                xmlWriteStream.WriteAttribute("ObjectType", statisticsElement.ObjectType);
                xmlWriteStream.WriteAttribute("VariableType", statisticsElement.VariableType);
                // Fourteen attributes are written per element, including ResultType,
                // SeperationTime and PlotParameter, which are stored but are not among the fields
                // built in InitializeFields.
                xmlWriteStream.WriteAttribute("SeperationTime", statisticsElement.SeperationTime);
                xmlWriteStream.WriteAttribute("MinEventValue", statisticsElement.MinEventValue);
                xmlWriteStream.WriteAttribute("MinEventVolume", statisticsElement.MinEventVolume);
                xmlWriteStream.WriteAttribute("PlotParameter", statisticsElement.PlotParameter);
                xmlWriteStream.WriteAttribute("TimePeriod", statisticsElement.TimePeriod);
                xmlWriteStream.WriteAttribute("PlotPosition", statisticsElement.PlotPosition);
                xmlWriteStream.WriteAttribute("StatsType", statisticsElement.StatsType);
                xmlWriteStream.WriteAttribute("HasMinEventValue", statisticsElement.HasMinEventValue);
                xmlWriteStream.WriteAttribute("HasMinEventVolume", statisticsElement.HasMinEventVolume);
                xmlWriteStream.WriteEndElement();
            }
        }
        /// <summary>
        /// Elements are appended to the list; nothing already in it is removed first.
        /// </summary>
        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream xmlReadStream = (IStorageXmlReadStream)astream;
            // A missing Count attribute reads as 0, so no elements are added.
            int iCount = xmlReadStream.ReadIntAttribute("Count", 0);
            for (int index = 0; index < iCount; ++index)
            {
                // The element is added to the list before its node is read, so if there is no
                // further content node it stays in the list with the values it was given on
                // creation.
                StatisticsSingleElement statisticsElement = (StatisticsSingleElement)this.Add(new object[0]);
                // Child nodes are matched by position, not by name: the n-th content node fills
                // the n-th added element.
                if (xmlReadStream.NextContentNode())
                {
                    statisticsElement.Label = xmlReadStream.ReadStringAttribute("Label", string.Empty);
                    statisticsElement.ResultType = xmlReadStream.ReadIntAttribute("ResultType", 0);
                    statisticsElement.ID = xmlReadStream.ReadIntAttribute("ID", 0);
                    statisticsElement.ObjectType = xmlReadStream.ReadIntAttribute("ObjectType", 0);
                    statisticsElement.VariableType = xmlReadStream.ReadIntAttribute("VariableType", 0);
                    // Missing numeric attributes fall back to zero and missing flags to false, so
                    // a node lacking them still yields a complete element.
                    statisticsElement.SeperationTime = xmlReadStream.ReadDoubleAttribute("SeperationTime", 0.0d);
                    statisticsElement.MinEventValue = xmlReadStream.ReadDoubleAttribute("MinEventValue", 0.0d);
                    statisticsElement.MinEventVolume = xmlReadStream.ReadDoubleAttribute("MinEventVolume", 0.0d);
                    statisticsElement.PlotParameter = xmlReadStream.ReadIntAttribute("PlotParameter", 0);
                    statisticsElement.TimePeriod = xmlReadStream.ReadIntAttribute("TimePeriod", 0);
                    statisticsElement.PlotPosition = xmlReadStream.ReadIntAttribute("PlotPosition", 0);
                    statisticsElement.StatsType = xmlReadStream.ReadIntAttribute("StatsType", 0);
                    statisticsElement.HasMinEventValue = xmlReadStream.ReadBooleanAttribute("HasMinEventValue", false);
                    statisticsElement.HasMinEventVolume = xmlReadStream.ReadBooleanAttribute("HasMinEventVolume", false);
                }
            }
        }
        /// <summary>
        /// Nothing is left to resolve after loading, so this does no work.
        /// </summary>
        public void PostRead()
        {
        }
        public override Type ElementType => typeof(StatisticsSingleElement);
        public int Id => m_intID;
        /// <summary>
        /// False means the storage layer gets no deferred loading from this element; Read fills
        /// everything at once.
        /// </summary>
        public bool LazyRead => false;
        public int Version => 1;
        public string Name => "StatisticsElementManager";
        /// <summary>
        /// The arguments are ignored; every new element starts as a plain StatisticsSingleElement.
        /// </summary>
        protected override Object NewElement(Object[] aarrayArgs)
        {
            return new StatisticsSingleElement();
        }
        /// <summary>
        /// Fills the element at the given list position with a unique label and zero or false
        /// values. For example, if the localized NewStatistics text is "Stats" and "Stats-1"
        /// already exists, the label becomes "Stats-2".
        /// </summary>
        protected override void SetDefaultValues(int aiPosition)
        {
            ((StatisticsSingleElement)this.Elements()[aiPosition]).Label = NewElementLabel();
            ((StatisticsSingleElement)this.Elements()[aiPosition]).ID = 0;
            ((StatisticsSingleElement)this.Elements()[aiPosition]).SeperationTime = 0.0d;
            ((StatisticsSingleElement)this.Elements()[aiPosition]).MinEventVolume = 0.0d;
            ((StatisticsSingleElement)this.Elements()[aiPosition]).ObjectType = 0;
            ((StatisticsSingleElement)this.Elements()[aiPosition]).PlotParameter = 0;
            ((StatisticsSingleElement)this.Elements()[aiPosition]).StatsType = 0;
            ((StatisticsSingleElement)this.Elements()[aiPosition]).TimePeriod = 0;
            ((StatisticsSingleElement)this.Elements()[aiPosition]).VariableType = 0;
            ((StatisticsSingleElement)this.Elements()[aiPosition]).HasMinEventValue = false;
            ((StatisticsSingleElement)this.Elements()[aiPosition]).HasMinEventVolume = false;
        }
        /// <summary>
        /// Creates an empty collection on first access. The 11 passed in equals the number of
        /// models InitializeFields adds.
        /// </summary>
        protected FieldCollection Fields
        {
            get
            {
                if (m_fields == null)
                {
                    m_fields = new FieldCollection(11);
                }
                return m_fields;
            }
        }
        /// <summary>
        /// Fills the collection only when InitializeFieldArray has just created it. The field
        /// models are added only if this method runs before anything else reads Fields; if the
        /// getter creates the collection first, InitializeFieldArray returns false and no models
        /// are added. The order of the Add calls fixes the order of the entries.
        /// </summary>
        private void InitializeFields()
        {
            if (this.InitializeFieldArray())
            {
                // Each model pairs a definition with this manager and the name of one element
                // property.
                Fields.Add(new ObjectListAttributeModel(NewLabelAttributeDefinition(),
                                                             this,
                                                             "Label"));
                Fields.Add(new ObjectListAttributeModel(NewIDAttributeDefinition(),
                                                             this,
                                                             "ID"));
                Fields.Add(new ObjectListAttributeModel(NewObjectTypeDefinition(),
                                                             this,
                                                             "ObjectType"));
                Fields.Add(new ObjectListAttributeModel(NewVariableTypeDefinition(),
                                                             this,
                                                             "VariableType"));
                Fields.Add(new ObjectListAttributeModel(NewHasMinEventValueDefinition(),
                                                             this,
                                                             "HasMinEventValue"));
                Fields.Add(new ObjectListAttributeModel(NewMinEventValueDefinition(),
                                                             this,
                                                             "MinEventValue"));
                Fields.Add(new ObjectListAttributeModel(NewHasMinEventVolumeDefinition(),
                                                             this,
                                                             "HasMinEventVolume"));
                Fields.Add(new ObjectListAttributeModel(NewTimePeriodDefinition(),
                                                             this,
                                                             "TimePeriod"));
                Fields.Add(new ObjectListAttributeModel(NewPlotPositionDefinition(),
                                                             this,
                                                             "PlotPosition"));
                Fields.Add(new ObjectListAttributeModel(NewStatsTypeDefinition(),
                                                             this,
                                                             "StatsType"));
                Fields.Add(new ObjectListAttributeModel(NewMinEventVolumeDefinition(),
                                                             this,
                                                             "MinEventVolume"));
            }
        }
        /// <summary>
        /// Returns true only on the call that creates the collection, which is how InitializeFields
        /// knows to add the models exactly once.
        /// </summary>
        private bool InitializeFieldArray()
        {
            if (m_fields == null)
            {
                m_fields = new FieldCollection(11);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Counts up from 1 and returns the first suffix that no element label uses, so gaps are
        /// filled. With "Stats-1" and "Stats-3" present it returns "Stats-2", and with only
        /// "Stats-2" present it returns "Stats-1". Each attempt scans the whole list again.
        /// </summary>
        private string NewElementLabel()
        {
            string strName = TextManager.Current["NewStatistics"] + "-";
            int iCount = 1;
            string strNewName = strName + iCount.ToString(CultureInfo.InvariantCulture);
            IList elements = this.Elements();
            // Always ends, because the list holds finitely many labels and the count keeps rising
            // until one is free.
            while (DoesNameExist(strNewName, elements))
            {
                strNewName = strName + (++iCount).ToString(CultureInfo.InvariantCulture);
            }

            return strNewName;
        }
        /// <summary>
        /// Scans the list in order and stops at the first label equal to the given name. The
        /// comparison is exact and case-sensitive, and an empty list gives false.
        /// </summary>
        private bool DoesNameExist(string aName, IList elements)
        {
            bool bFound = false;
            for (int index = 0; index < elements.Count; ++index)
            {
                // Throws InvalidCastException if the list holds anything other than
                // StatisticsSingleElement.
                StatisticsSingleElement statisticsElement = (StatisticsSingleElement)elements[index];
                if (statisticsElement.Label == aName)
                {
                    bFound = true;
                    break;
                }
            }

            return bFound;
        }
        /// <summary>
        /// All definitions below share one shape: a property name, its type, Unit.None, a validator
        /// from ChoiceValidaterFactory.Current.None() and a key string. In each one the last
        /// argument has the same type as the second.
        /// </summary>
        private IAttributeDefinition NewLabelAttributeDefinition()
        {
            // The last argument here is the localized NewStatistics text, the same text
            // NewElementLabel uses as the prefix of new labels.
            return new DisconnectedAttributeDefinition("Label",
                                                       typeof(string),
                                                       string.Empty,
                                                       Unit.None,
                                                       ChoiceValidaterFactory.Current.None(),
                                                       "StatisticsLabel",
                                                       string.Empty,
                                                       null,
                                                       TextManager.Current["NewStatistics"]);
        }
        /// <summary>
        /// Integer ID field; its last argument is 0, matching the ID that SetDefaultValues gives
        /// each new element.
        /// </summary>
        private IAttributeDefinition NewIDAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("ID",
                                                       typeof(int),
                                                       string.Empty,
                                                       Unit.None,
                                                       ChoiceValidaterFactory.Current.None(),
                                                       "StatisticsId",
                                                       string.Empty,
                                                       null,
                                                       0);
        }
        private IAttributeDefinition NewObjectTypeDefinition()
        {
            return new DisconnectedAttributeDefinition("ObjectType",
                                                       typeof(int),
                                                       string.Empty,
                                                       Unit.None,
                                                       ChoiceValidaterFactory.Current.None(),
                                                       "StatisticsObjectType",
                                                       string.Empty,
                                                       null,
                                                       0);
        }
        private IAttributeDefinition NewVariableTypeDefinition()
        {
            return new DisconnectedAttributeDefinition("VariableType",
                                                       typeof(int),
                                                       string.Empty,
                                                       Unit.None,
                                                       ChoiceValidaterFactory.Current.None(),
                                                       "StatisticsVariableType",
                                                       string.Empty,
                                                       null,
                                                       0);
        }
        /// <summary>
        /// The two flag definitions take false as their last argument, in line with the false
        /// values Read falls back to.
        /// </summary>
        private IAttributeDefinition NewHasMinEventValueDefinition()
        {
            return new DisconnectedAttributeDefinition("HasMinEventValue",
                                                       typeof(bool),
                                                       string.Empty,
                                                       Unit.None,
                                                       ChoiceValidaterFactory.Current.None(),
                                                       "HasMinEventValue",
                                                       string.Empty,
                                                       null,
                                                       false);
        }
        /// <summary>
        /// Double-valued field; its last argument 0.0d matches the value Read uses when the
        /// attribute is missing.
        /// </summary>
        private IAttributeDefinition NewMinEventValueDefinition()
        {
            return new DisconnectedAttributeDefinition("MinEventValue",
                                                       typeof(double),
                                                       string.Empty,
                                                       Unit.None,
                                                       ChoiceValidaterFactory.Current.None(),
                                                       "MinEventValue",
                                                       string.Empty,
                                                       null,
                                                       0.0d);
        }
        private IAttributeDefinition NewHasMinEventVolumeDefinition()
        {
            return new DisconnectedAttributeDefinition("HasMinEventVolume",
                                                       typeof(bool),
                                                       string.Empty,
                                                       Unit.None,
                                                       ChoiceValidaterFactory.Current.None(),
                                                       "HasMinEventVolume",
                                                       string.Empty,
                                                       null,
                                                       false);
        }
        private IAttributeDefinition NewMinEventVolumeDefinition()
        {
            return new DisconnectedAttributeDefinition("MinEventVolume",
                                                       typeof(double),
                                                       string.Empty,
                                                       Unit.None,
                                                       ChoiceValidaterFactory.Current.None(),
                                                       "MinEventVolume",
                                                       string.Empty,
                                                       null,
                                                       0.0d);
        }
        /// <summary>
        /// Time period, plot position and stats type are plain integers here with 0 as their last
        /// argument, and the None validator is used for them.
        /// </summary>
        private IAttributeDefinition NewTimePeriodDefinition()
        {
            return new DisconnectedAttributeDefinition("TimePeriod",
                                                       typeof(int),
                                                       string.Empty,
                                                       Unit.None,
                                                       ChoiceValidaterFactory.Current.None(),
                                                       "StatisticsTimePeriod",
                                                       string.Empty,
                                                       null,
                                                       0);
        }
        private IAttributeDefinition NewPlotPositionDefinition()
        {
            return new DisconnectedAttributeDefinition("PlotPosition",
                                                       typeof(int),
                                                       string.Empty,
                                                       Unit.None,
                                                       ChoiceValidaterFactory.Current.None(),
                                                       "StatisticsPlotPosition",
                                                       string.Empty,
                                                       null,
                                                       0);
        }
        private IAttributeDefinition NewStatsTypeDefinition()
        {
            return new DisconnectedAttributeDefinition("StatsType",
                                                       typeof(int),
                                                       string.Empty,
                                                       Unit.None,
                                                       ChoiceValidaterFactory.Current.None(),
                                                       "StatisticsStatsType",
                                                       string.Empty,
                                                       null,
                                                       0);
        }
        /// <summary>
        /// Null until the Fields getter or InitializeFieldArray creates it; after that it is the
        /// only instance and is never replaced.
        /// </summary>
        private FieldCollection m_fields;
        /// <summary>
        /// Storage ID reported by Id, set to 100004 by the constructor and to 50 by ResetID.
        /// </summary>
        private int m_intID;
    }
}
