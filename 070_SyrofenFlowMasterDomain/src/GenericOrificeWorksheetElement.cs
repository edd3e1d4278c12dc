/*
 * Holds one orifice worksheet record and works out whichever of its quantities the worksheet is
 * set to solve for. Each property keeps a private cache that starts as NaN. On first read, the
 * property either loads its value from the matching field on the manager, keyed by this element's
 * Id, or, when it is the current solve target, computes the value with the shared
 * GenericOrificeElement from the other properties and writes the result back through its setter.
 * Because only the solve target is calculated and every other input is read from storage, the
 * getters can call one another without looping. Solve starts that chain by reading the derived
 * properties, and the rating table setup rows are moved between an ArrayList and a stored field
 * collection.
 */
namespace Syrofen.FlowMaster.Domain
{
   using System;

   using Syrofen.Domain;
   using Syrofen.Support.User;
   using Syrofen.Framework;
   using Syrofen.Support.Support;
   using Syrofen.Domain.DataObjects;
   using Syrofen.Hydraulics.OrificeElements;
   using Syrofen.FlowMaster.Domain.RatingElements;
      
   /// <summary>
   /// Every property casts Manager to GenericOrificeWorksheetElementManager, so the element only
   /// works with that manager type; any other type makes the accessors throw InvalidCastException.
   /// </summary>
   public class GenericOrificeWorksheetElement : WorksheetElement
   {
      #region Constructors

      public GenericOrificeWorksheetElement(int id, IModelingElementManager manager, ISupportElementManagerDataBroker dataBroker)
         : base(id, manager, dataBroker)
      {
      }

      #endregion

      #region Overrides

      /// <summary>
      /// After the base solve, reading these properties runs their lazy getters. For example, with
      /// WorksheetSolveFor set to Discharge, reading Velocity calls Discharge, which finds its
      /// cache NaN, computes it from the coefficient, area and three elevations, and stores it
      /// through DischargeField; Velocity is then computed from that discharge and the stored area.
      /// </summary>
      public override void Solve()
      {
         base.Solve();

         // Reading the heights above centroid pulls in HeadwaterElevation, TailwaterElevation and
         // CentroidElevation, so a solve for headwater or centroid elevation is computed at this
         // point.
         double HeadwaterHeightAboveCentroid = this.HeadwaterHeightAboveCentroid;
         double TailwaterHeightAboveCentroid = this.TailwaterHeightAboveCentroid;
         double Velocity = this.Velocity;
         double DischargeCoefficient = this.DischargeCoefficient;
         double OpeningArea = this.OpeningArea;

      }

      #endregion

      #region Properties

      /// <summary>
      /// Once the cache holds a non-NaN value, the getter returns it without going back to the
      /// manager; the setter writes only to the manager field, not to this cache.
      /// </summary>
      public double Discharge
      {
         get
         {
            if (Double.IsNaN(m_Discharge))
            {
               if (this.WorksheetSolveFor == WorksheetSolveFor.Discharge)
               {
                  // Assigning through the setter as well as the cache stores the computed
                  // discharge in the manager field, so the manager's Discharge() dictionary
                  // includes it.
                  this.Discharge = m_Discharge = m_GenericOrificeElement.CalculateDischarge(DischargeCoefficient, OpeningArea, HeadwaterElevation, TailwaterElevation, CentroidElevation);
               }
               else
               {
                  // This is not the solve target, so the value is the stored input, unboxed from
                  // the field; a stored object that is not a double throws InvalidCastException.
                  m_Discharge = (double)((GenericOrificeWorksheetElementManager)this.Manager).DischargeField.GetValue(this.Id);
               }
            }
            return m_Discharge;
         }
         set
         {
            ((GenericOrificeWorksheetElementManager)this.Manager).DischargeField.SetValue(this.Id, value);
         }
      }

      public double HeadwaterElevation
      {
         get
         {
            if(Double.IsNaN(m_HeadwaterElevation))
            {
               if(this.WorksheetSolveFor == WorksheetSolveFor.HeadwaterElevation)
               {
                  // Discharge is not the solve target here, so it comes from storage, which keeps
                  // these mutually referencing getters from recursing.
                  this.HeadwaterElevation = m_HeadwaterElevation = m_GenericOrificeElement.CalculateHeadwaterElevation(Discharge, DischargeCoefficient, OpeningArea, TailwaterElevation, CentroidElevation);
               }
               else
               {
                  m_HeadwaterElevation = (double)((GenericOrificeWorksheetElementManager)this.Manager).HeadwaterElevationField.GetValue(this.Id);
               }
            }
            return m_HeadwaterElevation;
         }
         set
         {
            ((GenericOrificeWorksheetElementManager)this.Manager).HeadwaterElevationField.SetValue(this.Id, value);
         }
      }

      public double CentroidElevation
      {
         get
         {
            if (Double.IsNaN(m_CentroidElevation))
            {
               if(this.WorksheetSolveFor == WorksheetSolveFor.CentroidElevation)
               {
                  // Same pattern as above: each argument is either a stored input or a value
                  // already derived, because only one property can match WorksheetSolveFor.
                  this.CentroidElevation = m_CentroidElevation = m_GenericOrificeElement.CalculateCentroidElevation(Discharge, DischargeCoefficient, OpeningArea, HeadwaterElevation, TailwaterElevation);
               }
               else
               {
                  m_CentroidElevation = (double)((GenericOrificeWorksheetElementManager)this.Manager).CentroidElevationField.GetValue(this.Id);
               }
            }
            return m_CentroidElevation;
         }
         set
         {
            ((GenericOrificeWorksheetElementManager)this.Manager).CentroidElevationField.SetValue(this.Id, value);
         }
      }

      /// <summary>
      /// There is no solve-for branch, so tailwater elevation is always an input read from storage.
      /// </summary>
      public double TailwaterElevation
      {
         get
         {
            if (Double.IsNaN(m_TailwaterElevation))
            {
               m_TailwaterElevation = (double)((GenericOrificeWorksheetElementManager)this.Manager).TailwaterElevationField.GetValue(this.Id);
            }
            return m_TailwaterElevation;
         }
         set
         {
            ((GenericOrificeWorksheetElementManager)this.Manager).TailwaterElevationField.SetValue(this.Id, value);
         }
      }

      public double DischargeCoefficient
      {
         get
         {
            if (Double.IsNaN(m_DischargeCoefficient))
            {
               if (this.WorksheetSolveFor == WorksheetSolveFor.DischargeCoefficient)
               {
                  // The argument order, with CentroidElevation ahead of TailwaterElevation,
                  // differs from the neighbouring Calculate calls, so check
                  // CalculateDischargeCoefficient's parameter list before reordering.
                  this.DischargeCoefficient = m_DischargeCoefficient = m_GenericOrificeElement.CalculateDischargeCoefficient(Discharge, OpeningArea, HeadwaterElevation, CentroidElevation, TailwaterElevation);
               }
               else
               {
                  m_DischargeCoefficient = (double)((GenericOrificeWorksheetElementManager)this.Manager).DischargeCoefficientField.GetValue(this.Id);
               }
            }
            return m_DischargeCoefficient;
         }
         set
         {
            ((GenericOrificeWorksheetElementManager)this.Manager).DischargeCoefficientField.SetValue(this.Id, value);
         }
      }

      public double OpeningArea
      {
         get
         {
            if (Double.IsNaN(m_OpeningArea))
            {
               if (this.WorksheetSolveFor == WorksheetSolveFor.OpeningArea)
               {
                  // The opening area is solved by CalculateFlowArea; the result is cached and
                  // persisted like the other solve targets.
                  this.OpeningArea = m_OpeningArea = m_GenericOrificeElement.CalculateFlowArea(Discharge, DischargeCoefficient, HeadwaterElevation, TailwaterElevation, CentroidElevation);
               }
               else
               {
                  m_OpeningArea = (double)((GenericOrificeWorksheetElementManager)this.Manager).OpeningAreaField.GetValue(this.Id);
               }
            }
            return m_OpeningArea;
         }
         set
         {
            ((GenericOrificeWorksheetElementManager)this.Manager).OpeningAreaField.SetValue(this.Id, value);
         }
      }

      /// <summary>
      /// This value is always derived and never loaded: the first read computes it from the
      /// headwater and centroid elevations and stores it, whatever the solve target is.
      /// </summary>
      public double HeadwaterHeightAboveCentroid
      {
         get
         {
            if (Double.IsNaN(m_HeadwaterHeightAboveCentroid))
            {
               this.HeadwaterHeightAboveCentroid = m_HeadwaterHeightAboveCentroid = m_GenericOrificeElement.CalculateHeadwaterHeightAboveCentroid(HeadwaterElevation, CentroidElevation);
            }
            return m_HeadwaterHeightAboveCentroid;
         }
         set
         {
            ((GenericOrificeWorksheetElementManager)this.Manager).HeadwaterHeightAboveCentroidField.SetValue(this.Id, value);
         }
      }

      public double TailwaterHeightAboveCentroid
      {
         get
         {
            if (Double.IsNaN(m_TailwaterHeightAboveCentroid))
            {
               this.TailwaterHeightAboveCentroid = m_TailwaterHeightAboveCentroid = m_GenericOrificeElement.CalculateTailwaterHeightAboveCentroid(TailwaterElevation, CentroidElevation);
            }
            return m_TailwaterHeightAboveCentroid;
          }
         set
         {
            ((GenericOrificeWorksheetElementManager)this.Manager).TailwaterHeightAboveCentroidField.SetValue(this.Id, value);
         }
      }

      public double Velocity
      {
         get
         {
            if (Double.IsNaN(m_Velocity))
            {
               // Velocity is also always derived, from Discharge and OpeningArea, so reading it
               // can trigger a solve of either of those.
               this.Velocity = m_Velocity = m_GenericOrificeElement.CalculateVelocity(Discharge, OpeningArea);
            }
            return m_Velocity;
         }
         set
         {
            ((GenericOrificeWorksheetElementManager)this.Manager).VelocityField.SetValue(this.Id, value);
         }
      }

      public override System.Collections.ArrayList RatingTableSetupCollection
      {
         get
         {
            // The same list instance is cleared and refilled on every read, so a list a caller got
            // earlier changes when this property is read again; after the setter runs, that
            // instance is the list the caller passed in.
            System.Collections.ArrayList list = m_RatingTableSetupCollection;
            (list).Clear();

            // The stored value is a field collection with one row per setup line; each row's
            // FieldID, Minimum, Maximum and Increment are unboxed as doubles.
            ICollectionFieldListManager FieldCollection = (ICollectionFieldListManager)((GenericOrificeWorksheetElementManager)this.Manager).RatingTableSetupField.GetValue(this.Id);

            for (int i = 0; i < FieldCollection.Count; i++)
            {
               RatingTableSetupElement LineItem = new RatingTableSetupElement();

               LineItem.FieldID = (double)FieldCollection.Field("FieldID").GetValue(i);
               LineItem.Minimum = (double)FieldCollection.Field("Minimum").GetValue(i);
               LineItem.Maximum = (double)FieldCollection.Field("Maximum").GetValue(i);
               LineItem.Increment = (double)FieldCollection.Field("Increment").GetValue(i);

               m_RatingTableSetupCollection.Add(LineItem);
            }

            return m_RatingTableSetupCollection;
         }
         set
         {
            m_RatingTableSetupCollection = value;

            ICollectionFieldListManager DataCollection;
            DataCollection = (ICollectionFieldListManager)((GenericOrificeWorksheetElementManager)this.Manager).RatingTableSetupField.GetValue(this.Id);

            // Deleting index 0 until Count reaches zero empties the stored rows, so the collection
            // ends up holding exactly the new list's rows, in the same order.
            while (DataCollection.Count != 0)
            {
               DataCollection.Delete(0);
            }

            IEditField ID = (IEditField)DataCollection.Field("FieldID");
            IEditField Minimum = (IEditField)DataCollection.Field("Minimum");
            IEditField Maximum = (IEditField)DataCollection.Field("Maximum");
            IEditField Increment = (IEditField)DataCollection.Field("Increment");

            // Each item must be a RatingTableSetupElement or the cast throws; Add returns the new
            // row's index j, and the four values are written to that row.
            for (int i = 0; i < m_RatingTableSetupCollection.Count; i++)
            {
               int j = DataCollection.Add();

               ID.SetValue(j, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).FieldID);
               Minimum.SetValue(j, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Minimum);
               Maximum.SetValue(j, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Maximum);
               Increment.SetValue(j, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Increment);
            }

            ((GenericOrificeWorksheetElementManager)this.Manager).RatingTableSetupField.SetValue(this.Id, DataCollection);
         }
      }

      /// <summary>
      /// This worksheet always reports Manning's friction; the setter discards any value assigned
      /// to it.
      /// </summary>
      public override SelectedFrictionMethod SelectedFrictionMethod
      {
         get
         {
            return SelectedFrictionMethod.Mannings;
         }
         set
         {
         }
      }
      #endregion

      #region Fields
      /// <summary>
      /// This instance performs every calculation for the element, and each Calculate call receives
      /// all of its inputs as arguments.
      /// </summary>
      private Syrofen.Hydraulics.OrificeElements.GenericOrificeElement m_GenericOrificeElement = new Syrofen.Hydraulics.OrificeElements.GenericOrificeElement();
      /// <summary>
      /// NaN marks a value not yet loaded or computed; if the manager field itself holds NaN, the
      /// cache stays NaN and the value is fetched again on each read.
      /// </summary>
      private double m_Discharge = Double.NaN;
      private double m_HeadwaterElevation = Double.NaN;
      private double m_CentroidElevation = Double.NaN;
      private double m_TailwaterElevation = Double.NaN;
      private double m_DischargeCoefficient = Double.NaN;
      private double m_OpeningArea = Double.NaN;
      private double m_HeadwaterHeightAboveCentroid = Double.NaN;
      private double m_TailwaterHeightAboveCentroid = Double.NaN;
      private double m_Velocity = Double.NaN;

      /// <summary>
      /// This list is reused by the RatingTableSetupCollection getter and replaced by its setter.
      /// </summary>
      private System.Collections.ArrayList m_RatingTableSetupCollection = new System.Collections.ArrayList();
      #endregion
   }
}
