/*
 * Pans the camera while the mouse is within Boundary pixels of a screen edge, with screen x moving
 * world x and screen y moving world z, and turns off SmoothFollow whenever it pans.
 */
using UnityEngine;

namespace ELVABEX {
  public class CameraMoveOnEdge : MonoBehaviour {
    public int Boundary = 50;
    public int speed = 5;

    int theScreenWidth;
    int theScreenHeight;
    Vector3 position;

    void Start() {
      // Screen size is read once, so a later resize is not seen.
      theScreenWidth = Screen.width;
      theScreenHeight = Screen.height;
    }

    void Update() {
      position = transform.position;
      bool mouseMoved = false;
      if (Input.mousePosition.x > theScreenWidth - Boundary) {
        // Each edge is checked on its own, so in a corner the camera moves on both axes at speed
        // units per second.
        position.x += speed * Time.deltaTime;
        mouseMoved = true;
      }
      if (Input.mousePosition.x < Boundary) {
        position.x -= speed * Time.deltaTime;
        mouseMoved = true;
      }
      if (Input.mousePosition.y > theScreenHeight - Boundary) {
        position.z += speed * Time.deltaTime;
        mouseMoved = true;
      }
      if (Input.mousePosition.y < Boundary) {
        position.z -= speed * Time.deltaTime;
        mouseMoved = true;
      }
      if (mouseMoved) {
        DisableSmoothFollow();
      }
      transform.position = position;
    }

    void DisableSmoothFollow() {
      GetComponent<SmoothFollow>().enabled = false;
    }
  }
}
