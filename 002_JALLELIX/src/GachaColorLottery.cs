/*
 * Draws door and locker colors from weighted tables and packs each result into its own 2-bit field
 * of one int, with field i at bits i*2 and i*2+1. GetDoor fills fields 0 to 2 from the shutter,
 * promoted-from-blue and promoted-from-red tables. GetLocker fills one field for each rarity it is
 * given. Both use GetRarityData to pick the weight array and CalcRand to turn one random draw into
 * a shifted index. The static helpers ConvertColor, IsDoorContinue and GetDoorNum read those
 * fields back, and a zero field reads as BLUE.
 */
namespace JALLELIX
{
    using UnityEngine;

    /// <summary>
    /// Holds four lottery tables as serialized asset data. Each table keeps one weight array per
    /// rarity, and the weight at entry i is the width of the draw range that yields color value i.
    /// </summary>
    public class GachaColorLottery : ScriptableObject
    {
        //====================================================================================
        //	カラーの種類
        //====================================================================================
        public enum COLOR_TYPE : int
        {
            NONE = -1,
            /// <summary>
            /// BLUE is 0, so a stage whose field decodes to 0 ends the door count in GetDoorNum.
            /// </summary>
            BLUE,
            RED,
            /// <summary>
            /// Fields are two bits wide, so a stored 3 converts to a COLOR_TYPE value with no named
            /// member after RAINBOW.
            /// </summary>
            RAINBOW,
        }

        //====================================================================================
        //	抽選テーブルクラス
        //====================================================================================
        [System.Serializable]
        public class LotteryTable
        {
            // N
            public int[] m_N;
            // R
            public int[] m_R;
            // SR
            public int[] m_SR;
            // SSR
            public int[] m_SSR;
        }

        //====================================================================================
        //	初回シャッター
        //====================================================================================
        [SerializeField]
        [Header("初回シャッター色抽選テーブル")]
        private LotteryTable m_ShutterColorLottery;
        /// <summary>
        /// Only GetDoor reads this table, and its draw goes into field 1. The draw is made even
        /// when field 0 came out BLUE, so callers decide whether it counts.
        /// </summary>
        [SerializeField]
        [Header("青から昇格抽選テーブル")]
        private LotteryTable m_PromotedFromBlue;
        /// <summary>
        /// Its draw lands in field 2 of GetDoor's result, whatever fields 0 and 1 hold.
        /// </summary>
        [SerializeField]
        [Header("赤から昇格抽選テーブル")]
        private LotteryTable m_PromotedFromRed;

        //====================================================================================
        //	ロッカー
        //====================================================================================
        [SerializeField]
        [Header("ロッカー色抽選テーブル")]
        private LotteryTable m_LockerColorLottery;

        //====================================================================================
        //	抽選計算処理
        //====================================================================================
        private int CalcRand(int[] datas, int rand, int idx)
        {
            // A null array, from a missing table or an unmatched rarity, skips the walk and yields
            // 0, the BLUE field.
            if (datas != null)
            {
                // 合計値
                var total = 0;
                // 抽選処理
                for (int i = 0; i < datas.Length; ++i)
                {
                    // The running sum turns the weights into consecutive ranges: weights
                    // {50,30,20} give below 50, 50 to 79, and 80 to 99.
                    total += datas[i];
                    // The first range that contains rand wins. A rand at or above the sum of all
                    // weights matches none and falls through to 0.
                    if (rand < total) 
                    {
                        // Shifts the winning index into field idx. With weights {50,30,20}, rand
                        // 60 and idx 1, the sum first passes 60 at i = 1, giving 1 << 2 = 4.
                        return (i << (idx * 2));
                    }
                }
            }
            
            return 0;   
        }

        //====================================================================================
        //	内外の抽選値を返す
        //====================================================================================
        public int GetDoor(Rarity rarity)
        {
            // 乱数インスタンス
            var rand = JallelixRandom.Instance;
            // 結果値
            var result = 0;

            // Without a random source every field stays 0, so the result reads as all BLUE.
            if (rand != null)
            {
                // テーブルをまとめる
                var tables = new LotteryTable[]{
                    m_ShutterColorLottery,
                    m_PromotedFromBlue,
                    m_PromotedFromRed,
                };

                if (tables != null)
                {
                    // 抽選を処理
                    for (int i = 0; i < tables.Length; ++i)
                    {
                        // 乱数取得
                        var random = rand.Next(100);

                        // レアリティによるカードデータ
                        var datas = GetRarityData(tables[i], rarity); 

                        // 演算結果をマージ
                        result |= CalcRand(datas, random, i);
                    }
                }
            }
            
            return result;
        }

        //====================================================================================
        //	ロッカーの抽選値を返す
        //====================================================================================
        public int GetLocker(Rarity[] rarity_array)
        {
            // 乱数インスタンス
            var rand = JallelixRandom.Instance;
            // 結果値
            var result = 0;

            // A null source or array leaves the result 0. Otherwise entry i of rarity_array picks
            // the weights for field i, all from the one locker table, with a fresh draw for each
            // entry.
            if (rand != null && rarity_array != null)
            {
                // 抽選を処理
                for (int i = 0; i < rarity_array.Length; ++i)
                {
                    // レアリティを引き出す
                    var rarity = rarity_array[i];
                    
                    // 乱数取得
                    var random = rand.Next(100);

                    // レアリティによるカードデータ
                    var datas = GetRarityData(m_LockerColorLottery, rarity);
                    
                    // 演算結果をマージ
                    result |= CalcRand(datas, random, i);
                }
            }
            
            return result;
        }

        //====================================================================================
        //	値を色に変換
        //====================================================================================
        public static COLOR_TYPE ConvertColor(int val, int idx)
        {
            // ビットの位置を算出
            var mask = 3 << idx * 2;
            // ビットの位置を計算
            var colorBits = (val & mask) >> idx * 2;
            
            // Example: val 0b0110 with idx 1 gives mask 0b1100, so the field is 1, which is RED.
            return (COLOR_TYPE)colorBits;
        }

        //====================================================================================
        //	ドアが続くかどうかを返す
        //====================================================================================
        public static bool IsDoorContinue(int val, int idx)
        {
            // ビットの位置を算出
            var mask = 3 << (idx * 2);
            // True for any nonzero field, meaning anything but BLUE. For example, val 4 with idx 1
            // masks 0b1100 and gives true, while idx 0 gives false.
            return (val & mask) != 0 ? true : false;
        }

        //====================================================================================
        //	ドアが行くつあるか
        //====================================================================================
        public static int GetDoorNum(int val, int max)
        {
            var nNum = 1;

            // Counting starts at field 1, so field 0 is never read and the count is at least 1. A
            // max of 1 or less returns 1 without reading any field.
            for (nNum = 1; nNum < max; ++nNum)
            {
                // Stops at the first BLUE field. If fields 1 and 2 hold RED and BLUE the result is
                // 2; if no field turns BLUE the count runs up to max.
                if (ConvertColor(val, nNum) == COLOR_TYPE.BLUE)
                {
                    break;
                }
            }
            
            return nNum;
        }

        //====================================================================================
        //	指定したレアリティのデータを返す
        //====================================================================================
        private int[] GetRarityData(LotteryTable tbl, Rarity rarity)
        {
            // Stays null for a null table or a rarity outside the four cases, and CalcRand turns
            // that into a 0 field.
            int[] results = null;

            if (tbl != null)
            {
                switch (rarity)
                {
                case Rarity.Normal:     results = tbl.m_N;      break;
                case Rarity.Rare:       results = tbl.m_R;      break;
                case Rarity.SuperRare:  results = tbl.m_SR;     break;
                case Rarity.SuperSpecialRare: results = tbl.m_SSR;   break;
                default:
                    break;
                }
            }
            
            return results;
        }
    }
} // JALLELIX
