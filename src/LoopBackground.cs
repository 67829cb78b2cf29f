/*
 * Scrolls a repeating background layer by moving a parent transform left while two copies of one
 * sprite sit side by side, one width apart. Once the parent has moved a full width it jumps back
 * by that width, so the copies seem endless. The speed is bgLayerLoopSpeed, scaled by charSpeed
 * unless ignoreSpeedFactor is set.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class LoopBackground : MonoBehaviour {

    [SerializeField]
    private tk2dSprite spBackground01;

    [SerializeField]
    private tk2dSprite spBackground02;

    [SerializeField]
	private float bgLayerLoopSpeed;

    [SerializeField]
    private float bgWidth;

    [SerializeField]
    private bool startLoop;

    public bool playAnimation;
    public Transform cachedTransform;
    public bool ignoreSpeedFactor = false;
    public float charSpeed = 1;
    /// <summary>
    /// Stops any running scroll first so that two coroutines never move the same transform, then
    /// measures the width from the sprite's untrimmed bounds to place the second copy.
    /// </summary>
    public void SetBackground(tk2dSpriteCollectionData scData, int id, int zOrder, float speed)
    {
        StopAllCoroutines();
        cachedTransform.localPosition = Vector3.zero;

        spBackground01.gameObject.SetActive(true);
        spBackground01.SetSprite(scData, id);
        spBackground01.SortingOrder = zOrder;

        spBackground02.gameObject.SetActive(true);
        spBackground02.SetSprite(scData, id);
        spBackground02.SortingOrder = zOrder; 

        spBackground01.transform.localPosition = Vector3.zero;
        bgWidth = spBackground01.CurrentSprite.GetUntrimmedBounds().size.x * 1;
        spBackground02.transform.localPosition = new Vector3(bgWidth, 0, 0);

        bgLayerLoopSpeed = speed;

        StartTween();
    }

    public void SetColor(Color color)
    {
        spBackground01.color  = color;
        spBackground02.color = color;
    }

    public void Disable()
    {
        // Clearing playAnimation ends the loop in MoveBackground on its next frame.
        playAnimation = false;
        spBackground01.gameObject.SetActive(false);
        spBackground02.gameObject.SetActive(false);
    }

    private void StartTween()
    {
        if (!spBackground01.gameObject.activeSelf || !spBackground02.gameObject.activeSelf)
            return;

        cachedTransform.localPosition = Vector3.zero;
        PlayBackgroundAnimation();
    }
    
    private void PlayBackgroundAnimation()
    {
        // A speed of 0 starts no scroll at all.
        if(bgLayerLoopSpeed == 0)
            return;
        StartCoroutine(MoveBackground());
    }

    IEnumerator MoveBackground()
    {
        Vector3 currentPos = cachedTransform.localPosition;
        playAnimation = true;
        while (playAnimation)
        {
            if (ignoreSpeedFactor)
                currentPos.x -= Time.deltaTime * bgLayerLoopSpeed;
            else
                currentPos.x -=  Time.deltaTime * bgLayerLoopSpeed * charSpeed;

            // Example: with width 20, an x that reaches -20.3 becomes -0.3, keeping the leftover
            // distance so the seam does not jump.
            if(currentPos.x <= -bgWidth)
            {
                currentPos.x += bgWidth;
            }
            cachedTransform.localPosition = currentPos;
            yield return null;
        }

        
    }
}
