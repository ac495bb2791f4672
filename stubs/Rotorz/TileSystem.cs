// Small working replacement for Rotorz Tile System: a grid of rows (along z) and columns (along x)
// laid out from the system's position, holding the object placed on each tile. No tile art.
using UnityEngine;

namespace Rotorz.Tile
{
	public struct TileIndex
	{
		public int row, column;
		public TileIndex(int row, int column) { this.row = row; this.column = column; }
	}

	public class TileData
	{
		public GameObject gameObject;
	}

	public class TileSystem : MonoBehaviour
	{
		public int rows = 10, columns = 10;
		public float cellSize = 1;
		TileData[,] arrTiles;

		TileData[,] Tiles { get { return arrTiles ?? (arrTiles = new TileData[rows, columns]); } }

		public TileIndex ClosestTileIndexFromWorld(Vector3 worldPoint)
		{
			Vector3 v3 = worldPoint - transform.position;
			int intRow = Mathf.FloorToInt(v3.z / cellSize), intColumn = Mathf.FloorToInt(v3.x / cellSize);
			return new TileIndex((int)Mathf.Clamp(intRow, 0, rows - 1), (int)Mathf.Clamp(intColumn, 0, columns - 1));
		}

		/// <summary>Where the ray meets the system's plane.</summary>
		public TileIndex ClosestTileIndexFromRay(Ray ray)
		{
			float fltDistance = ray.direction.y == 0 ? 0 : (transform.position.y - ray.origin.y) / ray.direction.y;
			return ClosestTileIndexFromWorld(ray.origin + ray.direction * fltDistance);
		}

		public Vector3 WorldPositionFromTileIndex(int row, int column, bool cellCenter)
		{
			float fltOffset = cellCenter ? cellSize / 2 : 0;
			return transform.position + new Vector3(column * cellSize + fltOffset, 0, row * cellSize + fltOffset);
		}

		public Vector3 WorldPositionFromTileIndex(TileIndex index, bool cellCenter) { return WorldPositionFromTileIndex(index.row, index.column, cellCenter); }

		public TileData GetTile(int row, int column)
		{
			TileData td = Tiles[row, column];
			if (td != null && td.gameObject == null) Tiles[row, column] = td = null;
			return td;
		}

		public void SetTile(TileIndex index, GameObject gameObject) { Tiles[index.row, index.column] = new TileData { gameObject = gameObject }; }

		/// <summary>Empties the tile and destroys the object on it.</summary>
		public void EraseTile(int row, int column)
		{
			TileData td = Tiles[row, column];
			Tiles[row, column] = null;
			if (td != null && td.gameObject != null) Destroy(td.gameObject);
		}

		/// <summary>Tiles here have no art that depends on their neighbours.</summary>
		public void RefreshSurroundingTiles(int row, int column) { }
	}
}
