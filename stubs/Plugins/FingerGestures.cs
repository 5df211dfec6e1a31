// Stand-in for the FingerGestures input plug-in: the static gesture events the game subscribes to,
// raised by the host from its own input through the Raise methods; an exception a handler throws is
// logged, as Unity logs one from the plug-in's Update, and the host goes on.
using System;
using UnityEngine;

public abstract class FingerGestures : MonoBehaviour {
    public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
    public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);
    public delegate void FingerMoveEventHandler(int fingerIndex, Vector2 fingerPos);
    public delegate void FingerDragBeginEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 startPos);
    public delegate void FingerDragMoveEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 delta);
    public delegate void FingerDragEndEventHandler(int fingerIndex, Vector2 fingerPos);
    public delegate void TapEventHandler(Vector2 fingerPos);

    public static event FingerDownEventHandler OnFingerDown;
    public static event FingerUpEventHandler OnFingerUp;
    public static event FingerMoveEventHandler OnFingerMoveBegin;
    public static event FingerMoveEventHandler OnFingerMove;
    public static event FingerMoveEventHandler OnFingerMoveEnd;
    public static event FingerDragBeginEventHandler OnFingerDragBegin;
    public static event FingerDragMoveEventHandler OnFingerDragMove;
    public static event FingerDragEndEventHandler OnFingerDragEnd;
    public static event TapEventHandler OnTap;

    static void Deliver(Action raise) {
        try {
            raise();
        } catch (Exception e) {
            Engine.LogException(e);
        }
    }

    public static void RaiseFingerDown(int fingerIndex, Vector2 fingerPos) {
        Deliver(delegate { if (OnFingerDown != null) OnFingerDown(fingerIndex, fingerPos); });
    }

    public static void RaiseFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown) {
        Deliver(delegate { if (OnFingerUp != null) OnFingerUp(fingerIndex, fingerPos, timeHeldDown); });
    }

    public static void RaiseFingerMoveBegin(int fingerIndex, Vector2 fingerPos) {
        Deliver(delegate { if (OnFingerMoveBegin != null) OnFingerMoveBegin(fingerIndex, fingerPos); });
    }

    public static void RaiseFingerMove(int fingerIndex, Vector2 fingerPos) {
        Deliver(delegate { if (OnFingerMove != null) OnFingerMove(fingerIndex, fingerPos); });
    }

    public static void RaiseFingerMoveEnd(int fingerIndex, Vector2 fingerPos) {
        Deliver(delegate { if (OnFingerMoveEnd != null) OnFingerMoveEnd(fingerIndex, fingerPos); });
    }

    public static void RaiseFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos) {
        Deliver(delegate { if (OnFingerDragBegin != null) OnFingerDragBegin(fingerIndex, fingerPos, startPos); });
    }

    public static void RaiseFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta) {
        Deliver(delegate { if (OnFingerDragMove != null) OnFingerDragMove(fingerIndex, fingerPos, delta); });
    }

    public static void RaiseFingerDragEnd(int fingerIndex, Vector2 fingerPos) {
        Deliver(delegate { if (OnFingerDragEnd != null) OnFingerDragEnd(fingerIndex, fingerPos); });
    }

    public static void RaiseTap(Vector2 fingerPos) {
        Deliver(delegate { if (OnTap != null) OnTap(fingerPos); });
    }
}
