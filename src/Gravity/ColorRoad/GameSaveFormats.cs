using Gravity;
using Gravity.ColorRoad;
using Newtonsoft.Json;
using UnityEngine;

namespace Gravity.ColorRoad
{
    /// <summary>
    /// Save format 0.9.0: the version, player, inventory and state documents, written as the
    /// current format writes them, but with no metadata document (it came with cloud sync). It is
    /// the oldest format, so it upgrades from nothing.
    /// </summary>
    public class GameSave_0_9_0 : IGameSave
    {
        internal Player player;
        internal Inventory inventory;
        internal State state;

        public string VersionString { get { return "0.9.0"; } }

        public void Load()
        {
            var database = DatabaseService.Instance;
            player = database.LoadFromJson<Player>(database.PlayerDocPath);
            inventory = database.LoadFromJson<Inventory>(database.InventoryDocPath);
            state = database.LoadFromJson<State>(database.StateDocPath);
        }

        public bool Update(IGameSave last)
        {
            return false;
        }

        public void Setup()
        {
            var database = DatabaseService.Instance;
            database.playerDoc = player;
            database.inventoryDoc = inventory;
            database.stateDoc = state;
            database.metadataDoc = new Metadata();
        }
    }

    /// <summary>
    /// Save format 1.0.0, the current one: the four documents plus the metadata document that
    /// counts each document's writes. Setup hands the documents to DatabaseService.
    /// </summary>
    public class GameSave_1_0_0 : IGameSave
    {
        internal Player player;
        internal Inventory inventory;
        internal State state;
        internal Metadata metadata;

        public string VersionString { get { return Version.CurrentVersion; } }

        public void Load()
        {
            var database = DatabaseService.Instance;
            player = database.LoadFromJson<Player>(database.PlayerDocPath);
            inventory = database.LoadFromJson<Inventory>(database.InventoryDocPath);
            state = database.LoadFromJson<State>(database.StateDocPath);
            metadata = database.LoadFromJson<Metadata>(database.MetadataDocPath);
        }

        /// <summary>
        /// Takes the documents of a 0.9.0 save as they are and starts the write counters at zero.
        /// </summary>
        public bool Update(IGameSave last)
        {
            var old = last as GameSave_0_9_0;
            if (old == null || old.player == null || old.inventory == null || old.state == null)
                return false;

            player = old.player;
            inventory = old.inventory;
            state = old.state;
            metadata = new Metadata();
            return true;
        }

        public void Setup()
        {
            var database = DatabaseService.Instance;
            database.playerDoc = player;
            database.inventoryDoc = inventory;
            database.stateDoc = state;
            database.metadataDoc = metadata ?? new Metadata();
        }
    }
}
