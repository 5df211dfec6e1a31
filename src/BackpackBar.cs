/*
 * Shows a backpack fill level as text and as a material cutoff.
 */
using UnityEngine;

public class BackpackBar : MonoBehaviour {
    public TextMesh numberMesh;
    public Material countdownMaterial;

    private int currentMax;
    private int currentAmount = -1;
	
	// Update is called once per frame
	void Update () {
	
	}

    private void UpdateDisplay()
    {
        // The cutoff is the empty fraction, so 3 of 10 gives 0.7.
        var normalisedValue = 1.0f - ( ((float)currentAmount) / (float)(currentMax));
        this.countdownMaterial.SetFloat("_Cutoff", normalisedValue);

        numberMesh.text = string.Format("Backpack ({0}/{1})", currentAmount, currentMax);
    }
}
