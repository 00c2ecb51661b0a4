// Stand-in for FingerGestures 2 (the gesture library, not available here): its static gesture events,
// raised by the console player's touch, drag, pinch and two-finger tap commands.
using UnityEngine;

public static class FingerGestures
{
    public delegate void TapEventHandler(Vector2 fingerPos);
    public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
    public delegate void FingerMoveEventHandler(int fingerIndex, Vector2 fingerPos);
    public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);
    public delegate void FingerDragMoveEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 delta);
    public delegate void FingerDragEndEventHandler(int fingerIndex, Vector2 fingerPos);
    public delegate void DragBeginEventHandler(Vector2 fingerPos, Vector2 startPos);
    public delegate void DragMoveEventHandler(Vector2 fingerPos, Vector2 delta);
    public delegate void DragEndEventHandler(Vector2 fingerPos);
    public delegate void PinchMoveEventHandler(Vector2 fingerPos1, Vector2 fingerPos2, float delta);
    public delegate void PinchEndEventHandler(Vector2 fingerPos1, Vector2 fingerPos2);

    public static event TapEventHandler OnTap, OnTwoFingerTap;
    public static event FingerDownEventHandler OnFingerDown;
    public static event FingerMoveEventHandler OnFingerMove;
    public static event FingerUpEventHandler OnFingerUp;
    public static event FingerDragMoveEventHandler OnFingerDragMove;
    public static event FingerDragEndEventHandler OnFingerDragEnd;
    public static event DragBeginEventHandler OnDragBegin;
    public static event DragMoveEventHandler OnDragMove;
    public static event DragEndEventHandler OnDragEnd;
    public static event PinchMoveEventHandler OnPinchMove;
    public static event PinchEndEventHandler OnPinchEnd;

    public static void RaiseOnTwoFingerTap(Vector2 pos) { if (OnTwoFingerTap != null) OnTwoFingerTap(pos); }

    /// The player's gestures, raised in the order the library raises them.
    public static void Touch(Vector2 pos)
    {
        if (OnFingerDown != null) OnFingerDown(0, pos);
        // Held time is always 0.1 here; the library reports how long the finger was really down.
        if (OnFingerUp != null) OnFingerUp(0, pos, 0.1f);
        if (OnTap != null) OnTap(pos);
    }

    public static void Drag(Vector2 from, Vector2 delta, int steps, System.Action<Vector2> moved)
    {
        if (OnFingerDown != null) OnFingerDown(0, from);
        if (OnDragBegin != null) OnDragBegin(from, from);
        var pos = from;
        for (int i = 0; i < steps; i++)
        {
            var step = delta / steps;
            pos += step;
            if (OnFingerMove != null) OnFingerMove(0, pos);
            if (OnFingerDragMove != null) OnFingerDragMove(0, pos, step);
            if (OnDragMove != null) OnDragMove(pos, step);
            moved(pos);
            StandIn.Frame();
        }
        if (OnFingerDragEnd != null) OnFingerDragEnd(0, pos);
        if (OnDragEnd != null) OnDragEnd(pos);
        if (OnFingerUp != null) OnFingerUp(0, pos, steps * StandIn.FrameStep);
    }

    public static void Pinch(Vector2 center, float delta)
    {
        // Fingers always sit 100 apart on a horizontal line, whatever the delta; the library gives
        // the real finger positions.
        var a = center - new Vector2(50, 0);
        var b = center + new Vector2(50, 0);
        if (OnPinchMove != null) OnPinchMove(a, b, delta);
        if (OnPinchEnd != null) OnPinchEnd(a, b);
    }

    public static void TwoFingerTap(Vector2 pos) { RaiseOnTwoFingerTap(pos); }

    /// A new scene starts with no listeners left from the old one's destroyed objects.
    public static void Clear()
    {
        OnTap = OnTwoFingerTap = null; OnFingerDown = null; OnFingerMove = null; OnFingerUp = null;
        OnFingerDragMove = null; OnFingerDragEnd = null; OnDragBegin = null; OnDragMove = null; OnDragEnd = null;
        OnPinchMove = null; OnPinchEnd = null;
    }
}
