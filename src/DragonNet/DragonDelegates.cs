/*
 * Handler signatures for the control's events. Each pairs a sender with its own event-args type,
 * except the refresh-after-error handler, which takes plain EventArgs.
 */
using System;

namespace DragonNet
{
    public delegate void ExpandStateChangeEventHandler(object sender, ExpandStateChangeEventArgs e);

    public delegate void HeaderLeftClickEventHandler(object sender, HeaderLeftClickEventArgs e);

    public delegate void PrepareContextMenuEventHandler(object sender, PrepareContextMenuEventArgs e);

    public delegate void RefreshOnClickAfterErrorEventHandler(object sender, EventArgs args);

    public delegate void ReturnKeyPressedEventHandler(object sender, ReturnKeyEventArgs e);

    public delegate void SelectionChangeEventHandler(object sender, SelectionChangedEventArgs e);
}
