using Syrofen.Domain.DataObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
   //================================================================================================================


   /// <summary>
   /// Expose the public properties of the catalog gutter element.
   /// </summary>
   /// <permission cref="System.Security.PermissionSet">Public</permission>
   public class CatalogGutterElement : SupportElementBase
   {
      #region Constructors

      /// <summary>
      /// Initializes a new instance of the CatalogGutterElement class 
      /// given the support element manager and support element data broker.
      /// </summary>
      /// <param name="id">The element's unique identifier.</param>
      /// <param name="manager">The support element manager.</param>
      /// <param name="supportElementDataBroker">The support element data broker.</param>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public CatalogGutterElement(int id, ISupportElementManager manager,
         ISupportElementManagerDataBroker supportElementDataBroker)
         : base(id, manager, supportElementDataBroker)
      {
      }

      #endregion

      #region Properties

      #region Shape Type

      /// <summary>
      /// Gets or sets the shape type used in gutter data modeling.
      /// </summary>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public GutterPhysical_GutterShapeTypeEnum GutterShapeType
      {
         // The getter casts the stored object to the enum, so a missing or differently typed
         // stored value throws InvalidCastException or NullReferenceException here rather than
         // yielding a default; every property in this class follows the same rule for its own
         // type.
         get { return (GutterPhysical_GutterShapeTypeEnum)CatalogGutterElementManager.GutterShapeTypeField.GetValue(Id); }
         set { CatalogGutterElementManager.GutterShapeTypeField.SetValue(Id, value); }
      }

      #endregion

      #region ManningsN

      /// <summary>Gets or sets the Manning's n value.</summary>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public double Physical_GutterManningsN
      {
         // Unboxing requires the stored object to be exactly a double; a boxed float or int from
         // the data layer would fail this cast even though the number would convert.
         get { return (double)CatalogGutterElementManager.Physical_GutterManningsNField.GetValue(Id); }
         set { CatalogGutterElementManager.Physical_GutterManningsNField.SetValue(Id, value); }
      }

      #endregion

      #region Material

      /// <summary>
      /// Gets or sets the gutter material name.
      /// </summary>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public string Physical_GutterMaterial
      {
         // A null stored value comes back as null, because a reference cast of null succeeds;
         // callers should not assume a non-empty material name.
         get { return (string)CatalogGutterElementManager.Physical_GutterMaterialField.GetValue(Id); }
         set { CatalogGutterElementManager.Physical_GutterMaterialField.SetValue(Id, value); }
      }

      #endregion

      #region TrapezoidalGutterType - Bottom Width

      /// <summary>
      /// Gets or sets the bottom width used in trapezoidal gutter modeling.
      /// </summary>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public double BottomWidth
      {
         // This property reads the field the manager calls the ditch bottom width, which is bound
         // to the trapezoidal bottom width attribute, so both names refer to one stored value.
         get { return (double)CatalogGutterElementManager.Physical_DitchBottomWidthField.GetValue(Id); }
         set { CatalogGutterElementManager.Physical_DitchBottomWidthField.SetValue(Id, value); }
      }

      #endregion

      #region ConventionalGutterType - Road Cross Slope

      /// <summary>
      /// Gets or sets the road cross slope used in road gutter modeling.
      /// </summary>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public double RoadCrossSlope
      {
         // Road and gutter cross slopes are separate stored values; changing one never updates the
         // other.
         get { return (double)CatalogGutterElementManager.Physical_RoadCrossSlopeField.GetValue(Id); }
         set { CatalogGutterElementManager.Physical_RoadCrossSlopeField.SetValue(Id, value); }
      }

      #endregion

      #region ConventionalGutterType - Gutter Cross Slope

      /// <summary>
      /// Gets or sets the gutter cross slope used in road gutter modeling.
      /// </summary>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public double GutterCrossSlope
      {
         get { return (double)CatalogGutterElementManager.Physical_GutterCrossSlopeField.GetValue(Id); }
         set { CatalogGutterElementManager.Physical_GutterCrossSlopeField.SetValue(Id, value); }
      }

      #endregion

      #region ConventionalGutterType - Gutter Depression

      /// <summary>
      /// Gets or sets a value indicating whether the road gutter modeling has a gutter depression.
      /// </summary>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public bool HasGutterDepression
      {
         // Unboxing to bool throws if the stored depression flag is null, so a record must hold a
         // value before this is read.
         get { return (bool)CatalogGutterElementManager.Physical_DepressedGutterField.GetValue(Id); }
         set { CatalogGutterElementManager.Physical_DepressedGutterField.SetValue(Id, value); }
      }

      #endregion

      #region ConventionalGutterType - Gutter Width

      /// <summary>
      /// Gets or sets the gutter width used in road gutter modeling.
      /// </summary>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public double GutterWidth
      {
         // Gutter width is stored independently of the depression flag and is returned whether or
         // not a depression is set.
         get { return (double)CatalogGutterElementManager.Physical_GutterWidthField.GetValue(Id); }
         set { CatalogGutterElementManager.Physical_GutterWidthField.SetValue(Id, value); }
      }

      #endregion

      #region GuterShapeType - Left Side Slope

      /// <summary>
      /// Gets or sets the left side slope used in gutter shape type modeling.
      /// </summary>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public double LeftSideSlope
      {
         // Left and right side slopes are stored separately, so an asymmetric section needs both
         // values set.
         get { return (double)CatalogGutterElementManager.GutterShapeType_LeftSideSlopeField.GetValue(Id); }
         set { CatalogGutterElementManager.GutterShapeType_LeftSideSlopeField.SetValue(Id, value); }
      }

      #endregion

      #region GuterShapeType - Right Side Slope

      /// <summary>
      /// Gets or sets the right side slope used in gutter shape type modeling.
      /// </summary>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public double RightSideSlope
      {
         get { return (double)CatalogGutterElementManager.GutterShapeType_RightSideSlopeField.GetValue(Id); }
         set { CatalogGutterElementManager.GutterShapeType_RightSideSlopeField.SetValue(Id, value); }
      }

      #endregion

      #region VShapedGutterType - Curb Cross Slope

      /// <summary>
      /// Gets or sets the curb cross slope used in VShapedGutter modeling.
      /// </summary>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public double CurbCrossSlope
      {
         // The curb cross slope is its own stored field, separate from the road and gutter cross
         // slopes above.
         get { return (double)CatalogGutterElementManager.VShapedGutterType_CurbCrossSlopeField.GetValue(Id); }
         set { CatalogGutterElementManager.VShapedGutterType_CurbCrossSlopeField.SetValue(Id, value); }
      }

      #endregion

      #region ParabolicGutterType - Height

      /// <summary>
      /// Gets or sets the height used in parabolic gutter modeling.
      /// </summary>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public double ParabolicHeight
      {
         // Parabolic height and width are independent stored values; nothing here keeps them
         // consistent with each other or with the shape type.
         get { return (double)CatalogGutterElementManager.ParabolicGutterType_HeightField.GetValue(Id); }
         set { CatalogGutterElementManager.ParabolicGutterType_HeightField.SetValue(Id, value); }
      }

      #endregion

      #region ParabolicGutterType - Width

      /// <summary>
      /// Gets or sets the width used in ParabolicGutter modeling.
      /// </summary>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public double ParabolicWidth
      {
         get { return (double)CatalogGutterElementManager.ParabolicGutterType_WidthField.GetValue(Id); }
         set { CatalogGutterElementManager.ParabolicGutterType_WidthField.SetValue(Id, value); }
      }

      #endregion

      #endregion

      #region Private Properties

      /// <summary>
      /// Gets the catalog gutter element manager - 
      /// returns the generic Manager to avoid casting concerns.
      /// </summary>
      /// <exception cref="System.InvalidCastException">Failed cast of the IModelingElementManager to the tyep-specific Manager class.</exception>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      private CatalogGutterElementManager CatalogGutterElementManager
      {
         // Every property goes through this cast, so attaching this element to a manager of
         // another type makes each property access throw InvalidCastException.
         get { return (CatalogGutterElementManager)Manager; }
      }

      #endregion
   }

   //================================================================================================================
}
