/*
 * TimerExtensionFacade hooks TickEvent to timer ticks and menuBtn_Click to a menu item titled
 * ExtensionName.
 */
using System;

namespace Timer.ExtensionContracts
{
    public interface ITimerExtension
    {
        String ExtensionName { get; }

        void TickEvent(object sender, EventArgs e);

        void menuBtn_Click(object sender, EventArgs e);
    }
}
