/*
 * Turns a MaskLayerName flag set into a Unity layer bit mask by adding the bit of each listed
 * layer whose flag bits are all present in maskLayerName.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LayerNameExt {

	private Dictionary<MaskLayerName, int> LAYER_DICTIONARY = new Dictionary<MaskLayerName, int>() {{ MaskLayerName.Default, 1 << 0 }, { MaskLayerName.TransparentFX, 1 << 1 }, { MaskLayerName.IgnoreRaycast, 1 << 2 }, { MaskLayerName.Water, 1 << 4 }, { MaskLayerName.UI, 1 << 5 }, { MaskLayerName.UIRoot, 1 << 8 },
		/* 以降カスタムで追加したレイヤー */
		{ MaskLayerName.Slingshot, 1 << 9 }, { MaskLayerName.Pin, 1 << 15 }, { MaskLayerName.Bullet, 1 << 16 }, { MaskLayerName.Stage, 1 << 17 }, { MaskLayerName.Sling, 1 << 18 }, { MaskLayerName.Ascension, 1 << 19 }, { MaskLayerName.Effect, 1 << 20 }, { MaskLayerName.Present, 1 << 21 }, { MaskLayerName.RigidbodyInvalid, 1 << 22 }, { MaskLayerName.NoEntityCollider, 1 << 23 }, { MaskLayerName.Fade, 1 << 29 }, { MaskLayerName.Dialog, 1 << 30 } };
	public MaskLayerName maskLayerName;

	public int GetMaskLayer()
	{
		int retValue = 0;
		foreach (KeyValuePair<MaskLayerName, int> keyPair in LAYER_DICTIONARY)
		{
			// Each value is a distinct power of two, so adding works like OR-ing. If only the UI
			// and Pin entries match, the result is 32 + 32768 = 32800.
			if ((this.maskLayerName & keyPair.Key) == keyPair.Key) {
				retValue += keyPair.Value;
			}
		}

		// When no entry matched, 9999999 is returned instead of 0.
		if(retValue == 0) {
			return 9999999;
		}

		return retValue;
	}
}
