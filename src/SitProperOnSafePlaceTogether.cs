using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// While canCheck is true, pieces that share a square are shrunk and set side by side on it, and a
/// piece alone on its square gets its full size back. Dice turns it off while the pieces that may
/// move are shown, and the turn manager turns it on again.
/// </summary>
public class SitProperOnSafePlaceTogether : MonoBehaviour
{
    public static bool canCheck = false;
    public float sharedScale = 0.6f;
    public float spacing = 15f;

    void Update()
    {
        if (!canCheck || LM_Global.allBlankPlaces.Count == 0)
            return;

        Dictionary<int, List<PieceScript>> piecesOnSquare = new Dictionary<int, List<PieceScript>>();
        foreach (GameObject pieceObject in LM_Global.allPieces)
        {
            PieceScript piece = pieceObject.GetComponent<PieceScript>();
            if (piece.currentlyPlacedID == 0)
                continue;
            if (!piecesOnSquare.ContainsKey(piece.currentlyPlacedID))
                piecesOnSquare[piece.currentlyPlacedID] = new List<PieceScript>();
            piecesOnSquare[piece.currentlyPlacedID].Add(piece);
        }

        foreach (KeyValuePair<int, List<PieceScript>> square in piecesOnSquare)
        {
            Vector3 center = LM_Global.FindBlankPlaceGameObjectByID(square.Key).transform.localPosition;
            int count = square.Value.Count;
            for (int i = 0; i < count; i++)
            {
                Transform piece = square.Value[i].transform;
                if (count == 1)
                {
                    piece.localScale = Vector3.one;
                    piece.localPosition = center;
                }
                else
                {
                    piece.localScale = Vector3.one * sharedScale;
                    piece.localPosition = new Vector3(center.x + (i - (count - 1) / 2f) * spacing, center.y, center.z);
                }
            }
        }
    }
}
