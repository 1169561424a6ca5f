/*
 * Declares hooks for a dismissal callback, for showing and dismissing an alert, and for named
 * events.
 */
using System;

namespace PaperPlaneTools
{
    public interface IAlertPlatformAdapter
    {
        void SetOnDismiss(Action action);

        void Show(Alert alert);

        void Dismiss();

        void HandleEvent(string name, string value);
    }
}
