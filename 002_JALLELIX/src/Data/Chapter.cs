/*
 * Holds quest progress. Chapters and stages each carry a master-table ID and a play state, each
 * Chapter owns its Stage list, and a ChapterGroup owns its chapters along with a group ID, type
 * and state. Data properties fetch the matching master row by ID on every access.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace JALLELIX.Data
{
    public class ChapterBase
    {
        public int ID { get; set; }
        public QuestPlayState Status { get; set; }
    }

    public class Chapter : ChapterBase
    {
        private List<Stage> stageList = new List<Stage>();
        public List<Stage> StageList { get { return stageList; } }

        public QuestChapterMaster Data
        {
            get { return Singleton<Master>.Instance.QuestChapterTable[ID]; }
        }

        /// <summary>
        /// Scans in list order and returns the first stage with that ID, or null when none matches.
        /// ChapterGroup.GetChapter works the same way.
        /// </summary>
        public Stage GetStage(int id)
        {
            foreach(Stage stage in stageList)
            {
                if (id == stage.ID)
                {
                    return stage;
                }
            }
            return null;
        }
    }

    public class Stage : ChapterBase
    {
        public QuestStageMaster Data
        {
            get { return Singleton<Master>.Instance.QuestStageTable[ID]; }
        }
    }

    public class ChapterGroup
    {
        private List<Chapter> chapterList = new List<Chapter>();
        public List<Chapter> ChapterList { get { return chapterList; } }

        public int GroupID { get; set; }
        public ChapterType Type { get; set; }
        public QuestPlayState Status { get; set; }

        public Chapter GetChapter(int id)
        {
            foreach (Chapter chapter in chapterList)
            {
                if (id == chapter.ID)
                {
                    return chapter;
                }
            }
            return null;
        }
    }
}
