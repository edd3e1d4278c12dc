using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EngineeringContent.Storage;
using Bentley.EngineeringContent.Storage.Oracle;
using Bentley.EngineeringContent.Storage.ObjectToRelationalStorage;
using Bentley.EngineeringContent.Schema;
using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.EngineeringContent.Geometry;

using Bentley.Ogc.Geometry;

using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Mixed.Geometry;
using Syrofen.ModelBuilder.Support;

namespace Syrofen.ModelBuilder
{
	/// <summary>
	/// HmOracleExternalDatabaseType represents an Oracle Type of External Database
	/// </summary>
	public class HmOracleExternalDatabaseType : HmECExternalDatabaseType
	{
      #region Fields

      private HmOracleSession m_HmOracleSession;
      private static HmOracleSessionManager m_SessionManager;

		private const string QUOTE_PREFIX = "[";
		private const string QUOTE_SUFFIX = "]";

      #endregion

      #region Constructors

      public HmOracleExternalDatabaseType(HmEnumExternalDatabaseTypes aenumid, string alabel, string aextension, string aconnectionString)
			: base(aenumid, alabel, aextension, aconnectionString)
		{
         // The session manager is static and shared by every instance; it is created on first
         // construction and replaced only by ReleaseOracleSessions.
         if (m_SessionManager == null)
         {
            m_SessionManager = new HmOracleSessionManager();
         }
      }

      #endregion

      #region Public Methods

      #region Overriden

      public override bool IsTableWritable(string tableName, IExternalDatabaseLink exdblink)
      {
         // this method was designed for MS Access, so it didn't treat tables separately.  
         // By default we will force this to true.
         return true;
      }
      public override bool IsTypeWritable
      {
         get { return true; }
      }
      public override bool TestConnection(IExternalDatabaseLink aexdblink)
      {
         string errorMessage;
         if (!IsBentleyMapLoaded(out errorMessage))
         {
            throw new Exception(TextManager.Current["MB.BentleyMapNotLoaded"]);
         }

         // Display the Connection dialog as the password is blank
         if (string.IsNullOrEmpty(aexdblink.Password))
         {
            // A null password from the dialog means the user cancelled, which the next check turns
            // into a false result.
            aexdblink.Password = HmModelBuilderUICallbackManager.UICallback.RequestOraclePassword(aexdblink.UserName, this.ConnectionString, aexdblink.RetrieveOnlyUserTables);
         }

         // If the Oracle Form was cancelled, exit
         if (aexdblink.Password == null)
         {
            return false;
         }

         return TestConnection(aexdblink.UserName, aexdblink.Password, this.ConnectionString, out errorMessage);
      }

      public static bool TestConnection(string username, string password, string connectionInfoString, out string errorMessage)
      {
         bool returnVal = false;
         try
         {
            // Opening a session will throw an exception on failure, which is caught
            // below to produce a useful error message.

            ECOracleRelationalStorageSession session = new ECOracleRelationalStorageSession(username, password, connectionInfoString);

            // The session is opened only to prove the credentials and is released at once.
            session.ReleaseResources();

            errorMessage = String.Empty;

            returnVal = true;
         }
         catch (Exception ex)
         {
            TraceLibrary.WriteLine(HmTraceLevel.Error, typeof(HmOracleExternalDatabaseType), "TestConnection", ex, ex.ToString());

            // A missing or wrong-bitness Oracle client gets a specific message naming the process
            // bitness instead of the raw exception text.
            if (IsMissingOracleException(ex))
            {
               //Determine whether 64 or 32 bit
               string version = ProcessLibrary.IsRunningAs64Bit ? "64" : "32";

               errorMessage = TextManager.Current["MB.OracleClientNotInstalled", version];
            }
            else
            {
               // Extract the innermost exception message since this contains the Oracle error string
               errorMessage = ExtractInnerMostException(ex);
            }
         }

         return returnVal;
      }

      /// <summary>
      /// Constructing ECObjectToRelationalStorage fails when the Bentley Map storage components are
      /// not loaded; the errorMessage output is always empty.
      /// </summary>
      private static bool IsBentleyMapLoaded(out string errorMessage)
      {
         bool returnVal = true;
         errorMessage = string.Empty;

         ECObjectToRelationalStorage estore = null;
         try
         {
            estore = new ECObjectToRelationalStorage();
            Trace.WriteLine(estore.ToString());
            returnVal = true;
         }
         catch (Exception e)
         {
            Trace.WriteLine(e.Message);
            returnVal = false;
         }
         finally
         {
            estore = null;
         }
         return returnVal;
      }

      public override bool GetTableLinks(IExternalDatabaseLink aexdblink, out ArrayList tableLinks)
      {
         tableLinks = null;
         if (!EnsureOpenOracleConnection(aexdblink))
         {
            return false;
         }

         tableLinks = GetTableLinks(aexdblink);
         return true;
      }

      #region TableLinks Stuff

      /// <summary>
      /// This function will enumerate all of the non-struct, non-subclass EC Classes, and 
      /// return the IExternalTableLink objects for all proper classes.
      /// </summary>
      /// <param name="aexdblink"></param>
      /// <returns></returns>
      public override ArrayList GetTableLinks(IExternalDatabaseLink aexdblink)
      {
         ArrayList returnTableLinks = new ArrayList();

         if (aexdblink.ExternalDataSource.Length == 0)
         {
            return returnTableLinks;
         }

         if (!EnsureOpenOracleConnection(aexdblink))
         {
            return returnTableLinks;
         }

         foreach (IECClass tableClass in GetDomainClassesForTables())
         {
            string ecClassName = tableClass.Name;

            // Struct classes, subclasses and objects whose names start with FLOWS_0 are not
            // offered as tables.
            if (IsDataForRealOracleUser(ecClassName) && (!(tableClass.IsStruct)) && (!(tableClass.HasBaseClasses)))
            {
               string[] geometryNames = GetGeometryFieldNames(tableClass);

               if (geometryNames.Length == 0) // NonSpatial
               {
                  IExternalTableLink newTableLink = CreateTableLink(aexdblink, tableClass, null, false);
                  if (newTableLink != null)
                  {
                     returnTableLinks.Add(newTableLink);
                  }

               }
               else
               {
                  // Create one row per geometry column
                  foreach (string geometryName in geometryNames)
                  {
                     // One table link per geometry column; the last flag tells CreateTableLink
                     // that the table has more than one geometry column.
                     IExternalTableLink newTableLink = CreateTableLink(aexdblink, tableClass, geometryName, geometryNames.Length > 1);

                     if (newTableLink != null)
                     {
                        returnTableLinks.Add(newTableLink);
                     }
                  }
               }
            }

         }

         return returnTableLinks;
      }

      #endregion

      public override string ConnectionStringFor(IExternalDatabaseLink aexdblink)
      {
         // Oracle connection strings are set by the OracleConnectionForm
         return this.ConnectionString;
      }

      public override string DatabaseNameFor(IExternalDatabaseLink aexdblink)
      {
         string result = TextManager.Current["MBConnectionLabelForOracle", aexdblink.UserName, aexdblink.ServiceName];

         return result;
      }

      #endregion

		public ArrayList GetSequenceGenerators(IExternalDatabaseLink aexdblink)
		{
			ArrayList returnArrayList = new ArrayList();

			if (aexdblink.ExternalDataSource.Length == 0)
				return returnArrayList;

			if (!this.EnsureOpenOracleConnection(aexdblink))
				return returnArrayList;

			IECGeneratorInfo[] availableGenerators = m_HmOracleSession.OracleSession.GetGeneratorInfo();

			if (availableGenerators != null)
			{
				for (int i=0; i < availableGenerators.Length; i++)
				{
               if (IsDataForRealOracleUser(availableGenerators[i].GeneratorName))
               {

                  returnArrayList.Add(availableGenerators[i].GeneratorName);
               }
				}
			}

			return returnArrayList;
		}

		public bool CreateSequenceGenerator(IExternalDatabaseLink aexdblink, IExternalTableLink tableLink, string newGeneratorName)
		{
			return this.CreateSequenceGenerator(aexdblink,GetEcClassForTable(aexdblink, tableLink.Label), newGeneratorName);
		}

		public bool CreateSequenceGenerator(IExternalDatabaseLink aexdblink, IECClass tableClass, string newGeneratorName)
		{
			if (StringLibrary.IsBlank(newGeneratorName))
				return false;

			if (!this.EnsureOpenOracleConnection(aexdblink))
				return false;

			// Update the schemas to add our sequence generator
			IECSchemaDelta theDelta;

			// Iterate on the properties of the table to find and set the sequence generator.
			foreach (IECProperty iecProp in tableClass)
			{
				// Notice ECNamedValueContainer methods are on the IECInstance, not on the IECPropertyValue.
				IECInstance customAttr = iecProp.GetCustomAttributes("GISObjectId");
				if (customAttr != null)
				{
					customAttr.SetAsString("Generator", newGeneratorName);
					break;
				}
			}

			// Setting the custom attribute only edits the in-memory schema; reconciling the delta
			// pushes the change to the database.
			theDelta = m_HmOracleSession.DetermineSchemaDifference();
			if (theDelta != null)
			{
				theDelta.ReconcileSourceAndTarget();
			}

			return true;
		}

		public bool DoesSequenceGeneratorExist(IExternalDatabaseLink aexdblink, string generatorName)
		{
			ArrayList generators = this.GetSequenceGenerators(aexdblink);
			for (int i=0; i < generators.Count; i++)
			{
				// Generator names are compared case-insensitively.
				if (((string)generators[i]).ToUpper() == generatorName.ToUpper())
					return true;
			}

			return false;
		}

      /// <summary>
      /// The old manager is disposed before a new one is made so later sessions connect afresh and
      /// can use different access rights.
      /// </summary>
      public static void ReleaseOracleSessions()
      {
         // Dispose of the all the existing Oracle resources
         if (m_SessionManager != null)
         {
            m_SessionManager.Dispose();
         }
         // Refresh the Oracle manager so that the new session can use other access rights.
         m_SessionManager = new HmOracleSessionManager();
      }
      #endregion

      #region Private Methods

      private bool EnsureOpenOracleConnection(IExternalDatabaseLink aexdblink)
		{
			try
			{
				// The session is fetched from the shared manager on every call, and
				// m_HmOracleSession is replaced even when the new session turns out invalid.
				m_HmOracleSession = GetOracleSession(aexdblink.UserName, aexdblink.Password, this.ConnectionString, aexdblink.RetrieveOnlyUserTables);

            IECRelationalStorageSession session = null;

            if (m_HmOracleSession != null)
            {
               session = m_HmOracleSession.OracleSession;

               if (!session.IsValid)
               {
                  session = null;
               }
            }

            return session == null ? false : true;

			}
			catch (Exception ex)
			{
            TraceLibrary.WriteLine(HmTraceLevel.Error, this, "EnsureOpenOracleConnection", ex);

            string errorMessage;

		      if(IsMissingOracleException(ex))
		      {
                //Determine whether 64 or 32 bit
                string version = ProcessLibrary.IsRunningAs64Bit ? "64" : "32";

                errorMessage = TextManager.Current["MB.OracleClientNotInstalled", version];
		      }
            else
            {
               errorMessage = TextManager.Current["MBDatabaseErrorMessageboxText", ExtractInnerMostException(ex)];
            }
            
            // Under unit tests the error is shown as a warning and false is returned; otherwise it
            // is thrown as an ApplicationException.
            if (TestUnitPermission.IsTestUnitRunning())
            {
               Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.ShowWarning(errorMessage, TextManager.Current["MBName"]);
               return false;
            }
            else
            {
               throw new ApplicationException(errorMessage);

            }
			}

		}

    /// <summary>
    /// This checks to see if an exception was thrown because the Oracle client
    /// is missing or does not match the process bitness.
    /// </summary>
    /// <param name="ex"></param>
    /// <returns></returns>
    private static bool IsMissingOracleException(Exception ex)
    {
       //If it happens to be a generic FileNotFound exception, then check to see if this is a missing SRS exception
       if(ex is System.IO.FileNotFoundException)
       {
          //Having both x86 and x64 client components installed can produce this exception. Checking for "0x8007007E" is very
          //specific to a 0x8007007E error message, which may actually change, or the actual exception may change.
          if (ex.Message.IndexOf("0x8007007e", StringComparison.InvariantCultureIgnoreCase) >= 0) return true;

          Version v = new Version(4,0);

          // The spatial reference system assembly name is only checked when the runtime is newer
          // than 4.0.
          if (v.CompareTo(Environment.Version) < 0)
          {
              //Another error message we're checking for
              if (ex.Message.IndexOf("Bentley.Geospatial.SpatialReferenceSystems.Oracle10", StringComparison.InvariantCultureIgnoreCase) >= 0)
                  return true;
          }
       }
       //If we've failed, because we are running the wrong type of DLL, we need a similar suggestion. Return true
       else if(ex is System.IO.FileLoadException || ex is BadImageFormatException)
          return true;

       string tNSResult = string.Empty;

       // For other exceptions tnsping reports the client bitness, and a mismatch with this process
       // counts as a missing client.
       ProcessStartInfo procInfo = new ProcessStartInfo("tnsping.exe");
       procInfo.RedirectStandardOutput = true;
       procInfo.CreateNoWindow = true;
       procInfo.UseShellExecute = false;

       try
       {
          Process tNSPing = Process.Start(procInfo);
          StreamReader sr = tNSPing.StandardOutput;

          //Give it a little time because the executable doesn't exit immediately.
          tNSPing.WaitForExit(2000);
          if(tNSPing.HasExited)
          {
             tNSResult = sr.ReadToEnd();

             tNSResult = tNSResult.ToLower();

             if(tNSResult.Contains("64-bit") && ProcessLibrary.IsRunningAs64Bit == false)
             {
                return true;
             }

             if(tNSResult.Contains("32-bit") && ProcessLibrary.IsRunningAs64Bit == true)
             {
                return true;
             }
          }

       }
       catch
       {
          //This tool isn't installed. Lets consider this a non-fatal exception, but report
          //the original exception's result.
          return true;
       }

       return false;
    }

    private HmOracleSession GetOracleSession(string userName,
                                             string password,
                                             string connectionString,
                                             bool retrieveOnlyUserTables)
    {
       m_HmOracleSession = m_SessionManager.GetOracleSession(userName, password, connectionString, retrieveOnlyUserTables);

       return m_HmOracleSession;
    }

    private bool IsDataForRealOracleUser(string objectName)
    {
       // This will filter out oracle object names that we
       // don't need to see in the Oracle Storage
       if (objectName.StartsWith("FLOWS_0"))
       {
          return false;
       }
       return true;
    }

      #endregion

      #region IHmECConnectionAdapter Overrides

      public override IHmECConnectionAdapter CurrentEcConnectionAdapter
      {
         get { return m_HmOracleSession; }
      }

      protected override bool TableLinksRequireSequenceGenerator
      {
         get { return true; }
      }

      protected override bool BrowseForDatabase(IExternalDatabaseLink aexdblink, bool hasPolygonElementTypes)
      {
         // Force the first connection attempt to be as an Administrator.  If the 
         // User has already attempted to connect before, the cached password
         // will be sent instead of allowing the Admin to override the previous 
         // connection attempt with custom credentials.  We will revert back to the
         // previous credentials if the user cancels the Connection Trial
         HmOracleConnectionFormModel oracleFormModel = new HmOracleConnectionFormModel(aexdblink.UserName, aexdblink.Password, this.ConnectionString, true, aexdblink.RetrieveOnlyUserTables);

         bool okButton = HmModelBuilderUICallbackManager.UICallback.ShowOracleConnectionForm(oracleFormModel);

         if (okButton)
         {
            aexdblink.UserName = oracleFormModel.UserName;
            aexdblink.Password = oracleFormModel.Password;
            aexdblink.RetrieveOnlyUserTables = oracleFormModel.RetrieveOnlyUserTables;
            aexdblink.ServiceName = oracleFormModel.ServiceName;

            this.m_connectionString = oracleFormModel.ConnectionInfoString;
            // Needed to make sure the new username is reflected in the URL
            aexdblink.ExternalDataSource = TextManager.Current["MBConnectionSourceForOracle", aexdblink.UserName, this.ConnectionString];
         }

         return okButton;
      }

      // Node Storage for node records
      protected override void StoreNodeGeometryForRecord(IExternalTableLink tableLink, IECInstance currInstance, object key, GeometryPointDictionary map)
      {
         HmECExternalTableLink ecTableLink = tableLink as HmECExternalTableLink;

         if (ecTableLink == null)
         {
            return;
         }

         IECPropertyValue propValue = currInstance.GetPropertyValue(ecTableLink.SpatialGeometryFieldName);
         IOgcPoint point = null;

         if (propValue is IOgcPoint)
         {
            point = (IOgcPoint)propValue;
         }
         else if (propValue.Property.ExtendedData.ContainsKey("HMIModelBuilderGeometryType"))
         {
            point = propValue.NativeValue as IOgcPoint;
         }

         if (point != null)
         {
            IOgcPoint localPoint = (IOgcPoint)point;
            // Add throws if the key is already in the map.
            map.Add(key, new ModelBuilderCoordinates(localPoint.X, localPoint.Y, localPoint.Z));
         }
      }

      // Pipe Storage for pipe records
      protected override void StorePolylineGeometryForRecord(IExternalTableLink tableLink, IECInstance currInstance, object key, GeometryPolylineDictionary map)
      {
         HmECExternalTableLink ecTableLink = tableLink as HmECExternalTableLink;

         if (ecTableLink == null)
         {
            return;
         }

         IECPropertyValue propValue = currInstance.GetPropertyValue(ecTableLink.SpatialGeometryFieldName);
         ModelBuilderCoordinatesList coordinates = null;
         IOgcCurve curve = null;

         if (propValue is IOgcCurve)
         {
            curve = (IOgcCurve) propValue;
         }
         else if (propValue.Property.ExtendedData.ContainsKey("HMIModelBuilderGeometryType"))
         {
            curve = propValue.NativeValue as IOgcCurve;
         }

         if (curve != null)
         {
            IList segments = curve.Segments;

            coordinates = new ModelBuilderCoordinatesList();
            for (int i=0; i < segments.Count; i++)
            {
               if (segments[i] is ECLineStringValue)
               {
                  IList pointList = ((ECLineStringValue) segments[i]).Points;

                  for (int j=0; j < pointList.Count; j++)
                  {
                     IOgcPoint point = (IOgcPoint) pointList[j];
                     coordinates.Add(new ModelBuilderCoordinates(point));
                  }
               }
               else if (segments[i] is ECArcValue)
               {
                  ECArcValue arc = (ECArcValue) segments[i];
                  GeometryArc3D arcGeometry = new GeometryArc3D(new GeometryPoint3D(arc.Center.X, arc.Center.Y, arc.Center.Z), 
                                                                   new GeometryPoint3D(arc.StartPoint.X, arc.StartPoint.Y, arc.StartPoint.Z),
                                                                   new GeometryPoint3D(arc.EndPoint.X, arc.EndPoint.Y, arc.EndPoint.Z));
                  double stepSize = 0.5;
                  int maxSteps = 30; // Make the arc out of 30 segments max
                  // Doubling the step size until the stroke count is at most 30 caps the points
                  // per arc, for example 0.5, 1, 2, 4 until ComputeStrokeCount fits.
                  while (maxSteps < arcGeometry.ComputeStrokeCount(stepSize))
                  {
                     // Bump the step size
                     stepSize *= 2;
                  }

                  IList<GeometryPoint3D> strokePoints = ((GeometryArc3D) arcGeometry).Stroke(stepSize);
                  for (int j=0; j < strokePoints.Count; j++)
                  {
                     coordinates.Add(new ModelBuilderCoordinates(strokePoints[j]));
                  }
               }
               else if (segments[i] != null)
               {
                  TraceLibrary.WriteLine(HmTraceLevel.Error, this, "StorePolylineGeometryForRecord", "Geometry ignored: " + segments[i].GetType().Name);
               }

            }

            // A pipe needs at least two vertices, so fewer than two points are stored as null.
            if (coordinates.Count < 2)
            {
               // Don't add geometry if there isn't enough to actually build a pipe out of
               coordinates = null;
            }
         }

         // Even if there isn't geometry
         map.Add(key, coordinates);
      }

      // Polygon Storage for polygon records
      protected override void StorePolygonGeometryForRecord(IExternalTableLink tableLink, 
                                                            IECInstance currInstance, 
                                                            object key, 
                                                            IDictionary map)
      {
         HmECExternalTableLink ecTableLink = tableLink as HmECExternalTableLink;

         if (ecTableLink == null)
         {
            return;
         }

         IECPropertyValue propValue = currInstance.GetPropertyValue(ecTableLink.SpatialGeometryFieldName);
         // Both ECMultiPolygonValue.Polygons and the filtered array end up as a plain IList so the
         // code below handles both shapes the same way.
         IList polygons = null; // Have to go with the least common denominator
         if (propValue is ECMultiPolygonValue)
         {
            ECMultiPolygonValue multiPolygon = (ECMultiPolygonValue) propValue;
            polygons = multiPolygon.Polygons;
         }
         else if (propValue is ECArrayValue)
         {
            polygons = new ArrayList();
            ECArrayValue multiPolygon = (ECArrayValue) propValue;
            foreach (IECPropertyValue polygonPropValue in multiPolygon)
            {
               if (polygonPropValue is ECPolygonValue)
               {
                  polygons.Add(polygonPropValue);
               }
            }
         }
         else if (propValue.Property.ExtendedData.ContainsKey("HMIModelBuilderGeometryType"))
         {
            ECMultiPolygonValue localMultiPolygon = propValue.NativeValue as ECMultiPolygonValue;
            if (localMultiPolygon != null)
            {
               polygons = localMultiPolygon.Polygons;
            }
         }

         if (polygons != null && polygons.Count > 0)
         {
            // Get the first polygon only
            IOgcCurveRing exterior = ((ECPolygonValue)polygons[0]).Exterior;

            IList ccSegments = exterior.BaseCurve.Segments;
            ArrayList points = new ArrayList();
            for (int i = 0; i < ccSegments.Count; i++)
            {
               if (ccSegments[i] is ECLineStringValue)
               {
                  IList pointList = ((ECLineStringValue)ccSegments[i]).Points;
                  for (int j = 0; j < pointList.Count; j++)
                  {
                     points.Add(new GeometryPoint(((IOgcPoint)pointList[j]).X, ((IOgcPoint)pointList[j]).Y));
                  }
               }
            }

            // If the outer ring isn't closed, close it
            if (!exterior.IsClosed && points.Count > 1)
               points.Add(points[0]);

            // The indexer overwrites an existing entry for the same key, unlike the Add calls used
            // for nodes and pipes.
            map[key] = points;
         }
      }

      protected override bool TryGetActualGeometryFromECChangeable(IECClass tableClass, IECProperty prop, out string ecGeometryType)
		{
         ecGeometryType = string.Empty;

         // Try accessing the first record to identify the element type

			IECQueryDefinition query = new ECQueryDefinition();

			query.Tables.Add(tableClass.DisplayLabel + " t");

			query.Columns.Add(new ECColumnDefinition("t", prop.Name + ".sdo_gtype", ECRelationalDataTypes.RELDATATYPE_Integer));

			query.RowSelectionData = new ECRowSelectionData();

			// Only one row is needed to sample the geometry type; an empty table gives a null row
			// and the method returns false.
			query.RowSelectionData.WhereClause = "rownum < 2";

         IECDataRow row = m_HmOracleSession.OracleSession.ExecuteScalarQuery(query);

			if (row != null)
			{
				// http://www.oraclespatial.org/readme_10g/docs/gtype.htm
				int intGtype = (int)row.GetDouble(0);

				// The last three digits of an SDO_GTYPE hold the LRS dimension and the geometry
				// type, so 3002 becomes 2 and 3302 becomes 302 then 2, leaving only the type code.
				intGtype %= 1000;
				if (intGtype >= 100)
					intGtype %= 100;

				// Only accept point, 2D line, polygon(with rings), or multipolygon(with rings)
				if (intGtype == 1 || intGtype == 2 || intGtype == 3 || intGtype == 7)
				{
					switch (intGtype)
					{
						case 1: ecGeometryType = "ECPoint"; break;
						case 2: ecGeometryType = "ECCurve"; break;
						case 3:
						case 7: ecGeometryType = "ECMultiPolygon"; break;
						default: throw new System.IndexOutOfRangeException();
					}

               // This tag is what the Store*GeometryForRecord methods look for when the property
               // value is not already a typed geometry, so they then read NativeValue instead.
               prop.ExtendedDataValueSetter.Add("HMIModelBuilderGeometryType", ecGeometryType);
					return true;
				}
			}
         
         return false;
		}

      protected override bool InsertEcInstanceAsRow(IECInstance rowToInsert)
      {
         // Returns false without touching the database when the storage is not relational or the
         // row is null.
         IECObjectToRelationalStorage rowCreator = CurrentEcConnectionAdapter.ECStorage as IECObjectToRelationalStorage;

         if (rowCreator != null && rowToInsert != null)
         {
            rowCreator.InsertObject(rowToInsert);
            return true;
         }

         return false;
      }

      protected override bool UpdateEcInstanceAsRow(IECInstance rowToUpdate)
      {
         IECObjectToRelationalStorage rowCreator = CurrentEcConnectionAdapter.ECStorage as IECObjectToRelationalStorage;

         if (rowCreator != null && rowToUpdate != null)
         {
            rowCreator.UpdateObject(rowToUpdate);
            return true;
         }

         return false;
      }

      protected override bool DeleteEcInstanceAsRow(IECInstance rowToDelete, IECClass tableClass)
      {
         IECObjectToRelationalStorage rowDeleter = CurrentEcConnectionAdapter.ECStorage as IECObjectToRelationalStorage;

         if (rowDeleter != null && rowToDelete != null)
         {
            // Deletion goes by instance id within the given class rather than by the instance
            // itself.
            rowDeleter.DeleteObject(new ECInstanceReference(rowToDelete.InstanceId, tableClass));
            return true;
         }

         return false;
      }

      /// <summary>
      /// A blank name leaves both the schema and the event handlers untouched.
      /// </summary>
      protected override void SetSequenceGenerator(IECClass tableClass, string sequenceGeneratorName)
      {
         if (StringLibrary.IsBlank(sequenceGeneratorName))
            return;
         // Update the sequence generator for the table since we will be inserting new
         // instances
         foreach(IECProperty iecProp in tableClass)
         {
            // You can choose any of these ECNamedValueContainer methods to obtain the 
            // value of the CustomAttribute.  Notice that the 
            // methods are on the IECInstance, not on the 
            // ECValue.

            IECInstance customAttr = iecProp.GetCustomAttributes("GISObjectId");
            if (customAttr != null)
            {

               customAttr.SetAsString("Generator", sequenceGeneratorName);
               break;
            }
         }

         // Register an InsertingObject event handler so that we can access the new 
         // rows
         var evHandler = new ECOracleRelationalStorageEventHandler();

         // Each call adds another pair of handlers to the storage, so repeated calls on the same
         // storage subscribe them again; a storage that is not IECObjectToRelationalStorage makes
         // this line throw.
         IECObjectToRelationalStorage generator = this.CurrentEcConnectionAdapter.ECStorage as IECObjectToRelationalStorage;

         generator.InsertingObject += evHandler.InsertingObjectGenerateNumericIdEventHandler;

         // update row with proper ID after insert
         generator.UpdatingObject += evHandler.UpdatingObjectGenerateIdEventHandler;
      }

      #endregion
   }

}
