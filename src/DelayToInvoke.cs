/*
 * Coroutine helper: run it with StartCoroutine to call action once after delaySeconds of scaled
 * game time.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class DelayToInvoke : MonoBehaviour
{

    public static IEnumerator DelayToInvokeDo(Action action, float delaySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);

        action();
    }




}
