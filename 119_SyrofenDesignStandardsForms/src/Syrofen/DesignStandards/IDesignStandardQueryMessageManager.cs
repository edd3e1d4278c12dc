/*
 * Adds to a message manager a DesignStandardsChecked method and a matching event.
 */
namespace Syrofen.DesignStandards
{
    using System;

    public interface IDesignStandardQueryMessageManager : IDesignStandardMessageManager
    {
        void DesignStandardsChecked();
        event EventHandler DesignStandardsCheckedHandler;
    }
}
