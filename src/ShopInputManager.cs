/*
 * Routes FingerGestures touch events to ScrollingList components in the scene. Each handler
 * ray-casts from the main camera through PickObject to find the object under the finger, and
 * finger-down and tap go straight to the ScrollingList on that object's parent, if there is one. A
 * drag begin stores that list in focusedObject. Later drag moves and the drag end go to the stored
 * list without picking again, so a drag keeps steering the list even when the finger leaves its
 * items.
 */
using UnityEngine;

public class ShopInputManager : MonoBehaviour {

    /// <summary>
    /// Holds the list's GameObject from the latest drag begin, or null when that drag started
    /// elsewhere; the drag move and drag end handlers return early on null.
    /// </summary>
    public GameObject focusedObject;

    /// <summary>
    /// Hooks every handler to the static FingerGestures events each time the component is enabled;
    /// the finger move and finger up handlers do nothing.
    /// </summary>
    void OnEnable()
    {
        FingerGestures.OnFingerDown += FingerGestures_OnFingerDown;
        FingerGestures.OnFingerUp += FingerGestures_OnFingerUp;
        FingerGestures.OnFingerMoveBegin += FingerGestures_OnFingerMoveBegin;
        FingerGestures.OnFingerMove += FingerGestures_OnFingerMove;
        FingerGestures.OnFingerMoveEnd += FingerGestures_OnFingerMoveEnd;
        FingerGestures.OnTap += FingerGestures_OnTap;

        FingerGestures.OnFingerDragBegin += FingerGestures_OnFingerDragBegin;
        FingerGestures.OnFingerDragMove += FingerGestures_OnFingerDragMove;
        FingerGestures.OnFingerDragEnd += FingerGestures_OnFingerDragEnd;
    }

    void FingerGestures_OnFingerDragEnd(int fingerIndex, Vector2 fingerPos)
    {
        if (focusedObject == null)
        {
            return;
        }

        ScrollingList sl = focusedObject.GetComponent<ScrollingList>();
        if (sl != null)
        {
            sl.DragEnd();
        }
    }

    void FingerGestures_OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        if (focusedObject == null)
        {
            return;
        }

        ScrollingList sl = focusedObject.GetComponent<ScrollingList>();
        if (sl != null)
        {
            sl.MoveBy(delta, false);
        }
    }

    void FingerGestures_OnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
    {
        GameObject pickedObject = PickObject(startPos);
        if (pickedObject == null)
        {
            return;
        }

        // Only a hit whose direct parent has a ScrollingList counts; a hit on the list itself or
        // on a deeper child clears the focus.
        if (pickedObject.transform.parent != null && pickedObject.transform.parent.GetComponent<ScrollingList>() != null)
        {
            focusedObject = pickedObject.transform.parent.GetComponent<ScrollingList>().gameObject;
        }
        else
        {
            Debug.Log("");
            focusedObject = null;
        }
    }

    void FingerGestures_OnTap(Vector2 fingerPos)
    {
        GameObject pickedObject = PickObject(fingerPos);
        if (pickedObject == null)
        {
            return;
        }

        if (pickedObject.transform.parent != null && pickedObject.transform.parent.GetComponent<ScrollingList>() != null)
        {
            pickedObject.transform.parent.GetComponent<ScrollingList>().ItemPicked(pickedObject);
        }
    }

    void FingerGestures_OnFingerMoveEnd(int fingerIndex, Vector2 fingerPos)
    {

    }

    void FingerGestures_OnFingerMove(int fingerIndex, Vector2 fingerPos)
    {

    }

    void FingerGestures_OnFingerMoveBegin(int fingerIndex, Vector2 fingerPos)
    {

    }

    void FingerGestures_OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
    {

    }

    void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        GameObject pickedObject = PickObject(fingerPos);
        if (pickedObject == null)
        {
            return;
        }

        if (pickedObject.transform.parent != null && pickedObject.transform.parent.GetComponent<ScrollingList>() != null)
        {
            pickedObject.transform.parent.GetComponent<ScrollingList>().FingerDown();
        }
    }

    /// <summary>
    /// Returns the GameObject of the nearest collider hit by a ray from the main camera through the
    /// screen point, or null when nothing is hit.
    /// </summary>
    public static GameObject PickObject(Vector2 screenPos)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPos);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit))
        {
            return hit.collider.gameObject;
        }

        return null;
    }

}
