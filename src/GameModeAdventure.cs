/*
 * Builds and tears down a procedurally generated cave level as a game mode. Initialize creates a
 * fresh level root with Land, Walls and UndergroundBorder children. A new game hands those mesh
 * filters to the level manager's mesh generator, has the map generator build a seeded map and its
 * contents, then bakes a NavMesh from ground-layer children of the root. A second, self-contained
 * path, GenerateMap, fills an integer grid at random, smooths it, inverts it, lays out CustomRoom
 * rectangles joined by corridors and instantiates one tile object per open cell. Most mode flags
 * are fixed return values.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;
using System;

public class GameModeAdventure : GameModeObject
{
	public GameObject levelTilePrefab;
	public GameObject levelGO;

	/// <summary>
	/// Map size in cells; the Land collider spans width × mapSquareSize by height × mapSquareSize
	/// units, 240 by 240 with the defaults.
	/// </summary>
	public int width = 60;
	public int height = 60;
	/// <summary>
	/// Indexed [y, x]. Before ToggleLandTiles a 1 counts as wall, since borders are set to 1 and
	/// out-of-range neighbours count as 1; afterwards a 1 marks a cell that CreateSurface gives a
	/// tile.
	/// </summary>
	private int[,] map;
	/// <summary>
	/// Indexed [x, y], the reverse of map; holds the objects from CreateLevelTile so DestroyMap can
	/// remove them.
	/// </summary>
	private GameObject[,] levelTiles;

	private GameObject land;		// Cave tiles and walls
	private GameObject walls;		// walls, cliffs
	private GameObject undergroundBorder;

	/// <summary>
	/// Percent chance that an inner cell starts as 1 in RandomFillMap; also passed to the map
	/// generator in CreateRandomMap.
	/// </summary>
	[Range(0, 100)]
	public int randomFillPercent = 52;

	/// <summary>
	/// World units per map cell, used for the Land collider size and passed to the map generator.
	/// </summary>
	private int mapSquareSize = 4;

	// custom rooms
	private class CustomRoom
	{
		/// <summary>
		/// Rectangle in map cells. EndX and EndZ are one past the last cell CreateTiles fills, and
		/// CenterPos uses integer division, so a 15-wide room starting at 10 has its centre x at
		/// 17.
		/// </summary>
		public CustomRoom(int number, int startX, int startZ, int widthX, int heightZ)
		{
			RoomNumber = number;
			StartPos = new Vector3(startX, 0, startZ);
			StartX = startX;
			StartZ = startZ;
			EndX = startX + widthX;
			EndZ = startZ + heightZ;
			Width = widthX;
			Height = heightZ;
			CenterPos = new Vector3(startX + widthX / 2, 0, startZ + heightZ / 2);
			EndPos = new Vector3(EndX, 0, EndZ);
		}

		public int RoomNumber { get; private set; }

		public Vector3 StartPos { get; private set; }
		public Vector3 CenterPos { get; private set; }
		public Vector3 EndPos { get; private set; }

		public int StartX { get; private set; }
		public int EndX { get; private set; }
		public int StartZ { get; private set; }
		public int EndZ { get; private set; }

		public int Width { get; private set; }
		public int Height { get; private set; }

		/// <summary>
		/// The inclusive comparisons make touching rectangles count as overlapping: a room at X 25
		/// with width 10 has EndX 35, and a candidate starting at X 35 is rejected on that axis.
		/// </summary>
		public bool DoesOverlap(int otherStartX, int otherStartZ, int otherWidthX, int otherHeightZ)
		{
			int otherEndX = otherStartX + otherWidthX;
			int otherEndZ = otherStartZ + otherHeightZ;

			bool isXOverlapping = otherEndX >= StartX && otherStartX <= EndX;
			bool isZOverlapping = otherEndZ >= StartZ && otherStartZ <= EndZ;

			return isXOverlapping && isZOverlapping;
		}

		public void CreateTiles(Action<int, int> convertRoomTileToMapTile)
		{
			for (int x = 0; x < Width; ++x)
			{
				for (int z = 0; z < Height; ++z)
				{
					// The edge band is uneven: for Width 10, columns 0, 1 and 9 are edge columns,
					// not 8. Each edge cell is kept with 40% probability, which gives ragged
					// outlines.
					bool create = true;

					// leave most of the walls blank
					if (x < 2 || x > Width - 2 || z < 2 || z > Height - 2)
					{
						create = UnityEngine.Random.value < 0.4f;
					}

					// The callback receives absolute map coordinates; ConnectRooms passes
					// ConvertRoomTileToMapTileInteger, which sets that map cell to 1.
					if (create)
						convertRoomTileToMapTile(StartX + x, StartZ + z);
				}
			}
		}

		/// <summary>
		/// Draws an L-shaped corridor: along the z of the room with the lower x from the lower x to
		/// the higher x, then along z at the higher x. Both legs include their end cells.
		/// </summary>
		public void ConnectTo(CustomRoom closestRoom, Action<int, int> convertRoomTileToMapTileInteger)
		{
			// Centres hold whole numbers, so the casts are exact. Example: centres (30, 30) and
			// (10, 45) give xStart 10, xEnd 30 and zAtXStart 45, so the first leg fills (10..30,
			// 45) and the second fills (30, 30..45).
			int xStart = (int)(CenterPos.x < closestRoom.CenterPos.x ? CenterPos.x : closestRoom.CenterPos.x);
			int zStart = (int)(CenterPos.z < closestRoom.CenterPos.z ? CenterPos.z : closestRoom.CenterPos.z);
			int xEnd = (int)(CenterPos.x >= closestRoom.CenterPos.x ? CenterPos.x : closestRoom.CenterPos.x);
			int zEnd = (int)(CenterPos.z >= closestRoom.CenterPos.z ? CenterPos.z : closestRoom.CenterPos.z);
			int zAtXStart = (int)(CenterPos.x < closestRoom.CenterPos.x ? CenterPos.z : closestRoom.CenterPos.z);

			for (int x = xStart; x <= xEnd; ++x)
			{
				convertRoomTileToMapTileInteger(x, zAtXStart);
			}

			for (int z = zStart; z <= zEnd; ++z)
			{
				convertRoomTileToMapTileInteger(xEnd, z);
			}
		}

		public void PrintRoomInfo()
		{
			Debug.LogErrorFormat("Room: {0}, StartPos: {1}, EndPos: {2}, CenterPos: {3}", RoomNumber, StartPos, EndPos, CenterPos);
		}
	}
	/// <summary>
	/// Filled by GenerateRooms and read by ConnectRooms and OnDrawGizmos; while it is null,
	/// ConnectRooms does nothing.
	/// </summary>
	private List<CustomRoom> roomList;

	public GameModeAdventure() : base(GameMode.Adventure) { }

	/// <summary>
	/// Replaces any previous level root and its children. It must run before a new game starts,
	/// because CreateRandomMap reads the mesh filters created here.
	/// </summary>
	public override void Initialize()
	{
		if (levelGO != null)
		{
			GameObject.DestroyImmediate(levelGO);
		}

		levelGO = new GameObject(string.Format("Level-{0}", GameMode));
		levelGO.transform.position = Vector3.zero;
		levelGO.transform.rotation = Quaternion.identity;

		levelTilePrefab = Context.Me.AssetManager.GetPrefab(Constants.RESOURCES_LEVELS, "LevelTile");

		CreateLandAndWallGOs();

		DebugEngine.Instance.followPlayerTopDownView = true;
	}

	private void CreateLandAndWallGOs()
	{
		if (land != null)
		{
			GameObject.DestroyImmediate(land);
		}

		if (walls != null)
		{
			GameObject.DestroyImmediate(walls);
		}

		if (undergroundBorder != null)
		{
			GameObject.DestroyImmediate(undergroundBorder);
		}

		land = new GameObject("Land");
		land.transform.SetParent(levelGO.transform);
		land.transform.position = Vector3.zero;
		land.transform.rotation = Quaternion.identity;
		// BuildNavMesh collects only ground-layer children, so Land's rendered mesh is part of the
		// baked surface.
		land.layer = LayerMask.NameToLayer(Constants.LAYER_GROUND);
		land.tag = Constants.TAG_GROUND;

		// Zero-height box covering the whole map footprint, centred on the origin.
		var collider = land.AddComponent<BoxCollider>();
		collider.size = new Vector3(width * mapSquareSize, 0, height * mapSquareSize);

		var mf = land.AddComponent<MeshFilter>();
		var mr = land.AddComponent<MeshRenderer>();
		mr.sharedMaterial = DebugEngine.Instance.mapGeneratorLand;
		mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

		walls = new GameObject("Walls");
		walls.transform.SetParent(levelGO.transform);
		walls.transform.position = Vector3.zero;
		walls.transform.rotation = Quaternion.identity;
		mf = walls.AddComponent<MeshFilter>();

		undergroundBorder = new GameObject("UndergroundBorder");
		undergroundBorder.transform.SetParent(levelGO.transform);
		undergroundBorder.transform.position = Vector3.zero;
		undergroundBorder.transform.rotation = Quaternion.identity;
		mf = undergroundBorder.AddComponent<MeshFilter>();
		mr = undergroundBorder.AddComponent<MeshRenderer>();
		mr.sharedMaterial = DebugEngine.Instance.mapGeneratorUnderground;
		mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
	}

	private void BuildNavMesh()
	{
		// Reuses a surface that is already on the root, so repeated bakes do not stack components.
		var navMesh = levelGO.GetComponent<NavMeshSurface>();
		if (navMesh == null)
		{
			navMesh = levelGO.AddComponent<NavMeshSurface>();
		}

		navMesh.layerMask = LayerMask.GetMask(Constants.LAYER_GROUND);
		// Bake input is the rendered meshes of the root's children, filtered to the ground layer.
		navMesh.collectObjects = CollectObjects.Children;
		navMesh.useGeometry = NavMeshCollectGeometry.RenderMeshes;

		navMesh.BuildNavMesh();
	}

	public override void HandleGameOver()
	{

	}

	public override bool ShouldSpawnMob()
	{
		return false;
	}

	public override void HandleNewGameStarted()
	{
		CreateRandomMap();
	}

	/// <summary>
	/// The three mesh filters are handed to the mesh generator before the map generator runs, and
	/// the NavMesh is baked only after the map and its contents are generated.
	/// </summary>
	private void CreateRandomMap()
	{
		var generator = Context.Me.LevelManager.MapGenerator;
		var meshGenerator = Context.Me.LevelManager.MeshGenerator;
		meshGenerator.cave = land.GetComponent<MeshFilter>();
		meshGenerator.walls = walls.GetComponent<MeshFilter>();
		meshGenerator.undergroundBorder = undergroundBorder.GetComponent<MeshFilter>();

		// Unity's integer Range excludes the upper bound, so the seed lies between int.MinValue +
		// 1 and int.MaxValue - 2.
		var seed = UnityEngine.Random.Range(int.MinValue + 1, int.MaxValue - 1);

		List<Room> rooms = generator.GenerateMap(meshGenerator, width, height, seed, randomFillPercent, mapSquareSize);

		generator.GenerateContents(rooms);

		if (UnityEngine.Application.isEditor)
		{
		}

		BuildNavMesh();
	}

	/// <summary>
	/// For each main room, places a unit cube on every tile, a size-7 cube at the centre, and cubes
	/// of size 3, 5 and 3 at the right-most, top-most and bottom-most tiles.
	/// </summary>
	private void DebugViewRooms(List<Room> rooms)
	{
		for (int i = 0; i < rooms.Count; ++i)
		{
			var room = rooms[i];

			if (room.isMainRoom)
			{
				int minX = int.MaxValue, maxX = int.MinValue;

				Coord coord = new Coord();

				for (int j = 0; j < room.tiles.Count; ++j)
				{
					coord = room.tiles[j];

					DebugCreateCubeAtTilePos(coord.tileX, room.tiles[j].tileY, 1f);
				}

				DebugCreateCubeAtTilePos(room.CenterX, room.CenterY, 7f);

				DebugCreateCubeAtTilePos(room.RightMostTile.tileX, room.RightMostTile.tileY, 3f);
				DebugCreateCubeAtTilePos(room.TopMostTile.tileX, room.TopMostTile.tileY, 5f);
				DebugCreateCubeAtTilePos(room.BottomMostTile.tileX, room.BottomMostTile.tileY, 3f);
			}
		}
	}

	private void DebugCreateCubeAtTilePos(int tileX, int tileY, float scale)
	{
		// The cubes are not parented to the level root, so Destroy does not remove them.
		var mapTilePos = MapGenerator.GetTilePos(tileX, tileY, 1f, width, height, mapSquareSize);
		var cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
		cube.transform.position = mapTilePos;
		cube.transform.localScale = new Vector3(scale, scale, scale);
	}

	/// <summary>
	/// Of this flag block, only ShouldShowScore returns true; night enemies, building sites,
	/// population limits, days, winning, classic rules, villager training, revival and the default
	/// level are all off.
	/// </summary>
	public override bool ShouldSpawnEnemiesAtNight()
	{
		return false;
	}

	public override bool ShouldShowBuildingSites()
	{
		return false;
	}

	public override bool HasLimitedPopulationSpace()
	{
		return false;
	}

	public override bool ShouldShowScore()
	{
		return true;
	}

	public override bool ShouldShowDays()
	{
		return false;
	}

	public override bool IsWinnableGameMode()
	{
		return false;
	}

	public override bool IsGameModeClassicGameplay()
	{
		return false;
	}

	public override bool CanTrainVillagers()
	{
		return false;
	}

	public override bool CanReviveFailedGame()
	{
		return false;
	}

	public override bool ShouldShowDefaultLevel()
	{
		return false;
	}

	/// <summary>
	/// Every resource type starts at 20.
	/// </summary>
	public override int GetResourceInitial(ResourceType resourceType)
	{
		return 20;
	}

	/// <summary>
	/// Order matters: smoothing sees the raw fill plus the forced centre block, and the toggle
	/// inverts meanings so that room and corridor cells written later as 1 are open. Tiles are made
	/// only after ConnectRooms has written those cells.
	/// </summary>
	private void GenerateMap()
	{
		map = new int[height, width];

		RandomFillMap();

		// clear some space in the middle of the map
		MakeMapArea((width / 2) - 2, 4, (height / 2) - 2, 4);

		SmoothMap();

		// flip land/wall tiles
		ToggleLandTiles();

		GenerateRooms();

		CreateSurface();

		BuildNavMesh();
	}

	/// <summary>
	/// Places the fixed 10×10 room 0 at the centre, cells 25 to 34 on a 60-cell map, then adds
	/// non-overlapping random rooms until seven exist or the attempts run out.
	/// </summary>
	private void GenerateRooms()
	{
		int s = UnityEngine.Random.Range(0, 1000000);
		System.Random psuedorand = new System.Random(s);

		int maxRooms = 7;
		// Room numbers increase by one per accepted room, so they are unique; ConnectRooms relies
		// on this to exclude a room from its own nearest-neighbour search.
		int roomNumber = 0;

		roomList = new List<CustomRoom>();
		CustomRoom room = new CustomRoom(roomNumber, width / 2 - 5, height / 2 - 5, 10, 10);
		roomList.Add(room);

		int minRoomWidth = 7;
		int maxRoomWidth = 15;

		int minRoomHeight = 7;
		int maxRoomHeight = 15;

		int minX = 0;
		int maxX = width - maxRoomWidth - 1;

		int minY = 0;
		int maxY = height - maxRoomHeight - 1;

		// Try some random rooms several times
		int tries = 20;
		// The post-decrement test passes for tries 20 down to 0, which gives 21 attempts; a
		// rejected attempt still uses one.
		while (tries-- >= 0 && roomList.Count < maxRooms)
		{
			// Next excludes its upper bound. With width 60, maxX is 44, so startX runs from 0 to
			// 43 and widths run from 7 to 14, which keeps every room cell at x 56 or below.
			int startX = psuedorand.Next(minX, maxX);
			int startY = psuedorand.Next(minY, maxY);

			int roomWidth = psuedorand.Next(minRoomWidth, maxRoomWidth);
			int roomHeight = psuedorand.Next(minRoomHeight, maxRoomHeight);

			// make sure the room doesn't overlap other rooms
			bool overlaps = false;
			for (int i = 0; i < roomList.Count; ++i)
			{
				var otherRoom = roomList[i];
				if (otherRoom.DoesOverlap(startX, startY, roomWidth, roomHeight))
				{
					overlaps = true;
					break;
				}
			}

			if (overlaps)
			{

				continue;
			}

			// valid position
			room = new CustomRoom(++roomNumber, startX, startY, roomWidth, roomHeight);
			roomList.Add(room);
		}
	}

	/// <summary>
	/// Both loops are inclusive, so a span of 4 covers five cells; the centre call in GenerateMap
	/// fills x 28 to 32 on a 60-wide map. Cells outside the map are skipped.
	/// </summary>
	private void MakeMapArea(int startX, int widthX, int startY, int heightY)
	{
		for (int x = startX; x <= startX + widthX; ++x)
		{
			for (int y = startY; y <= startY + heightY; ++y)
			{
				if (x >= 0 && x < width && y >= 0 && y < height)
					map[y, x] = 1;
			}
		}
	}

	/// <summary>
	/// Border cells are always 1. An inner cell is 1 when Next(0, 100) is below randomFillPercent;
	/// with 52, the values 0 to 51 give 1, so about 52% start as 1.
	/// </summary>
	private void RandomFillMap()
	{
		// A fresh seed is drawn on each call, so successive fills differ.
		string seed = UnityEngine.Random.Range(0f, 1000000f).ToString();
		System.Random psuedorand = new System.Random(seed.GetHashCode());

		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < height; y++)
			{
				if (x == 0 || x == width - 1 || y == 0 || y == height - 1)
				{
					map[y, x] = 1;
				}
				else
				{
					map[y, x] = (psuedorand.Next(0, 100) >= randomFillPercent) ? 0 : 1;
				}
			}
		}
	}

	private void TestRandomWalkMap()
	{
		// With biases (0.5, 0, 0.5), left can never pass, and down needs rand ≤ 0.2, which the
		// right branch already takes, so the first walk moves right or up. With (0, 0.5, 0), it
		// goes left for rand ≤ 0.25, down up to 0.7, and otherwise up.
		int midX = width / 2;
		int midY = height / 2;
		int numWalk = 200;

		// move up
		RandomWalkRecursive(numWalk, midX, midY, 0.5f, 0f, 0.5f);

		// move down
		RandomWalkRecursive(numWalk, midX, midY, 0f, 0.5f, 0f);
	}

	/// <summary>
	/// Ignores out-of-range coordinates, so walks can stamp cells next to the edge.
	/// </summary>
	private void SetMap(int x, int y, int value)
	{
		if (x >= 0 && x < width && y >= 0 && y < height)
			map[y, x] = value;
	}

	/// <summary>
	/// Each step recurses once, so call depth equals the walk length. At numWalk 0 a 4×4 block is
	/// stamped; if an edge blocks the chosen direction, the next branch is tried, and if none
	/// applies the walk ends without that block.
	/// </summary>
	private void RandomWalkRecursive(int numWalk, int x, int y, float x1, float x2, float y1)
	{
		if (numWalk <= 0)
		{
			MakeMapArea(x, 3, y, 3);
			return;
		}

		// make map bigger at this position
		SetMap(x, y, 1);
		SetMap(x, y - 1, 1);
		SetMap(x - 1, y - 1, 1);

		if (x >= 0 && x < width && y >= 0 && y < height)
			map[y, x] = 1;

		float rand = UnityEngine.Random.value;
		if (rand + x1 <= 0.25f && x > 0)
		{
			// Go left
			RandomWalkRecursive(--numWalk, x - 1, y, x1, x2, y1);
		}
		else if (rand + x2 <= 0.5f && x < width - 1)
		{
			// Go right
			RandomWalkRecursive(--numWalk, x + 1, y, x1, x2, y1);
		}
		else if (rand + y1 <= 0.7f && y > 0)
		{
			// Go down
			RandomWalkRecursive(--numWalk, x, y - 1, x1, x2, y1);
		}
		else if (y < height - 1)
		{
			// Go up
			RandomWalkRecursive(--numWalk, x, y + 1, x1, x2, y1);
		}
	}

	/// <summary>
	/// Destroying levelGO also removes its children. Unity's == treats destroyed objects as null,
	/// so the later checks skip them.
	/// </summary>
	public override void Destroy()
	{
		base.Destroy();

		// Destroy the generated level
		if (levelGO != null)
		{
			GameObject.DestroyImmediate(levelGO);
		}

		if (land != null)
		{
			GameObject.DestroyImmediate(land);
		}

		if (walls != null)
		{
			GameObject.DestroyImmediate(walls);
		}

		if (undergroundBorder != null)
		{
			GameObject.DestroyImmediate(undergroundBorder);
		}

		DestroyMap(false);

		DebugEngine.Instance.followPlayerTopDownView = false;
	}

	/// <summary>
	/// CreateSurface passes true so the old tiles are gone before new ones are made in the same
	/// frame; Destroy passes false, which defers removal.
	/// </summary>
	private void DestroyMap(bool immediate)
	{
		if (levelTiles != null)
		{
			for (int x = 0; x < width; ++x)
			{
				for (int y = 0; y < height; ++y)
				{
					if (levelTiles[x, y] != null)
					{
						if (immediate)
						{
							GameObject.DestroyImmediate(levelTiles[x, y]);
						}
						else
						{
							GameObject.Destroy(levelTiles[x, y]);
						}
					}
				}
			}
		}

		levelTiles = null;
	}

	/// <summary>
	/// ConnectRooms must run before the tile loop, because it writes the room and corridor cells
	/// that the loop turns into tiles.
	/// </summary>
	private void CreateSurface()
	{
		DestroyMap(true);

		levelTiles = new GameObject[width, height];

		// make sure rooms are connected
		ConnectRooms();

		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < height; y++)
			{
				if (map[y, x] == 1)
				{
					CreateLevelTile(x, y);
				}
			}
		}
	}

	/// <summary>
	/// Every room is stamped before any corridor is drawn. Each room then links to its nearest
	/// other room by squared centre distance; ties keep the earlier room, links can be mutual, and
	/// a lone room gets none.
	/// </summary>
	private void ConnectRooms()
	{
		if (roomList == null)
		{
			return;
		}

		// For each room, randomly create paths inside
		for (int i = 0; i < roomList.Count; ++i)
		{
			var sourceRoom = roomList[i];
			sourceRoom.CreateTiles(ConvertRoomTileToMapTileInteger);
		}

		for (int i = 0; i < roomList.Count; ++i)
		{
			var sourceRoom = roomList[i];

			// find closest room, create tiles to it and stop
			// each room is connect to at most 1 room but a room can be connected to multiple rooms
			CustomRoom closestRoom = null;
			float closestDistance = float.MaxValue;

			for (int j = 0; j < roomList.Count; ++j)
			{
				var roomToCheck = roomList[j];
				float dist = (sourceRoom.CenterPos - roomToCheck.CenterPos).sqrMagnitude;
				if (dist < closestDistance && sourceRoom.RoomNumber != roomToCheck.RoomNumber)
				{
					closestDistance = dist;
					closestRoom = roomToCheck;
				}
			}

			if (closestRoom != null)
			{
				sourceRoom.ConnectTo(closestRoom, ConvertRoomTileToMapTileInteger);
			}
		}
	}

	/// <summary>
	/// Room centres go from cells to world units with a factor of 5: centre x 30 on a 60-wide map
	/// gives (−30 + 30 + 0.5) × 5 = 2.5.
	/// </summary>
	private void OnDrawGizmos()
	{
		// Draw tile coords
		if (roomList != null)
		{
			for (int i = 0; i < roomList.Count; ++i)
			{
				var room = roomList[i];
				Vector3 pos = new Vector3(-width / 2 + room.CenterPos.x + 0.5f, 0, -height / 2 + room.CenterPos.z + 0.5f);
				pos *= 5;

				Gizmos.color = Color.green;
				Gizmos.DrawCube(pos, Vector3.one);
			}
		}
	}

	private void ConvertRoomTileToMapTileInteger(int x, int y)
	{
		map[y, x] = 1;
	}

	/// <summary>
	/// Tiles are 6 units apart and centred on the origin: on a 60-wide map, x 0 lands at (−30 +
	/// 0.5) × 6 = −177 and x 59 at 177. The prefab is scaled by 0.6 on X and Z.
	/// </summary>
	private void CreateLevelTile(int x, int y)
	{
		float tileWidth = 10f;
		float tileHeight = 6f;

		float scale = tileHeight / tileWidth;

		GameObject go = GameObject.Instantiate<GameObject>(levelTilePrefab);
		go.transform.SetParent(levelGO.transform);
		go.transform.localScale = new Vector3(scale, 1, scale);

		Vector3 pos = new Vector3(-width / 2 + x + 0.5f, 0, -height / 2 + y + 0.5f);
		pos *= tileHeight;

		go.transform.position = pos;

		levelTiles[x, y] = go;
	}

	/// <summary>
	/// A single in-place pass, so cells already updated change their neighbours' counts later in
	/// the same pass. More than four walls gives 1, fewer gives 0, and exactly four leaves the cell
	/// as it is.
	/// </summary>
	private void SmoothMap()
	{
		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < height; y++)
			{
				int surroundingWalls = GetSurroundingWallCount(x, y);

				if (surroundingWalls > 4)
				{
					map[y, x] = 1;
				}
				else if (surroundingWalls < 4)
				{
					map[y, x] = 0;
				}
			}
		}
	}

	/// <summary>
	/// Any value other than 1 becomes 1.
	/// </summary>
	private void ToggleLandTiles()
	{
		for (int x = 0; x < width; ++x)
		{
			for (int y = 0; y < height; ++y)
			{
				map[y, x] = map[y, x] == 1 ? 0 : 1;
			}
		}
	}

	/// <summary>
	/// Returns 0 to 8. Neighbours outside the map count as walls, so corner (0, 0) starts at 5.
	/// </summary>
	private int GetSurroundingWallCount(int gridX, int gridY)
	{
		int count = 0;

		for (int x = gridX - 1; x <= gridX + 1; x++)
		{
			for (int y = gridY - 1; y <= gridY + 1; y++)
			{
				if (x >= 0 && x < width && y >= 0 && y < height)
				{
					if (x != gridX || y != gridY)
					{
						count += map[y, x];
					}
				}
				else
				{
					count++;
				}
			}
		}

		return count;
	}
}
