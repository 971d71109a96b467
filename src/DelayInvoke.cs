using System;
using System.Collections;
using UnityEngine;

public static class DelayInvoke {
    /// <summary>
    /// Run as a coroutine: waits seconds of game time, then calls action.
    /// </summary>
    public static IEnumerator start (Action action, float seconds) {
        yield return new WaitForSeconds(seconds);
        action();
    }
}
