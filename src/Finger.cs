/*
 * Adds an invisible full-screen page as the first child of any object named Canvas after each
 * scene load. The page turns pointer events into world-space tap, drag and release calls, plus at
 * most one swipe per press. The static pressing flag is shared between the page and IsPressing.
 * The page's Update measures swipes against the press start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public sealed class Finger : Essential<Finger>
{
	/// <summary>
	/// Static so IsPressing needs no instance; set on pointer down and cleared on pointer up.
	/// </summary>
	private static bool pressing = false;

	protected override void Awake()
	{
		base.Awake();

		SceneManager.sceneLoaded += OnSceneLoaded;
	}
	
	private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		GameObject canvas = GameObject.Find("Canvas");
		
		if(canvas != null)
		{
			FingerPage page = new GameObject("FingerPage",
				                typeof(FingerPage),
				                typeof(RectTransform),
				                typeof(Image)
			                ).GetComponent<FingerPage>();
			
			page.transform.SetParent(canvas.transform);
			// As first sibling the page draws behind the other Canvas children, which sit above it
			// for pointer hits.
			page.transform.SetAsFirstSibling();

			RectTransform rectTransform = page.GetComponent<RectTransform>();
			rectTransform.anchorMin = Vector2.zero;
			rectTransform.anchorMax = Vector2.one;
			rectTransform.sizeDelta = Vector2.one;
			rectTransform.anchoredPosition = Vector2.zero;
			rectTransform.localPosition = Vector3.zero;
			rectTransform.localScale = Vector3.one;
			rectTransform.localRotation = Quaternion.identity;
			
			Image image = page.GetComponent<Image>();
			// Fully transparent, yet the Image still gives the page a graphic for pointer
			// raycasts.
			image.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
		}
	}

	public static bool IsPressing()
	{
		return pressing;
	}

	private class FingerPage : Neuron, IPointerDownHandler, IPointerUpHandler, IDragHandler
	{
		private const string MAIN_CAMERA_NAME = "Main Camera";
		/// <summary>
		/// Computed once in OnInitialize from the screen size at that moment.
		/// </summary>
		private float INVERSE_SCREEN_WIDTH;
		private float INVERSE_SCREEN_HEIGHT;
		private float TWO_DOT_SCREEN_RATIO;
		
		private new Camera camera;

		private Vector2 startPress;
		private bool swiping;
		
		protected override void OnInitialize()
		{
			INVERSE_SCREEN_WIDTH = 1 / (float)Screen.width;
			INVERSE_SCREEN_HEIGHT = 1 / (float)Screen.height;
			TWO_DOT_SCREEN_RATIO = 2 * (float)Screen.width / Screen.height;
			FindMainCamera();
		}

		private void FindMainCamera()
		{
			foreach(Camera cam in FindObjectsOfType<Camera>())
			{
				// Takes the first camera, in FindObjectsOfType order, whose name is contained in
				// "Main Camera" or whose depth is -1.
				if(MAIN_CAMERA_NAME.Contains(cam.name) || cam.depth == -1)
				{
					camera = cam;
					break;
				}
			}
		}

		private Camera GetCamera()
		{
			// Unity's bool check on a destroyed camera is also false, so a new search runs.
			if(!camera)
				FindMainCamera();

			return camera;
		}

		private Vector2 GetWorldPointerPosition(Vector2 pointerPosition)
		{
			Camera camera = GetCamera();
			
			// For an orthographic camera, y spans 2 × orthographicSize and x spans that times
			// width/height, both around this transform. For example, with 1920×1080, size 5 and
			// pointer (1440, 810): y = 0.25 × 2 × 5 = 2.5 and x = 0.25 × 5 × 3.556 ≈ 4.44, each
			// plus the position.
			pointerPosition.y = ((pointerPosition.y * INVERSE_SCREEN_HEIGHT) - 0.5f) * 2 * camera.orthographicSize + transform.position.y;
			pointerPosition.x = ((pointerPosition.x * INVERSE_SCREEN_WIDTH) - 0.5f) * camera.orthographicSize * TWO_DOT_SCREEN_RATIO + transform.position.x;

			return pointerPosition;
		}

		public void OnPointerDown(PointerEventData data)
		{
			Finger.pressing = true;
			// Cleared so Update can detect one new swipe for this press.
			swiping = false;
			startPress = data.position;
			Tap(GetWorldPointerPosition(data.position));
		}
		
		public void OnPointerUp(PointerEventData data)
		{
			// An up with no recorded down is ignored.
			if(!Finger.pressing)
				return;
			
			Finger.pressing = false;
			Release(GetWorldPointerPosition(data.position));
		}
		
		public void OnDrag(PointerEventData data)
		{
			if(!Finger.pressing)
				return;

			Drag(GetWorldPointerPosition(data.position));
		}

		private void Update()
		{
			// Once swiping is set, no checks run until the next pointer down.
			if(!Finger.pressing || swiping)
				return;
			
			Vector2 pos = Input.mousePosition;
			// Offset since the press as fractions of screen width and height, read from
			// Input.mousePosition.
			Vector2 swipe = new Vector2((pos.x - startPress.x) * INVERSE_SCREEN_WIDTH, (pos.y - startPress.y) * INVERSE_SCREEN_HEIGHT);

			// Compares squared length, so 0.0025 means 0.05 of the screen; exactly 5% of the width
			// gives 0.0025, which fails the strict test.
			if(swipe.sqrMagnitude > 0.0025f)
			{
				swiping = true;
				Swipe(swipe);
			}
		}
	}
}
