/*
 * Task that loads a Live2D costume into the image's UITexture through LoadLive2D and polls each
 * frame until the load callback sets a flag, so the task ends only after the callback fires.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace JALLELIX
{

	public class SetLive2DAsset : TaskBase
	{
		private GameObject image;
		private int costumeId;


		public SetLive2DAsset(ScenarioContext _context, GameObject _target, GameObject _image, int _id)
			: base(_context)
		{
			image = _image;
			costumeId = _id;
		}

		public override IEnumerator Run()
		{
			var loadEnd = false;
			var targetTexture = image.GetComponent<UITexture>();
			SingletonMonoBehaviour<Live2DModelController>.Instance.LoadLive2D(costumeId, targetTexture, false, () => { loadEnd = true; });
			while(!loadEnd)
			{
				yield return null;
			}

			yield return -1;
		}
	}
}
