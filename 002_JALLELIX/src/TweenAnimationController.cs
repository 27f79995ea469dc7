/*
 * Drives lists of NGUI UITweeners grouped into entities, each of which waits m_startTime seconds
 * after Play before running its tweens forward or in reverse. The controller's Update ticks every
 * entity each frame, so the delays only advance while this behaviour updates. Init, which also
 * runs from Start, resets the tweens to their beginning. IsPlay reports true while any entity is
 * waiting or animating.
 */
using UnityEngine;
using System.Collections.Generic;

namespace JALLELIX
{
	public class TweenAnimationController : JallelixBehaviour
	{
		// ================================ //
		// メンバ宣言
		// ================================ //
		// アニメUI一覧	
		[SerializeField]
		private List<Entity> m_entitys;
		
		// ================================ //
		// 公開メンバ
		// ================================ //
		/// <summary>
		/// 開始処理
		/// </summary>
		protected override void Start()
		{
			base.Start();
			this.Init();
		}

		/// <summary>
		/// 更新処理
		/// </summary>
		protected override void Update()
		{
			base.Update();
			
			if(m_entitys != null)
			{
				// Entities are ticked without the m_tweens check used elsewhere; Entity.Update
				// reaches the tweens only through PlayTween and IsPlayTween, which check for null.
				for(int count=m_entitys.Count, i=0; i<count; ++i)
				{
					var _entity = m_entitys[i];
					if(_entity != null)
					{
						_entity.Update();
					}
				}
			}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Init()
		{
			if(m_entitys != null)
			{
				for(int count=m_entitys.Count, i=0; i<count; ++i)
				{
					var _entity = m_entitys[i];
					if(_entity != null)
					{
						if(_entity.m_tweens != null)
						{
							_entity.Init();
						}
					}
				}
			}
		}

		/// <summary>
		/// 再生
		/// </summary>
		/// <param name="forward">Forward or Reverse</param>
		public void Play(bool forward)
		{
			if(m_entitys != null)
			{
				for(int count=m_entitys.Count, i=0; i<count; ++i)
				{
					var _entity = m_entitys[i];
					if(_entity != null)
					{
						if(_entity.m_tweens != null)
						{
							_entity.Play(forward);
						}
					}
				}
			}
		}

		/// <summary>
		/// 再生中か?
		/// </summary>
		public bool IsPlay()
		{
			var _ret = false;

			if(m_entitys != null)
			{
				for(int count=m_entitys.Count, i=0; i<count; ++i)
				{
					var _entity = m_entitys[i];
					if(_entity != null)
					{
						if(_entity.m_tweens != null)
						{
							// OR over all entities: one entity still waiting or animating keeps
							// the result true.
							_ret |= _entity.IsPlay();
						}
					}
				}
			}

			return _ret;
		}

		// ================================ //
		//	エンティティクラス
		// ================================ //	
		[System.Serializable]
		public class Entity
		{
			// 実体をまとめるリスト
			public List<UITweener> m_tweens;
			
			// アニメーション開始時間
			public float m_startTime;
			
			// 再生中か?（ディレイ時間中も含む）
			private bool m_play;

			// アニメーション中か?
			private bool m_animation;

			// ディレイタイマー
			private float m_timer;

			// アニメーションFor or Rev
			private bool m_forward = true;

			/// <summary>
			/// 初期化
			/// </summary>
			public void Init(bool set = true)
			{
				this.m_timer = 0;
				this.m_play = false;
				this.m_forward = true;
				this.m_animation = false;

				// With set false only the flags are cleared and the tweens keep their end state;
				// Update uses that when a run finishes.
				if(set)
				{
					if(m_tweens != null)
					{
						for(int count=m_tweens.Count, i=0; i<count; ++i)
						{
							var _tween = m_tweens[i];
							if(_tween != null)
							{
								_tween.ResetToBeginning();
							}
						}
					}
				}
			}

			/// <summary>
			/// 更新処理
			/// </summary>
			public void Update()
			{
				if(!this.m_animation)
				{
					if(this.m_play)
					{
						// The timer adds Time.deltaTime each frame, so a 0.5 m_startTime starts
						// the tweens on the first frame after about 0.5 seconds.
						if(this.m_timer >= this.m_startTime)
						{
							// If no tween was active, m_animation stays false while m_play stays
							// true, so the wait restarts and the start is tried again after
							// another m_startTime.
							this.m_animation = this.PlayTween(this.m_forward);
							this.m_timer = 0;
						}
						else
						{
							this.m_timer += Time.deltaTime;
						}
					}
				}
				else
				{
					// The code treats a tween as running while its component is enabled; once none
					// is, the entity returns to idle.
					if(!this.IsPlayTween())
					{
						this.Init(false);
					}
				}
			}

			/// <summary>
			/// 再生
			/// </summary>
			/// <param name="forward">Forward or Reverse</param>
			public void Play(bool forward)
			{	
				this.m_play = true;
				this.m_forward = forward;
				this.m_animation = false;

				// A start time under 0.0001 counts as zero and the tweens start in this call
				// instead of waiting for Update.
				if(this.m_startTime < 0.0001f) 	// Start タイミング
				{
					this.m_animation = this.PlayTween(this.m_forward);	// 再生中か？
				}
			}

			/// <summary>
			/// 再生中か？
			/// </summary>
			public bool IsPlay()
			{
				// True during the delay as well as during the tweens.
				return this.m_play || this.m_animation;
			}

			/// <summary>
			/// アニメーション個別制御
			/// </summary>
			/// <param name="forward">Forward or Reverse</param>
			private bool PlayTween(bool forward)
			{
				var _ret = false;

				if(m_tweens != null)
				{
					for(int count=m_tweens.Count, i=0; i<count; ++i)
					{
						var _tween = m_tweens[i];
						// Tweens on inactive objects are skipped, and PlayTween returns true only
						// if at least one started.
						if((_tween != null) && _tween.gameObject.activeInHierarchy)
						{
							if(forward)
							{
								// _tween is declared inside the loop, so each closure captures its
								// own tweener. When it finishes, its object is turned off and on
								// again, which runs OnDisable and OnEnable on its components.
								_tween.SetOnFinished(() =>
								{
									if(_tween.gameObject.activeSelf)
									{
										_tween.gameObject.SetActive(false);
										_tween.gameObject.SetActive(true);
									}
								});

								_tween.PlayForward();
							}
							else
							{
								_tween.SetOnFinished(() =>
								{
									if(_tween.gameObject.activeSelf)
									{
										_tween.gameObject.SetActive(false);
										_tween.gameObject.SetActive(true);
									}
								});

								_tween.PlayReverse();
							}

							_ret = true;
						}
					}
				}

				return _ret;
			}

			/// <summary>
			/// アニメーション再生中か?
			/// </summary>
			private bool IsPlayTween()
			{
				var _ret = false;

				if(m_tweens != null)
				{
					for(int count=m_tweens.Count, i=0; i<count; ++i)
					{
						var _tween = m_tweens[i];
						if((_tween != null) && _tween.gameObject.activeInHierarchy)
						{
							// OR over the active tweens: one still enabled means the entity is
							// animating.
							_ret |= _tween.enabled;
						}
					}
				}

				return _ret;
			}
		}
	}
}
