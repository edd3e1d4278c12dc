/*
 * Exposes a gutter worksheet element's hydraulic quantities as edit fields, each looked up by name
 * through the base class's SupportElementField the first time its property is read, then kept in a
 * private field for later reads. Copy lets the base class copy its own data first, then copies
 * each of the eleven gutter field values from the source ID to the destination ID.
 * NewModelingElement builds GutterWorksheetElement objects bound to this manager and the support
 * broker. The dictionary methods each return the values of one field through GetValues.
 */
using System.Collections.Generic;

using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.DataObjects;

using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Domain
   {
   public class GutterWorksheetElementManager : WorksheetElementManager
      {
      /// <summary>
      /// Each of these fields starts as null and is filled only by its matching property getter, so
      /// code inside this class should read the property, not the field.
      /// </summary>
      private IEditField m_slope;
      private IEditField m_discharge;
      private IEditField m_gutterWidth;
      private IEditField m_gutterCrossSlope;
      private IEditField m_roadCrossSlope;
      private IEditField m_spread;
      private IEditField m_roughnesscoefficient;
      private IEditField m_flowArea;
      private IEditField m_depth;
      private IEditField m_gutterDepression;
	    private IEditField m_velocity;


      public GutterWorksheetElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
         : base(domainDataSet, supportElementManagerDataBroker)
         {
         // AssignFields has an empty body, so after construction all eleven fields are still null
         // until their properties are first read.
         AssignFields();
         }

      /// <summary>
      /// The base copy runs first, then eleven SetValue/GetValue pairs, one per property below; a
      /// field added to this class is not copied unless a line is added here.
      /// </summary>
      public override void Copy(int destinationID, int sourceID)
         {
         base.Copy (destinationID, sourceID);

         DepthField.SetValue(destinationID, DepthField.GetValue(sourceID));
         DischargeField.SetValue(destinationID, DischargeField.GetValue(sourceID));
         FlowAreaField.SetValue(destinationID, FlowAreaField.GetValue(sourceID));
         GutterCrossSlopeField.SetValue(destinationID, GutterCrossSlopeField.GetValue(sourceID));
         GutterDepressionField.SetValue(destinationID, GutterDepressionField.GetValue(sourceID));
         GutterWidthField.SetValue(destinationID, GutterWidthField.GetValue(sourceID));
         RoadCrossSlopeField.SetValue(destinationID, RoadCrossSlopeField.GetValue(sourceID));
         RoughnessCoefficientField.SetValue(destinationID, RoughnessCoefficientField.GetValue(sourceID));
         SlopeField.SetValue(destinationID, SlopeField.GetValue(sourceID));
         SpreadField.SetValue(destinationID, SpreadField.GetValue(sourceID));
	       VelocityField.SetValue(destinationID, VelocityField.GetValue(sourceID));
         }
      
      /// <summary>
      /// Each new element gets this manager and the same support broker, so it reads and writes
      /// through the same fields this manager exposes.
      /// </summary>
      protected override IModelingElement NewModelingElement(int aid)
         {
         return new GutterWorksheetElement(aid, this, SupportElementManagerDataBroker);
         }

      #region Element Fields

      private void AssignFields()
         {
         }

      /// <summary>
      /// The lookup name here is "ChannelSlope", not "Slope", so renaming the property does not
      /// change which support field it reads.
      /// </summary>
      public IEditField SlopeField
         {
         get
            {
            if (m_slope == null)
               {
               // The cast throws InvalidCastException if the returned object is not an IEditField;
               // if the lookup returns null, m_slope stays null and the lookup runs again on the
               // next read.
               m_slope = (IEditField)SupportElementField("ChannelSlope");
               }
            return m_slope;
            }
         }

      public IEditField DischargeField
         {
         get
            {
            if (m_discharge == null)
               {
               m_discharge = (IEditField)SupportElementField("Discharge");
               }
            return m_discharge;
            }
         }
      
      public IEditField GutterWidthField
         {
         get
            {
            if (m_gutterWidth == null)
               {
               m_gutterWidth = (IEditField)SupportElementField("GutterWidth");
               }
            return m_gutterWidth;
            }
         }

      public IEditField GutterCrossSlopeField
         {
         get
            {
            if (m_gutterCrossSlope == null)
               {
               m_gutterCrossSlope = (IEditField)SupportElementField("GutterCrossSlope");
               }
            return m_gutterCrossSlope;
            }
         }

      public IEditField RoadCrossSlopeField
         {
         get
            {
            if (m_roadCrossSlope == null)
               {
               // Same lazy pattern as the other properties: one lookup by name, then the stored
               // reference on later reads.
               m_roadCrossSlope = (IEditField)SupportElementField ("RoadCrossSlope");
               }
            return m_roadCrossSlope;
            }
         }

      public IEditField SpreadField
         {
         get
            {
            if (m_spread == null)
               {
               m_spread = (IEditField)SupportElementField("Spread");
               }
            return m_spread; 
            }
         }

      /// <summary>
      /// The backing name is "RoughnessCoefficient", and the dictionary accessor for it is named
      /// Roughness further down.
      /// </summary>
      public IEditField RoughnessCoefficientField
         {
         get
            {
            if (m_roughnesscoefficient == null)
               {
               m_roughnesscoefficient = (IEditField)SupportElementField ("RoughnessCoefficient");
               }
            return m_roughnesscoefficient; 
            }
         }

      public IEditField FlowAreaField
         {
         get
            {
            if (m_flowArea == null)
               {
               m_flowArea = (IEditField)SupportElementField("FlowArea");
               }
            return m_flowArea;
            }
         }

      public IEditField DepthField
         {
         get
            {
            if (m_depth == null)
               {
               m_depth = (IEditField)SupportElementField ("Depth");
               }
            return m_depth; 
            }
         }

      public IEditField GutterDepressionField
         {
         get
            {
            if (m_gutterDepression == null)
               {
               // The cast binds the field returned for "GutterDepression" to IEditField before
               // storing it, as in the other getters.
               m_gutterDepression = (IEditField) SupportElementField ("GutterDepression");
               }
            return m_gutterDepression; 
            }
         }

      public IEditField VelocityField
         {
         get
				{
            if (m_velocity == null)
				   {
               // Velocity is the last field; Copy handles it too, so all eleven properties take
               // part in copying.
               m_velocity = (IEditField)SupportElementField("Velocity");
               }
            return m_velocity;
				}
         }

      /// <summary>
      /// Reads through SlopeField, so the first call also performs the "ChannelSlope" lookup if the
      /// property was never read before.
      /// </summary>
      public IDictionary Slope()
         {
         return SlopeField.GetValues();
         }

      public IDictionary Discharge()
         {
         return DischargeField.GetValues();
         }

      public IDictionary GutterWidth()
         {
         return GutterWidthField.GetValues();
         }

      public IDictionary GutterCrossSlope()
         {
         return GutterCrossSlopeField.GetValues();
         }
      
      public IDictionary RoadCrossSlope()
         {
         return RoadCrossSlopeField.GetValues();
         }

      public IDictionary Spread()
         {
         return SpreadField.GetValues();
         }

      /// <summary>
      /// The method name differs from its field property: Roughness returns
      /// RoughnessCoefficientField values.
      /// </summary>
      public IDictionary Roughness()
         {
         return RoughnessCoefficientField.GetValues();
         }

      public IDictionary FlowArea()
         {
         return FlowAreaField.GetValues();
         }

      public IDictionary Depth()
         {
         return DepthField.GetValues();
         }

      public IDictionary GutterDepression()
         {
         return GutterDepressionField.GetValues();
         }
      
      /// <summary>
      /// Like the other accessors, this hands back whatever GetValues returns for the field without
      /// wrapping or copying it here.
      /// </summary>
      public IDictionary Velocity()
		   {
         return VelocityField.GetValues();
			}

		#endregion
      }
   }
