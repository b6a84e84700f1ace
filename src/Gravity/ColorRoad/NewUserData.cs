/*
 * Groups the four objects a new user starts with: player, inventory, state and version.
 */
using System;

namespace Gravity.ColorRoad
{
	// new user data
	public class NewUserData
	{
		public Player player;
		public Inventory inventory;
		public State state;
		public Version version;
	}
}
