/*
 * Holds the horizontal and vertical axis settings of a canvas. Each axis object is created on
 * first access to its property and filled with that direction's defaults. The properties therefore
 * never return null, while the private fields stay null until first access. Write nests each
 * axis's own output inside a wrapper element, and Read steps through the stream in the same order,
 * horizontal first.
 */
using Syrofen.Support.Support;  
using Syrofen.Support.User;
using Syrofen.Support.Storage;
using System;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain
{
    public class CanvasAxisOptions : ICanvasAxisOptions   
    {
        #region Constructors

        public CanvasAxisOptions()
        {

        }
        
        #endregion

        #region IStorageAtom Members

        public void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream xmlStream = (IStorageXmlWriteStream)astream;

            xmlStream.WriteStartElement("HorizontalAxisOptions");
            this.HorizontalAxisOptions.Write(astream);
            xmlStream.WriteEndElement();

            xmlStream.WriteStartElement("VerticalAxisOptions");
            this.VerticalAxisOptions.Write(astream);
            xmlStream.WriteEndElement();

        }


        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream xmlStream = (IStorageXmlReadStream)astream;

            // The NextContentNode calls around each axis read step over the wrapper elements that
            // Write emits, so Write's nesting and this sequence have to change together.
            xmlStream.NextContentNode();
            this.HorizontalAxisOptions.Read(astream, aiVersion);
            xmlStream.NextContentNode();
            xmlStream.NextContentNode();
            this.VerticalAxisOptions.Read(astream, aiVersion);
            xmlStream.NextContentNode();
        }

        #endregion

        #region ICloneable Members


        public object Clone()
        {
            CanvasAxisOptions cao = new CanvasAxisOptions();

            // An axis that was never accessed stays null in the clone too, so the clone also
            // builds its defaults on first access.
            cao.m_axisHorizontal = this.m_axisHorizontal != null ? (IAxisOptions)this.m_axisHorizontal.Clone() : null;
            cao.m_axisVertical = this.m_axisVertical != null ? (IAxisOptions)this.m_axisVertical.Clone() : null;

            return cao;
        }


        public void CopyFrom(object axisOptions)
        {
            CanvasAxisOptions cao = axisOptions as CanvasAxisOptions;
            if (cao != null)
            {
                // Going through the properties creates default axes on either side that were not
                // yet built. An argument that is not a CanvasAxisOptions leaves this instance
                // unchanged.
                this.HorizontalAxisOptions.CopyFrom(cao.HorizontalAxisOptions);
                this.VerticalAxisOptions.CopyFrom(cao.VerticalAxisOptions);
            }
        }
        #endregion

        #region ICanvasAxisOptions Members

        public IAxisOptions HorizontalAxisOptions
        {
            get
            {
                if (this.m_axisHorizontal == null)
                {
                    m_axisHorizontal = new AxisOptions();

                    SetDefaultHorizontalAxisOptions(m_axisHorizontal);
                }

                return m_axisHorizontal;
            }
        }

        private void SetDefaultHorizontalAxisOptions(IAxisOptions axisOptions)
        {
            // Horizontal defaults span 0 to 400 with automatic scaling. The increments 50 (US) and
            // 25 (metric) are also stored as the default increments.
            axisOptions.DirectionType = AxisDirectionType.Horizontal;
            axisOptions.AutomaticScaling = true;
            axisOptions.Minimum = 0.0;
            axisOptions.Maximum = 400;
            axisOptions.USIncrement = 50;
            axisOptions.MetricIncrement = 25;     
            axisOptions.USScale = 40;
            axisOptions.MetricScale = 5;
            axisOptions.DefaultMetricIncrement = 25;
            axisOptions.DefaultUSIncrement = 50;
        }

        public IAxisOptions VerticalAxisOptions
        {
            get
            {
                if (this.m_axisVertical == null)
                {
                    m_axisVertical = new AxisOptions();

                    SetDefaultVerticalAxisOptions(m_axisVertical);
                }

                return m_axisVertical;
            }
        }

        private void SetDefaultVerticalAxisOptions(IAxisOptions axisOptions)
        {
            // Vertical defaults span 0 to 40, a tenth of the horizontal range. The increments 5
            // (US) and 1 (metric) are mirrored into the default increments.
            axisOptions.DirectionType = AxisDirectionType.Vertical;
            axisOptions.AutomaticScaling = true;
            axisOptions.Minimum = 0.0;
            axisOptions.Maximum = 40;
            axisOptions.USIncrement = 5;
            axisOptions.MetricIncrement = 1;
            axisOptions.USScale = 4;
            axisOptions.MetricScale = .5;
            axisOptions.DefaultMetricIncrement = 1;
            axisOptions.DefaultUSIncrement = 5;
        }

        #endregion

        #region INamable Members

        public string Name
        {
            get { return "CanvasAxisOptions"; }
        }

        #endregion

        #region Fields

        private IAxisOptions m_axisHorizontal;
        private IAxisOptions m_axisVertical;

        #endregion
    }
}
