using UnityEngine;

/// <summary>
/// Scales this RectTransform every frame to fit a square within the screen after vertical padding.
/// </summary>
public class ScaleContent : MonoBehaviour
{
    RectTransform theRectTransform;
    public float LenthAndHeight;

    public float paddingTop = 90;
    public float paddingBottom = 40;
    public float divider = 1;

    // Start is called before the first frame update
    void Start()
    {
        theRectTransform = gameObject.GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        float Screenwidth, Screenheight;
        Screenwidth = Screen.width;
        // For example, on a 1920x1080 screen with the default padding, the height becomes 950, the
        // smaller side, so the scale is 950 / divider.
        Screenheight = Screen.height - paddingTop - paddingBottom;
        if (Screenheight < Screenwidth)
        {
            LenthAndHeight = Screenheight / divider;
        }
        else
        {
            LenthAndHeight = Screenwidth / divider;
        }
        // A Vector2 converts to a Vector3 with z set to 0.
        theRectTransform.localScale = new Vector2(LenthAndHeight, LenthAndHeight);
    }
}
