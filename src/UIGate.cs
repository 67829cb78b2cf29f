/*
 * Animates a gate made of stacked sprites. Closing fills and lowers the units from first to last;
 * opening raises and empties them from last to first, then disables their colliders. isOpen makes
 * Close do nothing when the gate is already closed and Open do nothing when it is already open,
 * but both still run their callback. CloseAndReopen resets the gate, closes it, calls back false,
 * then opens it after a delay and calls back true.
 */
using UnityEngine;
using System.Collections;

public class UIGate : MonoBehaviour {

    public UISprite[] gateUnits;

    /// <summary>
    /// Starts false, so a first Close without ResetGateUnits returns at once.
    /// </summary>
    private bool isOpen = false;

    public void CloseAndReopen(float time, float delay, GameDelegate.BoolDelegate callback)
    {
        // Stops any running close or open coroutine; ResetGateUnits then sets isOpen so the close
        // actually runs.
        StopAllCoroutines();
        ResetGateUnits();

        Close(time, () => {

            // This callback is invoked without a null check, so callers must pass one.
            callback(false);

             Open(time, delay, () => {
                callback(true);
            });
        
        });
    
    }

    private void ResetGateUnits() {
        isOpen = true;
        for (int i = 0; i < gateUnits.Length; i++)
        {
            // Every unit is emptied and its collider enabled; only a completed Open disables the
            // colliders again.
            gateUnits[i].fillAmount = 0;
            gateUnits[i].collider.enabled = true;
        }
    }
    public void Close(float time, GameDelegate.VoidDelegate callback) {
        StartCoroutine(CloseGateUnits(time, callback));
    }

    private IEnumerator CloseGateUnits(float time, GameDelegate.VoidDelegate callback)
    {
        if (gateUnits.Length == 0 || !isOpen)
        {
            if (callback != null)
                callback();
            yield break;
        }
        isOpen = false;
        float t = 0;
        // Each unit gets time / count seconds; 4 units over 2 s gives 0.5 s each and a rate of 2.
        float rate = 1 / (time / gateUnits.Length);
        int idx = 0;
        // The first unit fills only to 0.28 and moves down by 0.28 of its height; every later unit
        // fills completely.
        float targetFill = 0.28f;
        Vector3 start = Vector3.zero;
        Vector3 end = Vector3.zero;
        end.y = -(gateUnits[idx].height * targetFill);
        while (t < 1)
        {
            t += Time.deltaTime * rate;
            gateUnits[idx].cachedTransform.localPosition = Vector3.Lerp(start, end, t);
            gateUnits[idx].fillAmount = Mathf.Lerp(0, targetFill, t);

            // When a unit finishes, the next one starts from the finished unit's y, and end drops
            // by its height plus idx. With heights of 100, the first unit ends at -28, and the
            // second runs from -28 to -128 + 1 = -127.
            if (t >= 1 && idx < gateUnits.Length - 1)
            {
                t = 0;
                targetFill = 1f;
                start.y = gateUnits[idx].cachedTransform.localPosition.y;
                idx++;
                end.y -= gateUnits[idx].height;
                end.y += idx;

            }

            yield return null;
        }

        if (callback != null)
            callback();
    }

    public void Open(float time, float delay, GameDelegate.VoidDelegate callback) {

        StartCoroutine(OpenGateUnits(time, delay, callback));        

    }



    private IEnumerator OpenGateUnits(float time, float delay, GameDelegate.VoidDelegate callback)
    {


        if (gateUnits.Length == 0 || isOpen)
        {
            if (callback != null)
                callback();
            yield break;
        }

        isOpen = true;
        yield return new WaitForSeconds(delay);

        float t = 0;
        float rate = 1 / (time / gateUnits.Length);
        // Works backwards from the last unit; each one rises by its own height while its fill
        // falls from its current value to 0.
        int idx = gateUnits.Length - 1;
        Vector3 start = gateUnits[idx].cachedTransform.localPosition;
        Vector3 end = start;
        end.y += gateUnits[idx].height;
        float startFill = gateUnits[idx].fillAmount;
        while (t < 1)
        {
            t += Time.deltaTime * rate;
            gateUnits[idx].cachedTransform.localPosition = Vector3.Lerp(start, end, t);
            gateUnits[idx].fillAmount = Mathf.Lerp(startFill, 0, t);
            if (t >= 1 && idx > 0)
            {
                t = 0;
                start.y = gateUnits[idx].cachedTransform.localPosition.y;
                idx--;
                startFill = gateUnits[idx].fillAmount;
                // For each earlier unit, end moves up by that unit's height times its current
                // fill, minus its index.
                end.y += gateUnits[idx].height * startFill;
                end.y -= idx;

            }

            yield return null;
        }

        // Colliders are disabled only after the whole gate has opened.
        for (int i = 0; i < gateUnits.Length; i++)
        {
            gateUnits[i].collider.enabled = false;
        }

        if (callback != null)
            callback();
    }
}
