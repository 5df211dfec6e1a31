/*
 * Moves the object along local-space waypoints with iTween at a fixed speed, and each completion
 * callback starts the next leg. With one waypoint it snaps back to resetPoint and replays the same
 * move without end; with several it cycles through them, wrapping to the first.
 */
using UnityEngine;

public class StepAnimation : MonoBehaviour {

    public Vector3 target;
    public Vector3 resetPoint;
    public float speed;
    public Vector3[] targetPoints;
    public int targetPointer = 0;

    // Use this for initialization
    void Start ()
    {
        // A non-zero target replaces the waypoint list with just that point.
        if (target != Vector3.zero)
        {
            targetPoints = new Vector3[] { target };
        }

        target = targetPoints[targetPointer];

        DoTween(); 
    }

    void DoTween()
    {
        iTween.MoveTo(gameObject, 
            iTween.Hash(
            "position", target, 
            "speed", speed,
            "islocal", true,
            "oncomplete", "DoAnimComplete", 
            "oncompletetarget", gameObject, 
            "easetype", iTween.EaseType.linear));
    }

    public void DoAnimComplete()
    {
        if (targetPoints.Length <= 1)
        {
            transform.localPosition = resetPoint;
            DoTween();
        }
        else
        {
            target = GetNextPoint();

            DoTween();
        }
    }

    Vector3 GetNextPoint()
    {
        targetPointer++;
        if (targetPointer == targetPoints.Length)
            targetPointer = 0;

        return targetPoints[targetPointer];
    }
}
