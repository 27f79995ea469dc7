/*
 * Turns the first touch into tap events for JallelixTapBehaviour components. On each Update while
 * enableTap is set, CheckTapGesture maps the touch phase to a bit flag, UpdateTap raycasts through
 * every registered TapTargetCamera to find the behaviour under the touch, and SendTapEvent calls
 * down, move, hold, up or cancel on the behaviour hit when the touch began. One mTapData record
 * carries the phase, positions, the down and current behaviours and the held time across frames,
 * and handlers receive it by ref. Cameras register through AddCamera and RemoveCamera and stay
 * sorted by priority.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// TapManager.
	/// </summary>
	public class TapManager : SingletonMonoBehaviour<TapManager>
	{
		/// <summary>フェーズ：なし.</summary>
		private const int PHASE_NONE	= 0;
		/// <summary>フェーズ：開始.</summary>
		private const int PHASE_BEGAN	= 1 << 0;
		/// <summary>フェーズ：ムーブ.</summary>
		private const int PHASE_MOVED	= 1 << 1;
		/// <summary>フェーズ：ホールド.</summary>
		private const int PHASE_HOLD	= 1 << 2;
		/// <summary>フェーズ：終了.</summary>
		private const int PHASE_ENDED	= 1 << 3;
		/// <summary>フェーズ：キャンセル。.</summary>
		private const int PHASE_CANCELED= 1 << 4;

		/// <summary>単発タップ.</summary>
		private const int SINGLE_BUTTON	= 0;

		/// <summary>
		/// タップデータ。
		/// </summary>
		private TapData mTapData;

		/// <summary>
		/// タップ対象のカメラ。
		/// </summary>
		private SortedList<int, TapTargetCamera> TargetCameras;

		/// <summary>
		/// 旧タップ位置。
		/// </summary>
		private Vector3 mOldTapPosition;

		/// <summary>
		/// タップ有効フラグ.
		/// </summary>
		[SerializeField][Header("タップ受付フラグ")] private bool enableTap = true;
		/// <summary>
		/// When false, Update returns before reading input, so mTapData keeps whatever state it
		/// last had.
		/// </summary>
		public bool EnableTap
		{
			get { return enableTap; }
			set { enableTap = value; }
		}

		/// <summary>
		/// Awake this instance.
		/// </summary>
		protected override void Awake()
		{
			if( InstanceCheckOnAwake() )
			{
				// With multi-touch off Unity reports one touch, which matches reading only
				// GetTouch(0).
				Input.multiTouchEnabled = false;
				// The custom comparer lets several cameras share one priority value without Add
				// throwing.
				TargetCameras = new SortedList<int, TapTargetCamera>(new DuplicateKeyComparer());
			}
		}

		/// <summary>
		/// Start this instance.
		/// </summary>
		protected override void Start()
		{
			// 再生成する
			mTapData = new TapData();
			mTapData.Phase = PHASE_NONE;
		}

		/// <summary>
		/// Update this instance.
		/// </summary>
		protected override void Update()
		{
			if( !enableTap ) return;

			// タッチ入力
			CheckTapGesture();
		}

		/// <summary>
		/// Derives the phase from the mouse button: release sets ENDED, press sets BEGAN, and
		/// holding sets MOVED or HOLD depending on whether the cursor moved since the last
		/// processed frame; with no button activity the previous phase is kept.
		/// </summary>
		private void CheckMouseGesture()
		{
			mTapData.TapPosition = Input.mousePosition;

			if( Input.GetMouseButtonUp(SINGLE_BUTTON) )
			{
				mTapData.Phase = PHASE_ENDED;
			}

			if( Input.GetMouseButtonDown(SINGLE_BUTTON) )
			{
				mTapData.Phase = PHASE_BEGAN;
				mTapData.DownPosition = mTapData.TapPosition;
				mTapData.DeltaPosition = Vector3.zero;
				mTapData.DeltaTime = 0.0f;
			}
			else
			{
				// Here DeltaPosition is the down position minus the current one, the total offset
				// with its sign reversed, not a per-frame delta.
				mTapData.DeltaPosition = mTapData.DownPosition - Input.mousePosition;

				// 移動量を計算
				Vector3 tap_move = mTapData.TapPosition - mOldTapPosition;

				if( Input.GetMouseButton(SINGLE_BUTTON) )
				{
					if( tap_move.magnitude > float.Epsilon ) mTapData.Phase = PHASE_MOVED;	// 移動中
					else mTapData.Phase = PHASE_HOLD;										// 押したまま
				}
			}

			if( mTapData.Phase != PHASE_NONE )
			{
				UpdateTap();
				SendTapEvent();

				mOldTapPosition = mTapData.TapPosition;
			}
		}

		private void CheckTapGesture()
		{
			if( Input.touchCount > 0 )
			{
				Touch tap = Input.GetTouch(SINGLE_BUTTON);
				// Unity's TouchPhase values 0–4 become 1, 2, 4, 8 and 16, so Began→BEGAN,
				// Moved→MOVED, Stationary→HOLD, Ended→ENDED and Canceled→CANCELED.
				mTapData.Phase = 1 << (int)tap.phase;
				if( mTapData.Phase == PHASE_BEGAN )
				{
					mTapData.DownPosition = tap.position;
					mTapData.DeltaTime = 0.0f;
				}

				mTapData.TapPosition = tap.position;
				mTapData.DeltaPosition = tap.deltaPosition;

				UpdateTap();
				SendTapEvent();

				mOldTapPosition = mTapData.TapPosition;
			}
		}

		/// <summary>
		/// タップ情報を更新。
		/// </summary>
		private void UpdateTap()
		{
			// タップ位置に存在するオブジェクトを特定します
			mTapData.CurrentTapBehaviour = null;
			foreach( var pair in TargetCameras )
			{
				Camera cam = pair.Value.GetComponent<Camera>();
				Ray ray = cam.ScreenPointToRay(mTapData.TapPosition);

				// カメラが写す最大距離を算出
				float rayLength = cam.farClipPlane - cam.nearClipPlane;

				// レイと交差する全てのデータを取得
				JallelixTapBehaviour tapBehaviour = null;
				// The ray reaches as far as the camera's clip range and only hits the camera's
				// configured layers.
				RaycastHit[] hits = Physics.RaycastAll(ray, rayLength, pair.Value.layerMask.GetMaskLayer());
				foreach( RaycastHit hit in hits )
				{
					// 一時的に優先度が高い方に上書きします
					JallelixTapBehaviour target = hit.collider.gameObject.GetComponent<JallelixTapBehaviour>();
					// Among one camera's hits the highest Priority wins, and on a tie the earlier
					// hit in the array stays.
					if( tapBehaviour != null )
					{
						if( tapBehaviour.Priority < target.Priority )
						{
							tapBehaviour = target;
						}
					}
					else
					{
						tapBehaviour = target;
					}
				}

				// SortedList iterates the highest priority key last, so its hit wins; a camera that
				// hits nothing keeps a lower camera's hit.
				if( tapBehaviour != null ) mTapData.CurrentTapBehaviour = tapBehaviour;
			}

			// より細かいイベント設定
			switch( mTapData.Phase )
			{
			case PHASE_BEGAN:
				// Beganの場合はDownも同時に記録します
				mTapData.DownTapBehaviour = mTapData.CurrentTapBehaviour;
				break;
			case PHASE_ENDED:
				break;
			case PHASE_MOVED:
				// Moving off every object resets the held time to 0; moving over the pressed
				// object keeps adding frame time; moving over another object leaves the time
				// unchanged.
				if( mTapData.CurrentTapBehaviour == null ) mTapData.DeltaTime = 0.0f;
				else if( mTapData.DownTapBehaviour == mTapData.CurrentTapBehaviour ) mTapData.DeltaTime += Time.deltaTime;
				break;
			case PHASE_HOLD:
				mTapData.DeltaTime += Time.deltaTime;
				break;
			}
		}

		/// <summary>
		/// タップイベント送信。
		/// </summary>
		private void SendTapEvent()
		{
			if( mTapData.DownTapBehaviour == null ) return;

			switch( mTapData.Phase )
			{
			case PHASE_BEGAN:
				mTapData.DownTapBehaviour.OnTapDown(ref mTapData);
				break;
			case PHASE_ENDED:
				// Release counts as a tap only over the same behaviour that was pressed; release
				// anywhere else cancels it. Both paths clear the record.
				if(
					mTapData.CurrentTapBehaviour != null &&
					mTapData.CurrentTapBehaviour == mTapData.DownTapBehaviour
				)
				{
					mTapData.DownTapBehaviour.OnTapUp(ref mTapData);
				}
				else
				{
					mTapData.DownTapBehaviour.OnTapCancel(ref mTapData);
				}

				ClearTap();
				break;
			case PHASE_HOLD:
				// Fires once, after the held time passes LongHold. With LongHold 1.0 at 60 fps
				// that is about 61 frames. ClearTap then nulls DownTapBehaviour, so the rest of
				// the touch sends nothing.
				if( mTapData.DownTapBehaviour.LongHold > 0.0f && mTapData.DeltaTime > mTapData.DownTapBehaviour.LongHold )
				{
					mTapData.DownTapBehaviour.OnTapHold(ref mTapData);
					ClearTap();
				}
				break;
			case PHASE_MOVED:
				mTapData.DownTapBehaviour.OnTapMoved(ref mTapData);
				break;
			case PHASE_CANCELED:
				mTapData.DownTapBehaviour.OnTapCancel(ref mTapData);
				ClearTap();
				break;
			}
		}

		/// <summary>
		/// タップクリア。
		/// </summary>
		private void ClearTap()
		{
			mTapData.Phase = PHASE_NONE;
			mTapData.CurrentTapBehaviour = null;
			mTapData.DownTapBehaviour = null;
			mTapData.DeltaTime = 0.0f;
			mTapData.DeltaPosition = Vector3.zero;
			mTapData.TapPosition = Vector3.zero;
		}

		/// <summary>Orders equal priorities after existing ones so they can share a key.</summary>
		private class DuplicateKeyComparer : IComparer<int>
		{
			public int Compare(int x, int y)
			{
				int result = x.CompareTo(y);
				// Compare never returns 0, so keys can never match by lookup, and each new equal
				// priority goes after the existing ones.
				return result == 0 ? -1 : result;
			}
		}

		/// <summary>AddCamera.</summary>
		/// <param name="_camera">TapTarget Camera.</param>
		/// <returns>void.</returns>
		public void AddCamera(TapTargetCamera _camera)
		{
			// プライオリティーか、カメラを検索キーにして登録(ソート用)
			TargetCameras.Add(_camera.priority, _camera);
		}

		/// <summary>
		/// RemoveCamera.
		/// </summary>
		/// <param name="_camera">Camera.</param>
		public void RemoveCamera(TapTargetCamera _camera)
		{
			// Key lookup cannot match under DuplicateKeyComparer, so the camera is found by
			// reference among the values and removed by index; only the first match is removed.
			if( TargetCameras.ContainsValue(_camera) )
			{
				int remove = -1;
				IList<TapTargetCamera> values = TargetCameras.Values;
				for( int i = 0; i < values.Count; i++ )
				{
					if( _camera == values[i] )
					{
						remove = i;
						break;
					}
				}
				if( remove != -1 && remove < TargetCameras.Count )
				{
					TargetCameras.RemoveAt(remove);
				}
			}
		}

		/// <summary>
		/// IsBegan.
		/// </summary>
		/// <returns>bool</returns>
		public bool IsBegan()
		{
			// Reports the phase recorded by the last processed input, which stays BEGAN until a
			// later touch changes it.
			return ( mTapData.Phase == PHASE_BEGAN );
		}		
	}
}
