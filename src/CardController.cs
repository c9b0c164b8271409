using UnityEngine;

/// <summary>
/// Sits on the card plane under a card image target; the GameObject's name is the card's id.
/// </summary>
public class CardController : MonoBehaviour
{
    public GameObject Model;

    [HideInInspector]
    public Corner PlaneCorner;
    [HideInInspector]
    public ScanFrame Frame;
    [HideInInspector]
    public bool IsCorrect;
    [HideInInspector]
    public bool HasFeedback;
    [HideInInspector]
    public bool HasModel;

    void Awake()
    {
        PlaneCorner = new Corner();
    }

    // Update is called once per frame
    void Update()
    {
        // The card lies flat on its target, so the bottom face of the bounds is the card plane;
        // its corners are projected to the screen to match the ScanFrame's corners.
        Bounds bounds = GetComponent<Renderer>().bounds;
        PlaneCorner.BottomLeft = Camera.main.WorldToScreenPoint(new Vector3(bounds.min.x, bounds.min.y, bounds.min.z));
        PlaneCorner.TopLeft = Camera.main.WorldToScreenPoint(new Vector3(bounds.min.x, bounds.min.y, bounds.max.z));
        PlaneCorner.TopRight = Camera.main.WorldToScreenPoint(new Vector3(bounds.max.x, bounds.min.y, bounds.max.z));
        PlaneCorner.BottomRight = Camera.main.WorldToScreenPoint(new Vector3(bounds.max.x, bounds.min.y, bounds.min.z));
    }

    public void ShowModel()
    {
        Model.SetActive(true);
        HasModel = true;
    }

    public void ResetAll()
    {
        Model.SetActive(false);
        HasModel = false;
    }
}
