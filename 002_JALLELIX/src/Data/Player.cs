/*
 * Holds one signed-in player's state. Server responses arrive through the Set, Add and Update
 * methods, which rebuild the card, deck, member, costume, item, chapter and helper collections in
 * place, while most getters read the stored UserData directly, so SetUserData must run first.
 * Stamina is computed locally: UpdateStamina takes a baseline from the server's recovery_time, and
 * repeated calls to UpdateUserStaminaTime count it down against UTC time, recompute Stamina and
 * raise OnValueChanged and OnValueChangedRecoverySecond. Costumes must be loaded before members,
 * since member costume IDs are resolved through the costume list. The smaller classes are property
 * holders kept on Player; three of them have Clear methods, and GachaRestoreData maps tab IDs and
 * play counts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using JALLELIX.Api.Response;
using System.Linq;

namespace JALLELIX.Data
{
    public class Player
    {
        #region 匶R
        /// <summary>
        /// Keyed by user_card_id and filled by SetUserCardList, AddUserCardList and AddUserCatd;
        /// CurrentCardNum is its entry count.
        /// </summary>
        public Dictionary<int, Card> CardList
        {
            get { return cardList; }
        }
        /// <summary>
        /// Holds JallelixProperty.DeckNum decks made by the constructor. The entries are cleared in
        /// place and never replaced, so references taken from this list stay valid.
        /// </summary>
        public List<Deck> DeckList
        {
            get { return deckList; }
        }
        /// <summary>
        /// One DeckMembers per deck, created alongside DeckList in the constructor, so index j in
        /// both lists refers to the same deck slot.
        /// </summary>
        public List<DeckMembers> DeckMembersList
        {
            get { return deckMembersList; }
        }
        /// <summary>
        /// Keyed by member_id and rebuilt by SetUserMemberList; GetCostumeIDFromMemberID and
        /// GetJallelixMemberList read from it.
        /// </summary>
        public Dictionary<int, Member> MemberList
        {
            get { return memberList; }
        }
        public List<ChapterGroup> ChapterGroupList
        {
            get { return chapterGroupList; }
        }
        public List<Helper> HelperList
        {
            get { return helperList; }
        }
        public List<int> HelperIDTmpList
        {
            get { return helperIdTmpList; }
        }
        public List<Costume> CostumeList
        {
            get { return costumeList; }
        }
        public Dictionary<int, Item> ItemList
        {
            get { return itemList; }
        }
        #endregion

        #region デプ
        /// <summary>
        /// Indexes DeckList with SelectedDeckIndex, which comes from the stored select_deck_no, so
        /// it needs SetUserData first and a deck number within DeckList.
        /// </summary>
        public Deck SelectedDeck
        {
            get { return deckList[SelectedDeckIndex]; }
        }
        public DeckMember CurrentLeader
        {
            get { return SelectedDeck.Leader; }
        }
        // castle_tutorial_scene_main 宯㗢
        public DeckMember FirstDeckLeader
        {
            // Always deck slot 0, whichever deck is currently selected.
            get { return deckList[0].Leader; }
        }
        public int SelectedChapterGroup { get; set; }
        public int SelectedChapterID { get; set; }
        public int SelectedStageID { get; set; }
        /// <summary>
        /// Walks the chapter groups for the one whose GroupID equals SelectedChapterGroup, then
        /// asks it for the selected chapter and stage; null only when no group matches.
        /// </summary>
        public Stage SelectedStageData
        {
            get
            {
                foreach (var item in chapterGroupList) {
                    if(SelectedChapterGroup == item.GroupID) {
                        return item.GetChapter(SelectedChapterID).GetStage(SelectedStageID);
                    }
                }
                return null;
            }
        }

        public int SelectedHelperID
        {
            get;
            private set;
        }
        /// <summary>
        /// Setting a helper also copies its ID into SelectedHelperID, the only way that ID changes
        /// apart from resets to 0; assigning null throws NullReferenceException because the ID is
        /// read from the value.
        /// </summary>
        public Helper SelectedHelper
        {
            get
            {
                return selectedHelper;
            }
            set
            {
                selectedHelper = value;
                SelectedHelperID = selectedHelper.ID;
            }
        }

        /// <summary>
        /// Base maximum from the server record; extra_stamina is added on top only inside
        /// GetCurrentStamina.
        /// </summary>
        public int StaminaMax
        {
            get { return data.user_stamina.stamina; }
        }
        // П驻പ
        public Sort SortData
        {
            get;
            set;
        }
        public string SupportID
        {
            get 
            {
                // Returns an empty string before SetUserData, while most other data-backed getters
                // dereference data with no check.
                if (data == null) {
                    return string.Empty;
                }
                return data.support_id;
            }
        }
        public string NickName
        {
            get { return data.nickname;}
            set {data.nickname = value;}
        }
        public int RequestFriendNum
        {
            get;
            set;
        }
        public int CurrentFirendNum
        {
            get { return data.friend_num; }
        }
        public int CardNumMax
        {
            get { return data.user_cost.max_card_num; }
        }
        public int CurrentCardNum
        {
            get { return CardList.Count; }
        }
        public int FriendMax
        {
            get { return data.user_cost.max_friend_num; }
        }
        /// <summary>
        /// Each currency getter caps the stored amount at a GameConfigData limit, e.g. free_point
        /// 1200 with FriendPointLimit 1000 reads as 1000.
        /// </summary>
        public int JallelixPoint
        {
            get { return Mathf.Min(data.user_point.free_point, Master.Instance.GameConfigData.FriendPointLimit); }
        }
        public int GameMoney
        {
            get { return Mathf.Min(data.user_point.money, Master.Instance.GameConfigData.GameMoneyLimit); }
        }
        public int JallelixTicket
        {
            // Paid and free tickets are summed before capping: 30 paid plus 20 free with a limit
            // of 40 reads 40, while FreeJallelixTicket and PayJallelixTicket return the raw parts
            // uncapped.
            get { return Mathf.Min(data.user_point.v_currency + data.user_point.v_currency_free, Master.Instance.GameConfigData.CurrencyLimit); }
        }
        public int FreeJallelixTicket
        {
            get { return data.user_point.v_currency_free; }
        }
        public int PayJallelixTicket
        {
            get { return data.user_point.v_currency; }
        }
        public int Stamina
        {
            get { return stamina; }
            set
            {
                // The event fires only on an actual change, so UpdateUserStaminaTime can assign
                // every step without repeated notifications.
                if (stamina != value) {
                    stamina = value;
                    OnValueChanged(this);
                }
            }
        }
        public int RankLevel
        {
            get { return data.lv; }
        }
        /// <summary>
        /// Adds to the stored rank level, one step by default, and notifies listeners; experience
        /// and stamina are left untouched.
        /// </summary>
        public void RankUp(int add = 1)
        {
            data.lv += add;
            OnValueChanged(this);
        }
        public int RankExp
        {
            get;
            set;
        }
        /// <summary>
        /// Stored 1-based in the server record and exposed 0-based: select_deck_no 1 reads as index
        /// 0, and setting index 2 stores 3.
        /// </summary>
        public int SelectedDeckIndex
        {
            get { return data.select_deck_no - 1;}
            set { data.select_deck_no = (value + 1);}
        }
        public string LoginBonusDate
        {
            get;
            set;
        }
        public string ReadNewsDate
        {
            get;
            set;
        }
        public SmallCardViewType SelectedViewType
        {
            get;
            set;
        }
        public float CheckBeginningStaminaTime // fB[^N
        {
            get
            {
                return checkBeginningStaminaTime;
            }
            private set
            {
                // Writing the baseline also resets the running counterpart, so every new baseline
                // restarts that count.
                checkBeginningStaminaTime = value;
                checkCurrentStaminaTime = checkBeginningStaminaTime;
            }
        }
        public DateTime CheckBeginningStaminaDateTime // fB[^N
        {
            get
            {
                return checkBeginningStaminaDateTime;
            }
            private set
            {
                // Same pairing as the float baseline: checkCurrentStaminaDateTime is reset here
                // and then advanced step by step in UpdateUserStaminaTime.
                checkBeginningStaminaDateTime = value;
                checkCurrentStaminaDateTime = checkBeginningStaminaDateTime;
            }
        }
        public int RecoveryStaminaSecond // SClȂǂ̋voԕ
        {
            get
            {
                return recoveryStaminaSecond;
            }
            private set
            {
                // Setting the server's recovery seconds also restarts the local countdown held in
                // CurrentStaminaSecond.
                recoveryStaminaSecond = value;
                CurrentStaminaSecond = recoveryStaminaSecond;
            }
        }
        /// <summary>
        /// Seconds left until stamina is full, counted down by UpdateUserStaminaTime and fed to
        /// GetCurrentStamina.
        /// </summary>
        public int CurrentStaminaSecond // [Uցe[Wvn߂voԕ
        {
            get; private set;
        }
        #endregion

        /// <summary>
        /// Empties both stored date strings.
        /// </summary>
        public void ClearDates()
        {
            LoginBonusDate = string.Empty;
            ReadNewsDate = string.Empty;
        }

        /// <summary>
        /// Turns remaining recovery seconds into a stamina value, treating every started
        /// StaminaRecoveryTime period as one missing point.
        /// </summary>
        private int GetCurrentStamina(int recoveryTime)
        {
            int stamina = 0;
            // Zero or negative time means fully recovered, giving StaminaMax plus extra_stamina.
            if (recoveryTime <= 0) {
                stamina = (StaminaMax + data.user_stamina.extra_stamina);
                return stamina;
            }
            // Example: with StaminaRecoveryTime 300 and 650 seconds left, 650 / 300 is 2 with
            // remainder 50, the remainder raises it to 3, and the result is StaminaMax - 3 +
            // extra_stamina.
            int missingPoints = (recoveryTime / Master.Instance.GameConfigData.StaminaRecoveryTime); // 夤SClʂvZ
            int mod = (recoveryTime % Master.Instance.GameConfigData.StaminaRecoveryTime); // l؂leSCl𑫂
            if (mod > 0) {
                missingPoints++;
            }
            stamina = ((StaminaMax - missingPoints) + data.user_stamina.extra_stamina); // ݂SClŶ vZ
            return stamina;
        }

        /// <summary>
        /// Takes a fresh baseline from the server record, then derives stamina into the field
        /// directly, so no event fires here; SetUserData and SetUserStamina raise OnValueChanged
        /// afterwards.
        /// </summary>
        private void UpdateStamina()
        {
            CheckBeginningStaminaTime = Time.realtimeSinceStartup;
            CheckBeginningStaminaDateTime = DateTime.UtcNow;
            RecoveryStaminaSecond = data.user_stamina.recovery_time;
            stamina = GetCurrentStamina(RecoveryStaminaSecond);
        }

        /// <summary>
        /// Each call moves the countdown forward by the whole seconds elapsed since the last
        /// applied step and recomputes Stamina; without a user record it does nothing.
        /// </summary>
        public void UpdateUserStaminaTime()
        {
            if (data == null) {
                return;
            }
            // Counting stops once stamina reaches StaminaMax; extra_stamina takes no part in this
            // test.
            if (stamina >= StaminaMax) {
                return;
            }
            // A countdown that has gone negative is clamped to 0, which GetCurrentStamina turns
            // into full stamina.
            if (CurrentStaminaSecond < 0) {
                CurrentStaminaSecond = 0;
                Stamina = GetCurrentStamina(CurrentStaminaSecond);
                return;
            }
            DateTime cDate = DateTime.UtcNow;
            TimeSpan time = cDate - checkCurrentStaminaDateTime;
            // The span's Seconds component must be at least 1; then the truncated TotalSeconds is
            // subtracted and measuring restarts from now, e.g. 2.6 seconds elapsed subtracts 2.
            if (time.Seconds >= 1) {
                CurrentStaminaSecond -= (int)time.TotalSeconds;
                checkCurrentStaminaDateTime = cDate;
                // Recovery-second listeners are notified before Stamina is recomputed, and
                // OnValueChanged then fires only if the stamina value changed.
                OnValueChangedRecoverySecond(this);
                Stamina = GetCurrentStamina(CurrentStaminaSecond);
            }
        }
        #region API덷X
        /// <summary>
        /// Replaces the whole user record, retakes the stamina baseline from it and notifies;
        /// SetUserPoint and SetUserStamina are ignored until this has run.
        /// </summary>
        public void SetUserData(UserData data)
        {
            this.data = data;
            UpdateStamina();
            OnValueChanged(this);
        }
        public void SetUserPoint(UserPoint point)
        {
            if (data == null) {
                return;
            }
            data.user_point = null;
            data.user_point = point;
            OnValueChanged(this);
        }
        /// <summary>
        /// New stamina data also retakes the baseline, restarting the local countdown from the new
        /// recovery_time.
        /// </summary>
        public void SetUserStamina(UserStamina stamina)
        {
            if (data == null) {
                return;
            }
            data.user_stamina = null;
            data.user_stamina = stamina;
            UpdateStamina();
            OnValueChanged(this);
        }

        /// <summary>
        /// Rebuilds the card map from a full response; a repeated user_card_id makes Dictionary.Add
        /// throw ArgumentException partway, leaving the map partly filled.
        /// </summary>
        public void SetUserCardList(UserCard cardArray)
        {
            cardList.Clear();
            for (int i = 0; i < cardArray.cards.Length; i++) {
                JALLELIX.Api.Response.Card card = cardArray.cards[i];
                cardList.Add(card.user_card_id, new global::JALLELIX.Data.Card(card));
            }
        }

        /// <summary>
        /// Card𑝖ĉ
        /// </summary>
        public void AddUserCardList(IEnumerator<JALLELIX.Api.Response.Card> cards)
        {
            // Does nothing when either argument is null and skips null cards; the enumerator is
            // consumed as it is read, and a repeated ID throws as in AddUserCatd.
            if (this.cardList != null && cards != null) {
                while (cards.MoveNext()) {
                    var card = cards.Current;
                    if (card != null) {
                        this.cardList.Add(card.user_card_id, new global::JALLELIX.Data.Card(card));
                    }
                }
            }
        }

        public void AddUserCards(IEnumerable<JALLELIX.Api.Response.Card> cards)
        {
            foreach (var card in cards) {
                this.AddUserCatd(card);
            }
        }
        /// <summary>
        /// Wraps the response card in a data Card under its user_card_id; Add throws if that ID is
        /// already present, which is why UpdateUserCard removes first.
        /// </summary>
        public void AddUserCatd(JALLELIX.Api.Response.Card card)
        {
            this.cardList.Add(card.user_card_id, new global::JALLELIX.Data.Card(card));
        }

        public void UpdateUserCards(IEnumerable<JALLELIX.Api.Response.Card> cards)
        {
            foreach (var card in cards) {
                this.UpdateUserCard(card);
            }
        }
        /// <summary>
        /// Replaces an existing entry: removing the key before adding avoids the duplicate-key
        /// throw, and a card not yet held is simply added.
        /// </summary>
        public void UpdateUserCard(JALLELIX.Api.Response.Card card)
        {
            int user_card_id = card.user_card_id;
            this.cardList[user_card_id] = null;
            this.cardList.Remove(user_card_id);
            this.AddUserCatd(card);
        }

        /// <summary>
        /// All decks are emptied first; then response deck j fills deckMembersList[j] in order, so
        /// more decks than JallelixProperty.DeckNum throws ArgumentOutOfRangeException and fewer
        /// decks leave the later DeckMembers entries unchanged.
        /// </summary>
        public void SetUserDeckList(UserDeckList deckList)
        {
            // Needs the GameManager singleton to exist, since its Player's DeckList count bounds
            // this loop, which clears this instance's DeckList.
            for (int j = 0; j < SingletonMonoBehaviour<GameManager>.Instance.Player.DeckList.Count; j++) {
                DeckList[j].Clear();
            }

            for (int count = deckList.decks.Length, j = 0; j < count; j++) {
                deckMembersList[j].Clear();
                deckMembersList[j].AddRange(deckList.decks[j]);
            }
        }

        /// <summary>
        /// Rebuilds the costume list in response order; it must run before SetUserMemberList, which
        /// resolves member costume IDs from it.
        /// </summary>
        public void SetUserCostumeList(UserCostumeList costumeList)
        {
            this.costumeList.Clear();
            for (int count = costumeList.costumes.Length, j = 0; j < count; j++) {
                this.costumeList.Add(new Costume(costumeList.costumes[j]));
            }
        }

        /// <summary>
        /// A repeated member_id throws ArgumentException, leaving the map partly rebuilt.
        /// </summary>
        public void SetUserMemberList(UserMemberList memberList)
        {
            this.memberList.Clear();
            for (int count = memberList.members.Length, j = 0; j < count; j++) {
                int memberID = memberList.members[j].member_id;
                // With no costumes loaded every member gets -1; an ID not found in a non-empty
                // list makes First throw InvalidOperationException.
                int costumeID = this.GetUserCostumeId(memberList.members[j].user_costume_id);
                this.memberList.Add(memberID, new Member(memberList.members[j], costumeID));
            }
        }

        /// <summary>
        /// Keyed by item_id; a repeated item_id in the response throws ArgumentException.
        /// </summary>
        public void SetUserItemList(UserItem itemList)
        {
            this.itemList.Clear();
            for (int count = itemList.items.Length, j = 0; j < count; j++) {
                int itemId = itemList.items[j].item_id;
                this.itemList.Add(itemId, new Item(itemList.items[j]));
            }
        }
        #endregion
        // P̃R
        public int GetUserCostumeId(int constumeId)
        {
            // An empty costume list yields -1 instead of a lookup; otherwise the first costume
            // whose UserCostumeID matches supplies its ID.
            if (costumeList.Count <= 0) {
                return -1;
            }
            return costumeList.First(p => p.UserCostumeID == constumeId).ID;
        }

        /// <summary>
        /// deckNo is a 0-based index into DeckList, not the 1-based select_deck_no.
        /// </summary>
        public bool IsLeader(int cardNo, int deckNo)
        {
            return deckList[deckNo].Leader.CardNo == cardNo;
        }

        /// <summary>
        /// True when any deck's members report the card, so a card used in any single deck counts.
        /// </summary>
        public bool IsEquipment(int cardNo)
        {
            return deckMembersList.Any(p => p.IsEquipment(cardNo));
        }
        /// <summary>
        /// znމp̈ꗗԂ
        /// </summary>
        public Dictionary<int, Member> GetJallelixMemberList()
        {
            // Keeps only members of the Jallelix type with a nonzero ID, rekeyed by ID in a new
            // dictionary, so changes to the result leave MemberList as it is.
            var list = from p in memberList.Values where p.Data.member_type_id == (int)MemberType.Jallelix && p.ID != 0 select p;
            return list.ToDictionary(p => p.ID);
        }
        public int GetCostumeIDFromMemberID(int memberId)
        {
            // A member the player does not hold gets 100 plus its ID, e.g. member 7 gives 107; a
            // held member returns its stored CostumeID.
            if (!memberList.ContainsKey(memberId)) {
                return 100 + memberId;
            }
            return memberList[memberId].CostumeID;
        }
        /// <summary>
        /// Resolves the name to a member ID through Master, then applies the same fallback as
        /// GetCostumeIDFromMemberID.
        /// </summary>
        public int GetAdventureCostumeIDFromAlphabetName(string alphabetName)
        {
            return GetCostumeIDFromMemberID(Master.Instance.GetMemberIDFromAlphabetName(alphabetName));
        }

        public bool CanEvolution(int cardNo, out CanEvolutionResult result)
        {
            // Checks run in a fixed order and the first failure sets result: a next evolution step
            // exists, the level has reached MaxLimitLv, non-money materials are covered, then game
            // money. A card number not held throws KeyNotFoundException here.
            var card = cardList[cardNo];
            // ͓֖iKo߂i߂ĂȂ
            // ݗlɂ킸iK͓^
            int detailID = card.DetailID;
            if (!Master.Instance.IsNextEvolutionStep(detailID)) {
                result = CanEvolutionResult.NoneNextStep;
                return false;
            }
            // lvs
            if (card.Lv < card.MaxLimitLv) {
                result = CanEvolutionResult.LevelShortage;
                return false;
            }

            var matrialList = Master.Instance.GetEvolutionMatrialListFromCardDetailId(detailID); // iKs
            // GameMoney entries are left out of the loop and checked once at the end, so a
            // shortage of both kinds reports MeaterialShortage.
            var list = matrialList.Where(p => p.category != (int)Master.CategoryType.GameMoney).ToList(); // GameMoneŚȂCRXg𖳂
            // Card, SealedBuff, Transform and Episode entries are skipped with no check, and any
            // category not listed falls through unchecked.
            for (int i = 0; i < list.Count; i++) {
                // Entries with zero or negative amount require nothing and are skipped.
                if (list[i].amount <= 0) {
                    continue;
                }

                // Point entries are compared with JallelixPoint and BarCurrency entries with
                // JallelixTicket, both capped values, so holdings above a limit count only up to
                // it.
                if (list[i].category == (int)Master.CategoryType.Point) {
                    // _
                    if (list[i].amount > JallelixPoint) {
                        result = CanEvolutionResult.MeaterialShortage;
                        return false;
                    }
                }
                else if (list[i].category == (int)Master.CategoryType.Card) {
                    // generic_card[J[hiKsj ͏Ȃ̂őΏۂO
                    continue;
                }
                else if (list[i].category == (int)Master.CategoryType.Item) {
                    // iKsʂCɂϊ
                    int itemId = list[i].value;
                    // An item never held fails at once; otherwise its Num must reach the amount,
                    // e.g. needing 3 with 2 held fails.
                    if (!itemList.ContainsKey(itemId)) {
                        result = CanEvolutionResult.MeaterialShortage;
                        return false;
                    }
                    // ʒǉ IDmvʐ
                    var num = list[i].amount;
                    if (itemList[itemId].Num < num) {
                        result = CanEvolutionResult.MeaterialShortage;
                        return false;
                    }
                }
                else if (list[i].category == (int)Master.CategoryType.SealedBuff) {
                    // RXgí]ì̖߂ĂȂ̂őΏۂO
                    continue;
                }
                else if (list[i].category == (int)Master.CategoryType.Transform) {
                    // RXg͓ϐŗp̂ߑΏۂ̂ōœg΂ȂΑΏۂO
                    continue;
                }
                else if (list[i].category == (int)Master.CategoryType.Episode) {
                    // ÈႠ炸
                    continue;
                }
                else if (list[i].category == (int)Master.CategoryType.BarCurrency) {
                    // ÊɕʂĊmFƂ͌LȂ
                    if (list[i].amount > JallelixTicket) {
                        result = CanEvolutionResult.MeaterialShortage;
                        return false;
                    }
                }
            }
            // ██ꖇŃ`FbN
            var gameMoney = matrialList.FirstOrDefault(p => (int)Master.CategoryType.GameMoney == p.category);
            // GameMoney
            if (gameMoney != null && gameMoney.amount > GameMoney) {
                // Only the first GameMoney entry counts, compared with the capped GameMoney; with
                // no such entry there is no money requirement.
                result = CanEvolutionResult.GameMoneyShortage;
                return false;
            }

            result = CanEvolutionResult.Success;
            return true;
        }

        #region Script
        public string SelectedScriptFilePath { get; private set; }
        public string SelectedScriptFileName { get; private set; }
        /// <summary>
        /// Set only by the int overload and left as it was by the negative-id reset.
        /// </summary>
        public int SelectedEpisodeMemberID { get; private set; }
        public int SelectedEpisodeID { get; private set; } // \phpIDi-1͒ږÈj
        /// <summary>
        /// Set only by the string overload; the int overload leaves any earlier value in place.
        /// </summary>
        public string EpisodeNextScene { get; protected set; } // XgI΂ꂽƂɑJڐ
        public string EpisodeStoryNo { get; protected set; } // ÈԍiUIp
        public string EpisodeTitle { get; protected set; } // É^Cg

        public void SetScriptFileName(int id)
        {
            // A negative id clears the script and episode fields to empty strings and -1;
            // SelectedEpisodeMemberID and EpisodeNextScene keep their earlier values.
            if (id < 0) {
                SelectedScriptFileName = string.Empty;
                SelectedScriptFilePath = string.Empty;
                SelectedEpisodeID = -1;
                EpisodeStoryNo = string.Empty;
                EpisodeTitle = string.Empty;
            }
            else {
                // The script file name comes from the EpisodeStoryTable entry named by the
                // episode's episode_story_id.
                var EpisodeData = Master.Instance.EpisodeTable[id];
                var scriptId = EpisodeData.episode_story_id;
                // ÃX^[̃ex[uj]Ȃ̂ł炢܂
                var filePath = Master.Instance.EpisodeStoryTable[scriptId].file;
                EpisodeStoryNo = EpisodeData.story_no;
                EpisodeTitle = EpisodeData.title;
                SelectedScriptFileName = filePath;
                SelectedScriptFilePath = SelectedScriptFileName + "@" + SelectedScriptFileName + ".txt.bytes";
                SelectedEpisodeID = id;
                SelectedEpisodeMemberID = Master.Instance.EpisodeTable[id].member_id;
            }
        }
        public void SetScriptFileName(string filename, string nextScene, string storyNo = "", string title = "")
        {
            // Path.GetFileNameWithoutExtension drops any directory and only the last extension,
            // e.g. Scenario/intro.txt becomes intro.
            SelectedScriptFileName = System.IO.Path.GetFileNameWithoutExtension(filename);
            SelectedScriptFilePath = SelectedScriptFileName + "@" + SelectedScriptFileName + ".txt.bytes";
            // -1 is the same value the reset branch of the int overload stores.
            SelectedEpisodeID = -1; // ԈႦ΂enuḿ݂H
            // XgI΂ꂽƂɑJڐ
            EpisodeNextScene = nextScene;
            // ÈԍiUIp
            EpisodeStoryNo = storyNo;
            // É^Cg
            EpisodeTitle = title;
        }
        #endregion

        /// <summary>
        /// Kept until overwritten; the constructor starts it as null.
        /// </summary>
        public UserEpisodeResult EpisodeResult { get; set; } // [hƂ͈ꎞIȕۑ

        #region Player
        /// <summary>
        /// Each holder in this group is created by the constructor, so they start non-null, but the
        /// public setters can replace or null them.
        /// </summary>
        public CardChangePassingData CardChangePassingData { get; set; }
        public CardDetailPassingData CardDetailPassingData { get; set; }
        public CardTopRestoreData CardTopRestoreData { get; set; }
        public BuilderStartRestoreData BuilderStartRestoreData { get; set; }
        public FriendRestoreData FriendRestoreData { get; set; }
        public BuilderResultPassingData BuilderResultPassingData { get; set; }
        public EvolutionCheckPassingData EvolutionCheckPassingData { get; set; }
        public EvolutionResultPassingData EvolutionResultPassingData { get; set; }
        public GachaRestoreData GachaRestoreData { get; set; }
        public CardSaleRestoreData CardSaleRestoreData { get; set; }
        public PictureBookRestoreData PictureBookRestoreData { get; set; }
        #endregion

        /// <summary>
        /// Rebuilds the group, chapter and stage tree from the response, which SelectedStageData
        /// walks.
        /// </summary>
        public void SetUserChapterGroupList(UserBattleChapterGroupList list)
        {
            // Old chapter and stage lists are emptied before the outer list is cleared, so code
            // still holding an old ChapterGroup or Chapter sees it empty.
            if (chapterGroupList != null) {
                foreach (var pGroup in chapterGroupList) {
                    foreach (var pChapter in pGroup.ChapterList) {
                        pChapter.StageList.Clear();
                    }
                    pGroup.ChapterList.Clear();
                }
                chapterGroupList.Clear();
            }
            foreach (var query in list.groups) {
                ChapterGroup result = new ChapterGroup();
                result.GroupID = query.chapter_group_id;
                // Integers are cast to the enums without range checks, so an unknown number
                // becomes an unnamed enum value.
                result.Type = (ChapterType)query.chapter_type;
                result.Status = (QuestPlayState)query.status;
                foreach (var item in query.chapters) {
                    Chapter chapter = new Chapter();
                    chapter.ID = item.chapter_id;
                    chapter.Status = (QuestPlayState)item.status;
                    foreach (var itm in item.stages)
                    {
                        Stage stage = new Stage();
                        stage.ID = itm.stage_id;
                        stage.Status = (QuestPlayState)itm.status;
                        chapter.StageList.Add(stage);
                    } 
                    result.ChapterList.Add(chapter);
                }
                chapterGroupList.Add(result);
            }
        }
        
        /// <summary>
        /// Clears both the helper list and the temporary helper ID list.
        /// </summary>
        public void ClearHelperList()
        {
            if (helperList != null) {
                helperList.Clear();
            }
            ClearHelperIDList();
        }
        public bool IsHelperListGetAgain()
        {
            // With 10 or more helpers held no new fetch is needed; an empty or shorter list, e.g.
            // 9, returns true.
            if (helperList != null && helperList.Count >= 10) {
                return false; // VK
            }
            return true;
        }
        /// <summary>
        /// Replaces the list with one Helper per entry in the given order; a null array throws when
        /// enumerated, and the selected helper is left as it was.
        /// </summary>
        public void SetHelperList(BattleHelper[] helpers)
        {
            if (helperList != null) {
                helperList.Clear();
            }
            foreach (var helper in helpers) {
                Helper entity = new Helper(helper);
                helperList.Add(entity);
            }
        }
        /// <summary>
        /// Linear search returning the first helper with the ID, or null when none matches.
        /// </summary>
        public Helper GetHelper(int _ID)
        {
            foreach (Helper helper in helperList) {
                if (_ID == helper.ID) {
                    return helper;
                }
            }
            return null;
        }
        /// <summary>
        /// Removes the helper selected through SelectedHelper and resets SelectedHelperID to 0;
        /// nothing happens when the ID is 0 or absent, and the selectedHelper field still refers to
        /// the removed helper.
        /// </summary>
        public void DeleteHelperFromList()
        {
            if (SelectedHelperID > 0) {
                // Scanning from the end removes the last matching entry and then stops.
                for (int i = helperList.Count - 1; -1 < i; i--) {
                    if (SelectedHelperID == helperList[i].ID) {
                        helperList.RemoveAt(i);
                        SelectedHelperID = 0;
                        break;
                    }
                }
            }
        }
        public void ClearHelperIDList()
        {
            if (HelperIDTmpList != null) {
                HelperIDTmpList.Clear();
            }
        }

        private Helper selectedHelper;
        /// <summary>
        /// Server user record behind most getters; null until SetUserData, and many getters
        /// dereference it with no check.
        /// </summary>
        private UserData data;
        private int stamina;
        private float checkBeginningStaminaTime;
        private DateTime checkBeginningStaminaDateTime;
        /// <summary>
        /// checkCurrentStaminaDateTime advances with each applied step in UpdateUserStaminaTime,
        /// while checkCurrentStaminaTime changes only when its baseline is set.
        /// </summary>
        private DateTime checkCurrentStaminaDateTime;
        private float checkCurrentStaminaTime;
        private int recoveryStaminaSecond;

        private Dictionary<int, Card> cardList = new Dictionary<int, Card>();
        private List<Deck> deckList = new List<Deck>();
        private List<DeckMembers> deckMembersList = new List<DeckMembers>();
        private Dictionary<int, Member> memberList = new Dictionary<int, Member>();
        private List<ChapterGroup> chapterGroupList = new List<ChapterGroup>();
        private List<Helper> helperList = new List<Helper>();
        private List<int> helperIdTmpList = new List<int>();
        private List<Costume> costumeList = new List<Costume>();
        private Dictionary<int, Item> itemList = new Dictionary<int, Item>();

        /// <summary>
        /// Both events start with an empty handler, so they can be invoked with no subscribers and
        /// no null check.
        /// </summary>
        public event Action<Player> OnValueChanged = _ => { };
        public event Action<Player> OnValueChangedRecoverySecond = _ => { };

        public Player()
        {
            // Deck and DeckMembers slots are created together, JallelixProperty.DeckNum of each;
            // later loads clear and refill them rather than replacing them.
            for (int i = 0; i < JallelixProperty.DeckNum; i++) {
                this.deckList.Add(new Deck());
                this.deckMembersList.Add(new DeckMembers());
            }
            this.stamina = 0;
            this.SelectedHelperID = 0;
            this.SortData = new Sort();
            // Going through these setters also zeroes checkCurrentStaminaTime and
            // CurrentStaminaSecond; the DateTime baseline stays at default(DateTime) until
            // UpdateStamina runs.
            this.CheckBeginningStaminaTime = 0;
            this.RecoveryStaminaSecond = 0;
            // The -1 overload empties the script and episode fields before any episode is chosen.
            this.SetScriptFileName(-1);
            this.EpisodeResult = null;
            this.CardChangePassingData = new CardChangePassingData();
            this.CardDetailPassingData = new CardDetailPassingData();
            this.CardTopRestoreData = new CardTopRestoreData();
            this.BuilderStartRestoreData = new BuilderStartRestoreData();
            this.FriendRestoreData = new FriendRestoreData();
            this.GachaRestoreData = new GachaRestoreData();
            this.BuilderResultPassingData = new BuilderResultPassingData();
            this.EvolutionCheckPassingData = new EvolutionCheckPassingData();
            this.EvolutionResultPassingData = new EvolutionResultPassingData();
            this.CardSaleRestoreData = new CardSaleRestoreData();
            this.PictureBookRestoreData = new PictureBookRestoreData();
        }
    }
    /// <summary>
    /// TuvȂǈɑJڂwEp
    /// </summary>
    public class CardChangePassingData
    {
        /// <summary>
        /// OɑIĂfbLԍ
        /// </summary>
        /// <value>The deck no.</value>
        public int DeckNo { get; set; }

        /// <summary>
        /// ObԍiUIp
        /// </summary>
        /// <value>The index of the member.</value>
        public int MemberIndex { get; set; }
    }
    /// <summary>
    /// ړF
    /// [hCardʂ̉ʂɑJڌ̃f[^ێ܂
    /// </summary>
    public class CardDetailPassingData
    {
        /// <summary>
        /// J[h̏
        /// </summary>
        /// <value>The card data.</value>
        public Card CardData { get; set; }
    }
    public class CardTopRestoreData
    {
        public OrganizationController.Mode Mode { get; set; }
        public int SelectedReservePage { get; set; }
    }
    public class BuilderStartRestoreData
    {
        public BuilderStartController.State Status { get; set; }
        public BuilderStatusData StatusData { get; set; }
        public Card SelectedBaseCard { get; set; }
        public List<Card> SelectedMaterialCardList { get; set; }
        public List<Card> SelectedMaterialSelectCardList { get; set; }

        /// <summary>
        /// Returns Status to SelectBase and drops every other selection.
        /// </summary>
        public void Clear() {
            Status = BuilderStartController.State.SelectBase;
            StatusData = null;
            SelectedBaseCard = null;
            // Lists are emptied before being dropped, so any other holder of the same list
            // instance sees it empty too.
            if (SelectedMaterialCardList != null) {
                SelectedMaterialCardList.Clear();
                SelectedMaterialCardList = null;
            }
            if (SelectedMaterialSelectCardList != null) {
                SelectedMaterialSelectCardList.Clear();
                SelectedMaterialSelectCardList = null;
            }
        }
    }

    public class CardSaleRestoreData
    {
        public List<Card> SelectedSaleCardList { get; set; }

        /// <summary>
        /// Empties and drops the sale selection; other holders of the same list see it empty.
        /// </summary>
        public void Clear()
        {
            if (SelectedSaleCardList != null) {
                SelectedSaleCardList.Clear();
                SelectedSaleCardList = null;
            }
        }
    }

    // s`}bv擯
    public class PictureBookRestoreData
    {
        public List<UserPictureBook> PictureBookList { get; set; }
        
        /// <summary>
        /// Same pattern: the list is emptied in place, then the reference is set to null.
        /// </summary>
        public void Clear()
        {
            if (this.PictureBookList != null) {
                this.PictureBookList.Clear();
                this.PictureBookList = null;
            }
        }
    }

    public class EpisodeData
    {
        public int ID { get; set; }
        public int State { get; set; }
        /// <summary>
        /// Looks the episode up in EpisodeTable by ID on every read rather than keeping a copy.
        /// </summary>
        public EpisodeMaster DetailData { get { return Master.Instance.EpisodeTable[ID]; } }
    }

    /// <summary>
    /// t[hꗗTuvȂǈɑJڂwEp
    /// </summary>
    public class FriendRestoreData
    {
        /// <summary>
        /// Jڂɗvf
        /// o^Asm鏈ŗpÂł͖gpl
        /// </summary>
        /// <value>The type of the list.</value>
        public FriendList.TYPE ListType { get; set; }

        /// <summary>
        /// TvID
        /// </summary>
        /// <value>The profile support identifier.</value>
        public string ProfileSupportId { get; set; }
        /// <summary>
        /// TvpuID
        /// </summary>
        /// <value>The profile user identifier.</value>
        public int ProfileUserId { get; set; }
        /// <value>The profile card.</value>
        public Card ProfileCard { get; set; }
        /// <summary>
        /// v[UxJ[hp
        /// </summary>
        /// <value>The name of the profile user.</value>
        public string ProfileUserName { get; set; }
        /// <summary>
        /// v[NuvUZtgpNp
        /// </summary>
        /// <value>The profile user rank.</value>
        public int ProfileUserRank { get; set; }
        /// <summary>
        /// v[UxJ[hp
        /// </summary>
        /// <value>The number of the profile friend.</value>
        public int ProfileFriendNum { get; set; }
        /// <summary>
        /// v[UxJ[hp
        /// </summary>
        /// <value>The profile friend max.</value>
        public int ProfileFriendMax { get; set; }
        /// <summary>
        /// v[UvJւ̋NɎgp
        /// </summary>
        /// <value>The profile clear chapter.</value>
        public int ProfileClearChapter { get; set; }
        /// <summary>
        /// v[UvJւ̋NɎgp
        /// </summary>
        /// <value>The profile total login count.</value>
        public int ProfileTotalLoginCount { get; set; }
        /// <summary>
        /// v[UvbV񐔁B
        /// </summary>
        /// <value>The profile last login.</value>
        public int ProfileLastLogin { get; set; }
        /// <summary>
        /// v[UvbV񐔁B
        /// </summary>
        /// <value>The profile friend status.</value>
        public int ProfileFriendStatus { get; set; }
    }

    /// <summary>
    /// 결ʁi[hʁjɓnP̃Cu
    /// Ԃ͕[ulʂ̌JȂłB΍Hɒǉ̏݌B
    /// </summary>
    public class BuilderResultPassingData
    {
        /// <summary>
        /// ʂ
        /// </summary>
        public CardLvUp ResultData { get; set; }
    }

    /// <summary>
    /// iKi炱̃VȂ̂Gvf
    /// </summary>
    public class EvolutionCheckPassingData
    {
        /// <summary>
        /// iKWJ[h
        /// </summary>
        public Card SelectedBaseCard { get; set; }
    }

    /// <summary>
    /// iKx܂Ʌ] Viʁɓn
    /// </summary>
    public class EvolutionResultPassingData
    {
        /// <summary>
        /// ʂ
        /// </summary>
        public CardEvolution ResultData { get; set; }
    }

    /// <summary>
    /// Gn
    /// </summary>
    public class GachaRestoreData
    {
        /// <summary>
        /// TvJڂŜKvȂGf[^
        /// </summary>
        public GachaCardList CardList { get; set; }

        /// <summary>
        /// TuvȂǂŃ[[uΏۃvo[lIԂ߁j
        /// Empty0Œuꉺɖ͉ꉺɈړ
        /// RARE1
        /// SR2
        /// SSR3
        /// </summary>
        public int GachaType { get; set; }

        /// <summary>
        /// Viʂ
        /// NONE = 0, / /   
        /// RED = 1,  // ԕ 
        /// BLUE = 2, // h@ 
        /// COLOR_MAX = 3
        /// </summary>
        public int LockerColor { get; set; }

        /// <summary>
        /// [[uŌ̂Px肽邩vZ
        /// </summary>
        public int GetPlayCount()
        {
            // Defaults to 10 when no card list is loaded; otherwise the card count clamped to
            // 1..10, e.g. 3 gives 3, 0 gives 1 and 12 gives 10.
            int count = 10;
            if (CardList != null && CardList.gacha_cards != null) {
                count = CardList.gacha_cards.Length;
                if (count < 1) {
                    count = 1;
                } else if (count > 10) {
                    count = 10;
                }
            }
            return count;
        }

        /// <summary>
        /// Ԃ^Ԃ
        /// </summary>
        /// <returns>The tab I.</returns>
        public int GetTabID()
        {
            // 0N}OAXX[RguVKyюU1`2ɂȂ
            int gachaType = this.GachaType;
            // GachaType 1 maps to tab 0 and 2 to tab 1; any other value falls back to tab 0.
            if (gachaType < 1 || gachaType > 2) {
                return 0;
            }
            return gachaType -1;
        }

        /// <summary>
        /// 킵
        /// </summary>
        /// <param name="id">Identifier.</param>
        public void SetTabID(int id)
        {
            // Inverse of GetTabID: tab 0 stores 1, tab 1 stores 2, and any other tab stores 1, so
            // a round trip keeps tabs 0 and 1 and yields 0 otherwise.
            if (id < 0 || id > 1) {
                // W
                this.GachaType = 1;
            } else {
                // yюUɁ
                this.GachaType = id + 1;
            }
        }

        /// <summary>
        /// CfbNXJȂꍇ̂݁AWvTvGN[uԂEA߂l͒Ӊݒ肵܂
        /// </summary>
        /// <returns>The gacha card.</returns>
        public GachaCard GetGachaCard(int idx)
        {
            // Returns null for a missing list or an index outside 0..Length-1 instead of throwing.
            if (CardList != null && CardList.gacha_cards != null && idx > -1 && idx < CardList.gacha_cards.Length) {
                return CardList.gacha_cards[idx];
            }
            return null;
        }

        /// <summary>
        /// 񂩂炷̃W̃Zgԍ̃OgԂ
        /// </summary>
        /// <returns>The card rarity.</returns>
        public Rarity GetCardRarity(int idx)
        {
            // Falls back to Rarity.Normal when the gacha card, Master, the CardTable entry or the
            // detail record for the card's evolution_step is missing.
            var gcard = GetGachaCard(idx);
            if (gcard != null && gcard.card != null) {
                Master m = Master.Instance;
                if (m != null && m.CardTable.ContainsKey(gcard.card.card_id)) {
                    CardDetailMaster card = Master.Instance.GetCardDetailMaster(gcard.card.card_id , gcard.card.evolution_step);
                    if (card != null) {
                        return (Rarity)card.rarity;
                    }
                }
            }
            return Rarity.Normal;
        }
    }
}
