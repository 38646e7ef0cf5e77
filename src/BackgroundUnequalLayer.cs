using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A strip of background tiles of unequal widths, laid end to end from startX in their order while
/// the strip ends inside the camera's view. A tile that falls behind the camera waits to be laid
/// again after the others, so the order repeats. A tile's x is its left edge; the tiles must span
/// the camera's width and one tile more.
/// </summary>
public class BackgroundUnequalLayer : MonoBehaviour
{
	public Transform[] tiles;
	public float[] tileWidths;
	public float startX;

	List<int> laidTiles = new List<int>();
	List<int> waitingTiles = new List<int>();
	float endX;

	/// <summary>
	/// Starts the strip again from startX; it is laid on the next frames.
	/// </summary>
	public void Start()
	{
		laidTiles.Clear();
		waitingTiles.Clear();
		for (int i = 0; i < tiles.Length; i++)
		{
			waitingTiles.Add(i);
		}
		endX = startX;
	}

	void Update()
	{
		Rect bounds = GameManager.instance.cameraManager.cameraInfo.CameraBounds;

		if (laidTiles.Count > 0 && tiles[laidTiles[0]].position.x + tileWidths[laidTiles[0]] < bounds.xMin)
		{
			waitingTiles.Add(laidTiles[0]);
			laidTiles.RemoveAt(0);
		}

		while (endX < bounds.xMax && waitingTiles.Count > 0)
		{
			int pick = PickTile(waitingTiles.Count);
			int tile = waitingTiles[pick];
			waitingTiles.RemoveAt(pick);

			Vector3 position = tiles[tile].position;
			position.x = endX;
			tiles[tile].position = position;
			endX += tileWidths[tile];
			laidTiles.Add(tile);
		}
	}

	/// <summary>
	/// Which of the waiting tiles is laid next: the first, so the order repeats.
	/// </summary>
	protected virtual int PickTile(int waitingCount)
	{
		return 0;
	}
}
