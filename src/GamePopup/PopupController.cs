/*
 * Manages a stack of popup windows built from prefabs keyed by PopupType, plus a first-in,
 * first-out queue of popups waiting for an empty screen. CreatePopup makes each popup inactive and
 * stores it in popupDict under an incrementing ID. PopImmediate then stacks it at once, or
 * AddToQueue parks it. PopOnTop covers the current top, gives the new popup a depth from the stack
 * size and runs a delayed scale-in. Closing removes the ID from popupDict and from the stack or
 * queue, tells the new top it is on top and scales the closed popup out, and ProcessNextPopup then
 * shows the next queued popup. Lookups and closes assume InitController has already run, while the
 * create paths call it on demand.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GamePopup
{
    public class PopupController : MonoBehaviour
    {
        /// <summary>
        /// Backing field for PopupHolder, which creates the holder itself when none is assigned.
        /// </summary>
        [SerializeField]
        private Transform popupHolder;  
        public BasicPopup[] popupPrefabs;
        /// <summary>
        /// Maps each PopupType to the index of its prefab in popupPrefabs.
        /// </summary>
        private Dictionary<PopupType, int> popupPrefabIdxDict;
        /// <summary>
        /// Holds every popup by ID whether it is queued or shown. The close methods remove an entry
        /// as soon as closing starts, before the fade-out ends.
        /// </summary>
        public Dictionary<int, BasicPopup> popupDict;

        /// <summary>
        /// IDs waiting to be shown, oldest first. Entries are only taken while popupInScene is
        /// empty.
        /// </summary>
        public List<int> waitingQueue;
        /// <summary>
        /// IDs currently shown, from bottom to top, so the last entry is the top popup.
        /// </summary>
        public List<int> popupInScene;

        private int lastPopID = 0;
        private bool isInitialized = false;

        private static PopupCallback ip;

        /// <summary>
        /// Pre-increments, so the first popup gets ID 1 and 0 is never handed out.
        /// </summary>
        private int GetNewPopupID() {
            return ++lastPopID;
        }

        //Calculated by currentNumOfPopup
        private int GetNewPopupDepth() {
            // PopOnTop calls this after adding the new ID to popupInScene. The first popup
            // therefore gets (1+1)*10 = 20 and a second stacked popup gets 30, so each level sits
            // 10 above the one below.
            return (popupInScene.Count + 1) * 10;
        }

        /// <summary>
        /// Returns 0 before InitController has created the lists.
        /// </summary>
        public int NumOfPopupInScene() {
            if (popupInScene == null) return 0;
            return popupInScene.Count;
        }

        public int NumOfPopupInQueue() {
            if (waitingQueue == null) return 0;
            return waitingQueue.Count;
        }

        public Transform PopupHolder
        {
            get {
                if( popupHolder == null){
                    // Created on first access as a child of the object UICamera.current points to
                    // at that moment.
                    popupHolder = NGUITools.AddChild(UICamera.current.gameObject).transform;
                    popupHolder.name = "PopupHolder";
                }
                return popupHolder;
            }
        }

        public void InitController()
        {
            // Repeat calls do nothing once the collections exist.
            if (isInitialized) return;

            // With no prefabs it returns without creating any collection and leaves isInitialized
            // false, so the next create call tries again.
            if (popupPrefabs.Length < 1)
            {
                return;
            }

            popupPrefabIdxDict = new Dictionary<PopupType, int>();
            for (int i = 0; i < popupPrefabs.Length; i++)
            {
                // A later prefab whose type is already registered is logged and skipped, so the
                // first index for each type is the one used.
                if (popupPrefabIdxDict.ContainsKey(popupPrefabs[i].GetPopupType()))
                {
                    Debug.LogError("popup type duplicated in popupPrefabs");
                    continue;
                }
                popupPrefabIdxDict.Add(popupPrefabs[i].GetPopupType(), i);
            }

            popupDict = new Dictionary<int, BasicPopup>();
            waitingQueue = new List<int>();
            popupInScene = new List<int>();
            isInitialized = true;
        }

        /// <summary>
        /// Scans popupDict, which holds queued and shown popups alike. It is therefore true if any
        /// popup of the type is either waiting or on screen.
        /// </summary>
        public bool CheckPopupInQueue(PopupType type) {
            foreach(KeyValuePair<int, BasicPopup> item in popupDict) {
                if (item.Value.GetPopupType() == type)
                    return true;
            }
            return false;
        }

        private int CreatePopup(Hashtable popupData, PopupCallback callback) {
            int newID = GetNewPopupID();
            // popupData must carry a PopupType under POPUP_KEY.TYPE, and a prefab must be
            // registered for that type. Otherwise the unboxing cast or the dictionary lookup
            // throws.
            PopupType newType = (PopupType)popupData[POPUP_KEY.TYPE];

            var newPopUp = Instantiate(popupPrefabs[popupPrefabIdxDict[newType]]) as BasicPopup;
            newPopUp.SetPopupData(newID, popupData, this, callback);
            // The new popup stays inactive and outside both lists, so the caller decides whether
            // it goes on the stack or into the queue.
            newPopUp.gameObject.SetActive(false);
            popupDict.Add(newID, newPopUp);

            return newID;
        }

        public int PopImmediate(Hashtable popupData, PopupCallback callback) {
            if (!isInitialized) InitController();
            int newID = CreatePopup(popupData, callback);
            // Stacks above whatever is showing and bypasses the queue.
            PopOnTop(newID);

            return newID;
        }

        public int AddToQueue(Hashtable popupData, PopupCallback callback) {
            if (!isInitialized) InitController();
            int newID = CreatePopup(popupData, callback);

            // Shown at once only if nothing is on screen; otherwise it waits until the stack is
            // empty.
            waitingQueue.Add(newID);
            ProcessNextPopup();
            return newID;
        }

        public void PopShop()
        {
            Hashtable popupData = new Hashtable();
            popupData.Add(POPUP_KEY.TYPE, PopupType.Shop);
            popupData.Add(POPUP_KEY.SHOW_BANNER, true);
            PopImmediate(popupData, (id, state, returnVal) => {});
        }

        public int PopMsg(string msg)
        {
            Hashtable popData = new Hashtable();
            popData.Add(POPUP_KEY.TYPE, PopupType.Message);
            popData.Add(POPUP_KEY.MSG, msg);

            return PopImmediate(popData, null);
        }

        public void ReceiveGems(int val)
        {
            Hashtable popupData = new Hashtable();
            popupData.Add(POPUP_KEY.TYPE, PopupType.Confirm);
            // The localized text is used as a format string with the amount in slot 0. N0 adds
            // group separators and drops decimals, so 12345 becomes 12,345 under a culture that
            // groups with commas.
            popupData.Add(POPUP_KEY.MSG, string.Format( Localization.Get("SYS_MSG_RECEIVE_GEMS"), val.ToString("N0")));
            popupData.Add(POPUP_KEY.HIDE_CLOSE, true);
            popupData.Add(POPUP_KEY.BTN_LABLE_1, "CONFIRM");

            // The popup closes itself when its state is EventTrigged and ignores other states.
            PopImmediate(popupData, (id, pState, pReturnVal) => {
                if (pState == PopupState.EventTrigged) {
                    CloseByID(id);
                }
            });
        }

        public int PopLoading() {
            Hashtable popData = new Hashtable();
            popData.Add(POPUP_KEY.TYPE, PopupType.Basic);
            // Returns the ID so the caller can close this popup later with CloseByID.
            return PopImmediate(popData, null);
        }

        public int PopNotEnoughCurrency(GameCurrency type, int val) {
            Hashtable popupData = new Hashtable();
            popupData.Add(POPUP_KEY.TYPE, PopupType.Confirm);
            // Only the three listed currencies add a message key; any other value leaves MSG
            // unset.
            switch(type) {
                case GameCurrency.COIN:
                    popupData.Add(POPUP_KEY.MSG, "SYS_MSG_NO_COINS");
                    break;
                case GameCurrency.COUPON:
                    popupData.Add(POPUP_KEY.MSG, "SYS_MSG_NO_COUPON");
                    break;
                case GameCurrency.GEM:
                    popupData.Add(POPUP_KEY.MSG, "SYS_MSG_NO_GEMS");
                    break;
            }
            return PopImmediate(popupData, (id, state, returnVal) => {
                if (state == PopupState.EventTrigged) {
                    CloseByID(id);
                }
            });
        }

        public void PurchaseSucceed()
        {
            Hashtable popupData = new Hashtable();
            popupData.Add(POPUP_KEY.TYPE, PopupType.Message);
            popupData.Add(POPUP_KEY.MSG, "SYS_MSG_PUR_SUCC");
            PopImmediate(popupData, null);
        }

        private void PopOnTop(int id)
        {
            var popup = popupDict[id];

            // The popup that was on top is told it is covered before the new ID is pushed.
            if (popupInScene.Count > 0)
                popupDict[popupInScene[popupInScene.Count-1]].Covered();

            popupInScene.Add(id);
            // The popup's own transform is set to full scale, because the scale-in works on
            // animationTarget instead.
            popup.cachedTransform.localScale = Vector3.one;
            popup.SetPopupDepth(GetNewPopupDepth());
            popup.StartPop();
            // animationTarget stays hidden for 0.1 s, then grows from 0 to 1 over 0.2 s. EndPop
            // and BecomeTop run only after that, so the popup is not treated as top until the
            // animation completes.
            StartCoroutine(UpdatePopupAnimationForPopping(popup, 0.0f, 1.0f, 0.2f, 0.1f, () => {
                popup.EndPop();
                popup.BecomeTop();
            }));
        }

        private void ProcessNextPopup()
        {
            // Nothing is dequeued while any popup is on screen, so queued popups appear one at a
            // time and only after the stack is fully cleared.
            if (popupInScene.Count == 0 && waitingQueue.Count > 0)
            {
                var id = waitingQueue[0];
                waitingQueue.RemoveAt(0);
                PopOnTop(id);
            }
        }

        public PopupType GetLastPopupType() {
            if (popupInScene.Count > 0) {
                int id = popupInScene[popupInScene.Count-1];
                return popupDict[id].GetPopupType();
            }
            // An empty stack reports PopupType.Basic, the same result as a Basic popup on top.
            return PopupType.Basic;
        }

        public BasicPopup GetPopupByID(int id) {
            if (popupDict.ContainsKey(id))
                return popupDict[id];
            return null;
        }

        public void CloseTopPopup()
        {
            OnSceneDebug.Log("PopupController.CloseTopPopup()");

            if (popupInScene.Count > 0)
            {
                var id = popupInScene[popupInScene.Count - 1];

                var popup = popupDict[id];
                // The ID leaves the stack before BecomeTop is called, so the new last entry is the
                // popup that was below it.
                popupInScene.RemoveAt(popupInScene.Count-1);
                popup.Close();

                if (popupInScene.Count > 0)
                    popupDict[popupInScene[popupInScene.Count-1]].BecomeTop();

                // Removed from popupDict at once. The lambda still holds the popup, so Disappear
                // can run on it after the 0.2 s shrink.
                popupDict.Remove(id);
                StartCoroutine(UpdatePopupAnimation(popup, 1.0f, 0.0f, 0.2f, () => {
                    popup.Disappear();
                }));
            }

            // Runs even when the stack was already empty, which lets a waiting popup show.
            ProcessNextPopup();
        }

        public bool CloseByID(int id)
        {
            OnSceneDebug.Log("PopupController.CloseByID()");

            // An unknown or already closed ID returns false and changes nothing, so closing the
            // same ID a second time does nothing.
            if (popupDict.ContainsKey(id))
            {
                var popup = popupDict[id];
                popup.Close();
                popupDict.Remove(id);
                StartCoroutine(UpdatePopupAnimation(popup, 1.0f, 0.0f, 0.2f, () => {
                    popup.Disappear();
                }));

                // A shown ID is removed from the stack. Otherwise it is looked for in the queue,
                // which lets a queued popup be cancelled before it appears.
                if (!popupInScene.Remove(id))
                   waitingQueue.Remove(id);

                // BecomeTop goes to whichever popup is now last, whether or not the closed one was
                // the top.
                if (popupInScene.Count > 0)
                    popupDict[popupInScene[popupInScene.Count - 1]].BecomeTop();

                ProcessNextPopup();
                return true;
            }
            return false;
        }

        #region Controller Animation

        private IEnumerator UpdatePopupAnimation(BasicPopup target, float startVal, float endVal, float time, GameDelegate.VoidDelegate callback) {
            // t runs from 0 to 1 at 1/time per second. With time 0.2 at 60 fps, each frame adds
            // about 0.083, so the shrink takes about 12 frames. Mathf.Lerp clamps t, so the last
            // frame lands exactly on endVal.
            float t = 0, rate = 1.0f/time;
            // Only x and y are animated, and z stays at 1.
            Vector3 scale = Vector3.one;
            scale.x = startVal;
            scale.y = startVal;
            target.animationTarget.localScale = scale;

            while (t < 1.0f) {
                t += Time.deltaTime * rate;

                scale.x = Mathf.Lerp(startVal, endVal, t);
                scale.y = Mathf.Lerp(startVal, endVal, t);

                target.animationTarget.localScale = scale;
                yield return null;
            }
            if (callback != null) callback();
        }

        private IEnumerator UpdatePopupAnimationForPopping(BasicPopup target, float startVal, float endVal, float time, float delayTime, GameDelegate.VoidDelegate callback) {
            // animationTarget stays hidden until the summed frame times reach delayTime.
            target.animationTarget.gameObject.SetActive(false);

            float wait = 0.0f;
            while (wait < delayTime) {
                wait += Time.deltaTime;
                yield return null;
            }
            target.animationTarget.gameObject.SetActive(true);

            float t = 0, rate = 1.0f/time;
            Vector3 scale = Vector3.one;
            scale.x = startVal;
            scale.y = startVal;
            target.animationTarget.localScale = scale;

            while (t < 1.0f) {
                t += Time.deltaTime * rate;

                scale.x = Mathf.Lerp(startVal, endVal, t);
                scale.y = Mathf.Lerp(startVal, endVal, t);

                // If animationTarget is destroyed during the animation, the loop stops but the
                // callback still runs.
                if(target.animationTarget != null)
                    target.animationTarget.localScale = scale;
                else break;
                yield return null;
            }
            if (callback != null) callback();
        }

        #endregion
    }
}
