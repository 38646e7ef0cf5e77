/*
 * Writes rank, score and name into a leaderboard row's texts. The two-argument overload leaves
 * rankText unchanged. Concatenating with string.Empty converts the numbers to text in the default
 * format.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardsCard : MonoBehaviour {
	
	public Text rankText;
	public Text scoreText;
	public Text nameText;

	public void SetLabels(int score, string nameString){
		scoreText.text = string.Empty + score;
		nameText.text = nameString;
	}
	public void SetLabels(int rank, int score, string nameString){
		rankText.text = string.Empty + rank;
		scoreText.text = string.Empty + score;
		nameText.text = nameString;
	}
	public void SetLabels(int rank, float score, string nameString){
		rankText.text = string.Empty + rank;
		scoreText.text = string.Empty + score;
		nameText.text = nameString;
	}
	
}
