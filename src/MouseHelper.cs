using UnityEngine;

/// <summary>
/// Keeps the object tagged mouseHelperBegin on the pointer's point on the pitch, where the pieces'
/// drag reads it.
/// </summary>
public class MouseHelper : MonoBehaviour
{
	void Update()
	{
		Vector3 pointer = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// Only x and y follow the pointer; the helper stays in the pieces' plane.
		transform.position = new Vector3(pointer.x, pointer.y, transform.position.z);
	}
}
