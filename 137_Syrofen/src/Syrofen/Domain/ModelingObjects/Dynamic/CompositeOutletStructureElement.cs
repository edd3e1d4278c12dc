using System.Collections.Generic;

using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Domain.LibraryObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
   //================================================================================================================

   /// <summary>
   /// Expose the public properties of the composite outlet structure element.
   /// </summary>
   /// <seealso cref="SupportElementBase"/>
   /// <permission cref="System.Security.PermissionSet">Public</permission>
   public class CompositeOutletStructureElement : SupportElementBase
   {
      #region Constructors

      /// <summary>
      /// Initializes a new instance of the CompositeOutletStructureElement class 
      /// given the support element manager and support element data broker.
      /// </summary>
      /// <param name="id">The element's unique identifier.</param>
      /// <param name="manager">The support element manager.</param>
      /// <param name="supportElementDataBroker">The support element data broker.</param>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public CompositeOutletStructureElement(int id, ISupportElementManager manager,
         ISupportElementManagerDataBroker supportElementDataBroker)
         : base(id, manager, supportElementDataBroker)
      {
      }

      #endregion

      #region Properties

      #region "Head Step"

      /// <summary>
      /// Gets or sets the headwater step used for computing water level boundary conditions.
      /// </summary>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public double CompositeOutletStructure_HeadwaterStep
      {
         // All properties here read and write through the manager's field for this element's Id,
         // so the value is stored per element, not per instance.
         get { return (double)CompositeOutletStructureElementManager.CompositeOutletStructure_HeadwaterStepField.GetValue(Id); }
         set { CompositeOutletStructureElementManager.CompositeOutletStructure_HeadwaterStepField.SetValue(Id, value); }
      }

      #endregion

      #region "Max Headwater Elevation"

      /// <summary>Gets or sets the maximum headwater elevation.</summary>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public double CompositeOutletStructure_MaxHeadwaterElevation
      {
         // Nothing here enforces that the maximum headwater elevation is above the minimum; the
         // two are stored independently.
         get { return (double)CompositeOutletStructureElementManager.CompositeOutletStructure_MaxHeadwaterElevationField.GetValue(Id); }
         set { CompositeOutletStructureElementManager.CompositeOutletStructure_MaxHeadwaterElevationField.SetValue(Id, value); }
      }

      #endregion

      #region "Maximum Headwater Tolerance"

      /// <summary>
      /// Gets or sets the Maximum Headwater tolerance used in determining the outlet flow rate.
      /// </summary>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public double CompositeOutletStructure_MaxHwTol
      {
         // Unboxing requires a stored double, so a null or differently typed value throws
         // InvalidCastException or NullReferenceException.
         get { return (double)CompositeOutletStructureElementManager.CompositeOutletStructure_MaxHwTolField.GetValue(Id); }
         set { CompositeOutletStructureElementManager.CompositeOutletStructure_MaxHwTolField.SetValue(Id, value); }
      }

      #endregion

      #region "Maximum Iterations"

      /// <summary>
      /// Gets or sets the maximum number of allowable iterations for computing the flow rate.
      /// </summary>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public int CompositeOutletStructure_MaxIterations
      {
         // Stored as an int; unboxing fails if the data layer holds the count as another numeric
         // type such as a long or double.
         get { return (int)CompositeOutletStructureElementManager.CompositeOutletStructure_MaxIterationsField.GetValue(Id); }
         set { CompositeOutletStructureElementManager.CompositeOutletStructure_MaxIterationsField.SetValue(Id, value); }
      }

      #endregion

      #region "Max Q Tol"

      /// <summary>
      /// Gets or sets the maximum allowable tolerance for computing the flow rate.
      /// </summary>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public double CompositeOutletStructure_MaxQTol
      {
         // Minimum and maximum flow tolerances are independent stored values and are not
         // cross-checked here.
         get { return (double)CompositeOutletStructureElementManager.CompositeOutletStructure_MaxQTolField.GetValue(Id); }
         set { CompositeOutletStructureElementManager.CompositeOutletStructure_MaxQTolField.SetValue(Id, value); }
      }

      #endregion

      #region "Maximum Tailwater Elevation"

      /// <summary>
      /// Gets or sets the Maximum Tailwater Elevation used in determining the outlet flow rate.
      /// </summary>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public double CompositeOutletStructure_MaxTailwaterElevation
      {
         // As with headwater, the minimum and maximum tailwater elevations are stored separately
         // with no ordering check.
         get { return (double)CompositeOutletStructureElementManager.CompositeOutletStructure_MaxTailwaterElevationField.GetValue(Id); }
         set { CompositeOutletStructureElementManager.CompositeOutletStructure_MaxTailwaterElevationField.SetValue(Id, value); }
      }

      #endregion

      #region "Maximum Tailwater Tolerance"

      /// <summary>
      /// Gets or sets the Maximum Tailwater tolerance used in determining the outlet flow rate.
      /// </summary>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public double CompositeOutletStructure_MaxTwTol
      {
         get { return (double)CompositeOutletStructureElementManager.CompositeOutletStructure_MaxTwTolField.GetValue(Id); }
         set { CompositeOutletStructureElementManager.CompositeOutletStructure_MaxTwTolField.SetValue(Id, value); }
      }

      #endregion

      #region "Minimum Headwater Elevation"

      /// <summary>Gets or sets the minimum headwater elevation.</summary>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public double CompositeOutletStructure_MinHeadwaterElevation
      {
         // This value pairs with the maximum headwater elevation; the override flag below is
         // stored separately and is not consulted by this getter.
         get { return (double)CompositeOutletStructureElementManager.CompositeOutletStructure_MinHeadwaterElevationField.GetValue(Id); }
         set { CompositeOutletStructureElementManager.CompositeOutletStructure_MinHeadwaterElevationField.SetValue(Id, value); }
      }

      #endregion

      #region "Minimum Headwater Tolerance"

      /// <summary>
      /// Gets or sets the Minimum Headwater tolerance used in determining the outlet flow rate.
      /// </summary>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public double CompositeOutletStructure_MinHwTol
      {
         get { return (double)CompositeOutletStructureElementManager.CompositeOutletStructure_MinHwTolField.GetValue(Id); }
         set { CompositeOutletStructureElementManager.CompositeOutletStructure_MinHwTolField.SetValue(Id, value); }
      }

      #endregion

      #region "Minimum Flow Tolerance"

      /// <summary>
      /// Gets or sets the minimum allowable tolerance for computing the flow rate.
      /// </summary>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public double CompositeOutletStructure_MinQTol
      {
         get { return (double)CompositeOutletStructureElementManager.CompositeOutletStructure_MinQTolField.GetValue(Id); }
         set { CompositeOutletStructureElementManager.CompositeOutletStructure_MinQTolField.SetValue(Id, value); }
      }

      #endregion

      #region "Minimum Tailwater Elevation"

      /// <summary>
      /// Gets or sets the Minimum Tailwater elevation used in determining the outlet flow rate.
      /// </summary>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public double CompositeOutletStructure_MinTailwaterElevation
      {
         get { return (double)CompositeOutletStructureElementManager.CompositeOutletStructure_MinTailwaterElevationField.GetValue(Id); }
         set { CompositeOutletStructureElementManager.CompositeOutletStructure_MinTailwaterElevationField.SetValue(Id, value); }
      }

      #endregion

      #region "Minimum Tailwater Tolerance"

      /// <summary>
      /// Gets or sets the Minimum Tailwater tolerance used in determining the outlet flow rate.
      /// </summary>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public double CompositeOutletStructure_MinTwTol
      {
         get { return (double)CompositeOutletStructureElementManager.CompositeOutletStructure_MinTwTolField.GetValue(Id); }
         set { CompositeOutletStructureElementManager.CompositeOutletStructure_MinTwTolField.SetValue(Id, value); }
      }

      #endregion

      #region "Override the Headwater"

      /// <summary>
      /// Gets or sets a value indicating whether to override the Outlet Structures headwater range.
      /// </summary>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public bool CompositeOutletStructure_OverrideHwRange
      {
         // This flag is stored separately; setting it does not change any of the elevation or step
         // values here.
         get { return (bool)CompositeOutletStructureElementManager.CompositeOutletStructure_OverrideHwRangeField.GetValue(Id); }
         set { CompositeOutletStructureElementManager.CompositeOutletStructure_OverrideHwRangeField.SetValue(Id, value); }
      }

      #endregion

      #region "Override the Tailwater"

      /// <summary>
      /// Gets or sets a value indicating whether to override the Outlet Structures tailwater range.
      /// </summary>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public bool CompositeOutletStructure_OverrideTwRange
      {
         // Like the headwater flag, setting this does not alter the stored tailwater range values.
         get { return (bool)CompositeOutletStructureElementManager.CompositeOutletStructure_OverrideTwRangeField.GetValue(Id); }
         set { CompositeOutletStructureElementManager.CompositeOutletStructure_OverrideTwRangeField.SetValue(Id, value); }
      }

      #endregion

      #region "Tailwater Step"

      /// <summary>
      /// Gets or sets the tailwater step used for computing water level boundary conditions.
      /// </summary>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public double CompositeOutletStructure_TailwaterStep
      {
         // No check here that the step is positive or fits within the tailwater range.
         get { return (double)CompositeOutletStructureElementManager.CompositeOutletStructure_TailwaterStepField.GetValue(Id); }
         set { CompositeOutletStructureElementManager.CompositeOutletStructure_TailwaterStepField.SetValue(Id, value); }
      }

      #endregion

      #region Outlet Structure List

      /// <summary>
      /// Gets or sets the Outlet Structure list.
      /// </summary>
      public ICollectionFieldListManager OutletStructureList
      {
         // The setter replaces the stored list manager object as a whole for this element.
         get { return (ICollectionFieldListManager)CompositeOutletStructureElementManager.OutletStructureListField.GetValue(Id); }
         set { CompositeOutletStructureElementManager.OutletStructureListField.SetValue(Id, value); }
      }

      #endregion

      #region Outlet Structure List Count

      /// <summary>
      /// Gets the list count.
      /// </summary>
      public int OutletStructureListCount
      {
         // Read-only and served by its own field, separate from the list; the cast to int fails if
         // the stored count is not a boxed int.
         get { return (int)CompositeOutletStructureElementManager.OutletStructureListCountField.GetValue(Id); }
      }

      #endregion

      #endregion

      #region Private Properties

      /// <summary>
      /// Gets the composite outlet structure element manager - 
      /// returns the generic Manager to avoid casting concerns.
      /// </summary>
      /// <exception cref="System.InvalidCastException">Failed cast of the IModelingElementManager to the tyep-specific Manager class.</exception>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      private CompositeOutletStructureElementManager CompositeOutletStructureElementManager
      {
         // Casting on every access means a manager of the wrong type fails with
         // InvalidCastException on the first property use.
         get { return (CompositeOutletStructureElementManager)Manager; }
      }

      #endregion
   }

   //================================================================================================================
}
