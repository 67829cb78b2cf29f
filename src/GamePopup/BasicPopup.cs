using UnityEngine;
using System.Collections;

namespace GamePopup
{
	/// <summary>
	/// Base of every popup. It keeps its id, data, controller and callback, runs the steps that
	/// PopupController drives (pop, top, covered, close, disappear) and reports each PopupState to
	/// the callback. Its close button closes it.
	/// </summary>
	public abstract class BasicPopup : MonoBehaviour
	{
		public Transform cachedTransform;
		public Transform animationTarget;
		public UIEventListener btn_close;

		public int id;
		public Hashtable popupData;
		public PopupController controller;
		public PopupCallback callback;

		public abstract PopupType GetPopupType();

		protected virtual void Awake()
		{
			if (cachedTransform == null) cachedTransform = transform;
			if (animationTarget == null) animationTarget = cachedTransform;
		}

		protected virtual void OnEnable()
		{
			if (btn_close != null) btn_close.onClick += HandleOnClickClose;
		}

		protected virtual void OnDisable()
		{
			if (btn_close != null) btn_close.onClick -= HandleOnClickClose;
		}

		private void HandleOnClickClose(GameObject go)
		{
			AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.NEXT);
			controller.CloseByID(id);
		}

		protected void Report(PopupState state, int returnVal)
		{
			if (callback != null) callback(id, state, returnVal);
		}

		/// <summary>
		/// Keeps what the controller hands over and puts the popup under the controller's holder.
		/// </summary>
		public virtual void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
		{
			id = pId;
			popupData = pPopupData;
			controller = pController;
			callback = pCallback;
			cachedTransform.SetParent(controller.PopupHolder, false);
			cachedTransform.localPosition = Vector3.zero;
		}

		public virtual void SetPopupDepth(int depth)
		{
			UIPanel panel = GetComponent<UIPanel>();
			if (panel != null) panel.depth = depth;
		}

		public virtual void StartPop()
		{
			gameObject.SetActive(true);
			Report(PopupState.Popping, 0);
		}

		/// <summary>
		/// The pop animation has ended at full size.
		/// </summary>
		public virtual void EndPop()
		{
			animationTarget.localScale = Vector3.one;
		}

		public virtual void BecomeTop()
		{
			Report(PopupState.OnTop, 0);
		}

		public virtual void Covered()
		{
			Report(PopupState.Covered, 0);
		}

		public virtual void Close()
		{
			Report(PopupState.Closing, 0);
		}

		/// <summary>
		/// The close animation has ended: the popup is gone.
		/// </summary>
		public virtual void Disappear()
		{
			Report(PopupState.Disappear, 0);
			Destroy(gameObject);
		}
	}
}
