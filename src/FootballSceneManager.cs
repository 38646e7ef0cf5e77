/*
 * Holds the football-mode assets for the minibus, which are the two team sprites, the tyre sprite,
 * the horn clips and the drop-off reward. It works out the player's team from the saved "team"
 * preference: "es" picks Esteghlal, and any other value or a missing key picks Persepolis.
 */
using UnityEngine;

public class FootballSceneManager : MonoBehaviour
{
	private static FootballSceneManager _instance;
	public static FootballSceneManager instance
	{
		get
		{
			if (!_instance)
				_instance = FindObjectOfType(typeof(FootballSceneManager)) as FootballSceneManager;

			return _instance;
		}
	}

	public FootballTeam footballTeam;

    public Sprite minibusBlueSprite;
    public Sprite minibusRedSprite;

    public Sprite minibusTyre;
    public float minibusDropOffReward;
	public AudioClip[] minibusHorns;

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        SetTeam();
    }

	public int GetRandomHornNumber()
	{
		// Unity's integer Range excludes its upper bound, so the result is a valid index from 0 to
		// minibusHorns.Length - 1.
		return UnityEngine.Random.Range(0, minibusHorns.Length);
	}

    public Sprite GetTeamMinibusSprite()
    {
        // Rereads the preference before choosing, so the sprite follows the saved team even if
        // that changed after Start ran.
        SetTeam();

        if(footballTeam == FootballTeam.Esteghlal)
            return minibusBlueSprite;
        else
            return minibusRedSprite;
    }


    void SetTeam()
    {
        string team = PlayerPrefs.GetString("team");

        if (team == "es")
        {
            footballTeam = FootballTeam.Esteghlal;
        }
        else
        {
            footballTeam = FootballTeam.Persepolis;
        }

    }
}
