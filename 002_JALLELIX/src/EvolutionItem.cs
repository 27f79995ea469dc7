/*
 * Scene behaviour for the evolution item screen that adds nothing to the base Awake and Start.
 */
using UnityEngine;
using JALLELIX.Data;

namespace JALLELIX
{
    /// <summary>
    /// 進化アイテム説明
    /// </summary>
    public class EvolutionItem : MetaSceneBehaviour
    {
        #region MonoBehaviour

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();
        }

        #endregion
    }
}
