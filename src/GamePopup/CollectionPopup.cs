using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GoogleFu;

namespace GamePopup
{
	/// <summary>
	/// The collections (PopupType.Collection). Its opener passes no data, as with the Mission popup: it reads
	/// what CollectionManager hands it, the collections (COL_01, ...) with their reward, the people of each
	/// (PeopleStats rows whose _COLLECTION is the collection's id) and their collected flags, and whether the
	/// reward was got. A collection whose people are all collected and whose reward is not got shows its claim
	/// button; the claim goes to CollectionManager.GetCollectionReward, which pays once, and is reported as
	/// EventTrigged with the collection's index.
	/// </summary>
	public class CollectionPopup : BasicPopup
	{
		/// <summary>The widgets of one collection: a slot per person, its reward, claim button and got mark.</summary>
		[Serializable]
		public class CollectionSlot
		{
			public GameObject root;
			public UISprite[] sp_people;
			public UILabel[] lb_people;
			public UILabel lb_reward;
			public UISprite sp_currency;
			public UIButton btn_claim;
			public UISprite sp_got;
		}

		public CollectionSlot[] slots;
		public string unknownSpName;

		private CollectionStatsRow[] collections;
		private EventDelegate[] claimDelegates;

		public override PopupType GetPopupType()
		{
			return PopupType.Collection;
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			claimDelegates = new EventDelegate[slots.Length];
			for (int i = 0; i < slots.Length; i++)
			{
				int index = i;
				claimDelegates[i] = EventDelegate.Add(slots[i].btn_claim.onClick, () => HandleOnClickClaim(index));
			}
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			for (int i = 0; i < slots.Length; i++)
				EventDelegate.Remove(slots[i].btn_claim.onClick, claimDelegates[i]);
		}

		public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
		{
			base.SetPopupData(pId, pPopupData, pController, pCallback);

			collections = GamePrepareManager.Instance.CollectionManager.GetAllCollectionStatsRow();
			UpdateCollections();
		}

		private PeopleStatsRow[] GetPeople(CollectionStatsRow collection)
		{
			List<PeopleStatsRow> people = new List<PeopleStatsRow>();
			foreach (PeopleStatsRow row in GamePrepareManager.Instance.CollectionManager.peopleStats.Rows)
			{
				if (row._COLLECTION == collection._ID)
					people.Add(row);
			}
			return people.ToArray();
		}

		private bool IsComplete(bool[] flags)
		{
			foreach (bool flag in flags)
			{
				if (!flag)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Slots past the collections, and person slots past a collection's people, are hidden. A person not
		/// collected yet shows the unknown sprite.
		/// </summary>
		private void UpdateCollections()
		{
			for (int i = 0; i < slots.Length; i++)
			{
				CollectionSlot slot = slots[i];
				if (i >= collections.Length)
				{
					slot.root.SetActive(false);
					continue;
				}
				slot.root.SetActive(true);

				PeopleStatsRow[] people = GetPeople(collections[i]);
				bool[] flags = GamePrepareManager.Instance.CollectionManager.GetPeopleCollectFlags(people);
				for (int p = 0; p < slot.sp_people.Length; p++)
				{
					slot.sp_people[p].gameObject.SetActive(p < people.Length);
					if (p >= people.Length)
						continue;
					slot.sp_people[p].spriteName = flags[p] ? people[p]._SKIN + "_icon" : unknownSpName;
					slot.lb_people[p].text = flags[p] ? Localization.Get(people[p]._NAME) : "???";
				}

				slot.lb_reward.text = collections[i]._REWARDVAL.ToString("N0");
				slot.sp_currency.spriteName = collections[i]._REWARDTYPE == "COUPON" ? "UI_Coupon" : "UI_Coins";

				bool got = GameSave.GetInstance().GetCollectionRewardFlag(collections[i]._ID);
				slot.sp_got.enabled = got;
				slot.btn_claim.gameObject.SetActive(!got && people.Length > 0 && IsComplete(flags));
			}
		}

		private void HandleOnClickClaim(int index)
		{
			GamePrepareManager.Instance.CollectionManager.GetCollectionReward(collections[index], (bool success) => {
				if (success)
				{
					AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.GOT_REWARD);
					Report(PopupState.EventTrigged, index);
				}
				UpdateCollections();
			});
		}
	}
}
