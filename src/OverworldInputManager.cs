/*
 * Routes FingerGestures events, the mouse wheel and Escape to whatever collider a ray from the
 * main camera hits. A drag needs a focus: drag begin picks a parent ScrollingList first, then a
 * Pannable, then a Slider, and stores it in focusedObject. Later drag moves go to that object, and
 * drag end notifies a list and clears the focus. Taps call the hit FingerTappable and let a parent
 * ScrollingList pick the item. Finger down presses a tappable on non-mobile platforms and keeps it
 * until the next finger up releases it. The static gesture events are subscribed in Start and
 * removed in OnDestroy.
 */
using UnityEngine;

public class OverworldInputManager : MonoBehaviour {
    /// <summary>
    /// Set only by drag begin and cleared on drag end; while it is null, drag moves are ignored.
    /// </summary>
    public GameObject focusedObject;
    public FingerTappable currentlyDepressedTappable;
    public void Update() {
        float wheel =  Input.GetAxis("Mouse ScrollWheel");
        // A positive axis value scrolls up and a negative one scrolls down; 0 means no wheel input
        // this frame.
        if (wheel != 0) {
            DoWheel(wheel > 0);
        }
        // Opens settings only when neither settings GUI is already in the scene, so repeated
        // Escape presses do not stack copies.
        if (Input.GetKeyDown(KeyCode.Escape) && this.FindObjectOfType<WideSettingsGui>() == null && this.FindObjectOfType<SettingsGui>() == null) {
            this.FindObjectOfType<OverworldInputHandler>().LoadSettings();
        }
    }

    private void DoWheel(bool up) {
        GameObject atTapPosition = PickObject(Input.mousePosition);
        if (atTapPosition == null) { return; }
        // Wheel ticks reach a list only through an item whose direct parent holds the
        // ScrollingList.
        if (atTapPosition.transform.parent != null && atTapPosition.transform.parent.GetComponent<ScrollingList>() != null) {
            atTapPosition.transform.parent.GetComponent<ScrollingList>().DoSingleTick(up);
        }
    }

	// Use this for initialization
	void Start () {

        FingerGestures.OnTap += FingerGestures_OnTap;
        FingerGestures.OnFingerDragBegin += FingerGestures_OnFingerDragBegin;
        FingerGestures.OnFingerDragMove += FingerGestures_OnFingerDragMove;
        FingerGestures.OnFingerDragEnd += FingerGestures_OnFingerDragEnd;
        FingerGestures.OnFingerDown += FingerGestures_OnFingerDown;
        FingerGestures.OnFingerUp += FingerGestures_OnFingerUp;
        FingerGestures.OnFingerMove += FingerGestures_OnFingerMove;
	}

    void OnDestroy() {
        FingerGestures.OnTap -= FingerGestures_OnTap;
        FingerGestures.OnFingerDragBegin -= FingerGestures_OnFingerDragBegin;
        FingerGestures.OnFingerDragMove -= FingerGestures_OnFingerDragMove;
        FingerGestures.OnFingerDragEnd -= FingerGestures_OnFingerDragEnd;
        FingerGestures.OnFingerDown -= FingerGestures_OnFingerDown;
        FingerGestures.OnFingerUp -= FingerGestures_OnFingerUp;
        FingerGestures.OnFingerMove -= FingerGestures_OnFingerMove;

    }

   

    void FingerGestures_OnFingerDragEnd(int fingerIndex, Vector2 fingerPos) {
        if (focusedObject == null) { return; }
        ScrollingList scroll = focusedObject.GetComponent<ScrollingList>();
        if (scroll != null) {
            scroll.DragEnd();
        }
        focusedObject = null;
    }

    /// <summary>
    /// A ScrollingList takes the whole delta and returns early; otherwise the Pannable and the
    /// Slider are each moved if present.
    /// </summary>
    void FingerGestures_OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta) {
        if (focusedObject == null) { return; }
         
        ScrollingList scroll = focusedObject.GetComponent<ScrollingList>();
        if (scroll != null) {
            scroll.MoveBy(delta, true);
            return;
        }

        Pannable pan = focusedObject.GetComponent<Pannable>();
        if (pan != null) {
            pan.MoveBy(delta);
        }

        Slider slid = focusedObject.GetComponent<Slider>();
        if (slid != null) {
            slid.MoveBy(delta);
        }
    }

    void FingerGestures_OnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos) {
        GameObject atTapPosition = PickObject(startPos);
        if (atTapPosition == null) { return; }
        // Checked first, so dragging a list item focuses its parent list and the whole list
        // scrolls rather than the item.
        if (atTapPosition.transform.parent != null && atTapPosition.transform.parent.GetComponent<ScrollingList>() != null) {
            focusedObject = atTapPosition.transform.parent.GetComponent<ScrollingList>().gameObject ;            
            return;
        }

        Pannable pan = atTapPosition.GetComponent<Pannable>();
        if (pan != null) {
            focusedObject = atTapPosition;
            return;
        }

        Slider slid = atTapPosition.GetComponent<Slider>();
        if (slid != null) {
            focusedObject = atTapPosition;
            return;
        }

        // A drag that starts on anything else leaves nothing focused.
        focusedObject = null;
    }

    void FingerGestures_OnTap(Vector2 fingerPos) {
        GameObject atTapPosition = PickObject(fingerPos);
        if (atTapPosition == null) { return; }
        // A tappable item inside a list gets both its own Tap and the list's ItemPicked.
        if(atTapPosition.GetComponent<FingerTappable>()) {
            atTapPosition.GetComponent<FingerTappable>().Tap();
        }
        if (atTapPosition.transform.parent != null && atTapPosition.transform.parent.GetComponent<ScrollingList>() != null) {
            atTapPosition.transform.parent.GetComponent<ScrollingList>().ItemPicked(atTapPosition);
        }
    }

    void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos) {
        GameObject atTapPosition = PickObject(fingerPos);
        if (atTapPosition == null) { return; }
        FingerTappable tappable = atTapPosition.GetComponent<FingerTappable>();
        // On Android and iPhone the pressed state is skipped, so currentlyDepressedTappable stays
        // null and finger up does nothing.
        if (tappable != null && (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)) {
            currentlyDepressedTappable = tappable;
            tappable.Depressed();
        }
        if (atTapPosition.transform.parent != null && atTapPosition.transform.parent.GetComponent<ScrollingList>() != null) {
            atTapPosition.transform.parent.GetComponent<ScrollingList>().FingerDown();
            return;
        }
    }

    /// <summary>
    /// Releases whatever was pressed, wherever the finger lifts.
    /// </summary>
    void FingerGestures_OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown) {
        if (currentlyDepressedTappable != null) {
            currentlyDepressedTappable.Release();
            currentlyDepressedTappable = null;
        }
    }

    void FingerGestures_OnFingerMove(int fingerIndex, Vector2 fingerPos) {
        
    }

    /// <summary>
    /// Casts a ray up to 500 units through the screen point on every layer except Player and
    /// returns the first collider hit, or null. For example, Player on layer 8 gives mask 256, and
    /// the raycast uses every bit except bit 8. The camera is found by its object name, "Main
    /// Camera".
    /// </summary>
    GameObject PickObject(Vector2 atPosition) {
        GameObject mainCam = GameObject.Find("Main Camera");
        int layerMask = int.MaxValue;
        layerMask = layerMask ^ LayerMask.NameToLayer("ScrollableListItem");
        // If no layer is named Player, NameToLayer gives -1, and 1 << -1 equals 1 << 31 in C#, so
        // layer 31 is excluded instead.
        int playerLayer = LayerMask.NameToLayer("Player");
        int mask = 1 << playerLayer;
        int invertedMask = ~mask;
        Ray ray = mainCam.camera.ScreenPointToRay(atPosition);
        RaycastHit hit;


        if (Physics.Raycast(ray, out hit, 500f, invertedMask)) {
            return hit.collider.gameObject;
        }
        else {
            return null;
        }
    }
}
