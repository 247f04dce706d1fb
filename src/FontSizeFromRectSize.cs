/*
 * Sizes a UI Text's font so the current text, and every entry in allowedTexts, fits the
 * RectTransform. Each string is measured once at font size 100 to get a font-size-per-pixel ratio
 * for width and height. The smallest ratio is kept, and the rect size times that ratio gives the
 * font size. PerformUpdate runs every frame but only recalculates when the text or the rect size
 * has changed, and it re-measures only when the text changed.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class FontSizeFromRectSize : MonoBehaviour {
	public enum FontSizeMode{
		FromHeight,
		FromWidth
	}
	public FontSizeMode fontSizeMode;
	/// <summary>
	/// Extra strings that must also fit at the chosen size; the tightest of them and the current
	/// text sets the ratio.
	/// </summary>
	public string[] allowedTexts;

	private Text cachedText;
	private RectTransform cachedRectTransform;
	private LayoutElement layoutElement;

	private string lastText;
	/// <summary>
	/// Ratios of font size to pixels, taken from a size-100 measurement and shared by
	/// UpdatePreferredSize and UpdateFontSize.
	/// </summary>
	private float lastWidth,lastHeight,fontPerWidth,fontPerHeight;

	void Awake(){
		layoutElement = GetComponent<LayoutElement>();
		cachedText = GetComponent<Text>();
		cachedRectTransform = GetComponent<RectTransform>();
	}
	void Start () {
		PerformUpdate();
	}

	/// <summary>
	/// A 100-point string that is 400 px wide gives fontPerWidth = 100/400 = 0.25, so a 200 px wide
	/// rect allows size 50.
	/// </summary>
	void UpdateFontScale(){
		TextGenerationSettings settings = GetGenerationSettings(cachedText, 100);
		fontPerWidth = 100/cachedText.cachedTextGeneratorForLayout.GetPreferredWidth(cachedText.text,settings);
		fontPerHeight = 100/cachedText.cachedTextGeneratorForLayout.GetPreferredHeight(cachedText.text,settings);

		foreach (string allowedText in allowedTexts) {
			fontPerWidth = Mathf.Min(100/cachedText.cachedTextGeneratorForLayout.GetPreferredWidth(allowedText,settings), fontPerWidth);
			fontPerHeight = Mathf.Min(100/cachedText.cachedTextGeneratorForLayout.GetPreferredHeight(allowedText,settings), fontPerHeight);
		}
	}

	/// <summary>
	/// Sets the other dimension of the LayoutElement to keep the text's proportions; for example,
	/// height 50, fontPerHeight 0.5 and fontPerWidth 0.25 give preferredWidth 100.
	/// </summary>
	void UpdatePreferredSize(){
		if(layoutElement != null){
			switch(fontSizeMode){
			case FontSizeMode.FromHeight:
				layoutElement.preferredWidth = Mathf.Ceil(cachedRectTransform.rect.height*fontPerHeight/fontPerWidth);
				break;
			case FontSizeMode.FromWidth:
				layoutElement.preferredHeight = Mathf.CeilToInt(cachedRectTransform.rect.width*fontPerWidth/fontPerHeight);
				break;
			}

		}
	}
	void UpdateFontSize(){ 
		Rect pixelRect = cachedRectTransform.rect;
		float width = pixelRect.width * fontPerWidth, height = pixelRect.height*fontPerHeight;
		// Subtracting half a point before flooring keeps an exact fit just under the rect; 50.0
		// becomes 49.
		float offset = -.5f;
		cachedText.fontSize = Mathf.Min(Mathf.FloorToInt(width+offset),Mathf.FloorToInt(height+offset));

	}

	static TextGenerationSettings GetGenerationSettings(Text text, int fontSize) {
		var settings = new TextGenerationSettings();
		settings.generationExtents = Vector2.zero;
		settings.font = text.font;
		settings.richText = text.supportRichText;
		settings.fontSize = fontSize;
		settings.lineSpacing = text.lineSpacing;
		settings.fontStyle = text.fontStyle;

		settings.updateBounds = false;
		return settings;
	}

	void Update () {
		PerformUpdate();
	}

	public void PerformUpdate(){
		// Because lastText starts null, the first call counts as a text change and computes the
		// ratios. SizeChanged is the left operand of || so it always runs and updates its cached
		// size, even when the text also changed.
		bool textChanged = TextChanged();
		if (SizeChanged() || textChanged) {
			if(textChanged){
				UpdateFontScale();
			}
			UpdatePreferredSize();
			UpdateFontSize();
		}
	}

	bool SizeChanged(){
		Rect rect = cachedRectTransform.rect;
		if (rect.width != lastWidth || rect.height != lastHeight) {
			lastWidth = rect.width;
			lastHeight = rect.height;
			return true;
		} else {
			return false;
		}
	}
		
	bool TextChanged(){
		if (lastText != cachedText.text) {
			lastText = cachedText.text;
			return true;
		} else {
			return false;
		}
	}
}
