/*
 * Translates a scene key into the Futile atlas files that scene needs, and loads or unloads them
 * through Futile's atlas manager. WindowView passes the same key to both methods, so the two
 * switches list identical paths per key and a scene's unload releases exactly what its load added.
 * Keys that match no case, and the title and iPad keys, change nothing.
 */
using UnityEngine;

namespace Assets.Scripts.Managers
{
	internal class AtlasManager
	{

		private static AtlasManager instance;

		/// <summary>
		/// Created on first access; the class holds no state, so the one instance serves every
		/// caller.
		/// </summary>
		public static AtlasManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new AtlasManager();
				}
				return instance;
			}
		}

		public AtlasManager()
		{
		}

		public void LoadAtlases(string room)
		{
			switch (room)
			{
				// title and iPad load nothing, matching their empty cases in UnloadAtlases.
				case "title":
					break;
				case "foodRoom":
					Futile.atlasManager.LoadAtlas("Atlases/FoodRoomAtlasOne");
					break;
				case "gorillaRoom":
					Futile.atlasManager.LoadAtlas("Atlases/GorillaRoomAtlasOne");
					Futile.atlasManager.LoadAtlas("Atlases/GorillaRoomBackgroundAtlas");
					break;
				case "birdRoom":
					Futile.atlasManager.LoadAtlas("Atlases/BirdRoomBackgroundAtlasOne");
					Futile.atlasManager.LoadAtlas("Atlases/BirdRoomAtlasOne");
					break;
				case "yourRoom":
					Futile.atlasManager.LoadAtlas("Atlases/YourRoomAtlasOne");
					break;
				case "penguinRoom":
					Futile.atlasManager.LoadAtlas("Atlases/PenguinRoomAtlasOne");
					Futile.atlasManager.LoadAtlas("Atlases/PenguinRoomBackgroundsAtlasOne");
					break;
				case "storageRoom":
					Futile.atlasManager.LoadAtlas("Atlases/StorageRoomBackgroundAtlasOne");
					break;
				case "kitchen":
					Futile.atlasManager.LoadAtlas("Atlases/KitchenAtlasOne");
					Futile.atlasManager.LoadAtlas("Atlases/KitchenAtlasTwo");
					break;
				case "longHallway":
				case "shortHallway":
					Futile.atlasManager.LoadAtlas("Atlases/HallwayAtlasOne");
					Futile.atlasManager.LoadAtlas("Atlases/HallwayAtlasTwo");
					break;
				// windowView needs only the second hallway atlas, which both hallway keys also
				// load.
				case "windowView":
					Futile.atlasManager.LoadAtlas("Atlases/HallwayAtlasTwo");
					break;
				case "iPad":
					break;
			}
		}

		/// <summary>
		/// Mirrors LoadAtlases case for case. A path added to one switch needs the same path in the
		/// other, or it stays loaded after its scene closes.
		/// </summary>
		public void UnloadAtlases(string room)
		{
			switch (room)
			{
				case "title":
					break;
				case "foodRoom":
					Futile.atlasManager.UnloadAtlas("Atlases/FoodRoomAtlasOne");
					break;
				case "gorillaRoom":
					Futile.atlasManager.UnloadAtlas("Atlases/GorillaRoomAtlasOne");
					Futile.atlasManager.UnloadAtlas("Atlases/GorillaRoomBackgroundAtlas");
					break;
				case "birdRoom":
					Futile.atlasManager.UnloadAtlas("Atlases/BirdRoomBackgroundAtlasOne");
					Futile.atlasManager.UnloadAtlas("Atlases/BirdRoomAtlasOne");
					break;
				case "yourRoom":
					Futile.atlasManager.UnloadAtlas("Atlases/YourRoomAtlasOne");
					break;
				case "penguinRoom":
					Futile.atlasManager.UnloadAtlas("Atlases/PenguinRoomAtlasOne");
					Futile.atlasManager.UnloadAtlas("Atlases/PenguinRoomBackgroundsAtlasOne");
					break;
				case "storageRoom":
					Futile.atlasManager.UnloadAtlas("Atlases/StorageRoomBackgroundAtlasOne");
					break;
				case "kitchen":
					Futile.atlasManager.UnloadAtlas("Atlases/KitchenAtlasOne");
					Futile.atlasManager.UnloadAtlas("Atlases/KitchenAtlasTwo");
					break;
				case "longHallway":
				case "shortHallway":
					Futile.atlasManager.UnloadAtlas("Atlases/HallwayAtlasOne");
					Futile.atlasManager.UnloadAtlas("Atlases/HallwayAtlasTwo");
					break;
				case "windowView":
					Futile.atlasManager.UnloadAtlas("Atlases/HallwayAtlasTwo");
					break;
				case "iPad":
					break;
			}
		}
	}
}
