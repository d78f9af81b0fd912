/*
 * Plain holder for one game image sprite.
 */
using UnityEngine;

public class ScrollerData {
    public Sprite gameImage;
}
