/*
 * Static event hub: UpdateBall notifies any subscribers and does nothing when none are attached.
 */
using System;

public static class PlayerData
{
    public static event Action eventUpdateBall;

    public static void UpdateBall()
    {
        eventUpdateBall?.Invoke();
    }
}
