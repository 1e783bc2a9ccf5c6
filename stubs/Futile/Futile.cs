// Stand-in for Futile's entry point, written for this project from the game's calls: a
// MonoBehaviour whose Init makes the screen, stage, atlas manager and touch manager; its Update
// runs the touch manager once a frame.
using UnityEngine;

public class Futile : MonoBehaviour
{
    public static Futile instance;
    public static FScreen screen;
    public static FStage stage;
    public static FAtlasManager atlasManager;
    public static FTouchManager touchManager;
    public static bool shouldRemoveAtlasElementFileExtensions = true;

    void Awake()
    {
        instance = this;
    }

    public void Init(FutileParams futileParams)
    {
        screen = new FScreen(futileParams);
        atlasManager = new FAtlasManager();
        touchManager = new FTouchManager();
        stage = new FStage();
    }

    void Update()
    {
        if (touchManager != null)
        {
            touchManager.Update();
        }
    }
}

public class FutileParams
{
    public bool supportsLandscapeLeft;
    public bool supportsLandscapeRight;
    public bool supportsPortrait;
    public bool supportsPortraitUpsideDown;
    public bool shouldLerpToNearestResolutionLevel = true;
    public Vector2 origin = new Vector2(0.5f, 0.5f);
    public float resolutionLevelMaxLength;
    public float displayScale = 1f;
    public float resourceScale = 1f;
    public string resourceSuffix = string.Empty;

    public FutileParams(bool supportsLandscapeLeft, bool supportsLandscapeRight, bool supportsPortrait, bool supportsPortraitUpsideDown)
    {
        this.supportsLandscapeLeft = supportsLandscapeLeft;
        this.supportsLandscapeRight = supportsLandscapeRight;
        this.supportsPortrait = supportsPortrait;
        this.supportsPortraitUpsideDown = supportsPortraitUpsideDown;
    }

    public void AddResolutionLevel(float maxLength, float displayScale, float resourceScale, string resourceSuffix)
    {
        resolutionLevelMaxLength = maxLength;
        this.displayScale = displayScale;
        this.resourceScale = resourceScale;
        this.resourceSuffix = resourceSuffix;
    }
}

/// <summary>
/// The engine's screen in pixels. The stage's origin sits at the params' origin (0.5, 0.5 puts it
/// at the centre), y up.
/// </summary>
public class FScreen
{
    public FScreen(FutileParams futileParams)
    {
        width = Screen.width;
        height = Screen.height;
        halfWidth = width / 2f;
        halfHeight = height / 2f;
        originX = futileParams.origin.x * width;
        originY = futileParams.origin.y * height;
    }

    public float width { get; private set; }
    public float height { get; private set; }
    public float halfWidth { get; private set; }
    public float halfHeight { get; private set; }
    public float originX { get; private set; }
    public float originY { get; private set; }
}
