/*
 * In Awake, sets the rect's height to match the screen's aspect at its current width and scales it
 * uniformly so that height shows as 426 units; for example, width 240 on 1080×1920 gives height
 * 426.67 and scale about 0.998.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WorldAlign : MonoBehaviour
{
	private const float ORIGINAL_HEIGHT = 426f;
	private float _currentHeight = 0f;

    private void Awake ()
	{
		UpdateScale();
	}

	private void UpdateScale()
	{
		RectTransform rectTransform = GetComponent<RectTransform>();
		float width = rectTransform.sizeDelta.x;
		float height = Screen.height * width / Screen.width;
		if (_currentHeight != height)
		{
			_currentHeight = height;

			float scale = ORIGINAL_HEIGHT / height;
			rectTransform.sizeDelta = new Vector3( width, height );
			rectTransform.localScale = new Vector3( scale, scale, scale );
		}
	}
}
