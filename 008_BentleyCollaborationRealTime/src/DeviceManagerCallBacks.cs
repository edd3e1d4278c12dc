/*
 * Receives Windows Core Audio endpoint notifications through NAudio's IMMNotificationClient and
 * forwards only device state changes to subscribers; the other notifications are ignored.
 * Subscribing and unsubscribing lock on this instance.
 */
using System;

using NAudio.CoreAudioApi;
using NAudio.CoreAudioApi.Interfaces;

namespace Bentley.Collaboration.RealTime
{
    internal class DeviceManagerCallBacks : IMMNotificationClient
    {

        private EventHandler<string> OnAudioDeviceStateChanged;
        /// <summary>
        /// Both accessors lock the same instance, so concurrent subscribe and unsubscribe calls
        /// cannot overwrite each other's combined delegate.
        /// </summary>
        public event EventHandler<string> OnAudioDeviceStateChangedEvent
        {
            add
            {
                lock (this)
                {
                    OnAudioDeviceStateChanged += value;
                }
            }
            remove
            {
                lock (this)
                {
                    OnAudioDeviceStateChanged -= value;
                }
            }
        }

        void IMMNotificationClient.OnDefaultDeviceChanged(DataFlow flow, Role role, string defaultDeviceId)
        {

        }

        void IMMNotificationClient.OnDeviceAdded(string pwstrDeviceId)
        {

        }

        void IMMNotificationClient.OnDeviceRemoved(string deviceId)
        {

        }

        void IMMNotificationClient.OnDeviceStateChanged(string deviceId, DeviceState newState)
        {
            try
            {
                // Subscribers get this instance as sender and only the device id; newState is not
                // passed on.
                if (OnAudioDeviceStateChanged != null)
                    OnAudioDeviceStateChanged(this, deviceId);
            }
            catch (Exception e)
            {
                // Handler exceptions are logged and swallowed so they do not escape this callback.
                Logging.OperationError("Exception in OnDeviceStateChanged of DeviceManagerCallBacks", e);
            }
        }

        void IMMNotificationClient.OnPropertyValueChanged(string pwstrDeviceId, PropertyKey key)
        {

        }
    }

}
