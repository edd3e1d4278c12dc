/*
 * Lists Shape files in one folder. Open records the folder, DataLayerNames finds its *.shp files,
 * and DataLayer and DataLayers turn names into layers through the subclass's NewDataLayer.
 */
using System.IO;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.LoadBuilder.Calculations.Data
{
	/// <summary>
	/// Abstract base of data sets that conform to the ArcView Shape file specification.
	/// </summary>
	public abstract class ShpDataSetBase : IDataSet
	{
		#region -- Abstract Methods --		//-----------------------------

		protected abstract IDataLayer NewDataLayer(string fileName);

		#endregion ------------------	//-----------------------------



		#region -- Overrides --			//-----------------------------

		// 
		// Constructors/Destructor
		//

		public ShpDataSetBase()
		{
			// The folder used until Open is called.
			m_path = "C:\\";
		}

		//
		// IDataSet interface.
		//

		public virtual IDataLayer DataLayer(string name)
		{
			return NewDataLayer(name);
		}

		public IDataLayer[] DataLayers()
		{
			string[] names = DataLayerNames();

			IDataLayer[] dataLayers = new IDataLayer[names.Length];

			for (int index = 0; index < names.Length; ++index)
				dataLayers[index] = NewDataLayer(names[index]);

			return dataLayers;
		}

		public virtual string[] DataLayerNames()
		{
			// Directory.GetFiles returns full paths, so NewDataLayer receives file paths; it
			// throws if the folder is missing.
			return Directory.GetFiles(m_path, "*.shp");
		}

		public void Open(string path)
		{
			// The path is stored without checks; a bad folder only shows up in DataLayerNames.
			m_path = path;
		}		

		public virtual void Dispose( )
		{
		}

		public virtual string Path
		{
			get { return m_path; }
		}

		public virtual LengthUnit LengthUnit
		{
			get { return LoadBuilderLibrary.DisplayLengthUnit; }
		}


		#endregion ------------------	//-----------------------------


		private string m_path;
	}
}
