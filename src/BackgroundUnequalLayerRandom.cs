using UnityEngine;

/// <summary>
/// A strip of background tiles of unequal widths, picked at random from the spare tiles instead of
/// in their order.
/// </summary>
public class BackgroundUnequalLayerRandom : BackgroundUnequalLayer
{
	/// <summary>
	/// Starts the strip again from startX; it is laid on the next frames.
	/// </summary>
	public void Reset()
	{
		Start();
	}

	protected override int PickTile(int waitingCount)
	{
		return Random.Range(0, waitingCount);
	}
}
