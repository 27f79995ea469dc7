/*
 * Loads the card and costume icon atlases from asset bundles and finds which loaded atlas holds a
 * given sprite. Each load coroutine first destroys the atlases it loaded before. It then loads
 * every bundle whose name starts with the matching prefix, one after another, polling
 * ResourceManager each frame, and instantiates each atlas prefab under this object. Lookups scan
 * the list in load order and return the first atlas that contains the sprite, or null.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace JALLELIX
{
	public class IconManager : SingletonMonoBehaviour<IconManager>
	{
		public const string IconAtlasBundleName = "iconatlas";
		public const string CostumeIconAtlasBundleName = "costumeiconatlas";

		/// <summary>
		/// The atlases are instantiated children of this object; on each reload they are destroyed
		/// and the lists rebuilt.
		/// </summary>
		List<UIAtlas> cardIconAtlasList = new List<UIAtlas>();
		List<UIAtlas> costumeIconAtlasList = new List<UIAtlas>();

		protected override void Awake()
		{
			base.Awake();

			if (this.InstanceCheckOnAwake())
			{
				this.InstanceObjectOnAwake(this.gameObject);
			}
		}

		protected override void Start()
		{
			base.Start();
		}

		public IEnumerator LoadCardIconAtlas()
		{
			for (int i = 0; i < cardIconAtlasList.Count; i++)
			{
				Destroy(cardIconAtlasList[i].gameObject);
			}
			cardIconAtlasList.Clear();

			var names = SingletonMonoBehaviour<AssetBundleManager>.Instance.GetAllAssetBundleNames();
			// This is a prefix match, and "costumeiconatlas..." does not start with "iconatlas",
			// so costume bundles stay out of the card list.
			var iconAtlasNames = names.Where(p => p.StartsWith(IconAtlasBundleName));
		
			foreach (string bundleName in iconAtlasNames)
			{
				// Waiting on each nested coroutine loads the bundles one at a time, so the
				// caller's yield finishes only after all of them are in the list.
				yield return StartCoroutine(LoadAtlas(bundleName));
			}
		}

		protected IEnumerator LoadAtlas(string bundleName)
		{
			string requestPath = bundleName + "@*";
			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<UIAtlas>(requestPath, ResourceGroup.Regident);

			while (!SingletonMonoBehaviour<ResourceManager>.Instance.IsDone(requestPath))
			{
				yield return null;
			}

			string path = bundleName + "@" + bundleName + ".prefab";

			UIAtlas atlas = Instantiate(SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<GameObject>(path)).GetComponent<UIAtlas>();
			atlas.name = bundleName;
			atlas.transform.SetParent(this.transform);
			cardIconAtlasList.Add(atlas);
		}

		public UIAtlas GetCardIconAtlas(string spriteName)
		{
			for (int a = 0; a < cardIconAtlasList.Count; a++)
			{
				if(cardIconAtlasList[a].GetSprite(spriteName) != null)
				{
					return cardIconAtlasList[a];
				}
			}

			return null;
		}

		public IEnumerator LoadCostumeIconAtlas()
		{
			for (int i = 0; i < costumeIconAtlasList.Count; i++)
			{
				Destroy(costumeIconAtlasList[i].gameObject);
			}
			costumeIconAtlasList.Clear();

			var names = SingletonMonoBehaviour<AssetBundleManager>.Instance.GetAllAssetBundleNames();
			var iconAtlasNames = names.Where(p => p.StartsWith(CostumeIconAtlasBundleName));

			foreach (string bundleName in iconAtlasNames)
			{
				yield return StartCoroutine(LoadAtlas_Icon(bundleName));
			}
		}

		protected IEnumerator LoadAtlas_Icon(string bundleName)
		{
			string requestPath = bundleName + "@*";
			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<UIAtlas>(requestPath, ResourceGroup.Regident);

			while (!SingletonMonoBehaviour<ResourceManager>.Instance.IsDone(requestPath))
			{
				yield return null;
			}

			string path = bundleName + "@" + bundleName + ".prefab";

			UIAtlas atlas = Instantiate(SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<GameObject>(path)).GetComponent<UIAtlas>();
			atlas.name = bundleName;
			atlas.transform.SetParent(this.transform);
			costumeIconAtlasList.Add(atlas);
		}

		public UIAtlas GetCostumeIconAtlas(string spriteName)
		{
			for (int a = 0; a < costumeIconAtlasList.Count; a++)
			{
				if (costumeIconAtlasList[a].GetSprite(spriteName) != null)
				{
					return costumeIconAtlasList[a];
				}
			}

			return null;
		}
	}
}
