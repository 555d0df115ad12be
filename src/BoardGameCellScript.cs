using UnityEngine;

/// <summary>
/// One cell of the board; BoardGameManager instances it from the cell prefab.
/// </summary>
public class BoardGameCellScript : MonoBehaviour
{
    // このマスにある駒
    public PieceScripts pieceScripts;
    // 盤上の位置 (x:列, y:行)
    public Vector2Int position;
}
