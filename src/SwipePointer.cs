/*
 * Plays a one-shot swipe hint across an attack's targets, then destroys itself. SetForAttack
 * places the end points half a target beyond the first and last targets: vertically for downward
 * or undirected attacks, horizontally otherwise. Go, or setting doit, starts the swipe. The
 * pointer first moves back from a warmup point to the start and turns on its particles, then
 * sweeps to the end.
 */
using System.Linq;
using UnityEngine;

public class SwipePointer : MonoBehaviour
{
    public Vector3 startPoint;
    public Vector3 endPoint;

    public float warmupAmount;
    public float warmupTime;
    public float swipeTime;

    public GameObject particles;

    /// <summary>
    /// Static and flipped on every swipe, so successive swipes from any instances alternate
    /// direction.
    /// </summary>
    public static bool Reverse = false;

    public bool doit;
    
    void Start()
    {
    }

    private void Update()
    {
        if (doit)
        {
            doit = false;
            DoSwipe();
        }
    }

    private void WarmupComplete()
    {
        particles.SetActive(true);
    }

    private void KillAnim()
    {
        particles.SetActive(false);
        Destroy(gameObject);
    }

    void DoSwipe()
    {
        startPoint = new Vector3(startPoint.x, startPoint.y, -4);
        endPoint = new Vector3(endPoint.x, endPoint.y, -4);

        if (Reverse)
        {
            // Swap things around
            var s = startPoint;
            startPoint = endPoint;
            endPoint = s;
        }

        Reverse = !Reverse;

        // Example: a warmupAmount of 0.2 places the pointer a fifth of the way from start to end
        // before it tweens back to the start.
        var warmup = Vector3.Lerp(startPoint, endPoint, warmupAmount);
        transform.position = new Vector3(warmup.x, warmup.y, -4);

        iTween.MoveTo(gameObject, iTween.Hash(
            "position", startPoint,
            "time", warmupTime,
            "oncomplete", "WarmupComplete",
            "oncompletetarget", gameObject
            ));

        // Delayed by warmupTime so this leg begins as the warmup ends; its completion destroys the
        // object.
        iTween.MoveTo(gameObject, iTween.Hash(
            "position", endPoint,
            "time", swipeTime,
            "delay", warmupTime,
            "oncomplete", "KillAnim",
            "oncompletetarget", gameObject
            ));
    }

    internal void Go()
    {
        DoSwipe();
    }

    internal void SetForAttack(Attack theAttack)
    {
        var offset = theAttack.Direction == AttackDirection.Down
                     || theAttack.Direction == AttackDirection.None
                         ? Vector3.up *
                           theAttack.OnTargets.First().renderer.bounds.size.y
                         : Vector3.right *
                           theAttack.OnTargets.First().renderer.bounds.size.x;

        startPoint = theAttack.OnTargets.First().transform.position - offset/2;
        endPoint = theAttack.OnTargets.Last().transform.position + offset/2;
    }
}
