using UnityEngine;
using System;

// The full-game purchase: asks the app store and remembers a paid answer in PlayerPrefs.
public class MgrUnlock : MonoBehaviour
{
    const string unlockKey = "FullGameUnlocked";

    public bool IsUnlocked
    {
        get { return PlayerPrefs.GetInt(unlockKey, 0) == 1; }
    }

    public bool CheckUnlock(Action onUnlock, Action onCancel = null)
    {
        if (IsUnlocked) return true;
        AppStore.Buy("fullgame", (bool paid) =>
        {
            if (paid)
            {
                PlayerPrefs.SetInt(unlockKey, 1);
                onUnlock();
            }
            else if (onCancel != null)
            {
                onCancel();
            }
        });
        return false;
    }
}
