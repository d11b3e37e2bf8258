/*
 * Lets the player drag the camera sideways between a book placed left of the terrain and the
 * terrain's far end. Start measures the book, places it and the camera, and works out the right
 * limit. Update then turns each frame's horizontal mouse movement into camera movement, clamped to
 * those limits. The static canMove lets other code freeze dragging.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{
	public static bool canMove = true;
	private Vector3 dragOrigin;
	public bool cameraDragging;
	public float bookWidth;
	public GameObject book;
	private float dragSensitivity = 0.08f;
	private Vector3 lastTilePos;

	private void Start() {
		bookWidth = book.GetComponent<Collider>().bounds.extents.x * 2;
		lastTilePos = PixelTerrain.GetTile(0,PixelTerrain.x - 1).transform.position;
		// The limit is shifted right by 1.3 units (2 − 0.7) and back by half the view width, so
		// the right edge of the view, not its centre, stops near the last tile.
		lastTilePos = new Vector3(lastTilePos.x + 2f - 0.7f - (GetCameraWidth().x / 2), lastTilePos.y, lastTilePos.z);

		book.transform.position = new Vector3(PixelTerrain.GetTile(0, 0).transform.position.x - (bookWidth / 2) - 1.3f, book.transform.position.y, book.transform.position.z);
		gameObject.transform.position = new Vector3(-bookWidth, transform.position.y, transform.position.z);
	} 

	private void Update() {
		if(!canMove) {
			return;
		}
		if (Input.GetMouseButtonDown (0)) {
			dragOrigin = Input.mousePosition;
			cameraDragging = true;
		} 
		
		if(Input.GetMouseButtonUp(0)) {
			cameraDragging = false;
		}

		if(cameraDragging) {
			var mousePosition = Input.mousePosition;
			// Origin minus current inverts the drag, and dragOrigin is reset every frame so the
			// delta is per frame. Moving the mouse 50 pixels right gives −50 × 0.08 = −4 units,
			// which moves the camera left.
			Vector3 dragDelta = dragOrigin - mousePosition;
			dragDelta*= dragSensitivity;
			Vector3 movePosition = new Vector3(dragDelta.x, 0, 0);

			if(transform.position.x + movePosition.x < -bookWidth) {
				transform.position = new Vector3(-bookWidth, transform.position.y, transform.position.z);
			}else if(transform.position.x + movePosition.x > lastTilePos.x) {
				transform.position = new Vector3(lastTilePos.x, transform.position.y, transform.position.z);
			}else {
				transform.position += movePosition;
			}

			dragOrigin = mousePosition;
		}
	}

	/// <summary>
	/// The difference between the top corners gives the view width in world units, and only its x
	/// is used.
	/// </summary>
	private Vector3 GetCameraWidth() {
		Vector3 screenTopLeft = Camera.main.ViewportToWorldPoint(new Vector3(0f,1f,0f));
		Vector3 screenTopRight = Camera.main.ViewportToWorldPoint(new Vector3(1f,1f,0));
		return screenTopRight - screenTopLeft;
	}
}
