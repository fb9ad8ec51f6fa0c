using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays out the map's tiles and finds the monsters' way: a path runs over tower-free tiles, through
/// the four neighbours, from the first row to the last.
/// </summary>
public class MapGenerator : MonoBehaviour
{
    public GameObject tilePrefab;
    public int columns = 7;
    // The level-up panel that a click on a tower opens.
    public TowerButtonUpgrade towerButtonUpgrade;

    private const int rows = 20;
    private TileClick[,] tiles;
    private TileClick selectedTile;

    void Start()
    {
        // Tile (x, y) stands at the map's position plus (x, 0, y).
        tiles = new TileClick[columns, rows];
        for (int x = 0; x < columns; x++)
        {
            for (int y = 0; y < rows; y++)
            {
                GameObject tile = Instantiate(tilePrefab, transform);
                tile.transform.localPosition = new Vector3(x, 0, y);
                tile.name = "Tile_" + x + "_" + y;
                tiles[x, y] = tile.GetComponent<TileClick>();
                tiles[x, y].SetPosition(x, y, this);
            }
        }
    }

    public GameObject getSelectedTile()
    {
        return selectedTile != null ? selectedTile.gameObject : null;
    }

    public void SetSelectedTile(TileClick tile)
    {
        selectedTile = tile;
    }

    /// <summary>
    /// True when a tower on (x, y), with the towers already placed, leaves no way from the first row
    /// to the last.
    /// </summary>
    public bool PathIsBlocked(int x, int y)
    {
        int[,] distances = DistancesToLastRow(x, y);
        for (int i = 0; i < columns; i++)
        {
            if (distances[i, 0] >= 0)
                return false;
        }
        return true;
    }

    public void SpawnEnemy(ScriptableSummon summon)
    {
        // Towers are never placed on the first row, so its middle tile is always free.
        GameObject monster = Instantiate(summon.summonPrefab, tiles[columns / 2, 0].transform.position, Quaternion.identity);
        monster.GetComponent<Monster>().SetDefinition(summon);
        monster.GetComponent<Monster>().SetMap(this);
    }

    /// <summary>
    /// The next tile of a shortest way to the last row for a monster standing at position: null on
    /// the last row, and its own tile when no way is left.
    /// </summary>
    public GameObject GetNextTile(Vector3 position)
    {
        Vector3 local = position - transform.position;
        int x = (int)System.Math.Round(local.x);
        int y = (int)System.Math.Round(local.z);
        if (y >= rows - 1)
            return null;

        int[,] distances = DistancesToLastRow(-1, -1);
        TileClick next = tiles[x, y];
        int best = int.MaxValue;
        foreach (int[] step in Neighbours(x, y))
        {
            int distance = distances[step[0], step[1]];
            if (distance >= 0 && distance < best)
            {
                best = distance;
                next = tiles[step[0], step[1]];
            }
        }
        return next.gameObject;
    }

    /// <summary>
    /// Breadth-first search from the last row over tower-free tiles, (blockedX, blockedY) counted as
    /// a tower: the number of steps from each tile to the last row, -1 where there is no way.
    /// </summary>
    private int[,] DistancesToLastRow(int blockedX, int blockedY)
    {
        int[,] distances = new int[columns, rows];
        Queue<int[]> queue = new Queue<int[]>();
        void Reach(int x, int y, int distance)
        {
            if (distances[x, y] == -1 && tiles[x, y].getTower() == null && !(x == blockedX && y == blockedY))
            {
                distances[x, y] = distance;
                queue.Enqueue(new[] { x, y });
            }
        }

        for (int x = 0; x < columns; x++)
            for (int y = 0; y < rows; y++)
                distances[x, y] = -1;
        for (int x = 0; x < columns; x++)
            Reach(x, rows - 1, 0);
        while (queue.Count > 0)
        {
            int[] tile = queue.Dequeue();
            foreach (int[] step in Neighbours(tile[0], tile[1]))
                Reach(step[0], step[1], distances[tile[0], tile[1]] + 1);
        }
        return distances;
    }

    private IEnumerable<int[]> Neighbours(int x, int y)
    {
        if (y + 1 < rows) yield return new[] { x, y + 1 };
        if (x > 0) yield return new[] { x - 1, y };
        if (x + 1 < columns) yield return new[] { x + 1, y };
        if (y > 0) yield return new[] { x, y - 1 };
    }
}
