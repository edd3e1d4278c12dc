/*
 * Holds the library data gathered while importing an MX drainage scheme. The material lookup is
 * loaded once from the last engineering library named "MaterialLibrary", mapping each label to its
 * element ID and keeping four roughness fields. Inlet, conduit, storm and pipe-thickness tables
 * are created lazily on first access, so callers never see them as null. A flag records whether
 * the scheme's library has been read successfully, so a later call does not read it again.
 */
using System;
using Syrofen.MX.Base;
using Syrofen.Framework;
using System.Collections;
using Syrofen.Framework.Support;
using Syrofen.MX.Data;
using Syrofen.Domain;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Bentley.Civil.MX.Interop.MXDrainage;
using Syrofen.Domain.LibraryObjects;

namespace Syrofen.MX.Processors
{
	#region MXLibraryProcessor

	/// <summary>
	/// Stores the Library as imported from the MX file.
	/// </summary>
	public class MXLibraryProcessor
	{
		#region Member Variables
		#region Dictionaries & Maps
		Hashtable m_inletLibraryMap;
		Hashtable m_conduitLibraryMap;
		Hashtable m_stormLibraryMap;
		Hashtable m_pipeThicknessMap;
		private bool m_libraryInitialized = false;

		/// <summary>
		/// Stores the MX library data during importing.
		/// </summary>
		MXProjectBase m_projectData;
		#endregion
		string m_libraryFileName;
		Hashtable m_materialsMap;
		IEngineeringLibrary m_materialsLibrary;
		IUnitizedField m_materialManningsField;
		IUnitizedField m_materialKuttersnField;
		IUnitizedField m_materialDarcyField;
		IUnitizedField m_materialHazenField;
		#endregion

		#region Constructor & Destructor
		/// <summary>
		/// Constructor Accepts a reference to the MXProjectBase from the importer.
		/// </summary>
		public MXLibraryProcessor(MXProjectBase MXProject)
		{
			ProjectData = MXProject;
		}
		#endregion

		#region Methods
		#region Material Map Stuff
		/// <summary>
		/// Runs at most once per instance: a second call returns as soon as the map exists, and
		/// that includes an empty map.
		/// </summary>
		public void InitializeMaterialsMap()
		{
			if (m_materialsMap != null)
			{
				return;
			}

			try
			{
				EngineeringLibraryCollection materialsLibraries = EngineeringLibraryService.EngineeringLibraries("MaterialLibrary", this.ProjectData.HmiProduct);

				// With no material library, an empty map still marks the lookup as initialized,
				// while the four roughness fields stay null.
				if (materialsLibraries.Count == 0)
				{
					m_materialsMap = new Hashtable();
					return;
				}

				// Only the last library in the collection is used.
				m_materialsLibrary = materialsLibraries[materialsLibraries.Count - 1];

				IField labelField = m_materialsLibrary.EngineeringLibraryField("Label");
				HmIDCollection materialIDs = m_materialsLibrary.ElementIDs();
				m_materialsMap = new Hashtable(materialIDs.Count);

				for (int i = 0; i < materialIDs.Count; i++)
				{
					string materialLabel = labelField.GetValue(materialIDs[i]) as string;
					// If two materials share a label, the later ID overwrites the earlier one.
					m_materialsMap[materialLabel] = materialIDs[i];
				}

				// Each field is cast with "as", so any field that is not unitized is stored as
				// null.
				m_materialManningsField = m_materialsLibrary.EngineeringLibraryField("MaterialLibraryManningsCoefficient") as IUnitizedField;
				m_materialKuttersnField = m_materialsLibrary.EngineeringLibraryField("MaterialLibraryKuttersNCoefficient") as IUnitizedField;
				m_materialDarcyField = m_materialsLibrary.EngineeringLibraryField("MaterialLibraryRoughnessHeight") as IUnitizedField;
				m_materialHazenField = m_materialsLibrary.EngineeringLibraryField("MaterialLibraryHazenWilliamsCCoefficient") as IUnitizedField;
			}
			finally
			{
				// The library service is closed even when reading the library throws.
				EngineeringLibraryService.Close();
			}

			return;
		}
		#endregion


		/// <summary>
		/// The scheme library is read again on each call until one read returns true. After that,
		/// the call returns true without reading.
		/// </summary>
		public bool InitializeLibrary(SchemeItem MXSchemeData)
		{
			if (!Initialized)
			{
				MXLibrary library = new MXLibrary();
				Initialized = library.Initialize(MXSchemeData);
			}

			return Initialized;
		}

		/// <summary>
		/// Builds the key from label, material ID and size joined with double underscores, e.g.
		/// "P1", 3 and 0.3 give "P1__3__0.3".
		/// </summary>
		public string ConduitHashName(string label, int materialId, double size)
		{
			return (label + "__" + materialId.ToString() + "__" + size.ToString());
		}
		/// <summary>
		/// Maps MX material codes 1 and 3 to 7 to display names.
		/// </summary>
		public string MaterialName(int material)
		{
		    switch (material)
		    {
		        case 1:
		            return "Reinforced Concrete";

		        case 3:
		            return "Plastic";

		        case 4:
		            return "Concrete";

		        case 5:
		            return "Prestressed Concrete";

		        case 6:
		            return "Vitrified Clay";

		        case 7:
		            return "Precast Concrete";

		        // Code 2, and any code not listed, gives an empty string.
		        default:
		            return string.Empty;

		    }
		}
		#endregion

		#region Accessors
		#region File name
		public string FileName
		{
			get
			{
				// An unset name reads back as an empty string, never null.
				if (m_libraryFileName == null)
				{
					return string.Empty;
				}
				return m_libraryFileName;
			}
			set { m_libraryFileName = value; }
		}
		#endregion

		#region Libraries
		/// <summary>
		/// This table and the three below it are created on first read and are kept for the life of
		/// the instance.
		/// </summary>
		public Hashtable InletLibraryMap
		{
			get
			{
				if (m_inletLibraryMap == null)
				{
					m_inletLibraryMap = new Hashtable();
				}
				return m_inletLibraryMap;
			}
		}
		public Hashtable ConduitLibraryMap
		{
			get
			{
				if (m_conduitLibraryMap == null)
				{
					m_conduitLibraryMap = new Hashtable();
				}
				return m_conduitLibraryMap;
			}
		}
		public Hashtable StormLibraryMap
		{
			get
			{
				if (m_stormLibraryMap == null)
				{
					m_stormLibraryMap = new Hashtable();
				}
				return m_stormLibraryMap;
			}
		}
		public Hashtable PipeThicknessMap
		{
			get
			{
				if (m_pipeThicknessMap == null)
				{
					m_pipeThicknessMap = new Hashtable();
				}
				return m_pipeThicknessMap;
			}
		}

		protected Hashtable MaterialsMap
		{
			get { return m_materialsMap; }
		}

		/// <summary>
		/// True once InitializeMaterialsMap has assigned a map, even an empty one.
		/// </summary>
		protected bool MaterialMapInitialized
		{
			get { return m_materialsMap != null; }
		}

		#endregion

		protected IDomainDataSet DomainDataSet
		{
			get { return this.ProjectData.DomainDataSet; }
		}

		protected MXProjectBase ProjectData
		{
			get { return m_projectData; }
			set { m_projectData = value; }
		}

		protected IUnitizedField ManningsField { get { return m_materialManningsField; } }
		protected IUnitizedField KuttersField { get { return m_materialKuttersnField; } }
		protected IUnitizedField DarcyField { get { return m_materialDarcyField; } }
		protected IUnitizedField HazenField { get { return m_materialHazenField; } }

		protected bool Initialized
		{
			get{return m_libraryInitialized;}
			set{m_libraryInitialized = value;}
		}
		#endregion

	}
	#endregion
}
