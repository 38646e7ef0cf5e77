using UnityEngine;

/// <summary>
/// The car of the flat-tyre scene: its body, the spot on the body where the tyre sits, the flat
/// tyre's screws and the spare tyre.
/// </summary>
public class FlatTyreCar : MonoBehaviour
{
	public Transform bodyTransform;
	public Transform tyrePosition;

	public Screw[] screws;
	public SpareTyre spareTyre;
}
