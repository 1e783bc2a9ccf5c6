/*
 * Room is a Futile container that stacks four layer containers, puts a down-arrow button on its
 * top layer and keeps a list of hotspots. When it is added to a container it loads the atlases for
 * its name, moves the shared Inventory onto its top layer, wires the arrow's release handler,
 * registers for multi-touch and starts the room's sound loop. Removal takes back the touch
 * registration, inventory, arrow handler and atlases, and clears nodeToMove. A release of the
 * arrow sends play back to a hallway chosen from GameManager state and the room name. Update
 * animates an animated background if one is set, then lets held keys move, scale, rotate or hide
 * nodeToMove.
 */
using System.Collections.Generic;
using Assets.Scripts.Entities;
using Assets.Scripts.Managers;
using Assets.Scripts.Utilities;
using UnityEngine;

namespace Assets.Scripts.Rooms
{
    /// <summary>
    /// background and animatedBackground start null, so whichever the Place method uses must be
    /// assigned first, since that method dereferences it.
    /// </summary>
    internal class Room : FContainer, FMultiTouchableInterface
    {
        protected AnimatedSprite animatedBackground;
        /// <summary>
        /// The name keys the atlases loaded and unloaded, the sound loop and the "shortHallway"
        /// check in DownArrowReleased.
        /// </summary>
        protected string name = string.Empty;
        protected FSprite background;
        protected FContainer bottomLayer;
        protected FContainer middleLayer;
        protected FContainer topLayer;
        protected FContainer overlayLayer;
        protected FButton downArrow;
        protected FButton upArrow;
        /// <summary>
        /// Only ProcessInput acts on this node; this class never assigns it and only sets it back
        /// to null on removal.
        /// </summary>
        protected FNode nodeToMove;
        protected bool bInWindowView;
        protected bool bRoomEnabled;
        protected bool bCanLeaveRoom;
        /// <summary>
        /// This is read once from Helper when the room is built and scales sprites and the arrow's
        /// offset.
        /// </summary>
        protected float scaleFactor = Helper.Instance.ScaleFactor;
        protected List<Hotspot> hotspots;

        public Room(string roomName)
        {
            name = roomName;

            // The layers are added bottom to top, so later layers draw over earlier ones and the
            // arrow on topLayer sits above any background on bottomLayer.
            bottomLayer = new FContainer();
            AddChild(bottomLayer);

            middleLayer = new FContainer();
            AddChild(middleLayer);

            topLayer = new FContainer();
            AddChild(topLayer);

            overlayLayer = new FContainer();
            AddChild(overlayLayer);

            downArrow = new FButton("DownArrow_Up.png", "DownArrow_Down.png");
            downArrow.scale *= scaleFactor;
            // Futile's origin is the screen center, so -halfHeight is the bottom edge; with
            // scaleFactor 2 the arrow sits 70 units above it.
            downArrow.y = -Futile.screen.halfHeight + (35f * scaleFactor);
            topLayer.AddChild(downArrow);

            hotspots = new List<Hotspot>();
        }

        /// <summary>
        /// Backgrounds are anchored top-left, so the center is x plus half the width and y minus
        /// half the height. A 960x640 background at (-480, 320) gives (0, 0). The animated
        /// background wins over the static one, and with neither the result is zero.
        /// </summary>
        public Vector2 RoomCenter
        {
            get
            {
                Vector2 result = Vector2.zero;

                if (animatedBackground != null)
                {
                    result = new Vector2(animatedBackground.x + (animatedBackground.Width / 2f), animatedBackground.y - (animatedBackground.Height / 2f));
                }
                else if (background != null)
                {
                    result = new Vector2(background.x + (background.width / 2f), background.y - (background.height / 2f));
                }

                return result;
            }
        }

        public bool InWindowView
        {
            get { return bInWindowView; }
            set { bInWindowView = value; }
        }

        public bool Enabled
        {
            get { return bRoomEnabled; }
            set { bRoomEnabled = value; }
        }

        public bool CanLeaveRoom
        {
            get { return bCanLeaveRoom; }
            set { bCanLeaveRoom = value; }
        }

        public string Name 
        { 
            get { return name; } 
        }

        public override void HandleAddedToContainer(FContainer container)
        {
			AtlasManager.Instance.LoadAtlases(name);
            base.HandleAddedToContainer(container);

            // Move the inventory to the top layer
            topLayer.AddChild(Inventory.Instance);
            Inventory.Instance.SetDownArrow(ref downArrow);

            downArrow.SignalRelease += DownArrowReleased;

            // The flag is set on every add, so a room re-added after being disabled starts enabled
            // again.
            bRoomEnabled = true;
            Futile.touchManager.AddMultiTouchTarget(this);

			SoundManager.Instance.PlayRoomLoop(name);
        }

        public override void HandleRemovedFromContainer()
        {
            base.HandleRemovedFromContainer();

            Futile.touchManager.RemoveMultiTouchTarget(this);
            Inventory.Instance.RemoveFromContainer();
            // Add subscribes again each time, so without this a re-added room would run the
            // handler twice per release.
            downArrow.SignalRelease -= DownArrowReleased;

			AtlasManager.Instance.UnloadAtlases(name);

            nodeToMove = null;
        }

        protected virtual void DownArrowReleased(FButton obj)
        {
            // All of these must hold. alpha must be exactly 1, so an arrow that is fading in or
            // out ignores releases.
            if (GameManager.Instance.InteractionEnabled && bRoomEnabled && downArrow.alpha == 1f && !bInWindowView && !HintManager.Instance.Enabled)
            {
                // A pending "long" return wins. Otherwise the short hallway goes back to the long
                // one and every other room goes back to the short one. For example, a room named
                // "kitchen" with HallwayToReturnTo "short" calls BackToShortHallwayGeneric.
                if (GameManager.Instance.HallwayToReturnTo == "long")
                {
                    GameManager.Instance.BackToLongHallwayGeneric();
                }
                else if (name == "shortHallway")
                {
                    GameManager.Instance.BackToLongHallwayGeneric();
                }
                else
                {
                    GameManager.Instance.BackToShortHallwayGeneric();
                }

                // The click plays only when a navigation call was made.
                SoundManager.Instance.PlaySFX("arrowClick", 0.5f);
            }
        }

        /// <summary>
        /// Derived rooms can detach the default handler. Calls to this and AddArrowSignal must stay
        /// paired, or the handler runs twice or not at all.
        /// </summary>
        protected void RemoveArrowSignal()
        {
            downArrow.SignalRelease -= DownArrowReleased;
        }

        protected void AddArrowSignal()
        {
            downArrow.SignalRelease += DownArrowReleased;
        }

        /// <summary>
        /// This does nothing by default, though the room is a touch target while it is in a
        /// container.
        /// </summary>
        public virtual void HandleMultiTouch(FTouch[] touches)
        {

        }

        protected void PlaceBackground()
        {
            background.anchorX = 0f;
            background.anchorY = 1f;
            background.x = -Futile.screen.halfWidth;
            background.y = Futile.screen.halfHeight;
            background.scale *= scaleFactor;
            bottomLayer.AddChild(background);
            // The arrow is centered horizontally on the background's width as read after scaling.
            downArrow.x = background.x + (background.width / 2f);
        }

        protected void PlaceAnimatedBackground()
        {
            animatedBackground.AnchorX = 0f;
            animatedBackground.AnchorY = 1f;
            animatedBackground.x = -Futile.screen.halfWidth;
            animatedBackground.y = Futile.screen.halfHeight;
            animatedBackground.Scale *= scaleFactor;
            bottomLayer.AddChild(animatedBackground);
            downArrow.x = animatedBackground.x + animatedBackground.HalfWidth;
        }

        /// <summary>
        /// This places the sprite like PlaceBackground but neither adds it to a layer nor moves the
        /// arrow, so the caller must add it.
        /// </summary>
        protected void PlaceAnotherBackground(FSprite bg)
        {
            bg.anchorX = 0;
            bg.anchorY = 1;
            bg.x = -Futile.screen.halfWidth;
            bg.y = Futile.screen.halfHeight;
            bg.scale *= scaleFactor;
        }

        /// <summary>
        /// The null check keeps the first match even though the loop runs on. The result is null
        /// when no hotspot has that name.
        /// </summary>
        public Hotspot GetHotspotByName(string theName)
        {
            Hotspot hotspotToBeReturned = null;

            foreach (Hotspot hotspot in hotspots)
            {
                if (hotspotToBeReturned == null && hotspot.Name == theName)
                {
                    hotspotToBeReturned = hotspot;
                }
            }

            return hotspotToBeReturned;
        }

        public void RemoveHotspot(Hotspot hotspot, bool scaleAndFade = true)
        {
            // The hotspot leaves the list at once, so GetHotspotByName no longer finds it while it
            // fades.
            hotspots.Remove(hotspot);

            if (scaleAndFade)
            {
                // Over 0.25 seconds it fades to alpha 0 and grows by 0.5 scale, then
                // RemoveTweenComplete detaches it.
                Go.to(hotspot, .25f, new TweenConfig()
                    .floatProp("alpha", 0f, false)
                    .floatProp("scale", hotspot.scale + .5f, false)
                    .onComplete(RemoveTweenComplete));
            }
            else
            {
                hotspot.RemoveFromContainer();
            }
        }

        private void RemoveTweenComplete(AbstractTween tween)
        {
            // The cast relies on the tween having been made by RemoveHotspot with a Hotspot
            // target.
            Hotspot hotspot = ((tween as Tween).target as Hotspot);
            hotspot.RemoveFromContainer();
        }

        /// <summary>
        /// GetKey is true on every frame a key is held, so a held key moves the node 1 unit, scales
        /// it by 0.02 or rotates it by 1 per frame. Up beats down and left beats right when both
        /// are held. G uses GetKeyUp, so it toggles once per release.
        /// </summary>
        private void ProcessInput()
        {
            if (nodeToMove != null)
            {
                if (Input.GetKey(KeyCode.UpArrow))
                {
                    nodeToMove.y += 1;
                    Debug.Log(nodeToMove.x + " || " + nodeToMove.y);
                }
                else if (Input.GetKey(KeyCode.DownArrow))
                {
                    nodeToMove.y -= 1;
                    Debug.Log(nodeToMove.x + " || " + nodeToMove.y);
                }

                if (Input.GetKey(KeyCode.LeftArrow))
                {
                    nodeToMove.x -= 1;
                    Debug.Log(nodeToMove.x + " || " + nodeToMove.y);
                }
                else if (Input.GetKey(KeyCode.RightArrow))
                {
                    nodeToMove.x += 1;
                    Debug.Log(nodeToMove.x + " || " + nodeToMove.y);
                }

                if (Input.GetKeyUp(KeyCode.G))
                {
                    nodeToMove.isVisible = !nodeToMove.isVisible;
                }

                if (Input.GetKey(KeyCode.E))
                {
                    nodeToMove.scale += 0.02f;
                    Debug.Log("SCALE: " + nodeToMove.scale);
                }
                else if (Input.GetKey(KeyCode.Q))
                {
                    nodeToMove.scale -= 0.02f;
                    Debug.Log("SCALE: " + nodeToMove.scale);
                }

                if (Input.GetKey(KeyCode.R))
                {
                    nodeToMove.rotation += 1;
                    Debug.Log("ROTATION: " + nodeToMove.rotation);
                }
            }
        }

        /// <summary>
        /// Each call advances the animated background, if any, before handling keys.
        /// </summary>
        public virtual void Update()
        {
            if (animatedBackground != null)
            {
                animatedBackground.Animate();
            }

            ProcessInput();
        }
    }
}
