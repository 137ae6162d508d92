using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// Loads prefabs and assets from Resources and places the copies under a parent.
	/// </summary>
	public static class TallenorLoad
	{
		/// <summary>
		/// How a copy is placed under its new parent: Non resets it to the parent's origin (zero
		/// position, no rotation, unit scale); Local keeps its own local position, rotation and scale.
		/// </summary>
		public enum TransStayOption
		{
			Non,
			Local,
		}

		public static GameObject Instantiate(string pPath, Transform pParent, TransStayOption pOption = TransStayOption.Local)
		{
			GameObject tPrefab = Resources.Load<GameObject>(pPath);
			if (tPrefab == null) {
				Debug.LogErrorFormat("TallenorLoad.Instantiate: no prefab at [{0}]", pPath);
				return null;
			}
			return Instantiate(tPrefab, pParent, pOption);
		}

		public static GameObject Instantiate(GameObject pPrefab, Transform pParent, TransStayOption pOption = TransStayOption.Local)
		{
			if (pPrefab == null) {
				Debug.LogError("TallenorLoad.Instantiate: prefab is null");
				return null;
			}
			GameObject tObj = Object.Instantiate(pPrefab, pParent, false);
			tObj.name = pPrefab.name;
			Place(tObj.transform, pOption);
			return tObj;
		}

		public static T Instantiate<T>(string pPath, Transform pParent, TransStayOption pOption = TransStayOption.Local) where T : Component
		{
			T tPrefab = Resources.Load<T>(pPath);
			if (tPrefab == null) {
				Debug.LogErrorFormat("TallenorLoad.Instantiate: no {0} at [{1}]", typeof(T).Name, pPath);
				return null;
			}
			GameObject tObj = Instantiate(tPrefab.gameObject, pParent, pOption);
			return tObj.GetComponent<T>();
		}

		public static T Instantiate<T>(GameObject pPrefab, Transform pParent, TransStayOption pOption = TransStayOption.Local) where T : Component
		{
			GameObject tObj = Instantiate(pPrefab, pParent, pOption);
			return tObj == null ? null : tObj.GetComponent<T>();
		}

		/// <summary>
		/// Like Instantiate, but a missing prefab gives an empty object named after the path.
		/// </summary>
		public static GameObject InstantiateOrCreate(string pPath, Transform pParent, TransStayOption pOption = TransStayOption.Local)
		{
			GameObject tPrefab = Resources.Load<GameObject>(pPath);
			if (tPrefab != null) {
				return Instantiate(tPrefab, pParent, pOption);
			}
			Debug.LogWarningFormat("TallenorLoad.InstantiateOrCreate: no prefab at [{0}], creating an empty object", pPath);
			return Create(pPath.Substring(pPath.LastIndexOf('/') + 1), pParent, pOption);
		}

		public static GameObject InstantiateOrCreate(GameObject pPrefab, Transform pParent, TransStayOption pOption = TransStayOption.Local)
		{
			if (pPrefab != null) {
				return Instantiate(pPrefab, pParent, pOption);
			}
			return Create("GameObject", pParent, pOption);
		}

		public static T InstantiateOrCreate<T>(string pPath, Transform pParent, TransStayOption pOption = TransStayOption.Local) where T : Component
		{
			return GetOrAddComponent<T>(InstantiateOrCreate(pPath, pParent, pOption));
		}

		/// <summary>
		/// A copy of an asset (a material ...) so that changing it leaves the shared asset alone.
		/// </summary>
		public static T InstantiateOrCreateAssets<T>(string pPath) where T : Object
		{
			T tAsset = Resources.Load<T>(pPath);
			if (tAsset == null) {
				Debug.LogErrorFormat("TallenorLoad.InstantiateOrCreateAssets: no {0} at [{1}]", typeof(T).Name, pPath);
				return null;
			}
			T tCopy = Object.Instantiate(tAsset);
			tCopy.name = tAsset.name;
			return tCopy;
		}

		public static T GetOrAddComponent<T>(GameObject pObj) where T : Component
		{
			T tComp = pObj.GetComponent<T>();
			return tComp != null ? tComp : pObj.AddComponent<T>();
		}

		public static void SetParent(Component pObj, Transform pParent, TransStayOption pOption)
		{
			pObj.transform.SetParent(pParent, false);
			Place(pObj.transform, pOption);
		}

		private static GameObject Create(string pName, Transform pParent, TransStayOption pOption)
		{
			GameObject tObj = new GameObject(pName);
			tObj.transform.SetParent(pParent, false);
			Place(tObj.transform, pOption);
			return tObj;
		}

		private static void Place(Transform pTrans, TransStayOption pOption)
		{
			if (pOption == TransStayOption.Non) {
				pTrans.localPosition = Vector3.zero;
				pTrans.localRotation = Quaternion.identity;
				pTrans.localScale = Vector3.one;
			}
		}
	}
}
