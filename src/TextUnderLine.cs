/*
 * Fills a Text with the uppercased localized skip label and draws an underline under it from
 * repeated underscore characters in a second Text.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
public class TextUnderLine : MonoBehaviour {
	[SerializeField]
	Text originText;
	[SerializeField]
	Text underlineText;	
	// Use this for initialization
	void Awake () {
		// Replaces any serialized originText with this object's own Text component.
		originText = GetComponent<Text> ();

	}

	void Start() {
		CreateLink ();
	}

	public void CreateLink() {
		if (originText == null) {
			return;
		}
		originText.text = GameLocalization.Get ("txt_age_skip").ToUpper ();
		var rectTransform = underlineText.rectTransform;
		rectTransform.anchoredPosition3D = Vector3.zero;
		rectTransform.offsetMax = Vector2.zero;
		rectTransform.offsetMin = Vector2.zero;
		rectTransform.anchorMax = Vector2.one;
		rectTransform.anchorMin = Vector2.zero;
		// The underline is first stretched to fill its parent, then moved 8 units down.
		rectTransform.localPosition = new Vector3 (0.0f, -8.0f, 0.0f);
		underlineText.text = "_";
		float _underlineTextWidth = underlineText.preferredWidth;
		float _originTextWidth = originText.preferredWidth;
		// Underscore count is the label width divided by one underscore's width, rounded. For
		// example, 200 / 12 = 16.67, which gives 17.
		int _fillLineCount = Mathf.RoundToInt (_originTextWidth / _underlineTextWidth);
		// The loop starts at 1 because one underscore is already set, so a count of 0 or 1 leaves
		// a single underscore.
		for (int i = 1; i < _fillLineCount; i++) {
			underlineText.text += "_";
		}
	}
}
