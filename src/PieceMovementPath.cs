using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Walks a piece square by square to where its move ends, with a step sound on each square, and
/// then tells the piece it has arrived.
/// </summary>
public class PieceMovementPath : MonoBehaviour
{
    public float secondsPerSquare = 0.15f;
    List<Vector3> squares = new List<Vector3>();
    Vector3 stepStart;
    float stepTime;

    public void Walk(List<Vector3> squaresToVisit)
    {
        squares = squaresToVisit;
        stepStart = transform.localPosition;
        stepTime = 0;
    }

    void Update()
    {
        if (squares.Count == 0)
            return;
        stepTime += Time.deltaTime;
        if (stepTime < secondsPerSquare)
        {
            transform.localPosition = stepStart + (squares[0] - stepStart) * (stepTime / secondsPerSquare);
            return;
        }
        transform.localPosition = squares[0];
        stepStart = squares[0];
        squares.RemoveAt(0);
        stepTime = 0;
        GlobalUtility.Instance.soundManager.PlayPieceMoved();
        if (squares.Count == 0)
        {
            Destroy(this);
            GetComponent<PieceScript>().ReachedDestination();
        }
    }
}
