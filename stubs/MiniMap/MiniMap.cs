// Stand-in for the minimap package: the map follows its target and items remove their markers; it
// draws nothing.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
	public GameObject m_Target;
}

public class bl_MiniMapItem : MonoBehaviour
{
	public void DestroyItem(bool immediate)
	{
		enabled = false;
		Debug.Log("MiniMap: marker of " + gameObject.name + " removed");
	}
}
