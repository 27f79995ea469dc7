/*
 * Runs the touch challenge and the jump that follows it. WaitTouch counts success time while the
 * context reports the target part being held or stroked. It zooms the model toward the touch when
 * counting starts and zooms back out when the touch is lost. It finishes once the time reaches the
 * configured limit and then sets TTSResutl. Glowing touch-area effects mark the target part and
 * are destroyed during zoom-in. They are rebuilt by a callback on the zoom-out tween, and that
 * callback is removed again on the final zoom-out. ResultJump then seeks the command list to the
 * success or fail label according to TTSResutl.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace JALLELIX
{
	public partial class TTS
	{
		public class WaitTouch : AdventureTaskBase
		{
			private ScenarioScriptsAdventure.BodyPart targetPart;

			private ScenarioScriptsAdventure.TTSType touchAction;
			private EventDelegate zoomOut_OnFinished;

			/// <summary>
			/// Effect instances owned by this task; DestroyTouchAreaVFX destroys and forgets them
			/// all before any rebuild.
			/// </summary>
			private List<GameObject> touchAreaVFXs = new List<GameObject>();

			public WaitTouch(ScenarioContextAdventure _context, ScenarioScriptsAdventure.BodyPart _target, ScenarioScriptsAdventure.TTSType _action) : base(_context)
			{
				this.targetPart = _target;
				this.touchAction = _action;
			}

			public override IEnumerator Run()
			{
				ScenarioContextAdventure context = AdventureContext;
				ScenarioScriptsAdventure handler = AdventureHandler;

				float TimeLimit = handler.Settings.TTSTimeLimit;
				float successTime = 0.0f;
				TouchPrompt prompt = handler.UIController.Prompt;

				ParticleSystem stroke_vfx = handler.UIController.StrokeVFX;

				prompt.TimerMax = TimeLimit;

				context.SelectedPart = ScenarioScriptsAdventure.BodyPart.None;
				context.isLongPress = false;
				context.isStroke = false;

				GameObject renderChar = SingletonMonoBehaviour<Live2DModelController>.Instance.CurrentModel;

				// Kept in a field so ZoomIn and the final ZoomOut can remove the same delegate
				// from the scale tween that an interrupted zoom-out added.
				zoomOut_OnFinished = new EventDelegate(() => { CreateTouchAreaVFX(); });

				CreateTouchAreaVFX();

				// TTSの時間分ループする
				while (successTime < TimeLimit)
				{
					// 触ってない場合、成功時間をリセットする
					if (context.SelectedPart == ScenarioScriptsAdventure.BodyPart.None)
					{
						// Releasing resets progress to zero; touching a different part keeps the
						// accumulated time but adds nothing.
						successTime = 0.0f;
					}
					// 指定部位にタップしてる場合
					else if (context.SelectedPart == this.targetPart)
					{
						// タップゲージを進める
						switch (touchAction)
						{
							case ScenarioScriptsAdventure.TTSType.Hold:
								if (context.isLongPress == true)
								{
									// Time counts only on frames with the long-press flag set, so
									// the limit is reached after that many seconds of continuous
									// holding on the target.
									successTime += Time.deltaTime;
								}
								break;
							case ScenarioScriptsAdventure.TTSType.Stroke:
								if (context.isStroke == true)
								{
									successTime += Time.deltaTime;

									// VFXを押下位置へ設定
									stroke_vfx.transform.localPosition = handler.GetTouchPosition();
									// The stroke effect is moved to the finger and rescaled every
									// counting frame.
									stroke_vfx.GetComponent<ParticleDrawControll>().SetParticleScale(handler.Settings.TTSVfxScale);
								}
								break;
							default:
								break;
						}
					}

					// The prompt's timer still holds last frame's value, so comparing it with
					// successTime detects transitions. Old 0 and new above 0 means counting just
					// started, so zoom in and start the effects. New 0 and old above 0 means the
					// touch was just lost.
					if (prompt.TimerValue == 0.0f && successTime > 0.0f)
					{
						// 開始
						handler.UIController.Prompt.PauseAnimation();
						ZoomIn(renderChar, handler.GetTouchPosition());

						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_TTS_GAGE_ON);
						SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice(AtomCueList.Voice.VC_EP_TTS, -1);

						if (touchAction == ScenarioScriptsAdventure.TTSType.Stroke)
						{
							stroke_vfx.Play();
						}
					}
					else if (successTime == 0.0f && prompt.TimerValue > 0.0f)
					{
						// 中断
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_TTS_GAGE_OFF);
						handler.UIController.Prompt.ResumeAnimation();
						// Passing the stored delegate makes the finished zoom-out rebuild the
						// touch-area effects.
						ZoomOut(renderChar, zoomOut_OnFinished);

						stroke_vfx.Stop();
					}

					// Written after the transition checks so the next frame compares against this
					// frame's value.
					prompt.TimerValue = successTime;

					yield return null;
				}

				// 完了
				ZoomOut(renderChar, null);

				stroke_vfx.Stop();

				// The final ZoomOut above passed null, which removes the rebuild callback, so the
				// touch areas stay destroyed after completion.
				DestroyTouchAreaVFX();

				// Tells the following ResultJump to take the success label.
				context.TTSResutl = true;

				yield return -1;
			}

			private void CreateTouchAreaVFX()
			{
				DestroyTouchAreaVFX();

				GameObject renderChar = SingletonMonoBehaviour<Live2DModelController>.Instance.CurrentLive2D.DispleyObject;
				GameObject vfxPrefab = AdventureHandler.UIController.TouchAreaVFXPrefab;

				bool isReverse = false;

				foreach (var item in GetTouchAreas(renderChar, targetPart))
				{
					GameObject vfx = GameObject.Instantiate<GameObject>(vfxPrefab);
					vfx.transform.SetParent(item.transform, false);
					vfx.GetComponent<TouchAreaVFX>().IsReverse = isReverse;
					// Alternates IsReverse across the matched areas: first false, second true, and
					// so on.
					isReverse = !isReverse;

					touchAreaVFXs.Add(vfx);
				}
			}

			private IEnumerable<GameObject> GetTouchAreas(GameObject renderChar, ScenarioScriptsAdventure.BodyPart target)
			{
				// Children match when their name's last dot-separated segment, uppercased, starts
				// with the part name. Hand gives "HAND", which matches both "X.Hand_R" and
				// "X.Hand_L".
				var filter = target.ToString().ToUpper();
				var query = from obj in renderChar.transform.GetAllChildren(false)
							where System.Linq.Enumerable.Last<string>(obj.name.Split('.')).ToUpper().StartsWith(filter)
							select obj;
				return query;
			}

			private void DestroyTouchAreaVFX()
			{
				foreach (var item in touchAreaVFXs)
				{
					GameObject.Destroy(item);
				}
				touchAreaVFXs.Clear();
			}

			public void ZoomIn(GameObject model, Vector2 forcus)
			{
				// Touch areas are hidden while zoomed in; the recreate callback is removed from
				// the scale tween so an earlier zoom-out finishing does not restore them mid-zoom.
				DestroyTouchAreaVFX();


				var scale = AdventureContext.Setting.TTSZoomScale;
				var duration = AdventureContext.Setting.TTSZoomDuration;
				var curve = AdventureContext.Setting.TTSZoomCurve;

				var newValue = Vector2.zero;

				// Scale
				UITweener.Begin<TweenScale>(model, duration);
				var tweenScale = model.GetComponent<TweenScale>();
				tweenScale.from = tweenScale.transform.localScale;
				tweenScale.to = Vector2.one * scale;
				tweenScale.animationCurve = curve;
				tweenScale.ResetToBeginning();
				tweenScale.enabled = true;
				tweenScale.RemoveOnFinished(zoomOut_OnFinished);

				// Position
				UITweener.Begin<TweenPosition>(model, duration);
				Live2DModel live2d = model.GetComponent<Live2DModel>();
				var tweenPosition = model.GetComponent<TweenPosition>();

				// 拡大を中心に調整する
				newValue = (forcus - (forcus * scale));
				// The offset keeps the focus point in place under scaling, then is divided by the
				// model's base size. Focus (100, 50) at scale 2 gives (100−200, 50−100) = (−100,
				// −50) before that division.
				newValue.y /= live2d.BaseHeight;
				newValue.x /= live2d.BaseWidth;

				tweenPosition.from = tweenPosition.transform.localPosition;
				tweenPosition.to = newValue;
				tweenPosition.animationCurve = curve;
				tweenPosition.ResetToBeginning();
				tweenPosition.enabled = true;
			}

			public void ZoomOut(GameObject model, EventDelegate onFinish)
			{
				var duration = AdventureContext.Setting.TTSZoomDuration;
				var curve = AdventureContext.Setting.TTSZoomCurve;

				// Scale
				UITweener.Begin<TweenScale>(model, duration);
				var tweenScale = model.GetComponent<TweenScale>();
				tweenScale.from = tweenScale.transform.localScale;
				tweenScale.to = Vector2.one;
				tweenScale.animationCurve = curve;
				tweenScale.ResetToBeginning();
				tweenScale.enabled = true;
				// A null callback clears the recreate delegate; otherwise the given one is added
				// to fire when the scale returns to 1.
				if (onFinish == null)
				{
					tweenScale.RemoveOnFinished(zoomOut_OnFinished);
				}
				else
				{
					tweenScale.AddOnFinished(onFinish);
				}

				// Position
				UITweener.Begin<TweenPosition>(model, duration);
				var tweenPosition = model.GetComponent<TweenPosition>();

				tweenPosition.from = tweenPosition.transform.localPosition;
				tweenPosition.to = Vector2.zero;
				tweenPosition.animationCurve = curve;
				tweenPosition.ResetToBeginning();
				tweenPosition.enabled = true;
			}
		}

		public class ResultJump : AdventureTaskBase
		{

			private string success = string.Empty;
			private string fail = string.Empty;

			public ResultJump(ScenarioContextAdventure _context, string _success, string _fail) : base(_context)
			{
				success = _success;
				fail = _fail;
			}

			public override IEnumerator Run()
			{
				var index = -1;

				// TTSResutl chooses between the two labels; ParseTouch passes null as the fail
				// label.
				if (AdventureContext.TTSResutl == true)
				{
					index = context.GetCommandIndex(success);
				}
				else
				{
					index = context.GetCommandIndex(fail);
				}

				// Only a positive index causes a seek, so a label found at index 0, or a lookup
				// returning zero or less, leaves the command position unchanged.
				if (index > 0)
				{
					context.SeekCommand(index);
				}

				yield return -1;
			}
		}
	}
}
