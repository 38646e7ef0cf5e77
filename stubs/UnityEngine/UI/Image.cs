// Stands in for the Unity engine: UnityEngine.UI.Image, the sprite it shows and how much of it is filled.
namespace UnityEngine.UI
{
	public partial class Image : Graphic
	{
		public Sprite sprite;
		public float alphaHitTestMinimumThreshold;
		float _fillAmount = 1f;

		public float fillAmount
		{
			get { return _fillAmount; }
			set { _fillAmount = Mathf.Clamp01(value); }
		}

		/// <summary>Sizes the rect to the sprite's pixels at the canvas's 100 pixels per unit.</summary>
		public override void SetNativeSize()
		{
			RectTransform rt = rectTransform;
			if (sprite == null || rt == null)
				return;
			float scale = 100f / sprite.pixelsPerUnit;
			rt.sizeDelta = new Vector2(sprite.rect.width * scale, sprite.rect.height * scale);
		}
	}
}
