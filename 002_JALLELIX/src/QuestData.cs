/*
 * Stores a quest's wave array, which is set after construction. WaveData is null until
 * SetQuestData is called, and WaveNum and GetWaveData read it directly. So SetQuestData must be
 * called first.
 */
using UnityEngine;

namespace JALLELIX
{
    public class QuestData
    {
        public QuestData()
        {
            this.WaveData = null;
        }

        public JALLELIX.Api.Response.BattleWave[] WaveData { get; private set; }

        public int WaveNum
        {
            get
            {
                return this.WaveData.Length;
            }
        }

        public void SetQuestData(JALLELIX.Api.Response.BattleWave[] _waveData)
        {
            this.WaveData = _waveData;
        }

        public JALLELIX.Api.Response.BattleWave GetWaveData(int _index)
        {
            // An out-of-range index returns null instead of throwing; with 3 waves, index 3 or -1
            // gives null.
            if (this.WaveData.Length <= _index || _index < 0)
            {
                return null;
            }
            else
            {
                return this.WaveData[_index];
            }
        }
    }
}
