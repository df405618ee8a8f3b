/*
 * Pans and zooms the view: each frame the scroll wheel changes the main camera's orthographic
 * size, and this transform moves when the mouse is within boundary pixels of a screen edge.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraConrol : MonoBehaviour {
 
    public int boundary;
    public float speed, zoomSpeed, zoomMin, zoomMax;
 
    void Start()
    {
        
 

    }

    void Update()
    {
        // Scrolling forward gives a positive axis value and shrinks the size, zooming in; the
        // clamp then holds it between zoomMin and zoomMax.
        Camera.main.orthographicSize += -(Input.GetAxis("Mouse ScrollWheel") * zoomSpeed);
        Camera.main.orthographicSize = Mathf.Clamp(Camera.main.orthographicSize, zoomMin, zoomMax);

        // Each check moves a fixed speed per frame with no deltaTime scaling; with boundary 10 on
        // a 1920-wide screen, x above 1910 pans right, and corners move on both axes.
        if (Input.mousePosition.x > Screen.width - boundary)
        {
            transform.position = transform.position + new Vector3(speed, 0,0);
        }
        if (Input.mousePosition.x < 0 + boundary)
        {
            transform.position = transform.position - new Vector3(speed, 0, 0);
        }

 
        if (Input.mousePosition.y > Screen.height - boundary)
        {
            transform.position = transform.position + new Vector3(0, speed, 0);
        }
        if (Input.mousePosition.y < 0 + boundary)
        {
            transform.position = transform.position - new Vector3(0, speed, 0);
        }
    }
}
