/*
 * Each frame sets the piece's Canvas sorting order from its local y position, so pieces lower on
 * the board are drawn over higher ones; pieces at id 0 stay at order 1.
 */
using UnityEngine;

public class KeepSettingSortingLayers : MonoBehaviour
{
    Canvas canvas;
    PieceScript piece;
    void Start()
    {
        canvas = gameObject.GetComponent<Canvas>();
        canvas.overrideSorting = true;
        piece = GetComponent<PieceScript>();
    }

    // Update is called once per frame
    void Update()
    {
        SetSortingOrder();
    }

    public void SetSortingOrder()
    {
        if (piece.currentlyPlacedID != 0)
        {
            const int numberOfBands = 15;
            var y = transform.localPosition.y;
            for (int i = 0; i < numberOfBands; i++)
            {
                // Bands are 50 units tall from -375: y in [-375, -325) gets 15 and y in [325, 375)
                // gets 1. A y outside -375 to 375 leaves the order unchanged.
                if (y >= (-375 + (i * 50)) && y < (-375 + ((i + 1) * 50)))
                {
                    canvas.sortingOrder = numberOfBands - i;
                    break;
                }
            }
        }
        else
        {
            canvas.sortingOrder = 1;
        }
    }
}
