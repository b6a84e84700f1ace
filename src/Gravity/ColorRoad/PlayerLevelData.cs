/*
 * Rows that pair a player Level with its Experience value and figure name, gathered in
 * PlayerLevelContainer.
 */
using System.Collections.Generic;

namespace Gravity.ColorRoad {
    public class PlayerLevelContainer {
        public List<PlayerLevelData> PlayerLevelItems;
    }

    public class PlayerLevelData {
        public int Level;
        public int Experience;
        public string FigureName;
    }
}
