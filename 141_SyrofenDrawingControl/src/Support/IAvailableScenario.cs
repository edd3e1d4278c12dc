/*
 * Describes a selectable scenario by Id, label and tooltip, and lets outside code raise its
 * property-change notification.
 */
using System.ComponentModel;


namespace Syrofen.Drawing.Control.Support
{
   public interface IAvailableScenario : INotifyPropertyChanged
   {
      int Id { get; }
      string Label { get; }
      string Tooltip { get; }
      void OnPropertyChanged(string propertyName);
   }
}
