/*
 * Sets a RectTransform's sizeDelta x to the width, leaving y unchanged.
 */
using UnityEngine;

public static class RectTransformUtils
{
    public static void SetWidth(RectTransform rectTransform, float width)
    {
        rectTransform.sizeDelta = new Vector2(width, rectTransform.sizeDelta.y);
    }
}
