/*
 * Fits a UI map into its viewport and lets a two-finger pinch scale it, raising events when a
 * pinch starts and ends. Start defers the fit by one frame, and the fitted scale becomes the lower
 * clamp for pinching. Update keeps a zooming flag so that each start event is paired with one end
 * event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class MapScaler : MonoBehaviour {

	public UnityEvent OnStartZoom, OnEndZoom;

	public RectTransform map;
	public RectTransform viewport;

	bool zooming = false;

	float minScale = 1;

	void Start () {
		StartCoroutine(DelayedInit());
	}

	IEnumerator DelayedInit() {
		// Waits one frame so the rects are laid out before they are measured.
		yield return null;

		float mapAspect = map.rect.width/ map.rect.height;
    	float viewportAspect = viewport.rect.width/ viewport.rect.height;

		float scaleFactor = 1;

		// A map wider in aspect than the viewport is fitted by height, otherwise by width, so the
		// map covers the viewport. For example, a 2000x1000 map in a 500x500 viewport (aspect 2 >
		// 1) gets 500/1000 = 0.5.
		if(mapAspect > viewportAspect) {
			scaleFactor = viewport.rect.height/ map.rect.height;
		} else {
			scaleFactor = viewport.rect.width / map.rect.width;
		}
		minScale = scaleFactor;

		// Starts 3% below minScale; the first pinch frame clamps it back up to minScale.
		map.transform.localScale = Vector3.one * scaleFactor * 0.97f;
	}
	
	void Update () {
		if(Input.touchCount == 2) {
			if(!zooming) {
				if(OnStartZoom != null)
					OnStartZoom.Invoke();
				zooming = true;
			}
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            // Find the position in the previous frame of each touch.
            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            // Find the magnitude of the vector (the distance) between the touches in each frame.
            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude; 
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // Find the difference in the distances between each frame.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
           
			// Spreading the fingers makes the difference negative, so the scale grows. For
			// example, a 100-pixel spread at scale 1 gives 1 + 0.1 = 1.1, which is then clamped
			// between minScale and 2.
			deltaMagnitudeDiff = map.transform.localScale.x - deltaMagnitudeDiff * 0.001f;
			deltaMagnitudeDiff = Mathf.Clamp(deltaMagnitudeDiff, minScale, 2f);
			map.transform.localScale = Vector3.one * deltaMagnitudeDiff;
		} else if(zooming) {
			if(OnEndZoom != null)
				OnEndZoom.Invoke();
			zooming = false;
		}		
	}
}
