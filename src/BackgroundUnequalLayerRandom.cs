using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A strip of background tiles of unequal widths, picked at random from startX on. Tiles are laid
/// while the strip ends inside the camera's view; a tile that falls behind the camera goes back
/// to the spare tiles. A tile's x is its left edge; there must be enough tiles to span the
/// camera's width and one tile more.
/// </summary>
public class BackgroundUnequalLayerRandom : MonoBehaviour
{
	public Transform[] tiles;
	public float[] tileWidths;
	public float startX;

	List<int> laidTiles = new List<int>();
	List<int> spareTiles = new List<int>();
	float endX;

	void Start()
	{
		Reset();
	}

	void Update()
	{
		Rect bounds = GameManager.instance.cameraManager.cameraInfo.CameraBounds;

		if (laidTiles.Count > 0 && tiles[laidTiles[0]].position.x + tileWidths[laidTiles[0]] < bounds.xMin)
		{
			spareTiles.Add(laidTiles[0]);
			laidTiles.RemoveAt(0);
		}

		while (endX < bounds.xMax && spareTiles.Count > 0)
		{
			int pick = Random.Range(0, spareTiles.Count);
			int tile = spareTiles[pick];
			spareTiles.RemoveAt(pick);

			Vector3 position = tiles[tile].position;
			position.x = endX;
			tiles[tile].position = position;
			endX += tileWidths[tile];
			laidTiles.Add(tile);
		}
	}

	/// <summary>
	/// Starts the strip again from startX; it is laid on the next frames.
	/// </summary>
	public void Reset()
	{
		laidTiles.Clear();
		spareTiles.Clear();
		for (int i = 0; i < tiles.Length; i++)
		{
			spareTiles.Add(i);
		}
		endX = startX;
	}
}
