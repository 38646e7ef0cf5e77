/*
 * Counts the player's remaining lives, shows one icon per life plus an extra icon above five, and
 * calls GameManager.GameOver when lives run out. Start and Reset refill the count to maxLives.
 */
using UnityEngine;

public class LifeManager : MonoBehaviour 
{
	//required fields
	public int maxLives;
	public int currentLives;         //For Debugging

    public GameObject[] lifeObjects;
    public GameObject lifeObjectPlus;

	// Use this for initialization
	void Start ()
    {
        Reset();  
	}

    /// <summary>
    /// Player Looses the life
    /// </summary>
    public void DecreaseLife(int num = 1)
    {
        // A hit that would leave zero or fewer lives clamps the count to zero and ends the game;
        // for example, 2 lives minus 2 gives 0.
        if ((currentLives - num) > 0)
        {
            currentLives -= num;
            RefreshLifeObjects();
        }
        else
        {
            currentLives = 0;
            RefreshLifeObjects();

            GameManager.instance.GameOver(GameOverReason.RunOutOfLives);
        }
    }

    private void RefreshLifeObjects()
    {
        lifeObjectPlus.SetActive(currentLives > 5);

       // lifeObjects needs at least maxLives entries, and icon i shows only while i is below
       // currentLives.
       for(int i = 0; i < maxLives; i++)
        {
            lifeObjects[i].SetActive(i < currentLives);
        }
    }

    public void Reset()
    {
        currentLives = maxLives;
        RefreshLifeObjects();
    }
}
