// Stand-in for the SA (Stan's Assets) Vector3 extensions: ResetZCoord drops the z coordinate.
using UnityEngine;

public static class SA_Extensions_Vector3
{
	public static Vector3 ResetZCoord(this Vector3 v)
	{
		return new Vector3(v.x, v.y, 0f);
	}
}
