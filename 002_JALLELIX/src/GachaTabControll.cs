/*
 * Manages the gacha shop tabs and the scrolling list of gacha banners under them. In Awake each
 * tab gets its list index as its ID and is set to call Select when tapped. Select restyles the
 * tabs and shows the matching currency. It then rebuilds the list from the gachas last passed to
 * Init, keeping those whose type is the tab ID plus one. Gachas are grouped by gacha_group_id, one
 * prefab instance per group. Their buttons report back here and reach the public callbacks only
 * while the controller is enabled. After each rebuild, each instance's banner image is loaded
 * through ResourceManager.
 */
using UnityEngine;
using System.Collections.Generic;

namespace JALLELIX
{

	public class GachaTabControll : JallelixBehaviour {
		private enum STATE
		{
			Disable			= 0,
			Enable			= 1
		}

		[SerializeField, Header("ガチャ画面プレハブ")]
		private GameObject m_GachaPrefab = null;

		[SerializeField, Header("ガチャスクロールビュー用グリッド")]
		private UIGrid m_ScrollGrid = null;

		[SerializeField, Header("ガチャ用リソース情報")]
		private GachaResourceDispControll m_ResourceDisp;

		private STATE m_state = STATE.Disable;

		/// <summary>
		/// Gachas from the last Init, kept so Select can rebuild the list for another tab.
		/// </summary>
		private JALLELIX.Api.Response.Gacha[] m_gachas;

		/// <summary>
		/// Selected tab. Init keeps only gachas whose gacha_type equals this value plus one.
		/// </summary>
		private int m_tab_id = 0;

		[Header("タブオブジェクトリスト"), SerializeField]
		private List<GachaShopTab> m_TabObjList = new List<GachaShopTab>();

		[Header("ガチャ画面リスト"), SerializeField]
		private List<GameObject> gachaObjList = new List<GameObject>();

		public System.Action<JALLELIX.Api.Response.Gacha> TapedSingleGachaButton{ get; set; }

		public System.Action<JALLELIX.Api.Response.Gacha> TapedMultiGachaButton{ get; set; }

		public System.Action<string, GachaType> TapedDetailGachaButton{ get; set; }

		public int JallelixTicket{ get; set; }
		public int FriendPoint{ get; set; }

		public int TabID{
			get{
				return m_tab_id;
			}
		}

		/// <summary>
		/// Tab 1 is the friend tab, matching the friend-point display chosen in Select.
		/// </summary>
		public bool IsFriend{
			get{
				return m_tab_id == 1;
			}
		}

		protected override void Awake() {
			int count = 0;
			// IDs follow list order and null slots are counted too, so the tab at index 2 has ID 2
			// even if index 1 is empty.
			foreach( var obj in m_TabObjList ){
				if( null != obj ){
					obj.Initialize( count, Select );
				}
				count++;
			}
		}

		protected override void Start() {
			base.Start();
		}

		public void Select( int _id, bool _force ){
			// Taps from tabs are ignored while disabled; callers can pass true to select anyway.
			if ( m_state != STATE.Enable && !_force ) return;

			foreach( var obj in m_TabObjList ){
				if( null != obj ){
					if( _id == obj.ID ){
						obj.Selected = true;
					}else{
						obj.Selected = false;
					}
					obj.SetDepth( _id );
				}
			}

			#region 消費リソース表示
			JallelixStringList.Category category_index = JallelixStringList.Category.Common;
			// String table indices for the currency name and unit word: tab 1 uses the friend
			// point's, every other tab the ticket's.
			int asset_name_index = JallelixStringList.Common.GACHA_POSSESSION_JALLELIX_TITLE;
			int number = JallelixTicket;
			int digit_index = JallelixStringList.Common.GACHA_POSSESSION_JALLELIX_UNIT;

			if(1 == _id){
				category_index = JallelixStringList.Category.Common;
				asset_name_index = JallelixStringList.Common.GACHA_POSSESSION_FRIEND_TITLE;
				number = FriendPoint;
				digit_index = JallelixStringList.Common.GACHA_POSSESSION_FRIEND_UNIT;
			}

			string categoryString = JallelixStringList.GetString(category_index, asset_name_index);//カテゴリ
			string digitString = JallelixStringList.GetString(category_index, digit_index);//桁（個・ポイント）
			m_ResourceDisp.Initialize(categoryString, number, digitString);
			#endregion

			// The tab ID has to be stored before Init, which filters by it.
			m_tab_id = _id;

			// Init clears this field, but the array has already been passed in, so the same gachas
			// are rebuilt for the new tab.
			Init(m_gachas);

			ResourceManager res_mgr = SingletonMonoBehaviour<ResourceManager>.Instance;
			// Banners are loaded after the rebuild so that they reach the new list objects.
			SetCurrentBannerTexture(res_mgr );
		}

		private void CreateGachaData(List<JALLELIX.Api.Response.Gacha> list) {
			Dictionary<int,List<JALLELIX.Api.Response.Gacha>> dict = new Dictionary<int,List<JALLELIX.Api.Response.Gacha>>();// キー：gacha_group_id バリュー：ガチャ
			if (dict!=null && list!=null) {
				// Rows that share a gacha_group_id go into one list, so three gachas with groups
				// 5, 5 and 7 give two lists.
				foreach( var row in list ){
					List<JALLELIX.Api.Response.Gacha> cell = null;
					if (!dict.ContainsKey(row.gacha_group_id)) {
						cell = new List<JALLELIX.Api.Response.Gacha>();
						dict.Add(row.gacha_group_id, cell);
					} else {
						cell = dict[row.gacha_group_id];
					}
					if (cell != null) {
						cell.Add(row);
					}
					dict[row.gacha_group_id] = cell;
				}
				CreateGachaData(dict);
			}
		}

		private void CreateGachaData(Dictionary<int,List<JALLELIX.Api.Response.Gacha>> dict) {
			if ( null != dict ) {
				if (null!=dict.Keys) {
					foreach( int key in dict.Keys ){
						// One prefab instance per group, placed under the scroll grid (or at the
						// scene root when there is none) at zero position and unit scale.
						GameObject obj = GameObject.Instantiate( m_GachaPrefab );
						if ( null != obj ) {
							obj.transform.parent = null;
							if ( null != m_ScrollGrid ) obj.transform.parent = m_ScrollGrid.transform;
							obj.transform.localPosition = Vector3.zero;
							obj.transform.localScale = Vector3.one;

							GachaContents contents = obj.GetComponent<GachaContents>();
							if ( null != contents ) {
								contents.Initialize( dict[key] );
								contents.TapedSingleGachaButton = OnTapedSingleGachaButton;
								contents.TapedMultiGachaButton = OnTapedMultiGachaButton;
								contents.TapedDetailGachaButton = OnTapedDetailGachaButton;
							}

							gachaObjList.Add( obj );
						}
					}
				}
				if ( null != m_ScrollGrid ) {
					// Repositions once, after all instances are added, so the grid lays them out
					// together.
					m_ScrollGrid.Reposition();
				}
			}
		}

		private void OnTapedSingleGachaButton( JALLELIX.Api.Response.Gacha gacha ) {
			// The three tap handlers forward only while enabled, and only with a non-null gacha or
			// a non-empty url.
			if ( m_state != STATE.Enable ) return;
			if ( gacha == null ) return;

			if ( null != TapedSingleGachaButton ) {
				TapedSingleGachaButton( gacha );
			}
		}

		private void OnTapedMultiGachaButton( JALLELIX.Api.Response.Gacha gacha ) {
			if ( m_state != STATE.Enable ) return;
			if ( gacha == null ) return;

			if ( null != TapedMultiGachaButton ) {
				TapedMultiGachaButton( gacha );
			}
		}

		private void OnTapedDetailGachaButton( string url, GachaType type ) {
			if ( m_state != STATE.Enable ) return;
			if ( string.IsNullOrEmpty( url ) ) return;

			if ( null != TapedDetailGachaButton ) {
				TapedDetailGachaButton( url, type );
			}
		}

		public void Init( JALLELIX.Api.Response.Gacha[] gachas ) {
			Clear();

			List<JALLELIX.Api.Response.Gacha> list = new List<JALLELIX.Api.Response.Gacha>();
			m_gachas = gachas;
			if (m_gachas!=null && list!=null) {
				foreach (var row in m_gachas) {
					// Tab 0 keeps gacha_type 1 and tab 1 keeps gacha_type 2.
					int gachaType = m_tab_id + 1;
					if (row != null && row.gacha_type == gachaType) {
						list.Add(row);
					}
				}
			}
			// A null or fully filtered array gives an empty list, which builds nothing but still
			// repositions the grid.
			CreateGachaData(list);
		}

		public void Clear() {
			if( null != m_ScrollGrid ) {
				var list = m_ScrollGrid.GetChildList();
				if ( null != list ) {
					foreach( var I in list ) {
						m_ScrollGrid.RemoveChild( I );
						// Deactivating the child hides it in this frame, since Destroy takes
						// effect only at the end of the frame.
						I.gameObject.SetActive( false );
						GameObject.Destroy( I.gameObject );
					}
				}
				m_ScrollGrid.Reposition();
			}

			// Also drops the stored gachas; Init sets them again right after calling this.
			m_gachas = null;
		}

		public void SetEnable( bool flg ) {
			if ( true == flg ) m_state = STATE.Enable;
			else m_state = STATE.Disable;
		}

		// バナー画像をテクスチャからセット
		public void SetCurrentBannerTexture( ResourceManager res_mgr ) {
			string[] banner_names = CreateBannerPathArray();
			if( null != banner_names && null != res_mgr ) {
				int count = 0;
				foreach( var name in banner_names ) {
					if (!string.IsNullOrEmpty(name)) {
						// The resource path repeats the image name around @, so image abc loads
						// abc@abc. count follows the gachaObjList position, and a banner with an
						// empty name or no loaded texture is left unchanged.
						string path = name + "@" + name;
						Texture2D tex = res_mgr.GetResource<Texture2D>( path );
						if( null != tex ) {
							SetBannerTexture( tex, count );
						}
					}
					count ++;
				}
			}
		}
		private void SetBannerTexture( Texture2D tex, int idx ) {
			// Out-of-range indexes and missing components are skipped.
			if( null != tex && null != gachaObjList && idx > -1 && idx < gachaObjList.Count ) {
				var obj = gachaObjList[idx];
				if( null != obj ){
					var gacha_contents = obj.GetComponent<GachaContents>();
					if( null != gacha_contents ) {
						gacha_contents.SetBannerTexture(tex);
					}
				}
			}
		}

		public string[] CreateBannerPathArray() {
			if (gachaObjList!=null && gachaObjList.Count > 0) {
				// One entry per list object. An entry stays null where the object, its
				// GachaContents or its data is missing. An empty list returns null.
				string[] banner_names = new string[gachaObjList.Count];
				if (banner_names != null) {
					for (int i = 0; i < banner_names.Length; i++) {
						var obj = gachaObjList[i];
						if (obj != null) {
							var gacha_contents = obj.GetComponent<GachaContents>();
							if (gacha_contents != null) {
								var data = gacha_contents.GetGachaData();
								if (data != null) {
									banner_names[i] = data.image;
								}
							}
						}
					}
				}
				return banner_names;
			}
			return null;
		}
	}
}
