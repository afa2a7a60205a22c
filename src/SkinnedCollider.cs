/// <summary>
/// Keeps a MeshCollider matching the current deformed pose of a SkinnedMeshRenderer. Every Update,
/// in the editor as well, it bakes the skinned mesh into one Mesh that this component creates and
/// destroys. It stops updating while the renderer is not visible to any camera and resumes when it
/// becomes visible again.
/// </summary>
[UnityEngine.ExecuteInEditMode]
[UnityEngine.RequireComponent(typeof(UnityEngine.SkinnedMeshRenderer))]
[UnityEngine.RequireComponent(typeof(UnityEngine.MeshCollider))]
public class SkinnedCollider : UnityEngine.MonoBehaviour
{
    private UnityEngine.SkinnedMeshRenderer mRenderer;
    private UnityEngine.MeshCollider mCollider;
    private UnityEngine.Mesh mMesh;

    private void Awake()
    {
        mRenderer = GetComponent<UnityEngine.SkinnedMeshRenderer>();
        mCollider = GetComponent<UnityEngine.MeshCollider>();
        mMesh = new UnityEngine.Mesh();
    }

    private void OnDestroy()
    {
        if (mMesh != null)
        {
            // Destroy cannot be used outside play mode, so the editor path calls DestroyImmediate
            // instead.
            if (UnityEngine.Application.isPlaying)
                UnityEngine.Object.Destroy(mMesh);
            else
                UnityEngine.Object.DestroyImmediate(mMesh);
            mMesh = null;
        }
    }

    private void Update()
    {
        if (mRenderer != null && mCollider != null)
        {
            mMesh.Clear();
            mRenderer.BakeMesh(mMesh);
            // Setting sharedMesh to null before reassigning the same Mesh object makes the
            // collider rebuild from the newly baked vertices.
            mCollider.sharedMesh = null;
            mCollider.sharedMesh = mMesh;
        }
    }

    private void OnBecameInvisible()
    {
        enabled = false;
    }

    private void OnBecameVisible()
    {
        enabled = true;
    }
}
