/*
 * Holds one integer document version each for the player, inventory, state and version documents.
 */
namespace Gravity.ColorRoad
{
	public class Metadata
	{
		public int playerDocVersion;
		public int inventoryDocVersion;
		public int stateDocVersion;
		public int versionDocVersion;
	}
}
