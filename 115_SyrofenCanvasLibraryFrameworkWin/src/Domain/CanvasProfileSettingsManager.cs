/*
 * Keeps the profile settings in both a dictionary keyed by id and a list in insertion order. Add
 * and Remove update both together, so Count, which reads the dictionary, always matches the list
 * that the indexer reads. Storage writes each settings object as an I_n child carrying its ID, and
 * Read rebuilds the settings from those children with the manager's mapping model and project. The
 * manager also lazily creates a table-field manager loaded from the model's description.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Storage;
using Syrofen.Mapping.Support;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain
{
    public class CanvasProfileSettingsManager : ICanvasProfileSettingsManager
    {
        private IMappingApplicationModel m_mappingApplicationModel;
        private IMappingProject m_mappingProject;

        /// <summary>
        /// Together with the list below, this forms a pair of collections that must hold the same
        /// objects. Callers should change them only through Add and Remove.
        /// </summary>
        private IDictionary<int, ICanvasProfileSettings> m_canvasOptions;
        private IList<ICanvasProfileSettings> m_listCanvasOptions;

        private ICanvasAnnotationTableFieldElementManager m_canvasAnnotationTabelFieldElementManager;

        #region Constructors

        public CanvasProfileSettingsManager(IMappingApplicationModel mappingApplicationModel, IMappingProject mappingProject)
            : base()
        {
            m_mappingApplicationModel = mappingApplicationModel;
            m_mappingProject = mappingProject;
        }

        #endregion Constructors

        #region IStorageAtom Members

        /// <summary>
        /// Writes Count on the current element, then one child per entry named I_0, I_1 and so on.
        /// Each child carries the ID attribute and that settings object's own content, in list
        /// order.
        /// </summary>
        public void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream modelWriteStream = (IStorageXmlWriteStream)astream;

            // The count is written as an attribute of the element the caller has already opened,
            // so Read expects to be positioned on that same element.
            modelWriteStream.WriteAttribute("Count", Count);
            for (int i = 0; i < Count; i++)
            {
                modelWriteStream.WriteStartElement("I_" + i.ToString());
                ICanvasProfileSettings options = this[i];

                modelWriteStream.WriteAttribute("ID", options.Id);
                options.Write(astream);
                modelWriteStream.WriteEndElement();
            }   
        }

        /// <summary>
        /// For each of the Count children, it steps onto the child, reads its ID and builds new
        /// settings from the child's content. It then adds the settings and steps past the child.
        /// With a Count of zero, nothing is read.
        /// </summary>
        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream modelReadStream = (IStorageXmlReadStream)astream;
            int count = modelReadStream.ReadIntAttribute("Count", 0);
            for (int i = 0; i < count; i++)
            {
                modelReadStream.NextContentNode();
                // A child with no ID attribute reads as id 0.
                int id = modelReadStream.ReadIntAttribute("ID", 0);
                ICanvasProfileSettings options = new CanvasProfileSettings(id, MappingApplicationModel, MappingProject);
                options.Read(astream, aiVersion);
                // A repeated id in the stream replaces the earlier entry, so the result holds only
                // the last settings for that id.
                Add(id, options);
                modelReadStream.NextContentNode();
            }   
        }

        #endregion IStorageAtom Members

        #region IStorageElement Members

        public void PostRead()
        {
        }

        #endregion IStorageElement Members

        #region Methods

        /// <summary>
        /// A new id is appended to the end of the list. An existing id is replaced in place, so its
        /// list position does not change.
        /// </summary>
        public void Add(int id, ICanvasProfileSettings options)
        {
            if (!CanvasOptionsMap.ContainsKey(id))
            {
                CanvasOptionsMap.Add(id, options);
                CanvasOptions.Add(options);
            }
            else
            {
                // The old element's index is found in the list, so the replacement keeps the same
                // position seen through the indexer.
                ICanvasProfileSettings oldElement = CanvasOptionsMap[id];
                CanvasOptionsMap[id] = options;
                CanvasOptions[CanvasOptions.IndexOf(oldElement)] = options;
            }
        }

        /// <summary>
        /// An unknown id is ignored. Removing an entry shifts the list indexes of later entries
        /// down by one.
        /// </summary>
        public void Remove(int id)
        {
            if (CanvasOptionsMap.ContainsKey(id))
            {
                ICanvasProfileSettings element = CanvasOptionsMap[id];
                CanvasOptionsMap.Remove(id);
                CanvasOptions.Remove(element);
            }
        }

        /// <summary>
        /// Returns null for an unknown id instead of throwing.
        /// </summary>
        public ICanvasProfileSettings CanvasProfileSettingsFor(int id)
        {
            if (CanvasOptionsMap.ContainsKey(id))
            {
                return CanvasOptionsMap[id];
            }
            else
            {
                return null;
            }
        }

        #endregion Methods

        #region Properties

        private IDictionary<int, ICanvasProfileSettings> CanvasOptionsMap
        {
            get
            {
                if (m_canvasOptions == null)
                {
                    m_canvasOptions = new Dictionary<int, ICanvasProfileSettings>();
                }
                return m_canvasOptions;
            }
        }

        private IList<ICanvasProfileSettings> CanvasOptions
        {
            get
            {
                if (m_listCanvasOptions == null)
                {
                    m_listCanvasOptions = new List<ICanvasProfileSettings>();
                }
                return m_listCanvasOptions;
            }
        }
        #endregion Properties

        #region ICanvasProfileSettingsManager Members

        public ICanvasProfileSettings this[int index]
        {
            get { return CanvasOptions[index]; }
        }

        /// <summary>
        /// Counted from the dictionary, which Add and Remove keep the same size as the list used by
        /// the indexer.
        /// </summary>
        public int Count
        {
            get { return CanvasOptionsMap.Count; }
        }

        #endregion ICanvasProfileSettingsManager Members

        private IMappingApplicationModel MappingApplicationModel
        {
            get { return m_mappingApplicationModel; }
        }

        private IMappingProject MappingProject
        {
            get { return m_mappingProject; }
        }

        /// <summary>
        /// Created on first read and filled with predefined fields from the mapping model's
        /// description. A value assigned through the setter replaces it, and assigning null makes
        /// the next read rebuild it.
        /// </summary>
        public ICanvasAnnotationTableFieldElementManager CanvasAnnotationTableFieldElementManager
        {
            get
            {
                if (m_canvasAnnotationTabelFieldElementManager == null)
                {
                    m_canvasAnnotationTabelFieldElementManager = new CanvasAnnotationTableFieldElementManager();
                    // This needs a non-null mapping model at first access, because its Description
                    // is read here.
                    m_canvasAnnotationTabelFieldElementManager.LoadPredefinedFields(MappingApplicationModel.Description);
                }
                return m_canvasAnnotationTabelFieldElementManager;
            }
            set
            {
                m_canvasAnnotationTabelFieldElementManager = value;
            }
        }

        #region IElement Members

            public int Id
            {
                get { return 34; }
            }

            public bool LazyRead
            {
                get { return false; }
            }

            public int Version
            {
                get { return 5; }
            }

        #endregion IElement Members

        #region INamable Members

        public string Name { get { return "CanvasProfileSettingsManager"; } }
        #endregion
    }
}
