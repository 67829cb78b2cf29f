/*
 * Makes a tile's collider solid only when the player checker enters its trigger from above the
 * box's top edge, and switches the collider off when it enters from lower down.
 */
using UnityEngine;
using Spine;

using AnimationState = Spine.AnimationState;

public class Block : SpriteTile
{
    public BoxCollider2D triggerCollider;

    public Collider2D cachedCollider;

    /// <summary>
    /// The collider starts disabled after every SetTile, so it stays non-blocking until
    /// OnTriggerEnter2D sees the checker above the box.
    /// </summary>
    public override void SetTile(TileData pData, Vector3 levelPos)
    {
        base.SetTile(pData, levelPos);
        triggerCollider = (BoxCollider2D)collider2D;
        // A negative intVal in the tile data makes cachedCollider a trigger, and zero or above
        // makes it a solid collider.
        if (pData.info.intVal < 0)
        {
            cachedCollider.isTrigger = true;
        }
        else
        {
            cachedCollider.isTrigger = false;
        }
        cachedCollider.enabled = false;
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.layer == (int)GameGlobal.GameLayer.PlayerChecker)
        {
            // The top edge is transform y plus half the box height plus the box's vertical offset;
            // with y 5, size.y 2 and center.y 0.5 the checker must be above 6.5.
            if (coll.transform.position.y>cachedTransform.position.y+triggerCollider.size.y/2f+triggerCollider.center.y)
            {
                cachedCollider.enabled = true;
            }
            else
            {
                cachedCollider.enabled = false;
            }
        }
    }
}
