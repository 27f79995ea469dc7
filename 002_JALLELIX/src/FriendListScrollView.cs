/*
 * Builds a fixed pool of helper plates under a grid and reuses them to show a list of friends.
 * Create() only requests the build, Update performs it on the next frame, and IsCreated reports
 * true once the state reaches Main. SetParamAll then shows and fills as many pooled plates as
 * there are friends, hides the rest, and passes the full friend count to the scroll list control.
 * Taps on a filled plate go to the TapedFriendButton callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JALLELIX.Api;
using JALLELIX.Api.Response;

namespace JALLELIX
{
	public class FriendListScrollView : JallelixBehaviour
	{
		/// <summary>
		/// Read when each plate is filled, so a value assigned after SetParamAll reaches the plates
		/// only on the next SetParamAll.
		/// </summary>
		public Action<GameObject> TapedFriendButton { get; set; }

		// state.
		private enum STATE
		{
			None = -1,
			Create,
			CreateWait,
			Main,
		};

		private STATE m_state = STATE.None;
		
		// prefab
		[SerializeField]
		private GameObject m_HelperPlatePrefab = null;
		[SerializeField]
		private UIGrid m_Grid = null;
		[SerializeField]
		private UIScrollBar m_Bar = null;

		// data.
		[SerializeField]
		private int m_ListNum = 10;
		private int m_friend_num;
		private bool m_is_create;

		public int FriendNum
		{
			get { return m_friend_num; }
		}

		public int ListMax
		{
			get { return m_ListNum; }
		}

		protected override void Awake ()
		{
			base.Awake ();

			m_state = STATE.None;
			m_friend_num = 0;
			m_is_create = false;
		}
		
		protected override void Start ()
		{
			base.Start ();

		}
		
		protected override void Update ()
		{
			switch(m_state)
			{
			// Runs once, because the state moves to CreateWait right after, so a later Update does
			// not start a second build.
			case STATE.Create:
				CreateListAsync(ListMax);

				m_state = STATE.CreateWait;
				break;
			// The creation coroutine does not yield until its loop ends, so all plates already
			// exist and m_is_create is already false here; the list reaches Main on the frame
			// after the build.
			case STATE.CreateWait:
				if(m_is_create == false)
				{
					m_state = STATE.Main;
				}
				break;
			case STATE.Main:
				break;
			}
		}

		private void CreateListAsync(int friend_num)
		{
			if(friend_num>0 && m_is_create==false)
			{
				// Clamps to the pool size, e.g. a request for 25 with m_ListNum 10 builds 10;
				// Update passes ListMax, so the result is m_ListNum itself.
				int num = (friend_num>m_ListNum) ? m_ListNum : friend_num;
				StartCoroutine(co_CreateList(num));
			}
		}

		private IEnumerator co_CreateList( int num )
		{
			// While true, CreateListAsync will not start a second build.
			m_is_create = true;

			if(m_Grid != null && m_HelperPlatePrefab != null)
			{
				for(int i=0;i<num;i++)
				{
					GameObject obj = GameObject.Instantiate(m_HelperPlatePrefab);
					if(obj != null)
					{
						obj.transform.parent = m_Grid.transform;
						obj.transform.localPosition = Vector3.zero;
						obj.transform.localScale = Vector3.one;
						obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
					}
				}
			}

			m_is_create = false;
			yield break;
		}
		
		private void SetHelperPlate( Friend friendData,HelperPlateObj plate )
		{
			// Converts the API friend record into helper data and hands over the tap callback; a
			// child without a HelperPlateObj component is shown but not filled.
			if(plate!=null && friendData!=null)
			{
				JALLELIX.Data.Helper helper_data = new JALLELIX.Data.Helper(friendData);

				plate.SetParam(0,helper_data,false,TapedFriendButton,null);
			}
		}

		public void Create()
		{
			m_state = STATE.Create;
		}

		public void Init( int friend_num )
		{
			m_friend_num = friend_num;
		}

		// 全てのプラテのパラメータを更新.
		public void SetParamAll( List<Friend> friends )
		{
			// A null list hides the scroll bar and this whole object instead of showing an empty
			// list.
			if(friends==null)
			{
				if(m_Bar!=null)
				{
					m_Bar.gameObject.SetActive(false);
				}
				gameObject.SetActive(false);
				return;
			}
			if(m_Grid != null)
			{
				int grid_num = m_Grid.transform.childCount;
				int friend_num = friends.Count;

				// すべて非表示.
				for(int i=0;i<grid_num;i++)
				{
					Transform child_trans = m_Grid.transform.GetChild(i);
					if(child_trans != null)
					{
						child_trans.gameObject.SetActive(false);
					}
				}

				// 指定した数だけ表示.
				for(int i=0;i<grid_num && i<friend_num;i++)
				{
					// Shows the first min(plates, friends) children, e.g. 10 plates and 3 friends
					// fill children 0 to 2 and leave 3 to 9 hidden by the loop above.
					Transform child_trans = m_Grid.transform.GetChild(i);
					if(child_trans != null)
					{
						child_trans.gameObject.SetActive(true);
						// 情報を更新.
						SetHelperPlate(friends[i],child_trans.GetComponent<HelperPlateObj>());
					}
				}

				// Listの再構築.
				ScrollListControl control = gameObject.GetComponent<ScrollListControl>();
				// Passes friends.Count, not the number of visible plates, so 25 friends with 10
				// plates gives the control 25.
				control.Initialize( gameObject.GetComponent<UIScrollView>(), friend_num );
			}
		}
	
		public bool IsCreated()
		{
			// True only after the build has finished and Update has reached Main.
			return m_state==STATE.Main;
		}

		public void ResetScrollPosition()
		{
			if(m_Bar != null) {
				m_Bar.value = 0f;
			}
		}

		public void SetEnable( bool flg )
		{
		}
	}
}
