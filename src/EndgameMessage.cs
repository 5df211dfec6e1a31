/*
 * Animates one credits entry. DoMessage stores the header and value, lunges the mob sprite by the
 * attack offset and back, and returns how long that takes. When the lunge lands, iTween calls
 * AttackAnimationComplete, which shakes the screen, plays the hit sound and reveals the text.
 */
using UnityEngine;

public class EndgameMessage : MonoBehaviour {

    public tk2dSprite mobSprite;
    public tk2dTextMesh headerTextMesh;
    public tk2dTextMesh valueTextMesh;
    public tk2dSprite logoSprite;

    public string headerText;
    public string valueText;

    public Vector3 attackOffset = new Vector3(10,0,0);
    public  float attackTime = 0.15f;
    public  float waitTime = 0.3f;
    public float retractTime = 0.8f;



    public void Start()
    {
        // The texts stay hidden until the lunge lands in AttackAnimationComplete.
        headerTextMesh.gameObject.active = false;
        valueTextMesh.gameObject.active = false;
    }

	public  float DoMessage(string header, string value){
        headerText = header;
        valueText = value;
        // iTween calls the oncomplete method by name on this GameObject, so renaming
        // AttackAnimationComplete stops the reveal.
        iTween.MoveBy(mobSprite.gameObject, iTween.Hash(
                                                "amount", -attackOffset,
                                                "time", attackTime, 
                                                "oncomplete","AttackAnimationComplete",
                                                "oncompletetarget",this.gameObject
                                                )  
                )  ;

        // Starts now but is delayed until the lunge and pause finish, so both tweens are queued in
        // one call.
        iTween.MoveBy(mobSprite.gameObject, iTween.Hash(
                                                "amount", attackOffset,
                                                "time", retractTime,
                                                "delay" , attackTime +waitTime
                                               )  
        );


        // With defaults this is 0.15 + 0.3 + 0.8 = 1.25 seconds; EndGameScript adds a second
        // before the next message.
        return attackTime + waitTime + retractTime;

    }

    public void AttackAnimationComplete()
    {
        this.FindObjectOfType<ShakeController>().RequestShake(Vector3.left, 2.5f, 0.3f, true);

        EndgameJukebox.Get().PlayHit();

        // A value equal to this marker shows the logo sprite and header instead of the value text.
        if (valueText == "FENVEZALogo")
        {
            logoSprite.gameObject.active = true;
            headerTextMesh.gameObject.active = true;
            
            headerTextMesh.SetText(headerText);
        }
        else
        {
            headerTextMesh.gameObject.active = true;
            headerTextMesh.SetText(headerText);
            valueTextMesh.gameObject.active = true;
            valueTextMesh.SetText(valueText);
        }

    }

	
}
