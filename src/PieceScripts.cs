using UnityEngine;
/// <summary>
/// Tags an object with its board piece type; set per object in the inspector.
/// </summary>
public class PieceScripts : MonoBehaviour
{
    // 인스펙터에서 볼 수 있도록 하는 코드
    [SerializeField]
	public BoardGameManager.PieceType pieceType;
}
