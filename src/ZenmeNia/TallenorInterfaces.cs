/*
 * Contracts for game-specific services: audio names, item lock and purchase state, reward-video
 * unlocking, the makeup catalogue, character bones and renderers, store keys and timers. Callers
 * look data up by an enum value or a string key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZenmeNia
{
	public interface ITallenorAudioData
	{
		void InitAudioDatas();
		/// <summary>
		/// This takes Game.TallenorAudioID, not the ZenmeNia.Fake enum of the same name.
		/// </summary>
		string GetAudioName(Game.TallenorAudioID audioId);
	}

	public interface ITallenorLockStateModel
	{
		void TempUnlockItem(string itemId);
		bool IsTempUnlocked(string itemId);
		void ClearTempUnlockFlags();
		void PurchaseItem(string itemId);
		bool IsItemPurchased(string itemId);
	}

	public interface ITallenorLockableStateControl
	{
		string GetRVKey();
		void OnRvReleased();
	}

	public interface ITallenorMakeupData
	{
		List<TallenorMakeupCategoryData> GetCategoryList();
		/// <summary>
		/// Category and item lookups are keyed by TallenorMakeupCategory, while GetMaterialProperty
		/// is keyed by paint layer.
		/// </summary>
		TallenorMakeupCategoryData GetCategoryData(TallenorMakeupCategory pCategory);
		List<TallenorMakeupItemData> GetItemList(TallenorMakeupCategory pCategory);
		string GetMaterialProperty(TallenorMakeupPaintLayer layer);
	}

	public interface ITallenorRoleBodyProvider
	{
		event Action<SkinnedMeshRenderer, bool> OnRendererChanged;
		Transform GetBone(string boneName);
		SkinnedMeshRenderer GetRenderer(string rendererName);
	}

	public interface ITallenorStoreConfigData
	{
		/// <summary>
		/// This takes Game.TallenorStoreID, not the ZenmeNia.Fake enum, whose CoverShoot value
		/// differs.
		/// </summary>
		string GetStoreKey(Game.TallenorStoreID ID);
		List<string> GetStoreKeyList();
		/// <summary>
		/// Maps each Game.TallenorStoreID to a list of other store IDs.
		/// </summary>
		Dictionary<Game.TallenorStoreID, List<Game.TallenorStoreID>> GetSlot();
	}

	public interface ITallenorTimerData
	{
		bool IsTiming { get; }
		/// <summary>
		/// Every property here is read-only through the interface; only the interval and the
		/// notification text can be changed.
		/// </summary>
		DateTime TargetTime { get; }
		TimeSpan IntervalTime { get; }
		bool IsTargetReached { get; }
		int FinishCount { get; }
		/// <summary>
		/// pIsChangeTagetTime is false when a caller leaves it out.
		/// </summary>
		void ChangeInterval(TimeSpan pInterval, bool pIsChangeTagetTime = false);
		void ChangeNotificationText(string pNotificationText);
	}
}
