/*
 * Draws a segment from A to B out of three sprite children. A corner cap sits just behind A, a
 * middle sprite is stretched to the segment length, and a final cap is flipped 180 degrees just
 * past B. Set stores the endpoints and thickness, SetColor tints all three, and Draw recomputes
 * their scale, rotation and position. Draw reads renderers that only SetColor fills in, so
 * SetColor must run before Draw.
 */
using UnityEngine;

public class Line : MonoBehaviour 
{
    public Vector2 A;
    public Vector2 B;
    /// <summary>
    /// Applied as the Y scale of all three children.
    /// </summary>
    public float Thickness;
    public GameObject CornerChild;
    public GameObject MiddleChild;
    public GameObject FinalChild;
    SpriteRenderer CornerRenderer;
    SpriteRenderer MiddleRenderer;
    SpriteRenderer FinalRenderer;
    

    /*
    A connection between two points
    */
    public Line(Vector2 a, Vector2 b, float thick)
    {
        this.A = a;
        this.B = b;
        this.Thickness = thick;
    }

    public void Set(Vector2 a, Vector2 b, float thick)
    {
        this.A = a;
        this.B = b;
        this.Thickness = thick;
    }

    void GetComponents()
    {
        // Filled lazily on the first SetColor call.
        CornerRenderer = CornerChild.GetComponent<SpriteRenderer>();
        MiddleRenderer = MiddleChild.GetComponent<SpriteRenderer>();
        FinalRenderer = FinalChild.GetComponent<SpriteRenderer>();
    }

    public void SetColor(Color color)
    {
        if (CornerRenderer == null || MiddleRenderer == null || FinalRenderer == null)
            GetComponents();

        CornerRenderer.color = color;
        MiddleRenderer.color = color;
        FinalRenderer.color = color;
    }

    /// <summary>
    /// Example: A=(0,0), B=(2,0) and a middle sprite 50 wide give angle 0 and a middle X scale of
    /// 100*2/50 = 4, so the scaled width times 0.01 equals the segment length of 2.
    /// </summary>
    public void Draw()
    {
        // Delta vector between points a and b
        Vector2 delta = this.B - this.A;
        // Angle from delta
        float angle = Mathf.Atan2(delta.y, delta.x) * 180 / Mathf.PI;

        // Scale the stretched object
        MiddleChild.transform.localScale = new Vector3(100f * (delta.magnitude / this.MiddleRenderer.sprite.rect.width), this.Thickness, this.MiddleChild.transform.localScale.z);

        // Scale the side connectors
        CornerChild.transform.localScale = new Vector3(CornerChild.transform.localScale.x, this.Thickness, CornerChild.transform.localScale.z);
        FinalChild.transform.localScale = new Vector3(FinalChild.transform.localScale.x, this.Thickness, FinalChild.transform.localScale.z);


        // Rotate the stretched object towards point b
        MiddleChild.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
        // Rotate the side connectors
        CornerChild.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
        // The final cap turns an extra 180 degrees so it faces back toward A and mirrors the
        // corner cap.
        FinalChild.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, angle+180));

        // Position the object
        MiddleChild.transform.position = new Vector3(A.x, A.y, MiddleChild.transform.position.z);
        // All three children start at A and are then shifted along the line direction below.
        CornerChild.transform.position = new Vector3(A.x, A.y, CornerChild.transform.position.z);
        FinalChild.transform.position = new Vector3(A.x, A.y, FinalChild.transform.position.z);

        // Convert angle to radiants
        angle = angle * Mathf.PI / 180f;
        // These are just for offseting the objects so that they don't overlay each other
        float midSize = (MiddleChild.transform.localScale.x * MiddleRenderer.sprite.rect.width) / 2f;
        // These are half widths; the 0.01 factor below cancels the 100 used in the middle scale.
        // In the example, midSize is 4*50/2 = 100, so the middle moves 1 unit, half the segment
        // length.
        float cSize = (CornerChild.transform.localScale.x * CornerRenderer.sprite.rect.width) / 2f;
        float fSize = (FinalChild.transform.localScale.x * FinalRenderer.sprite.rect.width) / 2f;
        MiddleChild.transform.position += new Vector3(0.01f * Mathf.Cos(angle) * midSize, 0.01f * Mathf.Sin(angle) * midSize, 0f);
        // The corner steps back by half its own width, so it ends at A instead of covering the
        // middle.
        CornerChild.transform.position -= new Vector3(0.01f * Mathf.Cos(angle) * cSize, 0.01f * Mathf.Sin(angle) * cSize, 0f);
        // The final cap moves a full segment length to B, then half its own width further on.
        FinalChild.transform.position += new Vector3(0.01f * Mathf.Cos(angle) * (midSize*2), 0.01f * Mathf.Sin(angle) * (midSize*2), 0f);
        FinalChild.transform.position += new Vector3(0.01f * Mathf.Cos(angle) * (fSize), 0.01f * Mathf.Sin(angle) * (fSize), 0f);
    }
}
