/*
 * Reports game events to the Partytrack tracking SDK from a single persistent instance. Each
 * public Send method maps its input to an EVENT_TYPE. SendID then turns that type into a numeric
 * event id from eventIDDict and sends it. Inputs with no mapping send nothing. Initialize starts
 * the SDK with the app id and key, and payments go straight to sendPayment.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JALLELIX {
    public class PartyTrackManager : SingletonMonoBehaviour<PartyTrackManager> {
        const int APP_ID = 0;
        const string APP_KEY = "YOUR_PARTYTRACK_APP_KEY";
        const string PRICE_CODE_JPY = "JPY";

        /// <summary>
        /// Event id sent for each EVENT_TYPE; NONE has no entry, so it is never sent.
        /// </summary>
        readonly Dictionary<EVENT_TYPE, int> eventIDDict = new Dictionary<EVENT_TYPE, int> {
            {EVENT_TYPE.TUTORIAL_START     , 56142},
            {EVENT_TYPE.TUTORIAL_END       , 56144},
            {EVENT_TYPE.EPISODE            , 56147},
            {EVENT_TYPE.SHOP               , 56148},
            {EVENT_TYPE.WISH               , 56149},
            {EVENT_TYPE.QUEST              , 56150},
            {EVENT_TYPE.QUEST_CLEAR1       , 56151},
            {EVENT_TYPE.QUEST_CLEAR2       , 56152},
            {EVENT_TYPE.QUEST_CLEAR3       , 56153},
            {EVENT_TYPE.QUEST_CLEAR4       , 56154},
            {EVENT_TYPE.QUEST_CLEAR5       , 56155},
        };

        /// <summary>
        /// Keys are scene names, matched against GameManager's current scene when no name is
        /// passed; any other scene reports nothing.
        /// </summary>
        readonly Dictionary<string, EVENT_TYPE> modeEventDict = new Dictionary<string, EVENT_TYPE> {
            {"EpisodeSelect"       , EVENT_TYPE.EPISODE},
            {"Shop"                , EVENT_TYPE.SHOP},
            {"Mission"             , EVENT_TYPE.WISH},
            {"GroupSelect"         , EVENT_TYPE.QUEST},
        };

        /// <summary>
        /// Only these stage IDs report a clear. For example, stage 212 maps to QUEST_CLEAR2, which
        /// SendID sends as 56152.
        /// </summary>
        readonly Dictionary<int, EVENT_TYPE> chapterClearEventDict = new Dictionary<int, EVENT_TYPE> {
            {112 , EVENT_TYPE.QUEST_CLEAR1},
            {212 , EVENT_TYPE.QUEST_CLEAR2},
            {322 , EVENT_TYPE.QUEST_CLEAR3},
            {418 , EVENT_TYPE.QUEST_CLEAR4},
            {521 , EVENT_TYPE.QUEST_CLEAR5},
        };

        // Sendする値だけ入れてる
        public enum EVENT_TYPE {
            NONE,
            TUTORIAL_START,
            TUTORIAL_END,
            EPISODE,
            SHOP,
            WISH,
            QUEST,
            QUEST_CLEAR1,
            QUEST_CLEAR2,
            QUEST_CLEAR3,
            QUEST_CLEAR4,
            QUEST_CLEAR5,
        }

        protected override void Awake() {
            if (InstanceCheckOnAwake()) {
                InstanceObjectOnAwake(gameObject);
            }
        }

        public void Initialize() {
            Partytrack.start(APP_ID, APP_KEY);
        }

        // コンバージョンを送る
        void SendID( EVENT_TYPE type ) {
            int id = 0;
            // Types missing from the table, such as NONE, fall through without a call.
            if (eventIDDict.TryGetValue(type, out id)) {
                Partytrack.sendEvent(id);
            }
        }

        // チュートリアル開始
        public void SendTutorialStart() {
            SendID( EVENT_TYPE.TUTORIAL_START );
        }
        // チュートリアルスキップ
        public void SendTutorialSkip() {
            // The skip is reported as TUTORIAL_END, since eventIDDict has no separate skip event.
            SendID( EVENT_TYPE.TUTORIAL_END );
        }

        // 各画面の遷移
        public void SendModeEvent(string modeName=null) {
            EVENT_TYPE  eventType   = EVENT_TYPE.NONE;

            // With no argument, the current scene name decides which event, if any, is sent.
            if( modeName == null )
            {
                modeName    = SingletonMonoBehaviour<GameManager>.Instance.CurrentSceneName;
            }

            if( modeEventDict.TryGetValue( modeName , out eventType ) )
            {
                SendID( eventType );
            }
        }

        // chapterクリアのイベント
        public void SendQuestClearEvent( int stageID )
        {
            EVENT_TYPE  eventType   = EVENT_TYPE.NONE;
            if( chapterClearEventDict.TryGetValue( stageID , out eventType ) )
            {
                SendID( eventType );
            }
        }

        // 課金時
        public void SendPaymentEvent(string name, string code, double price) {
            // Sent with a fixed quantity of 1 and the JPY currency code.
            Partytrack.sendPayment(name, 1, PRICE_CODE_JPY, price);
        }
    }
}
