/*
 * Converts a world position into a position on a canvas with its origin at the centre, by going
 * through the camera's viewport coordinates.
 */
using UnityEngine;

public static class CanvasExtensions
{
    public static Vector2 WorldToCanvas(this Canvas canvas, Vector3 world_position, Camera camera = null)
    {
        // Falls back to Camera.main when no camera is passed in.
        if (camera == null)
        {
            camera = Camera.main;
        }

        Vector3 viewport_position = camera.WorldToViewportPoint(world_position);
        RectTransform canvas_rect = canvas.GetComponent<RectTransform>();

        // Viewport values run from 0 to 1, so scaling by the canvas size and subtracting half of
        // it centres the origin. For example, viewport x 0.75 on an 800-wide canvas gives 600 -
        // 400 = 200.
        return new Vector2((viewport_position.x * canvas_rect.sizeDelta.x) - canvas_rect.sizeDelta.x * 0.5f,
                            (viewport_position.y * canvas_rect.sizeDelta.y) - canvas_rect.sizeDelta.y * 0.5f);
    }
}
