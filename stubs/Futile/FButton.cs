// Stand-in for Futile's FButton, written for this project from the game's calls: a container
// showing its up element (its down element while pressed). It is a single-touch target while it is
// on the stage; hidden, or inside a hidden container, it takes no touch.
using UnityEngine;

public class FButton : FContainer, FSingleTouchableInterface
{
    public delegate void ButtonSignalDelegate(FButton button);

    public event ButtonSignalDelegate SignalPress;
    public event ButtonSignalDelegate SignalRelease;

    private readonly FSprite _sprite;
    private string _upElementName;
    private string _downElementName;

    public FButton(string upElementName, string downElementName)
    {
        _sprite = new FSprite(upElementName);
        AddChild(_sprite);
        SetElements(upElementName, downElementName, upElementName);
    }

    public FButton(string upElementName) : this(upElementName, upElementName)
    {
    }

    public void SetElements(string upElementName, string downElementName, string overElementName)
    {
        _upElementName = upElementName;
        _downElementName = downElementName;
        _sprite.SetElementByName(upElementName);
    }

    /// <summary>
    /// The up element's rectangle, centred, in the button's own space.
    /// </summary>
    public Rect hitRect
    {
        get { return new Rect(-_sprite.element.width / 2f, -_sprite.element.height / 2f, _sprite.element.width, _sprite.element.height); }
    }

    public override void HandleAddedToStage()
    {
        base.HandleAddedToStage();
        Futile.touchManager.AddSingleTouchTarget(this);
    }

    public override void HandleRemovedFromStage()
    {
        base.HandleRemovedFromStage();
        Futile.touchManager.RemoveSingleTouchTarget(this);
    }

    public bool HandleSingleTouchBegan(FTouch touch)
    {
        if (!isVisibleOnScreen || !hitRect.Contains(GlobalToLocal(touch.position)))
        {
            return false;
        }

        _sprite.SetElementByName(_downElementName);
        if (SignalPress != null)
        {
            SignalPress(this);
        }
        return true;
    }

    public void HandleSingleTouchMoved(FTouch touch)
    {
    }

    public void HandleSingleTouchEnded(FTouch touch)
    {
        _sprite.SetElementByName(_upElementName);
        if (hitRect.Contains(GlobalToLocal(touch.position)) && SignalRelease != null)
        {
            SignalRelease(this);
        }
    }

    public void HandleSingleTouchCanceled(FTouch touch)
    {
        _sprite.SetElementByName(_upElementName);
    }
}
