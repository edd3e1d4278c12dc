/*
 * Holds the active license and two tracking GUIDs fixed at construction and hands them out through
 * the ILicenseProvider getters. Alongside them it keeps a string map of feature data that callers
 * fill through AddFeatureUserData.
 */
using System;
using System.Collections.Generic;
using Syrofen.LicensingFacade;
using Syrofen.Support.Library;

namespace Syrofen.Framework.Support
{
   public class PressureEngineLicenseProvider : ILicenseProvider
   {
      /// <summary>
      /// Passed as the size hint when the feature map is created.
      /// </summary>
      private const int c_maximumExpectedLicenseDataCount = 3;

      #region Constructors
      public PressureEngineLicenseProvider(License activeLicense, Guid computeTrackingId, Guid computeSCADATrackingId)
      {
         this.ActiveLicense = activeLicense;
         this.ComputeTrackingId = computeTrackingId;
         this.ComputeSCADATrackingId = computeSCADATrackingId; 
         this.FeatureDataMap = DictionaryLibrary.NewDictionary<string, string>(c_maximumExpectedLicenseDataCount); 
      }
      #endregion Constructors

      #region ILicenseProvider Members
      public License GetActiveLicense()
      {
         return this.ActiveLicense;
      }
      public Guid GetComputeTrackingID()
      {
         return this.ComputeTrackingId; 
      }
      public Guid GetComputeSCADATrackingID()
      {
         return this.ComputeSCADATrackingId; 
      }
      #endregion

      #region Public Methods
      /// <summary>
      /// A key that is already present is skipped, so the first value stored for a key is kept and
      /// later ones are ignored without error.
      /// </summary>
      public void AddFeatureUserData(string userKey, string userValue)
      {
         // Cannot have collisions because these dictionaries must be constructed before running any models and HmiPressFramework can only run one model at
         // at one time. 
         if (!this.FeatureDataMap.ContainsKey(userKey)) 
         {
            this.FeatureDataMap.Add(userKey, userValue);
         }
      }
      #endregion

      #region Public Properties
      /// <summary>
      /// Only the reference is fixed after construction; entries can still be added through
      /// AddFeatureUserData or directly on the returned dictionary.
      /// </summary>
      public IDictionary<string, string> FeatureDataMap { get; private set; }
      #endregion

      #region Private Properties
      private License ActiveLicense { get; set; }
      private Guid ComputeTrackingId { get; set; }
      private Guid ComputeSCADATrackingId { get; set; }
      #endregion
   }
}
