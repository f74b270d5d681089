/*
 * The scroll wheel sets a target field of view between 40 and 60, and the main camera eases toward
 * it each frame. While zoomed in, the mouse turns the camera and the cursor is hidden; otherwise
 * the rotation snaps back to zero.
 */
using UnityEngine;

public class zoomCamera : MonoBehaviour
{
    private Vector3 smoothCam;
    public bool IsZoomed;
    float vel;
    float camx, camy, camz;

    // Start is called before the first frame update
    void Start()
    {
        // Start replaces the 60 default with the camera's actual field of view, so the camera
        // starts with no easing.
        targetFov = Camera.main.fieldOfView;
    }
    float targetFov = 60.0f;
    public float sensitivitty = 50.0f;
    public float damping = 5.0f;
    public float minfov = 40f;
    public float maxfov = 60f;
    public float HorizontalSpeed = 100.0f;

    // Update is called once per frame
    void Update()
    {
        Debug.Log(Camera.main.transform.localEulerAngles);
        if (IsZoomed == true)
        {
            Cursor.visible = false;
            float h = HorizontalSpeed * Input.GetAxis("Mouse X");
            float v = HorizontalSpeed * Input.GetAxis("Mouse Y");
            Camera.main.transform.Rotate(-v, h, 0);
            camx = Camera.main.transform.eulerAngles.x;
            camy = Camera.main.transform.eulerAngles.y;
            camz = Camera.main.transform.eulerAngles.z;
        }
        else
        {
            if (Camera.main.transform.localEulerAngles != Vector3.zero)
            {
                Cursor.visible = true;
                Camera.main.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
        }

        // The zoom state is set after the rotation block, so a change takes effect on the next
        // frame.
        if (Camera.main.fieldOfView <= 59)
        {
            IsZoomed = true;
        }
        else
        {
            IsZoomed = false;
        }

        targetFov -= Input.GetAxis("Mouse ScrollWheel") * sensitivitty;
        targetFov = Mathf.Clamp(targetFov, minfov, maxfov);
        // With damping 5 and a 0.02 s frame, the field of view closes 10% of the gap per frame;
        // for example, 60 easing toward 40 gives 58.
        Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, targetFov, Time.deltaTime * damping);
    }

}
