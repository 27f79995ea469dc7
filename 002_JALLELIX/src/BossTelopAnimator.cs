/*
 * Loads the boss card and name images from ResourceManager onto two UI2DSprite fields when
 * StartCutin is called. As shown, StartCutin only assigns the two sprites and does not itself
 * start any animation.
 */
namespace JALLELIX
{
    using UnityEngine;

    /// <summary> ボステロップの管理クラス </summary>
    public class BossTelopAnimator : AnimatorControll
    {
        #region SerializeField
        [SerializeField] UI2DSprite bossNameSprite;
        [SerializeField] UI2DSprite bossCardSprite;
        #endregion // SerializeField

        #region メソッド
        /// <summary> 演出の開始 </summary>
        /// <param name="_card_bunle">カードスプライト</param>
        /// <param name="_name_bundle">名前スプライト</param>
        public void StartCutin(string _card_bunle, string _name_bundle)
        {
            var bundleName = _card_bunle + "@" + _card_bunle + ".png";
            bossCardSprite.sprite2D = SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<Sprite>(bundleName);
            bundleName = _name_bundle + "@" + _name_bundle + ".png";
            bossNameSprite.sprite2D = SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<Sprite>(bundleName);
        }
        #endregion // メソッド

    }
}
