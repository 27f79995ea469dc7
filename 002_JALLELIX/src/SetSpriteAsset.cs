/*
 * Task that loads a sprite asset into the Episode group, polls each frame until the resource
 * manager reports it done, then assigns the sprite found by asset name to the target's
 * IUI2DSpriteProperty.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;

namespace JALLELIX
{

	public class SetSpriteAsset : TaskBase
	{
		private GameObject target;
		private string loadName;
		private string assetName;


		public SetSpriteAsset(ScenarioContext _context, GameObject _target, string _loadName, string _assetName )
			: base(_context)
		{
			target = _target;
			loadName = _loadName;
			// Only the file name without folder or extension is kept for lookup; for example,
			// "chara/face01.png" becomes "face01".
			assetName = Path.GetFileNameWithoutExtension(_assetName);
		}

		public override IEnumerator Run()
		{
			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<Sprite>(loadName, ResourceGroup.Episode);
			while (!SingletonMonoBehaviour<ResourceManager>.Instance.IsDone(loadName))
			{
				yield return null;
			}

			IUI2DSpriteProperty sprite = target.GetComponent<IUI2DSpriteProperty>();
			sprite.Sprite = SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<Sprite>(assetName);

			yield return -1;
		}
	}
}
