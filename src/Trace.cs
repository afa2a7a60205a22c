/// <summary>
/// Each frame, when Target is set, copies Target's world position and rotation onto this object.
/// </summary>
public class Trace : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform Target;

	void Update()
	{
		if (enabled && Target != null)
		{
			transform.position = Target.position;
			transform.rotation = Target.rotation;
		}
	}
}
