/*
 * Keeps a project's list of scenario comparisons and saves it as a separate settings file, whose
 * path is the project path plus an added extension. Elements live in the base ListManager and are
 * found by scanning for a matching Id, so a list position and an Id are separate values. Write
 * stores a running id counter, the initially selected comparison, the count and one child element
 * per comparison. Read rebuilds the list by calling Add once per saved entry and then letting each
 * element overwrite its own fields. NominalPath stays empty until
 * InitializeNominalPathFromProjectPath has run.
 */
using System;
using System.Linq;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Library;
using System.Globalization;


namespace Syrofen.Framework.Manager
{
    public class ScenarioComparisonElementManager : ObjectListManagerBase, IStorageElement
    {

        public readonly string ScenarioComparisonFileExtension = "scm";

        //*********************************************************************
        #region Constructors

        public ScenarioComparisonElementManager() 
        {
        }

        #endregion

        public void InitializeNominalPathFromProjectPath(string projectNominalPath)
        {
            // For a project path "model" this gives "model.scm"; formatting with the invariant
            // culture keeps the result independent of the user's locale.
            nominalPath = String.Format(CultureInfo.InvariantCulture, "{0}.{1}",
                                        projectNominalPath, ScenarioComparisonFileExtension);
        }

        public void InitializeTransactionalPath(string transactionalPath)
        {
            this.transactionalPath = transactionalPath;
        }

        /// <summary>
        /// Despite the parameter name, the argument is matched against element Id, not list
        /// position. The first element with that Id is removed, and an Id that matches nothing is
        /// ignored.
        /// </summary>
        public override void Delete(int aiIndex)
        {
            int index = -1;
            for (int index1 = 0; index1 < Count; index1++)
            {
                ScenarioComparisonElement element = ElementAt(index1);
                if (element.Id == aiIndex)
                {
                    index = index1;
                    break;
                }
            }

            if (index > -1)
            {
                ListManager.RemoveAt(index);
            }
        }

        /// <summary>
        /// Returns an empty collection, so comparisons expose no fields to edit.
        /// </summary>
        public override FieldCollection SupportedFields()
        {
            return new FieldCollection();
        }


        #region Interface

        /// <summary>
        /// Returns the ScenarioComparisonElement with the specified id from this manager.  
        /// </summary>
        /// <param name="id">The id of the ScenarioComparisonElement to return.</param>
        /// <returns>The ScenarioComparisonElement with the specified id from this manager.</returns>
        public ScenarioComparisonElement Element(int id)
        {
            // Linear scan by Id; returns null when no element has that id.
            for (int index = 0; index < Count; index++)
            {
                ScenarioComparisonElement element = ElementAt(index);
                if (element.Id == id)
                    return element;
            }

            return null;
        }

        public ScenarioComparisonElement ElementAt(int aposition)
        {
            // Indexes by list position and then casts, so a position out of range or an item of
            // another type throws.
            return (ScenarioComparisonElement)ListManager[aposition];
        }

        public bool Contains(int aintId)
        {
            for (int index = 0; index < Count; index++)
            {
                ScenarioComparisonElement element = ElementAt(index);
                if (element.Id == aintId)
                    return true;
            }
            return false;
        }

        #endregion

        #region Serialization

        public void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream writeStream = (IStorageXmlWriteStream)astream;
            // The id counter is saved so that after a reload NextId continues past the ids already
            // handed out.
            writeStream.WriteAttribute("ScenarioComparisonElementManagerCurrentId", m_intCurrentId);
            writeStream.WriteAttribute("ScenarioComparisonElementManagerInitiallySelectedId", InitiallySelectedComparisonId);
            writeStream.WriteAttribute("Count", Count);
            for (int index = 0; index < Count; index++)
            {
                ScenarioComparisonElement element = ElementAt(index);
                writeStream.WriteStartElement("ScenarioComparisonElement");
                // An element that still has no id (-1) is given its list position as id before it
                // is written. For example, the third element with Id -1 is saved with Id 2, and
                // its Id is changed in memory too.
                if (element.Id < 0)
                {
                    TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "Write", element.Label + " Id reset to " + index);
                    element.Id = index;
                }
                element.Write(astream);
                writeStream.WriteEndElement();
            }
        }

        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream readStream = (IStorageXmlReadStream)astream;
            // These defaults match the field initializers: counter -1 and selected id 0 when the
            // attributes are missing.
            m_intCurrentId = readStream.ReadIntAttribute("ScenarioComparisonElementManagerCurrentId", -1);
            InitiallySelectedComparisonId = readStream.ReadIntAttribute("ScenarioComparisonElementManagerInitiallySelectedId", 0);
            int count = readStream.ReadIntAttribute("Count", 0);

            for (int index = 0; index < count; index++)
            {
                // Moves the reader to the next child node before the element reads its attributes.
                // The loop runs for the saved Count attribute, not for the number of children
                // actually present.
                readStream.NextContentNode();
                // The int returned by Add is used both as the list position for ElementAt and as a
                // provisional Id. The element keeps that Id only if its XML has no Id attribute.
                int id = Add();
                ScenarioComparisonElement element = ElementAt(id);
                element.Id = id;
                // This is the manager's fixed Version of 1.
                element.Version = Version;
                element.Read(astream, aiVersion);
            }
        }

        public void Clear()
        {
            ListManager.Clear();
        }

        public void PostRead()
        {
        }

        /// <summary>
        /// Increments before returning, so the first call after construction returns 0 and each
        /// later call returns one more.
        /// </summary>
        public int NextId()
        {
            m_intCurrentId++;
            return m_intCurrentId;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Compares by reference and returns the list position, or -1 when the element is not in
        /// the list.
        /// </summary>
        public int IndexOf(ScenarioComparisonElement element)
        {
            for (int i = 0; i < Count; i++)
            {
                if (ElementAt(i) == element)
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion

        protected override Object NewElement(Object[] aarrayArgs)
        {
            ScenarioComparisonElement comparisonElement = new ScenarioComparisonElement();
            // Only a call with exactly three arguments sets Id, ScenarioID1 and ScenarioID2, each
            // cast from object to int. Any other number of arguments yields an element with
            // default values, including Id -1.
            if (aarrayArgs.Length == 3)
            {
                comparisonElement.Id = (int)aarrayArgs[0];
                comparisonElement.ScenarioID1 = (int)aarrayArgs[1];
                comparisonElement.ScenarioID2 = (int)aarrayArgs[2];
            }
            return comparisonElement;
        }

        protected override void SetDefaultValues(int aiPosition)
        {
        }

        #region Properties

        public override Type ElementType
        {
            get { return typeof(ScenarioComparisonElement); }
        }

        #region IStorageElement Members

        public int Id
        {
            // The manager's Id is a fixed settings file id, the same for every instance.
            get { return (int)Syrofen.Framework.Application.SettingsFileId.ScenarioComparisonManager; }
        }

        public int Version
        {
            get { return 1; }
        }

        public bool LazyRead
        {
            get { return false; }
        }

        #endregion

        #region INamable Members

        public string Name
        {
            get { return "ScenarioComparisonElementManager"; }
        }

        #endregion

        public string NominalPath
        {
            get { return nominalPath; }
        }

        public string TransactionalPath
        {
            get { return transactionalPath; }
        }

        public int InitiallySelectedComparisonId
        {
            get { return initiallySelectedId; }

            set { initiallySelectedId = value; }
        }

        #endregion

        #region Fields

        int m_intCurrentId = -1;

        string nominalPath = String.Empty;
        string transactionalPath = String.Empty;

        private int initiallySelectedId;

        #endregion
    }
}
