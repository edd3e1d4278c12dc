/*
 * Holds the per-type data fields that catalog gutter elements read and write, and creates those
 * elements. Each public field property looks up its edit field by a string key through
 * SupportElementField on first read and caches the result. CatalogGutterElement keeps no values
 * itself: each of its properties calls GetValue(Id) or SetValue(Id, value) on one of these fields,
 * so every element of this type shares the manager's field handles. NewModelingElement passes this
 * manager into each new element, which the element later casts back to reach the fields.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
   //================================================================================================================

   /// <summary>
   /// Functions as a manager class for catalog gutter support elements.
   /// </summary>
   /// <seealso cref="ISupportElementManager"/>
   /// <permission cref="System.Security.PermissionSet">Public</permission>
   public class CatalogGutterElementManager : SupportElementManagerBase
   {
      #region Private Members
      /// <summary>
      /// Cached edit-field handles, one per property below; each stays null until its getter first
      /// resolves it or a caller assigns it through the setter.
      /// </summary>
      private IEditField guttershapetypefield;
      private IEditField physical_guttermanningsnfield;
      private IEditField physical_guttermaterialfield;
      private IEditField m_Physical_DitchBottomWidthField;
      private IEditField m_Physical_RoadCrossSlopeField;
      private IEditField m_Physical_GutterCrossSlopeField;
      private IEditField m_Physical_DepressedGutterField;
      private IEditField m_Physical_GutterWidthField;
      private IEditField m_GutterShapeType_LeftSideSlopeField;
      private IEditField m_GutterShapeType_RightSideSlopeField;
      private IEditField m_VShapedGutterType_CurbCrossSlopeField;
      private IEditField m_ParabolicGutterType_HeightField;
      private IEditField m_ParabolicGutterType_WidthField;

      #endregion

      #region Constructors

      /// <summary>
      /// Initializes a new instance of the catalog gutter element manager class.
      /// </summary>
      /// <param name="domainDataSet">The domain data set that holds the collection of all elements in memory.</param>
      /// <param name="supportElementManagerDataBroker">Provides information about this and derived types to a base manager.</param>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public CatalogGutterElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
         : base(domainDataSet, supportElementManagerDataBroker)
      {
         // AssignFields leaves every cache null, so no lookup happens at construction and each
         // field resolves on its first read.
         AssignFields();
      }

      #endregion

      #region Public Methods

      /// <summary>
      /// Resolves the key "GutterShape"; CatalogGutterElement.GutterShapeType casts the value this
      /// field returns to GutterPhysical_GutterShapeTypeEnum, so the stored value must be of that
      /// enum type.
      /// </summary>
      public IEditField GutterShapeTypeField
      {
         get
         {
            // Only the first read runs the lookup; later reads return the cached handle. If the
            // lookup returns null, the cast yields null, nothing is cached, and the next read
            // looks the key up again.
            if (guttershapetypefield == null)
            {
               // The explicit cast throws InvalidCastException when the object found for the key
               // does not implement IEditField.
               guttershapetypefield = (IEditField)SupportElementField("GutterShape");
            }

            return guttershapetypefield;
         }
         // Replacing the handle changes what every element of this manager reads and writes;
         // assigning null makes the next read resolve the key again.
         set { guttershapetypefield = value; }
      }

      /// <summary>
      /// Gets the Manning's n field.
      /// </summary>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public IEditField Physical_GutterManningsNField
      {
         get
         {
            if (physical_guttermanningsnfield == null)
            {
               // Elements cast this field's value to double for Physical_GutterManningsN.
               physical_guttermanningsnfield = (IEditField)SupportElementField("CatalogGutter_ManningsN");
            }

            return physical_guttermanningsnfield;
         }
         set { physical_guttermanningsnfield = value; }
      }

      public IEditField Physical_GutterMaterialField
      {
         get
         {
            if (physical_guttermaterialfield == null)
            {
               // Elements cast this field's value to string for Physical_GutterMaterial, so a null
               // value comes back as null.
               physical_guttermaterialfield = (IEditField)SupportElementField("CatalogGutter_Material");
            }

            return physical_guttermaterialfield;
         }
         set { physical_guttermaterialfield = value; }
      }

      /// <summary>
      /// Gets the ditch/trapezoidal bottom width property.
      /// </summary>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public IEditField Physical_DitchBottomWidthField
      {
         get
         {
            if (m_Physical_DitchBottomWidthField == null)
            {
               // The key names the trapezoidal gutter type although the property says Ditch;
               // CatalogGutterElement.BottomWidth reads and writes through this field.
               m_Physical_DitchBottomWidthField = (IEditField)SupportElementField("TrapezoidalGutterType_BottomWidth");
            }

            return m_Physical_DitchBottomWidthField;
         }
         set { m_Physical_DitchBottomWidthField = value; }
      }

      public IEditField Physical_RoadCrossSlopeField
      {
         get
         {
            if (m_Physical_RoadCrossSlopeField == null)
            {
               // Read as a double by CatalogGutterElement.RoadCrossSlope; the key is one of the
               // ConventionalGutterType group, as are the next three.
               m_Physical_RoadCrossSlopeField = (IEditField)SupportElementField("ConventionalGutterType_RoadCrossSlope");
            }

            return m_Physical_RoadCrossSlopeField;
         }
         set { m_Physical_RoadCrossSlopeField = value; }
      }

      public IEditField Physical_GutterCrossSlopeField
      {
         get
         {
            if (m_Physical_GutterCrossSlopeField == null)
            {
               // Backs CatalogGutterElement.GutterCrossSlope, which casts the value to double.
               m_Physical_GutterCrossSlopeField = (IEditField)SupportElementField(
                   "ConventionalGutterType_GutterCrossSlope");
            }

            return m_Physical_GutterCrossSlopeField;
         }
         set { m_Physical_GutterCrossSlopeField = value; }
      }

      public IEditField Physical_DepressedGutterField
      {
         get
         {
            if (m_Physical_DepressedGutterField == null)
            {
               // Backs CatalogGutterElement.HasGutterDepression, which unboxes the value as bool;
               // a null or non-bool value makes that getter throw.
               m_Physical_DepressedGutterField = (IEditField)SupportElementField(
                   "ConventionalGutterType_GutterDepression");
            }

            return m_Physical_DepressedGutterField;
         }
         set { m_Physical_DepressedGutterField = value; }
      }

      public IEditField Physical_GutterWidthField
      {
         get
         {
            if (m_Physical_GutterWidthField == null)
            {
               // Backs CatalogGutterElement.GutterWidth, cast to double.
               m_Physical_GutterWidthField = (IEditField)SupportElementField("ConventionalGutterType_GutterWidth");
            }

            return m_Physical_GutterWidthField;
         }
         set { m_Physical_GutterWidthField = value; }
      }

      public IEditField GutterShapeType_LeftSideSlopeField
      {
         get
         {
            if (m_GutterShapeType_LeftSideSlopeField == null)
            {
               // Backs CatalogGutterElement.LeftSideSlope; this and the right-side key share the
               // GutterShapeType prefix.
               m_GutterShapeType_LeftSideSlopeField = (IEditField)SupportElementField("GutterShapeType_LeftSideSlope");
            }

            return m_GutterShapeType_LeftSideSlopeField;
         }
         set { m_GutterShapeType_LeftSideSlopeField = value; }
      }

      public IEditField GutterShapeType_RightSideSlopeField
      {
         get
         {
            if (m_GutterShapeType_RightSideSlopeField == null)
            {
               // Backs CatalogGutterElement.RightSideSlope, cast to double.
               m_GutterShapeType_RightSideSlopeField = (IEditField)SupportElementField("GutterShapeType_RightSideSlope");
            }

            return m_GutterShapeType_RightSideSlopeField;
         }
         set { m_GutterShapeType_RightSideSlopeField = value; }
      }

      public IEditField VShapedGutterType_CurbCrossSlopeField
      {
         get
         {
            if (m_VShapedGutterType_CurbCrossSlopeField == null)
            {
               // Backs CatalogGutterElement.CurbCrossSlope, cast to double.
               m_VShapedGutterType_CurbCrossSlopeField = (IEditField)SupportElementField("VShapedGutterType_CurbCrossSlope");
            }

            return m_VShapedGutterType_CurbCrossSlopeField;
         }
         set { m_VShapedGutterType_CurbCrossSlopeField = value; }
      }

      /// <summary>
      /// Gets the Parabolic GutterType - Height Field.
      /// </summary>
      /// <permission cref="System.Security.PermissionSet">Public</permission>
      public IEditField ParabolicGutterType_HeightField
      {
         get
         {
            if (m_ParabolicGutterType_HeightField == null)
            {
               // Backs CatalogGutterElement.ParabolicHeight, cast to double.
               m_ParabolicGutterType_HeightField = (IEditField)SupportElementField("ParabolicGutterType_Height");
            }

            return m_ParabolicGutterType_HeightField;
         }
         set { m_ParabolicGutterType_HeightField = value; }
      }

      /// <summary>
      /// Gets the Parabolic GutterType - Width Field.
      /// </summary>
      public IEditField ParabolicGutterType_WidthField
      {
         get
         {
            if (m_ParabolicGutterType_WidthField == null)
            {
               // Backs CatalogGutterElement.ParabolicWidth, cast to double.
               m_ParabolicGutterType_WidthField = (IEditField)SupportElementField("ParabolicGutterType_Width");
            }

            return m_ParabolicGutterType_WidthField;
         }
         set { m_ParabolicGutterType_WidthField = value; }
      }

      #endregion

      #region Protected Methods

      /// <summary>
      /// Method to create catalog gutter elements
      /// </summary>
      protected override IModelingElement NewModelingElement(int aid)
      {
         // Passing this manager is what lets the element's private property cast Manager back to
         // CatalogGutterElementManager; an element built with any other manager type would throw
         // InvalidCastException on its first property access.
         return new CatalogGutterElement(aid, this, SupportElementManagerDataBroker);
      }

      #endregion

      #region Private Helper Methods

      /// <summary>
      /// Called once from the constructor; with no statements it assigns nothing, so field
      /// resolution is left entirely to the lazy getters.
      /// </summary>
      private void AssignFields()
      {
      }

      #endregion
   }

   //================================================================================================================
}
