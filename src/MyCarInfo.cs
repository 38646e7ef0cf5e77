using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Adds part numbers and an Animator to the shared car card fields.
/// </summary>
public class MyCarInfo : CarInfoMaster {
    public Animator animator;

	public int bumperNumber;
	public int spoilerNumber;
	public int tyreNumber;

	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}
}
