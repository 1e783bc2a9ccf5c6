// Stand-in for Futile's FNode, written for this project from the game's calls: a position, scale,
// rotation (degrees, clockwise) and alpha in its container's space, y up. A node joins the stage
// with its container.
using System;
using UnityEngine;

public class FNode
{
    private float _x;
    private float _y;
    private float _scaleX = 1f;
    private float _scaleY = 1f;
    private float _rotation;
    private FContainer _container;

    private float _alpha = 1f;

    public bool isVisible = true;

    public float x { get { return _x; } set { _x = value; } }
    public float y { get { return _y; } set { _y = value; } }
    public float alpha { get { return _alpha; } set { _alpha = value; } }

    public float scale
    {
        get { return _scaleX; }
        set { _scaleX = value; _scaleY = value; }
    }

    public float scaleX { get { return _scaleX; } set { _scaleX = value; } }
    public float scaleY { get { return _scaleY; } set { _scaleY = value; } }
    public float rotation { get { return _rotation; } set { _rotation = value; } }

    /// <summary>
    /// Always 0 in this stub, unlike Futile, which gives a node its render depth as touch priority;
    /// so FTouchManager ranks touch targets by stage order alone.
    /// </summary>
    public int touchPriority { get { return 0; } }

    public FContainer container { get { return _container; } }

    internal bool isOnStage { get; private set; }

    public void RemoveFromContainer()
    {
        if (_container != null)
        {
            _container.RemoveChild(this);
        }
    }

    public void MoveToFront()
    {
        if (_container != null)
        {
            _container.AddChild(this);
        }
    }

    public Vector2 GlobalToLocal(Vector2 globalPoint)
    {
        Vector2 point = _container != null ? _container.GlobalToLocal(globalPoint) : globalPoint;
        return ParentToLocal(point);
    }

    public Vector2 LocalToGlobal(Vector2 localPoint)
    {
        Vector2 point = LocalToParent(localPoint);
        return _container != null ? _container.LocalToGlobal(point) : point;
    }

    private Vector2 LocalToParent(Vector2 point)
    {
        double radians = _rotation * Math.PI / 180.0;
        float cos = (float)Math.Cos(radians);
        float sin = (float)Math.Sin(radians);
        float px = point.x * _scaleX;
        float py = point.y * _scaleY;
        return new Vector2(_x + px * cos + py * sin, _y - px * sin + py * cos);
    }

    private Vector2 ParentToLocal(Vector2 point)
    {
        double radians = _rotation * Math.PI / 180.0;
        float cos = (float)Math.Cos(radians);
        float sin = (float)Math.Sin(radians);
        float qx = point.x - _x;
        float qy = point.y - _y;
        return new Vector2((qx * cos - qy * sin) / _scaleX, (qx * sin + qy * cos) / _scaleY);
    }

    public virtual void HandleAddedToContainer(FContainer container)
    {
        _container = container;
        if (container.isOnStage)
        {
            HandleAddedToStage();
        }
    }

    public virtual void HandleRemovedFromContainer()
    {
        if (isOnStage)
        {
            HandleRemovedFromStage();
        }
        _container = null;
    }

    public virtual void HandleAddedToStage()
    {
        isOnStage = true;
    }

    public virtual void HandleRemovedFromStage()
    {
        isOnStage = false;
    }

    /// <summary>
    /// True when this node and every container above it are visible.
    /// </summary>
    internal bool isVisibleOnScreen
    {
        get { return isVisible && (_container == null || _container.isVisibleOnScreen); }
    }
}
