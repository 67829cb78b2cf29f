/*
 * Hosts leaderboard cells in a UIGrid. CreateCell instantiates the cell prefab under a given
 * parent. Releasing the add-friend button raises onClickAddFriend, and the handler is attached in
 * OnEnable and detached in OnDisable. SetupScore as written only flags the grid to reposition.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIScorePanel : MonoBehaviour {
    
    public GameObject cachedGameObject;     // cache
    
    [SerializeField]
    private UIGrid          grid;       // for re position item
    [SerializeField]
    private UIScoreCell     cellPrefab; // for create prefab cell
    [SerializeField]
    private GameObject      addFriendPrefab;
    [SerializeField]
    private UIEventListener addFriendListener;
    [SerializeField]
    private GameObject addFrdcell;

    private List<UIScoreCell> cellList = new List<UIScoreCell>();
    public event GameDelegate.VoidDelegate onClickAddFriend;

#region Unity monobehavior
    void OnEnable () {
        // The cached reference is refreshed every time the panel is enabled.
        cachedGameObject = gameObject;

        addFriendListener.onPress   += HandleOnPressAddFriend;
    }
    
    void OnDisable () {
        addFriendListener.onPress -= HandleOnPressAddFriend;
    }

    public void SetupScore(List<object> scoreData)
    {

        grid.repositionNow = true;
    }
    
    public UIScoreCell CreateCell(Transform parent)
    {
        UIScoreCell item = Instantiate(cellPrefab) as UIScoreCell;
        // Setting transform.parent keeps the world transform, so the local scale is reset to one
        // afterwards.
        item.transform.parent = parent;
        item.transform.localScale = Vector3.one;
        return item;
    }

    void HandleOnPressAddFriend (GameObject go, bool state) {
        
        // Fires on release (state false), not on press.
        if(!state) {
        
            if(onClickAddFriend != null) {
				onClickAddFriend();
            }
        }
    }
    
#endregion
    
}
