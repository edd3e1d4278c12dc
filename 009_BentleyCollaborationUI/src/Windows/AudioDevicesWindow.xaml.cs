/*
 * Shows the audio input and output devices in two combo boxes, keeps their selections in step with
 * DeviceManager's desired source and sink, and writes the user's picks back to it. On load, both
 * lists are filled under a static semaphore while a loading grid is shown, and then the window
 * subscribes to device-state and desired-device events. Closing unsubscribes from them. A
 * device-state change refills both lists. A desired-device change only reselects, and refetches a
 * list when the device is missing from it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Bentley.Collaboration.RealTime;
using Bentley.Collaboration.RealTime.Models;
using Bentley.Collaboration.UI.Utilities;

namespace Bentley.Collaboration.UI.Windows
{
    /// <summary>
    /// AudioDevicesWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AudioDevicesWindow
    {
        /// <summary>
        /// Static, so it is shared by every instance of this window; with an initial count of 1,
        /// only one SetDevices call fills the lists at a time, and overlapping refills wait their
        /// turn.
        /// </summary>
        private static readonly SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1);

        public AudioDevicesWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the given grid and collapses whichever of loading_grid and content_grid it is not;
        /// for example, passing loading_grid leaves content_grid collapsed, and passing null
        /// collapses both.
        /// </summary>
        private void ToggleDisplayingGrid(Grid grid)
        {
            if (grid != null)
            {
                grid.Visibility = Visibility.Visible;
            }

            if (grid != loading_grid)
            {
                loading_grid.Visibility = Visibility.Collapsed;
            }

            if (grid != content_grid)
            {
                content_grid.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Errors from filling the lists are logged here and not rethrown, so callers continue
        /// (Window_Loaded still subscribes to events) even if a list failed to load.
        /// </summary>
        private async Task SetDevices()
        {
            try
            {
                try
                {
                    Logging.Info($"semaphoreSlim wait: SetDevices ()");
                    await semaphoreSlim.WaitAsync();
                    Logging.Info($"semaphoreSlim start: SetDevices ()");
                    this.ToggleDisplayingGrid(this.loading_grid);

                    // Input is filled before output, one after the other; if the input step
                    // throws, the output list is left untouched.
                    await this.SetInputDevice();
                    await this.SetOutputDevice();
                    // Reached only when both lists filled without error; otherwise the loading
                    // grid stays visible.
                    this.ToggleDisplayingGrid(this.content_grid);
                }
                catch (Exception ex)
                {
                    Logging.OperationError($"execute SetDevices () in {nameof(AudioDevicesWindow)}", ex);
                }
            }
            finally
            {
                semaphoreSlim.Release();
                Logging.Info($"semaphoreSlim release: SetDevices ()");
            }
        }

        /// <summary>
        /// Selects the item whose Id equals DesiredAudioSource.Id by ordinal string comparison; if
        /// no item matches, FirstOrDefault yields null, nothing is selected and the tooltip becomes
        /// null.
        /// </summary>
        private async Task SetInputDevice()
        {
            var items = await DeviceManager.Instance.EnsureDesiredAudioSource();
            this.AudioInputDevices_ComboBox.ItemsSource = items;
            this.AudioInputDevices_ComboBox.SelectedValue =
                items.Where(item => string.Equals(item.Id, DeviceManager.Instance.DesiredAudioSource.Id))
                    .FirstOrDefault();
            this.AudioInputDevices_ComboBox.ToolTip = (this.AudioInputDevices_ComboBox.SelectedValue as AudioSourceDeviceInfo)?.Name;
        }

        /// <summary>
        /// Mirrors SetInputDevice for output devices, matching against DesiredAudioSink.Id.
        /// </summary>
        private async Task SetOutputDevice()
        {
            var items = await DeviceManager.Instance.EnsureDesiredAudioSink();
            this.AudioOutputDevices_ComboBox.ItemsSource = items;
            this.AudioOutputDevices_ComboBox.SelectedValue =
                items.Where(item => string.Equals(item.Id, DeviceManager.Instance.DesiredAudioSink.Id))
                    .FirstOrDefault();
            this.AudioOutputDevices_ComboBox.ToolTip = (this.AudioOutputDevices_ComboBox.SelectedValue as AudioSinkDeviceInfo)?.Name;
        }

        /// <summary>
        /// Events are subscribed only after the first fill completes, so device changes during that
        /// fill are not handled by this window.
        /// </summary>
        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                await this.SetDevices();
                DeviceManager.Instance.RegisterAudioDevicesChangedCallBack();
                DeviceManager.Instance.OnAudioDeviceStateChangedEvent += this.DeviceManager_OnAudioDeviceStateChangedEvent;
                DeviceManager.Instance.OnDesiredAudioSourceChanged += this.DeviceManager_OnDesiredAudioSourceChanged;
                DeviceManager.Instance.OnDesiredAudioSinkChanged += this.DeviceManager_OnDesiredAudioSinkChanged;
            }
            catch (Exception ex)
            {
                Logging.OperationError($"execute event Window_Loaded () in {nameof(AudioDevicesWindow)}", ex);
            }
        }

        /// <summary>
        /// Detaches the same handlers attached in Window_Loaded so the DeviceManager singleton
        /// stops calling into this window after it closes.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                DeviceManager.Instance.OnAudioDeviceStateChangedEvent -= this.DeviceManager_OnAudioDeviceStateChangedEvent;
                DeviceManager.Instance.UnRegisterAudioDevicesChangedCallBack();
                DeviceManager.Instance.OnDesiredAudioSourceChanged -= this.DeviceManager_OnDesiredAudioSourceChanged;
                DeviceManager.Instance.OnDesiredAudioSinkChanged -= this.DeviceManager_OnDesiredAudioSinkChanged;
            }
            catch (Exception ex)
            {
                Logging.OperationError($"execute event Window_Closing () in {nameof(AudioDevicesWindow)}", ex);
            }
        }

        /// <summary>
        /// SelectedValue is typed as object, so the != test compares references; the same device as
        /// a different instance still counts as a change.
        /// </summary>
        private async void DeviceManager_OnDesiredAudioSourceChanged(object sender, AudioSourceDeviceInfo e)
        {
            try
            {
                if (this.AudioInputDevices_ComboBox.SelectedValue != e)
                {
                    // The as cast yields null when ItemsSource is not a
                    // List<AudioSourceDeviceInfo>, which forces a refetch below just like an empty
                    // list or one lacking the device.
                    var list = (this.AudioInputDevices_ComboBox.ItemsSource as List<AudioSourceDeviceInfo>);
                    if (list == null || list.Count==0 || !list.Contains(e))
                    {
                        this.AudioInputDevices_ComboBox.ItemsSource = await DeviceManager.Instance.GetAudioSourceInputs();
                    }

                    // Set while the drop-down is normally closed, so
                    // AudioInputDevices_SelectionChanged returns early and does not write the
                    // value back to DeviceManager.
                    this.AudioInputDevices_ComboBox.SelectedValue = e;
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError(
                    $"execute event {nameof(this.DeviceManager_OnDesiredAudioSourceChanged)} () in {nameof(AudioDevicesWindow)}",
                    ex);
            }
        }

        /// <summary>
        /// Mirrors the input handler for the output combo box, refetching via GetAudioSinkOutputs
        /// when needed.
        /// </summary>
        private async void DeviceManager_OnDesiredAudioSinkChanged(object sender, AudioSinkDeviceInfo e)
        {
            try
            {
                if (this.AudioOutputDevices_ComboBox.SelectedValue != e)
                {
                    var list = (this.AudioOutputDevices_ComboBox.ItemsSource as List<AudioSinkDeviceInfo>);
                    if (list == null || list.Count==0 || !list.Contains(e))
                    {
                        this.AudioOutputDevices_ComboBox.ItemsSource = await DeviceManager.Instance.GetAudioSinkOutputs();
                    }

                    this.AudioOutputDevices_ComboBox.SelectedValue = e;
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError(
                    $"execute event {nameof(this.DeviceManager_OnDesiredAudioSinkChanged)} () in {nameof(AudioDevicesWindow)}",
                    ex);
            }
        }

        /// <summary>
        /// Runs a full refill of both lists on the window's dispatcher thread, since the combo
        /// boxes are UI objects; overlapping refills queue on the semaphore.
        /// </summary>
        private async void DeviceManager_OnAudioDeviceStateChangedEvent(object sender, string e)
        {
            try
            {
                await this.Dispatcher.InvokeAsync(async () =>
                {
                    await this.SetDevices();
                });
            }
            catch (Exception ex)
            {
                Logging.OperationError($"execute event {nameof(this.DeviceManager_OnAudioDeviceStateChangedEvent)} () in {nameof(AudioDevicesWindow)}", ex);
            }
        }

        /// <summary>
        /// Acts only while the drop-down is open and an item is selected, so programmatic
        /// selections made while filling or syncing are not pushed back to DeviceManager; only a
        /// user's pick sets DesiredAudioSource and records the feature use.
        /// </summary>
        private void AudioInputDevices_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (this.AudioInputDevices_ComboBox.SelectedValue == null ||
                    !this.AudioInputDevices_ComboBox.IsDropDownOpen)
                {
                    return;
                }

                DeviceManager.Instance.DesiredAudioSource =
                    this.AudioInputDevices_ComboBox.SelectedValue as AudioSourceDeviceInfo;
                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.AudioInputDevicesSelectionChanged);
            }
            catch (Exception ex)
            {
                Logging.OperationError($"execute event {nameof(this.AudioInputDevices_SelectionChanged)} () in {nameof(AudioDevicesWindow)}", ex);
            }
        }

        /// <summary>
        /// Same rule as the input handler: only a selection made with the drop-down open updates
        /// DesiredAudioSink and records the feature use.
        /// </summary>
        private void AudioOutputDevices_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (this.AudioOutputDevices_ComboBox.SelectedValue == null ||
                    !this.AudioOutputDevices_ComboBox.IsDropDownOpen)
                {
                    return;
                }

                DeviceManager.Instance.DesiredAudioSink =
                    this.AudioOutputDevices_ComboBox.SelectedValue as AudioSinkDeviceInfo;
                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.AudioOutputDevicesSelectionChanged);
            }
            catch (Exception ex)
            {
                Logging.OperationError($"execute event {nameof(this.AudioOutputDevices_SelectionChanged)} () in {nameof(AudioDevicesWindow)}", ex);
            }
        }
    }
}
