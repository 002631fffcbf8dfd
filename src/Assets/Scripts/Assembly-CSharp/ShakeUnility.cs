/*
 * Vibrates the device, but only while GameDataManager.IsShakeOn is set.
 */
using UnityEngine;

public static class ShakeUnility
{
    public static void Shake(int Type)
    {
        if (GameDataManager.IsShakeOn)
            Handheld.Vibrate();
    }
}
