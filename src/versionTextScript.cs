/*
 * Shows the application version, prefixed with "ver", in a text label at start.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class versionTextScript : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI versionTMP;

    void Start ()
    {
        versionTMP.text = "ver" + Application.version;
    }
	
}
