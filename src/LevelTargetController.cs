/*
 * Fills the level target panel from LevelProfile.main each time it is enabled. With a target set,
 * it shifts the score label left, shows the amount text and plus sign, and displays the first-star
 * score. The amount is the sugar drop count, or a count of cells above zero in the jelly or block
 * arrays. With no target, it centers the score label, hides the amount and plus sign, and displays
 * the third-star score.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelTargetController : MonoBehaviour
{
	public Text textTargetAmount;

	public Text targetScoreText;

	public RectTransform targetScore;

	public GameObject plusText;

	private void OnEnable()
	{
		Debug.Log("None" + LevelProfile.main.target);
		// A target equal to 0 takes the else branch below.
		if (LevelProfile.main.target != 0)
		{
			// Only x moves; y keeps its current value.
			targetScore.anchoredPosition = new Vector3(-69.2f, targetScore.anchoredPosition.y);
			textTargetAmount.gameObject.SetActive(true);
			plusText.SetActive(true);
			if (LevelProfile.main.target == FieldTarget.SugarDrop)
			{
				textTargetAmount.text = "" + LevelProfile.main.targetSugarDropsCount;
				targetScoreText.text = LevelProfile.main.firstStarScore.ToString();
			}
			else if (LevelProfile.main.target == FieldTarget.Jelly)
			{
				Debug.Log(LevelProfile.main.jelly);
				// Counts cells rather than summing their values: a jelly array of {0, 2, 1, 0}
				// gives 2.
				int jellyCells = 0;
				for (int i = 0; i < LevelProfile.main.jelly.Length; i++)
				{
					Debug.Log(LevelProfile.main.jelly[i]);
					if (LevelProfile.main.jelly[i] > 0)
					{
						jellyCells++;
					}
				}
				textTargetAmount.text = "" + jellyCells;
				targetScoreText.text = LevelProfile.main.firstStarScore.ToString();
			}
			else if (LevelProfile.main.target == FieldTarget.Block)
			{
				int blockCells = 0;
				for (int j = 0; j < LevelProfile.main.block.Length; j++)
				{
					Debug.Log(LevelProfile.main.block[j]);
					if (LevelProfile.main.block[j] > 0)
					{
						blockCells++;
					}
				}
				textTargetAmount.text = "" + blockCells;
				targetScoreText.text = LevelProfile.main.firstStarScore.ToString();
			}
			else if (LevelProfile.main.target == FieldTarget.Color)
			{
				Debug.Log("Color Limitation");
				int targetCount = 0;
				for (int k = 0; k < LevelProfile.main.countOfEachTargetCount.Length; k++)
				{
					targetCount += LevelProfile.main.countOfEachTargetCount[k];
				}
				textTargetAmount.text = "";
				targetScoreText.text = LevelProfile.main.firstStarScore.ToString();
			}
		}
		else
		{
			Debug.Log("None");
			plusText.SetActive(false);
			targetScore.anchoredPosition = new Vector3(0f, targetScore.anchoredPosition.y);
			targetScoreText.text = LevelProfile.main.thirdStarScore.ToString();
			textTargetAmount.gameObject.SetActive(false);
		}
	}

	private void Update()
	{
	}
}
