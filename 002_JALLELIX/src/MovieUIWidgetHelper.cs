/*
 * While the movie is playing or has ended, copies the movie material's shader and properties into
 * the widget's dynamic material, but only on frames where a new video frame arrived.
 */
using UnityEngine;

public class MovieUIWidgetHelper : MonoBehaviour {
	public CriManaPlayer manaPlayer;
	public UIWidget uiWidget;

	// Update is called once per frame
	void Update () {
		if (this.manaPlayer == null || this.uiWidget == null) {
			return;
		}

		switch (this.manaPlayer.status) {
		case CriManaPlayer.Status.Playing:
		case CriManaPlayer.Status.PlayEnd:
			if (this.manaPlayer.frameUpdated == true &&
				this.uiWidget.drawCall != null &&
				this.uiWidget.drawCall.dynamicMaterial != null) {
				this.uiWidget.drawCall.dynamicMaterial.shader = this.manaPlayer.movieMaterial.shader;
				this.uiWidget.drawCall.dynamicMaterial.CopyPropertiesFromMaterial(this.manaPlayer.movieMaterial);
			}
			break;
		}
	}
}
