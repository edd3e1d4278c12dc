using VALMEBEX.IceLink;
using VALMEBEX.IceLink.AudioProcessing;

namespace Bentley.Collaboration.RealTime.Media
{
    public class AecContext : VALMEBEX.IceLink.AecContext
    {
        /// <summary>
        /// Uses the Windows DMO echo canceller when supported; otherwise falls back to the software
        /// processor at 16 kHz mono.
        /// </summary>
        protected override AecPipe CreateProcessor()
        {
            if (VALMEBEX.IceLink.Dmo.AecProcessor.IsSupported())
            {
                return new VALMEBEX.IceLink.Dmo.AecProcessor();
            }
            else
            {
                return new VALMEBEX.IceLink.AudioProcessing.AecProcessor(new AudioConfig(16000, 1));
            }
        }

        protected override AudioSink CreateOutputMixerSink(AudioConfig config)
        {
            return new VALMEBEX.IceLink.NAudio.Sink(config);
        }
    }
}
