/*
 * Serialized menu entry: an image, the target scene, whether its button works and whether it
 * appears at all. It also declares an event type that carries an item.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace PocketArcade.Menu {
    [Serializable]
    public class MenuItem {
        [Serializable] public class MenuItemEvent : UnityEvent<MenuItem> { }

        public Sprite menuItemImage;
        public GameScene gameType;
        public bool isSelectable = true;
        public bool isActive = true;
    }
}
