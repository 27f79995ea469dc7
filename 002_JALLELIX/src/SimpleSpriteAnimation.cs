/*
 * Cycles a UI2DSprite through a list of sprites without end, holding each for animationInterval
 * before moving to the next and wrapping to the first after the last. Playback starts in Start
 * when isPlayOnAwake is set, optionally from a random frame.
 */
using UnityEngine;
using System.Collections;

namespace JALLELIX
{
    [RequireComponent(typeof(UI2DSprite))]
    public class SimpleSpriteAnimation : JallelixBehaviour
    {
        #region インスペクタ変数定義
        [Header("スプライト")]
        [SerializeField]
        Sprite[] sprites;
        [Header("アニメーション間隔(単位：ミリ秒)")]
        [SerializeField]
        float animationInterval = 1;
        [SerializeField]
        bool isPlayOnAwake = true;
        [SerializeField]
        bool isStartOnRandom = true;
        #endregion

        UI2DSprite sprite;

        public UI2DSprite Sprite
        {
            get
            {
                return sprite ?? (sprite = gameObject.GetComponent<UI2DSprite>());
            }
        }

        protected override void Start()
        {
            base.Start();

            Sprite.Snap();
            if (isPlayOnAwake)
            {
                PlayAnimation();
            }
        }

        public void PlayAnimation()
        {
            // An empty array starts nothing; each call starts another coroutine.
            if (sprites.Length <= 0) return;
            StartCoroutine(Play());
        }
        IEnumerator Play()
        {
            int index = 0;
            if (isStartOnRandom)
            {
                JallelixRandom random = new JallelixRandom();
                index = random.Next(sprites.Length - 1);
            }
            var time = 0f;
            while (true)
            {
                Sprite.sprite2D = sprites[index];

                // time sums Time.deltaTime in seconds and is reset after each frame change.
                while (time < animationInterval)
                {
                    time += Time.deltaTime;
                    yield return null;
                }

                time = 0f;
                index++;
                if (index >= sprites.Length)
                {
                    index = 0;
                }
            }
        }
    }
}
