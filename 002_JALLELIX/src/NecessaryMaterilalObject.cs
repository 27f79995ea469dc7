/*
 * Fills one required-material row. It shows an icon built from the material's master data, the
 * owned count as (num) and the needed count as ×necessaryNum, and it flags the row when too few
 * are owned.
 */
namespace JALLELIX
{
    using UnityEngine;

    public class NecessaryMaterilalObject : JallelixBehaviour
    {
        [SerializeField]
        UILabel numLabel;

        [SerializeField]
        UILabel necessaryNumLabel;

        [SerializeField]
        RewardIcon icon;

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();
        }

        public void Initialize(Data.EvolutionMatrialMaster data, int num, int necessaryNum)
        {
            Data.RewardBase reward = new Data.RewardBase();
            reward.amount = data.amount;
            reward.category = data.category;
            reward.value = data.value;

            bool enable = true;

            // Owning as many as needed is enough. For example, num 2 with necessaryNum 5 passes
            // false to the icon and colours (2) and ×5 with the warning colour, while num 5 keeps
            // the row enabled.
            if (num < necessaryNum)
            {
                enable = false;
            }

            icon.Initialize(reward, enable);

            numLabel.text = "(" + num.ToString() + ")";
            necessaryNumLabel.text = "×" + necessaryNum.ToString();

            if (!enable)
            {
                numLabel.color = GameManager.Instance.MetaProperties.LabelWarningColor;
                necessaryNumLabel.color = GameManager.Instance.MetaProperties.LabelWarningColor;
            }

        }

    }
}
