/*
 * Spawns pedestrians ahead of the camera at random distance intervals, choosing from the football
 * roster in Football mode and the regular roster otherwise. Characters are drawn without
 * replacement. availableIndexes holds the indexes not yet used this round, GetNextPeople picks one
 * and records its slot in rIndex, and UpdateManager removes that slot when it spawns the person,
 * refilling the pool once it empties. An old man may bring a thief with him. Begger and HajiFirooz
 * are activated on request rather than by the distance timer.
 */
using UnityEngine;
using System.Collections.Generic;

public class PeopleManager : ManagerBase
{
	public People[] people;
    public People[] footballPeople;
    float minMeter;
    float maxMeter;
    public float minClassicMeter;
    public float maxClassicMeter;
    public float minFootballMeter;
    public float maxFootballMeter;
    public People begger;
    public People hajiFirooz;
    public Thief thief;
    public float thiefComeChance;

    [Header("temporary")]
    public Material m1;
    public Material m2;

    People nextPeople;
    int rIndex;
	int nextLane;
    List<int> availableIndexes;
	float nextPeopleMeter;

	float everyCharacterChance;
    
    int lastPeopleIndex;

    public List<People> activePeople;
    
    [ContextMenu("set materials")]
    void setmaterials()
    {
      MeshRenderer[] mrs =  this.GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < mrs.Length; i ++)
        {
            if (mrs[i].sharedMaterial.name.EndsWith("1"))
            {
                mrs[i].sharedMaterial = m1;
            }
            else if (mrs[i].sharedMaterial.name.EndsWith("2"))
            {
                mrs[i].sharedMaterial = m2;
            }
            else
            {
                Debug.Log("unknown name =" + mrs[i].sharedMaterial.name, mrs[i]);
            }
        }
    }

    void Start()
    {
        if (GameManager.instance.gameMode == GameMode.Football)
        {
            everyCharacterChance = 1.0f / footballPeople.Length;
        }
        else
        {
            everyCharacterChance = 1.0f / people.Length;
        }

		for (int i = 0; i < people.Length; i++)
		{
			people[i].Deactivate();
		}

        begger.Deactivate();
        hajiFirooz.Deactivate();

        if (GameManager.instance.gameMode == GameMode.Football)
        {
            for (int i = 0; i < footballPeople.Length; i++)
            {
                footballPeople[i].Deactivate();
            }
        }
        lastPeopleIndex = -1;
        availableIndexes = new List<int>();
        if (GameManager.instance.gameMode == GameMode.Football)
        {
            for (int i = 0; i < footballPeople.Length; i++)
            {
                availableIndexes.Add(i);
            }
        }
        else
        {
            for (int i = 0; i < people.Length; i++)
            {
                availableIndexes.Add(i);
            }
        }

        if (GameManager.instance.gameMode == GameMode.Football)
        {
            minMeter = minFootballMeter;
            maxMeter = maxFootballMeter;
        }
        else
        {
            minMeter = minClassicMeter;
            maxMeter = maxClassicMeter;
        }

        // The first spawn distance is drawn ahead of the current distance, using the range for the
        // current mode.
        nextPeopleMeter = GameManager.instance.distanceCovered + Random.Range(minMeter, maxMeter);
        nextLane = FindNextLane();
		// Sets rIndex, which UpdateManager later removes from availableIndexes. Nothing else
		// redraws between the two except ResetNextMeter, which redraws the person as well.
		nextPeople = GetNextPeople();
        thief.Deactivate();

        if (MainStatic.instance.isTutorial)
        {
            enabled = false;
        }
    }

	protected override void UpdateManager()
	{
        if (GameManager.instance.distanceCovered >= nextPeopleMeter)
		{
            // Waits until the camera's right edge plus the person's leftX reaches the last
            // occupied x of the chosen lane.
            if (GameManager.instance.cameraManager.cameraInfo.CameraBounds.xMax + nextPeople.leftX <
                GameManager.instance.laneLastX[nextLane])
            {
                return;
            }
			if (nextPeople != null && !nextPeople.IsActive)
			{
                // Removes the slot chosen by the last GetNextPeople call: with pool [0,2,5] and
                // rIndex 1, character 2 is used and [0,5] remains.
                availableIndexes.RemoveAt(rIndex);
                // When this removal empties the round, the pool refills for the next round and
                // this last pedestrian still spawns.
                if (availableIndexes.Count == 0)
                {
                    if (GameManager.instance.gameMode == GameMode.Football)
                    {
                        for (int i = 0; i < footballPeople.Length; i++)
                        {
                            availableIndexes.Add(i);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < people.Length; i++)
                        {
                            availableIndexes.Add(i);
                        }
                    }
                }
                // If the player is not alive, the draw is still consumed and the next one
                // scheduled, with nobody spawned.
                if (GameManager.instance.isAlive)
                {
                    {
                        nextPeople.Activate(GameManager.instance.cameraManager.cameraInfo.CameraBounds.xMax + 1.0f, nextLane);
                        if (nextPeople.type == PeopleType.Oldman)
                        {
                            // With thiefComeChance at 0.25, about one old man in four brings a
                            // thief, and only while no thief is out.
                            if (!thief.IsActive && UnityEngine.Random.value <= thiefComeChance)
                            {
                                thief.Activate(nextPeople);
                            }
                        }
                    }
                }
                nextPeopleMeter = GameManager.instance.distanceCovered +  Random.Range(minMeter, maxMeter);
                nextLane = FindNextLane();
                nextPeople = GetNextPeople();
            }
		}
	}

    public void ActivateBegger()
    {
        // Appears one unit past the camera's right edge in a random lane from 0 to 3, since the
        // int Random.Range excludes 4.
        begger.Activate(GameManager.instance.cameraManager.cameraInfo.CameraBounds.xMax + 1.0f, Random.Range(0, 4));
    }

    public void ActivateHajiFirooz()
    {
        hajiFirooz.Activate(GameManager.instance.cameraManager.cameraInfo.CameraBounds.xMax + 1.0f, Random.Range(0, 4));
    }

    public void AddPeople(People people)
    {
        activePeople.Add(people);
    }

    public void RemovePeople(People people)
    {
        activePeople.Remove(people);
    }

	int FindNextLane()
	{
		return Random.Range(0, 4);
	}

    public void ResetNextMeter()
    {
        nextPeopleMeter = GameManager.instance.distanceCovered + Random.Range(minMeter, maxMeter);
        nextLane = FindNextLane();
        nextPeople = GetNextPeople();
    }
    
    public void DeactivateAllPeople()
    {
        for (int i = 0; i < people.Length; i++)
        {
            people[i].Deactivate();
        }
        if (GameManager.instance.gameMode == GameMode.Football)
        {
            for (int i = 0; i < footballPeople.Length; i++)
            {
                footballPeople[i].Deactivate();
            }
        }

        thief.Deactivate();
    }

    /// <summary>
    /// A single remaining index is taken directly. Otherwise a random slot is drawn and redrawn up
    /// to 15 more times while it repeats the previous character, after which the repeat is
    /// accepted. For example, with pool [0,2,5] after character 2, any draw of slot 1 is redrawn.
    /// </summary>
    People GetNextPeople()
    {
        People nextPeople = null;
        int charIndex;
        rIndex = charIndex = -1;
        if (availableIndexes.Count == 1)
        {
            rIndex = 0;
            charIndex = availableIndexes[rIndex];
        }
        else
        {
            rIndex = Random.Range(0, availableIndexes.Count);
            charIndex = availableIndexes[rIndex];
            int loopCount = 0;
            while (charIndex == lastPeopleIndex)
            {
                if (++loopCount > 15)
                {
                    break;
                }
                rIndex = Random.Range(0, availableIndexes.Count);
                charIndex = availableIndexes[rIndex];
            }
        }
        lastPeopleIndex = charIndex;

        if (GameManager.instance.gameMode == GameMode.Football)
        {
            nextPeople = footballPeople[charIndex];
        }
        else
        {
            nextPeople = people[charIndex];
        }
        return nextPeople;
    }

}
