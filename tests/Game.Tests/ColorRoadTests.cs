/*
 * These tests drive the game's client and its local server through a scene harness. Each test
 * builds the login scene's service objects, clears the save files, starts NetworkCore and sends
 * requests through ClientService.ServerService. It then advances frames so the server handles them
 * and its replies come back as client events. Requests stay queued until a frame runs, so each
 * test calls Frames before checking replies. Further tests cover encrypted saves with their
 * backups, upgrading an old save version, delta serialization of messages, a remote server over
 * loopback, and mission progress driven by KPI events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using ColorRoadServer;
using Gravity.ColorRoad;
using Lidgren.Network;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Frames and Add are used here unqualified, so they come from the Scene base; every test
    /// relies on them to build objects and run the engine loop.
    /// </summary>
    public class ColorRoadTests : Scene
    {
        /// <summary>
        /// Static, so it lasts across every test in the process: BagManager.CreateInstance runs
        /// only in the first test that starts a local server, and later tests reuse that instance.
        /// </summary>
        static bool bagCreated;

        /// <summary>
        /// Polls the condition, returning as soon as it holds. Tests use it for work finished by
        /// the background save worker or the network connection, not within one frame. If the
        /// condition never holds, the final Assert fails with its last value.
        /// </summary>
        internal static void Until(Func<bool> condition)
        {
            for (int i = 0; i < 500 && !condition(); i++) { Frames(1); Thread.Sleep(20); }   // 10 s and more on a loaded machine
            Assert.True(condition());
        }

        // The login scene's service objects: save encryption, connection and session, server manager.
        internal static GameObject LoginScene(ServerMode mode)
        {
            // The object stays inactive while components are added and their fields set, so their
            // startup runs only at SetActive(true), with the encryption settings and server mode
            // already in place.
            var go = new GameObject("Services");
            go.SetActive(false);
            var enc = Add<EncryptionService>(go);
            enc.password = "road-password"; enc.passwordSalt = "road-salt-01";
            enc.ivPassword = "road-iv"; enc.ivSalt = "road-salt-02";
            // The save encryption uses a 32-byte key and a 16-byte IV; the tamper test below
            // depends on files written with these settings.
            enc.keySize = 32; enc.ivSize = 16;
            Add<SessionController>(go);
            Add<ConnectionController>(go);
            var manager = Add<ServerManager>(go);
            // serverMode is private, so it is set by reflection. It must be set before
            // NetworkCore.Init, which is when the server manager chooses between a local and a
            // remote server.
            typeof(ServerManager).GetField("serverMode", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, mode);
            ADInstance.Instance.IsServ = false;   // a fresh run of the program
            go.SetActive(true);
            return go;
        }

        /// <summary>
        /// The five save documents listed in one place, so that deleting them and checking that
        /// they are gone always cover the same set.
        /// </summary>
        static string[] SavePaths(DatabaseService db) => new[] { db.PlayerDocPath, db.InventoryDocPath, db.StateDocPath, db.VersionDocPath, db.MetadataDocPath };

        /// <summary>
        /// Puts the backup next to the file with a leading underscore: for dir/save.dat it returns
        /// dir/_save.dat.
        /// </summary>
        static string Backup(string path) => Path.Combine(Path.GetDirectoryName(path), "_" + Path.GetFileName(path));

        // No save on disk, and the new user's data read afresh, as on a first run.
        internal static DatabaseService NewUserOnDisk()
        {
            var db = DatabaseService.Instance;
            // Deletes at most 25 times with a 200 ms pause, about 5 s in all. It stops early once
            // none of the five main documents exists. Backups are deleted but not checked, and if
            // files keep coming back the test goes on without failing.
            for (int i = 0; i < 25; i++)   // until the save worker has nothing left from an earlier run
            {
                foreach (var path in SavePaths(db)) { File.Delete(path); File.Delete(Backup(path)); }
                Thread.Sleep(200);
                if (!Array.Exists(SavePaths(db), File.Exists)) break;
            }
            DataManager.Instance.PreLoad("Local/NewUserData", typeof(NewUserData), Resources.Load<TextAsset>("Data/Local/NewUserData"));
            return db;
        }

        // GameLogin's offline start: the server manager answers NetworkCore's Initialized with a
        // local server, and BagManager keeps the client's copy of state and inventory.
        static ClientService StartLocalServer()
        {
            LoginScene(ServerMode.LocalServer);
            NewUserOnDisk();
            NetworkCore.Instance.Init();
            // Here the scene is set up, the disk cleared and the local server started, in that
            // order, before BagManager takes its copy of the client state.
            if (!bagCreated) { BagManager.Instance.CreateInstance(); bagCreated = true; }
            var client = ClientService.Instance;
            // These three requests fill the client's player, inventory and state. The Frames(1)
            // after them lets the server answer, so each test starts from a loaded new user.
            client.ServerService.GetPlayerData();
            client.ServerService.GetInventoryData();
            client.ServerService.GetStateData();
            Frames(1);
            return client;
        }

        static PlayerMessage Watch(ClientService client)
        {
            var player = new PlayerMessage();
            // The buffer is rewound before reading so the whole message is read wherever an
            // earlier reader left it. The same PlayerMessage is refreshed on every push, so after
            // Frames it holds the latest player.
            client.PushPlayerDataEvent += buffer => { buffer.Position = 0; player.Deserialize(buffer); };
            return player;
        }

        [Fact]
        public void LocalServerAnswersAccountCurrencyAndAvatarRequests()
        {
            var client = StartLocalServer();
            var player = Watch(client);
            var replies = new List<string>();
            client.ReplySetUsernameEvent += r => replies.Add("name " + r);
            client.ReplySetUserGoldEvent += r => replies.Add("gold " + r);
            client.ReplySetUserDiamondEvent += r => replies.Add("diamond " + r);
            client.ReplySelectPlayerAvatarEvent += r => replies.Add("avatar " + r);
            client.ReplyLoginEvent += (r, session) => replies.Add("login " + r);
            var server = client.ServerService;

            server.Login("ann", "secret");
            server.SetUsername("Ann");
            server.SetUsername("");
            server.SetUserGold(150);
            server.SetUserGold(-5);
            server.SetUserDiamond(3);
            server.SelectPlayerAvatar("avatar_02");
            server.SelectPlayerAvatar("no_such_ball");
            Assert.Empty(replies);   // requests wait for the server's frame
            Frames(1);

            // Replies keep the order of the requests. The empty name and the negative gold are
            // refused, and neither changes the player, so it ends as "Ann" with 150 gold.
            Assert.Equal(new[] { "login Success", "name Success", "name InvalidUsername", "gold success", "gold InvalidID",
                "diamond success", "avatar Success", "avatar InvalidID" }, replies);
            Assert.Equal("Ann", player.Username);
            Assert.Equal(150, player.Gold);
            Assert.Equal(3, player.Diamond);
            Assert.Equal("avatar_02", player.CurrentAvatar);
        }

        [Fact]
        public void LocalServerUnlocksItemsByAdGoldAndFragmentsAndLevelsWithTheirTime()
        {
            var client = StartLocalServer();
            var player = Watch(client);
            var replies = new List<string>();
            client.ReplyUnlockItemsEvent += r => replies.Add("item " + r);
            client.ReplySetUserFragmentsEvent += r => replies.Add("fragments " + r);
            client.ReplyUnlockLevelEvent += r => replies.Add("level " + r);
            client.ReplyClaimTermlyRewardEvent += (r, id) => replies.Add("termly " + r + " " + id);
            var server = client.ServerService;

            // SetUserGold adds to the balance. Gold: 0, buying avatar_03 fails, +120, avatar_03
            // costs 100 → 20, track_01 fails at 20, +100 → 120, track_01 costs 100 → 20.
            // Fragments: 3 new, +4 → 7, avatar_04 takes 5 → 2.
            server.UnlockItems("avatar_02", ItemType.Avatar, 1);    // one ad watched
            server.UnlockItems("avatar_03", ItemType.Avatar, 1);    // 100 gold, none yet
            server.SetUserGold(120);
            server.UnlockItems("avatar_03", ItemType.Avatar, 1);
            server.UnlockItems("avatar_03", ItemType.Avatar, 1);
            server.UnlockItems("track_01", ItemType.TrackAvatar, 1);    // 100 gold, 20 left
            server.SetUserGold(100);
            server.UnlockItems("track_01", ItemType.TrackAvatar, 1);
            server.SetUserFragments("avatar_04", 3);
            server.SetUserFragments("avatar_04", 4);
            server.UnlockItems("avatar_04", ItemType.Avatar, 1);    // 5 fragments
            server.UnlockLevel(1, "00:28");
            // Level 1 is already unlocked, so this reply is ALreadyUnlockChapter, yet the assert
            // below shows its time is still updated to "00:25".
            server.UnlockLevel(1, "00:25");
            server.UnlockLevel(0, "00:10");
            server.ClaimTermlyReward("trial_ball", ItemType.Avatar, 1);
            Frames(1);

            Assert.Equal(new[] { "item Success", "item NotEnoughGold", "item Success", "item AlreadyBought",
                "item NotEnoughGold", "item Success", "fragments AddNew", "fragments success", "item Success",
                "level Success", "level ALreadyUnlockChapter", "level InvalidLevelID", "termly Success trial_ball" }, replies);
            Assert.Equal(20, player.Gold);
            var inventory = BagManager.Instance.InventoryMsg;
            Assert.True(inventory.UnlockItems["avatar_02"].IsUnlock);
            Assert.True(inventory.UnlockItems["avatar_03"].IsUnlock);
            Assert.True(inventory.UnlockItems["avatar_04"].IsUnlock);
            Assert.True(inventory.UnlockItems["track_01"].IsUnlock);
            Assert.Equal(2, inventory.AvatarFragments["avatar_04"].FragmentNum);
            Assert.Equal("00:25", BagManager.Instance.StateMsg.LevelItems[1].TimeConsume);
            // The termly item is read from the server's own inventory, not BagManager's copy.
            // Moving its UnlockTime back therefore changes what RefreshTermlyState checks.
            var termly = DatabaseService.Instance.FindInventory().TermlyItems["trial_ball"];
            Assert.Equal(TermlyState.New, termly.State);
            Assert.True(termly.UnlockTime > DateTime.Now.AddMinutes(4));
            termly.UnlockTime = DateTime.Now.AddSeconds(-1);   // its five minutes are over
            server.RefreshTermlyState();
            Frames(1);
            Assert.Equal(TermlyState.OverTime, termly.State);
        }

        [Fact]
        public void DailySignInPaysOncePerDayRefusesAClockMovedBackAndEndsTheWeekWithABall()
        {
            var client = StartLocalServer();
            var results = new List<DailyRewardResult>();
            RewardReplyMessage last = null;
            // The reply message is kept only when it is not null, so last holds the rewards of the
            // latest successful claim.
            client.ReplyClaimDailyRewardEvent += (r, m) => { results.Add(r); if (m != null) last = m; };
            var player = DatabaseService.Instance.FindPlayer();

            client.ServerService.ClaimDailyReward();
            client.ServerService.ClaimDailyReward();
            Frames(1);
            // The second claim on the same day is refused. Only the first one pays its 50 gold and
            // counts as a sign-in day.
            Assert.Equal(new[] { DailyRewardResult.Success, DailyRewardResult.AlreadyClaimed }, results);
            Assert.Equal(50, player.Gold);
            Assert.Equal(1, player.SignDays);

            player.LastSignTime = DateTime.Now.AddDays(2);   // signed "later" than now: the clock went back
            client.ServerService.ClaimDailyReward();
            Frames(1);
            Assert.Equal(DailyRewardResult.AlreadyClaimed, results[2]);

            player.LastSignTime = DateTime.Now.AddDays(-1);
            // A sign-in yesterday with six days counted makes this claim day 7.
            player.SignDays = 6;
            var week = GameDataSet.Instance.GetDailyRewardData(7).Rewards;   // a week that also gives fragments and a track
            week.Add(new Reward(ItemType.Fragment, "avatar_04", 3));
            week.Add(new Reward(ItemType.TrackAvatar, "track_01", 1));
            // The day-7 reward list is shared game data, so the two added rewards are removed in
            // finally, even if the claim throws, to leave it unchanged for later tests.
            try { client.ServerService.ClaimDailyReward(); Frames(1); }
            finally { week.RemoveRange(week.Count - 2, 2); }
            Assert.Equal(DailyRewardResult.Success, results[3]);
            Assert.Equal(7, player.SignDays);
            // Day 7 gives avatar_05 as well as the added rewards. Fragments start from none, so
            // the 3 added ones make exactly 3.
            Assert.Contains(last.Rewards, r => r.ItemID == "avatar_05");
            Assert.True(DatabaseService.Instance.FindInventory().UnlockItems["avatar_05"].IsUnlock);
            Assert.Equal(3, DatabaseService.Instance.FindInventory().AvatarFragments["avatar_04"].FragmentNum);
            Assert.True(DatabaseService.Instance.FindInventory().UnlockItems["track_01"].IsUnlock);
        }

        [Fact]
        public void SaveIsWrittenEncryptedReadBackAndATamperedFileFallsToItsBackup()
        {
            var client = StartLocalServer();
            var db = DatabaseService.Instance;
            client.ServerService.SetUsername("Bea");
            // The save worker writes in the background, so the test polls the file on disk until
            // each change appears in it.
            Until(() => db.LoadFromJson<Player>(db.PlayerDocPath)?.Username == "Bea");
            client.ServerService.SetUserGold(70);
            Until(() => db.LoadFromJson<Player>(db.PlayerDocPath)?.Gold == 70);
            Thread.Sleep(100);

            var bytes = File.ReadAllBytes(db.PlayerDocPath);
            // The player's name must not appear as plain text in the file bytes, which shows the
            // file is stored encrypted.
            Assert.DoesNotContain("Bea", System.Text.Encoding.UTF8.GetString(bytes));
            var saved = db.LoadFromJson<Player>(db.PlayerDocPath);
            Assert.Equal("Bea", saved.Username);
            Assert.Equal(70, saved.Gold);

            // XOR with 0x40 flips one bit of the sixth byte.
            bytes[5] ^= 0x40;
            File.WriteAllBytes(db.PlayerDocPath, bytes);   // the HMAC no longer matches: the backup is read
            var fromBackup = db.LoadFromJson<Player>(db.PlayerDocPath);
            Assert.Equal("Bea", fromBackup.Username);
            // The backup holds the copy from before the latest write: the name change is in it but
            // the gold change is not.
            Assert.Equal(0, fromBackup.Gold);              // the copy from before the last write

            var backup = File.ReadAllBytes(Backup(db.PlayerDocPath));
            backup[5] ^= 0x40;
            File.WriteAllBytes(Backup(db.PlayerDocPath), backup);
            // With both the file and its backup changed, LoadFromJson returns null instead of
            // throwing.
            Assert.Null(db.LoadFromJson<Player>(db.PlayerDocPath));
            DataManager.Instance.PreLoad("Local/NewUserData", typeof(NewUserData), Resources.Load<TextAsset>("Data/Local/NewUserData"));
            // Load returns true when it has to start a new user; the name "Player" comes from
            // NewUserData.
            Assert.True(db.Load());                        // refused: a new user starts
            Assert.Equal("Player", db.FindPlayer().Username);
        }

        [Fact]
        public void AnOldSaveVersionIsUpgradedAndKeepsItsPlayer()
        {
            LoginScene(ServerMode.LocalServer);
            var db = NewUserOnDisk();
            var player = new Player { Username = "Old", Gold = 42 };
            var state = new State { CurrentLevelID = 3 };
            db.SaveToJson(new Gravity.ColorRoad.Version { saveVersion = "0.9.0" }, db.VersionDocPath);
            db.SaveToJson(player, db.PlayerDocPath);
            db.SaveToJson(new Inventory(), db.InventoryDocPath);
            db.SaveToJson(state, db.StateDocPath);

            // Load returns false because the existing save was kept. The 0.9.0 player and state
            // survive the upgrade with their values.
            Assert.False(db.Load());
            Assert.Equal("Old", db.FindPlayer().Username);
            Assert.Equal(42, db.FindPlayer().Gold);
            Assert.Equal(3, db.FindState().CurrentLevelID);
            // Waits until the upgraded save is written back as version 1.0.0 with a metadata file.
            Until(() => File.Exists(db.MetadataDocPath) && db.LoadFromJson<Gravity.ColorRoad.Version>(db.VersionDocPath)?.saveVersion == "1.0.0");

            db.SaveToJson(new Gravity.ColorRoad.Version { saveVersion = "0.1.0" }, db.VersionDocPath);
            DataManager.Instance.PreLoad("Local/NewUserData", typeof(NewUserData), Resources.Load<TextAsset>("Data/Local/NewUserData"));
            Assert.True(db.Load());                        // a version no format knows: new user
        }

        [Fact]
        public void MessagesGoAsDeltasAndReadBackEqual()
        {
            // InventoryMessageEx sends only what changed since its previous Serialize. The first
            // buffer carries all three entries.
            var sent = new InventoryMessageEx();
            var seen = new InventoryMessage();
            sent.UnlockItems.Add("a", new UnlockItem { ItemID = "a", UnlockRemainTimes = 2 });
            sent.UnlockItems.Add("b", new UnlockItem { ItemID = "b", IsUnlock = true });
            sent.AvatarFragments.Add("a", new AvatarFagment { AvatarID = "a", FragmentNum = 4 });
            var first = new NetBuffer();
            sent.Serialize(first);
            seen.Deserialize(first);
            Assert.Equal(2, seen.UnlockItems["a"].UnlockRemainTimes);
            Assert.True(seen.UnlockItems["b"].IsUnlock);
            Assert.Equal(4, seen.AvatarFragments["a"].FragmentNum);

            sent.UnlockItems["a"].IsUnlock = true;
            sent.UnlockItems.Remove("b");
            var second = new NetBuffer();
            sent.Serialize(second);
            var nothing = new NetBuffer();
            sent.Serialize(nothing);
            // The second buffer carries only the change to a and the removal of b. A Serialize
            // with no changes writes 24 bytes, 4 for each of six counts.
            Assert.True(second.LengthBytes < first.LengthBytes);
            Assert.Equal(24, nothing.LengthBytes);   // six empty counts
            seen.Deserialize(second);
            Assert.True(seen.UnlockItems["a"].IsUnlock);
            // After the delta, a keeps the remain count of 2 it received first, and b is gone from
            // the reader too.
            Assert.Equal(2, seen.UnlockItems["a"].UnlockRemainTimes);
            Assert.False(seen.UnlockItems.ContainsKey("b"));

            // Gold is 1L << 40 = 1,099,511,627,776, beyond the int range, so the round trip checks
            // that the full 64-bit value is kept.
            var player = new PlayerMessage { Username = "Cy", Gold = 1L << 40, LastSignTime = new DateTime(2026, 1, 2, 3, 4, 5) };
            player.CollectionItems.collectionItems.Add(2, new CollectionItem { GoldNames = { "coin_1" } });
            player.CollectionItems = player.CollectionItems;   // same object: no change to send
            var buffer = new NetBuffer();
            player.Serialize(buffer);
            var copy = new PlayerMessage();
            copy.Deserialize(buffer);
            Assert.Equal(("Cy", 1L << 40, new DateTime(2026, 1, 2, 3, 4, 5)), (copy.Username, copy.Gold, copy.LastSignTime));
            // The entry added in place to the existing collection does not count as a change, so
            // the copy's collection stays empty.
            Assert.Empty(copy.CollectionItems.collectionItems);
        }

        [Fact]
        public void RemoteModeSendsRequestsToTheServerAndDispatchesRepliesById()
        {
            using (var stand = new GameServer(0, 1))
            {
                LoginScene(ServerMode.RemoteServer);
                // The client connects over loopback to the test server's Port.
                NetworkCore.Instance.Init("127.0.0.1", stand.Port);
                bool connected = false;
                ConnectionController.Instance.Connected += () => connected = true;
                // Connect returns at once, and the Connected event comes later, so the test waits
                // for it.
                Assert.True(ConnectionController.Instance.Connect());
                Until(() => connected);

                var replies = new List<AccountResult>();
                ClientService.Instance.ReplySetUsernameEvent += r => replies.Add(r);
                ClientService.Instance.ServerService.SetUsername("");
                ClientService.Instance.ServerService.SetUsername("Dee");
                Until(() => replies.Count == 2);
                // Each reply reaches the request it matches: the empty name is refused, and the
                // server records only "Dee" for its one client.
                Assert.Equal(new[] { AccountResult.InvalidUsername, AccountResult.Success }, replies);
                Assert.Equal("Dee", stand.Usernames.Values.Single());
                ConnectionController.Instance.Disconnect();
            }
        }

        /// <summary>
        /// A minimal mission message whose State the test reads and sets back.
        /// </summary>
        class Progress : IMissionMessage
        {
            public int MissionID { get; set; }
            public int CurrentValue { get; set; }
            public MissionState State { get; set; }
        }

        [Fact]
        public void KpiEventsCompleteTheLevelTargetThenTheMission()
        {
            var objectives = new ObjectiveManager();
            var message = new Progress { MissionID = 7 };
            var mission = new LevelMission(message, KPIType.LevelStarCount, KPIValueOperation.Add, KPICompleteFunction.GreaterEqual, 10, 3);
            var events = new List<string>();
            mission.CurrentLevelMissionCompleted += () => events.Add("level");
            mission.MissionCompleted += () => events.Add("mission");
            objectives.ObjectiveStateChanged += () => events.Add("changed");
            objectives.AddObjective(mission);

            // A KPI other than the mission's own type does not touch it, so only the
            // LevelStarCount event counts.
            objectives.PostEvent(KPIType.BuyRubleCount, 50);   // another KPI: ignored
            objectives.PostEvent(KPIType.LevelStarCount, 4);
            Assert.Equal(new[] { "level" }, events);
            Assert.Equal(MissionState.Completed, message.State);

            // The message is set back to Uncompleted before the second event.
            message.State = MissionState.Uncompleted;
            objectives.PostEvent(KPIType.LevelStarCount, 6);
            // With Add the value adds up, 4 + 6 = 10, which meets GreaterEqual 10: the level
            // target fires again, then the mission completes and ObjectiveStateChanged is raised.
            Assert.Equal(new[] { "level", "level", "mission", "changed" }, events);
            // A completed mission is removed, so FindWithTag no longer finds its message.
            Assert.Null(objectives.FindWithTag(message));
        }
    }

    static class ColorRoadJson
    {
        /// <summary>
        /// Parses a JSON string into a Player with Gravity.JsonExtension.
        /// </summary>
        public static Player FromJsonPlayer(this string json) => Gravity.JsonExtension.FromJson<Player>(json);
    }
}
