/*
 * Saves, loads and describes the editable list of pump combination curve elements. Write emits a
 * Count attribute and then one child node per element, named by its position. Each node holds the
 * element's label, element id, curve flags, representative pump id, maximum flow, interval count
 * and optional checked indices. Read walks the same layout in the same order, adding one element
 * per node and falling back to defaults for absent attributes. SupportedFields exposes the
 * columns, built once through InitializeFields, and new elements get a unique numbered label from
 * the naming shared in the base manager.
 */
using System;
using System.Globalization;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Storage;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.Water.Forms.Support.Components.Curves
{
   public class CombinationPumpCurveManager : GeneralCurveElementManagerBase
   {
      
      public CombinationPumpCurveManager()
         : base()
      {
         
      }
     
      public override Type ElementType
      {
         get { return typeof (CombinationPumpCurveElement); }
      }
     
      public override int Id
      {
         get { return 45; }
      }
      
      public override int Version
      {
         get { return 1; }
      }
    
      public override bool LazyRead
      {
         get { return false; }
      }

      public override string Name
      {
         get { return "CombinationPumpCurveManager"; }
      }
      
      /// <summary>
      /// Calls InitializeFields first so the collection is filled before it is returned; later
      /// calls find the collection already built and return it unchanged.
      /// </summary>
      public override FieldCollection SupportedFields()
      {
         InitializeFields();
         return Fields;
      }
     
      public override void Write(IStorageWriteStream astream)
      {
         IStorageXmlWriteStream lxmlWriter = (IStorageXmlWriteStream)astream;

         // Read takes its loop bound from this attribute, so it must match the number of child
         // nodes written below.
         lxmlWriter.WriteAttribute("Count", Count);
       
         for (int i = 0; i < Count; i++)
         {
            // Each element is cast, so every element in the list must be a
            // CombinationPumpCurveElement; NewElement creates only that type.
            CombinationPumpCurveElement lelementPump = (CombinationPumpCurveElement)Elements()[i];

            // The position is formatted with the invariant culture, giving Element.0, Element.1
            // and so on whatever the user's locale; Read does not look these names up but takes
            // the nodes in sequence.
            lxmlWriter.WriteStartElement("Element." + i.ToString(CultureInfo.InvariantCulture));
            
            lxmlWriter.WriteAttribute("Label", lelementPump.Label);
            lxmlWriter.WriteAttribute("ElementId", lelementPump.ElementId);
            lxmlWriter.WriteAttribute("ShowHeadCurve", lelementPump.ShowHeadCurve);
            lxmlWriter.WriteAttribute("ShowEfficiencyCurve", lelementPump.ShowEfficiencyCurve);
            lxmlWriter.WriteAttribute("ShowWtWEfficiencyCurve", lelementPump.ShowWtWEfficiencyCurve);
            lxmlWriter.WriteAttribute("ShowSystemHeadCurve", lelementPump.ShowSystemHeadCurve);
            lxmlWriter.WriteAttribute("RepresentativePumpID", lelementPump.RepresentativePumpID);
            lxmlWriter.WriteAttribute("MaximumFlow", lelementPump.MaximumFlow);
            lxmlWriter.WriteAttribute("NumberOfIntervals", lelementPump.NumberOfIntervals);

            //Loop through each checked combination and serialize the ids.
            // An element that was never computed has no checked list (all its rows are active);
            // it is written without CheckedIndicesCount and reads back with no list.
            int[] larrayChecked = lelementPump.CheckedCombinations;
            if (larrayChecked != null)
            {
               lxmlWriter.WriteAttribute("CheckedIndicesCount", larrayChecked.Length);
            
               for(int j=0; j<larrayChecked.Length;j++)
               {
                  // For a checked list {2, 5} this writes CheckedIndicesCount=2, Index0=2 and
                  // Index1=5, one integer attribute per entry.
                  lxmlWriter.WriteAttribute("Index" + j.ToString(CultureInfo.InvariantCulture), larrayChecked[j]);
               }
            }							 
									 
            lxmlWriter.WriteEndElement();
         }
		
      }
      
      /// <summary>
      /// Appends elements to the list without clearing it first, and aiVersion is not consulted.
      /// </summary>
      public override void Read(IStorageReadStream astream, int aiVersion)
      {
         IStorageXmlReadStream lxmlReader = (IStorageXmlReadStream)astream;

         // A missing Count reads as 0, so no elements are added.
         int liCount = lxmlReader.ReadIntAttribute("Count", 0);

         for(int i =0; i<liCount; i++)
         {
            // The element joins the list before its node is checked, so when NextContentNode finds
            // no node the element stays in the list with the values it was added with.
            CombinationPumpCurveElement lelement = (CombinationPumpCurveElement)Add(new object[0]); 
        
            if(lxmlReader.NextContentNode())
            {
               lelement.Label = lxmlReader.ReadStringAttribute("Label", String.Empty);
               lelement.ElementId = lxmlReader.ReadIntAttribute("ElementId", 0);
               lelement.ShowHeadCurve = lxmlReader.ReadBooleanAttribute("ShowHeadCurve", true);
               lelement.ShowEfficiencyCurve = lxmlReader.ReadBooleanAttribute("ShowEfficiencyCurve", false);
               lelement.ShowWtWEfficiencyCurve = lxmlReader.ReadBooleanAttribute("ShowWtWEfficiencyCurve", false);
               lelement.ShowSystemHeadCurve = lxmlReader.ReadBooleanAttribute("ShowSystemHeadCurve", false);
               lelement.RepresentativePumpID = lxmlReader.ReadIntAttribute("RepresentativePumpID", 0);
               // An absent MaximumFlow reads as 100, and an absent NumberOfIntervals reads as 10.
               lelement.MaximumFlow = lxmlReader.ReadDoubleAttribute("MaximumFlow", 100.0);
               lelement.NumberOfIntervals = lxmlReader.ReadIntAttribute("NumberOfIntervals", 10);

               //Read the ids in the final combinations array list and put each id back in it's place. 
               //Do not save as string array since it will lead to
               //eventual issues with spaces being in ids.
               int liArraySize = lxmlReader.ReadIntAttribute("CheckedIndicesCount", -1);
               // Without CheckedIndicesCount the element was written with no checked list, and it
               // keeps none.
               if (liArraySize < 0)
               {
                  continue;
               }
               // Capacity is the stored count; each IndexN attribute is read with no fallback
               // value, so the count and the indices written must agree.
               System.Collections.Generic.List<int> larrayIndices = new System.Collections.Generic.List<int>(liArraySize);

               for(int j=0; j<liArraySize;j++)
               {
                  larrayIndices.Add(lxmlReader.ReadIntAttribute("Index" + j.ToString(CultureInfo.InvariantCulture)));
               }

               // The element receives a new array built from the list, so it shares no storage
               // with the reader.
               lelement.CheckedCombinations = larrayIndices.ToArray();
            }
         }
      }

      /// <summary>
      /// Localized text looked up under the same key that FindNextLabel uses; the base manager puts
      /// it into the Label attribute definition.
      /// </summary>
      protected override string LabelDefault
      {
         get { return TextManager.Current["NewPumpCombination"]; }
      }
      
      /// <summary>
      /// Sets the element at the given position to a unique label, shows only the head curve, and
      /// sets 10 intervals and a maximum flow of 0.
      /// </summary>
      protected override void SetDefaultValues(int aiPosition)
      {
         ((CombinationPumpCurveElement)Elements()[aiPosition]).Label = FindNextLabel();
         ((CombinationPumpCurveElement)Elements()[aiPosition]).ShowHeadCurve = true;
         ((CombinationPumpCurveElement)Elements()[aiPosition]).ShowEfficiencyCurve = false;
         ((CombinationPumpCurveElement)Elements()[aiPosition]).ShowWtWEfficiencyCurve = false;
         ((CombinationPumpCurveElement)Elements()[aiPosition]).ShowSystemHeadCurve = false;
         ((CombinationPumpCurveElement)Elements()[aiPosition]).NumberOfIntervals = 10;
         ((CombinationPumpCurveElement)Elements()[aiPosition]).MaximumFlow = 0.0d;
      }
      
      /// <summary>
      /// With localized text T, this yields "T - 1", or the lowest "T - n" that is not already used
      /// as a label.
      /// </summary>
      protected override string FindNextLabel()
      {
         return NewElementLabel(TextManager.Current["NewPumpCombination"], this);
      }
      
      protected override object NewElement(object[] aarrayArgs)
      {
         return new CombinationPumpCurveElement();
      }
      
      protected override void InitializeFields()
      {
         // Adds the columns only when InitializeFieldsArray has just created the collection. They
         // go in this order: Label, the four curve flags, NumberOfIntervals and MaximumFlow.
         if (InitializeFieldsArray())
         {
            Fields.Add(new ObjectListAttributeModel(NewLabelAttributeDefinition(), this, "Label"));

            IAttributeDefinition ldefinitionShowHeadCurve = new DisconnectedAttributeDefinition("ShowHeadCurve", typeof(bool));
            Fields.Add(new ObjectListAttributeModel(ldefinitionShowHeadCurve, this, ldefinitionShowHeadCurve.Name));
       
            IAttributeDefinition ldefinitionShowEfficiencyCurve = new DisconnectedAttributeDefinition("ShowEfficiencyCurve", typeof(bool));
            Fields.Add(new ObjectListAttributeModel(ldefinitionShowEfficiencyCurve, this, ldefinitionShowEfficiencyCurve.Name));

            IAttributeDefinition ldefinitionShowWtWEfficiencyCurve = new DisconnectedAttributeDefinition("ShowWtWEfficiencyCurve", typeof(bool));
            Fields.Add(new ObjectListAttributeModel(ldefinitionShowWtWEfficiencyCurve, this, ldefinitionShowWtWEfficiencyCurve.Name));

            IAttributeDefinition ldefinitionShowSystemHeadCurve = new DisconnectedAttributeDefinition("ShowSystemHeadCurve", typeof(bool));
            Fields.Add(new ObjectListAttributeModel(ldefinitionShowSystemHeadCurve, this, ldefinitionShowSystemHeadCurve.Name));

				string lsuffix = "SystemHeadCurveMaximumFlow";
				
            Fields.Add(new ObjectListAttributeModel(NewIntervalsAttributeDefinition(), this, "NumberOfIntervals"));
            // Unlike the other columns here, which use the two-argument definition, MaximumFlow
            // carries the flow numeric formatter and the GPM unit, and lsuffix and 0 fill the
            // later arguments.
            IAttributeDefinition lDefinition = new DisconnectedAttributeDefinition("MaximumFlow", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow), Unit.GPM, ChoiceValidaterFactory.Current.None(), lsuffix, string.Empty, null, 0d);
            Fields.Add(new ObjectListAttributeModel(lDefinition, this, "MaximumFlow"));
         }			
      }
   }
}
