/*
 * Sets the UVs of a quad and of a clone of it to two neighbouring cells of a texture cut into a
 * 3×3 grid. Test is a separate path: it builds a mesh from loaded animation data and swaps in a
 * new vertex frame at a fixed interval.
 */
using UnityEngine;

public class TestMeshRenderTwo : MonoBehaviour {
	public SkinnedMeshRenderer m_skinnedMeshRenderer;
	GameObject go;
	MeshFilter meshFilter;
	MeshRenderer meshRenderer;
	FishAnimData animData;
	int m_testIndex;
	public GameObject aim;
	// Use this for initialization
	void Start () {
        Test2();
	}
    void Test2()
    {
        // The first quad maps u 0–1/3 and v 2/3–1, which is the top-left cell of the grid.
        Vector2[] m_uvs = new Vector2[4];
        m_uvs[0] = new Vector2(0, 1);
        m_uvs[1] = new Vector2(0.33333f, 1);
        m_uvs[2] = new Vector2(0, 0.66666f);
        m_uvs[3] = new Vector2(0.33333f, 0.66666f);
        aim.GetComponent<MeshFilter>().mesh.uv = m_uvs;

        // The clone then gets the next cell to the right, u 1/3–2/3.
        aim = Instantiate(aim) as GameObject;
        m_uvs = new Vector2[4];
        m_uvs[0] = new Vector2(0.33333f, 1);
        m_uvs[1] = new Vector2(0.66666f, 1);
        m_uvs[2] = new Vector2(0.33333f, 0.66666f);
        m_uvs[3] = new Vector2(0.66666f, 0.66666f);
        aim.GetComponent<MeshFilter>().mesh.uv = m_uvs;
    }
    void Test()
    {
        animData = Resources.Load("HappyBY/Game/fishAnimData/8_anim") as FishAnimData;
        animData.Decompression();
        go = new GameObject();
        meshFilter = go.AddComponent<MeshFilter>();
        meshFilter.mesh.vertices = animData.verties[0][0];
        meshFilter.mesh.uv = animData.uv;
        meshFilter.mesh.triangles = animData.triangles;
        meshRenderer = go.AddComponent<MeshRenderer>();
        meshRenderer.sharedMaterials = m_skinnedMeshRenderer.sharedMaterials;
        // Frames advance about every 0.034 s, which is roughly 29 per second, independent of frame
        // rate.
        InvokeRepeating("TestPlaySwim", 0, 0.034f);
    }
    void TestPlaySwim()
    {
        m_testIndex++;
        // The index returns to 0 once it passes the frame count minus two.
        if (m_testIndex > animData.verties[0].Count - 2)
        {
            m_testIndex = 0;
        }
        meshFilter.mesh.vertices = animData.verties[0][m_testIndex];
    }
}
