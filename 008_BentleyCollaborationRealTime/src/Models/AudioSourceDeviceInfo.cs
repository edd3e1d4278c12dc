/*
 * Wraps an IceLink source input, which is a capture device, exposing its Id and Name and returning
 * the original through ToIceLink.
 */
namespace Bentley.Collaboration.RealTime.Models
{
    public class AudioSourceDeviceInfo
    {
        private FM.IceLink.SourceInput m_sourceInput;

        internal AudioSourceDeviceInfo(FM.IceLink.SourceInput sourceInput)
        {
            // Null input leaves the field unset instead of throwing.
            if(sourceInput == null)
            {
                return;
            }
            m_sourceInput = sourceInput;
        }

        public string Id
        {
            get
            {
                return m_sourceInput.Id;
            }
        }

        public string Name
        {
            get
            {
                return m_sourceInput.Name;
            }
        }

        /// <summary>
        /// Callers set IsDefault and Native; the constructor leaves them false and null.
        /// </summary>
        public bool IsDefault { get; set; }
        public object Native { get; set; }
        internal FM.IceLink.SourceInput ToIceLink()
        {
            return m_sourceInput;
        }
    }
}
