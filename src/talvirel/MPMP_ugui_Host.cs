/*
 * Hands one player reference to every MPMP_ugui_Element beneath this graphic, on wake-up and
 * whenever UpdatePlayer is called again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace talvirel
{
[RequireComponent(typeof(Graphic))]
public class MPMP_ugui_Host : MonoBehaviour
{
    public MPMP mpmpPlayer;

    MPMP_ugui_Element[] _elements;

    // ===================================================================================
    // UNITY ---------------------------------------------------------------------------

    void Awake()
    {
        if (mpmpPlayer == null)
        {
            // Without a player at wake-up the elements are never collected, so later UpdatePlayer
            // calls do nothing.
            return;
        }

        _elements = GetComponentsInChildren<MPMP_ugui_Element>();

        UpdatePlayer();
    }

    // =================================================================================
    // MPMP ---------------------------------------------------------------------------

    public void UpdatePlayer()
    {
        // Null until Awake has run with a player assigned.
        if (_elements != null)
        {
            foreach (MPMP_ugui_Element element in _elements)
                element.player = mpmpPlayer;
        }
    }

    void Start()
    {
    }

    void Update()
    {

    }
}
}
