/*
 * Tracks three active quests drawn from an inspector list of template quests. Load builds
 * realQuests by copying the templates repeatQuestsTimes over, scaling each copy's target
 * (param[0]) and xp for later rounds, then restores the three slot indexes and their progress from
 * PlayerPrefs. Gameplay code calls the public event methods, which go through
 * _AddProgressForTypes, _AddProgressForTypesConsideringParameter and _ClearProgressForTypes to
 * change progress on unfinished active quests of matching type. MakeNewQuests swaps finished slots
 * for the next suitable quest after maxQuestIndex, and Save writes slots and progress back;
 * GameFinished resets one-round quests before saving.
 */
using UnityEngine;

/// <summary>
/// One test applied to an active quest: quest.param[paramIndex] is the left operand and paramValue,
/// taken from the game event, the right one.
/// </summary>
public struct ParameterCondition
{
	public int paramIndex;
	public MatchingOperators matchCondition;
	public int paramValue;

	public ParameterCondition(int paramIndex, MatchingOperators matchCondition, int paramValue)
	{
		this.paramIndex = paramIndex;
		this.matchCondition = matchCondition;
		this.paramValue = paramValue;
	}
}

public class QuestManager : MonoBehaviour
{
	#region Singleton

	private static QuestManager _instance;

	public static QuestManager Instance { get { return _instance; } }

	#endregion
	
	/// <summary>
	/// Template quests; Load copies them into realQuests, so edits here at runtime do not reach the
	/// active quests.
	/// </summary>
	public Quest[] quests;
	/// <summary>
	/// Three slots, each an index into realQuests; slot i is stored in PlayerPrefs under "q"+i and
	/// its progress under "qv"+i.
	/// </summary>
	public int[] currentQuestIndexes;
	public QuestTextTranslator translator;
	/// <summary>
	/// Length is quests.Length * repeatQuestsTimes; copy j of template i sits at i + j *
	/// quests.Length.
	/// </summary>
	Quest[] realQuests;
	/// <summary>
	/// Only in the editor: Load puts slot 0 on quest 79 and loads no saved slots or progress.
	/// </summary>
	public bool testMode;
	/// <summary>
	/// Number of passes over the template list; Load uses the value read at Awake.
	/// </summary>
	public int repeatQuestsTimes = 1;
	/// <summary>
	/// Per-round growth factors: round j (from 1) multiplies by j times the factor, capped by the
	/// matching max field; round 0 is unscaled.
	/// </summary>
	public float paramsMultiply;
	public float singleRoundParamsMultiply;
	public float paramsMaxMultiply;
	public float singleRoundMaxMultiply;
	public float scoreMultiply;
	public float scoreMaxMultiply;

	/// <summary>
	/// While true, no progress is added (clearing still works); SceneManager.CheckTutorial sets it
	/// during the tutorial.
	/// </summary>
	public bool DoNotCount { get; set; }

	/// <summary>
	/// Highest quest index handed out so far; MakeNewQuests starts its search just after it and
	/// wraps to 0 at the end of realQuests.
	/// </summary>
	private int maxQuestIndex;
	public int MaxQuestIndex { get { return maxQuestIndex; } }

	/// <summary>
	/// Load reads QuestSettings.Instance, so QuestSettings must have run its Awake before this one.
	/// </summary>
	void Awake() 
	{
		_instance = this;
		Load();
	}

	/// <summary>
	/// Reward grows linearly with position: with 40 quests, quest 0 gets 10 coins and quest 20 gets
	/// 4*60*0.5+10 = 130.
	/// </summary>
	[ContextMenu("Fix Prices")]
	void fixprices()
	{
		for(int i=0;i<quests.Length;i++)
		{
			float start = (float)i / (float)quests.Length;
			int k= Mathf.RoundToInt(4f*60f * start + 10f);
			quests[i].rewardCoins = k;
		}
		Debug.Log("Done");
	}

	/// <summary>
	/// Raises any zero target (param[0]) to 1 and logs the quest index.
	/// </summary>
	[ContextMenu("get0q")]
	void get0q()
	{
		for(int i=0;i<quests.Length;i++)
		{

			if(quests[i].param[0]==0)
			{
				quests[i].param[0]=1;
				Debug.Log("quest "+i);
			}
		}
	}
	/// <summary>
	/// Deletes the saved slot index and progress for slots 0 to 2.
	/// </summary>
	[ContextMenu("Clear Quest Info")]
	void clearQuestInfo()
	{
		for (int i = 0; i < 3; i++) 
		{
			PlayerPrefs.DeleteKey("q"+i);
			PlayerPrefs.DeleteKey("qv"+i);
		}
	}

	/// <summary>
	/// Progress is read through the indexer, so each slot's current realQuests entry is the one
	/// written.
	/// </summary>
	public void Save()
	{
		for (int i = 0; i < currentQuestIndexes.Length; i++)
		{
			string key = "q" + i;
			PlayerPrefs.SetInt(key, currentQuestIndexes[i]);
			string key2 = "qv" + i;
			PlayerPrefs.SetFloat(key2, this[i].ProgressFloat);
		}
	}

	/// <summary>
	/// Rebuilds realQuests on every call; slot progress is then restored onto the freshly built
	/// quests.
	/// </summary>
	void Load()
	{
		int rqCount = repeatQuestsTimes;
		realQuests = new Quest[quests.Length * rqCount];
		for(int j=0;j<rqCount;j++)
		{
			float scoreMulti,paramsMulti,paramsSingleRoundMulti;

			if(j==0)
			{
				scoreMulti=paramsMulti=paramsSingleRoundMulti=1;
			}
			else
			{
				// Example: scoreMultiply 0.5 and scoreMaxMultiply 1.2 give 0.5 for j=1, 1.0 for
				// j=2 and 1.2 from j=3 on.
				scoreMulti = Mathf.Min(j*scoreMultiply,scoreMaxMultiply);
				paramsMulti = Mathf.Min(j*paramsMultiply,paramsMaxMultiply);
				paramsSingleRoundMulti = Mathf.Min(j*singleRoundParamsMultiply,singleRoundMaxMultiply);
			}

			for(int i=0;i<quests.Length;i++)
			{

				int index = i + j * quests.Length;
				realQuests[index] = new Quest();
				realQuests[index].type = quests[i].type;
			
				// A new array, so scaling param[0] below leaves the template's values unchanged.
				realQuests[index].param = new int[quests[i].param.Length];
				for (int k = 0; k < quests[i].param.Length; k++)
				{
					realQuests[index].param[k] = quests[i].param[k];
				}
				
				realQuests[index].rewardCoins = quests[i].rewardCoins;
				realQuests[index].isNotAvailable = quests[i].isNotAvailable;
				
				// One-round quests (flag indexed by quest type) scale with the single-round
				// factor; the cast truncates, so 500 * 1.5 gives 750 and 7 * 1.5 gives 10.
				if(QuestSettings.Instance.isOneGameRoundQuest[(int)realQuests[index].type])
				{
					realQuests[index].param[0] = (int)(quests[i].param[0]*paramsSingleRoundMulti);
				}
				else
				{
					realQuests[index].param[0] = (int)(quests[i].param[0]*paramsMulti);
				}

				realQuests[index].xp = (int)(quests[i].xp*scoreMulti);
			}
		}
		
		// Each slot starts at 0 here, so in test mode slots 1 and 2 both stay on quest 0.
		currentQuestIndexes = new int[3];
		
		maxQuestIndex = 0;
		
		if (Application.isEditor && testMode)
		{
			currentQuestIndexes[0] = 79;
		}
		else
		{
			for (int i = 0; i < currentQuestIndexes.Length; i++)
			{
				string key = "q" + i;
				// On first launch the default is the slot number, giving quests 0, 1 and 2 with
				// progress 0.
				currentQuestIndexes[i] = PlayerPrefs.GetInt(key, i);
				// An empty slot (-1) has no progress to load; it gets its quest below.
				if (currentQuestIndexes[i] != -1)
				{
					realQuests[currentQuestIndexes[i]].SetProgress(PlayerPrefs.GetFloat("qv" + i));
				}
				if (currentQuestIndexes[i] > maxQuestIndex)
				{
					maxQuestIndex = currentQuestIndexes[i];
				}
			}
			
			// Fills empty slots above the highest stored index: stored 4, -1, 7 give maxQuestIndex
			// 7, so slot 1 becomes 8.
			for (int i = 0; i < currentQuestIndexes.Length; i++)
			{
				if (currentQuestIndexes[i] == -1)
				{
					currentQuestIndexes[i] = ++maxQuestIndex;
				}
			}
		}
	}
	
	/// <summary>
	/// A slot whose quest or quest type is marked unavailable gets its progress set to its target,
	/// then MakeNewQuests is asked to replace finished slots and save.
	/// </summary>
	void Start()
	{
		bool changed = false;
		
		for(int i=0;i<currentQuestIndexes.Length;i++)
		{
			if (realQuests[currentQuestIndexes[i]].isNotAvailable || QuestSettings.Instance.IsNotAvailable[(int)realQuests[currentQuestIndexes[i]].type])
			{
				realQuests[currentQuestIndexes[i]].SetProgress(realQuests[currentQuestIndexes[i]].param[0]);
				changed = true;
			}
		}
		
		if(changed)
		{
			this.MakeNewQuests();
		}
	}

	public void GuessQuestsIfNeeded()
	{
		_GuessQuests(true);
	}

	public void FixQuests()
	{
		_GuessQuests(false);
	}

	/// <summary>
	/// Derives the quest index that matches the player's level: it sums nickname points for levels
	/// 0 through PlayerLevel, then walks realQuests adding xp until the running total reaches that
	/// sum. Example: points 0 and 100 at level 1 give 100; xp 30, 40, 50 reach 120 at index 2, so
	/// slots become 2, 3 and 4. If the total is never reached the index stays 0. maxQuestIndex is
	/// not changed here.
	/// </summary>
	void _GuessQuests(bool checkForCurrentQuests)
	{
		// find champoian rank index
		int rank = NickNameSettings.Instance.PlayerLevel;
		int minScoreForCurrentRank = 0;
		for(int i=0;i<=rank;i++)
		{
			minScoreForCurrentRank+=NickNameSettings.Instance.nicknames[i].points;
		} 

		// find quest index for champoian rank

		int expectedQuestIndex = 0;
		int allXpForQuests = 0;
		for(int i=0;i<realQuests.Length;i++)
		{
			allXpForQuests += realQuests[i].xp;
			if(allXpForQuests>=minScoreForCurrentRank)
			{
				expectedQuestIndex=i;
				break;
			}
		}

		int lowestCurrentQuestIndex = int.MaxValue;
		for(int i=0;i<3;i++)
		{
			lowestCurrentQuestIndex = Mathf.Min(lowestCurrentQuestIndex,currentQuestIndexes[i]);
		}

		// GuessQuestsIfNeeded moves the slots only when the lowest one is behind the expected
		// index; FixQuests always moves them.
		if(checkForCurrentQuests)
		{
			// changing quests if wrong

			if(lowestCurrentQuestIndex<expectedQuestIndex)
			{
				for(int i=0;i<3;i++)
				{
					currentQuestIndexes[i] =expectedQuestIndex+i;
				}
			}
		}
		else
		{
			for(int i=0;i<3;i++)
			{
				currentQuestIndexes[i] =expectedQuestIndex+i;
			}
		}
	}

	/// <summary>
	/// Maps slot 0 to 2 to the quest it holds; an index outside the slots throws.
	/// </summary>
	public Quest this[int index]
	{
		get { return realQuests[currentQuestIndexes[index]]; }
	}
	
	/// <summary>
	/// Shows the quest-done window with the quest's description; the slot is replaced only when
	/// MakeNewQuests runs.
	/// </summary>
	void _QuestCompleted(int i)
	{
		Quest finishedQuest = this[i];

		string text = finishedQuest.GetDescriptionText();

		MainStatic.instance.questDoneWindow.Activate(text);
	}

	#region Clear Progress
	/// <summary>
	/// Calls Reset on each unfinished active quest whose type is listed; finished quests keep their
	/// completed state.
	/// </summary>
	void _ClearProgressForTypes(params QuestType[] types)
	{
		for (int i = 0; i < currentQuestIndexes.Length; i++)
		{
			Quest quest = this[i];
			if (quest.Finished)
			{
				continue;
			}
			
			for (int j = 0; j < types.Length; j++)
			{
				if (quest.type == types[j])
				{
					quest.Reset();
					break;
				}
			}
		}
	}
	#endregion
	
	#region Add Progress
	/// <summary>
	/// Adds progressAmount once to each unfinished active quest of a listed type and shows the done
	/// window as soon as it reaches 100 percent.
	/// </summary>
	void _AddProgressForTypes(float progressAmount, params QuestType[] types)
	{
		if (DoNotCount)
		{
			return;
		}
		
		for (int i = 0; i < currentQuestIndexes.Length; i++)
		{
			Quest quest = this[i];
			if (quest.Finished)
			{
				continue;
			}
			
			for (int j = 0; j < types.Length; j++)
			{
				if (quest.type == types[j])
				{
					quest.ProgressHappened(progressAmount);
					if (quest.ProgressPercent >= 1.0f)
					{
						_QuestCompleted(i);
					}
					// Stops at the first matching type, so a type listed twice still counts once
					// per slot.
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Like _AddProgressForTypes for one type, but every condition must hold; a quest whose param
	/// array is too short for a condition gets no progress.
	/// </summary>
	void _AddProgressForTypesConsideringParameter(float progressAmount, QuestType type, params ParameterCondition[] parameterConditions)
	{
		if (DoNotCount)
		{
			return;
		}
		
		for (int i = 0; i < currentQuestIndexes.Length; i++)
		{
			Quest quest = this[i];
			if (quest.Finished)
			{
				continue;
			}
			
			if (quest.type == type)
			{
				bool shouldProceed = true;

				for (int j = 0; j < parameterConditions.Length; j++)
				{
					ParameterCondition pc = parameterConditions[j];
					if (quest.param.Length <= pc.paramIndex)
					{
						shouldProceed = false;
						break;	
					}
					// Example for CrashBetween: param[1]=100 and param[2]=300 with distance 250
					// pass, since 100 <= 250 and 300 >= 250.
					if (!IsConditionMet(quest.param[pc.paramIndex],pc.matchCondition,pc.paramValue))
					{
						shouldProceed = false;
						break;
					}
				}
				
				if (shouldProceed)
				{
					quest.ProgressHappened(progressAmount);
					if (quest.ProgressPercent >= 1.0f)
					{
						_QuestCompleted(i);
					}
				}
			}
		}
	}

	/// <summary>
	/// Unknown operators fall back to equality.
	/// </summary>
	bool IsConditionMet(int p1, MatchingOperators opr, int p2)
	{	
		switch(opr)
		{
			case MatchingOperators.EqualTo:{return p1==p2;}
			case MatchingOperators.MoreThan:{return p1>p2;}
			case MatchingOperators.MoreThanOrEqualTo:{return p1>=p2;}
			case MatchingOperators.LessThan:{return p1<p2;}
			case MatchingOperators.LessThanOrEqualTo:{return p1<=p2;}
			default: {return p1==p2;}
		}
	}

	/// <summary>
	/// One-round progress is dropped at the end of each game; finished quests are kept.
	/// </summary>
	public void ResetProgressForOneGameTypes()
	{
		for (int i = 0; i < currentQuestIndexes.Length; i++)
		{
			Quest quest = this[i];
			if (quest.Finished)
			{
				continue;
			}
			
			if (QuestSettings.Instance.isOneGameRoundQuest[(int)quest.type])
			{
				quest.Reset();
			}
		}
	}
	#endregion AddProgressXXX
	
	
	#region Our own methods that should never give any error, although we can change a lot of things
	
	public void BuySomethingFromStore()
	{
		_AddProgressForTypes(100, QuestType.BuySomething);
	}
	
	public void DistanceCovered(float deltaDistance, int numberOfPassengers)
	{
		_AddProgressForTypes(deltaDistance, QuestType.CoverDistance, QuestType.CoverDistanceOneGame, QuestType.CoverDistanceWithoutAnything, QuestType.CoverDistanceWithoutBrake, QuestType.CoverDistanceWithoutGas, QuestType.CoverDistanceWithoutHorn, QuestType.CoverDistanceWithoutPickupAnyPassengersOneGame);
		// Parameter 1 of these quests holds the passenger count that must match exactly.
		_AddProgressForTypesConsideringParameter(deltaDistance, QuestType.CoverDistanceWithSpecificNumberOfPassengers, new ParameterCondition(1,MatchingOperators.EqualTo,numberOfPassengers));
		_AddProgressForTypesConsideringParameter(deltaDistance, QuestType.CoverDistanceWithSpecificNumberOfPassengersOneGame, new ParameterCondition(1,MatchingOperators.EqualTo,numberOfPassengers));
	}
	
	public void Brake(float deltaDistance)
	{
		_AddProgressForTypes(deltaDistance, QuestType.Brake, QuestType.BrakeOneGame);	
	}
	public void BrakeBefore(BrakeAreas area)
	{
		_AddProgressForTypesConsideringParameter(1, QuestType.BrakeBehindArea, new ParameterCondition(1,MatchingOperators.EqualTo,(int)area));
		_AddProgressForTypesConsideringParameter(1, QuestType.BrakeBehindAreaOneGame, new ParameterCondition(1,MatchingOperators.EqualTo,(int)area));
		// Braking in an area breaks any running no-brake distance quest.
		_ClearProgressForTypes(QuestType.CoverDistanceWithoutBrake);
	}
	
	public void Gas(float deltaDistance)
	{
		_ClearProgressForTypes(QuestType.CoverDistanceWithoutGas);		
	}

	public void Horn(bool isNearNoHonkingSign, bool isNearJustMarriedCar)
	{
		_AddProgressForTypes(1, QuestType.Horn, QuestType.HornOneGame);		

		if (isNearNoHonkingSign)
		{
			_AddProgressForTypes(1, QuestType.HornNearDontHorn, QuestType.HornNearDontHornOneGame);		
		}
		
		if (isNearJustMarriedCar)
		{
			_AddProgressForTypes(1, QuestType.HornNearJustMarried, QuestType.HornNearJustMarriedOneGame);	
		}
		
		// Horn breaks both the no-horn and the no-anything distance quests, after the horn quests
		// are counted.
		_ClearProgressForTypes(QuestType.CoverDistanceWithoutHorn);
		_ClearProgressForTypes(QuestType.CoverDistanceWithoutAnything);
	}

	public void EarnedMoney(int coins = 1)
	{
		_AddProgressForTypes(coins, QuestType.MakeMoney, QuestType.MakeMoneyOneGame);
	}
	
	public void NearMiss(ObstacleType obstacle, bool isNearPolice)
	{
		_AddProgressForTypes(1, QuestType.NearMiss);	
		_AddProgressForTypesConsideringParameter(1, QuestType.NearMissObstacle, new ParameterCondition(1,MatchingOperators.EqualTo,(int)obstacle));
		_AddProgressForTypesConsideringParameter(1, QuestType.NearMissObstacleOneGame, new ParameterCondition(1,MatchingOperators.EqualTo,(int)obstacle));
		
		if (isNearPolice)
		{
			_AddProgressForTypes(1, QuestType.NearMissInFrontOfPolice, QuestType.NearMissInFrontOfPoliceOneGame);	
		}
	}
	
	public void Crash(ObstacleType obstacle, bool isBeforeRedLight, int distanceCovered, bool isPlayerToBlame)
	{
		_AddProgressForTypes(1, QuestType.Crash);	
		
		_AddProgressForTypesConsideringParameter(1, QuestType.CrashObstacle, new ParameterCondition(1,MatchingOperators.EqualTo,(int)obstacle));
		// Counts when param[2] is the crashed obstacle and param[1] is at most the distance
		// covered.
		_AddProgressForTypesConsideringParameter(1, QuestType.CrashObstacleAfter, new ParameterCondition(2,MatchingOperators.EqualTo,(int)obstacle), new ParameterCondition(1,MatchingOperators.LessThanOrEqualTo,distanceCovered));
		_AddProgressForTypesConsideringParameter(1, QuestType.CrashBetween, new ParameterCondition(1,MatchingOperators.LessThanOrEqualTo,distanceCovered), new ParameterCondition(2,MatchingOperators.MoreThanOrEqualTo,distanceCovered));
		
		if (isBeforeRedLight)
		{
			_AddProgressForTypes(1, QuestType.CrashBeforeRedLight);	
		}
		
		if (!isPlayerToBlame)
		{
			_AddProgressForTypes(1, QuestType.CrashNotToBlame);		
		}
	}
	
	public void PickUpPassengers(PeopleType type, PeopleGender gender, bool isAnotherOneOfThisTypeAboard)
	{
		_AddProgressForTypes(1, QuestType.PickUpPassengers, QuestType.PickUpPassengersOneGame);	
		_AddProgressForTypesConsideringParameter(1, QuestType.PickUpPassengersByGender, new ParameterCondition(1,MatchingOperators.EqualTo,(int)gender));
		_AddProgressForTypesConsideringParameter(1, QuestType.PickUpPassengersByGenderOneGame, new ParameterCondition(1,MatchingOperators.EqualTo,(int)gender));
		
		_AddProgressForTypesConsideringParameter(1, QuestType.PickUpCertainPassengers, new ParameterCondition(1,MatchingOperators.EqualTo,(int)type));
		_AddProgressForTypesConsideringParameter(1, QuestType.PickUpCertainPassengersOneGame, new ParameterCondition(1,MatchingOperators.EqualTo,(int)type));
	
		if (isAnotherOneOfThisTypeAboard)
		{
			_AddProgressForTypesConsideringParameter(1, QuestType.PickUpMultipleSamePassengersAtSameTime, new ParameterCondition(1,MatchingOperators.EqualTo,(int)type));
			_AddProgressForTypesConsideringParameter(1, QuestType.PickUpMultipleSamePassengersAtSameTimeOneGame, new ParameterCondition(1,MatchingOperators.EqualTo,(int)type));
		}		
		
		// Any pickup resets every unfinished don't-pick-up quest, whatever the passenger type.
		_ClearProgressForTypes(QuestType.DontPickUpCertainPassengers, QuestType.DontPickUpCertainPassengersOneGame);
	}
	
	public void PickUpVIPPassenger()
	{
		_AddProgressForTypes(1, QuestType.PickUpVIPPassenger, QuestType.PickUpVIPPassengerOneGame);	
	}
	
	public void TakePassengersToDestination(PassengerArrowColor color)
	{
		_AddProgressForTypes(1, QuestType.TakePassengersToDestination, QuestType.TakePassengersToDestinationOneGame);		
		_AddProgressForTypesConsideringParameter(1, QuestType.TakeOffPassengersInCertainSection, new ParameterCondition(1,MatchingOperators.EqualTo,(int)color));
		_AddProgressForTypesConsideringParameter(1, QuestType.TakeOffPassengersInCertainSectionOneGame, new ParameterCondition(1,MatchingOperators.EqualTo,(int)color));
	}
	
	public void TakeOffPassengersOutOfArea()
	{
		_AddProgressForTypes(1, QuestType.TakeOffPassengersOutOfArea, QuestType.TakeOffPassengersOutOfAreaOneGame);
	}

	public void AvoidAmbulance()
	{
		_AddProgressForTypes(1, QuestType.AvoidAmbulance);
	}
	
	public void AvoidFireTruck()
	{
		_AddProgressForTypes(1, QuestType.AvoidFireTruck);
	}
	
	public void FreakPassengersOut()
	{
		_AddProgressForTypes(1, QuestType.FreakOutPassengers, QuestType.FreakOutPassengersOneGame);
	}

	public void GetTicket()
	{
		_AddProgressForTypes(1, QuestType.GetTicket, QuestType.GetTicketOneGame);
	}	

	public void FleePolice()
	{
		_AddProgressForTypes(1, QuestType.FleePolice);
	}	
	
	public void GetArrested()
	{
		_AddProgressForTypes(1, QuestType.GetArrested);
	}	
	
	public void FallIntoPit()
	{
		_AddProgressForTypes(1, QuestType.FallIntoPit);
	}
	
	public void ServiceTheCar()
	{
		_AddProgressForTypes(1, QuestType.ServiceYourCar);
	}
	
	public void ScareBeggersAway()
	{
		_AddProgressForTypes(1, QuestType.ScareBeggerAway);		
	}
	
	public void PassLight(bool isRedLight)
	{
		if (isRedLight)
		{
			_AddProgressForTypes(1, QuestType.PassRedLight, QuestType.PassRedLightOneGame);
		}
		else
		{
			_AddProgressForTypes(1, QuestType.PassGreenLight, QuestType.PassGreenLightOneGame);
		}
	}
	
	public void DestroyTheCar()
	{
		_AddProgressForTypes(1, QuestType.DestroyYourCar);
	}
	
	public void FastPassArea(BrakeAreas area)
	{
		_AddProgressForTypesConsideringParameter(1, QuestType.FastPassAreas, new ParameterCondition(1,MatchingOperators.EqualTo,(int)area));	
	}
	
	public void PassNoHonkingSignWithoutHonking()
	{
		_AddProgressForTypes(1, QuestType.DontHornNearDontHornSign);
	}
	
	public void GameStarted()
	{
		_AddProgressForTypes(1, QuestType.PlayGames);
	}
	
	/// <summary>
	/// Reset comes before Save so one-round progress is not written to PlayerPrefs.
	/// </summary>
	public void GameFinished()
	{
		ResetProgressForOneGameTypes();
		Save();
	}
	
	#endregion
	
	#region New quest stuff
	
	
	/// <summary>
	/// True when any of the three slots holds a finished quest.
	/// </summary>
	public bool HasCompletedQuest()
	{
		for (int i = 0; i < 3; i++)
		{
			if (this[i].Finished)
			{				
				return true;
			}
		}			
		return false;
	}
	
	/// <summary>
	/// For each finished slot, advances maxQuestIndex (wrapping to 0) and tries that quest; a
	/// candidate that is already active, a BuySomething quest when the store has nothing left,
	/// unavailable, or of the same family as another unfinished slot is skipped, and i-- retries
	/// the same slot with the next index. Saves once if any slot changed.
	/// </summary>
	public void MakeNewQuests()
	{
		bool changed = false;
		
		for (int i = 0; i < 3; i++)
		{
			if (this[i].Finished)
			{
				changed = true;
				
				maxQuestIndex++;
				if (maxQuestIndex >= realQuests.Length)
				{
					maxQuestIndex = 0;
				}
				
				if (IsQuestActive(maxQuestIndex))
				{
					i--;
					continue;
				}
				
				if (realQuests[maxQuestIndex].type == QuestType.BuySomething && !MainStatic.instance.storeDB.IsAnythingLeftToBuy)
				{
					i--;
					continue;
				}
			
				if (QuestSettings.Instance.IsNotAvailable[(int)realQuests[maxQuestIndex].type] || realQuests[maxQuestIndex].isNotAvailable)
				{
					i--;
					continue;	
				}
				
				//check if there is a quest from the same quest family already the list
				bool shouldContinue = false;
				for (int j = 0; j < 3; j++)
				{
					if (j != i && !this[j].Finished)
					{
						if (Quest.IsThisQuestsFromAFamily(realQuests[maxQuestIndex].type, this[j].type))
						{
							i--;
							shouldContinue = true;
							break;
						}
					}
				}			
				if (shouldContinue)
				{
					continue;
				}
				
				// The chosen quest is reset so progress left from an earlier pass over realQuests
				// does not carry over.
				currentQuestIndexes[i] = maxQuestIndex;
				this[i].Reset();
			}
		}
		
		if (changed)
		{
			Save();
		}			
	}

	public bool IsQuestActive(int questIndex)
	{
		for (int i = 0; i < 3; i++)
		{
			if (currentQuestIndexes[i] == questIndex)
			{				
				return true;
			}
		}			
		return false;
	}	
	
	/// <summary>
	/// Checks the quest types in the three slots against t.
	/// </summary>
	public bool IsThisTyppeOfQuestActiveNow(QuestType t)
	{
		for (int i = 0; i < 3; i++)
		{
			if (realQuests[currentQuestIndexes[i]].type==t)
			{				
				return true;
			}
		}			
		return false;
	}

	#endregion
	
	/// <summary>
	/// Settings default to QuestSettings.Instance; the translated text is then passed through
	/// string.Format with the quest's FirstParam as {0}.
	/// </summary>
	public string GetQuestDescText(Quest quest,QuestSettings settings = null, int index=0)
	{
		if (settings == null)
		{
			settings = QuestSettings.Instance;
		}

		return string.Format(translator.GetQuestDescText(quest, settings,index),quest.FirstParam);
	}	
}
