/*
 * Particle effect that starts playing each time its object is enabled. After Play, a coroutine
 * polls the ParticleSystem every frame until it stops. It then runs the base stop path, which
 * hides the object when auto-deactivation is on, sets IsDone and fires OnStop once.
 */
using JALLELIX;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// パーティクル演出制御
    /// </summary>
    [RequireComponent(typeof(ParticleSystem))]
    public class ParticleControll : VFXViewControllBase
    {
        /// <summary>
        /// パーティクル
        /// </summary>
        private ParticleSystem particle;
        /// <summary>
        /// Fetched with GetComponent on first read and cached. RequireComponent makes sure a
        /// ParticleSystem is present.
        /// </summary>
        public ParticleSystem Particle { get { return this.particle ?? (this.particle = this.gameObject.GetComponent<ParticleSystem>()); } private set { this.particle = value; } }

        /// <summary>
        /// 開始時メソッド
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// 有効化されたメソッド パーティクルの場合は常に再生
        /// </summary>
        void OnEnable()
        {
            VFXPlay();
        }

        /// <summary>
        /// パーティクルの再生
        /// </summary>
        public override void Play()
        {
            base.Play();
            // Base Play clears IsDone before the coroutine starts watching isPlaying.
            StartCoroutine(CheckPlaying());
        }

        /// <summary>
        /// パーティクルの再生終了チェック
        /// </summary>
        /// <returns></returns>
        private IEnumerator CheckPlaying()
        {
            //再生中なら抜ける そうでないければ停止処理
            for (; this.Particle.isPlaying;)
            {
                yield return null;
            }
            // Runs once isPlaying is false. If the system is not playing when checked, this
            // happens on the first step, with no frame waited.
            VFXStop();
        }

    }
}
