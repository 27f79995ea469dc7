/*
 * Plays one charge effect built from three sprites, light, heart and shine. Each sprite steps
 * through its own keyframe list from BattleParameter. Play places the object, colours the light,
 * picks the heart sprite by attribute and starts keyframe 0 of each track. When a position tween
 * completes, its callback advances that track's counter and starts the next keyframe, and the
 * counter becomes -1 once its list is used up. Update turns the sprites toward the power charge
 * camera every frame and, when all three counters are -1, unregisters from PowerChargeController
 * and destroys the object. Tween callbacks are named by strings, so those strings must match the
 * method names exactly.
 */
namespace JALLELIX
{
    using UnityEngine;

    /// <summary>
    /// PowerChargeを表示させるView.
    /// </summary>
    public class PowerChargeView : BattleBehaviour
    {
        /// <summary>
        /// Selects which keyframe list, sprite and callback names SetAnimation uses.
        /// </summary>
        private enum ANIMATION_TYPE
        {
            LIGHT = 0,
            HEART = 1,
            SHINE = 2,
        }

        [SerializeField] private UISprite lightSprite;
        [SerializeField] private UISprite heartSprite;
        [SerializeField] private UISprite shineSprite;
        /// <summary>
        /// A counter of 0 or more is the current keyframe index, and -1 means that track is
        /// finished. The fields start at 0, so Update does not terminate the object before Play
        /// runs.
        /// </summary>
        private int lightKeyFrame;
        private int heartKeyFrame;
        private int shineKeyFrame;

        protected override void Awake()
        {
            base.Awake();

            // The sprites stay hidden until Play resets their transforms and enables them.
            lightSprite.gameObject.SetActive(false);
            heartSprite.gameObject.SetActive(false);
            shineSprite.gameObject.SetActive(false);
        }

        protected override void Start()
        {
            base.Start();
        }

        protected override void Update()
        {
            // ビルボード処理.
            Vector3 camPos = Controller<PowerChargeController>().CameraPosition;
            // The light looks at a point at its own height, so it only turns around the vertical
            // axis and stays upright. Heart and shine face the camera fully.
            lightSprite.transform.LookAt(new Vector3(camPos.x, lightSprite.gameObject.transform.position.y, camPos.z));
            heartSprite.transform.LookAt(camPos);
            shineSprite.transform.LookAt(camPos);
            // All three tracks must finish, so the longest keyframe list decides how long the
            // object lives.
            if (lightKeyFrame < 0 && heartKeyFrame < 0 && shineKeyFrame < 0)
            {
                Terminate();
            }
        }

        private void Terminate()
        {
            // The object is removed from the controller's list first, so IsDone stops counting it.
            Controller<PowerChargeController>().RemoveView(gameObject);
            Destroy(gameObject);
        }

        public void Play(Vector3 _world_pos, AttributeType _alignment)
        {
            gameObject.transform.position = _world_pos;

            // The colour is looked up before the switch, even for attributes that then return
            // early.
            Color color = BattleParameter.PowerChargeColor.GetValue(_alignment);
            string heartSpriteName = string.Empty;
            switch(_alignment)
            {
            case AttributeType.Arts:
                heartSpriteName = "flying_magatama_red";
                break;
            case AttributeType.Science:
                heartSpriteName = "flying_magatama_blue";
                break;
            case AttributeType.Physical:
                heartSpriteName = "flying_magatama_green";
                break;
            default:
                // For any other attribute all counters are set to -1, so the next Update destroys
                // the object without showing anything or playing the sound.
                lightKeyFrame = -1;
                heartKeyFrame = -1;
                shineKeyFrame = -1;
                return;
            }

            lightSprite.color = color;
            // The light starts at zero scale, so its first keyframe grows it from nothing. Heart
            // and shine start at full size.
            lightSprite.gameObject.transform.localScale = Vector3.zero;
            lightSprite.gameObject.transform.localPosition = Vector3.zero;
            lightSprite.gameObject.SetActive(true);

            heartSprite.spriteName = heartSpriteName;
            heartSprite.gameObject.transform.localScale = Vector3.one;
            heartSprite.gameObject.transform.localPosition = Vector3.zero;
            heartSprite.gameObject.SetActive(true);

            shineSprite.gameObject.transform.localScale = Vector3.one;
            shineSprite.gameObject.transform.localPosition = Vector3.zero;
            shineSprite.gameObject.SetActive(true);

            // Each counter is reset to 0 before its SetAnimation call, because SetAnimation reads
            // the counter as the keyframe index.
            lightKeyFrame = 0;
            SetAnimation(ANIMATION_TYPE.LIGHT);

            heartKeyFrame = 0;
            SetAnimation(ANIMATION_TYPE.HEART);

            shineKeyFrame = 0;
            SetAnimation(ANIMATION_TYPE.SHINE);

            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_PIN_FALL);
        }

        private void SetAnimation(ANIMATION_TYPE _type)
        {
            BattleParameter.PowerChargeViewParam param;
            UISprite sprite;
            string callback;
            string position_update;
            string rotate_update;
            string alpha_update;

            switch(_type)
            {
            case ANIMATION_TYPE.LIGHT:
                // An index at or past the end finishes the track. With an empty list the track is
                // already finished at Play.
                if (BattleParameter.PowerChargeLightKeyAnimation.Count <= lightKeyFrame)
                {
                    lightKeyFrame = -1;
                    return;
                }
                param = BattleParameter.PowerChargeLightKeyAnimation[lightKeyFrame];
                sprite = lightSprite;
                callback = "EndLightAnimation";
                position_update = "LightPositionUpdate";
                rotate_update = "LightRotateUpdate";
                alpha_update = "LightAlphaUpdate";
                break;
            case ANIMATION_TYPE.HEART:
                if (BattleParameter.PowerChargeHeartKeyAnimation.Count <= heartKeyFrame)
                {
                    heartKeyFrame = -1;
                    return;
                }
                param = BattleParameter.PowerChargeHeartKeyAnimation[heartKeyFrame];
                sprite = heartSprite;
                callback = "EndHeartAnimation";
                position_update = "HeartPositionUpdate";
                rotate_update = "HeartRotateUpdate";
                alpha_update = "HeartAlphaUpdate";
                break;
            case ANIMATION_TYPE.SHINE:
                if (BattleParameter.PowerChargeShineKeyAnimation.Count <= shineKeyFrame)
                {
                    shineKeyFrame = -1;
                    return;
                }
                param = BattleParameter.PowerChargeShineKeyAnimation[shineKeyFrame];
                sprite = shineSprite;
                callback = "EndShineAnimation";
                position_update = "ShinePositionUpdate";
                rotate_update = "ShineRotateUpdate";
                alpha_update = "ShineAlphaUpdate";
                break;
            default:
                return;
            }

            // Each keyframe tweens from the sprite's current state, so consecutive keyframes chain
            // smoothly.
            PlayAnimation(param, sprite, callback, position_update, rotate_update, alpha_update);
        }

        /// <summary>
        /// Only the position tween has an oncomplete, so its duration drives keyframe advance; all
        /// four tweens share EffectTime. Only the scale tween uses EffectEase, and it changes X and
        /// Y alone. Rotation always runs from 0 to Rotate, and alpha runs from the sprite's current
        /// alpha.
        /// </summary>
        private void PlayAnimation(BattleParameter.PowerChargeViewParam _param, UISprite _target, string _callback, string _position_update, string _rotate_update, string _alpha_update)
        {
            // position.
            iTween.ValueTo(_target.gameObject,
                iTween.Hash("from", _target.gameObject.transform.localPosition,
                "to", _param.Position,
                "time", _param.EffectTime,
                "onupdate", _position_update,
                "onupdatetarget", gameObject.gameObject,
                "oncomplete", _callback,
                "oncompletetarget", gameObject)
            );

            // scale.
            iTween.ScaleTo(_target.gameObject,
                iTween.Hash("x", _param.Scale.x,
                "y", _param.Scale.y,
                "time", _param.EffectTime,
                "easetype", _param.EffectEase)
            );

            // rotate.
            iTween.ValueTo(_target.gameObject,
                iTween.Hash("from", 0f,
                "to", _param.Rotate,
                "time", _param.EffectTime,
                "onupdate", _rotate_update,
                "onupdatetarget", gameObject)
            );

            // alpha.
            iTween.ValueTo(_target.gameObject,
                iTween.Hash("from", _target.color.a,
                "to", _param.Alpha,
                "time", _param.EffectTime,
                "onupdate", _alpha_update,
                "onupdatetarget", gameObject)
            );
        }

        /// <summary>
        /// Advances the light track. When the index passes the list end, SetAnimation sets the
        /// counter to -1.
        /// </summary>
        private void EndLightAnimation()
        {
            ++lightKeyFrame;
            SetAnimation(ANIMATION_TYPE.LIGHT);
        }

        private void LightPositionUpdate(Vector3 _pos)
        {
            lightSprite.gameObject.transform.localPosition = _pos;
        }

        /// <summary>
        /// A value of exactly 0 is skipped, so a keyframe with Rotate 0 leaves the rotation alone.
        /// Otherwise the light gets the absolute world angles (0,0,z), which replace the facing
        /// that LookAt gave it.
        /// </summary>
        private void LightRotateUpdate(float _z)
        {
            if (_z == 0f)
            {
                return;
            }
            lightSprite.gameObject.transform.eulerAngles = new Vector3(0f, 0f, _z);
        }

        private void LightAlphaUpdate(float _alpha)
        {
            lightSprite.alpha = _alpha;
        }

        private void EndHeartAnimation()
        {
            ++heartKeyFrame;
            SetAnimation(ANIMATION_TYPE.HEART);
        }

        private void HeartPositionUpdate(Vector3 _pos)
        {
            heartSprite.gameObject.transform.localPosition = _pos;
        }

        private void HeartRotateUpdate(float _z)
        {
            if (_z == 0f)
            {
                return;
            }
            // Unlike light and shine, the heart's rotation accumulates across updates. Successive
            // values of 10 and then 20 add 30 degrees in total about local Z, rather than ending
            // at 20.
            heartSprite.gameObject.transform.rotation *= Quaternion.AngleAxis(_z, new Vector3(0f, 0f, 1f));
        }

        private void HeartAlphaUpdate(float _alpha)
        {
            heartSprite.alpha = _alpha;
        }

        /// <summary>
        /// Advances the shine track the same way as the light and heart tracks.
        /// </summary>
        private void EndShineAnimation()
        {
            ++shineKeyFrame;
            SetAnimation(ANIMATION_TYPE.SHINE);
        }

        private void ShinePositionUpdate(Vector3 _pos)
        {
            shineSprite.gameObject.transform.localPosition = _pos;
        }

        private void ShineRotateUpdate(float _z)
        {
            if (_z == 0f)
            {
                return;
            }
            // This sets an absolute world Z angle, as the light does.
            shineSprite.gameObject.transform.eulerAngles = new Vector3(0f, 0f, _z);
        }

        private void ShineAlphaUpdate(float _alpha)
        {
            shineSprite.alpha = _alpha;
        }
    }
}
