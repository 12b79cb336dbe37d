using System;

/// <summary>
/// A generic delegate used to trigger and arbitrary callback.
/// </summary>
/// <example>
/// UserNotification( "Dialog Caption",
///                   "Dialog text",
///                   Delegate( callback1 ), "OK",
///                   Delegate( callback2 ), "Cancel" );
/// </example>
public delegate void UserNotificationCallback();
