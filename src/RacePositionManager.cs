/*
 * Shows one race-position indicator at a time by toggling the children of a parent transform, and
 * reports that parent's x position.
 */
using UnityEngine;

public class RacePositionManager : MonoBehaviour
{
    public Transform positionDisplayParent;
    GameObject[] positionsDisplay;
    bool isReady;

    // Use this for initialization
    void Start()
    {
        // Each child of the parent is one indicator, indexed by sibling order, and all of them
        // start hidden.
        positionsDisplay = new GameObject[positionDisplayParent.childCount];
        for (int index = 0; index < positionsDisplay.Length; ++index)
        {
            positionsDisplay[index] = positionDisplayParent.GetChild(index).gameObject;
            positionsDisplay[index].SetActive(false);
        }

        isReady = true;
    }

    public void SetPosition(int pos)
    {
        // Short-circuit evaluation leaves the array untouched before Start has run. pos must be a
        // valid child index, and an indicator already shown skips the reset.
        if(isReady && positionsDisplay[pos].activeSelf == false)
        {
            for (int index = 0; index < positionsDisplay.Length; ++index)
            {
                positionsDisplay[index].SetActive(false);
            }
            positionsDisplay[pos].SetActive(true);
        }
    }

    public float GetVehiclePos()
    {
        if (positionDisplayParent)
            return positionDisplayParent.position.x;
        // Fallback used when no parent is assigned.
        return 1;
    }
}
