/*
 * Runs an on-screen touch joystick built from a knob GUITexture and a background child texture.
 * Awake shifts and scales those textures for a few known screen widths, then records the knob's
 * rest position and centre. Each Update shows or hides both textures from the game manager's GUI
 * status and claims a touch that lands on the knob. It tells every other Joystick to drop that
 * finger, then moves the knob toward the finger within the radius. GetAxis turns the knob's offset
 * from rest into the stick value, and the two rect getters give top-left-origin rectangles for GUI
 * drawing.
 */
using System;
using System.Collections;
using UnityScript.Lang;
using UnityEngine;

[Serializable]
public class Joystick : MonoBehaviour
{
	/// <summary>
	/// Largest distance, in pixels, the knob may move from rest; GetAxis also divides by it, so an
	/// offset of one radius reads as length 1.
	/// </summary>
	public float radius;

	/// <summary>
	/// Knob offsets shorter than this many pixels read as zero in GetAxis.
	/// </summary>
	public float deadZoneRadius;

	private GUITexture gui;

	private Vector2 startingPosition;

	private Vector2 startingScreenCenter;

	private int touchIndex; // fingerId of the touch that holds the joystick

	/// <summary>
	/// Filled in Awake from all Joystick objects in the scene, this one included; Update skips
	/// itself when passing on a claimed finger.
	/// </summary>
	private Joystick[] otherJoysticks;

	private Camera mainCamera;

	private Transform JoystickBackground;

	private GUITexture guiBG;

	public Joystick()
	{
		touchIndex = -1;
	}

	public virtual void Awake()
	{
		object textures = null;
		gui = (GUITexture)GetComponent("GUITexture");
		JoystickBackground = transform.GetChild(0);
		guiBG = (GUITexture)JoystickBackground.GetComponent("GUITexture");
		int offset;
		// Only insets with x above 240 take this branch, which moves the knob and all child
		// textures by a width-dependent offset; other screen widths leave the offset at 0.
		if (!(gui.pixelInset.x <= 240f))
		{
			offset = 0;
			if (Screen.width == 1024)
			{
				offset = 544;
			}
			else if (Screen.width == 768)
			{
				offset = 288;
			}
			else if (Screen.width == 320)
			{
				offset = -160;
			}
			else if (Screen.width == 640)
			{
				offset = offset + 160;
			}
			else if (Screen.width == 960)
			{
				offset = offset + 480;
			}
			if (Screen.width == 960 || Screen.width == 640)
			{
				// At width 960 with a 64-pixel knob, the offset becomes 480 - 96 = 384, and x is
				// set to 480 - 64 = 416. The loop below then shifts x again, to 800.
				offset = (int)(offset - gui.pixelInset.width * 1.5f);
				Rect insetX = gui.pixelInset;
				insetX.x = gui.pixelInset.x + (480f - gui.pixelInset.x - gui.pixelInset.width);
				gui.pixelInset = insetX;
				Rect insetY = gui.pixelInset;
				insetY.y = gui.pixelInset.y + gui.pixelInset.y;
				gui.pixelInset = insetY;
			}
			// GetComponentsInChildren also returns this object's own GUITexture, so the knob gets
			// the offset along with the background.
			textures = this.GetComponentsInChildren(typeof(GUITexture));
			IEnumerator offsetEnumerator = UnityRuntimeServices.GetEnumerator(textures);
			while (offsetEnumerator.MoveNext())
			{
				object item = offsetEnumerator.Current;
				if (!(item is GUITexture))
				{
					item = Boo.Lang.Runtime.RuntimeServices.Coerce(item, typeof(GUITexture));
				}
				GUITexture childTexture = (GUITexture)item;
				Rect childInset = childTexture.pixelInset;
				childInset.x = childTexture.pixelInset.x + offset;
				childTexture.pixelInset = childInset;
				UnityRuntimeServices.Update(offsetEnumerator, childTexture);
			}
		}
		else if (Screen.width == 960 || Screen.width == 640)
		{
			Rect insetX = gui.pixelInset;
			insetX.x = gui.pixelInset.x + gui.pixelInset.x;
			gui.pixelInset = insetX;
			Rect insetY = gui.pixelInset;
			insetY.y = gui.pixelInset.y + gui.pixelInset.y;
			gui.pixelInset = insetY;
		}
		else if (Screen.width > 1500)
		{
			Rect insetX = gui.pixelInset;
			insetX.x = gui.pixelInset.x + gui.pixelInset.x;
			gui.pixelInset = insetX;
			Rect insetY = gui.pixelInset;
			insetY.y = gui.pixelInset.y + gui.pixelInset.y;
			gui.pixelInset = insetY;
		}
		// Scaling runs after positioning, so the rest centre computed below uses the doubled width
		// and height.
		float scaleFactor = 1f;
		if (Screen.width == 960 || Screen.width == 640)
		{
			scaleFactor = 2f;
		}
		else if (Screen.width > 1500)
		{
			scaleFactor = 2f;
		}
		textures = this.GetComponentsInChildren(typeof(GUITexture));
		IEnumerator scaleEnumerator = UnityRuntimeServices.GetEnumerator(textures);
		while (scaleEnumerator.MoveNext())
		{
			object scaledItem = scaleEnumerator.Current;
			if (!(scaledItem is GUITexture))
			{
				scaledItem = Boo.Lang.Runtime.RuntimeServices.Coerce(scaledItem, typeof(GUITexture));
			}
			GUITexture scaledTexture = (GUITexture)scaledItem;
			Rect widthInset = scaledTexture.pixelInset;
			widthInset.width = scaledTexture.pixelInset.width * scaleFactor;
			scaledTexture.pixelInset = widthInset;
			UnityRuntimeServices.Update(scaleEnumerator, scaledTexture);
			Rect heightInset = scaledTexture.pixelInset;
			heightInset.height = scaledTexture.pixelInset.height * scaleFactor;
			scaledTexture.pixelInset = heightInset;
			UnityRuntimeServices.Update(scaleEnumerator, scaledTexture);
		}
		// Rest position is the inset's lower-left corner, while the centre is the point that touch
		// deltas are measured from.
		startingPosition = new Vector2(gui.pixelInset.x, gui.pixelInset.y);
		startingScreenCenter = new Vector2(gui.pixelInset.x + gui.pixelInset.width * 0.5f, gui.pixelInset.y + gui.pixelInset.height * 0.5f);
		otherJoysticks = (Joystick[])FindObjectsOfType(typeof(Joystick));
		mainCamera = CamerasUtil.GetMainCamera();
	}

	public virtual void Update()
	{
		// Any GUI status other than 1 hides knob and background, for example the 2 set when an NPC
		// is activated.
		if (TGameManager.instance.guiStatus == 1)
		{
			if (!gui.enabled)
			{
				gui.enabled = true;
				guiBG.enabled = true;
			}
		}
		else if (gui.enabled)
		{
			gui.enabled = false;
			guiBG.enabled = false;
		}
		// Visibility is updated first, so the textures still follow the GUI status while input is
		// skipped.
		if (!CamerasUtil.IsCameraEnabled(mainCamera))
		{
			return;
		}
		Touch touch = default(Touch);
		int i;
		// A free joystick takes the first touch that hits the knob; other joysticks holding the
		// same finger let it go through TouchTaken.
		if (touchIndex == -1)
		{
			for (i = 0; i < Input.touchCount; i++)
			{
				touch = Input.GetTouch(i);
				if (gui.HitTest(touch.position))
				{
					touchIndex = touch.fingerId;
					for (int j = 0; j < otherJoysticks.Length; j++)
					{
						if (otherJoysticks[j] != this)
						{
							otherJoysticks[j].TouchTaken(touchIndex);
						}
					}
					break;
				}
			}
		}
		// Searches for the held finger by its fingerId, since touch indices can change between
		// frames; i equals touchCount when the finger is gone.
		for (i = 0; i < Input.touchCount && Input.GetTouch(i).fingerId != touchIndex; i++)
		{
		}
		if (touchIndex != -1 && i < Input.touchCount)
		{
			touch = Input.GetTouch(i);
			if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved)
			{
				Vector2 delta = touch.position - startingScreenCenter;
				// Beyond the radius the delta is pulled back along the same angle: with radius 50,
				// a delta of (60, 80) becomes (30, 40).
				if (!(delta.magnitude <= radius))
				{
					float angle = Mathf.Atan2(delta.y, delta.x);
					delta.x = Mathf.Cos(angle) * radius;
					delta.y = Mathf.Sin(angle) * radius;
				}
				Rect insetX = gui.pixelInset;
				insetX.x = delta.x + startingPosition.x;
				gui.pixelInset = insetX;
				Rect insetY = gui.pixelInset;
				insetY.y = delta.y + startingPosition.y;
				gui.pixelInset = insetY;
			}
			else if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
			{
				touchIndex = -1;
				Rect insetX = gui.pixelInset;
				insetX.x = startingPosition.x;
				gui.pixelInset = insetX;
				Rect insetY = gui.pixelInset;
				insetY.y = startingPosition.y;
				gui.pixelInset = insetY;
			}
		}
		else
		{
			// No held finger, or the finger vanished without an end phase: release and snap the
			// knob back to rest.
			touchIndex = -1;
			Rect insetX = gui.pixelInset;
			insetX.x = startingPosition.x;
			gui.pixelInset = insetX;
			Rect insetY = gui.pixelInset;
			insetY.y = startingPosition.y;
			gui.pixelInset = insetY;
		}
	}

	public virtual Vector3 GetAxis()
	{
		Vector3 displacement = new Vector3(gui.pixelInset.x, gui.pixelInset.y, 0) - (Vector3)startingPosition;
		// With radius 50 and dead zone 10, a knob offset of (30, 40) returns (0.6, 0.8, 0); an
		// offset of length 5 returns zero.
		return (!(displacement.magnitude >= deadZoneRadius)) ? Vector3.zero : (displacement / radius);
	}

	public virtual bool ContainsPosition(Vector2 touchPosition)
	{
		return gui.HitTest(touchPosition);
	}

	/// <summary>
	/// Called by the joystick that just claimed a finger, so two joysticks never follow the same
	/// touch.
	/// </summary>
	public virtual void TouchTaken(int takenTouchIndex)
	{
		if (touchIndex == takenTouchIndex)
		{
			touchIndex = -1;
			Rect insetX = gui.pixelInset;
			insetX.x = startingPosition.x;
			gui.pixelInset = insetX;
			Rect insetY = gui.pixelInset;
			insetY.y = startingPosition.y;
			gui.pixelInset = insetY;
		}
	}

	public virtual Rect GetGuiTextureRect()
	{
		Rect result = new Rect(gui.pixelInset.x, gui.pixelInset.y, gui.pixelInset.width, gui.pixelInset.height);
		// Flips y from bottom-left to top-left origin: on a 640-high screen, y 20 with height 100
		// becomes 520.
		result.y = Screen.height - (result.y + result.height);
		return result;
	}

	public virtual Rect GetGuiBgTextureRect()
	{
		Rect result = new Rect(guiBG.pixelInset.x, guiBG.pixelInset.y, guiBG.pixelInset.width, guiBG.pixelInset.height);
		result.y = Screen.height - (result.y + result.height);
		// Width grows by 15% to the right only. The top moves up by 15% of the height and the
		// height grows by 30%, giving equal margins above and below; a height of 100 gains 15
		// pixels on each side.
		result.width = result.width + result.width * 0.15f;
		result.y = result.y - result.height * 0.15f;
		result.height = result.height + result.height * 0.3f;
		return result;
	}

	public virtual void Main()
	{
	}
}
