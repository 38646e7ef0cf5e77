/*
 * Same fields as StoreCarInfo with an added Animator: part images, health, price, damage state,
 * no-bumper flag, and body, bumper and spoiler sprites. Start and Update do nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreCarInfo2 : MonoBehaviour {
    public Animator animator;

    public Image body;
	public Image bumper;
	public Image spoiler;
	public Image tyres;

	public float maxHealth;
	public float currentHealth;

	public float price;

    public DamageState damageState;
    public bool noBumper;

    [Header("Sprites")]
    public Sprite bodyNormal;
    public Sprite bodyCrashed;
    public Sprite bodyBroken;

	public List<Sprite> bumperSprites;
	public List<Sprite> bumperCrashedSprites;

    public List<Sprite> spoilerSprites;
	public List<Sprite> spoilerCrashedSprites;

    string healthKey = "health";

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	}
}
