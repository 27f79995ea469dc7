/*
 * Runs a full-screen sprite fade and the connecting indicator. FadeOut blends the sprite from its
 * present alpha to an opaque colour and saves the time and colour it used. FadeIn reuses those
 * saved values to blend back to transparent. Both fades run in the UpdateFade coroutine, which
 * shares the forceStop flag with ForceStop and sets the hit mask at the end: the mask stays active
 * after a fade-out and is switched off after a fade-in. The indicator dictionary is filled in
 * Start, so Show, Hide and the setters do nothing before Start has run.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System;
using System.Collections.Generic;
using JALLELIX;

namespace JALLELIX
{
	public class FadeController : JallelixBehaviour, IJallelixController
	{
		private const float DEFAULT_FADE_TIME = 0.2f;
		private readonly Color DEFAULT_FADE_COLOR = Color.black;

		/// <summary>
		/// Activated for the whole of each fade and left active after a fade-out; it is deactivated
		/// only when a fade-in completes, or in Awake.
		/// </summary>
		[SerializeField] private GameObject hitMask = null;
		[SerializeField] private UI2DSprite fadeSprite = null;

		[Header("通信中インジケータのプレファブ")]
		[SerializeField]
		private GameObject connectingIndicatorPrefab = null;


		/// <summary>
		/// FadeOut saves this and FadeIn uses it when no time is given. It starts at 0, so a FadeIn
		/// with a null time before any FadeOut skips the blend and snaps to transparent.
		/// </summary>
		private float preFadeTime;
		private Color preFadeColor;

		private bool forceStop = false;

		/// <summary>
		/// Holds only the CONNECTING entry, which Start adds.
		/// </summary>
		private Dictionary<INDICATOR_TYPE, Indicator> indicators = new Dictionary<INDICATOR_TYPE, Indicator>();

		public bool IsFade
		{
			get; private set;
		}

		public bool IsFadeOut
		{
			get; private set;
		}

		//****************************************
		// Unity
		//****************************************
		protected override void Awake()
		{
			base.Awake();
			this.SetFadeState(false);
			this.preFadeColor = Color.black;
		}

		protected override void Start()
		{
			base.Start();

			GameObject go = GameObject.Instantiate(this.connectingIndicatorPrefab);
			JallelixUtility.SetParent(this.gameObject, go, true);
			go.transform.localPosition = Vector2.zero;
			go.SetActive(false);
			this.indicators.Add(INDICATOR_TYPE.CONNECTING, go.GetComponent<Indicator>());
		}

		protected override void Update()
		{
		}

		//****************************************
		// Custom
		//****************************************

		public void FadeOut(Action _onComplete, float? _time, Color? _to)
		{
			this.IsFadeOut = true;
			this.IsFade = true;

			Color color = DEFAULT_FADE_COLOR;

			if (_to != null)
				color = (Color)_to;

			Color to = color;
			// Keeps the sprite's present alpha so the blend starts from where the sprite is now.
			// With the defaults and a starting alpha of 0, the sprite reaches black at alpha 0.5
			// after 0.1 s of the 0.2 s fade.
			to.a = this.fadeSprite.color.a;
			float time = DEFAULT_FADE_TIME;

			if (_time != null)
				time = (float)_time;

			this.SetFadeState(true);

			this.preFadeTime = time;
			this.preFadeColor = color;

			StartCoroutine(this.UpdateFade(time, to, color, _onComplete));
		}

		public void FadeIn(Action _onComplete, float? _time, Color? _to)
		{
			this.IsFadeOut = false;
			this.IsFade = true;

			float time = 0f;
			if (_time == null)
				time = this.preFadeTime;
			else
				time = (float)_time;

			Color from = this.preFadeColor;

			Color to;
			if (_to == null)
				to = this.preFadeColor;
			else
				to = (Color)_to;

			// Only alpha is forced to zero and the other channels are kept, so a colour given here
			// also shifts the tint while the sprite fades.
			to.a = 0f;

			this.SetFadeState(true);
			// Passing false makes UpdateFade switch the hit mask off once the fade-in ends.
			StartCoroutine(UpdateFade(time, from, to, _onComplete, false));
			this.HideIndicator(INDICATOR_TYPE.CONNECTING);
		}

		private IEnumerator UpdateFade(float _time, Color _from, Color _to, Action _onComplete, bool _fade_state = true)
		{
			// Because the flag is reset here, a ForceStop issued before this fade starts has no
			// effect. One issued during the fade ends every loop that is running, since all of
			// them share the flag.
			this.forceStop = false;
			float now_time = 0;
			// A time of zero or less skips the loop and applies the final colour at once.
			// Color.Lerp clamps t, so an overshoot past 1 on the last frame still lands on _to.
			while (0 < _time && (now_time < _time && !this.forceStop))
			{
				now_time += Time.deltaTime;
				this.fadeSprite.color = Color.Lerp(_from, _to, now_time / _time);

				yield return null;
			}

			// Set explicitly because the loop can end before t reaches 1, or not run at all.
			this.fadeSprite.color = _to;

			if (_onComplete != null)
				_onComplete.Invoke();

			this.IsFade = false;

			this.SetFadeState(_fade_state);

		}

		private void SetFadeState(bool _state)
		{
			this.hitMask.SetActive(_state);
		}

		/// <summary>
		/// フェードアニメ強制ストップ　アニメのコールバックはよびだされない
		/// </summary>
		public void ForceStop()
		{
			this.forceStop = true;
			this.IsFade = false;
		}

		public void ResetIndicators()
		{
			foreach (var indicator in this.indicators.Values) {
				indicator.Reset();
			}
		}

		public void ShowIndicator(INDICATOR_TYPE type, float delay = 0f)
		{
			Indicator indicator = null;
			if (this.indicators.TryGetValue (type, out indicator)) {
				indicator.Show (delay);
			}
		}

		public void HideIndicator(INDICATOR_TYPE type)
		{
			Indicator indicator = null;
			if (this.indicators.TryGetValue (type, out indicator)) {
				indicator.Hide();
			}
		}

		public void SetIndicatorLock(INDICATOR_TYPE type, bool f)
		{
			Indicator indicator = null;
			if (this.indicators.TryGetValue (type, out indicator)) {
				indicator.isLocked = f;
			}
		}

		/// <summary>
		/// Uses the indexer, so unlike the setters it throws KeyNotFoundException for a type that
		/// has no indicator.
		/// </summary>
		public bool GetIndicatorLock(INDICATOR_TYPE type)
		{
			return this.indicators[type].isLocked;
		}

		public void SetIndicatorEventMaskEnable(INDICATOR_TYPE type, bool f)
		{
			Indicator indicator = null;
			if (this.indicators.TryGetValue (type, out indicator)) {
				indicator.SetEventMaskEnable (f);
			}
		}

		public bool GetIndicatorEventMaskEnable(INDICATOR_TYPE type)
		{
			return this.indicators[type].GetEventMaskEnable();
		}

	}
}
