/*
 * Holds ground-profile settings, an elevation data type and a station, elevation and depth curve,
 * and stores them through XML storage streams. Write puts the data type in an attribute and the
 * curve inside a StationElevationDepthCurve child element; Read follows the same order, stepping
 * into the child, letting the curve read its rows, and stepping out. The curve is created on first
 * access, and Clone and CopyFrom carry both values to another instance.
 */
using Syrofen.Support.Storage;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain
{
    public class GroundProfileOptions : IGroundProfileOptions
    {
        #region class data

        private IStationElevationDepthCurve m_elevationDepthCurve;
        private ElevationDataType m_elevationDataType;
        #endregion

        public GroundProfileOptions()
        {
        }

        #region IGroundProfileOptions Members

        public IStationElevationDepthCurve GroundElevationCurve
        {
            get
            {
                // Created on first access so Write, Read and CopyFrom always have a curve to work
                // with, even right after construction.
                if (m_elevationDepthCurve == null)
                {
                    m_elevationDepthCurve = new StationElevationDepthElementManager();
                }

                return m_elevationDepthCurve;
            }
        }
        public ElevationDataType ElevationDataType
        {
            get { return m_elevationDataType; }
            set { m_elevationDataType = value; }
        }

        #endregion

        #region IStorageElement Members

        public int Id
        {
            get { return 1; }
        }
        public bool LazyRead
        {
            get { return false; }
        }

        public void Write(IStorageWriteStream astream)
        {
            // Only XML storage streams are supported; any other stream makes the cast throw
            // InvalidCastException.
            IStorageXmlWriteStream writeStream = (IStorageXmlWriteStream)astream;

            writeStream.WriteAttribute("ElevationDataType", (int)ElevationDataType);

            writeStream.WriteStartElement("StationElevationDepthCurve");
            GroundElevationCurve.Write(astream);
            writeStream.WriteEndElement();//StationElevationDepthCurve
        }

        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream readStream = (IStorageXmlReadStream)astream;

            // A missing attribute reads as 0 and is cast to that enum value.
            ElevationDataType = (ElevationDataType)(readStream.ReadIntAttribute("ElevationDataType", 0));

            //StationElevationDepthCurve:
            readStream.NextContentNode(); //move to 'StationElevationDepthCurve' start node
            GroundElevationCurve.Read(astream, aiVersion);
            // With N rows the reader moves onto the child start node, the curve's Read advances N
            // more nodes, and one more step lands on the end node; for example 2 rows give start,
            // i0, i1, end. With zero rows that last step is skipped.
            if (GroundElevationCurve.Count > 0)
            {
                readStream.NextContentNode(); //move to end node
            }
        }

        public int Version
        {
            get { return 1; }
        }

        #endregion

        #region IPostReadProcess Members

        public void PostRead()
        {
            ;
        }

        #endregion

        #region INamable Members

        public string Name
        {
            get { return "GroundProfileOptions"; }
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Deep-copies the curve, but leaves it null in the clone when it was never created here.
        /// </summary>
        public object Clone()
        {
            GroundProfileOptions groundProfileOptions = new GroundProfileOptions();
            groundProfileOptions.m_elevationDepthCurve = m_elevationDepthCurve == null ? null : (IStationElevationDepthCurve)m_elevationDepthCurve.Clone();
            groundProfileOptions.m_elevationDataType = m_elevationDataType;

            return groundProfileOptions;
        }

        public void CopyFrom(object groundProfileOptions)
        {
            GroundProfileOptions copyFrom = groundProfileOptions as GroundProfileOptions;
            if (copyFrom != null)
            {
                // This goes through the GroundElevationCurve getter so the target curve exists
                // first. The source curve is also read through its getter, so an empty curve is
                // copied when it was never created; the curve's CopyFrom ignores any argument that
                // is not a StationElevationDepthElementManager.
                this.GroundElevationCurve.CopyFrom(copyFrom.GroundElevationCurve);
                this.m_elevationDataType = copyFrom.m_elevationDataType;
            }
        }
        #endregion
    }
}
