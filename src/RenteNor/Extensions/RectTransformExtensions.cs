using UnityEngine;

namespace RenteNor.Extensions {
    public static class RectTransformExtensions {
        /// <summary>
        /// Returns the rect in screen pixels with y measured down from the top. World corners are
        /// bottom-left, top-left, top-right, bottom-right, so [1] is top-left and [3] is
        /// bottom-right.
        /// </summary>
        public static Rect GetScreenRect(this RectTransform rectTransform, Canvas canvas) {
            // Each value represents a corner.
            var corners = new Vector3[4];
            // Each value represents a bound of the rect. 
            var bounds = new Vector3[2];
 
            rectTransform.GetWorldCorners(corners);
 
            if (canvas.renderMode == RenderMode.ScreenSpaceCamera ||
                canvas.renderMode == RenderMode.WorldSpace) {
                // If the canvas is a world/cam space we need to project it through a camera.
                bounds[0] = RectTransformUtility.WorldToScreenPoint(canvas.worldCamera, corners[1]);
                bounds[1] = RectTransformUtility.WorldToScreenPoint(canvas.worldCamera, corners[3]);
            } else {
                // If the canvas is an overlay, that means that the bounds are screen bounds directly.
                // No need to do anything 
                bounds[0] = RectTransformUtility.WorldToScreenPoint(null, corners[1]);
                bounds[1] = RectTransformUtility.WorldToScreenPoint(null, corners[3]);
            }
 
            // Since unity screen space is flipped on Y compared to UI space, we need to flip the y bounds.
            bounds[0].y = Screen.height - bounds[0].y;
            // On a 1920-high screen, a top-left at y=1500 becomes 420 and a bottom-right at y=1000
            // becomes 920, giving a positive height of 500.
            bounds[1].y = Screen.height - bounds[1].y;
 
            return new Rect(bounds[0], bounds[1] - bounds[0]);
        }
    }
}
