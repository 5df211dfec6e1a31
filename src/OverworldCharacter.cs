using UnityEngine;

/// <summary>
/// The hero in the hub: walks to a tapped nav point, then has the actioner open what is there.
/// </summary>
public class OverworldCharacter : MonoBehaviour {
    /// <summary>
    /// Seconds a walk takes, whatever the distance.
    /// </summary>
    public float walkTime = 0.6f;

    public NavPoint currentTarget;

    private Vector3 walkStart;
    private float walked;

    /// <summary>
    /// A new tap while walking turns the hero toward the new point from where he stands.
    /// </summary>
    public void MoveToNode(NavPoint node) {
        currentTarget = node;
        walkStart = transform.position;
        walked = 0f;
    }

    void Update() {
        if (currentTarget == null) {
            return;
        }

        walked += Time.deltaTime;
        Vector3 nodePosition = currentTarget.transform.position;
        // The hero keeps his own depth.
        Vector3 end = new Vector3(nodePosition.x, nodePosition.y, walkStart.z);

        if (walked < walkTime) {
            transform.position = Vector3.Lerp(walkStart, end, walked / walkTime);
            return;
        }

        transform.position = end;
        NavPoint reached = currentTarget;
        currentTarget = null;
        this.FindObjectOfType<OverworldActioner>().Action(reached);
    }
}
