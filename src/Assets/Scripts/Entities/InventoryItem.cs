using UnityEngine;

namespace Assets.Scripts.Entities
{
    /// <summary>
    /// An item in the inventory bar: an interactive hotspot whose box is its image. It remembers the
    /// slot Inventory.AlignItems gave it, so a dropped item can go back there.
    /// </summary>
    class InventoryItem : Hotspot
    {
        private Vector2 inventoryPosition;

        public InventoryItem(string imagePath, string _name) : base(_name, imagePath, true, false, false)
        {
            SetBoundingBox(-mSprite.width / 2, -mSprite.height / 2, mSprite.width, mSprite.height);
        }

        public Vector2 Position
        {
            get { return new Vector2(x, y); }
            set
            {
                x = value.x;
                y = value.y;
            }
        }

        public Vector2 InventoryPosition
        {
            get { return inventoryPosition; }
        }

        public void SetPosition(float _x, float _y)
        {
            inventoryPosition = new Vector2(_x, _y);
            Position = inventoryPosition;
        }
    }
}
