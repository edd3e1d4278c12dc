/*
 * Picks the echo-cancellation processor, DMO when the platform supports it and software otherwise,
 * and an NAudio sink for the output mixer.
 */
using FM.IceLink;
using FM.IceLink.AudioProcessing;

namespace Bentley.Collaboration.RealTime.Media
{
    public class AecContext : FM.IceLink.AecContext
    {
        protected override AecPipe CreateProcessor()
        {
            if (FM.IceLink.Dmo.AecProcessor.IsSupported())
            {
                return new FM.IceLink.Dmo.AecProcessor();
            }
            else
            {
                // 16000 Hz mono matches the NAudio capture config that LocalMedia uses when echo
                // cancellation is on.
                return new FM.IceLink.AudioProcessing.AecProcessor(new AudioConfig(16000, 1));
            }
        }

        protected override AudioSink CreateOutputMixerSink(AudioConfig config)
        {
            return new FM.IceLink.NAudio.Sink(config);
        }
    }
}
