/*
 * Shows a potion picker: tapping a slot fills three text meshes with its potion's name and effects
 * and selects it, and the activate button toggles that slot's potion. Start must run first to
 * attach the handlers; a locked slot clears the selection and greys the button, and back destroys
 * the screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AlchemistGui : OverworldGui
{
	public Database _theDatabase;

	public tk2dTextMesh _potionNameMesh;
	public tk2dTextMesh _potionPositiveMesh;
	public tk2dTextMesh _potionNegativeMesh;

	/// <summary>
	/// Each slot needs a FingerTappable on the same object, since the tap handler gets the
	/// AlchemistSlot back from that component.
	/// </summary>
	public List<AlchemistSlot> slots;


	#region button stuff
	public FingerTappable activateButton;
	public tk2dTextMesh _activateTextMesh;
	public FingerTappable backButton;

	public AlchemistSlot currentlySelectedSlot;
	#endregion

	void Start ()
	{
		foreach (var slot in slots) {
			slot.GetComponent<FingerTappable>().OnTap+= AlchemistSlot_OnTap;	
		}

		activateButton.OnTap+= activateButton_OnTap;
		backButton.OnTap+= backButton_OnTap;

		_potionNameMesh.SetText("Select a Potion");
		_potionPositiveMesh.SetText(string.Empty);
		_potionNegativeMesh.SetText(string.Empty);


		// Grey until a slot with a potion is chosen.
		_activateTextMesh.color = Color.gray;
		_activateTextMesh.Commit();
	}

	void backButton_OnTap (object sender, EventArgs e)
	{
		CloseGui();
	}

	/// <summary>
	/// Unity's Destroy waits for the end of the frame, so the sound call after it still plays.
	/// </summary>
	public override void CloseGui ()
	{
		Destroy(this.gameObject);
		OverworldJukebox.Get().PlayDoorClose();
	}

	void activateButton_OnTap (object sender, EventArgs e)
	{
		// Null until an unlocked slot has been tapped, and again once a locked one is.
		if( currentlySelectedSlot == null)
			return;

		// The label names the next action, matching the choice PopulateInformation makes from the
		// same flag.
		if( currentlySelectedSlot.PotionIsActive)
		{
            OverworldJukebox.Get().PlayPotionDeactivate();
            _activateTextMesh.SetText("Activate");
			currentlySelectedSlot.SetActive(false);
		}
		else
		{
            OverworldJukebox.Get().PlayPotionActivate();
            _activateTextMesh.SetText("Deactivate");
			currentlySelectedSlot.SetActive(true);
		}

	}

   
	
	private void AlchemistSlot_OnTap (object sender, EventArgs e)
	{
		var slot = (sender as FingerTappable).GetComponent<AlchemistSlot>();
        OverworldJukebox.Get().PlayGenericUIClick(0.8f);

        if (slot.isAvailable){
			PopulateInformation(slot._potionRepresented, slot);
		}
		else{
			PopulateNullInformation();
		}
	}

	private void PopulateNullInformation()
	{
		_potionNameMesh.SetText("Locked");
		_potionPositiveMesh.SetText(string.Empty);
		_potionNegativeMesh.SetText(string.Empty);
		currentlySelectedSlot = null;

		_activateTextMesh.color = Color.gray;
		_activateTextMesh.Commit();
	}

	private void PopulateInformation(Potion potion, AlchemistSlot inSlot)
	{
		_potionNameMesh.SetText(SplitText(potion.PotionName));
		_potionPositiveMesh.SetText(SplitText(potion.PositiveDescription));
		_potionNegativeMesh.SetText(SplitText(potion.NegativeDescription));

		currentlySelectedSlot = inSlot;
		_activateTextMesh.color = Color.white;

		string activateText = inSlot.PotionIsActive?"Deactivate":"Activate";
		_activateTextMesh.text = activateText;
		_activateTextMesh.Commit();
	}

	/// <summary>
	/// Splits text over 30 characters once, at the last space in its first 30, and drops that
	/// space: 40 characters with a space at index 25 give chars 0–24, a newline, then the 14 chars
	/// 26–39. The second line may still exceed 30.
	/// </summary>
	private string SplitText(string text)
	{
		if( text.Length > 30)
		{
			string shortenedString = text.Substring(0,30);
			int idx = shortenedString.LastIndexOf(" ");
			string smaller = text.Substring(0,idx);
			string split = text.Substring(idx +1, text.Length - smaller.Length - 1);

			return (smaller + Environment.NewLine+ split);
		}
		
		return text;
	}

}
