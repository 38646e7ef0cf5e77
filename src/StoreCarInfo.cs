/*
 * Store car component holding part images, health, price, damage state, a no-bumper flag, and the
 * normal, crashed and broken body sprites plus bumper and spoiler sprite lists. Its Start and
 * Update are empty.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class StoreCarInfo : MonoBehaviour {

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
