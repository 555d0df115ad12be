/*
 * Maps a world position to canvas coordinates centred on the screen, scaled to the CanvasScaler
 * reference resolution. The second overload then either jitters the point or moves it 200 units
 * down when it is at or above the centre and up when it is below. It then clamps the point so a
 * rect of the given size stays inside the reference area.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Canvasの座標系にスクリーン座標を変換してかえす
/// </summary>
public class CanvasPositionScript : MonoBehaviour
{
    /// <summary>
    /// Only the width ratio is used to scale. With reference 1920x1080 on a 960-pixel-wide screen,
    /// scale is 2, so screen x and y of (480, 270) map to (0, 0).
    /// </summary>
    public static Vector3 screenCanvas(Vector3 vector3, CanvasScaler canvasScaler)
    {
        //スクリーン座標
        Vector3 screenPoint = Camera.main.WorldToScreenPoint(vector3);

        //拡大率
        float scale = canvasScaler.referenceResolution.x / Screen.width;
        // Canvasは画面中心を基準にしている
        Vector3 canvasCenter = canvasScaler.referenceResolution / 2;

        //スクリーン座標にScaleをかけて画面中央を原点に座標系をいじる
        return screenPoint * scale - canvasCenter;
    }

    /// <summary>
    /// A two-argument call binds to the overload above, because that overload needs no default
    /// arguments.
    /// </summary>
    public static Vector3 screenCanvas(Vector3 vector3, CanvasScaler canvasScaler, RectTransform rectTransform = null, float X = 0, bool randomPosition = false)
    {
        //スクリーン座標
        Vector3 screenPoint = Camera.main.WorldToScreenPoint(vector3);

        //拡大率
        float scale = canvasScaler.referenceResolution.x / Screen.width;

        // Canvasは画面中心を基準にしている
        Vector3 canvasCenter = canvasScaler.referenceResolution / 2;

        //スクリーン座標にScaleをかけて画面中央を原点に座標系をいじる
        Vector3 centerPos = screenPoint * scale - canvasCenter;

        float xHalfSize = rectTransform != null ? rectTransform.sizeDelta.x / 2 : 0;
        float yHalfSize = rectTransform != null ? rectTransform.sizeDelta.y / 2 : 0;

        if (randomPosition)
        {
            // Random.Range with ints excludes the upper bound, so each offset runs from -100 to
            // 99.
            centerPos += new Vector3(Random.Range(-100, 100), Random.Range(-100, 100), 0);
        }
        else
        {
            if (centerPos.y >= 0)
            {
                centerPos.y -= 200;
            }
            //　もし、敵の y座標が 画面の半分より下にいたら
            else if (centerPos.y < 0)
            {
                centerPos.y += 200;
            }
        }
        // A null rect clamps to the full bounds. A 200x100 rect on 1920x1080 keeps x in [-860,
        // 860] and y in [-490, 490].
        centerPos.x = Mathf.Clamp(centerPos.x, -canvasScaler.referenceResolution.x / 2 + xHalfSize, canvasScaler.referenceResolution.x / 2 - xHalfSize);
        centerPos.y = Mathf.Clamp(centerPos.y, -canvasScaler.referenceResolution.y / 2 + yHalfSize, canvasScaler.referenceResolution.y / 2 - yHalfSize);

        return centerPos;
    }
}
