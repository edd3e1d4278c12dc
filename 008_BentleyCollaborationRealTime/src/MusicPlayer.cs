/*
 * Plays one audio file in a loop through NAudio, following the playback device the user picks. The
 * constructor opens the file with a MediaFoundationReader and subscribes to device changes. Play
 * tries the render APIs that DeviceManager lists until one starts, and records it so Stop can tear
 * down the matching output. Each output's PlaybackStopped handler rewinds the reader and plays
 * again, which keeps the sound looping until Stop unhooks it. A device change calls Restart.
 * Dispose only unsubscribes, so Stop must be called to release the output.
 */
using System;
using NAudio.Wave;
using NAudio.CoreAudioApi;

namespace Bentley.Collaboration.RealTime
{
	public class MusicPlayer : IDisposable
	{
		/// <summary>
		/// Latency in milliseconds, passed to each output type: DirectSound, WASAPI and WaveOut's
		/// DesiredLatency.
		/// </summary>
		static int m_Latency = 100;

		/// <summary>
		/// The render API that last started successfully; Stop uses it to choose which output to
		/// destroy.
		/// </summary>
		FM.IceLink.NAudio.RenderApi m_API;

		/// <summary>
		/// One reader is shared by whichever output is active; the stop handlers rewind it by
		/// setting Position to 0.
		/// </summary>
		MediaFoundationReader m_MediaFoundationReader;
		DirectSoundOut m_DirectSoundOut;
		WasapiOut m_WasapiOut;
		WaveOutEvent m_WaveOut;

		public MusicPlayer(string file)
		{
			// If opening the file throws, the error is only logged, the reader stays null and the
			// device subscription is never made.
			try
			{
				// read a mp3, m4a, or wav file				
				m_MediaFoundationReader = new MediaFoundationReader(file);

				// subscribe to changes in user selected playback device
				DeviceManager.Instance.OnDesiredAudioSinkChanged += Instance_OnDesiredAudioSinkChanged;
			}
			catch (Exception e)
			{
				Logging.OperationError("Exception in constructor of MusicPlayer.", e);
			}
		}

		/// <summary>
		/// stop and dispose of resources
		/// </summary>
		public void Dispose()
		{
			try
			{
				DeviceManager.Instance.OnDesiredAudioSinkChanged -= Instance_OnDesiredAudioSinkChanged;
			}
			catch (Exception e)
			{
				Logging.OperationError("Exception in Dispose method of MusicPlayer.", e);
			}
		}

		/// <summary>
		/// try to play using the API's in order, stopping at first success
		/// </summary>
		public void Play()
		{
			// When a device is selected, the check below replaces the loop variable, so every pass
			// tries CurrentAudioSinkAPI. The list order only matters when no device is selected.
			foreach (FM.IceLink.NAudio.RenderApi api in DeviceManager.Instance.AudioSinkAPIs)
			{
				try
				{
					FM.IceLink.NAudio.RenderApi currentApi = api;

					//if user has selected a device ...
					if (DeviceManager.Instance.DesiredAudioSink != null && DeviceManager.Instance.DesiredAudioSink.Native != null)
					{
						currentApi = DeviceManager.Instance.CurrentAudioSinkAPI;
					}

					if (currentApi == FM.IceLink.NAudio.RenderApi.DirectSound)
					{
						InitializeDirectSound();
					}
					else if (currentApi == FM.IceLink.NAudio.RenderApi.Wasapi)
					{
						InitializeWasapi();
					}
					else if (currentApi == FM.IceLink.NAudio.RenderApi.Wave)
					{
						InitializeWave();
					}
					else
					{
						// An API value outside the three handled ones counts as a failure, so the
						// loop logs it and moves on.
						throw new Exception("Unrecognized API.");
					}

					Logging.Info(string.Format("NAudio music player initialized using {0}.", Enum.GetName(typeof(FM.IceLink.NAudio.RenderApi), currentApi)));

					//success
					m_API = currentApi;
					// m_API is recorded only after an output starts; a failed attempt leaves the
					// earlier value in place.
					return;
				}
				catch (Exception e)
				{
					Logging.OperationError(string.Format("{0} NAudio music player could not be initialized.",
                        Enum.GetName(typeof(FM.IceLink.NAudio.RenderApi), api)), e);
				}
			}

			//all failed
			throw new Exception("NAudio music player could not be initialized.");
		}

		/// <summary>
		/// stop and dispose of the player
		/// </summary>
		public void Stop()
		{
			// Only the output matching m_API is destroyed. The reader stays open and keeps its
			// position, so a later Play resumes from that point.
			try
			{
                if(m_API == FM.IceLink.NAudio.RenderApi.DirectSound)
                {
                    DestroyDirectSound();
                }
                else if(m_API == FM.IceLink.NAudio.RenderApi.Wasapi)
                {
                    DestroyWasapi();
                }
                else if (m_API == FM.IceLink.NAudio.RenderApi.Wave)
                {
                    DestroyWave();
                }
            }
			catch (Exception e)
			{
				Logging.OperationError("Exception in Stop method of MusicPlayer.", e);
			}
		}
		/// <summary>
		/// stop, then start
		/// </summary>
		public void Restart()
		{
			try
			{
				// Stop runs first so the old output is unhooked and disposed before Play opens a
				// new one on the newly selected device.
				Stop();
				// If every API fails, Play's exception is logged below instead of escaping
				// Restart.
				Play();
			}
			catch (Exception e)
			{
				Logging.OperationError("Exception in Restart method of MusicPlayer.", e);
			}
		}

		#region DirectSound

		void InitializeDirectSound()
		{
			try
			{
				// Native must be a DirectSoundDeviceInfo here. For any other type the as-cast
				// gives null and reading Guid throws, which Play counts as this API failing.
				if(DeviceManager.Instance.DesiredAudioSink != null && DeviceManager.Instance.DesiredAudioSink.Native != null)
				{
                    //use specific device
                    DirectSoundDeviceInfo directSoundDeviceInfo = (DeviceManager.Instance.DesiredAudioSink.Native as DirectSoundDeviceInfo);
                    m_DirectSoundOut = new DirectSoundOut(directSoundDeviceInfo.Guid, m_Latency);
                } else
                {
                    //use default
                    m_DirectSoundOut = new DirectSoundOut(m_Latency);
                }

                m_DirectSoundOut.Init(m_MediaFoundationReader);
                m_DirectSoundOut.Play();
                m_DirectSoundOut.PlaybackStopped += DirectSoundStopped;
            }
            catch (Exception e)
			{
				Logging.OperationError("execute InitializeDirectSound () in MusicPlayer", e);
				// Rethrown so Play's loop can log the failure and try the next API.
				throw;
			}
		}

		void DirectSoundStopped(object sender, NAudio.Wave.StoppedEventArgs e)
		{
			try
			{
				//hack: playback with DirectSound will stop after about 18 seconds, restarting prevents this
				Logging.Debug(string.Format("DirectSound playback stopped. Restarting...", e.Exception));
				// Rewinding to 0 before Play makes the file start over, so the output loops
				// instead of replaying from the end.
				m_DirectSoundOut.Stop();
				m_MediaFoundationReader.Position = 0;
				m_DirectSoundOut.Play();
			}
			catch (Exception ex)
			{
				Logging.OperationError("execute event DirectSoundStopped () in MusicPlayer", ex);
			}
		}
		void DestroyDirectSound()
		{
			try
			{
				if(m_DirectSoundOut != null)
				{
					// The handler is removed before Stop; otherwise the PlaybackStopped raised by
					// Stop would restart playback.
					m_DirectSoundOut.PlaybackStopped -= DirectSoundStopped;
					m_DirectSoundOut.Stop();
					m_DirectSoundOut.Dispose();
				}
			}
			catch (Exception e)
			{
				Logging.OperationError("execute method DestroyDirectSound () in MusicPlayer", e);
			}
		}

		#endregion

		#region WASAPI

		void InitializeWasapi()
		{
			try
			{
				if (DeviceManager.Instance.DesiredAudioSink != null && DeviceManager.Instance.DesiredAudioSink.Native != null)
				{
					//use specific device
					MMDevice device = (DeviceManager.Instance.DesiredAudioSink.Native as MMDevice);
                    // The true argument selects event sync, and shared mode lets other
                    // applications use the device at the same time.
                    m_WasapiOut = new WasapiOut(device, AudioClientShareMode.Shared, true, m_Latency);
                }
                else
				{
					//use default
					m_WasapiOut = new WasapiOut(AudioClientShareMode.Shared, m_Latency);
				}

				m_WasapiOut.Init(m_MediaFoundationReader);
				m_WasapiOut.Play();
				m_WasapiOut.PlaybackStopped += WasapiStopped;
			}
			catch (Exception e)
			{
				Logging.OperationError("execute InitializeWasapi () in MusicPlayer", e);
				throw;
			}
		}

		void WasapiStopped(object sender, StoppedEventArgs e)
		{
			try
			{
				//hack: playback will sometimes stop after about 18 seconds, restarting prevents this
				Logging.Debug(string.Format("WASAPI playback stopped. Restarting...", e.Exception));
				m_WasapiOut.Stop();
				m_MediaFoundationReader.Position = 0;
				m_WasapiOut.Play();
			}
			catch (Exception ex)
			{
				Logging.OperationError("execute event WasapiStopped () in MusicPlayer", ex);
			}
		}

		void DestroyWasapi()
		{
			try
			{
				if(m_WasapiOut != null)
				{
					m_WasapiOut.PlaybackStopped -= WasapiStopped;
					m_WasapiOut.Stop();
					m_WasapiOut.Dispose();
				}
			}
			catch (Exception e)
			{
				Logging.OperationError("execute DestroyWasapi () in MusicPlayer", e);
			}
		}

		#endregion

		#region Wave

		void InitializeWave()
		{
			try
			{
				m_WaveOut = new WaveOutEvent();
				m_WaveOut.DesiredLatency = m_Latency;

				if (DeviceManager.Instance.DesiredAudioSink != null && DeviceManager.Instance.DesiredAudioSink.Native != null)
				{
					// For WaveOut, Native must be a boxed int device number; the unboxing cast
					// throws if it holds anything else.
					m_WaveOut.DeviceNumber = (int)DeviceManager.Instance.DesiredAudioSink.Native;
				}
				else
				{
					m_WaveOut.DeviceNumber = 0; //default
                }

				m_WaveOut.Init(m_MediaFoundationReader);
				m_WaveOut.Play();
				m_WaveOut.PlaybackStopped += WaveStopped;
			}
			catch (Exception e)
			{
				Logging.OperationError("execute InitializeWave () in MusicPlayer", e);
				throw;
			}
		}

		void WaveStopped(object sender, NAudio.Wave.StoppedEventArgs e)
		{
			try
			{
				//hack: playback will sometimes stop after about 18 seconds, restarting prevents this
				Logging.Debug(string.Format("Wave playback stopped. Restarting... {0}", e.Exception));
				m_WaveOut.Stop();
				m_MediaFoundationReader.Position = 0;
				m_WaveOut.Play();
			}
			catch (Exception ex)
			{
				Logging.OperationError("execute event WaveStopped () in MusicPlayer", ex);
			}
		}

		void DestroyWave()
		{
			try
			{
				if (m_WaveOut != null)
				{
					m_WaveOut.PlaybackStopped -= WaveStopped;
					m_WaveOut.Stop();
					m_WaveOut.Dispose();
				}
			}
			catch (Exception e)
			{
				Logging.OperationError("execute DestroyWave () in MusicPlayer", e);
			}
		}

		#endregion

		void Instance_OnDesiredAudioSinkChanged(object sender, Models.AudioSinkDeviceInfo e)
		{
			try
			{
				// Runs on each change of the desired sink: it tears down the current output and
				// replays on the new device.
				Restart();
			}
			catch (Exception ex)
			{
				Logging.OperationError("Exception in Instance_OnDesiredAudioSinkChanged event of MusicPlayer.", ex);
			}
		}
	}
}
