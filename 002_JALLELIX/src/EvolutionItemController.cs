/*
 * Fills the evolution item screen. It takes the master items in the Evolution category and shows
 * each one, with the player's owned count, in the matching inspector slot. It also sets the header
 * title and sends the back button to EvolutionStart.
 */
using UnityEngine;
using JALLELIX.Data;
using System.Collections.Generic;

namespace JALLELIX
{
    /// <summary>
    /// 進化アイテム
    /// </summary>
    public class EvolutionItemController : JallelixBehaviour
    {
        [SerializeField]
        private List<EvolutionItemObject> itemObjectList = new List<EvolutionItemObject>();

        private CommonMenu commonMenu;

        protected override void Awake()
        {
            base.Awake();

            commonMenu = GameObject.Find("HeaderFooterRoot").GetComponent<CommonMenu>();
        }

        protected override void Start()
        {
            base.Start();

            // Subscribes in Start, after Awake has found the header menu.
            commonMenu.CurrentScene.RequestChangingScene += OnRequestChangingScene;
            commonMenu.TapedBackButton += OnTapedBackButton;

            var itemMasterList = Singleton<JALLELIX.Data.Master>.Instance.GetItemMasterListFromCategory(ItemCategory.Evolution);
            var player = GameManager.Instance.Player;
            // Masters beyond the number of slots are skipped, and slots beyond the number of
            // masters are left untouched.
            for (int i = 0; i < itemMasterList.Count; i++)
            {
                if (itemObjectList.Count > i)
                {
                    var itemId = itemMasterList[i].item_id;
                    var itemNum = 0;
                    // An item the player does not own shows 0.
                    if (player.ItemList.ContainsKey(itemId))
                    {
                        itemNum = player.ItemList[itemId].Num;
                    }
                    itemObjectList[i].Initialize(itemId, itemNum);
                }
            }
            commonMenu.SetTitleLabel(JallelixStringList.Info.EVOLUTION_MATERIAL_SELECT_TITLE);
        }

        //戻るボタンをタップ
        private void OnTapedBackButton(GameObject sender)
        {
            commonMenu.CurrentScene.RequestChangeScene("EvolutionStart");
        }

        private void OnRequestChangingScene(string name)
        {
        }
    }
}
