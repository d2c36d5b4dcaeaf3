/*
 * A free-flying camera for taking screenshots. C saves a numbered screenshot, P toggles pause
 * together with this camera's rendering, the mouse turns the view, and the movement keys fly it.
 */
using UnityEngine;

public class screenshotcam : MonoBehaviour {

    static public int counter = 0;

    float rotationX = 0.0F;
    float rotationY = 0.0F;
    public float cameraSensitivity = 90;
    public float climbSpeed = 4;
    public float normalMoveSpeed = 10;
    public float slowMoveFactor = 0.25f;
    public float fastMoveFactor = 3;
    
    private void Start()
    {
        // The picture counter is kept in PlayerPrefs, so numbering carries on across sessions.
        if (!PlayerPrefs.HasKey("picnumber"))
        {
            PlayerPrefs.SetInt("picnumber", 1);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            Application.CaptureScreenshot(@"C:\Users\Zalvarex\Desktop\ScreenShots3\" + PlayerPrefs.GetInt("picnumber") + ".png", 1);
            PlayerPrefs.SetInt("picnumber" , PlayerPrefs.GetInt("picnumber") + 1);
        }

        if (Input.GetKeyDown(KeyCode.P))
        {
            // When enabled, depth 1000 draws this camera over the others; disabling it also sets
            // its depth to -1000.
            Time.timeScale = (Time.timeScale == 0.0f) ? 1 : 0;
            GetComponent<Camera>().enabled = !GetComponent<Camera>().enabled;
            GetComponent<Camera>().depth = GetComponent<Camera>().enabled ? 1000 : -1000;
        }


        rotationX += Input.GetAxisRaw("Mouse X") * cameraSensitivity * 0.1f;
        rotationY += Input.GetAxisRaw("Mouse Y") * cameraSensitivity * 0.1f;
        // Pitch is clamped to straight up or straight down. Yaw turns around world up first, then
        // pitch turns around the local left axis.
        rotationY = Mathf.Clamp(rotationY, -90, 90);
        transform.localRotation = Quaternion.AngleAxis(rotationX, Vector3.up);
        transform.localRotation *= Quaternion.AngleAxis(rotationY, Vector3.left);

        // Movement is applied per frame and is not scaled by deltaTime. With the defaults, a full
        // axis moves 3 units with Shift, 0.25 with Control and 1 otherwise, and Shift wins when
        // both are held.
        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            transform.position += transform.forward * (normalMoveSpeed * fastMoveFactor) * Input.GetAxisRaw("Vertical") * 0.1f;
            transform.position += transform.right * (normalMoveSpeed * fastMoveFactor) * Input.GetAxisRaw("Horizontal") * 0.1f;
        }
        else if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
        {
            transform.position += transform.forward * (normalMoveSpeed * slowMoveFactor) * Input.GetAxisRaw("Vertical") * 0.1f;
            transform.position += transform.right * (normalMoveSpeed * slowMoveFactor) * Input.GetAxisRaw("Horizontal") * 0.1f;
        }
        else
        {
            transform.position += transform.forward * normalMoveSpeed * Input.GetAxisRaw("Vertical") * 0.1f;
            transform.position += transform.right * normalMoveSpeed * Input.GetAxisRaw("Horizontal") * 0.1f;
        }

        // Q and E climb or sink 0.4 units per frame along the camera's up axis.
        if (Input.GetKey(KeyCode.Q)) { transform.position += transform.up * climbSpeed * 0.1f; }
        if (Input.GetKey(KeyCode.E)) { transform.position -= transform.up * climbSpeed * 0.1f; }
    }
}
