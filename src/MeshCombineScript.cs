/*
 * Merges the meshes of this object and its children into one new mesh on this object at start,
 * hiding each source. GetComponentsInChildren includes this object's own filter, so it is hidden
 * too and then reactivated.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class MeshCombineScript : MonoBehaviour {

    void Start()
    {
        MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();

        CombineInstance[] combines = new CombineInstance[meshFilters.Length];
        for (int i = 0; i < meshFilters.Length; ++i)
        {
            combines[i].mesh = meshFilters[i].sharedMesh;
            combines[i].transform = meshFilters[i].transform.localToWorldMatrix;
            //親のコンビネートされるオブジェクトを非表示に
            meshFilters[i].gameObject.SetActive(false);
        }

        transform.GetComponent<MeshFilter>().mesh = new Mesh();
        transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combines);
        //親のオブジェクトを表示させる
        transform.gameObject.SetActive(true);
    }
}
