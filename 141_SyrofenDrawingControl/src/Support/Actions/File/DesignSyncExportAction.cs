/*
 * Writes a DesignSync repository DGN file from the current project, either by creating a new file
 * or by updating an existing one. ExecuteImpl asks for the target file. For a new repository the
 * save dialog invokes CreateOrUpdateRepository as its callback; for an update it opens the file,
 * makes it writable and calls CreateOrUpdateRepository directly. CreateOrUpdateRepository first
 * publishes the project to an intermediate iModel DGN in the user temporary directory. It then
 * writes a temporary file of per-element geometry hashes and hands both files to DesignSyncDriver.
 * Both temporary files are deleted in finally blocks. Derived classes supply ConsensusSchema,
 * which picks the flex tables that are published. The outcome is reported both as a return value
 * and through an optional SaveData delegate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;

using Syrofen.Drawing.Domain;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange.DesignSync;
using Syrofen.Domain.DataExchange.DesignSync.Application;
using Syrofen.Domain.DataExchange.DesignSync.Support;
using Syrofen.Domain.DataExchange.IModel.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.Drawing.Control.Support.Actions.File
{
   /// <summary>
   /// Abstract class that encapsulates logic for creating a DesignSync compliant repository (DGN) file
   /// </summary>
   public abstract class DesignSyncExportAction: ActionBase<bool, IQueryApplicationState>
   {
      #region Constructor/Destructor

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="queryApplicationState">Implements IQueryApplicationState Interface</param>
      /// <param name="createNewRepository">true - create new repository, false - update repository</param>
      public DesignSyncExportAction(IQueryApplicationState queryApplicationState, bool createNewRepository)
         : base("DesignSyncExportAction", queryApplicationState)
      {
         // The flag also reaches DesignSyncDriver, inverted, as its update switch.
         CreateNewRepository = createNewRepository;
      }

      #endregion


      #region Properties and Methods

      /// <summary>
      /// Boolean indicating whether the action should create a new repository and add all elements or update an
      /// existing one
      /// </summary>
      public bool CreateNewRepository
      {
         get;
         private set;
      }

      /// <summary>
      /// ConsensusSchema this Action transforms into - set in derived class
      /// </summary>
      protected abstract ConsensusSchemas ConsensusSchema
      {
         // Used by CreateOrUpdateRepository to build the FlexTableManager passed to the iModel
         // publish.
         get;
      }

      /// <summary>
      /// Executes action with the specified query application state.
      /// </summary>
      /// <param name="queryApplicationState">Application state implementing IQueryApplicationState.</param>
      /// <returns></returns>
      protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
      {
         IDomainApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();
         IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();

         // Set only in the update branch, and only when the user confirms the open dialog.
         IFileProxy pwFile = null;
         bool retValue;

         if( CreateNewRepository )
         {
            #region Create repository - DCS
            using(SaveFileWrapper saveFileWrapper = new SaveFileWrapper())
            {
               saveFileWrapper.AddExtension = true;
               saveFileWrapper.CheckFileExists = false;
               saveFileWrapper.CheckPathExists = true;
               saveFileWrapper.DefaultExt = "dgn";
               saveFileWrapper.Filter = TextManager.Current["repositoryFilterText"] + "|*.dgn";
               saveFileWrapper.OverwritePrompt = true;
               saveFileWrapper.SupportMultiDottedExtensions = true;
               saveFileWrapper.Title = TextManager.Current["createRepositoryTitle"];

               // ShowPrompt's own return value is not used. The result arrives through the
               // SaveData delegate, which CreateOrUpdateRepository calls with true or false.
               // tempRetVal stays false if the callback never runs, so reading it on the next line
               // relies on the callback having finished before ShowPrompt returns.
               bool tempRetVal = false;

               saveFileWrapper.ShowPrompt(null, CreateOrUpdateRepository,
                                          new SaveData(queryApplicationState, (result) => { tempRetVal = result; }));
               retValue = tempRetVal;

            }
            #endregion
         }
         else // Update
         {
            #region Update repository - DCM
            using(OpenFileWrapper openFileWrapper = new OpenFileWrapper())
            {
               openFileWrapper.AddExtension = true;
               openFileWrapper.CheckFileExists = false;
               openFileWrapper.CheckPathExists = true;
               openFileWrapper.DefaultExt = "dgn";
               openFileWrapper.Filter = TextManager.Current["repositoryFilterText"] + "|*.dgn";
               openFileWrapper.Multiselect = false;
               openFileWrapper.ShowReadOnly = false;
               openFileWrapper.SupportMultiDottedExtensions = true;
               openFileWrapper.Title = TextManager.Current["updateRepositoryTitle"];

               // Only an OK result takes the chosen file. Any other result leaves pwFile null and
               // the action returns false.
               if(openFileWrapper.ShowPrompt(null, true) == System.Windows.Forms.DialogResult.OK)
               {
                  // The proxy is refreshed and made writable before the driver updates the file in
                  // place.
                  openFileWrapper.FileProxy.ShouldHandleAndShowErrors = true;
                  openFileWrapper.FileProxy.EnsureFileIsUpToDate();
                  openFileWrapper.FileProxy.MakeWritable();
                  pwFile = openFileWrapper.FileProxy;
               }
            }

            // A cancelled dialog, or a proxy without a local file name, returns false without
            // publishing anything.
            if(pwFile == null || string.IsNullOrEmpty(pwFile.LocalFileName))
               retValue = false;
            else
            {
               try
               {
                  string pwFileName = pwFile.LocalFileName;
                  // A null delegate is passed, so in this branch the result comes only from the
                  // return value. Changes to pwFileName made through the ref parameter are not
                  // used afterwards.
                  retValue = CreateOrUpdateRepository(ref pwFileName, new SaveData(queryApplicationState, null), null);
               }
               finally
               {
                  // The proxy is disposed whether the update succeeds or throws.
                  pwFile.Dispose();
               }
            }
            #endregion
         }

         return retValue;
      }

      /// <summary>
      /// Callback used to create the DGN
      /// </summary>
      /// <param name="filename">ref to the DGN being written out</param>
      /// <param name="param">caller's usage - saveData object</param>
      /// <param name="saveOptions">save options</param>
      /// <returns>true if it worked</returns>
      protected bool CreateOrUpdateRepository(ref string filename, object param, SaveOptions saveOptions)
      {
         // This cast is outside the try, so a param that is not a SaveData throws to the caller
         // instead of returning false.
         SaveData saveData = (SaveData)param;

         try
         {
            IDomainApplicationModel applicationModel = saveData.QueryApplicationState.QueryApplicationModel<IDomainApplicationModel>();
            IDomainProject project = saveData.QueryApplicationState.QueryCurrentProject<IDomainProject>();

            // A fixed file name in the user temporary directory. Any leftover from an earlier run
            // is deleted so the publish writes a fresh file.
            string intermediateModelPath = Path.Combine(applicationModel.Description.LocalUserTemporaryDirectory, "pwxdcs.i.dgn");

            if(System.IO.File.Exists(intermediateModelPath))
            {
               System.IO.File.Delete(intermediateModelPath);
            }

            // The progress form is handed to the publish action through the silent run data and
            // closed once the publish ends.
            ProgressIndicatorForm progressForm = new ProgressIndicatorForm(false, applicationModel.UserInterface.OwnerWindow);

            PublishIModelAction publishIModelAction = applicationModel.GetActionFactory<GraphicalActionFactory>().GetPublishIModelAction(null);
            FlexTableManager flexTableManager = ConsensusSchemaHelper.CreateFlexTableManager(ConsensusSchema, project.DomainDataSet);
            // The intermediate path given here becomes silentRunData.IModelPath, which the driver
            // reads back below.
            PublishIModelAction.SilentRunData silentRunData = new PublishIModelAction.SilentRunData(intermediateModelPath, progressForm, false, true, flexTableManager, true, true);
            publishIModelAction.SetSilentRunData(silentRunData);

            try
            {
               try
               {
                  // An ApplicationException shows a warning and is rethrown, and the outer catch
                  // turns it into false. Other exceptions skip the warning but end the same way.
                  publishIModelAction.Execute();
               }
               catch (ApplicationException ex)
               {
                  MessageBoxLibrary.ShowWarning(applicationModel.UserInterface.OwnerWindow as System.Windows.Forms.IWin32Window, ex.Message, applicationModel.Description.LabelShort);
                  throw;
               }

               finally
               {
                  progressForm.Close();
               }

               // Create temporary file to hold geometry hash data, will not be published
               string jsonGeometryHashesDgnFile = CreateGeometryHashes(saveData.QueryApplicationState);
               try
               {
                  // Do the transformation, creating a DesignSync Repository (DCS) with appropriate schemas and proper iModel/Common/Geometry/XDATA sections
                  DesignSyncDriver designSyncDriver = new DesignSyncDriver();
                  // The driver takes the intermediate iModel, the target file, the SI unit result
                  // and the hash file path. An update is requested when CreateNewRepository is
                  // false.
                  designSyncDriver.CreateOrUpdateConsensusRepository(applicationModel, project, silentRunData.IModelPath, filename, IsSIUnits(project), (!CreateNewRepository), jsonGeometryHashesDgnFile);
               }
               finally
               {
                  // The hash file is removed whether or not the driver succeeds.
                  DisposeGeometryHashes(saveData.QueryApplicationState);
               }
            }
            finally
            {
               // The intermediate iModel is removed even when the publish or the driver threw.
               if(System.IO.File.Exists(intermediateModelPath))
               {
                  System.IO.File.Delete(intermediateModelPath);
               }
            }
         }
         catch (Exception)
         {
            // Every exception ends here: the delegate, if any, is told false and the method
            // returns false without rethrowing.
            if(saveData.ResultDelegate != null)
            {
               saveData.ResultDelegate(false);
            }
            return false;
         }

         // Success is reported through the delegate as well as the return value, so the create
         // branch of ExecuteImpl sees true.
         if(saveData.ResultDelegate != null)
         {
            saveData.ResultDelegate(true);
         }
         return true;
      }

      /// <summary>
      /// Returns true only when the "coordinate" formatter displays Millimeters, Centimeters,
      /// Meters, Kilometers or Metersx100. A missing presentation manager, a missing formatter or
      /// any other unit gives false.
      /// </summary>
      protected bool IsSIUnits(IDomainProject project)
      {
         // Get the current coordinate display unit
         if (project.NumericPresentationManager == null)
            return false;

         NumericFormatter projectLengthFormatter = project.NumericPresentationManager["coordinate"];
         if (projectLengthFormatter == null)
            return false;

         switch((LengthUnit)projectLengthFormatter.DisplayUnit.EnumValue)
         {
            case LengthUnit.Millimeters:
            case LengthUnit.Centimeters:
            case LengthUnit.Meters:
            case LengthUnit.Kilometers:
            case LengthUnit.Metersx100:
               return true;
            default:
               return false;
         }
      }

      /// <summary>
      /// Create geometry hashes for geometry in the project. Exports a binary file containing <int, string> pairs
      /// of global HM Element ID to hashed string for each geometry point, polyline, and polygon.
      /// </summary>
      /// <param name="queryApplicationState"></param>
      /// <returns>Full path to hash file</returns>
      protected string CreateGeometryHashes(IQueryApplicationState queryApplicationState)
      {
         // Hashes node, link and polygon geometry into one dictionary keyed by element ID, then
         // writes it to a temporary file and returns that file's path.
         IDomainApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();
         IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();

         // Despite the variable name, the file holds a BinaryFormatter serialization of the
         // dictionary. An existing copy is deleted first.
         string jsonGeometryHashesDgnFile = Path.Combine(applicationModel.Description.LocalUserTemporaryDirectory, "pwxdcs_geometryhashes.i.dgn");

         if(System.IO.File.Exists(jsonGeometryHashesDgnFile))
         {
            System.IO.File.Delete(jsonGeometryHashesDgnFile);
         }

         // Entries are set with the indexer, so a key met twice keeps the last hash instead of
         // throwing.
         Dictionary<int, string> geometryHashes = new Dictionary<int, string>();
         
         // One MD5 instance is reused for every ComputeHash call and disposed after all three
         // element groups are hashed.
         using(MD5 md5 = MD5.Create())
         {
            HmIDCollection nodeIDs = QuerySupportLibrary.GetNodeElementTypeIDs(project);
            for(int index = 0; index < nodeIDs.Count; index++)
            {
               // The "HMIGeometry" field of each node element type is read as a point field.
               IGeometryPointField geometryPointField = (IGeometryPointField)project.DomainDataSet.FieldManager.DomainElementField("HMIGeometry", 1, nodeIDs[index]);

               IHmIDToObjectDictionary pointDict = (IHmIDToObjectDictionary)geometryPointField.GetValues();
               IHmIDToObjectDictionaryEnumerator pointEnumerator = pointDict.GetEnumerator();

               while(pointEnumerator.MoveNext())
               {
                  GeometryPoint geometryPoint = (GeometryPoint)pointEnumerator.Value;
                  // Each point is hashed from its raw marshalled bytes, so any change to a
                  // coordinate changes the hash.
                  byte[] bytes = GetBytes(geometryPoint);

                  geometryHashes[pointEnumerator.Int32Key] = CreateHashString(bytes, md5);
               }
            }

            HmIDCollection linkIDs = QuerySupportLibrary.GetLinkElementTypeIDs(project);
            for(int index = 0; index < linkIDs.Count; index++)
            {
               IGeometryPolylineField geometryPolylineField = (IGeometryPolylineField)project.DomainDataSet.FieldManager.DomainElementField("HMIGeometry", 1, linkIDs[index]);

               IHmIDToObjectDictionary polylineDict = (IHmIDToObjectDictionary)geometryPolylineField.GetValues();
               IHmIDToObjectDictionaryEnumerator polylineEnumerator = polylineDict.GetEnumerator();

               while (polylineEnumerator.MoveNext())
               {
                  GeometryPoint[] geometryPolyline = (GeometryPoint[])polylineEnumerator.Value;

                  // Null polylines, or polylines with fewer than two vertices, get no hash entry.
                  if (geometryPolyline == null || geometryPolyline.Length < 2)
                     continue;

                  // All vertex bytes are concatenated in order before one hash is taken, so
                  // reordering the vertices also changes the hash.
                  List<byte> bytes = new List<byte>();
                  for (int polyIndex = 0; polyIndex < geometryPolyline.Length; polyIndex++)
                  {
                     byte[] newBytes = GetBytes(geometryPolyline[polyIndex]);
                     bytes.AddRange(newBytes);
                  }

                  geometryHashes[polylineEnumerator.Int32Key] = CreateHashString(bytes.ToArray(), md5);
               }
            }

            HmIDCollection polygonIDs = QuerySupportLibrary.GetPolygonElementTypeIDs(project);
            for (int index = 0; index < polygonIDs.Count; index++)
            {
               IGeometryPolygonField geometryPolygonField = (IGeometryPolygonField)project.DomainDataSet.FieldManager.DomainElementField("HMIGeometry", 1, polygonIDs[index]);

               IHmIDToObjectDictionary polygonDict = (IHmIDToObjectDictionary)geometryPolygonField.GetValues();
               IHmIDToObjectDictionaryEnumerator polygonEnumerator = polygonDict.GetEnumerator();

               while (polygonEnumerator.MoveNext())
               {
                  GeometryPoint[][] geometryPolygon = (GeometryPoint[][])polygonEnumerator.Value;

                  // Null polygons, or polygons with no rings, are skipped. Otherwise every ring's
                  // points are concatenated ring by ring into a single hash input.
                  if (geometryPolygon == null || geometryPolygon.Length < 1)
                     continue;

                  List<byte> bytes = new List<byte>();
                  for (int outerIndex = 0; outerIndex < geometryPolygon.Length; outerIndex++)
                  {
                     for (int innerIndex = 0; innerIndex < geometryPolygon[outerIndex].Length; innerIndex++)
                     {
                        byte[] newBytes = GetBytes(geometryPolygon[outerIndex][innerIndex]);
                        bytes.AddRange(newBytes);
                     }
                  }

                  geometryHashes[polygonEnumerator.Int32Key] = CreateHashString(bytes.ToArray(), md5);
               }
            }
         }

         // FileMode.Create creates the file, or truncates it if it exists.
         using(Stream geometryHashesOutputStream = System.IO.File.Open(jsonGeometryHashesDgnFile, FileMode.Create))
         {
            BinaryFormatter geometryHashesSerializer = new BinaryFormatter();
            geometryHashesSerializer.Serialize(geometryHashesOutputStream, geometryHashes);
         }

         // DisposeGeometryHashes later deletes this file by rebuilding the same path, not by
         // receiving this return value.
         return jsonGeometryHashesDgnFile;
      }

      /// <summary>
      /// Cleanup geometry hashes file
      /// </summary>
      /// <param name="queryApplicationState"></param>
      protected void DisposeGeometryHashes(IQueryApplicationState queryApplicationState)
      {
         IDomainApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();
         // This path must match the one built in CreateGeometryHashes, or the hash file is left
         // behind.
         string jsonGeometryHashesDgnFile = Path.Combine(applicationModel.Description.LocalUserTemporaryDirectory, "pwxdcs_geometryhashes.i.dgn");

         if(System.IO.File.Exists(jsonGeometryHashesDgnFile))
         {
            System.IO.File.Delete(jsonGeometryHashesDgnFile);
         }
      }

      /// <summary>
      /// Converts the digest to lowercase hex, two characters per byte. Byte 0x0A becomes "0a", and
      /// a 16-byte MD5 digest gives a 32-character string.
      /// </summary>
      private string CreateHashString(byte[] bytes, HashAlgorithm hashAlgorithm)
      {
         byte[] hashValue = hashAlgorithm.ComputeHash(bytes);
         StringBuilder sBuilder = new StringBuilder();

         for(int index = 0; index < hashValue.Length; index++)
         {
            sBuilder.Append(hashValue[index].ToString("x2"));
         }

         return sBuilder.ToString();
      }

      /// <summary>
      /// Copies the point through unmanaged memory to get its bytes, so the result follows
      /// GeometryPoint's marshalled layout and size.
      /// </summary>
      private byte[] GetBytes(GeometryPoint point)
      {
         int size = Marshal.SizeOf(point);
         byte[] bytes = new byte[size];

         IntPtr ptr = Marshal.AllocHGlobal(size);
         // The struct is written to freshly allocated unmanaged memory, then copied back into the
         // managed array before the memory is freed.
         Marshal.StructureToPtr(point, ptr, true);
         Marshal.Copy(ptr, bytes, 0, size);
         Marshal.FreeHGlobal(ptr);

         return bytes;
      }
      #endregion


      #region Helper Class

      /// <summary>
      /// Carries the application state and an optional result delegate through the untyped param
      /// argument of the save callback.
      /// </summary>
      protected class SaveData
      {
         public SaveData(IQueryApplicationState queryApplicationState, Action<bool> resultDelegate)
         {
            QueryApplicationState = queryApplicationState;
            ResultDelegate = resultDelegate;
         }

         public IQueryApplicationState QueryApplicationState
         {
            get;
            private set;
         }

         public Action<bool> ResultDelegate
         {
            get;
            private set;
         }
      }
      #endregion
   }
}
