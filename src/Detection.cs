using UnityEngine;
using System;

// Device checks: a screen twice as wide as it is high or wider is the detected (notched phone) model.
public static class Detection
{
    public static void DetectionDeviceModel(GameObject go, Action action, bool whenDetected)
    {
        bool detected = Screen.width / (float)Screen.height >= 2;
        if (detected == whenDetected)
        {
            action();
        }
    }
}
