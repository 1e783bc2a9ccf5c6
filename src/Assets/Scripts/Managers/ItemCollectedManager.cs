/*
 * Shows a pop-up for a collected item. It is made of an aura and an item sprite held in this
 * container, and the item grows while the whole container fades out. GotItem starts a display only
 * when none is active and otherwise queues the name. When the fade finishes, its callback FadedOut
 * clears the active state and passes the oldest queued name back to GotItem. Update spins the aura
 * only while a display is active, so the owner must call it each frame for the aura to turn.
 */
using Assets.Scripts.Utilities;
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.Managers
{
    class ItemCollectedManager : FContainer
    {
        /// <summary>
        /// Empty whenever no item is on screen; GotItem compares against it so the name currently
        /// shown is not queued again.
        /// </summary>
        string itemBeingShown = string.Empty;
        /// <summary>
        /// First in, first out: GotItem appends names and FadedOut takes them from index 0. Only
        /// the on-screen name is filtered, so duplicates of other names are kept.
        /// </summary>
        List<string> queuedItems;
        /// <summary>
        /// True from the start of a display until the fade tween completes; while true, new names
        /// are queued instead of shown.
        /// </summary>
        bool bActivated = false;

        FSprite aura;

        FSprite item;

        public ItemCollectedManager()
        {
            aura = new FSprite("Collected_Aura.png");
            aura.scale *= Helper.Instance.ScaleFactor;
            AddChild(aura);

            item = new FSprite("Collected_BananaBunch.png");
            item.scale *= Helper.Instance.ScaleFactor;
            AddChild(item);

            queuedItems = new List<string>();

            // Hidden until the first GotItem sets alpha to 1.
            alpha = 0f;
        }

        public string ItemBeingShown
        {
            get { return itemBeingShown; }
        }

        public void GotItem(string itemName)
        {
            if (!bActivated)
            {
                itemBeingShown = itemName;

                bActivated = true;
                // Starts at three quarters of the scaled size so the scale tween below can grow it
                // to full size.
                item.scale = 0.75f*Helper.Instance.ScaleFactor;
                alpha = 1f;

                // A name with no case leaves the sprite on whatever element it last had, at first
                // the banana bunch set in the constructor.
                switch (itemName)
                {
                    case "bananas":
                        item.SetElementByName("Collected_BananaBunch.png");
                        break;
                    case "birdSeed":
                        item.SetElementByName("Collected_BirdSeed.png");
                        break;
                    case "cellPhone":
                        item.SetElementByName("Collected_CellPhone.png");
                        break;
                    case "cellPhoneBattery":
                        item.SetElementByName("Collected_CellPhoneBattery.png");
                        break;
                    case "cellPhoneWithoutBattery":
                        item.SetElementByName("Collected_CellPhoneWithoutBattery.png");
                        break;
                    case "charger":
                        item.SetElementByName("Collected_Charger.png");
                        break;
                    case "cleaningSupplies":
                        item.SetElementByName("Collected_CleaningSupplies.png");
                        break;
                    case "coat":
                        item.SetElementByName("Collected_Coat.png");
                        break;
                    case "fish":
                        item.SetElementByName("Collected_Bass.png");
                        break;
                    case "fishHook":
                        item.SetElementByName("Collected_FishHook.png");
                        break;
                    case "hookAndString":
                        item.SetElementByName("Collected_HookAndString.png");
                        break;
                    case "hookStringAndWorms":
                        item.SetElementByName("Collected_HookStringAndWorm.png");
                        break;
                    case "ironKey":
                        item.SetElementByName("Collected_IronKey.png");
                        break;
                    case "metalKey":
                        item.SetElementByName("Collected_MetalKey.png");
                        break;
                    case "oldHat":
                        item.SetElementByName("Collected_OldHat.png");
                        break;
                    case "string":
                        item.SetElementByName("Collected_String.png");
                        break;
                    case "treat":
                        item.SetElementByName("Collected_Treat.png");
                        break;
                    case "wormAndHook":
                        item.SetElementByName("Collected_HookAndWorm.png");
                        break;
                    case "wormFarm":
                        item.SetElementByName("Collected_Worm.png");
                        break;
                    case "wrench":
                        item.SetElementByName("Collected_Wrench.png");
                        break;
                }

                // Both tweens end together: the grow runs 1.75 s, and the fade waits 0.75 s then
                // runs 1 s, so the item reaches full size just as the container disappears.
                Go.to(item, 1.75f, new TweenConfig().floatProp("scale", 1f*Helper.Instance.ScaleFactor, false));
                Go.to(this, 1f, new TweenConfig().floatProp("alpha", 0f, false).setDelay(0.75f).onComplete(FadedOut));

                SoundManager.Instance.PlaySFXFromSecondSource("itemGet", 0.2f);
            }
            else if (itemBeingShown != itemName)
            {
                // A repeat of the on-screen name is dropped, but any other name is added, even one
                // already queued.
                queuedItems.Add(itemName);
            }
        }

        void FadedOut(AbstractTween obj)
        {
            // Must be reset before calling GotItem, which would otherwise queue the dequeued name
            // again instead of showing it.
            bActivated = false;
            itemBeingShown = string.Empty;

            if (queuedItems.Count > 0)
            {
                string item = queuedItems[0];
                queuedItems.RemoveAt(0);
                GotItem(item);
            }
        }

        public void Update()
        {
            if (bActivated)
            {
                // Adds 0.75 per call, so the spin speed depends on how often Update is called.
                aura.rotation += 0.75f;
            }
        }
    }
}
