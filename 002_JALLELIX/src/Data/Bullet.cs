/*
 * Wraps one ball-table row, picked by a card detail ID, and exposes its columns as properties.
 * Every getter looks the row up again in the master BallTable, so nothing is cached and the values
 * follow the current master data. Card builds one from its own DetailID.
 */
using UnityEngine;
using JALLELIX.Api.Response;

using JALLELIX;

namespace JALLELIX.Data
{
    public class Bullet
    {
        public Bullet(int _detail_id)
        {
            CardDetailId = _detail_id;
        }

        public int CardDetailId { get; set; }

        public string Name { get { return Singleton<Master>.Instance.BallTable[CardDetailId].name; } }
        public int BallTypeId { get { return Singleton<Master>.Instance.BallTable[CardDetailId].ball_type_id; } }
        public int ReloadCount { get { return Singleton<Master>.Instance.BallTable[CardDetailId].reload_count; } }

        public float Size { get { return (Singleton<Master>.Instance.BallTable[CardDetailId].size / 100); } }
        public float Weight { get { return Singleton<Master>.Instance.BallTable[CardDetailId].weight / 100; } }
        public float Speed { get { return Singleton<Master>.Instance.BallTable[CardDetailId].speed / 100; } }
        public float Impact { get { return Singleton<Master>.Instance.BallTable[CardDetailId].impact / 100; } }
        /// <summary>
        /// Dividing by the float literal 100f keeps the fraction, so a stored 150 yields 1.5.
        /// </summary>
        public float Parameter1 { get { return Singleton<Master>.Instance.BallTable[CardDetailId].parameter1 / 100f; } }
        public float Parameter2 { get { return Singleton<Master>.Instance.BallTable[CardDetailId].parameter2 / 100f; } }
    }
}
