/*
 * Copies InRoads channels into the model's channel elements, walking ImportProject.ChannelMap. For
 * each element, SetData first lets the base importer write the common link data. When the element
 * is an InRoadsChannel, it then adds a notes text and the shape and dimensions from
 * SetPhysicalProperties. UDX fields are imported for every element, channel or not.
 */
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.Support.Support;
using System;
using System.Collections;

namespace Syrofen.StormSewer.Support.InRoads.Import
{
    public class InRoadsChannelImporter : InRoadsLinkImporter
    {
        public InRoadsChannelImporter(InRoadsImportProject pProj, InRoadsElementProcessor processor)
            : base(pProj, processor, Syrofen.Domain.DomainElementType.ChannelElementManager)
        {
        }

        protected override void SetData(InRoadsElement pElement)
        {
            base.SetData(pElement);
            InRoadsChannel channel = pElement as InRoadsChannel;
            if (channel != null)
            {          
                SetValue("Notes", CurrentId, TextManager.Current["ImportedInRoadsElementNotes"]);
                SetPhysicalProperties(channel);
            }
            ImportUDXFields(pElement);
        }

        protected override IDictionaryEnumerator GetEnumerator()
        {
            return ImportProject.ChannelMap.GetEnumerator();
        }

        protected void SetPhysicalProperties(InRoadsChannel channel)
        {
            SetValue("Physical_Material", CurrentId, channel.Material);
            SetValue("Physical_ManningsN", CurrentId, channel.Roughness);
            // The barrel count is always 1.
            SetValue("Physical_NumberOfBarrels", CurrentId, 1);

            // Shape names are compared with case. "V-Shaped" with equal side slopes gives a
            // triangle, and with unequal slopes a zero-width trapezoid. "Trapezoidal" gives a full
            // trapezoid, and every other name gives a rectangle.
            if (channel.Shape.Equals("V-Shaped") && channel.LeftSlope == channel.RightSlope)
            {
                // Use Triangular Channel
                SetValue("ConduitShape", CurrentId, (int)ConduitShapeType.TriangularChannel);
                // Each side spans MaxDepth / LeftSlope horizontally. A depth of 2 and a slope of
                // 0.5 give a top width of 2 × 2 / 0.5 = 8.
                double triangleWidth = channel.MaxDepth * 2 / channel.LeftSlope;
                Processor.SetValue("ConduitRise", CurrentId, channel.MaxDepth );
                Processor.SetValue("ConduitSpan", CurrentId, triangleWidth );
            }
            else if (channel.Shape.Equals("V-Shaped") && channel.LeftSlope != channel.RightSlope)
            {
                // Use Trapezoidal Channel
                SetValue("ConduitShape", CurrentId, (int)ConduitShapeType.TrapezoidalChannel);
                // Slopes are scaled by 100, so 0.5 is written as 50.
                Processor.SetValue("TrapezoidalChannelType_LeftSideSlope", CurrentId, channel.LeftSlope * 100.0);
                Processor.SetValue("TrapezoidalChannelType_RightSideSlope", CurrentId, channel.RightSlope * 100.0);
                // An unequal V shape is modelled as a trapezoid with a zero base width, which
                // gives a sharp V.
                Processor.SetValue("TrapezoidalChannelType_BaseWidth", CurrentId, 0.0);
                SetValue("ConduitRise", CurrentId, channel.MaxDepth);
            }
            else if (channel.Shape.Equals("Trapezoidal"))
            {
                // Use Trapezoidal Channel
                SetValue("ConduitShape", CurrentId, (int)ConduitShapeType.TrapezoidalChannel);
                Processor.SetValue("TrapezoidalChannelType_LeftSideSlope", CurrentId, channel.LeftSlope * 100.0);
                Processor.SetValue("TrapezoidalChannelType_RightSideSlope", CurrentId, channel.RightSlope * 100.0);
                // Unlike the V case, the base width comes from the channel's Width.
                Processor.SetValue("TrapezoidalChannelType_BaseWidth", CurrentId, channel.Width);
                SetValue("ConduitRise", CurrentId, channel.MaxDepth);
            }
            else
            {
                // Use Rectangular Channel
                SetValue("ConduitShape", CurrentId, (int)ConduitShapeType.RectangularChannel);
                // A rectangle also catches unknown shape names, so they are imported with the
                // channel's depth and width.
                SetValue("ConduitRise", CurrentId, channel.MaxDepth);
                SetValue("ConduitSpan", CurrentId, channel.Width);                
            }
        }

        protected override string StatusFieldName
        {
            get { return "Design_DesignConduit"; }
        }

    }
}
