/*
 * Services the ribbon offers its host: resetting to defaults with a notification event, switching
 * the ribbon, backstage and hot keys, exposing the dispatcher element, and raising events when the
 * application menu opens or closes and when the ribbon tab changes.
 */
using System;

using System.Windows;
using Syrofen.Support.Support;
using Telerik.Windows;
using Telerik.Windows.Controls;

namespace Syrofen.Framework.UI.Integration
{
    public interface IRibbonServices
    {
        void ResetToDefaults();

        event EventHandler<EventArgs> OnResetRibbonSettings;
        
        bool IsRibbonEnabled { get; set; }
        bool IsBackstageOpen { get; set; }
        bool CanBackStageBeOpened { get; set; }

        void EnableHotKeys(bool enable);

        FrameworkElement DispatcherElement { get; }

        event EventHandler<RadRoutedEventArgs> ApplicationMenuOpenStateChanged;

        string GetDefaultCommandNameForDropDownToggleButton(string buttonName);

        event EventHandler<TabChangeEventArgs> RibbonTabChanged;
    }
}   // Syrofen.Framework.UI.Integration
