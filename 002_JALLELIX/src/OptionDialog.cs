/*
 * UserOptionData holds each volume as an integer level equal to ten times its 0-1 value, next to
 * the level it had at creation, so IsChange can tell whether anything moved. OptionDialog loads
 * the AudioManager's current volumes into such a record in Awake and shows each one on a slider.
 * Slider moves take effect at once: BGM volume is set directly, while SE and Voice play a sample
 * at the new level. The sliders are hidden in Start and shown only after the open animation
 * completes. The apply button closes the dialog and saves the volumes only when some level differs
 * from its starting value.
 */
using System;
using UnityEngine;

namespace JALLELIX
{
	public class UserOptionData
	{
		public UserOptionData()
		{
			// Every channel defaults to level 5.
			BgmVolume = 5;
			SEVolume = 5;
			VoiceVolume = 5;
			BeforeSEVolume = SEVolume;
			BeforeBgmVolume = BgmVolume;
			BeforeVoiceVolume = VoiceVolume;
			EnabledPushNotice = false;
		}

		public UserOptionData(float seVolume, float bgmVolume, float voiceVolume, bool enabledPushNotice)
		{
			// The parameter order is SE, BGM, Voice, which differs from the property order;
			// callers must match it.
			SEVolume = CalcVolumeValue(seVolume);
			BgmVolume = CalcVolumeValue(bgmVolume);
			VoiceVolume = CalcVolumeValue(voiceVolume);

			BeforeSEVolume = SEVolume;
			BeforeBgmVolume = BgmVolume;
			BeforeVoiceVolume = VoiceVolume;
			EnabledPushNotice = enabledPushNotice;
		}

		public int BgmVolume { get; set; }
		public int SEVolume { get; set; }
		public int VoiceVolume { get; set; }
		public bool EnabledPushNotice { get; set; }

		public int BeforeBgmVolume { get; set; }
		public int BeforeSEVolume { get; set; }
		public int BeforeVoiceVolume { get; set; }

		/// <summary>
		/// EnabledPushNotice is compared with the argument, not with a stored starting value.
		/// </summary>
		public bool IsChange(bool enabledPushNotice)
		{
			if (SEVolume != BeforeSEVolume) return true;
			if (BgmVolume != BeforeBgmVolume) return true;
			if (VoiceVolume != BeforeVoiceVolume) return true;
			if (EnabledPushNotice != enabledPushNotice) return true;
			return false;
		}

		public int CalcVolumeValue(float value)
		{
			// The cast truncates toward zero, e.g. 0.55 gives level 5.
			return (int)(value * 10.0f);
		}
	}
	
	/// <summary>
	/// オプションダイアログ.
	/// </summary>
	public class OptionDialog : DialogBase
	{
		private UILabel bgmValueLabel;
		private UILabel seValueLabel;
		private UILabel voiceValueLabel;
		
		private UserOptionData data;

		protected override void Awake()
		{
			base.Awake();
			
			bgmValueLabel = transform.FindChild("OptionRoot/Volume/BGM/ValueLabel").GetComponent<UILabel>();
			seValueLabel = transform.FindChild("OptionRoot/Volume/SE/ValueLabel").GetComponent<UILabel>();
			voiceValueLabel = transform.FindChild("OptionRoot/Volume/Voice/ValueLabel").GetComponent<UILabel>();

			data = new UserOptionData(SingletonMonoBehaviour<AudioManager>.Instance.SEVolume, 
			                          SingletonMonoBehaviour<AudioManager>.Instance.BgmVolume,
			                          SingletonMonoBehaviour<AudioManager>.Instance.VoiceVolume, false);

			var okButton = transform.FindChild("OptionRoot/ApplyButton").GetComponent<UISpriteButton>();
			okButton.SetTapEvent(OnTapedOKButton);
		}

		public void OnSliderValueChanged(GameObject sender, float value)
		{
			UILabel label = null;
			// The decimal cast rounds the float to about seven significant digits, so 0.7f is
			// scaled as exactly 0.7 and gives level 7; slider values from 0 to 1 give levels 0 to
			// 10.
			var volumeLevel = (int)((decimal)value * 10);

			// The slider's GameObject name selects the channel; any other name leaves label null,
			// and SetLabel then does nothing.
			switch (sender.name)
			{
			case "BGM":
				// Sound is changed or sampled only when the level actually moves, so repeated
				// events at the same level stay silent; the stored level is updated either way.
				if (data.BgmVolume != volumeLevel)
				{
					SingletonMonoBehaviour<AudioManager>.Instance.BgmVolume = volumeLevel / 10.0f;
				}
				label = bgmValueLabel;
				data.BgmVolume = volumeLevel;
				break;
			case "SE":
				if (data.SEVolume != volumeLevel)
				{
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_OPTION, volumeLevel / 10.0f);
				}
				label = seValueLabel;
				data.SEVolume = volumeLevel;
				break;
			case "Voice":
				if (data.VoiceVolume != volumeLevel)
				{
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.VC_OPTION, volumeLevel / 10.0f);
				}
				label = voiceValueLabel;
				data.VoiceVolume = volumeLevel;
				break;
			}

			SetLabel(label, volumeLevel);
		}

		private void SetLabel(UILabel label, int value)
		{
			if (label == null)
			{
				return;
			}
			label.text = value.ToString();
		}

		protected override void Start()
		{
			base.Start();

			var bgm = transform.FindChild("OptionRoot/Volume/BGM").GetComponent<UISlider>();
			bgm.value = data.BgmVolume / 10.0f;
			// Sliders receive their values while hidden and become visible only in
			// OpenDialogComplete.
			bgm.gameObject.SetActive(false);

			var se = transform.FindChild("OptionRoot/Volume/SE").GetComponent<UISlider>();
			se.value = data.SEVolume / 10.0f;
			se.gameObject.SetActive(false);

			var voice = transform.FindChild("OptionRoot/Volume/Voice").GetComponent<UISlider>();
			voice.value = data.VoiceVolume / 10.0f;
			voice.gameObject.SetActive(false);
		}

		protected override void CloseDialog()
		{
			base.CloseDialog();
		}

		protected override void OpenDialogComplete()
		{
			base.OpenDialogComplete();

			var slider = transform.FindChild("OptionRoot/Volume/BGM").GetComponent<UISlider>();
			slider.gameObject.SetActive(true);

			slider = transform.FindChild("OptionRoot/Volume/SE").GetComponent<UISlider>();
			slider.gameObject.SetActive(true);

			slider = transform.FindChild("OptionRoot/Volume/Voice").GetComponent<UISlider>();
			slider.gameObject.SetActive(true);
		}

		protected override void CloseDialogComplete()
		{
			base.CloseDialogComplete();
			OnResultReceiver(Result);
		}

		public override void OpenDialog(System.Action<DialogManager.DIALOG_RESULT> _receiver)
		{
			base.OpenDialog(_receiver);
		}

		public override void Refresh()
		{
			base.Refresh();
		}

		protected override void OnTapButton(DialogManager.DIALOG_RESULT sender)
		{
			base.OnTapButton(sender);
			// Any button handled by the base class also closes the dialog.
			CloseDialog();
		}

		private void OnTapedOKButton(GameObject sender)
		{
			Result = DialogManager.DIALOG_RESULT.OK;
			CloseDialog();

			// The dialog starts closing before the save. Push notice was stored as false in Awake
			// and is compared with false here, so only a volume change triggers SaveVolumes.
			if (data.IsChange(false))
			{
				SingletonMonoBehaviour<AudioManager>.Instance.SaveVolumes(this.data);
			}
		}
	}
}
