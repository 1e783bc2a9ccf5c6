/*
 * A screen that shows a rotated reference image with named hotspots over it. Releasing the left
 * mouse button inside a hotspot adds the item of that name to the Inventory. Enable and Disable
 * show or hide the screen and move it on or off the visible area. Update must be called for clicks
 * to be checked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Entities;

namespace Assets.Scripts.Utilities
{
    class CheatScreen : FContainer
    {
        private FSprite bg;

        /// <summary>
        /// Holds the same hotspots that are added as children, so ProcessInput can test them
        /// without walking the display tree.
        /// </summary>
        private List<Hotspot> hotspots;

        public CheatScreen()
        {
            scale *= Helper.Instance.ScaleFactor;

            bg = new FSprite("CheatScreen.png");
            bg.rotation = 90;
            bg.scale *= Helper.Instance.ScaleFactor;
            // With a 90° rotation the image's height spans horizontally, so these offsets put its
            // corner at the screen's top-left.
            bg.x = -Futile.screen.halfWidth + bg.height / 2;
            bg.y = Futile.screen.halfHeight - bg.width / 2;
            AddChild(bg);

            hotspots = new List<Hotspot>();

            // The name given here is the exact string passed to Inventory.AddItem when this box is
            // clicked.
            Hotspot treat = new Hotspot("treat");
            treat.SetBoundingBox(-484, 228, 109, 140);
            hotspots.Add(treat);
            AddChild(treat);

            Hotspot hookStringAndWorms = new Hotspot("hookStringAndWorms");
            hookStringAndWorms.SetBoundingBox(-352, 203, 116, 141);
            hotspots.Add(hookStringAndWorms);
            AddChild(hookStringAndWorms);

            Hotspot charger = new Hotspot("charger");
            charger.SetBoundingBox(-203, 188, 204, 168);
            hotspots.Add(charger);
            AddChild(charger);

            Hotspot wrench = new Hotspot("wrench");
            wrench.SetBoundingBox(32, 223, 134, 130);
            hotspots.Add(wrench);
            AddChild(wrench);

            Hotspot cellPhoneBattery = new Hotspot("cellPhoneBattery");
            cellPhoneBattery.SetBoundingBox(195, 191, 114, 94);
            hotspots.Add(cellPhoneBattery);
            AddChild(cellPhoneBattery);

            Hotspot ironKey = new Hotspot("ironKey");
            ironKey.SetBoundingBox(309, 235, 134, 113);
            hotspots.Add(ironKey);
            AddChild(ironKey);

            Hotspot hookAndString = new Hotspot("hookAndString");
            hookAndString.SetBoundingBox(-471, -28, 167, 186);
            hotspots.Add(hookAndString);
            AddChild(hookAndString);

            Hotspot bananas = new Hotspot("bananas");
            bananas.SetBoundingBox(-225, 9, 174, 131);
            hotspots.Add(bananas);
            AddChild(bananas);

            Hotspot fishHook = new Hotspot("fishHook");
            fishHook.SetBoundingBox(-13f, 62, 91, 120);
            hotspots.Add(fishHook);
            AddChild(fishHook);

            Hotspot wormAndHook = new Hotspot("wormAndHook");
            wormAndHook.SetBoundingBox(45, -80, 104, 150);
            hotspots.Add(wormAndHook);
            AddChild(wormAndHook);

            Hotspot coat = new Hotspot("coat");
            coat.SetBoundingBox(179, -86, 99, 210);
            hotspots.Add(coat);
            AddChild(coat);

            Hotspot cellPhoneWithoutBattery = new Hotspot("cellPhoneWithoutBattery");
            cellPhoneWithoutBattery.SetBoundingBox(286, 0, 180, 163);
            hotspots.Add(cellPhoneWithoutBattery);
            AddChild(cellPhoneWithoutBattery);

            Hotspot fish = new Hotspot("fish");
            fish.SetBoundingBox(-470, -144, 143, 76);
            hotspots.Add(fish);
            AddChild(fish);

            Hotspot birdSeed = new Hotspot("birdSeed");
            birdSeed.SetBoundingBox(-268, -165, 159, 133);
            hotspots.Add(birdSeed);
            AddChild(birdSeed);

            Hotspot wormFarm = new Hotspot("wormFarm");
            wormFarm.SetBoundingBox(-75, -183, 160, 114);
            hotspots.Add(wormFarm);
            AddChild(wormFarm);

            Hotspot oldHat = new Hotspot("oldHat");
            oldHat.SetBoundingBox(304, -192, 156, 177);
            hotspots.Add(oldHat);
            AddChild(oldHat);

            Hotspot cellPhone = new Hotspot("cellPhone");
            cellPhone.SetBoundingBox(-488, -367, 196, 168);
            hotspots.Add(cellPhone);
            AddChild(cellPhone);

            Hotspot metalKey = new Hotspot("metalKey");
            metalKey.SetBoundingBox(-260, -309, 153, 127);
            hotspots.Add(metalKey);
            AddChild(metalKey);

            Hotspot cleaningSupplies = new Hotspot("cleaningSupplies");
            cleaningSupplies.SetBoundingBox(-73, -380, 170, 166);
            hotspots.Add(cleaningSupplies);
            AddChild(cleaningSupplies);

            Hotspot _string = new Hotspot("string");
            _string.SetBoundingBox(133, -308, 102, 141);
            hotspots.Add(_string);
            AddChild(_string);
        }

        public void Disable()
        {
            isVisible = false;
            // Moves the container 1024 units left as well as hiding it; Enable returns it to x =
            // 0.
            this.x = -1024;
        }

        public void Enable()
        {
            isVisible = true;
            this.x = 0;
        }

        /// <summary>
        /// Input is polled whenever Update runs, whether the screen is visible or not.
        /// </summary>
        private void ProcessInput()
        {
            if (Input.GetMouseButtonUp(0))
            {
                foreach (Hotspot h in hotspots)
                {
                    // Shifts the mouse's pixel position so that (512, 384) becomes (0, 0). For
                    // example, (612, 484) becomes (100, 100).
                    Vector2 p = new Vector2(Input.mousePosition.x - 512, Input.mousePosition.y - 384);

                    // Every hotspot whose box contains the point adds its item, so overlapping
                    // boxes add several items from one click.
                    if (h.BoundingBox.Contains(p))
                    {
                        Inventory.Instance.AddItem(h.Name);
                    }
                }
            }
        }

        public void Update()
        {
            ProcessInput();
        }
    }
}
