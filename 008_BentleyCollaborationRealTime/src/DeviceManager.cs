/*
 * Lists the machine's audio capture devices, audio render devices and screens, and keeps one
 * desired choice of each, raising an event when a choice changes. For audio, each public Get
 * method runs two enumerations on the thread pool, one through NAudio and one through IceLink
 * media objects. It keeps the IceLink list and copies the default flag and native handle onto it
 * from NAudio entries with the same display name. The Ensure methods call the matching Get method
 * and then check the stored choice against the fresh list, falling back to the default device or
 * primary screen. A single shared instance, reached through Instance, also relays endpoint
 * notifications from DeviceManagerCallBacks once RegisterAudioDevicesChangedCallBack has run.
 */
using FM.IceLink;
using FM.IceLink.NAudio;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using NAudio.CoreAudioApi;
using NAudio.CoreAudioApi.Interfaces;
using Bentley.Collaboration.RealTime.Media;
using Bentley.Collaboration.RealTime.Models;
using Bentley.Collaboration.RealTime.Providers;

namespace Bentley.Collaboration.RealTime
{
    /// <summary>
    /// DeviceManager service in use to provide information of device with respect to audio and video.
    /// </summary>
    public sealed class DeviceManager
    {
        #region" Life and Death "
        /// <summary>
        /// Separate gates for capture and render enumeration. Concurrent GetAudioSourceInputs calls
        /// run one at a time, and so do GetAudioSinkOutputs calls, but a source listing and a sink
        /// listing can overlap.
        /// </summary>
        private static readonly SemaphoreSlim audioSourcesSemaphoreSlim = new SemaphoreSlim(1);
        private static readonly SemaphoreSlim audioSinksSemaphoreSlim = new SemaphoreSlim(1);

        /// <summary>
        /// Render APIs in the order GetNAudioSinkOutputs tries them. Reordering this array changes
        /// which API supplies the default flag and native handles.
        /// </summary>
        internal RenderApi[] AudioSinkAPIs = new RenderApi[] {
            RenderApi.DirectSound,
            RenderApi.Wave,
            RenderApi.Wasapi,
        };

        /// <summary>
        /// Capture APIs in the order GetNAudioSourceInputs tries them: WASAPI first, WinMM only if
        /// WASAPI throws.
        /// </summary>
        internal CaptureApi[] AudioSourceAPIs = new CaptureApi[] {
            CaptureApi.WASAPI,
            CaptureApi.WinMM
        };

        /// <summary>
        /// Set to whichever API last completed an NAudio enumeration, so it tells which kind of
        /// object the Native values from that listing hold (MMDevice, DirectSoundDeviceInfo or an
        /// int index).
        /// </summary>
        internal RenderApi CurrentAudioSinkAPI;
        internal CaptureApi CurrentAudioSourceAPI;

        /// <summary>
        /// Created lazily by RegisterAudioDevicesChangedCallBack and cleared by
        /// UnRegisterAudioDevicesChangedCallBack. Its lifetime bounds the period in which endpoint
        /// notifications arrive.
        /// </summary>
        private MMDeviceEnumerator m_Enumerator;
        /// <summary>
        /// Receives the endpoint notifications and forwards state changes to this class through its
        /// own event, wired in the constructor.
        /// </summary>
        private DeviceManagerCallBacks m_DeviceManagerCallBacks;
        private AudioSourceDeviceInfo m_DesiredAudioSource;
        private AudioSinkDeviceInfo m_DesiredAudioSink;
        private ScreenInfo m_DesiredVideoSource;

        //
        // Delegate for DesiredAudioSourceChangedEvent that will be fired when the desired audio source has been changed due to user device selection
        // or on some system audio device related settings change event.
        //
        public event EventHandler<AudioSourceDeviceInfo> OnDesiredAudioSourceChanged;

        //
        // Delegate for DesiredAudioSinkChangedEvent that will be fired when the desired audio sink has been changed due to user device selection
        // or on some system audio device related settings change event.
        //
        public event EventHandler<AudioSinkDeviceInfo> OnDesiredAudioSinkChanged;

        //
        // Delegate for DesiredVideoSourceChangedEvent that will be fired when the desired video source has been changed due to user device selection
        // or on some system audio device related settings change event.
        //
        public event EventHandler<ScreenInfo> OnDesiredVideoSourceChanged;

        //
        // Delegate for OnAudioDeviceStateChangedEvent that will be fired when audio device state changed
        //
        public event EventHandler<String> OnAudioDeviceStateChangedEvent;

        //
        // Desired audio source property
        //
        public AudioSourceDeviceInfo DesiredAudioSource
        {
            get
            {
                return m_DesiredAudioSource;
            }
            set
            {
                // Assigning through the property always raises the event, even when the same
                // device is assigned again or value is null. The Ensure methods write the backing
                // field directly so they can choose when to notify.
                m_DesiredAudioSource = value;
                // Raise the event
                if (OnDesiredAudioSourceChanged != null)
                {
                    OnDesiredAudioSourceChanged(this, value);
                }
            }
        }

        //
        // Desired audio sink property
        //
        public AudioSinkDeviceInfo DesiredAudioSink
        {
            get
            {
                return m_DesiredAudioSink;
            }
            set
            {
                m_DesiredAudioSink = value;
                // Raise the event
                if (OnDesiredAudioSinkChanged != null)
                {
                    OnDesiredAudioSinkChanged(this, value);
                }
            }
        }

        //
        // Desired video source property
        //
        public ScreenInfo DesiredVideoSource
        {
            get
            {
                return m_DesiredVideoSource;
            }
            set
            {
                m_DesiredVideoSource = value;
                // Raise the event
                if (OnDesiredVideoSourceChanged != null)
                {
                    OnDesiredVideoSourceChanged(this, value);
                }
            }
        }


        /// <summary>
        /// Singleton instance of the DeviceManager
        /// </summary>
        #region "Singleton Implementation"
        private static readonly object padlock = new object();
        private static DeviceManager instance = null;

        public static DeviceManager Instance
        {
            get
            {
                // The lock is taken on every read, not only the first, so two threads racing on
                // first access still get one shared instance.
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new DeviceManager();
                    }
                    return instance;
                }
            }
        }
        #endregion

        /// <summary>
        /// Without an access modifier the constructor is private, so Instance is the only way to
        /// obtain the object. A failure here is logged and leaves the instance without callbacks.
        /// </summary>
        DeviceManager()
        {
            try
            {
                m_DeviceManagerCallBacks = new DeviceManagerCallBacks();
                // Relays state changes from the callback object to subscribers of
                // OnAudioDeviceStateChangedEvent, which get this manager as sender.
                m_DeviceManagerCallBacks.OnAudioDeviceStateChangedEvent += DeviceManagerCallBacks_OnAudioDeviceStateChangedEvent;
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in DeviceManager constructor.", ex);
            }
        }
        #endregion

        /// <summary>
        /// Registers Audio Devices Changed call back
        /// </summary>  
        public void RegisterAudioDevicesChangedCallBack()
        {
            try
            {
                // Reuses an existing enumerator, so a second call registers the same callback
                // object again on the same enumerator rather than creating a new one.
                if (m_Enumerator == null)
                {
                    m_Enumerator = new MMDeviceEnumerator();
                }
                m_Enumerator.RegisterEndpointNotificationCallback(m_DeviceManagerCallBacks);
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in RegisterAudioDevicesChangedCallBack method of DeviceManager", ex);
            }
        }

        /// <summary>
        /// UnRegisters Audio Devices Changed call back
        /// </summary>
        public void UnRegisterAudioDevicesChangedCallBack()
        {
            try
            {
                // Expects RegisterAudioDevicesChangedCallBack to have run first; otherwise
                // m_Enumerator is null, and the resulting exception is caught and logged. Setting
                // it to null lets a later register call create a fresh enumerator.
                m_Enumerator.UnregisterEndpointNotificationCallback(m_DeviceManagerCallBacks);
                m_Enumerator = null;
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in UnRegisterAudioDevicesChangedCallBack method of DeviceManager", ex);
            }
        }

        /// <summary>
        /// GetAudioSourceInputs methods fethes list of available audio source devices.
        /// </summary>
        public async Task<List<AudioSourceDeviceInfo>> GetAudioSourceInputs()
        {
            // Starts empty, so any failure inside the task yields an empty list rather than null.
            List<AudioSourceDeviceInfo> devices = new List<AudioSourceDeviceInfo>();
            // Task.Run with an async lambda returns a task that completes only when the lambda's
            // awaits finish, so devices is fully populated before it is returned.
            await Task.Run(async () =>
            {
                try
                {
                    Logging.Info("semaphoreSlim wait: GetAudioSourceInputs ()");
                    // The wait sits inside the try, so the finally releases the gate once per
                    // completed wait.
                    await audioSourcesSemaphoreSlim.WaitAsync();
                    Logging.Info("semaphoreSlim start: GetAudioSourceInputs ()");

                    // The NAudio list is used only for its default flag and native handle. The
                    // IceLink list below decides which devices are returned.
                    List<DeviceInfo> _devices = await GetNAudioSourceInputs();
                    devices = await GetIceLinkAudioSourceInputs();
                    foreach (AudioSourceDeviceInfo device in devices)
                    {
                        // Matching is by exact display name, and the first match wins when names
                        // repeat. Example: NAudio entries "Mic (USB)" with IsDefault true and "Mic
                        // (Array)" with false give IceLink device "Mic (USB)" IsDefault true. An
                        // IceLink device with no matching name keeps whatever values its
                        // constructor gave it.
                        DeviceInfo _device = _devices.Where(item => item.DisplayName.Equals(device.Name)).FirstOrDefault();
                        if(_device != null)
                        {
                            device.IsDefault = _device.IsDefault;
                            device.Native = _device.Native;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logging.OperationError("Exception in GetAudioSourceInputs method of DeviceManager.", ex);
                }
                finally
                {
                    // Runs even when enumeration throws, so a failed listing does not block the
                    // next caller.
                    audioSourcesSemaphoreSlim.Release();
                    Logging.Info("semaphoreSlim release: GetAudioSourceInputs ()");
                }
            });

            return devices;
        }

        private Task<List<DeviceInfo>> GetNAudioSourceInputs()
        {
            List<DeviceInfo> devices = new List<DeviceInfo>();
            return Task<List<DeviceInfo>>.Run(() =>
            {
                // The loop variable shadows the CurrentAudioSourceAPI field, which is why the
                // assignment below uses this. Each branch returns on success, so the next API is
                // tried only after an exception.
                foreach (CaptureApi CurrentAudioSourceAPI in AudioSourceAPIs)
                {
                    try
                    {
                        if (CurrentAudioSourceAPI == CaptureApi.WASAPI)
                        {
                            MMDeviceEnumerator enumerator = new MMDeviceEnumerator();
                            // Only active capture endpoints are listed; disabled, unplugged or
                            // absent devices are skipped.
                            MMDeviceCollection deviceCollection = enumerator.EnumerateAudioEndPoints(DataFlow.Capture, DeviceState.Active);
                            foreach (MMDevice device in deviceCollection)
                            {
                                // The default is judged against the Communications role, so a
                                // device that is default only for the Console or Multimedia role
                                // is not marked default.
                                devices.Add(new DeviceInfo { Id = device.ID, DisplayName = device.FriendlyName, IsDefault = device.ID.Equals(enumerator.GetDefaultAudioEndpoint(DataFlow.Capture, Role.Communications).ID), Native = device });
                            }
                            this.CurrentAudioSourceAPI = CurrentAudioSourceAPI;
                            return devices;
                        }
                        else if (CurrentAudioSourceAPI == CaptureApi.WinMM)
                        {
                            // Index 0 is taken as the default, and Native holds the integer index
                            // instead of a device object.
                            for (int i = 0; i < NAudio.Wave.WaveOut.DeviceCount; i++)
                            {
                                devices.Add(new DeviceInfo
                                {
                                    Id = NAudio.Wave.WaveOut.GetCapabilities(i).NameGuid.ToString(),
                                    DisplayName = NAudio.Wave.WaveOut.GetCapabilities(i).ProductName,
                                    IsDefault = i == 0 ? true : false,
                                    Native = i
                                });
                            }

                            this.CurrentAudioSourceAPI = CurrentAudioSourceAPI;
                            return devices;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logs the API name and lets the loop try the next API. If every API
                        // fails, the task returns whatever the list holds at that point.
                        Logging.OperationError(string.Format("{0} NAudio capture devices named could not be fetched.", Enum.GetName(typeof(CaptureApi), CurrentAudioSourceAPI)), ex);
                    }
                }

                return devices;
            });
        }

        private Task<List<AudioSourceDeviceInfo>> GetIceLinkAudioSourceInputs()
        {
            List<AudioSourceDeviceInfo> devices = new List<AudioSourceDeviceInfo>();
            return Task<List<AudioSourceDeviceInfo>>.Run(() =>
            {
                try
                {
                    // A throwaway echo-cancellation context and local media object exist only to
                    // query devices. Both are torn down below once the list is read.
                    Media.AecContext aecContext = new Media.AecContext();
                    LocalScreenMedia localMedia = new LocalScreenMedia(false, true, aecContext);
                    // WaitForResult blocks this pool thread until IceLink answers, which is why
                    // the call runs inside Task.Run. A null result leaves the list empty.
                    SourceInput[] _devices = localMedia.GetAudioSourceInputs().WaitForResult();

                    if (_devices != null)
                    {
                        foreach (SourceInput _device in _devices)
                        {
                            devices.Add(new AudioSourceDeviceInfo(_device));
                        }
                    }
                    // The teardown runs only when nothing above throws. After an exception the
                    // objects are not stopped or destroyed here.
                    aecContext.Destroy();
                    aecContext = null;
                    localMedia.Stop();
                    localMedia.Destroy();
                    localMedia = null;
                }
                catch (Exception ex)
                {
                    Logging.OperationError("Exception in GetIceLinkAudioSourceInputs method of DeviceManager.", ex);
                }

                return devices;

            });
        }

        /// <summary>
        /// This method ensures currently selected AudioSource in deviceManager.
        /// </summary>
        /// <returns></returns>
        public async Task<List<AudioSourceDeviceInfo>> EnsureDesiredAudioSource()
        {
            // Returned as it is if the listing throws, so callers get an empty list rather than
            // null.
            List<AudioSourceDeviceInfo> devices = new List<AudioSourceDeviceInfo>();

            try
            {
                devices = await GetAudioSourceInputs();

                // An empty listing leaves the current choice unchanged and raises no event.
                if (devices != null && devices.Count > 0)
                {
                    if (m_DesiredAudioSource == null)
                    {
                        // The first choice is made silently, with no event. It stays null if no
                        // listed device has IsDefault set.
                        m_DesiredAudioSource = devices.Where(device => device.IsDefault).FirstOrDefault();
                    }
                    else
                    {
                        // Devices are matched by Id here, while the merge in GetAudioSourceInputs
                        // matches by name.
                        AudioSourceDeviceInfo _device = devices.Where(device => device.Id.Equals(m_DesiredAudioSource.Id)).FirstOrDefault();
                        if (_device == null)
                        {
                            // Example: stored Id "A", fresh list "B" (default) and "C". No device
                            // has Id "A", so the choice becomes "B" and subscribers are told. If
                            // "A" is still present nothing changes and no event fires.
                            m_DesiredAudioSource = devices.Where(device => device.IsDefault).FirstOrDefault();

                            // Raise the event
                            if (OnDesiredAudioSourceChanged != null)
                            {
                                OnDesiredAudioSourceChanged(this, m_DesiredAudioSource);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in EnsureDesiredAudioSource method of DeviceManager.", ex);
            }

            return devices;
        }

        /// <summary>
        /// GetAudioSinkOutputs methods fethes list of available audio sink devices.
        /// </summary>
        public async Task<List<AudioSinkDeviceInfo>> GetAudioSinkOutputs()
        {
            // Same pattern as GetAudioSourceInputs, but for render devices under its own
            // semaphore.
            List<AudioSinkDeviceInfo> devices = new List<AudioSinkDeviceInfo>();
            await Task.Run(async () =>
            {
                try
                {
                    Logging.Info("semaphoreSlim wait: GetAudioSinkOutputs ()");
                    await audioSinksSemaphoreSlim.WaitAsync();
                    Logging.Info("semaphoreSlim start: GetAudioSinkOutputs ()");

					// The NAudio listing supplies IsDefault and Native values that are matched
					// onto the IceLink entries by display name.
					List<DeviceInfo> _devices = await GetNAudioSinkOutputs();
                    devices = await GetIceLinkAudioSinkOutputs();
                    foreach (AudioSinkDeviceInfo device in devices)
                    {
                        // First display-name match wins. IceLink render devices with no NAudio
                        // counterpart keep their constructor values.
                        DeviceInfo _device = _devices.Where(item => item.DisplayName.Equals(device.Name)).FirstOrDefault();
                        if (_device != null)
                        {
                            device.IsDefault = _device.IsDefault;
                            device.Native = _device.Native;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logging.OperationError("Exception in GetAudioSinkOutputs method of DeviceManager.", ex);
                }
                finally
                {
                    // Released in finally so a failed render listing does not block later callers.
                    audioSinksSemaphoreSlim.Release();
                    Logging.Info("semaphoreSlim release: GetAudioSinkOutputs ()");
                }
            });

            return devices;
        }

        private Task<List<DeviceInfo>> GetNAudioSinkOutputs()
        {
            List<DeviceInfo> devices = new List<DeviceInfo>();
            return Task<List<DeviceInfo>>.Run(() =>
            {
                // The APIs are tried in array order: DirectSound, then Wave, then Wasapi. The first
                // branch that completes without throwing returns, so later APIs are consulted only
                // after an exception.
                foreach (RenderApi CurrentAudioSinkAPI in AudioSinkAPIs)
                {
                    try
                    {
                        if (CurrentAudioSinkAPI == RenderApi.DirectSound)
                        {
                            // DirectSound reports no default flag, so the first listed device
                            // other than the excluded entry is taken as the default.
                            bool isDefault = true;
                            foreach (NAudio.Wave.DirectSoundDeviceInfo device in NAudio.Wave.DirectSoundOut.Devices)
                            {
                                // The entry named "Primary Sound Driver" is left out here and
                                // again in GetIceLinkAudioSinkOutputs. That keeps both lists in
                                // step for the name matching. Example: "Primary Sound Driver",
                                // "Speakers", "Headset" gives "Speakers" as the default and
                                // "Headset" as not.
                                if (!device.Description.Equals("Primary Sound Driver"))
                                {
                                    devices.Add(new DeviceInfo
                                    {
                                        Id = device.Guid.ToString(),
                                        DisplayName = device.Description,
                                        IsDefault = isDefault,
                                        Native = device
                                    });
                                    // Cleared after the first kept device, so later devices are
                                    // never marked default.
                                    isDefault = false;
                                }
                            }
                            this.CurrentAudioSinkAPI = CurrentAudioSinkAPI;
                            return devices;
                        }
                        else if (CurrentAudioSinkAPI == RenderApi.Wasapi)
                        {
                            MMDeviceEnumerator enumerator = new MMDeviceEnumerator();
                            // Only active render endpoints are enumerated.
                            MMDeviceCollection deviceCollection = enumerator.EnumerateAudioEndPoints(dataFlow: DataFlow.Render, dwStateMask: DeviceState.Active);
                            foreach (MMDevice device in deviceCollection)
                            {
                                // As with capture, the default is the Communications-role
                                // endpoint, which can differ from the Console-role default.
                                devices.Add(new DeviceInfo { Id = device.ID, DisplayName = device.FriendlyName, IsDefault = device.ID.Equals(enumerator.GetDefaultAudioEndpoint(DataFlow.Render, Role.Communications).ID), Native = device });
                            }
                            this.CurrentAudioSinkAPI = CurrentAudioSinkAPI;
                            return devices;
                        }
                        else if (CurrentAudioSinkAPI == RenderApi.Wave)
                        {
                            // On the Wave path the loop walks the WaveIn devices; index 0 is
                            // treated as the default, and Native holds the index.
                            for (int i = 0; i < NAudio.Wave.WaveIn.DeviceCount; i++)
                            {
                                devices.Add(new DeviceInfo
                                {
                                    Id = NAudio.Wave.WaveIn.GetCapabilities(i).NameGuid.ToString(),
                                    DisplayName = NAudio.Wave.WaveIn.GetCapabilities(i).ProductName,
                                    IsDefault = i == 0 ? true : false,
                                    Native = i
                                });
                            }
                            this.CurrentAudioSinkAPI = CurrentAudioSinkAPI;
                            return devices;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.OperationError("Exception in GetNAudioSinkOutputs method of DeviceManager.", ex);
                    }
                }

                return devices;
            });
        }

        private Task<List<AudioSinkDeviceInfo>> GetIceLinkAudioSinkOutputs()
        {
            List<AudioSinkDeviceInfo> devices = new List<AudioSinkDeviceInfo>();
            return Task<List<AudioSinkDeviceInfo>>.Run(() =>
            {
                try
                {
                    // Media objects are built only to read the sink list and are destroyed
                    // afterwards. The sink query goes through a RemoteMedia, while the source
                    // query uses a LocalScreenMedia.
                    Media.AecContext aecContext = new Media.AecContext();
                    Media.RemoteMedia remoteMedia = new Media.RemoteMedia(false, true, aecContext);
                    // Blocks the pool thread until IceLink returns. A null array yields an empty
                    // list.
                    SinkOutput[] _devices = remoteMedia.GetAudioSinkOutputs().WaitForResult();

                    if (_devices != null)
                    {
                        foreach (SinkOutput _device in _devices)
                        {
                            // Uses the same exclusion as the DirectSound branch, so the matching
                            // in GetAudioSinkOutputs is not thrown off by this entry.
                            if (!_device.Name.Equals("Primary Sound Driver"))
                            {
                                devices.Add(new AudioSinkDeviceInfo(_device));
                            }
                        }
                    }
                    // The teardown runs only on the success path. Unlike the source path there is
                    // no Stop call, only Destroy.
                    aecContext.Destroy();
                    aecContext = null;
                    remoteMedia.Destroy();
                    remoteMedia = null;
                }
                catch (Exception ex)
                {
                    Logging.OperationError("Exception in GetIceLinkAudioSinkOutputs method of DeviceManager.", ex);
                }

                return devices;
            });
        }

        /// <summary>
        /// This method ensures currently selected AudioSink in deviceManager.
        /// </summary>
        /// <returns></returns>
        public async Task<List<AudioSinkDeviceInfo>> EnsureDesiredAudioSink()
        {
            // Starts empty, so a failure in GetAudioSinkOutputs still returns a non-null list.
            List<AudioSinkDeviceInfo> devices = new List<AudioSinkDeviceInfo>();

            try
            {
                devices = await GetAudioSinkOutputs();

                // An empty or null listing keeps the current sink and raises nothing.
                if (devices != null && devices.Count > 0)
                {
                    if (m_DesiredAudioSink == null)
                    {
                        // The first selection is stored without an event and is null if no listed
                        // sink has IsDefault set.
                        m_DesiredAudioSink = devices.Where(device => device.IsDefault).FirstOrDefault();
                    }
                    else
                    {
                        // The stored sink is checked by Id against the fresh listing.
                        AudioSinkDeviceInfo _device = devices.Where(device => device.Id.Equals(m_DesiredAudioSink.Id)).FirstOrDefault();
                        if (_device == null)
                        {
                            // The stored sink is gone, so the default sink (possibly null)
                            // replaces it and subscribers are notified. Example: stored Id "X",
                            // list "Y" (default) and "Z" gives "Y" and an event.
                            m_DesiredAudioSink = devices.Where(device => device.IsDefault).FirstOrDefault();

                            // Raise the event
                            if (OnDesiredAudioSinkChanged != null)
                            {
                                OnDesiredAudioSinkChanged(this, m_DesiredAudioSink);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in EnsureDesiredAudioSink method of DeviceManager.", ex);
            }

            return devices;
        }

        /// <summary>
        /// This method fetches all availabe video sources
        /// </summary>
        /// <returns></returns>
        public List<ScreenInfo> GetVideoSourceInputs()
        {
            List<ScreenInfo> devices = new List<ScreenInfo>();

            try
            {
                // Screens come from ScreenProvider. If it throws, the empty list is returned and
                // the error is logged.
                devices = ScreenProvider.Instance.GetAllScreens();
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in GetVideoSourceInputs method of DeviceManager.", ex);
            }

            return devices;
        }

        /// <summary>
        /// This method ensures currently selected VideoSource in deviceManager.
        /// </summary>
        /// <returns></returns>
        public List<ScreenInfo> EnsureDesiredVideoSource()
        {
            List<ScreenInfo> devices = new List<ScreenInfo>();

            try
            {
                devices = GetVideoSourceInputs();

                // With no screens listed, the current video choice is left as it is.
                if (devices != null && devices.Count > 0)
                {
                    if (m_DesiredVideoSource == null)
                    {
                        // The initial choice is the primary screen, set silently without an event.
                        m_DesiredVideoSource = devices.Where(device => device.IsPrimary).FirstOrDefault();
                    }
                    else
                    {
                        // Screens are matched by DeviceName, since ScreenInfo has no Id here.
                        ScreenInfo _device = devices.Where(device => device.DeviceName.Equals(m_DesiredVideoSource.DeviceName)).FirstOrDefault();
                        if (_device == null)
                        {
                            // The stored screen is gone, so the primary screen (null if none is
                            // marked primary) takes its place and subscribers are told.
                            m_DesiredVideoSource = devices.Where(device => device.IsPrimary).FirstOrDefault();

                            // Raise the event
                            if (OnDesiredVideoSourceChanged != null)
                            {
                                OnDesiredVideoSourceChanged(this, m_DesiredVideoSource);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in EnsureDesiredVideoSource method of DeviceManager.", ex);
            }

            return devices;
        }

        /// <summary>
        /// This handler fires when Audio Device state changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">Id of audio device that has been changed</param>
        private void DeviceManagerCallBacks_OnAudioDeviceStateChangedEvent(object sender, string e)
        {
            // Subscriber exceptions are caught and logged here, so they do not propagate back into
            // DeviceManagerCallBacks.
            try
            {
                // Raise the event
                if (OnAudioDeviceStateChangedEvent != null)
                {
                    OnAudioDeviceStateChangedEvent(this, e);
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in DeviceManagerCallBacks_OnAudioDeviceStateChangedEvent of DeviceManager.", ex);
            }
        }
    }
}
