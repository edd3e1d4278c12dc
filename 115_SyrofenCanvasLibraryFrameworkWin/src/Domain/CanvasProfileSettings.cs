/*
 * Holds the settings for one profile: its canvas options, ground profile options and annotation
 * symbology. The mapping model and project given to the constructor are used to build the
 * symbology collection. Each part is created lazily. Each part is written inside its own named XML
 * element and read back in the same order, with the annotation part present only in newer data.
 */
using System;
using Syrofen.Mapping.Support;
using Syrofen.Support.Storage;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain
{
	public class CanvasProfileSettings : ICanvasProfileSettings
	{
		#region Fields

		private int m_intID;
		private IMappingApplicationModel m_mappingApplicationModel;
		private IMappingProject m_mappingProject;

		private ICanvasOptions m_canvasOptions;
		private IGroundProfileOptions m_groundProfileOptions;
		private ElementSymbologyManagerCollection m_annotationSettings;

		/// <summary>
		/// Set only through SetDefaultAnnotationDefinitions and exposed as is. It stays null until
		/// that method is called.
		/// </summary>
		private CanvasAnnotationDefinition[] m_defaultAnnotationDefinitions;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// The id is also handed to the CanvasOptions created later. The model and project are kept
		/// for building the annotation settings.
		/// </summary>
		public CanvasProfileSettings(int id, IMappingApplicationModel mappingApplicationModel, IMappingProject mappingProject)
			: base()
		{
			m_intID = id;
			m_mappingApplicationModel = mappingApplicationModel;
			m_mappingProject = mappingProject;
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Writes the three sections inside CanvasOptions, GroundProfileOptions and
		/// AnnotationSettings elements, in that order.
		/// </summary>
		public void Write(IStorageWriteStream astream)
		{
            IStorageXmlWriteStream modelWriteStream = (IStorageXmlWriteStream)astream;
            modelWriteStream.WriteStartElement("CanvasOptions");
            CanvasOptions.Write(astream);
            modelWriteStream.WriteEndElement();

            modelWriteStream.WriteStartElement("GroundProfileOptions");
            GroundProfileOptions.Write(astream);
            modelWriteStream.WriteEndElement();

            modelWriteStream.WriteStartElement("AnnotationSettings");
            CanvasAnnotationSettings.Write(astream);
            modelWriteStream.WriteEndElement();
		}

		/// <summary>
		/// Each section is read between two NextContentNode calls that step onto its element before
		/// reading and past it afterwards. The sections are read in the order Write emits them.
		/// </summary>
		public void Read(IStorageReadStream astream, int aiVersion)
		{
            IStorageXmlReadStream modelReadStream = (IStorageXmlReadStream)astream;
            modelReadStream.NextContentNode();
            CanvasOptions.Read(astream, aiVersion);
            modelReadStream.NextContentNode();

            modelReadStream.NextContentNode();
            GroundProfileOptions.Read(astream, aiVersion);
            modelReadStream.NextContentNode();

            // Version 1 data has no annotation section, so those settings keep their defaults and
            // the stream is not advanced for it.
            if (aiVersion > 1)
            {
                modelReadStream.NextContentNode();
                CanvasAnnotationSettings.Read(astream, aiVersion);
                modelReadStream.NextContentNode();
            }
        }

		#endregion Methods

		#region IStorageElement Members

		public void PostRead()
		{
		}

		#endregion IStorageElement Members

		#region Methods

		public void SetDefaultAnnotationDefinitions(CanvasAnnotationDefinition[] defaultAnnotationDefinitions)
		{
			m_defaultAnnotationDefinitions = defaultAnnotationDefinitions;
		}

		#endregion Methods

		#region Properties

		/// <summary>
		/// The canvas options share this settings object's Id.
		/// </summary>
		public ICanvasOptions CanvasOptions
		{
			get
			{
				if (m_canvasOptions == null)
				{
					m_canvasOptions = new CanvasOptions(Id);
				}
				return m_canvasOptions;
			}
		}

		public IGroundProfileOptions GroundProfileOptions
		{
			get
			{
				if (m_groundProfileOptions == null)
				{
					m_groundProfileOptions = new GroundProfileOptions();
				}
				return m_groundProfileOptions;
			}
		}

		/// <summary>
		/// Built with the model and project from the constructor. If those were null, null is what
		/// the collection receives.
		/// </summary>
		public ElementSymbologyManagerCollection CanvasAnnotationSettings
		{
			get
			{
				if (m_annotationSettings == null)
				{
					m_annotationSettings = new ElementSymbologyManagerCollection(MappingApplicationModel, MappingProject);
				}
				return m_annotationSettings;
			}
		}

		private IMappingApplicationModel MappingApplicationModel
		{
			get { return m_mappingApplicationModel; }
		}

		private IMappingProject MappingProject
		{
			get { return m_mappingProject; }
		}

		#endregion Properties

		#region IElement Members

		public int Id
		{
			get { return m_intID; }
		}

		public bool LazyRead
        {
            get { return false; }
        }

        /// <summary>
        /// Reads compare against 1 to decide whether the annotation section is present.
        /// </summary>
        public int Version
        {
            get { return 2; }
        }

        #endregion IElement Members

        #region ICanvasProfileSettings Members

        public CanvasAnnotationDefinition[] DefaultAnnotationDefinitions
        {
            get { return m_defaultAnnotationDefinitions; }
        }

        #endregion ICanvasProfileSettings Members

        #region INamable Members

        public string Name { get { return "CanvasProfileSettings"; } }
        #endregion
    }
}
