/*
 * Shows one objective as an icon, a name and a description, then recolours the panel when the
 * objective ends. InitialiseToObjective fills the panel and hides the reward display. On success
 * the text turns green and an effect spawns; after one second the description gives way to the
 * reward display showing the objective's rewards. On failure the text turns red.
 */
using UnityEngine;

public class ObjectivePanel : MonoBehaviour {

	public GameObject completedEffectPrefab;

	public tk2dSprite iconSprite;
	public tk2dTextMesh objectiveName;
	public tk2dTextMesh objectiveDescription;

	public CurrencyDisplay theCurrencyDisplay;
	public Objective thisObjective;

	void Start () {
	
	}
	
	void Update () {
	
	}

	internal void InitialiseToObjective(Objective objective) {
		thisObjective = objective;
		objectiveName.SetText(objective._objectiveName);
		objectiveDescription.SetText(SplitText(objective._objectiveDescription));
		iconSprite.SetSpriteTo(objective.SpriteName);

		// The display stays hidden until the completion sequence shows the rewards.
		if (theCurrencyDisplay != null) {
			theCurrencyDisplay.gameObject.SetActiveRecursively(false);
		}
	}

	internal void SwitchToObjectiveComplete() {
		StartCoroutine(ActuallyDoIt());
	}

	private System.Collections.IEnumerator ActuallyDoIt()
	{
		objectiveDescription.color = Color.green;
		objectiveDescription.color2 = new Color(0f, 0.7f, 0f);

		objectiveDescription.Commit();

		objectiveName.color = Color.green;
		objectiveName.color2 = new Color(0f, 0.7f, 0f);

		objectiveName.Commit();

		Vector3 effectPos = transform.position + new Vector3(32f, 10f, -5f);
		Instantiate(completedEffectPrefab, effectPos, Quaternion.identity);
		// The rewards replace the description only after this one-second pause, so the green text
		// stays visible in the meantime.
		yield return new WaitForSeconds(1f);

		objectiveDescription.gameObject.SetActiveRecursively(false);
		theCurrencyDisplay.gameObject.SetActiveRecursively(true);
		theCurrencyDisplay.SetValues(thisObjective.GoldReward, thisObjective.WoodReward, thisObjective.StoneReward, thisObjective.ExpReward, 0);
	}

	internal void SwitchToObjectiveFailed() {
		objectiveDescription.color = new Color(0.9f, 0.2f, 0.2f);
		objectiveDescription.Commit();

		objectiveName.color = new Color(0.9f, 0.2f, 0.2f);
		objectiveName.color2 = new Color(0.8f, 0f, 0f);
		objectiveName.Commit();
	}

	/// <summary>
	/// Text longer than 24 characters is split at the last space within the first 24. If there is
	/// no space there, the text is left whole.
	/// </summary>
	private string SplitText(string text) {
		// Example: "Defeat twelve monsters in the cave" (34 characters) has its last space within
		// the first 24 at index 22. It becomes "Defeat twelve monsters" and "in the cave" on two
		// lines, and the second part is not split again.
		if (text.Length > 24) {
			string part1 = text.Substring(0, 24);
			int lastSpace = part1.LastIndexOf(" ");
			if (lastSpace == -1) {
				return text;
			}
			string finalPart1 = text.Substring(0, lastSpace);
			string finalPart2 = text.Substring(lastSpace + 1, text.Length - finalPart1.Length - 1);
			return finalPart1 + System.Environment.NewLine + finalPart2;
		} else {
			return text;
		}
	}
}
