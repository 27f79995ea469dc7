/*
 * Prepares one instance of every telop type at Start and replays it on demand. Start instantiates
 * TelopNames[i] for each TEROP_TYPE below NUM, keeps it inactive under this object and stores it
 * by type. StartTerop activates the stored object, plays its AnimatorControll and registers the
 * completion callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace JALLELIX
{
    /// <summary> テロップ管理クラス </summary>
    public class TeropController : BattleBehaviour ,IJallelixController
    {
        #region プライベートメンバ
        Dictionary<TEROP_TYPE, GameObject> terops;
        #endregion

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();

            if (Context.LoadEntity == null)
            {
                // Without a load entity, the dictionary stays null, and every StartTerop reports
                // completion with null straight away.
                return;
            }
            terops = new Dictionary<TEROP_TYPE, GameObject>();

            // TelopNames is indexed by the enum's integer value, so it needs at least NUM entries
            // in TEROP_TYPE order.
            for (int i = 0; i < (int)TEROP_TYPE.NUM; ++i)
            {
                var obj = GameObject.Instantiate(SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<GameObject>(Context.LoadEntity.TelopNames[i]));
                terops.Add((TEROP_TYPE)i, obj);
                obj.SetActive(false);
                JallelixUtility.SetParent(gameObject, obj);
            }

        }

        protected override void Update()
        {
            base.Update();
        }
        /// <summary> テロップの再生 </summary>
        /// <param name="_type">テロップの種類</param>
        public void StartTerop(TEROP_TYPE _type, Action<GameObject> _on_complete = null,params object[] _args)
        {
            GameObject obj = null;
            if (terops != null)
            {
                terops.TryGetValue(_type, out obj);
            }

            // When the telop object or its controller is not found, the optional callback receives
            // null at once instead of the object.
            if (obj == null)
            {
                if (_on_complete != null)
                {
                    _on_complete(null);
                }
                return;
            }

            obj.SetActive(true);

            AnimatorControll ctr = obj.GetComponent<AnimatorControll>();
            if (ctr == null)
            {
                if (_on_complete != null)
                {
                    _on_complete(null);
                }
                return;
            }

            ctr.Play();
            // The callback is assigned after Play and replaces any callback left by an earlier
            // play of the same telop object.
            ctr.OnStop = _on_complete;
        }
    }

}
