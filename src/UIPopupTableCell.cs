/*
 * Base for list cells: stores the cell's index and, while enabled, turns a select-button click
 * into a menu sound and an OnClickSelect call that carries that index.
 */
using UnityEngine;

public class UIPopupTableCell : MonoBehaviour {
    public GameDelegate.IntDelegate OnClickSelect;

    public Transform cachedTransform;
    public int index;
    public UIButton btn_select;

    public virtual void SetupCell(int idx)
    {
        index = idx;
    }

    protected virtual void OnEnable()
    {
        EventDelegate.Add(btn_select.onClick, HandleOnClickSelect);
    }

    protected virtual void OnDisable()
    {
        EventDelegate.Remove(btn_select.onClick, HandleOnClickSelect);
    }

    protected virtual void HandleOnClickSelect()
    {
        AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.NEXT);

        if (OnClickSelect != null)
        {
            OnClickSelect(index);
        }
    }
}
