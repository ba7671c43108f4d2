using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Refreshes the current and top score every frame from GameData.
/// </summary>
public class ScoreText : MonoBehaviour {

	private Text score;
	public Text topScore;

	// Use this for initialization
	void Start () {
		score = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		score.text = ""+GameData.GetScore();
		topScore.text = "TOP "+GameData.GetTopScore();
	}
}
