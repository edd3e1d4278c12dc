/*
 * Wraps an IceLink sink output, which is a playback device, exposing its Id and Name and returning
 * the original through ToIceLink.
 */
namespace Bentley.Collaboration.RealTime.Models
{
    public class AudioSinkDeviceInfo
    {
        private FM.IceLink.SinkOutput m_sinkOutput;

        internal AudioSinkDeviceInfo(FM.IceLink.SinkOutput sinkOutput)
        {
            // Null input leaves the field unset instead of throwing.
            if (sinkOutput == null)
            {
                return;
            }

            m_sinkOutput = sinkOutput;
        }

        public string Id
        {
            get
            {
                return m_sinkOutput.Id;
            }
        }

        public string Name
        {
            get
            {
                return m_sinkOutput.Name;
            }
        }

        public bool IsDefault { get; set; }
        /// <summary>
        /// MusicPlayer reads this value as a DirectSound device, an MMDevice or an int device
        /// number, depending on the render API.
        /// </summary>
        public object Native { get; set; }
        internal FM.IceLink.SinkOutput ToIceLink()
        {
            return m_sinkOutput;
        }
    }
}
