/*
 * Owns the per-element storage for generic orifice worksheets and creates the element objects that
 * read and write it. Each quantity lives in a named support field, which is looked up on first use
 * and then kept in a private member; elements address their entry in that field by their Id. The
 * dictionary methods return a field's GetValues result in one call, and Copy duplicates every
 * orifice quantity from one element to another after the base copy.
 */
namespace Syrofen.FlowMaster.Domain
{
   using System.Collections;

   using Syrofen.Domain;
   using Syrofen.Support.Support;
   using Syrofen.Framework;
   using Syrofen.Support.User;
   using Syrofen.Domain.DataObjects;

   public class GenericOrificeWorksheetElementManager : WorksheetElementManager
   {
      #region Constructors

      /// <summary>
      /// Initialize an instance of <see cref="GenericOrificeWorksheetElementManager" />.  
      /// </summary>
      /// <param name="domainDataSet">Domain data set.</param>
      /// <param name="supportElementManagerDataBroker">Support element manager data broker.</param>
      public GenericOrificeWorksheetElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
         : base(domainDataSet, supportElementManagerDataBroker)
      {
         AssignFields();
      }
      #endregion  // Constructors


      #region Inherited from ModelingElementManagerBase

      /// <summary>
      /// The manager passes itself to each new element, which is what lets the element's properties
      /// cast Manager back to this type.
      /// </summary>
      protected override IModelingElement NewModelingElement(int aid) 
      { 
         GenericOrificeWorksheetElement newModelingElement = new GenericOrificeWorksheetElement(aid, this, this.SupportElementManagerDataBroker); 
         return newModelingElement;
      }

      private void AssignFields()
      {
         
      }

      #endregion

      /// <summary>
      /// The field is looked up by name on the first call and then cached. If the lookup returns
      /// null, the cast yields null, the member stays null and the lookup repeats on the next call;
      /// a non-null field that is not an IEditField makes the cast throw.
      /// </summary>
      public IEditField DischargeField
      {
         get
         {
            if(m_discharge == null)
            {
               m_discharge = (IEditField)this.SupportElementField("Discharge");
            }
            return m_discharge;
         }
      }

      public IEditField HeadwaterElevationField
      {
         get
         {
            if(m_headwaterElevation == null)
            {
               m_headwaterElevation = (IEditField)this.SupportElementField("HeadwaterElevation");
            }
            return m_headwaterElevation;
         }
      }

      public IEditField CentroidElevationField
      {
         get
         {
            if (m_centroidElevation == null)
            {
               m_centroidElevation = (IEditField)SupportElementField("CentroidElevation");
            }
            return m_centroidElevation;
         }
      }

      /// <summary>
      /// Tailwater elevation is only ever read and written here, because the element has no
      /// calculation that produces it.
      /// </summary>
      public IEditField TailwaterElevationField
      {
         get
         {
            if (m_tailwaterElevation == null)
            {
               m_tailwaterElevation = (IEditField)this.SupportElementField("TailwaterElevation");
            }
            return m_tailwaterElevation;
         }
      }

      public IEditField DischargeCoefficientField
      {
         get
         {
            if (m_dischargeCoefficient == null)
            {
               m_dischargeCoefficient = (IEditField)this.SupportElementField("DischargeCoefficient");
            }
            return m_dischargeCoefficient;
         }
      }

      public IEditField OpeningAreaField
      {
         get
         {
            if (m_openingArea == null)
            {
               m_openingArea = (IEditField)this.SupportElementField("OpeningArea");
            }
            return m_openingArea;
         }
      }

      /// <summary>
      /// The element writes this field whenever it derives the headwater height, since that
      /// quantity is never loaded as an input.
      /// </summary>
      public IEditField HeadwaterHeightAboveCentroidField
      {
         get
         {
            if (m_headwaterHeightAboveCentroid == null)
            {
               m_headwaterHeightAboveCentroid = (IEditField)this.SupportElementField("HeadwaterHeightAboveCentroid");
            }
            return m_headwaterHeightAboveCentroid;
         }
      }

      public IEditField TailwaterHeightAboveCentroidField
      {
         get
         {
            if (m_tailwaterHeightAboveCentroid == null)
            {
               m_tailwaterHeightAboveCentroid = (IEditField)this.SupportElementField("TailwaterHeightAboveCentroid");
            }
            return m_tailwaterHeightAboveCentroid;
         }
      }

      /// <summary>
      /// The element writes this field whenever it computes a velocity, since velocity is never
      /// read back from storage.
      /// </summary>
      public IEditField VelocityField
      {
         get
         {
            if (m_velocity == null)
            {
               m_velocity = (IEditField)this.SupportElementField("Velocity");
            }
            return m_velocity;
         }
      }

      /// <summary>
      /// Returns the field's GetValues result covering all elements at once, rather than one
      /// element's value.
      /// </summary>
      public IDictionary Discharge()
      {
         return DischargeField.GetValues();
      }

      public IDictionary HeadwaterElevation()
      {
         return HeadwaterElevationField.GetValues();
      }

      public IDictionary CentroidElevation()
      {
         return CentroidElevationField.GetValues();
      }

      public IDictionary TailwaterElevation()
      {
         return TailwaterElevationField.GetValues();
      }

      public IDictionary DischargeCoefficient()
      {
         return DischargeCoefficientField.GetValues();
      }

      public IDictionary OpeningArea()
      {
        return OpeningAreaField.GetValues();
      }

      public IDictionary HeadwaterHeightAboveCentroid()
      {
         return HeadwaterHeightAboveCentroidField.GetValues();
      }

      public IDictionary TailwaterHeightAboveCentroid()
      {
         return TailwaterHeightAboveCentroidField.GetValues();
      }

      public IDictionary Velocity()
      {
         return VelocityField.GetValues();
      }


      /// <summary>
      /// The base copy runs first, then the nine orifice quantities are copied one field at a time
      /// from sourceID to destinationID.
      /// </summary>
      public override void Copy(int destinationID, int sourceID)
      {
         base.Copy (destinationID, sourceID);

         // Each value is passed on as the object GetValue returns, with no unboxing, so NaN or any
         // other stored value is copied unchanged.
         CentroidElevationField.SetValue(destinationID, CentroidElevationField.GetValue(sourceID));
         DischargeCoefficientField.SetValue(destinationID, DischargeCoefficientField.GetValue(sourceID));
         DischargeField.SetValue(destinationID, DischargeField.GetValue(sourceID));
         HeadwaterElevationField.SetValue(destinationID, HeadwaterElevationField.GetValue(sourceID));
         HeadwaterHeightAboveCentroidField.SetValue(destinationID, HeadwaterHeightAboveCentroidField.GetValue(sourceID));
         OpeningAreaField.SetValue(destinationID, OpeningAreaField.GetValue(sourceID));
         TailwaterElevationField.SetValue(destinationID, TailwaterElevationField.GetValue(sourceID));
         TailwaterHeightAboveCentroidField.SetValue(destinationID, TailwaterHeightAboveCentroidField.GetValue(sourceID));
         VelocityField.SetValue(destinationID, VelocityField.GetValue(sourceID));
      }

      
      #region Private Members

      /// <summary>
      /// Null until the matching property first finds the field; the other members below follow the
      /// same rule.
      /// </summary>
      private IEditField m_discharge;
      private IEditField m_headwaterElevation;
      private IEditField m_centroidElevation;
      private IEditField m_tailwaterElevation;
      private IEditField m_dischargeCoefficient;
      private IEditField m_openingArea;
      private IEditField m_headwaterHeightAboveCentroid;
      private IEditField m_tailwaterHeightAboveCentroid;
      private IEditField m_velocity;

      #endregion
   }
}
