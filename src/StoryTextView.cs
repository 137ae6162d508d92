/*
 * Resizes a Text and its parent every frame to fit the current line count. The text's preferred
 * height while empty, taken in Awake, serves as one line's height. Each line gets 41 units, and
 * the parent gets 82 more.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StoryTextView : MonoBehaviour
{
    Text text;
    float height;
    RectTransform rectTransform;
    RectTransform parentRectTransform;

    private void Awake()
    {
        text = GetComponent<Text>();
        text.text = string.Empty;
        height = text.preferredHeight;
        rectTransform = text.GetComponent<RectTransform>();
        parentRectTransform = text.transform.parent.GetComponent<RectTransform>();
    }

    private void Update()
    {
        if (text.text != string.Empty)
        {
            // Example: a preferred height of 3.1 one-line heights rounds to 3 lines, giving 123
            // for the text and 205 for the parent.
            int lineCount = (int)Math.Round(text.preferredHeight / height);
            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, lineCount * 41);
            parentRectTransform.sizeDelta = new Vector2(parentRectTransform.sizeDelta.x, lineCount * 41 + 82);
        }
    }
}
