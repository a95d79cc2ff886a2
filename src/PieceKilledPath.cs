using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a killed piece quickly back over the squares it came by, and then into its yard spot.
/// </summary>
public class PieceKilledPath : MonoBehaviour
{
    public float secondsPerSquare = 0.03f;
    List<Vector3> squares = new List<Vector3>();
    float stepTime;

    public void Walk(List<Vector3> squaresBackHome)
    {
        squares = squaresBackHome;
        stepTime = 0;
    }

    void Update()
    {
        if (squares.Count == 0)
            return;
        stepTime += Time.deltaTime;
        if (stepTime < secondsPerSquare)
            return;
        transform.localPosition = squares[0];
        squares.RemoveAt(0);
        stepTime = 0;
        if (squares.Count == 0)
        {
            transform.localScale = Vector3.one;
            Destroy(this);
        }
    }

    /// <summary>A walk cut short (another kill removes this path) still leaves the piece in its yard spot.</summary>
    void OnDestroy()
    {
        if (squares.Count == 0)
            return;
        transform.localPosition = squares[squares.Count - 1];
        transform.localScale = Vector3.one;
    }
}
