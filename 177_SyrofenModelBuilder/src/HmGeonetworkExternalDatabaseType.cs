/*
 * Reads a geodatabase geometric network as an external data source, for sync-in only. It opens the
 * network from names stored on the link and lists a table link per subtype of each junction and
 * edge feature class. It builds data tables whose rows carry each feature's network element ID
 * (EID) and a generated label. EIDs are found by browsing network elements and matching them to
 * features by class and object ID. A complex edge can map to several EIDs and then yields one row
 * per EID. Edge geometry for every network edge is gathered into a map keyed by EID, which the
 * geonetwork synchronizer caches.
 */
using System.Collections;
using System.Data;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using IField = ESRI.ArcGIS.Geodatabase.IField;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.User;
using Syrofen.ModelBuilder.Support;
using Syrofen.Framework.Support;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;


namespace Syrofen.ModelBuilder
{
	/// <summary>
	/// Summary description for HmGeonetworkExternalDatabaseType.
	/// </summary>
	public class HmGeonetworkExternalDatabaseType : HmGeodatabaseExternalDatabaseType
	{
        public HmGeonetworkExternalDatabaseType(HmEnumExternalDatabaseTypes aenumid, ISyrofenArcGisHelper arcGisHelper,  string alabel,string aextension, string aconnectionString)
								: base(aenumid, arcGisHelper, alabel, aextension, aconnectionString)
        {
        }

        /// <summary>
        /// True because pipe ends come from the network's from and to junctions instead of start
        /// and stop fields.
        /// </summary>
        public override bool SupportsImplicitPipeTopology
        {
            get
            {
                return true;
            }
        }

        #region IExternalDatabaseType Members

		/// <summary>
		/// Only sync-in is supported; any other direction throws.
		/// </summary>
		public override IDataSynchronizer GetSynchronizer(IExternalDatabaseLink aexdblink, SyncDirection syncDirection)
		{
			if (syncDirection == SyncDirection.SyncIn)
			{
				return new HmGeonetworkDataSynchronizer(aexdblink);
			}

            throw new System.ApplicationException("Unsupported destination type for Sync-Out");
		}

        #endregion

		/// <summary>
		/// Builds workspace, feature dataset and network names from the link's stored ArcGIS
		/// settings and opens the network, building fresh names on every call.
		/// </summary>
		public IGeometricNetwork GetGeometricNetwork(IExternalDatabaseLink aexdblink)
		{
            IWorkspaceName workspaceName = new WorkspaceNameClass();
            workspaceName.WorkspaceFactoryProgID = aexdblink.ArcGisWorkspaceFactoryProgID;
            workspaceName.PathName = aexdblink.ExternalDataSource;

            IFeatureDatasetName pFDName = new FeatureDatasetNameClass();
            ((IDatasetName)pFDName).Name = aexdblink.ArcGisFeatureDatasetName;
            ((IDatasetName)pFDName).WorkspaceName = workspaceName;
            IGeometricNetworkName geometricNetworkName = new GeometricNetworkNameClass();
            ((IDatasetName)geometricNetworkName).Name = aexdblink.ArcGisDatasetName;
            geometricNetworkName.FeatureDatasetName = (IDatasetName)pFDName;

            IGeometricNetwork geoNetwork = (IGeometricNetwork)((IName)geometricNetworkName).Open();
            return geoNetwork;
        }


		/// <summary>
		/// Subtyped classes get one link per subtype; others get a single link with an empty
		/// subtype string and code -1, which HasSubtype reports as no subtype.
		/// </summary>
		protected override ArrayList GetTableLinksFor (IFeatureClass aifeatureClass)
		{
			ArrayList tableLinks = new ArrayList();

			ISubtypes subTypes = aifeatureClass is ISubtypes ? (ISubtypes)aifeatureClass : null;

			if (subTypes != null && subTypes.HasSubtype)
			{
				IEnumSubtype enumSubTypes = subTypes.Subtypes;
				enumSubTypes.Reset();
				int subtypeCode;
				string subTypeString;
				// Next returns null after the last subtype, which ends the loop.
				while ((subTypeString = enumSubTypes.Next(out subtypeCode)) != null)
				{
					HmGeonetworkExternalTableLink tableLink = GetGeonetworkTableLink(aifeatureClass, subTypeString, subtypeCode);
					tableLinks.Add(tableLink);
				}
			}
			else
			{
				HmGeonetworkExternalTableLink tableLink = GetGeonetworkTableLink(aifeatureClass, "", -1);
				tableLinks.Add(tableLink);
			}

			return tableLinks;
		}


		/// <summary>
		/// Open Browse Dialog for user to pick Geometric Network
		/// </summary>
		private bool BrowseForGeometricNetwork(IExternalDatabaseLink aexdblink)
		{
            IGxDialog browseDialog = new GxDialogClass();
			browseDialog.AllowMultiSelect = false;
			browseDialog.Title = TextManager.Current["MBGeoNetworkBrowseDialogTitle"];
			browseDialog.ObjectFilter = new GxFilterGeometricNetworksClass();
			browseDialog.ButtonCaption = TextManager.Current["MBBrowseDialogButtonText"];
			IEnumGxObject enumgxobject;
            bool ok = browseDialog.DoModalOpen(0, out enumgxobject);
            if(!ok)
            {
                return false;
            }
            enumgxobject.Reset();
            IGxObject gxobject = enumgxobject.Next();
            // Cancel, a non-dataset pick, or a dataset that is not a geometric network each return
            // false and leave the link unchanged.
            if(!(gxobject is IGxDataset))
            {
                return false;
            }
            IGxDataset gxdataset = (IGxDataset) gxobject;
            if(gxdataset.Type != esriDatasetType.esriDTGeometricNetwork)
            {
                return false;
            }
            IDatasetName gxdatasetname = gxdataset.DatasetName;

			// Stores the workspace path, factory and dataset names so GetGeometricNetwork can
			// reopen this network later.
			aexdblink.ExternalDataSource = gxdatasetname.WorkspaceName.PathName;
			aexdblink.ArcGisWorkspaceFactoryProgID = gxdatasetname.WorkspaceName.WorkspaceFactoryProgID;

			aexdblink.ArcGisFeatureDatasetName = ((IGeometricNetworkName)gxdatasetname).FeatureDatasetName.Name;
			aexdblink.ArcGisDatasetName = gxdataset.DatasetName.Name;
			return ok;
		}

		protected override bool BrowseForDatabase(IExternalDatabaseLink aexdblink, bool hasPolygonElementTypes)
		{
			return BrowseForGeometricNetwork(aexdblink);
		}

		/// <summary>
		/// Maps object ID to EID for one class and element type; if several elements share an
		/// object ID, the last one browsed wins.
		/// </summary>
		public Hashtable GetSimpleQueryIDs(IGeometricNetwork ageonetwork, esriElementType atype, int atargetClassID)
		{
            INetwork network = ageonetwork.Network;
            INetElements netelements = (INetElements)network;
            Hashtable htable = new Hashtable();
            IEnumNetEID castype = network.CreateNetBrowser( atype );
			castype.Reset();
            // Steps through Count elements, keeping only those whose class ID matches the target
            // class.
            for (int i = 0; i < castype.Count; i++)
            {
                int eid = castype.Next();
                int classID, objectID, subtypeCode;
                netelements.QueryIDs( eid, atype, out classID, out objectID, out subtypeCode );
                if (classID == atargetClassID)
                {
                    htable[objectID] = eid;
                }
            }
            return htable;
		}

		/// <summary>
		/// Keeps every EID per object ID in an ArrayList, since one complex edge feature can span
		/// several network edges.
		/// </summary>
		public Hashtable GetComplexQueryIDs(IGeometricNetwork ageonetwork, esriElementType atype, int atargetClassID)
		{
            INetwork network = ageonetwork.Network;
            INetElements netelements = (INetElements)network;
			Hashtable htable = new Hashtable();
			ArrayList list = new ArrayList();
            IEnumNetEID castype = network.CreateNetBrowser( atype );
			castype.Reset();
			for (int i = 0; i < castype.Count; i++)
			{
				int eid = castype.Next();
				int classID, objectID, subtypeCode;
				netelements.QueryIDs( eid, atype, out classID, out objectID, out subtypeCode );
				if (classID == atargetClassID)
				{
					// Example: EIDs 5 then 9 on object 3 give htable[3] = [5, 9] in browse order.
					if (htable.ContainsKey(objectID))
					{
						list = (ArrayList) htable[objectID];
					}
					else
					{
						list = new ArrayList();
						htable[objectID] = list;
					} 
					list.Add(eid);
				}
			}

			return htable;
		}

        /// <summary>
        /// This overload returns null; edge geometry comes from the overload that takes a link and
        /// a progress indicator.
        /// </summary>
        public override GeometryPolylineDictionary GetPipeGeometryMap(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor, IExternalDatabaseLink aexdblink)
		{
			// The behavior is completely different from the other DB types because we're doing a geometry load instead of the
			// more common statical table tabulation

			return null;
		}

		protected override ArrayList GetDataColumns(IFeatureClass aifeatureClass, IExternalTableLink tableLink, bool getAllFields)
		{
			ArrayList dataColumns = base.GetDataColumns(aifeatureClass, tableLink, getAllFields);

			// Adds an int EID column so each row carries its network element ID for topology and
			// geometry lookups.
			dataColumns.Add(new DataColumn(HmExternalDatabaseLibrary.EIDField, typeof(int)));
			return dataColumns;
		}

        /// <summary>
        /// Gathers points for every network edge keyed by EID, requesting geometries but no
        /// features, with partial geometry for each complex edge element.
        /// </summary>
        public GeometryPolylineDictionary GetPipeGeometryMap(IExternalDatabaseLink aexdblink, IProgressIndicator aprogress)
        {
            aprogress.IncrementTask();
            IGeometricNetwork geoNetwork = this.GetGeometricNetwork(aexdblink);
            INetwork network = geoNetwork.Network;
            IEIDHelper eidHelper = new EIDHelperClass();
            eidHelper.ReturnGeometries = true;
            eidHelper.ReturnFeatures = false;
            eidHelper.GeometricNetwork = geoNetwork;
            eidHelper.PartialComplexEdgeGeometry = true;
            GeometryPolylineDictionary map = new GeometryPolylineDictionary();

            // An abort here returns the still-empty map.
            if(aprogress.IsAborted)
            {
                return map;
            }

            IEnumNetEID eidEnumerator = network.CreateNetBrowser(esriElementType.esriETEdge);
            IEnumEIDInfo eidInfoEnumerator = eidHelper.CreateEnumEIDInfo(eidEnumerator);

            Application.DoEvents();

            eidInfoEnumerator.Reset();

            // One progress step per edge info item.
            aprogress.BeginTask(eidInfoEnumerator.Count);
            

            IEIDInfo eidInfo;
            while((eidInfo = eidInfoEnumerator.Next()) != null)
            {
                aprogress.IncrementStep();

                if (aprogress.IsAborted)
                {
                    // An abort mid-loop returns the partial map without calling EndTask.
                    return map;
                }

                IGeometry geometry = eidInfo.Geometry;
                // Edges with no geometry are left out of the map.
                if(geometry != null)
                {
                    map.Add(eidInfo.EID, GetPointsFromGeometry((IPointCollection)geometry));
                }
            }
            aprogress.EndTask();
            return map;
        }


		public override DataTable GetDataTable(IExternalTableLink atablelink, IExternalDatabaseLink aexdblink, bool getAllColumns)
		{
            // A cached table for this link is returned as is, skipping all network work.
            if(IsTableCached(atablelink))
            {
                return m_CachedTable;
            }

			IGeometricNetwork gnetwork = GetGeometricNetwork(aexdblink);
			DataTable dtable = SupportLibrary.NewDataTable(atablelink.Label);
			IFeatureClass featureClass = GetFeatureClass(aexdblink, atablelink.Label);

            // Label prefix: the subtype name when the link has a subtype, else the link's
            // description.
            string subtypeString = atablelink.HasSubtype ? ((HmGeodatabaseExternalTableLink)atablelink).SubtypeString : atablelink.Description;

			int globalIDFieldIndex = featureClass.Fields.FindField(featureClass.OIDFieldName);
			IField globalIDField = featureClass.Fields.get_Field(globalIDFieldIndex);

			// The object ID field's alias becomes the geometry key field.
			atablelink.GeometryKeyField = globalIDField.AliasName;

            esriFeatureType ftype = featureClass.FeatureType;
            Hashtable htable;
            string shapetypestring;
            // Complex edges need a list of EIDs per feature; simple edges and all other classes
            // get one EID per feature and are browsed as edges or junctions respectively.
            if (ftype == esriFeatureType.esriFTComplexEdge)
			{
				htable = GetComplexQueryIDs(gnetwork, esriElementType.esriETEdge, featureClass.FeatureClassID);
				shapetypestring = TextManager.Current["MBPolylineShapeType"];
			}
            else if (ftype == esriFeatureType.esriFTSimpleEdge)
            {
                htable = GetSimpleQueryIDs(gnetwork, esriElementType.esriETEdge, featureClass.FeatureClassID);
                shapetypestring = TextManager.Current["MBPolylineShapeType"];
            }
			else
			{
				htable = GetSimpleQueryIDs(gnetwork, esriElementType.esriETJunction, featureClass.FeatureClassID);
                shapetypestring = TextManager.Current["MBPointShapeType"];
            }

			// ESRI features as of ArcGIS 8.1 (and maybe earlier)
			// If a Feature Class is JunctionFeatureClass derived to be a Simple Junction, FeatureType is SimpleJunction
			// If a Feature Class is not derived to be a Simple Junction, but IsComplexEdge is returned, then FeatureType will be ComplexEdge and ShapeType will be Polyline, but Shape field will not exist.

			// Data Columns
			foreach (DataColumn dc in GetDataColumns(featureClass, atablelink, getAllColumns))
			{
				dtable.Columns.Add(dc);
			}

            // The recycling cursor reuses one feature object, so each feature's values are copied
            // into oarray before the next fetch.
            IFeatureCursor fcursor = featureClass.Search(null, true);

			// Figure out fields to load
			IFields fields = featureClass.Fields;

			int labelFieldIndex = -1;
			// The first geometry field's slot gets a shape type name instead of the geometry
			// value.
			for (int i = 0; i < fields.FieldCount; i++)
			{
				if (fields.get_Field(i).Type == esriFieldType.esriFieldTypeGeometry)
				{
					labelFieldIndex = i;
					break;								
				}
			}

			// Values go into oarray by their position in this list, so its order must match the
			// table's column order; EID and label are set by name afterwards.
			List<int> fieldIndicesToLoad = GetFieldsToLoad(atablelink, fields, getAllColumns, labelFieldIndex);

			int numCols = dtable.Columns.Count;
			
			dtable.BeginLoadData();

            IFeature ifeature;
            while ((ifeature = fcursor.NextFeature()) != null)
			{
				IRowSubtypes ifeaturesub = (IRowSubtypes) ifeature;
				// A subtype link skips features whose subtype code differs from the link's.
				if (atablelink.HasSubtype && ifeaturesub.SubtypeCode != ((HmGeodatabaseExternalTableLink)atablelink).SubtypeCode)
				{
					continue;
				}
				// Let ProgressIndicator know we're busy

				Application.DoEvents();

				object[] oarray = new object[numCols];
				string label;
				if (ftype == esriFeatureType.esriFTComplexEdge)
				{
					// A complex edge with no EIDs gets a one-item DBNull list, so it still yields
					// a single row.
					ArrayList list = (ArrayList) htable[ifeature.OID];
					if (list == null)
					{
						list = new ArrayList(new object[] {System.DBNull.Value});
					}

					for (int j = 0; j < list.Count; j++)
					{
						for (int k = 0; k < fieldIndicesToLoad.Count; k++)
						{
							int ordinal = (int) fieldIndicesToLoad[k];
							if (ordinal == labelFieldIndex)
							{
								oarray[k] = shapetypestring;
							}
							else
							{
								oarray[k] = ifeature.get_Value(ordinal);
							}
						}
						DataRow drow = dtable.LoadDataRow(oarray, false);

						// With several EIDs each row's label gets an index suffix; a label L split
						// into 3 edges gives L.0, L.1 and L.2.
						if (list.Count > 1)
							label = GetLabelForFeature(subtypeString, ifeature) + "." + j.ToString(System.Globalization.CultureInfo.CurrentCulture);
						else
							label = GetLabelForFeature(subtypeString, ifeature);

						// The edge rows of one feature repeat its attribute values and differ only
						// in EID and label.
						drow[HmExternalDatabaseLibrary.EIDField]   = list[j];
						drow[HmExternalDatabaseLibrary.LabelField] = label;
					}
				}
				else
				{
					label = GetLabelForFeature(subtypeString, ifeature);

					for (int j = 0; j < fieldIndicesToLoad.Count; j++)
					{
						int ordinal = (int) fieldIndicesToLoad[j];
						if (ordinal == labelFieldIndex)
						{
							oarray[j] = shapetypestring;
						}
						else
							oarray[j] = ifeature.get_Value(ordinal);
					}

					DataRow drow = dtable.LoadDataRow(oarray, false);
					// A feature with no network element gets a DBNull EID.
					drow[HmExternalDatabaseLibrary.EIDField]   = htable[ifeature.OID] ?? System.DBNull.Value;
					drow[HmExternalDatabaseLibrary.LabelField] = label;
				}
			}

			// Marks the loaded rows unchanged before EndLoadData restores constraint checking and
			// notifications.
			dtable.AcceptChanges();
			dtable.EndLoadData();

			// The cursor and feature class COM objects are released explicitly once loading is
			// done.
			ReleaseComObject(fcursor);
			fcursor = null;
			ReleaseComObject(featureClass);
			featureClass = null;

			return dtable;
		}

        protected HmGeonetworkExternalTableLink GetGeonetworkTableLink(IFeatureClass aifeatureClass, string asubtypeString, int asubtypeCode)
        {
            // Start and stop fields are set to AutoField so pipe ends come from network topology.
            HmGeonetworkExternalTableLink tableLink = (HmGeonetworkExternalTableLink)this.GetTableLink(aifeatureClass, asubtypeString, asubtypeCode);

            tableLink.ElementTypeDefinition.StartField = HmExternalDatabaseLibrary.AutoField;
            tableLink.ElementTypeDefinition.StopField = HmExternalDatabaseLibrary.AutoField;

            return tableLink;
        }

        protected override HmGeodatabaseExternalTableLink GetTableLink(IFeatureClass aifeatureClass, string asubtypeString, int asubtypeCode)
        {
            string exTableName;
			// Uses the dataset name when the class exposes one, else its alias.
			if (aifeatureClass is IDataset)
				exTableName = ((IDataset)aifeatureClass).Name;
			else
				exTableName = aifeatureClass.AliasName;

            HmGeonetworkExternalTableLink tableLink = new HmGeonetworkExternalTableLink(exTableName, asubtypeString, asubtypeCode);

            int globalIDFieldIndex = aifeatureClass.Fields.FindField(aifeatureClass.OIDFieldName);
            IField globalIDField = aifeatureClass.Fields.get_Field(globalIDFieldIndex);
            // The object ID field's alias is the key field; X and Y are set to AutoField.
            tableLink.KeyField = globalIDField.AliasName;
            tableLink.ExternalFieldLinks = this.GetFieldLinks(aifeatureClass);
            tableLink.ElementTypeDefinition.XField = HmExternalDatabaseLibrary.AutoField;
            tableLink.ElementTypeDefinition.YField = HmExternalDatabaseLibrary.AutoField;

            tableLink.TableLinkType = GetExternalTableLinkType(aifeatureClass);

            return tableLink;
        }

        public override bool TestConnection(IExternalDatabaseLink aexdblink)
        {
            // An empty data source passes, since there is nothing to open.
            if (aexdblink.ExternalDataSource.Length == 0)
            {
                return true; // No DB to test
            }

			bool connectionSuccessful = true;

			// Any exception while opening the network reports false.
			try
			{
                IGeometricNetwork geonetwork = GetGeometricNetwork(aexdblink);
			}
			catch
			{
				connectionSuccessful = false;
			}

            return connectionSuccessful;
		}

		public override ArrayList GetTableLinks(IExternalDatabaseLink aexdblink)
		{
			ArrayList tableLinks = new ArrayList();

            if (aexdblink.ExternalDataSource.Length == 0)
            {
                return tableLinks;
            }

            // Classes are gathered in this order: simple junctions, complex junctions, simple
            // edges, complex edges.
            esriFeatureType[] classToLookFor = new esriFeatureType[] {esriFeatureType.esriFTSimpleJunction,
                esriFeatureType.esriFTComplexJunction, esriFeatureType.esriFTSimpleEdge, esriFeatureType.esriFTComplexEdge};

            IEnumFeatureClass enumClass;
            IFeatureClass featureClass;
            IGeometricNetwork geonetwork = GetGeometricNetwork(aexdblink);
            foreach (esriFeatureType feattypeToLookFor in classToLookFor)
            {
                enumClass = geonetwork.get_ClassesByType(feattypeToLookFor);
                enumClass.Reset();
                while ((featureClass = enumClass.Next()) != null)
                {
                    tableLinks.AddRange(GetTableLinksFor(featureClass));
                }
			}

			return tableLinks;
		}

        #region IExternalDatabaseType Members

        /// <summary>
        /// Read-only, matching GetSynchronizer's refusal of sync-out.
        /// </summary>
        public override bool IsTypeWritable
        {
            get
            {
                return false;
            }
        }

        #endregion
    }
}
