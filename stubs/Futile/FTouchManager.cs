// Stand-in for Futile's touch manager, written for this project from the game's calls. Each frame
// it turns the engine's mouse into one touch in stage coordinates. A touch that begins goes to the
// single-touch targets, highest touchPriority first and then the one drawn on top first, until one
// takes it; that one alone gets the rest of the touch. Then every multi-touch target gets the
// frame's touches. Targets added during a dispatch take part from the next frame; one removed
// during a dispatch gets nothing more.
using System.Collections.Generic;
using UnityEngine;

public class FTouchManager
{
    private readonly List<FSingleTouchableInterface> _singleTouchables = new List<FSingleTouchableInterface>();
    private readonly List<FMultiTouchableInterface> _multiTouchables = new List<FMultiTouchableInterface>();
    private FSingleTouchableInterface _touchOwner;
    private Vector2 _lastPosition;

    public void AddSingleTouchTarget(FSingleTouchableInterface touchable)
    {
        if (!_singleTouchables.Contains(touchable))
        {
            _singleTouchables.Add(touchable);
        }
    }

    public void RemoveSingleTouchTarget(FSingleTouchableInterface touchable)
    {
        _singleTouchables.Remove(touchable);
    }

    public void AddMultiTouchTarget(FMultiTouchableInterface touchable)
    {
        if (!_multiTouchables.Contains(touchable))
        {
            _multiTouchables.Add(touchable);
        }
    }

    public void RemoveMultiTouchTarget(FMultiTouchableInterface touchable)
    {
        _multiTouchables.Remove(touchable);
    }

    public void Update()
    {
        // Only the mouse's left button is read, as a single touch; Futile also reads
        // Input.touches, which this stub never does.
        FTouch touch = new FTouch();
        touch.position = new Vector2(Input.mousePosition.x - Futile.screen.originX, Input.mousePosition.y - Futile.screen.originY);
        touch.deltaPosition = new Vector2(touch.position.x - _lastPosition.x, touch.position.y - _lastPosition.y);
        touch.deltaTime = Time.deltaTime;
        touch.tapCount = 1;

        if (Input.GetMouseButtonDown(0))
        {
            touch.phase = TouchPhase.Began;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            touch.phase = TouchPhase.Ended;
        }
        else if (Input.GetMouseButton(0))
        {
            bool moved = touch.deltaPosition.x != 0f || touch.deltaPosition.y != 0f;
            touch.phase = moved ? TouchPhase.Moved : TouchPhase.Stationary;
        }
        else
        {
            return;
        }
        _lastPosition = touch.position;

        DispatchSingleTouch(touch);

        foreach (FMultiTouchableInterface touchable in _multiTouchables.ToArray())
        {
            if (_multiTouchables.Contains(touchable))
            {
                touchable.HandleMultiTouch(new FTouch[] { touch });
            }
        }
    }

    private void DispatchSingleTouch(FTouch touch)
    {
        if (touch.phase == TouchPhase.Began)
        {
            _touchOwner = null;
            List<FSingleTouchableInterface> candidates = new List<FSingleTouchableInterface>(_singleTouchables);
            Dictionary<FNode, int> drawOrder = new Dictionary<FNode, int>();
            NumberInDrawOrder(Futile.stage, drawOrder);
            // Since every touchPriority here is 0, the first comparison never decides, and the
            // order comes wholly from the stage walk. Futile instead ranks targets by the depth it
            // keeps in touchPriority.
            candidates.Sort((a, b) => a.touchPriority != b.touchPriority ? b.touchPriority.CompareTo(a.touchPriority) : Order(b, drawOrder).CompareTo(Order(a, drawOrder)));

            foreach (FSingleTouchableInterface touchable in candidates)
            {
                if (_singleTouchables.Contains(touchable) && touchable.HandleSingleTouchBegan(touch))
                {
                    _touchOwner = touchable;
                    break;
                }
            }
        }
        else if (_touchOwner != null && _singleTouchables.Contains(_touchOwner))
        {
            if (touch.phase == TouchPhase.Moved)
            {
                _touchOwner.HandleSingleTouchMoved(touch);
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                FSingleTouchableInterface owner = _touchOwner;
                _touchOwner = null;
                owner.HandleSingleTouchEnded(touch);
            }
            else if (touch.phase == TouchPhase.Canceled)
            {
                FSingleTouchableInterface owner = _touchOwner;
                _touchOwner = null;
                owner.HandleSingleTouchCanceled(touch);
            }
        }
    }

    private static int Order(FSingleTouchableInterface touchable, Dictionary<FNode, int> drawOrder)
    {
        int order;
        FNode node = touchable as FNode;
        return node != null && drawOrder.TryGetValue(node, out order) ? order : -1;
    }

    private static void NumberInDrawOrder(FNode node, Dictionary<FNode, int> drawOrder)
    {
        drawOrder[node] = drawOrder.Count;
        FContainer container = node as FContainer;
        if (container != null)
        {
            for (int i = 0; i < container.GetChildCount(); i++)
            {
                NumberInDrawOrder(container.GetChildAt(i), drawOrder);
            }
        }
    }
}
