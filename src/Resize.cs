using UnityEngine;
public class Resize : MonoBehaviour {



    public enum Aspects {
        StrechtMaximum_16_9
    }

    public Resize.Aspects aspect = Aspects.StrechtMaximum_16_9;
    public float OrthographicFinalSize = 0.85f;

    public void ResizeBackground(Aspects streacthMax) {
        
        // Position the camera so that we can fit the background image
        // then position the background image so that it's in the middle of the camera
        
        Camera.main.transform.position = new Vector3(1, 1, -10);
        transform.position = Vector3.zero;
        
        SpriteRenderer background = GetComponent<SpriteRenderer>();

        // Get the height of the background image
        float backgroundHeight = background.bounds.size.y;

        // Compute the height of the screen
        float screenHeight = (2 * Camera.main.orthographicSize);

        // Scale the image depending on the screen height
        float scaleFactor = screenHeight / backgroundHeight;
        // The background is scaled to the camera height before any zoom change below, so the later
        // orthographic size reduction crops it rather than revealing its edges.
        gameObject.transform.localScale = new Vector3(scaleFactor, scaleFactor, 0);

        // Aspect thresholds: 16:9 is about 1.78 and 3:2 is 1.5; anything narrower is treated as
        // 4:3 and keeps the full view.
        if (Camera.main.aspect >= 1.7)
        {
            Debug.Log("Aspect: 16:9");
            // With the default 0.85, a size of 5 becomes 4.25, zooming in by 15%.
            Camera.main.orthographicSize *= OrthographicFinalSize;
        }
        else if (Camera.main.aspect >= 1.5)
        {
            Debug.Log("Aspect: 3:2");
            Camera.main.orthographicSize *= OrthographicFinalSize;
        }
        else
        {
            Debug.Log("Aspect: 4:3");
        }

        var cam = Camera.main;
        // X is minus half the view width, so with size 4.25 and aspect 1.78 the camera moves to
        // about (-7.56, 4.25).
        Vector3 camPos = new Vector3(-cam.orthographicSize * cam.aspect, cam.orthographicSize, cam.transform.position.z);
        cam.gameObject.transform.position = camPos;

    }
}
