using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.LoadBuilder.Calculations.Data.Domain;
using Syrofen.LoadBuilder.Calculations.Data.Shapefile;

namespace Syrofen.LoadBuilder.Calculations.Data
{
	public sealed class StandardDataSet : IDataSet
	{
		private IDomainDataSet m_dataSet;
		private string m_domainElementTypeName;

		public StandardDataSet()
		{
		}

		public IDataLayer DataLayer(string name)
		{
			// Any name containing .SHP anywhere, in any case, is opened as a shapefile; anything
			// else is parsed as a domain path.
			if (name.ToUpper().IndexOf(".SHP") != -1)
			{
				HShpDataLayer shapefileDataLayer = new HShpDataLayer();
				shapefileDataLayer.Open(name);
				return shapefileDataLayer;
			}
			else
			{
                IList<int> domainElementTypeIDs = new List<int>();
				// Zero means no selection set, so the layer lists every element of the parsed
				// types.
				int selectionSetID = 0;
                DomainDataTools.ParseDomainPath(LoadBuilderLibrary.ActiveDomainDataSet, name, ref domainElementTypeIDs, ref selectionSetID);

				DomainShpDataLayer domainShpDataLayer = new DomainShpDataLayer();
				domainShpDataLayer.Open(LoadBuilderLibrary.ActiveDomainDataSet, domainElementTypeIDs, selectionSetID);
				return domainShpDataLayer;
			}
		}

		/// <summary>
		/// Get a list of datalayers in this folder.
		/// </summary>
		public IDataLayer[] DataLayers()
		{
            return new IDataLayer[0]; 
		}

		public string[] DataLayerNames()
		{
            return new string[0]; 
		}

		public void Dispose()
		{
		}

		#region Properties
		/// <summary>
		/// Mdb path or remote ID for a project.
		/// </summary>
		public string Path
		{
			get
			{
				return string.Empty;
			}
		}



        /// <summary>
        /// Get the standard LengthUnit that queries returns in...
        /// this is not affected by the display unit settings but matches the underlying project
        /// This is also the default unit write out to the PBD.
        /// </summary>
        public LengthUnit LengthUnit
        {
            // Always feet, whatever the display unit setting.
            get { return LengthUnit.Feet; }
        }
		#endregion
	}
}
