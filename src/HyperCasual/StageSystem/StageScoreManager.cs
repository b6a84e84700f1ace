/*
 * Counts plays, failures and clears of each stage and keeps the best score, saved in a
 * KeyValueStore. Starting a stage is one game played for UserDataManager too.
 */
using System;
using HyperCasual.Storages;
using HyperCasual.User;

namespace HyperCasual.StageSystem
{
    /// <summary>
    /// Counts live in a KeyValueStore named after the manager, so managers with different names
    /// keep separate counts; each stage's ScoreSet is kept under its number as text, so stage 3 is
    /// under "3".
    /// </summary>
    public class StageScoreManager
    {
        private static StageScoreManager defaultManager;
        /// <summary>
        /// Made on first read and then returned on every later read.
        /// </summary>
        public static StageScoreManager Default => defaultManager ?? (defaultManager = new StageScoreManager("Default"));

        private readonly KeyValueStore store;

        public StageScoreManager(string name)
        {
            // KeyValueStore.Get returns the one store of a name, so two managers built with the
            // same name share their counts.
            store = KeyValueStore.Get("__HyperStageScore." + name);
        }

        public ScoreSet GetScoreSet(int stage)
        {
            // Gives null for a stage that was never saved, because ScoreSet is a class and the
            // store returns default(T) for a missing key.
            return store.Get<ScoreSet>(stage.ToString());
        }

        public void StartStage(int stage)
        {
            Update(stage, s => s.playCount++);
            SettingsObject<UserDataManager>.Instance.IncrementGamePlayCount();
        }

        public void Fail(int stage)
        {
            Update(stage, s => s.failCount++);
        }

        public void Success(int stage, int score, int continueCount)
        {
            Update(stage, s =>
            {
                s.clearCount++;
                // A new set starts with bestScore 0, so clears scoring 40 and then 25 leave 40,
                // and a negative score never replaces 0.
                s.bestScore = Math.Max(s.bestScore, score);
                // Continues are summed over all clears rather than kept per run.
                s.continueCount += continueCount;
            });
        }

        private void Update(int stage, Action<ScoreSet> change)
        {
            // Read, change, write back: a stage with no set yet starts from all-zero counts, and
            // the whole set is stored again each time.
            var set = GetScoreSet(stage) ?? new ScoreSet();
            change(set);
            store.Set(stage.ToString(), set);
        }

        [Serializable]
        public class ScoreSet
        {
            public int playCount;
            public int failCount;
            public int clearCount;
            public int bestScore;
            public int continueCount;
        }
    }
}
