// Stand-in for Futile's FContainer and FStage, written for this project from the game's calls.
// Children are kept in draw order: later children are drawn on top.
using System.Collections.Generic;

public class FContainer : FNode
{
    private readonly List<FNode> _childNodes = new List<FNode>();

    /// <summary>
    /// Adding a child again moves it to the end, on top of its siblings.
    /// </summary>
    public void AddChild(FNode node)
    {
        if (node.container == this)
        {
            _childNodes.Remove(node);
            _childNodes.Add(node);
            return;
        }

        node.RemoveFromContainer();
        _childNodes.Add(node);
        node.HandleAddedToContainer(this);
    }

    public void RemoveChild(FNode node)
    {
        if (node.container == this)
        {
            _childNodes.Remove(node);
            node.HandleRemovedFromContainer();
        }
    }

    public int GetChildCount()
    {
        return _childNodes.Count;
    }

    public FNode GetChildAt(int index)
    {
        return _childNodes[index];
    }

    public override void HandleAddedToStage()
    {
        base.HandleAddedToStage();
        foreach (FNode child in _childNodes.ToArray())
        {
            child.HandleAddedToStage();
        }
    }

    public override void HandleRemovedFromStage()
    {
        base.HandleRemovedFromStage();
        foreach (FNode child in _childNodes.ToArray())
        {
            child.HandleRemovedFromStage();
        }
    }
}

/// <summary>
/// The root container; everything under it is on the stage.
/// </summary>
public class FStage : FContainer
{
    public FStage()
    {
        renderer = new FRenderer();
        HandleAddedToStage();
    }

    public FRenderer renderer { get; private set; }
}

/// <summary>
/// Drawing pixels is a renderer's work and is not rebuilt.
/// </summary>
public class FRenderer
{
    public void Clear()
    {
    }
}
