/*
 * Slides two groups of objects sideways between their scene positions and positions offset by 640
 * units, the first group on the left and the second on the right. Awake records each object's
 * scene position. Initialize places the objects at the offset positions. PlayFoward tweens them in
 * to their recorded positions, and PlayReverse tweens them back out. Each finished tween calls
 * OnComplete, which raises FinishedAnimation once every object in both groups has finished.
 */
using UnityEngine;
using System.Collections.Generic;

namespace JALLELIX
{
    public class TransitionAnimationController : JallelixBehaviour
    {
        [SerializeField]
        private AnimationType animationType;

        [SerializeField]
        private EaseType easeType;

        [System.Serializable]
        protected class AnimationObject
        {
            public GameObject targetGameObject;

            [HideInInspector]
            public Vector3 defaultPos;

            [HideInInspector]
            public Vector3 initialPos;

            //--------------------------------
            // メソッド
            //--------------------------------
            public void Initialize()
            {
                if (targetGameObject != null)
                {
                    // The local position read in Awake is the target for forward play and the
                    // start for reverse play.
                    this.defaultPos = this.targetGameObject.transform.localPosition;
                }
            }
        }

        public enum AnimationType
        {
            Slide,
        }

        public enum EaseType
        {
            Linear,
            EaseInCubic,
            EaseOutCubic,
            EaseInQuart,
            EaseOutQuart,
        }

        //--------------------------------
        // プロパティ
        //--------------------------------
        public bool IsAnimation { get; protected set; }

        //--------------------------------
        // 変数
        //--------------------------------
        private int animationCount = 0;

        [SerializeField]
        private List<AnimationObject> firstObjectGroup = new List<AnimationObject>();

        [SerializeField]
        private List<AnimationObject> secondObjectGroup = new List<AnimationObject>();

        [SerializeField]
        private float animationTime = 1.0f;

        /// <summary>
        /// Indexed by (int)easeType, so the order must match the EaseType enum; an enum member
        /// without an entry here throws when used.
        /// </summary>
        private readonly iTween.EaseType[] EaseTypes = {
            iTween.EaseType.linear,
            iTween.EaseType.easeInCubic,
            iTween.EaseType.easeOutCubic,
            iTween.EaseType.easeInQuart,
            iTween.EaseType.easeOutQuart
        };

        /// <summary>
        /// 全アニメーション終了コールバック
        /// </summary>
        public event System.Action<GameObject> FinishedAnimation = (a) => { };

        protected override void Awake()
        {
            base.Awake();

            // Defaults are captured here, before Initialize moves anything, so they hold the
            // positions laid out in the scene.
            for (int i = 0; i < this.firstObjectGroup.Count; i++)
            {
                this.firstObjectGroup[i].Initialize();
            }
            for (int i = 0; i < this.secondObjectGroup.Count; i++)
            {
                this.secondObjectGroup[i].Initialize();
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            if (this.animationType == AnimationType.Slide)
            {
                for (int i = 0; i < this.firstObjectGroup.Count; i++)
                {
                    Transform targetTransform = this.firstObjectGroup[i].targetGameObject.transform;
                    // The first group starts left: a default x of 100 gives -740.
                    this.firstObjectGroup[i].initialPos = new Vector3(-640f - this.firstObjectGroup[i].defaultPos.x, this.firstObjectGroup[i].defaultPos.y, this.firstObjectGroup[i].defaultPos.z);
                    targetTransform.localPosition = this.firstObjectGroup[i].initialPos;
                }
                for (int i = 0; i < this.secondObjectGroup.Count; i++)
                {
                    Transform targetTransform = this.secondObjectGroup[i].targetGameObject.transform;
                    // The second group starts right: a default x of 100 gives 740.
                    this.secondObjectGroup[i].initialPos = new Vector3(this.secondObjectGroup[i].defaultPos.x + 640f, this.secondObjectGroup[i].defaultPos.y, this.secondObjectGroup[i].defaultPos.z);
                    targetTransform.localPosition = this.secondObjectGroup[i].initialPos;
                }
            }

            // Cleared here because the objects now sit at their start positions with no tween
            // started.
            this.IsAnimation = false;
        }

        public void PlayFoward()
        {
            // Resets every object to its offset position first, so forward play always starts from
            // there.
            this.Initialize();

            if (this.animationType == AnimationType.Slide)
            {
                for (int i = 0; i < this.firstObjectGroup.Count; i++)
                {
                    Vector3 position = this.firstObjectGroup[i].defaultPos;

                    // Only x is tweened; y and z keep the values set by Initialize, which copy the
                    // default.
                    iTween.MoveTo(
                        this.firstObjectGroup[i].targetGameObject,
                        iTween.Hash(
                            "x", position.x,
                            "islocal", true,
                            "time", this.animationTime,
                            "oncomplete", "OnComplete",
                            "oncompletetarget", this.gameObject,
                            "easeType", EaseTypes[(int)this.easeType]));
                }
                for (int i = 0; i < this.secondObjectGroup.Count; i++)
                {
                    Vector3 position = this.secondObjectGroup[i].defaultPos;

                    iTween.MoveTo(
                        this.secondObjectGroup[i].targetGameObject,
                        iTween.Hash(
                            "x", position.x,
                            "islocal", true,
                            "time", this.animationTime,
                            "oncomplete", "OnComplete",
                            "oncompletetarget", this.gameObject,
                            "easeType", EaseTypes[(int)this.easeType]));
                }
            }

            // With both groups empty no tween starts, so OnComplete never runs and IsAnimation
            // stays true.
            this.IsAnimation = true;
        }

        public void PlayReverse()
        {
            // Objects snap to their defaults first, so reverse play starts from there even if a
            // forward slide is still running.
            for(int i = 0; i < this.firstObjectGroup.Count; ++i)
            {
                this.firstObjectGroup[i].targetGameObject.transform.localPosition = this.firstObjectGroup[i].defaultPos;
            }
            for(int i = 0; i < this.secondObjectGroup.Count; ++i)
            {
                this.secondObjectGroup[i].targetGameObject.transform.localPosition = this.secondObjectGroup[i].defaultPos;
            }
           if (this.animationType == AnimationType.Slide)
            {
                for (int i = 0; i < this.firstObjectGroup.Count; i++)
                {
                    // initialPos comes from the last Initialize call; PlayReverse does not
                    // recompute it.
                    Vector3 position = this.firstObjectGroup[i].initialPos;

                    iTween.MoveTo(
                        this.firstObjectGroup[i].targetGameObject,
                        iTween.Hash(
                            "x", position.x,
                            "islocal", true,
                            "time", this.animationTime,
                            "oncomplete", "OnComplete",
                            "oncompletetarget", this.gameObject,
                            "easeType", EaseTypes[(int)this.easeType]));
                }
                for (int i = 0; i < this.secondObjectGroup.Count; i++)
                {
                    Vector3 position = this.secondObjectGroup[i].initialPos;

                    iTween.MoveTo(
                        this.secondObjectGroup[i].targetGameObject,
                        iTween.Hash(
                            "x", position.x,
                            "islocal", true,
                            "time", this.animationTime,
                            "oncomplete", "OnComplete",
                            "oncompletetarget", this.gameObject,
                            "easeType", EaseTypes[(int)this.easeType]));
                }
            }

            this.IsAnimation = true;
        }

        /// <summary>
        /// アニメーション終了イベント
        /// </summary>
        private void OnComplete()
        {
            // Counts finished tweens across both groups; a play of three objects raises
            // FinishedAnimation on the third call.
            this.animationCount++;

            if (this.animationCount >= this.firstObjectGroup.Count + this.secondObjectGroup.Count)
            {
                this.FinishedAnimation(this.gameObject);
                // Reset after the event so the next play counts from zero.
                this.animationCount = 0;
                this.IsAnimation = false;
            }
        }
    }
}
