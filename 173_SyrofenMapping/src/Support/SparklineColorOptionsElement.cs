/*
 * Holds two sparkline colours that start from the global user options and are stored as attributes
 * of an XML storage element. The constructor copies the global minimum and maximum colours, Read
 * replaces them from the stream, and Write stores the current values. Both stream methods cast to
 * the XML stream interfaces, which throws InvalidCastException for any other stream type.
 */
using Syrofen.Framework.Application;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
    public class SparklineColorOptionsElement : Syrofen.Support.Storage.StorageElementBase
    {
        IGlobalUserOptions m_globalOptions;
        private DrawingColor m_colorSparklineMin;
        private DrawingColor m_colorSparklineMax;

        public SparklineColorOptionsElement(IGlobalUserOptions globalOptions)
        {
            m_globalOptions = globalOptions;
            SparklineMinColor = GlobalOptions.SparklineMinColor;
            SparklineMaxColor = GlobalOptions.SparklineMaxColor;
        }

        IGlobalUserOptions GlobalOptions { get { return m_globalOptions; } }

        public override void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream stream = (IStorageXmlReadStream)astream;

            // The current global colour is passed as the second argument, the same value the
            // constructor starts from.
            SparklineMinColor = stream.ReadDrawingColorAttribute("SparklineMinColor", GlobalOptions.SparklineMinColor);
            SparklineMaxColor = stream.ReadDrawingColorAttribute("SparklineMaxColor", GlobalOptions.SparklineMaxColor);
        }

        public override void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream stream = (IStorageXmlWriteStream)astream;

            // These attribute names match the ones Read looks up, so a written element reads back
            // the same colours.
            stream.WriteAttribute("SparklineMinColor", SparklineMinColor);
            stream.WriteAttribute("SparklineMaxColor", SparklineMaxColor);
        }

        public override int Id
        {
            get 
            { 
                return 55; 
            }
        }

        public override string Name
        {
            get
            {
                return "SparklineColorOptions";
            }

            // The setter ignores its value, so the name stays fixed.
            set
            {
            }
        }

        public override int Version
        {
            get 
            { 
                return 1; 
            }
        }

        public DrawingColor SparklineMinColor
        {
            get
            {
                return m_colorSparklineMin;
            }

            set
            {
                m_colorSparklineMin = value;
            }
        }

        public DrawingColor SparklineMaxColor
        {
            get 
            {
                return m_colorSparklineMax;
            }
            
            set
            {
                m_colorSparklineMax = value;
            }
        }     
    }
}
