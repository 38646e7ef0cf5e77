/*
 * Builds a quest's description from the template for its type: {0} becomes param[0], and for
 * obstacle, area, passenger, gender and arrow-color quests {1} (and {2}) becomes a name looked up
 * by the quest's parameter. A parameter too large for its lookup array is written back into
 * quest.param as 0, so the quest itself changes. Other types replace each {i} with param[i] in
 * turn.
 */
using UnityEngine;

public class QuestTextTranslator : MonoBehaviour
{
	public string[] obstacles;
	public string[] brakeAreas;
	public string[] people;
	public string[] genders; 
	public string[] arrowColors; 

	public string GetQuestDescText(Quest quest, QuestSettings settings,int index)
	{
		string descText = settings.descText[(int)quest.type];
		string firstParamString = descText.Replace("{0}", quest.param[0].ToString());
		
		switch (quest.type) {
		case QuestType.CrashObstacle:
		case QuestType.NearMissObstacle:
		case QuestType.NearMissObstacleOneGame:
			{
				// Example: with 5 obstacle names, param[1]=7 is stored as 0 and the first name is
				// shown.
				if (obstacles.Length <= quest.param [1])
				{
					quest.param [1] = 0;
				}
				return firstParamString.Replace ("{1}", obstacles [quest.param [1]]);
			}
		case QuestType.CrashObstacleAfter:
			{
				if(obstacles.Length <= quest.param[2])
				{
					quest.param[2] = 0;
				}
				// Here {1} is the distance in param[1] and {2} the obstacle named by param[2].
				return firstParamString.Replace("{1}", quest.param[1].ToString()).Replace("{2}", obstacles[quest.param[2]]);
			}
		case QuestType.FastPassAreas:
		case QuestType.BrakeBehindArea:
		case QuestType.BrakeBehindAreaOneGame:
			{
				if(brakeAreas.Length <= quest.param[1])
				{
					quest.param[1] = 0;
				}
				return firstParamString.Replace("{1}", brakeAreas[quest.param[1]]);
			}
		case QuestType.PickUpCertainPassengers:
		case QuestType.PickUpCertainPassengersOneGame:
		case QuestType.PickUpMultipleSamePassengersAtSameTime:
		case QuestType.PickUpMultipleSamePassengersAtSameTimeOneGame:
		case QuestType.DontPickUpCertainPassengers:
		case QuestType.DontPickUpCertainPassengersOneGame:
			{
				if(people.Length <= quest.param[1])
				{
					quest.param[1] = 0;
				}
				return firstParamString.Replace("{1}", people[quest.param[1]]);
					}
		case QuestType.PickUpPassengersByGender:
		case QuestType.PickUpPassengersByGenderOneGame:
			{
				if(genders.Length <= quest.param[1])
				{
					quest.param[1] = 0;
				}
				return firstParamString.Replace("{1}", genders[quest.param[1]]);
			}
		case QuestType.TakeOffPassengersInCertainSection:
		case QuestType.TakeOffPassengersInCertainSectionOneGame:
			{
				if(arrowColors.Length <= quest.param[1])
				{
					quest.param[1] = 0;
				}
				return firstParamString.Replace("{1}", arrowColors[quest.param[1]]);					
			}


		default:
			for(int i=0;i<quest.param.Length;i++)
			{
				descText = descText.Replace("{"+i+"}", quest.param[i].ToString());
			}
			return descText;
		}
	}
}
