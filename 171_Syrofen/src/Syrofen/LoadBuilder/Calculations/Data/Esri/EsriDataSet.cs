using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;
using Syrofen.Support.Units;

namespace Syrofen.LoadBuilder.Calculations.Data.Esri
{
	/// <summary>
	/// The load builder's input layers inside the GIS host (its callers, 219's load
	/// builder command and 167's PlatformSupportLibrary, open it on the project's feature
	/// dataset): each feature class of the dataset is a layer, named as the class. Layers opened
	/// by path (the data tools) take the data set's Path, the workspace's, before the class name.
	/// </summary>
	public sealed class EsriDataSet : IDataSet
	{
		private IFeatureDataset m_featureDataset;
		private IntPtr m_pFeatureDataset;

		/// <summary>
		/// Opens the data set on a feature dataset given as its IUnknown pointer; the data set
		/// releases the pointer when it is disposed.
		/// </summary>
		public void Open(IntPtr pFeatureDataset)
		{
			m_pFeatureDataset = pFeatureDataset;
			Open((IFeatureDataset)Marshal.GetObjectForIUnknown(pFeatureDataset));
		}

		internal void Open(IFeatureDataset featureDataset)
		{
			m_featureDataset = featureDataset;
		}

		public IDataLayer DataLayer(string name)
		{
			EsriDataLayer layer = new EsriDataLayer();
			layer.Open(((IFeatureWorkspace)m_featureDataset.Workspace).OpenFeatureClass(name));
			return layer;
		}

		public IDataLayer[] DataLayers()
		{
			return Array.ConvertAll(DataLayerNames(), DataLayer);
		}

		/// <summary>The feature classes of the dataset, in its order.</summary>
		public string[] DataLayerNames()
		{
			List<string> names = new List<string>();
			IEnumDataset subsets = m_featureDataset.Subsets;
			for (IDataset dataset = subsets.Next(); dataset != null; dataset = subsets.Next())
			{
				if (dataset is IFeatureClass)
				{
					names.Add(dataset.Name);
				}
			}
			return names.ToArray();
		}

		public string Path
		{
			get { return m_featureDataset.Workspace.PathName; }
		}

		/// <summary>The host's coordinates are read in the load builder's display unit, as a shapefile's are.</summary>
		public LengthUnit LengthUnit
		{
			get { return LoadBuilderLibrary.DisplayLengthUnit; }
		}

		public void Dispose()
		{
			if (m_pFeatureDataset != IntPtr.Zero)
			{
				Marshal.Release(m_pFeatureDataset);
				m_pFeatureDataset = IntPtr.Zero;
			}
			m_featureDataset = null;
		}
	}
}
