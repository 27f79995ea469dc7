// @file BattleSuspend.cs
// @brief バトルサスペンドを担当
//-------------------------------------------
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;


namespace JALLELIX
{
    /// <summary>
    /// バトルサスペンド用のコンテキスト
    /// </summary>
    [Serializable]
    public class SuspendDataContext
    {
        /// <summary>
        /// Snapshot of one combatant's HP, MaxHP, ReloadCount and SkillCount, copied at
        /// construction; enemies are stored as this type and members as the derived
        /// SuspendMemberData.
        /// </summary>
        [Serializable]
        public class SuspendPersonData
        {
            public int HP;
            public int MaxHP;
            public int ReloadCount;
            public int SkillCount;

            /// <summary>
            /// Parameterless constructors are what XML serializers such as XmlSerializer need to
            /// rebuild these objects on resume.
            /// </summary>
            public SuspendPersonData() { }

            public SuspendPersonData(BattlePerson _person)
            {
                this.HP = _person.HP;
                this.MaxHP = _person.MaxHP;
                this.ReloadCount = _person.ReloadCount;
                this.SkillCount = _person.SkillCount;
            }
        }

        [Serializable]
        public class SuspendMemberData : SuspendDataContext.SuspendPersonData
        {
            public MemberScore Score;

            public SuspendMemberData() { }

            /// <summary>
            /// Chains to the base copy, then adds the member's score.
            /// </summary>
            public SuspendMemberData(BattleMember _person)
                : base(_person)
            {
                this.Score = _person.MemberScore;
            }
        }

        public string version;
        /// <summary>
        /// memberDatas and enemyDatas keep the order of BattleParty.Members and EnemyList at
        /// suspend time.
        /// </summary>
        public List<SuspendMemberData> memberDatas;
        public List<SuspendPersonData> enemyDatas;
        public int memberTotalHP;
        public int memberCurrentHP;
        public int waveIndex;
        public int bulletIndex;
        public int pinTableID;
        public int pinTableIndex;

        // ファイル名
        public const string BattleSuspendDataName = "BattleSuspendData";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SuspendDataContext()
        {
            // SuspendData overwrites every field set here, so these starting values, including
            // pinTableID = -1, matter only for contexts built another way.
            this.version = "";
            this.memberDatas = new List<SuspendMemberData>();
            this.enemyDatas = new List<SuspendPersonData>();
            this.memberTotalHP = 0;
            this.memberCurrentHP = 0;
            this.waveIndex = 0;
            this.bulletIndex = 0;
            this.pinTableID = -1;
            this.pinTableIndex = 0;
        }


        /// <summary>
        /// サスペンドデータ
        /// </summary>
        /// <param name="_context">バトルコンテキスト</param>
        public static void SuspendData(BattleContext _context)
        {
            // Order: copy members and enemies in list order, then party HP and battle indices,
            // serialize to XML, encrypt the UTF-8 bytes to a .bin file, and finally record the
            // wave count in local save.
            SuspendDataContext context = new SuspendDataContext();

            // バージョンを格納
            context.version = JallelixProperty.SaveVersion;

            // パーティメンバーのデータを格納
            foreach( var member in _context.BattleParty.Members )
            {
                SuspendMemberData info = new SuspendMemberData(member);
                context.memberDatas.Add(info);
            }

            // 敵のデータを格納
            foreach (var target in _context.EnemyList)
            {
                SuspendPersonData info = new SuspendPersonData(target);
                context.enemyDatas.Add(info);
            }
            
            // Party current HP goes to memberCurrentHP and party MaxHP to memberTotalHP.
            context.memberCurrentHP = _context.BattleParty.HP;
            context.memberTotalHP = _context.BattleParty.MaxHP;
            context.waveIndex = _context.WaveIndex;
            context.bulletIndex = _context.CurrentBulletIndex;
            context.pinTableID = _context.PinTableID;
            context.pinTableIndex = _context.PinTableIndex;

            // データを暗号化して書き込み
            string path = JallelixUtility.XMLDirectory + BattleSuspendDataName + ".bin";
            // ResumeData builds the same path from XMLDirectory and BattleSuspendDataName, so both
            // must change together.
            string data = JallelixUtility.XMLSerializeToString(context);
            // ResumeData constructs Crypt with the same two keys, so the pair must match in both
            // methods.
            Crypt crypt = new Crypt(JallelixProperty.CryptKey1, JallelixProperty.CryptKey2);
            // The wave count then goes to local save outside the encrypted file, separately from
            // waveIndex inside it.
            crypt.EncryptBufferToFile(path, Encoding.UTF8.GetBytes(data));

            // ウェーブ数を保存
            LocalSave.SetInt("BattleWaveNo", _context.WaveCount);
        }


        /// <summary>
        /// サスペンドデータ
        /// </summary>
        /// <returns>サスペンドコンテキスト</returns>
        public static SuspendDataContext ResumeData()
        {
            // ファイル読み込み
            string path = JallelixUtility.XMLDirectory + BattleSuspendDataName + ".bin";
            // Mirror of SuspendData: decrypt the file's bytes, decode them as UTF-8 and
            // deserialize the XML back into a context.
            Crypt crypt = new Crypt(JallelixProperty.CryptKey1, JallelixProperty.CryptKey2);
            var bin = crypt.DecryptBufferFromFile(path);

            // コンテキスト生成
            return JallelixUtility.XMLDeserializeFromString<SuspendDataContext>(Encoding.UTF8.GetString(bin));
        }
    }
}
